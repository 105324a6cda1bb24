/*
 * Holds the TrueType OS/2 table's metrics and classification: weight and width class, subscript,
 * superscript and strikeout geometry, family class, panose and vendor bytes, typographic and
 * Windows ascent and descent, code page ranges, x-height and cap height.
 */
using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeOs2Table
    /// </summary>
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

        /// <summary>
        /// Each code page range field is a bit mask in which a set bit marks a supported code page.
        /// </summary>
        public int CodePageRange1;

        public int CodePageRange2;

        public int XHeight;

        public int CapHeight;
    }
}
