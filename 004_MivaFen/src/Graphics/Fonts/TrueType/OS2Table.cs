/*
 * Fields read from the OS/2 table: average width, weight and width classes, and sub- and
 * superscript sizes and offsets.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class OS2Table {
        public short AvgCharWidth;
        public int   WeightClass;
        public int   WidthClass;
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
        /// Panose classification bytes and vendor ID bytes are kept raw, not decoded.
        /// </summary>
        public byte[] Panose;
        public byte[] VendorID;
        public int    Selection;
        public int    FirstCharIndex;
        public int    LastCharIndex;
        /// <summary>
        /// Typographic and Windows ascent and descent values are stored separately.
        /// </summary>
        public short  TypoAscender;
        public short  TypoDescender;
        public short  TypoLineGap;
        public short  TypoLeading;
        public int    WinAscent;
        public int    WinDescent;
        /// <summary>
        /// Two 32-bit words of code page bits, kept as int.
        /// </summary>
        public int    CodePageRange1;
        public int    CodePageRange2;
        public int    XHeight;
        public int    CapHeight;
    }
} // namespace
