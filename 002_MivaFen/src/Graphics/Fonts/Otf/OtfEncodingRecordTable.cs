/*
 * Reads one cmap encoding record from a stream and turns its platform and encoding IDs into a
 * PdfFontEncoding. Read takes the platform ID, encoding ID and offset in that order, then calls
 * GetEncoding on the two IDs. Read does not set Format, Language or EncodingMap, so they keep
 * whatever the constructor or a setter gave them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfEncodingRecordTable : OtfTable
	{
		private ushort platformID;

		private ushort encodingID;

		private uint offset;

		private ushort format;

		private ushort language;

		private PdfFontEncoding encoding;

		/// <summary>
		/// Starts as an empty dictionary and Read leaves it empty; the setter can replace it with
		/// any dictionary, or with null.
		/// </summary>
		private Dictionary<int, int> encodingMap;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfEncodingRecordTable()
		{
			encodingMap = new Dictionary<int, int>();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort PlatformID
		{
			get
			{
				return platformID;
			}
			set
			{
				platformID = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort EncodingID
		{
			get
			{
				return encodingID;
			}
			set
			{
				encodingID = value;
			}
		}

		internal uint Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		internal ushort Format
		{
			get
			{
				return format;
			}
			set
			{
				format = value;
			}
		}

		internal ushort Language
		{
			get
			{
				return language;
			}
			set
			{
				language = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFontEncoding Encoding
		{
			get
			{
				return encoding;
			}
			set
			{
				encoding = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<int, int> EncodingMap
		{
			get
			{
				return encodingMap;
			}
			set
			{
				encodingMap = value;
			}
		}

		/// <summary>
		/// Consumes eight bytes from the current position: two 16-bit fields, then a 32-bit offset.
		/// For example, a position of 100, a length of 8 and a stream length of 104 gives IsValid
		/// false.
		/// </summary>
		internal static OtfEncodingRecordTable Read(Stream stream, int length)
		{
			long position = stream.Position;
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			// When length is zero or negative, IsValid is not assigned here and keeps the new
			// table's starting value.
			if (length > 0)
			{
				otfEncodingRecordTable.IsValid = position + length <= stream.Length;
			}
			otfEncodingRecordTable.platformID = ReadUInt16(stream, ref otfEncodingRecordTable.isValid);
			otfEncodingRecordTable.encodingID = ReadUInt16(stream, ref otfEncodingRecordTable.isValid);
			otfEncodingRecordTable.offset = ReadUInt32(stream, ref otfEncodingRecordTable.isValid);
			// Must follow both ID reads, because the mapping depends on their values.
			otfEncodingRecordTable.Encoding = GetEncoding(otfEncodingRecordTable.platformID, otfEncodingRecordTable.encodingID);
			return otfEncodingRecordTable;
		}

		/// <summary>
		/// Platforms 0 and 2 give Unicode for any encoding ID. Platform 1 matches only encoding 0,
		/// so (1, 1) falls through to None. For platform 3, encoding IDs 1 and 10 both give
		/// Unicode, and (3, 4) gives Big5.
		/// </summary>
		internal static PdfFontEncoding GetEncoding(int platformID, int encodingID)
		{
			if (platformID == 2)
			{
				return PdfFontEncoding.Unicode;
			}
			if (platformID == 0)
			{
				return PdfFontEncoding.Unicode;
			}
			if (platformID == 1 && encodingID == 0)
			{
				return PdfFontEncoding.MacRoman;
			}
			if (platformID == 3 && encodingID == 0)
			{
				return PdfFontEncoding.MicrosoftSymbol;
			}
			if (platformID == 3 && encodingID == 10)
			{
				return PdfFontEncoding.Unicode;
			}
			if (platformID == 3 && encodingID == 1)
			{
				return PdfFontEncoding.Unicode;
			}
			if (platformID == 3 && encodingID == 2)
			{
				return PdfFontEncoding.ShiftJis;
			}
			if (platformID == 3 && encodingID == 3)
			{
				return PdfFontEncoding.GB2312;
			}
			if (platformID == 3 && encodingID == 4)
			{
				return PdfFontEncoding.Big5;
			}
			if (platformID == 3 && encodingID == 5)
			{
				return PdfFontEncoding.Wansung;
			}
			if (platformID == 3 && encodingID == 6)
			{
				return PdfFontEncoding.Johab;
			}
			// Returned for any pair not matched above, such as platform 3 with encoding ID 7.
			return PdfFontEncoding.None;
		}
	}
}
