namespace MivaFen.Graphics.Fonts.Otf
{
    using System.ComponentModel;
    using System.IO;

    /// <summary> 
    /// Represents horizontal header glyf TrueType table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHheaTable : OtfTable
    {
        /// <summary>
        /// Units per EM taken from 'head', used as the divisor for every normalized property. A
        /// zero value makes those getters throw DivideByZeroException.
        /// </summary>
        private int fontEmUnits;
        private ushort majorVersion;
        private ushort minorVersion;
        private short ascender;
        private short descender;
        private short lineGap;
        private ushort advanceWidthMax;
        private short minLeftSideBearing;
        private short minRightSideBearing;
        private short xMaxExtent;
        private short caretSlopeRise;
        private short caretSlopeRun;
        private short caretOffset;
        private short reserved1;
        private short reserved2;
        private short reserved3;
        private short reserved4;
        private short reserved5;
        private ushort numberOfHMetrics;

        internal OtfHheaTable(int unitsPerEm)
        {
            // ASCII 'hhea' packed big-endian.
            this.tag = 0x68686561; // 'hhea' characters
            this.fontEmUnits = unitsPerEm;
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

        /// <summary> 
        /// Gets or sets a value that indicates a typographic ascent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short Ascender
        {
            get { return this.ascender; }
            set { this.ascender = value; }
        }

        internal int ScaledAscender
        {
            // Integer division truncates toward zero. With ascender 1854 and 2048 units per EM,
            // 1854*1000/2048 = 905.
            get { return this.ascender * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        /// <summary> 
        /// Gets or sets a value that indicates a typographic descent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short Descender
        {
            get { return this.descender; }
            set { this.descender = value; }
        }

        internal int ScaledDescender
        {
            // Descender is usually negative, and truncation rounds it toward zero. With -434 and
            // 2048 units per EM the result is -211.
            get { return this.descender * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        /// <summary> 
        /// Gets or sets a value that indicates a typographic line gap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short LineGap
        {
            get { return this.lineGap; }
            set { this.lineGap = value; }
        }

        internal int ScaledLineGap
        {
            get { return this.lineGap * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        /// <summary> 
        /// Gets or sets a value that indicates the maximum of advance widths.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort AdvanceWidthMax
        {
            get { return this.advanceWidthMax; }
            set { this.advanceWidthMax = value; }
        }

        internal int ScaledAdvanceWidthMax
        {
            // The ushort is promoted to int, so 65535*1000 does not overflow.
            get { return this.advanceWidthMax * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short MinLeftSideBearing
        {
            get { return this.minLeftSideBearing; }
            set { this.minLeftSideBearing = value; }
        }

        internal int ScaledMinLeftSideBearing
        {
            get { return this.minLeftSideBearing * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short MinRightSideBearing
        {
            get { return this.minRightSideBearing; }
            set { this.minRightSideBearing = value; }
        }

        internal int ScaledMinRightSideBearing
        {
            get { return this.minRightSideBearing * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short XMaxExtent
        {
            get { return this.xMaxExtent; }
            set { this.xMaxExtent = value; }
        }

        internal int ScaledXMaxExtent
        {
            get { return this.xMaxExtent * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short CaretSlopeRise
        {
            get { return this.caretSlopeRise; }
            set { this.caretSlopeRise = value; }
        }

        internal short CaretSlopeRun
        {
            get { return this.caretSlopeRun; }
            set { this.caretSlopeRun = value; }
        }

        internal short CaretOffset
        {
            get { return this.caretOffset; }
            set { this.caretOffset = value; }
        }

        internal short Reserved1
        {
            get { return this.reserved1; }
            set { this.reserved1 = value; }
        }

        internal short Reserved2
        {
            get { return this.reserved2; }
            set { this.reserved2 = value; }
        }

        internal short Reserved3
        {
            get { return this.reserved3; }
            set { this.reserved3 = value; }
        }

        internal short Reserved4
        {
            get { return this.reserved4; }
            set { this.reserved4 = value; }
        }

        internal short Reserved5
        {
            get { return this.reserved5; }
            set { this.reserved5 = value; }
        }

        internal ushort NumberOfHMetrics
        {
            get { return this.numberOfHMetrics; }
            set { this.numberOfHMetrics = value; }
        }

        #endregion

        /// <summary>
        /// Parses table data.
        /// </summary>
        /// <param name="stream">Reference to stream that contains table data.</param>
        /// <param name="tableLength">Table length.</param>
        /// <param name="unitsPerEm">Design units per EM.</param>
        /// <returns>Parsed table object.</returns>
        internal static OtfHheaTable Read(Stream stream, uint tableLength, int unitsPerEm)
        {
            long baseOffset = stream.Position;
            OtfHheaTable hheaTable = new OtfHheaTable(unitsPerEm);
            if (tableLength > 0)
            {
                hheaTable.IsValid = baseOffset + tableLength <= stream.Length;
            }

            hheaTable.majorVersion = ReadUInt16(stream, ref hheaTable.isValid);
            hheaTable.minorVersion = ReadUInt16(stream, ref hheaTable.isValid);
            hheaTable.ascender = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.descender = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.lineGap = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.advanceWidthMax = ReadUInt16(stream, ref hheaTable.isValid);
            hheaTable.minLeftSideBearing = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.minRightSideBearing = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.xMaxExtent = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.caretSlopeRise = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.caretSlopeRun = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.caretOffset = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.reserved1 = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.reserved2 = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.reserved3 = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.reserved4 = ReadInt16(stream, ref hheaTable.isValid);
            hheaTable.reserved5 = ReadInt16(stream, ref hheaTable.isValid);
            // Gives the number of advance/bearing pairs in 'hmtx', and is passed to that table's
            // parser.
            hheaTable.numberOfHMetrics = ReadUInt16(stream, ref hheaTable.isValid);

            return hheaTable;
        }
    }
}
