/*
 * Parses a list of ConfigDesigner records and returns the byte block whose glyph range covers a
 * requested id. The list offset is relative to the table start. That list position is also the
 * base every record uses for its data offset. ToggleSymbol picks the first matching record and,
 * when its bytes carry the gzip header, stores the filter's output back into that record.
 */
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class DatabaseSettings : OtfTable
	{
		#region Instance Fields

		private ConfigDesigner[] parentLog;

		#endregion

		#region Constructors

		internal DatabaseSettings()
		{
			tag = 1398163232;
		}

		#endregion

		#region Static Methods

		internal static DatabaseSettings UnregisterDomain(Stream rootSyncObject, uint childReason)
		{
			long position = rootSyncObject.Position;

			var table = new DatabaseSettings();

			if (childReason > 0)
			{
				table.IsValid = position + childReason <= rootSyncObject.Length;
			}

			ushort numSizes = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			uint paletteLocation = OtfTable.SplitForm(rootSyncObject, ref table.isValid);

			long bstrataDataPosition = rootSyncObject.Seek(position + paletteLocation, SeekOrigin.Begin);

			ushort palette = OtfTable.EnableProject(rootSyncObject, ref table.isValid);

			table.parentLog = new ConfigDesigner[palette];

			for (int i = 0; i < palette; i++)
			{
				table.parentLog[i] = ConfigDesigner.UnregisterDomain(rootSyncObject, 0, (uint)(position + paletteLocation));
			}

			return table;
		}

		#endregion

		#region Instance Methods

		internal byte[] ToggleSymbol(ushort glyphId)
		{
			for (int i = 0; i < parentLog.Length; i++)
			{
				// Bounds are inclusive, so a record spanning 10 to 20 matches 10, 20 and every id
				// between. Null is returned when no record matches.
				if (parentLog[i].BatchBuildProcess <= glyphId && glyphId <= parentLog[i].PrintDialog)
				{
					byte[] document = parentLog[i].DeleteTeltanex;

					// Tests gzip's two signature bytes and compression method 8. After the
					// replacement, later calls for this record skip this branch unless the new
					// bytes start the same way.
					if (document != null && document.Length > 3 && document[0] == 0x1F && document[1] == 0x8B && document[2] == 8)
					{
						var inputBufferStream = Filter.CloneDockingPane(new MemoryStream(document));
						document = inputBufferStream.ToArray();
						parentLog[i].DeleteTeltanex = document;
					}

					return document;
				}
			}

			return null;
		}

		#endregion
	}
}
