/*
 * Builds and returns a preconfigured DirectorySerializer, filling its lists from a fixed table
 * with one ProcessAttribute per row.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DirectorySerializer
	{
		static DirectorySerializer FindOptions()
		{
			var applyString = new DirectorySerializer();

			applyString.InsertProject = ContextInvoker.GeneratePackage(1454);

			applyString.FindToolbox = true;

			applyString.SplitDatabase.Add(new RegistryLayout(0, 0, 0));

			ushort[,] repeat = {
				{ 32, 237, 231 },
				{ 92, 0 * 4 + 0, 8719 },
				{ 93, (16 * 8) + 5, 73 * 4 + 0 },
				{ 165, 0, (9867 - 9576) }
			};

			int saveNav = repeat.GetLength(0);

			for (int selectMachine = (0xfd2e - 0xfd2e); selectMachine < saveNav; selectMachine++)
			{
				// The middle column packs two values: shifting right by two gives the second
				// argument and the low two bits give the TreeNodeConverter, so 133 yields 33 and
				// 1.
				applyString.FindPath.Add(new ProcessAttribute(repeat[selectMachine, 0], (ushort)((repeat[selectMachine, 1] >> 2) & 0xFFFF), (TreeNodeConverter)(repeat[selectMachine, 1] & 3), repeat[selectMachine, 2]));
			}

			ushort[] jsonProperty = { (ushort)(0x5635 - 0x5635) };

			applyString.RegisterDatabase.AddRange(jsonProperty);

			return applyString;
		}
	}
}
