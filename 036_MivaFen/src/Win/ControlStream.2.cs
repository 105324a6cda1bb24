/*
 * Builds and returns a preset ControlStream: it sets its fields, turns each row of a three-column
 * table into a FileSet added to TestProcess, and appends a fixed list of values to ExitStub.
 */
#region NameSpaces

using System.Collections.Generic;

#endregion // NameSpaces

namespace MivaFen.Win
{
	internal partial class ControlStream
	{
		private static ControlStream ReplaceServer()
		{
			ControlStream controlStream = new ControlStream();
			controlStream.FindFunction = ImageEditor.HideConnection(542803);

			controlStream.ConnectToolbox = true;
			controlStream.DisconnectControl.Add(new OutlineSite(0, 0, 0));

			ushort[,] processorTests = new ushort[,]
			{
				{0x2014, 0, 598},
				{0x2026, 0, 599},
				{0x2225, 0, 7708},
				{0x3001, 6, 0},
				{0x3008, 29, 584},
				{0x3010, 5, 594},
				{0x3013, 0, 7706},
				{0x3014, 5, 582},
				{0x3016, 5, 592},
				{0xFF01, 0, 578},
				{0xFF08, 5, 580},
				{0xFF0C, 0, 573},
				{0xFF0E, 0, 7707},
				{0xFF1A, 5, 576},
				{0xFF1D, 0, 7708},
				{0xFF1F, 0, 579},
				{0xFF3B, 0, 7709},
				{0xFF3D, 0, 7710},
				{0xFF3F, 0, 600},
				{0xFF5B, 0, 596},
				{0xFF5D, 6, 2},
				{0xFFE3, 0, 7711},
			};

			// GetLength(0) counts rows, so this is 22, not the 66 elements in the table.
			int count = processorTests.GetLength(0);
			for (int i = 0; i < count; i++)
			{
				// The middle column packs two values. The bits above the low two become FileSet's
				// second argument, and the low two bits become the MenuManager, so 29 yields 7 and
				// 1.
				controlStream.TestProcess.Add(new FileSet(processorTests[i, 0], (ushort)((processorTests[i, 1] >> 2) & 0xFFFF), (MenuManager)(processorTests[i, 1] & 0x0003), processorTests[i, 2]));
			}

			ushort[] arrExitBrokenChinesePunctuations = new ushort[]
			{
				0x23F, 0x23E, 0x255, 0x1E18
			};
			controlStream.ExitStub.AddRange(arrExitBrokenChinesePunctuations);
			return controlStream;
		}
	}
}
