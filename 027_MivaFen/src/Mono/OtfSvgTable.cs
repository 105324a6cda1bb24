/*
 * Loads an SVG font table by reading its header, jumping to the document list and building one
 * record for each counted entry. GetSvgDocument then maps a glyph ID to the bytes of the first
 * record whose inclusive range contains it. The first time those bytes begin with a particular
 * three-byte signature, they are converted in place.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class OtfSvgTable : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private OtfSvgDocumentRecord[] documentRecords;

		internal OtfSvgTable()
		{
			tag = MivaFen.Graphics.Fonts.Otf.OtfTable.TAG('S', 'V', 'G', ' ');
		}

		internal static OtfSvgTable Read(Stream stream, uint length)
		{
			long tableStart = stream.Position;
			OtfSvgTable table = new OtfSvgTable();
			if (length > 0)
			{
                table.IsValid = tableStart + (long) length <= stream.Length;
			}
			ushort version = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref table.isValid);
			uint documentListOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.DisableControl(stream, ref table.isValid);
			// The document list offset counts from the table start: a table at 1000 with offset 10
			// puts the list at 1010.
			stream.Seek(tableStart + documentListOffset, SeekOrigin.Begin);
			ushort recordCount = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref table.isValid);
			table.documentRecords = new OtfSvgDocumentRecord[recordCount];
			for (int i = 0; i < recordCount; ++i)
			{
				// Records lie back to back, and each one gets the list's absolute start so it can
				// resolve its own document offset.
				table.documentRecords[i] = OtfSvgDocumentRecord.Read(stream, 0, (uint)(tableStart + documentListOffset));
			}
			return table;
		}

		internal byte[] GetSvgDocument(ushort glyphId)
		{
			for (int i = 0; i < documentRecords.Length; ++i)
			{
				if (documentRecords[i].StartGlyphId <= glyphId)
				{
					if (glyphId <= documentRecords[i].EndGlyphId)
					{
						byte[] data = documentRecords[i].DocumentData;
						// Bytes that begin with this signature go through SelectTreeNode, and the
						// result is stored back into the record, so later lookups return the
						// converted bytes.
						if (data != null && data.Length > 3 && data[0] == 0x1F && data[1] == 0x8B && data[2] == 0x08)
						{
							data = MivaFen.Core.Filters.Filter.SelectTreeNode(new MemoryStream(data)).ToArray();
							documentRecords[i].DocumentData = data;
						}
						return data;
					}
				}
			}
			// No record's range contains the glyph.
			return null;
		}
	}
}
