/*
 * Builds a preset DialogEventArgs: it sets the view lookup and search flag, then fills ReplacePane
 * with one ConnectionService per row of a packed ushort table and appends fixed values to
 * ConnectDrive.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class DialogEventArgs
	{

		static MivaFen.Render.Mono.DialogEventArgs EditBitmap()
		{
			var Behavior = new MivaFen.Render.Mono.DialogEventArgs();

			Behavior.CloneView = MivaFen.Render.Mono.PartitionStream.FindBuilder(44555);
			Behavior.SearchBitmap = true;
			Behavior.AllocateProject.Add(new MivaFen.Render.Mono.ComponentHelper(0, 0, 0));
			// Each row holds a character, a packed field and a value passed on unchanged; rows are
			// added in table order.
			var MeasureControl = new System.UInt16[,] { { '\u2014', 0, 598 }, { '\u2026', 0, 599 }, { '\u2225', 0, 7708 }, { '\u3001', 6, 0 }, { '\u3008', 29, 584 }, { '\u3010', 5, 594 }, { '\u3013', 0, 7706 }, { '\u3014', 5, 582 }, { '\u3016', 5, 592 }, { '\uFF01', 0, 578 }, { '\uFF08', 5, 580 }, { '\uFF0C', 0, 573 }, { '\uFF0E', 0, 7707 }, { '\uFF1A', 5, 576 }, { '\uFF1D', 0, 7708 }, { '\uFF1F', 0, 579 }, { '\uFF3B', 0, 7709 }, { '\uFF3D', 0, 7710 }, { '\uFF3F', 0, 600 }, { '\uFF5B', 0, 596 }, { '\uFF5D', 6, 2 }, { '\uFFE3', 0, 7711 } };
			int MultipleAttribute;
			{
				MultipleAttribute = MeasureControl.GetLength(0);
				int RecordFilter = 0;
				for (; RecordFilter < MultipleAttribute; RecordFilter++)
				{
					// The middle column is split in two: for 29, 29 >> 2 = 7 becomes the second
					// argument and 29 & 3 = 1 selects the PartitionResolver.
					Behavior.ReplacePane.Add(new MivaFen.Render.Mono.ConnectionService((System.UInt16)MeasureControl[RecordFilter, 0], (System.UInt16)(MeasureControl[RecordFilter, 1] >> 2 & 65535), (MivaFen.Render.Mono.PartitionResolver)(MeasureControl[RecordFilter, 1] & 3), MeasureControl[RecordFilter, 2]));
				}
			}
			var ClientBitmap = new System.UInt16[] { 575, 574, 597, 7704 };
			Behavior.ConnectDrive.AddRange(ClientBitmap);
			return Behavior;

		}
	}
}
