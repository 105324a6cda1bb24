/*
 * Builds one preconfigured TeltanexTable: sets two properties, adds a zeroed QueueEventArgs, turns
 * each table row into a FileInfo entry, then appends a fixed list to DisableComponent.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class TeltanexTable
	{
		private static TeltanexTable DisconnectClient()
		{
			TeltanexTable Helvetica = new TeltanexTable();

			Helvetica.BuildAspect = PathSite.ClearVector(1466);
			Helvetica.NavigateGroup = true;

			Helvetica.FindPane.Add(new QueueEventArgs(0, 0, 0));

			ushort[,] BdrTop = {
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
			for (int BdrBottom = BdrTop.GetLength(0), ResetDocument = 0; ResetDocument < BdrBottom; ResetDocument++)
			{
				// The middle column packs two values: its low two bits become the GroupDictionary
				// and the bits above them the second argument, so 29 gives 7 and 1, and 6 gives 1
				// and 2.
				Helvetica.RebuildSolution.Add(new FileInfo(BdrTop[ResetDocument, 0], (ushort)((BdrTop[ResetDocument, 1] >> 2) & 0xffff), (GroupDictionary)(BdrTop[ResetDocument, 1] & 3), BdrTop[ResetDocument, 2]));
			}

			ushort[] BdrLeft = {575, 574, 597, 7704 
			};

			Helvetica.DisableComponent.AddRange(BdrLeft);

			return Helvetica;
		}
	}
}
