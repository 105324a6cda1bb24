/*
 * Plain field containers for the parts of a TrueType or OpenType font: the offset table, table
 * directory entries and the head, maxp, glyf, post, OS/2, cmap, hhea and hmtx tables. They carry
 * no reading logic beyond formatting a directory entry's tag for display. The enum at the end
 * gives each table tag as its four ASCII characters packed into one integer, highest byte first,
 * so it can be matched against DirectoryEntry.Tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Wpf;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
	/// <summary>
	/// In the sfnt layout SearchRange is the largest power of two not above NumTables times 16, and
	/// RangeShift is NumTables times 16 minus SearchRange; for 12 tables that is 8 times 16 = 128
	/// and 192 - 128 = 64.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class OffsetTable
	{
		public double SfntVersion;
		public ushort NumTables;
		public ushort SearchRange;
		public ushort EntryRange;
		public ushort RangeShift;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class DirectoryEntry
	{
		/// <summary>
		/// Shifting by 24, 16, 8 and 0 and masking with 255 takes Tag's bytes from most to least
		/// significant, so the characters come out in the order they are stored in the file.
		/// </summary>
		public string TagName => string.Format(PathStack.CheckDomain(88891), new object[] { (char)(Tag >> 24 & 255u), (char)(Tag >> 16 & 255u), (char)(Tag >> 8 & 255u), (char)(Tag & 255u) });

		public uint Tag;
		public uint CheckSum;
		/// <summary>
		/// Offset is counted in bytes from the start of the font data, and Length is the table's
		/// size without padding.
		/// </summary>
		public uint Offset;
		public uint Length;
		public byte[] TableData;

		public override string ToString()
		{
			// InvariantCulture keeps the numeric fields formatted the same under every locale.
			return string.Format(CultureInfo.InvariantCulture, PathStack.CheckDomain(88916), new object[] { TagName, Tag, Offset, Length });
		}
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class HeadTable
	{
		public double Version;
		public double FontRevision;
		public ushort Flags;
		public ushort UnitsPerEm;
		public int Created1;
		public int Created2;
		public int Modified1;
		public int Modified2;
		public double[] Bounds;
		public ushort MacStyle;
		public short FontDirection;
		/// <summary>
		/// In the head table a value of 0 means the loca table holds 16-bit offsets stored halved,
		/// and 1 means it holds 32-bit offsets.
		/// </summary>
		public int IndexToLocFormat;
		public int GlyphDataFormat;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class MaxpTable
	{
		public double Version;
		public uint NumGlyphs;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class CompositeGlyph
	{
		public int Flags;
		public int GlyphIndex;
		public int Argument1;
		public int Argument2;

		public double XScale;
		public double YScale;
		public double Scale01;
		public double Scale10;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class GlyfTable
	{
		public int NumberOfContours;
		public int XMin;
		public int YMin;
		public int XMax;
		public int YMax;
		public ushort[] EndPtsOfContours;
		public PdfPoint[] Points;
		public byte[] Flags;
		public CompositeGlyph[] Composites;

		public override string ToString()
		{
			return base.ToString();
		}
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class PostTable
	{
		public double Version;
		public double ItalicAngle;
		public int UnderlinePosition;
		public int UnderlineThickness;
		public uint IsFixedPitch;
		public string[] GlyphNames;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class OS2Table
	{
		public short AvgCharWidth;
		public int WeightClass;
		public int WidthClass;
		public short Type;
		public short SubscriptXSize;
		public short SubscriptYSize;
		public short SubscriptXOffset;
		public short SubscriptYOffset;

		public short SuperscriptXSize;
		public short SuperscriptYSize;
		public short SuperscriptXOffset;
		public short SuperscriptYOffset;

		public short StrikeoutSize;
		public short StrikeoutPosition;
		public short FamilyClass;
		public byte[] Panose;
		public byte[] VendorID;
		public int Selection;
		public int FirstCharIndex;
		public int LastCharIndex;
		public short TypoAscender;
		public short TypoDescender;
		public short TypoLineGap;
		public short TypoLeading;
		public int WinAscent;
		public int WinDescent;
		public int CodePageRange1;
		public int CodePageRange2;
		public int XHeight;
		public int CapHeight;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class EncodingRecord
	{
		public ushort PlatformID;
		public ushort EncodingID;
		public int Offset;
		public ushort Language;
		public ushort Format;
		public PdfFontEncoding Encoding;
		/// <summary>
		/// Starts as an empty dictionary for each record, so characters can be added to it without
		/// a null check.
		/// </summary>
		public Dictionary<char, int> EncodingMap = new Dictionary<char, int>();
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class CmapTable
	{
		public double Version;
		public ushort NumTables;
		public EncodingRecord[] EncodingRecords;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class HheaTable
	{
		public uint Version;
		public int Ascender;
		public int Descender;
		public int LineGap;
		public int AdvanceWidthMax;
		public int MinLeftSideBearing;
		public int MinRightSideBearing;
		public int XMaxExtent;
		public int CaretSlopRise;
		public int CaretSlopRun;
		public int CaretOffset;
		public int MetricDataFormat;
		/// <summary>
		/// In the sfnt layout hmtx holds this many advance and bearing pairs, and any glyphs after
		/// them reuse the last advance width.
		/// </summary>
		public int NumberOfHMetrics;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	public class HmtxTable
	{
		public ushort[] Widths;
		public ushort[] AdvanceWidth;
		public short[] LeftSideBearing;
	}

	/// <summary>
	/// Each leading byte here is below 128, so every packed tag fits in the signed int that backs
	/// this enum.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public enum PdfTrueTypeTags
	{
		Ttcf = 1953784678,
		Otto = 1330926671,
		True = 1953658213,
		Typ1 = 1954115633,
		Head = 1751474532,
		Maxp = 1835104368,
		Cmap = 1668112752,
		Name = 1851878757,
		Post = 1886352244,
		Hhea = 1751672161,
		Hmtx = 1752003704,
		Os2 = 1330851634,
		Loca = 1819239265,
		Glyf = 1735162214,
		Cff = 1128678944
	}
}
