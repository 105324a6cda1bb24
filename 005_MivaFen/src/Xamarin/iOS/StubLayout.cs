/*
 * A mutable record of internal fields with no constructor or methods, so every number starts at
 * zero and data at null until assigned.
 */
namespace MivaFen.Xamarin.iOS {
    internal class StubLayout {
        internal ushort majorVersion;
        internal ulong tag;
        internal byte[] data;
        internal ushort numTables;
        internal ushort searchRange;
        internal ushort entrySelector;
        internal ushort rangeShift;
        internal ushort checkSum;
        internal ushort offset;
        internal ushort length;
        internal byte flags;
        internal byte minorVersion;
        internal byte reserved;
        internal ushort reservedField;
        internal byte headerSize;
        internal ushort unitsPerEm;
        /// <summary>
        /// Each field's range follows its declared type: ushort fields such as glyphCount hold at
        /// most 65535, and byte fields at most 255.
        /// </summary>
        internal ushort glyphCount;
        internal byte offsetSize;
        internal ushort firstIndex;
        internal ushort lastIndex;
        internal byte styleFlags;
        internal byte widthClass;
        internal byte weightClass;
        internal byte familyClass;
        internal ushort macStyle;
        internal ulong created;
        internal ulong modified;
        internal ulong checkSumAdjustment;
        internal ulong magicNumber;
        internal ushort indexToLocFormat;
        internal ulong unicodeRange1;
        internal ulong unicodeRange2;
        internal ulong unicodeRange3;
        internal ulong unicodeRange4;
        internal ulong codePageRange1;
        internal ulong codePageRange2;
    }
}
