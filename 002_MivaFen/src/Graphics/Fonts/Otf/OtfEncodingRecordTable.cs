using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfEncodingRecordTable : OtfTable
	{
		private ushort queryList;

		private ushort uriToken;

		private uint pathPosition;

		private ushort variableCollection;

		private ushort namesToken;

		private PdfFontEncoding managerCount;

		private Dictionary<int, int> sessionPosition;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OtfEncodingRecordTable()
		{
			sessionPosition = new Dictionary<int, int>();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort PlatformID
		{
			get
			{
				return queryList;
			}
			set
			{
				queryList = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort EncodingID
		{
			get
			{
				return uriToken;
			}
			set
			{
				uriToken = value;
			}
		}

		internal uint ResolveGroup
		{
			get
			{
				return pathPosition;
			}
			set
			{
				pathPosition = value;
			}
		}

		internal ushort AllocateDirectory
		{
			get
			{
				return variableCollection;
			}
			set
			{
				variableCollection = value;
			}
		}

		internal ushort FormatToolbox
		{
			get
			{
				return namesToken;
			}
			set
			{
				namesToken = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfFontEncoding Encoding
		{
			get
			{
				return managerCount;
			}
			set
			{
				managerCount = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<int, int> EncodingMap
		{
			get
			{
				return sessionPosition;
			}
			set
			{
				sessionPosition = value;
			}
		}

		internal static OtfEncodingRecordTable BuildComponent(Stream addressInstance, int queryHeader)
		{
			long position = addressInstance.Position;
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			if (queryHeader > 0)
			{
				otfEncodingRecordTable.IsValid = position + queryHeader <= addressInstance.Length;
			}
			otfEncodingRecordTable.queryList = ReadUInt16(addressInstance, ref otfEncodingRecordTable.isValid);
			otfEncodingRecordTable.uriToken = ReadUInt16(addressInstance, ref otfEncodingRecordTable.isValid);
			otfEncodingRecordTable.pathPosition = ReadUInt32(addressInstance, ref otfEncodingRecordTable.isValid);
			otfEncodingRecordTable.Encoding = RegisterBuilder(otfEncodingRecordTable.queryList, otfEncodingRecordTable.uriToken);
			return otfEncodingRecordTable;
		}

		internal static PdfFontEncoding RegisterBuilder(int addressInstance, int queryHeader)
		{
			if (addressInstance == 2)
			{
				return PdfFontEncoding.Unicode;
			}
			if (addressInstance == 0)
			{
				return PdfFontEncoding.Unicode;
			}
			if (addressInstance == 1 && queryHeader == 0)
			{
				return PdfFontEncoding.MacRoman;
			}
			if (addressInstance == 3 && queryHeader == 0)
			{
				return PdfFontEncoding.MicrosoftSymbol;
			}
			if (addressInstance == 3 && queryHeader == 10)
			{
				return PdfFontEncoding.Unicode;
			}
			if (addressInstance == 3 && queryHeader == 1)
			{
				return PdfFontEncoding.Unicode;
			}
			if (addressInstance == 3 && queryHeader == 2)
			{
				return PdfFontEncoding.ShiftJis;
			}
			if (addressInstance == 3 && queryHeader == 3)
			{
				return PdfFontEncoding.GB2312;
			}
			if (addressInstance == 3 && queryHeader == 4)
			{
				return PdfFontEncoding.Big5;
			}
			if (addressInstance == 3 && queryHeader == 5)
			{
				return PdfFontEncoding.Wansung;
			}
			if (addressInstance == 3 && queryHeader == 6)
			{
				return PdfFontEncoding.Johab;
			}
			return PdfFontEncoding.None;
		}
	}
}
