namespace MivaFen.Graphics.Fonts.Otf {

	/// <summary>
	/// http://www.microsoft.com/typography/otspec/os2.htm
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfOS2Table : OtfTable {

		ushort version;
		short xAvgCharWidth;

		ushort usWeightClass;
		ushort usWidthClass;
		ushort fsType;

		short ySubscriptXSize;
		short ySubscriptYSize;
		short ySubscriptXOffset;
		short ySubscriptYOffset;
		short ySuperscriptXSize;
		short ySuperscriptYSize;
		short ySuperscriptXOffset;
		short ySuperscriptYOffset;
		short yStrikeoutSize;
		short yStrikeoutPosition;
		short sFamilyClass;

		byte[] panose;

		uint ulUnicodeRange1;
		uint ulUnicodeRange2;
		uint ulUnicodeRange3;
		uint ulUnicodeRange4;
		uint achVendId;

		ushort fsSelection;
		ushort usFirstCharIndex;
		ushort usLastCharIndex;

		short sTypoAscender;
		short sTypoDescender;
		short sTypoLineGap;
		short typoLeading;

		ushort usWinAscent;
		ushort usWinDescent;

		int ulCodePageRange1;
		int ulCodePageRange2;

		short sxHeight;
		short sCapHeight;

		internal OtfOS2Table() {
			tag = 0x4F532F32;
		}

		internal ushort Version {
			get { return version; }
			set { version = value; }
		}

		internal short XAvgCharWidth {
			get { return xAvgCharWidth; }
			set { xAvgCharWidth = value; }
		}

		internal ushort UsWeightClass {
			get { return usWeightClass; }
			set { usWeightClass = value; }
		}

		internal ushort UsWidthClass {
			get { return usWidthClass; }
			set { usWidthClass = value; }
		}

		internal ushort FsType {
			get { return fsType; }
			set { fsType = value; }
		}

		internal short YSubscriptXSize {
			get { return ySubscriptXSize; }
			set { ySubscriptXSize = value; }
		}

		internal short YSubscriptYSize {
			get { return ySubscriptYSize; }
			set { ySubscriptYSize = value; }
		}

		internal short YSubscriptXOffset {
			get { return ySubscriptXOffset; }
			set { ySubscriptXOffset = value; }
		}

		internal short YSubscriptYOffset {
			get { return ySubscriptYOffset; }
			set { ySubscriptYOffset = value; }
		}

		internal short YSuperscriptXSize {
			get { return ySuperscriptXSize; }
			set { ySuperscriptXSize = value; }
		}

		internal short YSuperscriptYSize {
			get { return ySuperscriptYSize; }
			set { ySuperscriptYSize = value; }
		}

		internal short YSuperscriptXOffset {
			get { return ySuperscriptXOffset; }
			set { ySuperscriptXOffset = value; }
		}

		internal short YSuperscriptYOffset {
			get { return ySuperscriptYOffset; }
			set { ySuperscriptYOffset = value; }
		}

		internal short YStrikeoutSize {
			get { return yStrikeoutSize; }
			set { yStrikeoutSize = value; }
		}

		internal short YStrikeoutPosition {
			get { return yStrikeoutPosition; }
			set { yStrikeoutPosition = value; }
		}

		internal short SFamilyClass {
			get { return sFamilyClass; }
			set { sFamilyClass = value; }
		}

		internal byte[] Panose {
			get { return panose; }
			set { panose = value; }
		}

		internal uint UlUnicodeRange1 {
			get { return ulUnicodeRange1; }
			set { ulUnicodeRange1 = value; }
		}

		internal uint UlUnicodeRange2 {
			get { return ulUnicodeRange2; }
			set { ulUnicodeRange2 = value; }
		}

		internal uint UlUnicodeRange3 {
			get { return ulUnicodeRange3; }
			set { ulUnicodeRange3 = value; }
		}

		internal uint UlUnicodeRange4 {
			get { return ulUnicodeRange4; }
			set { ulUnicodeRange4 = value; }
		}

		internal uint AchVendId {
			get { return achVendId; }
			set { achVendId = value; }
		}

		internal ushort FsSelection {
			get { return fsSelection; }
			set { fsSelection = value; }
		}

		internal ushort UsFirstCharIndex {
			get { return usFirstCharIndex; }
			set { usFirstCharIndex = value; }
		}

		internal ushort UsLastCharIndex {
			get { return usLastCharIndex; }
			set { usLastCharIndex = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public short STypoAscender {
			get { return sTypoAscender; }
			set { sTypoAscender = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public short STypoDescender {
			get { return sTypoDescender; }
			set { sTypoDescender = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public short STypoLineGap {
			get { return sTypoLineGap; }
			set { sTypoLineGap = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public short TypoLeading {
			get { return typoLeading; }
			set { typoLeading = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ushort UsWinAscent {
			get { return usWinAscent; }
			set { usWinAscent = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ushort UsWinDescent {
			get { return usWinDescent; }
			set { usWinDescent = value; }
		}

		internal int UlCodePageRange1 {
			get { return ulCodePageRange1; }
			set { ulCodePageRange1 = value; }
		}

		internal int UlCodePageRange2 {
			get { return ulCodePageRange2; }
			set { ulCodePageRange2 = value; }
		}

		internal short SxHeight {
			get { return sxHeight; }
			set { sxHeight = value; }
		}

		internal short SCapHeight {
			get { return sCapHeight; }
			set { sCapHeight = value; }
		}

		/// <summary>
		/// Fields must be read in this order, since each read moves the stream; fields added by
		/// later versions are read only when the version has them.
		/// </summary>
		internal static OtfOS2Table Read(System.IO.Stream stream, uint tableLength, int unitsPerEm) {

			// Only used for the bounds check, since no seek follows.
			long nPos = stream.Position;

			OtfOS2Table result = new OtfOS2Table();

			if (tableLength > 0)
				result.IsValid = (nPos + tableLength) <= stream.Length;

			result.version = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.xAvgCharWidth = OtfTable.ReadInt16(stream, ref result.isValid);
			result.usWeightClass = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.usWidthClass = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.fsType = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.ySubscriptXSize = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySubscriptYSize = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySubscriptXOffset = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySubscriptYOffset = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySuperscriptXSize = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySuperscriptYSize = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySuperscriptXOffset = OtfTable.ReadInt16(stream, ref result.isValid);
			result.ySuperscriptYOffset = OtfTable.ReadInt16(stream, ref result.isValid);
			result.yStrikeoutSize = OtfTable.ReadInt16(stream, ref result.isValid);
			result.yStrikeoutPosition = OtfTable.ReadInt16(stream, ref result.isValid);
			result.sFamilyClass = OtfTable.ReadInt16(stream, ref result.isValid);

			// The PANOSE classification is always 10 bytes.
			result.panose = new byte[10];

			OtfTable.ReadBytes(stream, result.panose, ref result.isValid);

			result.ulUnicodeRange1 = OtfTable.ReadUInt32(stream, ref result.isValid);
			result.ulUnicodeRange2 = OtfTable.ReadUInt32(stream, ref result.isValid);
			result.ulUnicodeRange3 = OtfTable.ReadUInt32(stream, ref result.isValid);
			result.ulUnicodeRange4 = OtfTable.ReadUInt32(stream, ref result.isValid);
			// The vendor ID is four bytes read as one 32-bit value.
			result.achVendId = OtfTable.ReadUInt32(stream, ref result.isValid);

			result.fsSelection = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.usFirstCharIndex = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.usLastCharIndex = OtfTable.ReadUInt16(stream, ref result.isValid);

			result.sTypoAscender = OtfTable.ReadInt16(stream, ref result.isValid);
			result.sTypoDescender = OtfTable.ReadInt16(stream, ref result.isValid);
			result.sTypoLineGap = OtfTable.ReadInt16(stream, ref result.isValid);
			// Line height in font units: for example ascender 800, descender -200 and gap 90 give
			// 1090. The result wraps if it exceeds the short range.
			result.typoLeading = (short)(result.STypoAscender - result.STypoDescender + result.STypoLineGap);

			result.usWinAscent = OtfTable.ReadUInt16(stream, ref result.isValid);
			result.usWinDescent = OtfTable.ReadUInt16(stream, ref result.isValid);

			// Version 0 tables end before the code page ranges, so these stay zero.
			result.ulCodePageRange1 = 0;
			result.ulCodePageRange2 = 0;
			if (result.version > 0) {
				// The unsigned values are cast to int, so a set top bit makes them negative.
				result.ulCodePageRange1 = (int)OtfTable.ReadUInt32(stream, ref result.isValid);
				result.ulCodePageRange2 = (int)OtfTable.ReadUInt32(stream, ref result.isValid);
			}

			// Only version 2 and later hold x-height and cap height; earlier versions leave
			// x-height at zero.
			if (result.version > 1) {
				result.sxHeight = OtfTable.ReadInt16(stream, ref result.isValid);
				result.sCapHeight = OtfTable.ReadInt16(stream, ref result.isValid);
			}
			else
				result.sCapHeight = (short)(0.7 * unitsPerEm);

			return result;
		}
	}
}
