/*
 * Builds a DeviceList from fixed data. It sets its vector and flag, adds one zero PaneSite, turns
 * each row of a three-column table into a ReferenceOptions entry, and appends four values to
 * SplitView.
 */
using System.Collections.Generic;
using System.IO.Packaging;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;

namespace SeldaZo
{
	internal partial class DeviceList
	{
		private static DeviceList DetachActivity()
		{
			DeviceList dumpData = new DeviceList();
			dumpData.ListVector = DockingPaneService.DeleteMenu(1466);
			dumpData.DeployCommand = true;
			dumpData.InsertAction.Add(new PaneSite(0, 0, 0));

			ushort[,] keyPairListTemp = new ushort[,]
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
				{0xff01, 0, 578},
				{0xff08, 5, 580},
				{0xff0c, 0, 573},
				{0xff0e, 0, 7707},
				{0xff1a, 5, 576},
				{0xff1d, 0, 7708},
				{0xff1f, 0, 579},
				{0xff3b, 0, 7709},
				{0xff3d, 0, 7710},
				{0xff3f, 0, 600},
				{0xff5b, 0, 596},
				{0xff5d, 6, 2},
				{0xffe3, 0, 7711}
			};

			for (int i = 0, l = keyPairListTemp.GetLength(0); i < l; ++i)
			{
				// The middle column holds two values: the bits above the lowest two become the
				// second argument, and the lowest two bits pick the VectorLayout. For example, 29
				// gives 29 >> 2 = 7 and 29 & 3 = 1.
				dumpData.OrderVector.Add(new ReferenceOptions(keyPairListTemp[i, 0], (ushort)((keyPairListTemp[i, 1] >> 2) & 0xffff), (VectorLayout)(keyPairListTemp[i, 1] & 3), keyPairListTemp[i, 2]));
			}

			ushort[] keyPairListTemp2 = new ushort[] { 575, 574, 597, 7704 };
			// These values are appended after any already in SplitView, in array order.
			dumpData.SplitView.AddRange(keyPairListTemp2);

			return dumpData;
		}
	}
}
