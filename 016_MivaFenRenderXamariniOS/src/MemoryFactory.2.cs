/*
 * Builds a preconfigured MemoryFactory by setting two properties and adding one all-zero
 * ClientCollection. It then turns each row of a three-column ushort table into a GroupQueue and
 * appends four extra values to ViewActivity.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class MemoryFactory
	{
		private static MemoryFactory DisableXmlFile(){
			MemoryFactory factory = new MemoryFactory();
			factory.FormatImage =  ServerFactory.QuoteComponent(1466);
			factory.IncreasePlugin = true;
			factory.DisableOutline.Add(new ClientCollection(0,0,0));
			// Each row holds a key, a packed field pair and a third value, passed to GroupQueue in
			// row order.
			ushort[,] entries = {
				{0x2014, 0x00000, 598},
				{0x2026, 0x00000, 599},
				{0x2225, 0x00000, 7708},
				{0x3001, 0x00006, 0},
				{0x3008, 0x0001D, 584},
				{0x3010, 0x00005, 594},
				{0x3013, 0x00000, 7706},
				{0x3014, 0x00005, 582},
				{0x3016, 0x00005, 592},
				{0xff01, 0x00000, 578},
				{0xff08, 0x00005, 580},
				{0xff0c, 0x00000, 573},
				{0xff0e, 0x00000, 7707},
				{0xff1a, 0x00005, 576},
				{0xff1d, 0x00000, 7708},
				{0xff1f, 0x00000, 579},
				{0xff3b, 0x00000, 7709},
				{0xff3d, 0x00000, 7710},
				{0xff3f, 0x00000, 600},
				{0xff5b, 0x00000, 596},
				{0xff5d, 0x00006, 2},
				{0xffe3, 0x00000, 7711}
			};
			int count;
			int index;
			{
				count = entries.GetLength(0);
				for (index = 0; index < count; index++){
					// The middle column is shifted right two bits for the second argument, and its
					// low two bits give the SolutionDictionary value. For example, 0x1D (29)
					// yields 7 and 1, and 0x06 yields 1 and 2.
					factory.RemoveOptions.Add(new GroupQueue(entries[index,0], (ushort)((entries[index,1] >> 2) & 0x3FFF), (SolutionDictionary)(entries[index,1] & 0x3), entries[index,2]));
				}
			}
			ushort[] extraGlyphs = {
				575,
				574,
				597,
				7704
			};
			factory.ViewActivity.AddRange(extraGlyphs);
			return factory;
		}
	}
}
