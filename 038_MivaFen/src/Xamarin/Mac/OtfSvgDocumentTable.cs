/*
 * Reads the header of an SVG table: version, reserved word, and the offset and length of the
 * document index, then copies the bytes at that offset into DocumentData. The offset is taken
 * relative to baseOffset. The stream position is restored after the copy, so the caller continues
 * right after the 12 header bytes.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OtfSvgDocumentTable : OtfTable
	{
		private ushort version;
		private ushort reserved;

		private byte[] documentData;

		internal OtfSvgDocumentTable() : base()
		{
			tag = OtfTableTag.Svg;
		}

		internal ushort Version
		{
			get
			{
				return version;
			}
		}

		internal ushort Reserved
		{
			get
			{
				return reserved;
			}
		}

		internal byte[] DocumentData
		{
			get
			{
				return documentData;
			}
			set
			{
				documentData = value;
			}
		}

		internal static OtfSvgDocumentTable Load(Stream stream, uint tableLength, uint baseOffset)
		{
			long headStart = stream.Position;

			OtfSvgDocumentTable svgTable = new OtfSvgDocumentTable();

			if (tableLength > 0)
			{
				svgTable.IsValid = (headStart + tableLength) <= stream.Length;
			}

			svgTable.version = ReadUInt16(stream, ref svgTable.isValid);
			svgTable.reserved = ReadUInt16(stream, ref svgTable.isValid);

			uint svgDocumentIndexOffset = ReadUInt32(stream, ref svgTable.isValid);
			uint svgDocumentIndexLength = ReadUInt32(stream, ref svgTable.isValid);

			long documentStart = (long)baseOffset + svgDocumentIndexOffset;

			// An index that starts past the end, or runs beyond it, clears isValid and copies
			// nothing. With a 1000-byte stream, a start of 900 and a length of 200 fail, since 200
			// exceeds the 100 bytes left.
			if (documentStart > stream.Length || svgDocumentIndexLength > stream.Length - documentStart)
			{
				svgTable.isValid = false;
				svgDocumentIndexLength = 0;
			}

			svgTable.documentData = new byte[svgDocumentIndexLength];

			long memento = stream.Position;

			long position = stream.Seek(documentStart, SeekOrigin.Begin);

			stream.Read(svgTable.documentData, 0, (int)svgDocumentIndexLength);

			stream.Position = memento;

			return svgTable;
		}
	}
}
