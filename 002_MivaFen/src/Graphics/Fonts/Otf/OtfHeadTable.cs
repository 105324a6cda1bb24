namespace MivaFen.Graphics.Fonts.Otf
{
    using System.ComponentModel;
    using System.IO;

    /// <summary> 
    /// Represents font header glyf TrueType table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHeadTable : OtfTable
    {
        #region fields

        /// <summary>
        /// Fields appear in 'head' table order. The created and modified dates are read into locals
        /// and never stored in these fields.
        /// </summary>
        private ushort majorVersion;
        private ushort minorVersion;
        private double fontRevision;
        private uint checkSumAdjustment;
        private uint magicNumber;
        private ushort flags;
        private ushort unitsPerEm;
        private double created;
        private double modified;
        private short xMin;
        private short yMin;
        private short xMax;
        private short yMax;
        private ushort macStyle;
        private ushort lowestRecPPEM;
        private short fontDirectionhint;
        private short indexToLocFormat;
        private short glyphDataFormat;

        #endregion

        internal OtfHeadTable()
        {
            // ASCII 'head' packed big-endian.
            this.tag = 0x68656164; // 'head' characters
        }

        #region properties

        internal ushort MajorVersion
        {
            get { return this.majorVersion; }
            set { this.majorVersion = value; }
        }

        internal ushort MinorVersion
        {
            get { return this.minorVersion; }
            set { this.minorVersion = value; }
        }

        internal double FontRevision
        {
            get { return this.fontRevision; }
            set { this.fontRevision = value; }
        }

        internal uint CheckSumAdjustment
        {
            get { return this.checkSumAdjustment; }
            set { this.checkSumAdjustment = value; }
        }

        internal uint MagicNumber
        {
            get { return this.magicNumber; }
            set { this.magicNumber = value; }
        }

        internal ushort Flags
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        /// <summary> 
        /// Gets or sets a value that indicates a design units value per EM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UnitsPerEm
        {
            get { return this.unitsPerEm; }
            set { this.unitsPerEm = value; }
        }

        internal double Created
        {
            get { return this.created; }
            set { this.created = value; }
        }

        internal double Modified
        {
            get { return this.modified; }
            set { this.modified = value; }
        }

        /// <summary> 
        /// Gets or sets a value that indicates the design limit on the left side of the glyphs bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMin
        {
            get { return this.xMin; }
            set { this.xMin = value; }
        }

        /// <summary> 
        /// Gets or sets a value that indicates the design limit on the bottom of the glyphs bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMin
        {
            get { return this.yMin; }
            set { this.yMin = value; }
        }

        /// <summary> 
        /// Gets or sets a value that indicates the design limit on the right of the glyphs bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short XMax
        {
            get { return this.xMax; }
            set { this.xMax = value; }
        }

        /// <summary> 
        /// Gets or sets a value that indicates the design limit on the top of the glyphs bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short YMax
        {
            get { return this.yMax; }
            set { this.yMax = value; }
        }

        internal ushort MacStyle
        {
            get { return this.macStyle; }
            set { this.macStyle = value; }
        }

        internal ushort LowestRecPPEM
        {
            get { return this.lowestRecPPEM; }
            set { this.lowestRecPPEM = value; }
        }

        internal short FontDirectionHint
        {
            get { return this.fontDirectionhint; }
            set { this.fontDirectionhint = value; }
        }

        internal short IndexToLocFormat
        {
            get { return this.indexToLocFormat; }
            set { this.indexToLocFormat = value; }
        }

        internal short GlyphDataFormat
        {
            get { return this.glyphDataFormat; }
            set { this.glyphDataFormat = value; }
        }

        #endregion

        /// <summary>
        /// Parses table data.
        /// </summary>
        /// <param name="stream">Reference to stream that contains table data.</param>
        /// <param name="tableLength">Table length.</param>
        /// <returns>Parsed table object.</returns>
        internal static OtfHeadTable Read(Stream stream, uint tableLength)
        {
            long baseOffset = stream.Position;
            OtfHeadTable headTable = new OtfHeadTable();
            if (tableLength > 0)
            {
                headTable.IsValid = baseOffset + tableLength <= stream.Length;
            }

            headTable.majorVersion = ReadUInt16(stream, ref headTable.isValid);
            headTable.minorVersion = ReadUInt16(stream, ref headTable.isValid);
            // A 32-bit fixed-point value read as a double.
            headTable.fontRevision = ReadFixed(stream, ref headTable.isValid);
            headTable.checkSumAdjustment = ReadUInt32(stream, ref headTable.isValid);
            headTable.magicNumber = ReadUInt32(stream, ref headTable.isValid);
            headTable.flags = ReadUInt16(stream, ref headTable.isValid);
            headTable.unitsPerEm = ReadUInt16(stream, ref headTable.isValid);
            // The 64-bit created and modified dates are each consumed as two 32-bit reads. The
            // locals only hold parts of them, which keeps the stream aligned.
            uint created = ReadUInt32(stream, ref headTable.isValid);
            uint modified = ReadUInt32(stream, ref headTable.isValid);
            ReadUInt32(stream, ref headTable.isValid);
            // This local is unused. The lowestRecPPEM field is read further down.
            uint lowestRecPPEM = ReadUInt32(stream, ref headTable.isValid);
            headTable.xMin = ReadInt16(stream, ref headTable.isValid);
            headTable.yMin = ReadInt16(stream, ref headTable.isValid);
            headTable.xMax = ReadInt16(stream, ref headTable.isValid);
            headTable.yMax = ReadInt16(stream, ref headTable.isValid);
            headTable.macStyle = ReadUInt16(stream, ref headTable.isValid);
            headTable.lowestRecPPEM = ReadUInt16(stream, ref headTable.isValid);
            headTable.fontDirectionhint = ReadInt16(stream, ref headTable.isValid);
            // The stored value selects short or long 'loca' offsets.
            headTable.indexToLocFormat = ReadInt16(stream, ref headTable.isValid);
            headTable.glyphDataFormat = ReadInt16(stream, ref headTable.isValid);

            return headTable;
        }
    }
}
