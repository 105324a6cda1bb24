/*
 * Builds a static jagged table of byte, byte and short triples when the type initializes, taking
 * every array size, slot index and value from PaneManagerContextEditor.SaveLine by integer key.
 */
using System.CodeDom.Compiler;
using System.Resources;

namespace MivaFen.Inspector
{
	internal class ResourceSettings
	{

		internal class ControlInfo
		{
			byte lineAvailable;

			byte managerInitialized;

			short activeMessage;

			internal ControlInfo(byte rebuildAddin, byte replaceComponent, short attachDrive)
			{
				this.lineAvailable = rebuildAddin;
				this.managerInitialized = replaceComponent;
				this.activeMessage = attachDrive;
			}

			internal byte RebuildAddin
			{
				get
				{
					return this.lineAvailable;
				}
			}

			internal byte ReplaceComponent
			{
				get
				{
					return this.managerInitialized;
				}
			}

			internal short AttachDrive
			{
				get
				{
					return this.activeMessage;
				}
			}
		}

		internal static ControlInfo[][] lineAvailable;

		static ResourceSettings()
		{
			ControlInfo[][] groups = new ControlInfo[PaneManagerContextEditor.SaveLine(1496540)][];
			for (int group = 0; group < 7; group++)
			{
				// Each group spans 104 key units: two header values, then six 16-unit entries (8 +
				// 6*16 = 104), so group 2 starts at 1496752.
				int groupKey = 1496544 + group * 104;
				int groupIndex = PaneManagerContextEditor.SaveLine(groupKey);
				ControlInfo[] infos = new ControlInfo[PaneManagerContextEditor.SaveLine(groupKey + 4)];
				for (int entry = 0; entry < 6; entry++)
				{
					// For example, entry 1 of group 0 starts at 1496544 + 8 + 16 = 1496568, and
					// its three fields are read at +4, +8 and +12.
					int entryKey = groupKey + 8 + entry * 16;
					// The slot index is read rather than taken from the loop, so a repeated index
					// overwrites an earlier entry and an index past the array length throws.
					infos[PaneManagerContextEditor.SaveLine(entryKey)] = new ControlInfo(
						(byte)PaneManagerContextEditor.SaveLine(entryKey + 4),
						(byte)PaneManagerContextEditor.SaveLine(entryKey + 8),
						(short)PaneManagerContextEditor.SaveLine(entryKey + 12));
				}
				groups[groupIndex] = infos;
			}
			// The table is published only once every group is built.
			lineAvailable = groups;
		}
	}
}
