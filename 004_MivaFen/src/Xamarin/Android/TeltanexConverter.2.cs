/*
 * Builds one preconfigured TeltanexConverter. It sets two properties, adds a single zeroed
 * ResourceStack to RemoveStream, turns each row of a fixed table into a Network in SplitTextFile,
 * and appends four fixed values to AttachDatabase.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
	internal partial class TeltanexConverter
	{
		private static TeltanexConverter SearchAction()
		{
			TeltanexConverter obj = new TeltanexConverter
			{
				EnableMenu = FunctionResolver.OpenNode(619765),
				NavigateRegistry = true
			};
			obj.RemoveStream.Add(new ResourceStack(0, 0, 0));
			ushort[,] array = new ushort[22, 3]
			{
				{ 8212, 0, 598 },
				{ 8230, 0, 599 },
				{ 8741, 0, 7708 },
				{ 12289, 6, 0 },
				{ 12296, 29, 584 },
				{ 12304, 5, 594 },
				{ 12307, 0, 7706 },
				{ 12308, 5, 582 },
				{ 12310, 5, 592 },
				{ 65281, 0, 578 },
				{ 65288, 5, 580 },
				{ 65292, 0, 573 },
				{ 65294, 0, 7707 },
				{ 65306, 5, 576 },
				{ 65309, 0, 7708 },
				{ 65311, 0, 579 },
				{ 65339, 0, 7709 },
				{ 65341, 0, 7710 },
				{ 65343, 0, 600 },
				{ 65371, 0, 596 },
				{ 65373, 6, 2 },
				{ 65507, 0, 7711 }
			};
			int num = array.GetLength(0);
			for (int i = 0; i < num; i++)
			{
				// The middle column packs two fields. Its value shifted right by two becomes the
				// second Network argument, and its low two bits become the PageEventArgs. For
				// example, 29 gives 7 and 1.
				obj.SplitTextFile.Add(new Network(array[i, 0], (ushort)(array[i, 1] >> 2), (PageEventArgs)(array[i, 1] & 3), array[i, 2]));
			}
			ushort[] collection = new ushort[4] { 575, 574, 597, 7704 };
			obj.AttachDatabase.AddRange(collection);
			return obj;
		}
	}
}
