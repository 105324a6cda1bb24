/*
 * Reads a uint step size followed by an inline eight-byte LineHelper block. It computes values as
 * a fixed multiple of the distance from a starting value, without any per-entry table.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ProcessList : ViewType
	{
		private uint firstPath;

		private LineHelper lastTimer;

		internal ProcessList()
		{
		}

		internal static ProcessList AllocateMenu(Stream syncObjectHandle)
		{
			ProcessList processList = new ProcessList();
			processList.firstPath = OtfTable.DisableControl(syncObjectHandle, ref processList.isValid);
			processList.lastTimer = LineHelper.AllocateMenu(syncObjectHandle, 0u);
			return processList;
		}

		/// <summary>
		/// Example: with a step of 12, values 105 and 100 give (105 − 100) × 12 = 60.
		/// </summary>
		internal override uint EnableIcon(ushort syncObjectHandle, ushort firstNode)
		{
			return (uint)((syncObjectHandle - firstNode) * firstPath);
		}
	}
}
