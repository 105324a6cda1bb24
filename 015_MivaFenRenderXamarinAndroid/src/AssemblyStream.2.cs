/*
 * Builds one preconfigured AssemblyStream: sets two properties, adds a single all-zero StubTree,
 * turns each row of a three-column table into a ConfigDesigner in OpenTeltanex, then appends four
 * values to GenerateSymbol and returns it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class AssemblyStream
	{
		private static AssemblyStream OpenTreeNode()
		{
			AssemblyStream result = new AssemblyStream();
			result.ResolveDialog = AspectCollection.DetachAction(1466);
			result.TestToolbar = true;
			result.ShowForm.Add(new StubTree(0, 0, 0));

			ushort[,] nuetralClosePunctuations = {
												 {8212, 0, 598 }, {8230, 0, 599 }, {8741, 0, 7708}, {12289, 6, 0 }, {12296, 29, 584},
												 {12304, 5, 594}, {12307, 0, 7706}, {12308, 5, 582}, {12310, 5, 592}, {65281, 0, 578}, 
												 {65288, 5, 580}, {65292, 0, 573}, {65294, 0, 7707}, {65306, 5, 576}, {65309, 0, 7708},
												 {65311, 0, 579}, {65339, 0, 7709}, {65341, 0, 7710}, {65343, 0, 600}, {65371, 0, 596},
												 {65373, 6, 2  }, {65507, 0, 7711},
												 };
			int count;
			{
				count = nuetralClosePunctuations.GetLength(0);
				// Each row's middle column packs two fields: the bits above the low two become the
				// second ConfigDesigner argument and the low two bits the EmulatorSite, so 29
				// gives 7 and 1.
				for (int i = 0; i < count; i++)
				{
					// Rows are added in table order, so reordering rows reorders OpenTeltanex.
					result.OpenTeltanex.Add(new ConfigDesigner((ushort)nuetralClosePunctuations[i, 0], 
						(ushort)((nuetralClosePunctuations[i, 1] >> 2) & 0xffff), 
						(EmulatorSite)(nuetralClosePunctuations[i, 1] & 3),
						(ushort)nuetralClosePunctuations[i, 2]));
				}
			}

			// AddRange appends these in array order.
			ushort[] nuetralPrefix = { 575, 574, 597, 7704 };
			result.GenerateSymbol.AddRange(nuetralPrefix);
			return result;
		}
	}
}
