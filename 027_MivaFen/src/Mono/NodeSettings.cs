/*
 * Parses a table tagged "SVG " into an array of records that each cover a glyph range and carry a
 * byte payload. ReduceStore finds the payload for a glyph and unpacks gzip data the first time it
 * is asked for.
 */
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    class NodeSettings : OtfTable
	{
		private MenuFactory[] documentRecords;

		internal NodeSettings()
		{
			this.tag = 0x53564720; // "SVG "
		}

		internal static NodeSettings CopyPage(Stream stream, uint length)
		{
			long start = stream.Position;

			NodeSettings table = new NodeSettings();

			// With a length of 0 no bounds check runs, and isValid keeps whatever value it already
			// had.
			if (length > 0)
				table.IsValid = (start + length) <= stream.Length;


			SplitComponent(stream, ref table.isValid);

			// The offset is relative to the table start. For example, start 1000 and offset 12
			// seek to 1012, where the record count is stored.
			uint offset = CloneSymbol(stream, ref table.isValid);
			stream.Seek(start + offset, SeekOrigin.Begin);

			ushort count = SplitComponent(stream, ref table.isValid);

			table.documentRecords = new MenuFactory[count];

			for (int i = 0; i < count; i++)
			{
				// Each record receives the absolute base of the record list, start plus offset.
				table.documentRecords[i] = MenuFactory.CopyPage(stream, 0, (uint)(start + offset));
			}

			return table;
		}

		internal byte[] ReduceStore(ushort glyphId)
		{
			for (int i = 0; i < this.documentRecords.Length; i++)
			{
				// Both range ends are inclusive, and the search is linear, so the first record
				// that covers the glyph wins.
				if ((this.documentRecords[i].SortContext <= glyphId) && (glyphId <= this.documentRecords[i].BatchBuildQueue))
				{
					byte[] data = this.documentRecords[i].NavigateImage;

                    // Bytes that start with the gzip signature 1F 8B 08 go through
                    // Filter.PublishOptions, and the result replaces the stored payload so later
                    // lookups skip this step.
                    if (data != null && data.Length > 3 && data[0] == 0x1F && data[1] == 0x8B && data[2] == 8)
                    {
                        data = Filter.PublishOptions(new MemoryStream(data)).ToArray();
                        this.documentRecords[i].NavigateImage = data;
                    }

					return data;
				}
			}

			// Returns null when no record covers the glyph.
			return null;
		}
	}
}
