/*
 * A list of OutlineList objects. OrderPartition adds each list's JoinEmulator, the largest
 * CopyLine in that list, to a looked-up seed.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	internal class TextFileLoader : Collection<OutlineList>
	{
		internal TextFileLoader()
		{
		}

		internal double OrderPartition
		{
			get
			{
				double val = PaneManagerContextEditor.AttachDrive(1620098);
				for (int i = PaneManagerContextEditor.SaveLine(1620106); i < base.Count; i += PaneManagerContextEditor.SaveLine(1620110))
				{
					val += base[i].JoinEmulator;
				}
				return val;
			}
		}
	}
}
