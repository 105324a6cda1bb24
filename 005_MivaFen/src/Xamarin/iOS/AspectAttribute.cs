/*
 * Reads one SVG document record: the glyph ID range it covers and the document bytes it points to.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	class AspectAttribute : OtfTable 
	{
		private ushort startGlyphId;
		private ushort endGlyphId;

		private byte[] svgDocument;


		internal AspectAttribute()
		{
			tag = OtfTableTag.Svg;//'SVG '
		}

		internal ushort DisconnectProcess
		{
			get
			{
				return startGlyphId;
			}
		}

		internal ushort CheckStub
		{
			get
			{
				return endGlyphId;
			}
		}

		internal byte[] RebuildPath
		{
			get
			{
				return svgDocument;
			}
			set
			{
				svgDocument = value;
			}
		}
		
		/// <summary>
		/// Reads the 12-byte record at the current position, then seeks to documentListOffset plus
		/// the record's offset to copy the document, clamped to the stream end. It restores the
		/// position afterwards so the next record follows on. For example, a list at 1000 and an
		/// offset of 40 read from 1040. A length of 0 skips the record bounds check.
		/// </summary>
		internal static AspectAttribute CopyTreeNode(Stream stream, uint length, uint documentListOffset)
		{
			long startIndex = stream.Position;
			AspectAttribute record = new AspectAttribute();

			if (length > 0)
			{
				record.IsValid = startIndex + length <= stream.Length;
			}

			record.startGlyphId = OtfTable.ProcessEditor(stream, ref record.isValid);
			record.endGlyphId = OtfTable.ProcessEditor(stream, ref record.isValid);
			uint svgDocumentOffset = OtfTable.JoinLine(stream, ref record.isValid);
			uint svgDocumentLength = OtfTable.JoinLine(stream, ref record.isValid);

			long documentStart = (long)documentListOffset + svgDocumentOffset;
			long available = stream.Length - documentStart;
			if (available < 0)
			{
				available = 0;
			}
			if (svgDocumentLength > available)
			{
				record.isValid = false;
				svgDocumentLength = (uint)available;
			}

			record.svgDocument = new byte[svgDocumentLength];

			long position = stream.Position;
			//1.2.1
			long position1 = stream.Seek(documentStart, SeekOrigin.Begin);
			int count = stream.Read(record.svgDocument, 0, (int)svgDocumentLength);
			stream.Position = position;

			return record;
		}
	}
}
