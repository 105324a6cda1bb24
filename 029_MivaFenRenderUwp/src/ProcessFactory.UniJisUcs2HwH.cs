/*
 * Builds a ProcessFactory with FormatSolution "UniJIS-UCS2-HW-H" and unpacks a four-row table into
 * RegisterWindow entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	partial class ProcessFactory
	{
		static ProcessFactory ChangeEmulator()
		{
			var cff = new ProcessFactory();

			cff.FormatSolution = "UniJIS-UCS2-HW-H";
			cff.SplitDeployment = true;

			cff.OrderConnection.Add(new MenuItemContext(0, 0, 0));

			ushort[,] encodingsPresence = new ushort[,]
			{
				// ch0,code,unicode
				{0x20, (59 << 2) | 1, 0x00e7},
				{0x5c, 0 << 2, 0x220f},
				{0x5d, (33 << 2) | 1, 0x0124},
				{0xa5, 0 << 2, 0x0123},
			};

			int feaf;
			ushort[] ccasea;

			feaf = encodingsPresence.GetLength(0);
			for (int i = 0; i < feaf; i++)
			{
				// Column 1 packs two fields: the bits above the low two give the code, and the low
				// two bits give the ConnectionCollection value, so (59 << 2) | 1 yields code 59
				// and value 1.
				cff.RegisterWindow.Add(new ActivityManager(encodingsPresence[i, 0], (ushort)(encodingsPresence[i, 1] >> 2), (ConnectionCollection)(encodingsPresence[i, 1] & 3), encodingsPresence[i, 2]));
			}

			ccasea = new ushort[]
			{
				0,
			};

			cff.DisposePage.AddRange(ccasea);

			return cff;
		}
	}
}
