/*
 * Holds TrueType table records as plain public-field classes, all hidden from editor listings.
 * They cover the offset table header, table directory entries, and head, maxp, glyph, composite
 * glyph, post and OS/2 data. Only DirectoryEntry has behaviour: it unpacks its four-byte Tag into
 * text for TagName and builds a diagnostic ToString from it. Nothing in these classes reads or
 * checks font bytes; they only store values that are assigned to them.
 */
using System.ComponentModel;
using System.Globalization;

namespace MivaFen.Graphics.Fonts.TrueType
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OffsetTable
    {
        /// <summary>
        /// Stored as a double rather than as the raw integer, so comparisons against it need
        /// floating-point values.
        /// </summary>
        public double SfntVersion;
        public ushort NumTables;
        public ushort SearchRange;
        public ushort EntryRange;
        public ushort RangeShift;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DirectoryEntry
    {
        /// <summary>
        /// Packs four characters one per byte, with the first character in the most significant
        /// byte; TagName depends on that order.
        /// </summary>
        public uint Tag;
        public uint CheckSum;
        public uint Offset;
        public uint Length;
        /// <summary>
        /// Raw bytes of the table this entry describes; nothing here fills or checks it against
        /// Offset and Length.
        /// </summary>
        public byte[] TableData;

        /// <summary>
        /// Shifts each byte of Tag down and casts it to a char, from the high byte to the low. For
        /// example, Tag 0x41424344 gives "ABCD". Bytes outside printable ASCII still become chars,
        /// so the result can hold control characters.
        /// </summary>
        public string TagName
        {
            get
            {
                return string.Format("{0}{1}{2}{3}",
                    (char)((Tag >> 24) & 0xFF),
                    (char)((Tag >> 16) & 0xFF),
                    (char)((Tag >> 8) & 0xFF),
                    (char)(Tag & 0xFF));
            }
        }

        public override string ToString()
        {
            // Invariant culture keeps the numbers formatted the same on every thread culture. Tag
            // appears twice: once as text through TagName and once as its decimal value.
            return string.Format(CultureInfo.InvariantCulture,
                "{0}; Tag: {1}; Offset: {2}; Length: {3}", TagName, Tag, Offset, Length);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HeadTable
    {
        public double Version;
        public double FontRevision;
        public ushort Flags;
        public ushort UnitsPerEm;
        /// <summary>
        /// Creation and modification times are each kept as two separate ints; nothing here
        /// combines them.
        /// </summary>
        public int Created1;
        public int Created2;
        public int Modified1;
        public int Modified2;
        public double[] Bounds;
        public ushort MacStyle;
        public short FontDirection;
        public int IndexToLocFormat;
        public int GlyphDataFormat;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MaxpTable
    {
        public double Version;
        public uint NumGlyphs;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompositeGlyph
    {
        public int Flags;
        public int GlyphIndex;
        public int Argument1;
        public int Argument2;
        /// <summary>
        /// Four scale values per component, kept as doubles; the class itself does not apply them.
        /// </summary>
        public double XScale;
        public double YScale;
        public double Scale01;
        public double Scale10;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyfTable
    {
        public int NumberOfContours;
        public int XMin;
        public int YMin;
        public int XMax;
        public int YMax;
        /// <summary>
        /// One end index per contour into Points, with Flags kept as a parallel byte array for the
        /// points.
        /// </summary>
        public ushort[] EndPtsOfContours;
        public PdfPoint[] Points;
        public byte[] Flags;
        public CompositeGlyph[] Composites;

        public override string ToString()
        {
            // Returns object's default text, the full type name, so no glyph data appears in the
            // output.
            return base.ToString();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PostTable
    {
        public double Version;
        public double ItalicAngle;
        public int UnderlinePosition;
        public int UnderlineThickness;
        public uint IsFixedPitch;
        public string[] GlyphNames;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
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
        /// <summary>
        /// Kept as raw byte arrays with no length check.
        /// </summary>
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
}
