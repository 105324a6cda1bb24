/*
 * Reads an OpenType "SVG " table from a stream and finds the data stored for a given id, inflating
 * gzip-compressed entries the first time they are used. UnregisterAssembly parses the header and
 * the record list, and PrintBitmap then searches those records for an inclusive range that
 * contains the id.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class MenuItemQueue : OtfTable
	{
		private ActivitySettings[] addressCollection;

		internal MenuItemQueue()
		{
			tag = 0x53564720; // "SVG "
		}

		internal static MenuItemQueue UnregisterAssembly(Stream versionCache, uint rootContainer)
		{
			long tableOffset = versionCache.Position;
			MenuItemQueue table = new MenuItemQueue();
			if (rootContainer > 0)
			{
				// The bounds check only runs when a length is given; zero skips it.
				table.IsValid = ((tableOffset + rootContainer) <= versionCache.Length);
			}

			ushort version = ToggleEmulator(versionCache, ref table.isValid);
			uint numberTables = QuoteGroup(versionCache, ref table.isValid);

			// The second header field is an offset from the table start, and the records are read
			// from there.
			long position = versionCache.Seek(tableOffset + numberTables, SeekOrigin.Begin);

			ushort numberSubtables = ToggleEmulator(versionCache, ref table.isValid);

			table.addressCollection = new ActivitySettings[numberSubtables];
			for (int i = 0; i < numberSubtables; i++)
			{
				// Each record gets the list start as its base, so its data offsets resolve from
				// that point.
				table.addressCollection[i] = ActivitySettings.UnregisterAssembly(versionCache, 0, (uint)(tableOffset + numberTables));
			}
			return table;
		}

		internal byte[] PrintBitmap(ushort pinEnd)
		{
			for (int i = 0; i < addressCollection.Length; i++)
			{
				if ((addressCollection[i].DetachConnection <= pinEnd) && (pinEnd <= addressCollection[i].ViewOutline))
				{
					byte[] items = addressCollection[i].EditMemory;
					// The bytes 1F 8B 08 are the gzip signature with the deflate method.
					if ((items != null) && (items.Length > 3) && (items[0] == 0x1F) && (items[1] == 0x8B) && (items[2] == 8))
					{
						//gzip format
						PdfBlockStream decodereturn = Filter.NavigateRegistry(new MemoryStream(items));
						items = decodereturn.ToArray();
						// The inflated bytes are stored back so that later lookups skip
						// decompression.
						addressCollection[i].EditMemory = items;
					}
					return items;
				}
			}
			// Null means that no record range contains pinEnd.
			return null;
		}
	}
}
