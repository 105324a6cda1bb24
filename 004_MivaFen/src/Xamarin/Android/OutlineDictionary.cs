/*
 * Builds a populated OutlineDictionary by setting two properties, adding one StubType, turning
 * each row of a packed ushort table into a DriveDesigner entry, and appending four extra codes.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal partial class OutlineDictionary : object
	{
		private static OutlineDictionary ExitSolution()
		{
			OutlineDictionary dictionary = new OutlineDictionary();
			dictionary.PrintDockingPane = TextFileStack.ShowDomain(619765);
			dictionary.FindCommand = true;
			dictionary.PrintImage.Add(new StubType(0, 0, 0));
			ushort[,] mappings = new ushort[,] { { 0x2014, 0, 598 }, { 0x2026, 0, 599 }, { 0x2225, 0, 7708 }, { 0x3001, 6, 0 }, { 0x3008, 29, 584 }, { 0x3010, 5, 594 }, { 0x3013, 0, 7706 }, { 0x3014, 5, 582 }, { 0x3016, 5, 592 }, { 0xFF01, 0, 578 }, { 0xFF08, 5, 580 }, { 0xFF0C, 0, 573 }, { 0xFF0E, 0, 7707 }, { 0xFF1A, 5, 576 }, { 0xFF1D, 0, 7708 }, { 0xFF1F, 0, 579 }, { 0xFF3B, 0, 7709 }, { 0xFF3D, 0, 7710 }, { 0xFF3F, 0, 600 }, { 0xFF5B, 0, 596 }, { 0xFF5D, 6, 2 }, { 0xFFE3, 0, 7711 } };
			// GetLength(0) counts rows, so each three-column row becomes one entry.
			int count = mappings.GetLength(0);
			int index = 0;
			while(index < count) {
				// The middle column packs two values: its bits above the lowest two become the
				// second argument, and its lowest two bits become the TemplateProvider; for 29, 29
				// >> 2 is 7 and 29 & 3 is 1.
				DriveDesigner entry = new DriveDesigner(mappings[index, 0], ((ushort)(mappings[index, 1] >> 2 & 0xFFFF)), ((TemplateProvider)(mappings[index, 1] & 3)), mappings[index, 2]);
				dictionary.TestAction.Add(entry);
				index++;
			}
			ushort[] extraCodes = new ushort[] { 0x23F, 0x23E, 0x255, 0x1E18 };
			dictionary.FindDisk.AddRange(extraCodes);
			return dictionary;
		}
	}
}
