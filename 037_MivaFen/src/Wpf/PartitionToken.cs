/*
 * Plain holder of public fields with no methods. Every number starts at zero and Tag starts null,
 * so each field a reader uses must be filled first.
 */
namespace MivaFen.Wpf
{
    internal class PartitionToken
    {
        internal ushort IdentificationOffsetMajorSubtable;
        /// <summary>
        /// The 64-bit fields sit beside ushort and byte fields, so moving values between them needs
        /// explicit casts when narrowing.
        /// </summary>
        internal ulong IndexLocationTable;
        /// <summary>
        /// Assigning Tag stores the array reference, so the setter and this object share one array.
        /// </summary>
        internal byte[] Tag;
        internal ushort Revision;
        internal ushort FlagsField;
        internal ushort lowestUnicodeIndex;
        internal ushort highestUnicodeIndex;
        internal ushort MacStyle;
        internal ushort LowestRecMPPEM;
        internal ushort FontDirectionHint;
        internal byte MinBitmapWidth;
        internal byte MinBitmapHeight;
        internal byte BitmapEncoding;
        internal ushort Descender;
        internal byte Ascender;
        internal ushort NumberofFunctions;
        internal ushort NumberofGlyphs;
        internal byte GlyphDataFormat;
        internal ushort SearchRange;
        internal ushort RangeShift;
        internal byte EntrySelector;
        /// <summary>
        /// The Padding and Reserved fields are ordinary fields; nothing in this class gives them
        /// fixed values.
        /// </summary>
        internal byte Padding1;
        internal byte Padding2;
        internal byte Padding3;
        internal ushort Reserved;
        internal ulong ContextTableLength;
        internal ulong ClusterTableLength;
        internal ulong ReservedPatternTableLength;
        internal ulong InformationLogLength;
        internal ushort SegmentationInformation;
        internal ulong NumberofConstructOnSubtables;        
        internal ulong FeatureEnabled;
        internal ulong HorizontalAttributesTableLength;
        internal ulong LeftMarginLineExtentsTableLength;    
        internal ulong VerticalAttributesTableLength;
        internal ulong TopMarginLineExtentsTableLength;
    }
}
