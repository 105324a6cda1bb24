using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHeadTable : OtfTable
    {
        //Fixed      version                 Version number of the font header table; set to 0x00010000
        //Fixed      fontRevision            Set by font manufacturer
        //uint32     checkSumAdjustment      To compute: set it to 0, sum the entire font as uint32, then
        //store 0xB1B0AFBA - sum. If the font is used as a component in a font collection file, the value of this field will be
        //invalidated by changes to the file structure and font table directory, and must be ignored.
        //uint32     magicNumber             Set to 0x5F0F3CF5
        //uint16     flags
        //uInt16     unitsPerEm              Valid range is from 16 to 16384. This value should be a power of 2 for fonts that have TrueType outlines.
        //LongDateTime created               Number of seconds since 12:00 midnight that started January
        //1, 1904, in GMT/UTC time zone
        //LongDateTime modified              Number of seconds since 12:00 midnight that started January
        //1, 1904, in GMT/UTC time zone
        //int16      xMin                    For all glyph bounding boxes
        //int16      yMin                    For all glyph bounding boxes
        //int16      xMax                    For all glyph bounding boxes
        //int16      yMax                    For all glyph bounding boxes
        //uint16     macStyle
        //uint16     lowestRecPPEM           Smallest readable size in pixels
        //int16      fontDirectionHint
        //int16      indexToLocFormat        0 for short offsets (Offset16), 1 for long (Offset32)
        //int16      glyphDataFormat         0 for current format

        private UInt16 majorVersion;
        private UInt16 minorVersion;
        private double fontRevision;
        private UInt32 checkSumAdjustment;
        private UInt32 magicNumber;
        private UInt16 flags;
        private UInt16 unitsPerEm;
        private double createdDate;
        private double modifiedDate;
        private Int16 xMin;
        private Int16 yMin;
        private Int16 xMax;
        private Int16 yMax;
        private UInt16 macStyle;
        private UInt16 lowestRecPPEM;
        private Int16 fontDirectionHint;
        private Int16 indexToLocFormat;
        private Int16 glyphDataFormat;

        internal OtfHeadTable()
        {
            tag = (int)TableTag.Head;
        }

        internal UInt16 MajorVersion { get => majorVersion; set => majorVersion = value; }
        internal UInt16 MinorVersion { get => minorVersion; set => minorVersion = value; }
        internal double FontRevision { get => fontRevision; set => fontRevision = value; }
        internal uint CheckSumAdjustment { get => checkSumAdjustment; set => checkSumAdjustment = value; }
        internal uint MagicNumber { get => magicNumber; set => magicNumber = value; }
        internal ushort Flags { get => flags; set => flags = value; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UnitsPerEm { get => unitsPerEm; set => unitsPerEm = value; }
        internal double CreatedDate { get => createdDate; set => createdDate = value; }
        internal double ModifiedDate { get => modifiedDate; set => modifiedDate = value; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMin { get => xMin; set => xMin = value; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMin { get => yMin; set => yMin = value; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMax { get => xMax; set => xMax = value; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMax { get => yMax; set => yMax = value; }
        internal ushort MacStyle { get => macStyle; set => macStyle = value; }
        internal ushort LowestRecPPEM { get => lowestRecPPEM; set => lowestRecPPEM = value; }
        internal short FontDirectionHint { get => fontDirectionHint; set => fontDirectionHint = value; }
        internal short IndexToLocFormat { get => indexToLocFormat; set => indexToLocFormat = value; }
        internal short GlyphDataFormat { get => glyphDataFormat; set => glyphDataFormat = value; }

        /// <summary>
        /// Reads the font header field by field in file order; every read passes isValid by
        /// reference, so a read past the stream end marks the table invalid without throwing.
        /// </summary>
        internal static OtfHeadTable OrderDirectory(Stream stream, uint length)
        {
            long start = stream.Position;

            OtfHeadTable table = new OtfHeadTable();

            // A zero length skips the bounds check, leaving IsValid at its default.
            if (length > 0)
            {
                table.IsValid = (start + length <= stream.Length);
            }

            // The 32-bit version is read as two 16-bit halves, major first.
            table.majorVersion = OtfTable.QuoteFile(stream, ref table.isValid);
            table.minorVersion = OtfTable.QuoteFile(stream, ref table.isValid);
            // fontRevision is a Fixed value read into a double.
            table.fontRevision = OtfTable.LoadTreeNode(stream, ref table.isValid);
            table.checkSumAdjustment = OtfTable.BuildReference(stream, ref table.isValid);
            table.magicNumber = OtfTable.BuildReference(stream, ref table.isValid);
            table.flags = OtfTable.QuoteFile(stream, ref table.isValid);
            // Other code divides by unitsPerEm to scale to 1000 units per em, so a zero here would
            // make that scaling fail.
            table.unitsPerEm = OtfTable.QuoteFile(stream, ref table.isValid);

            // Created and modified dates, 8 bytes each, are skipped
            OtfTable.BuildReference(stream, ref table.isValid);
            // These four 32-bit reads skip the created and modified dates, 16 bytes in all, so the
            // fields after them land at the right offsets; createdDate and modifiedDate are never
            // set.
            OtfTable.BuildReference(stream, ref table.isValid);
            OtfTable.BuildReference(stream, ref table.isValid);
            OtfTable.BuildReference(stream, ref table.isValid);

            // The bounding box is signed and covers every glyph; it is read in xMin, yMin, xMax,
            // yMax order.
            table.xMin = OtfTable.ProcessStore(stream, ref table.isValid);
            table.yMin = OtfTable.ProcessStore(stream, ref table.isValid);
            table.xMax = OtfTable.ProcessStore(stream, ref table.isValid);
            table.yMax = OtfTable.ProcessStore(stream, ref table.isValid);
            table.macStyle = OtfTable.QuoteFile(stream, ref table.isValid);
            table.lowestRecPPEM = OtfTable.QuoteFile(stream, ref table.isValid);
            table.fontDirectionHint = OtfTable.ProcessStore(stream, ref table.isValid);
            table.indexToLocFormat = OtfTable.ProcessStore(stream, ref table.isValid);
            table.glyphDataFormat = OtfTable.ProcessStore(stream, ref table.isValid);

            return table;
        }
    }
}
