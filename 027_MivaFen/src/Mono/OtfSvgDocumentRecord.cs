/*
 * Parses one entry of an SVG font table's document list, which holds a glyph ID range and the
 * bytes of the document for that range. Read takes the four header fields from the current stream
 * position, jumps to the document bytes and copies them. It then seeks back, so the caller can
 * read the next entry straight after this one.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class OtfSvgDocumentRecord : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort startGlyphId;

		private ushort endGlyphId;

		private byte[] documentData;

		internal OtfSvgDocumentRecord()
		{
			tag = MivaFen.Graphics.Fonts.Otf.OtfTable.TAG('S', 'V', 'G', ' ');
		}

		internal ushort StartGlyphId
		{
			get { return startGlyphId; }
		}

		internal ushort EndGlyphId
		{
			get { return endGlyphId; }
		}

		internal byte[] DocumentData
		{
			get { return documentData; }
			set { documentData = value; }
		}

		internal static OtfSvgDocumentRecord Read(Stream stream, uint length, uint documentListStart)
		{
			long recordStart = stream.Position;
			OtfSvgDocumentRecord record = new OtfSvgDocumentRecord();
			if (length > 0)
			{
                // The range check runs only when a length is given; OtfSvgTable passes 0, so the
                // check is skipped there.
                record.IsValid = recordStart + (long)length <= stream.Length;
			}
			record.startGlyphId = Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref record.isValid);
			record.endGlyphId = Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref record.isValid);
			uint documentOffset = Graphics.Fonts.Otf.OtfTable.DisableControl(stream, ref record.isValid);
			uint documentLength = Graphics.Fonts.Otf.OtfTable.DisableControl(stream, ref record.isValid);
			// The document offset counts from the start of the document list: a list at 100 with
			// offset 20 puts the document at 120.
			long documentStart = (long)documentListStart + documentOffset;
			// If the document would run past the stream end, the record is marked invalid and
			// DocumentData stays null.
			if (documentStart + documentLength > stream.Length)
			{
				record.isValid = false;
				return record;
			}
			record.documentData = new byte[documentLength];
			// Saving and restoring the position leaves the stream just past this record's fields.
			long nextRecordPosition = stream.Position;
			stream.Seek(documentStart, SeekOrigin.Begin);
			stream.Read(record.documentData, 0, (int)documentLength);
			stream.Position = nextRecordPosition;

			return record;
		}
	}
}
