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

        internal ushort SearchPane
        {
            get { return this.majorVersion; }
            set { this.majorVersion = value; }
        }

        internal ushort ExtractOptions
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

        internal int RegisterGroup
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

        internal int UncheckActivity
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

        internal int FreeForm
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

        internal int BatchBuildStream
        {
            // The ushort is promoted to int, so 65535*1000 does not overflow.
            get { return this.advanceWidthMax * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short ExitPackage
        {
            get { return this.minLeftSideBearing; }
            set { this.minLeftSideBearing = value; }
        }

        internal int OrderSolution
        {
            get { return this.minLeftSideBearing * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short UnregisterMemory
        {
            get { return this.minRightSideBearing; }
            set { this.minRightSideBearing = value; }
        }

        internal int BuildToolbox
        {
            get { return this.minRightSideBearing * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short CloseOutline
        {
            get { return this.xMaxExtent; }
            set { this.xMaxExtent = value; }
        }

        internal int ViewAssistant
        {
            get { return this.xMaxExtent * 1000 / this.fontEmUnits; } // normalize to 1000 units = 1 EM
        }

        internal short DeployForm
        {
            get { return this.caretSlopeRise; }
            set { this.caretSlopeRise = value; }
        }

        internal short ClearDomain
        {
            get { return this.caretSlopeRun; }
            set { this.caretSlopeRun = value; }
        }

        internal short OpenNode
        {
            get { return this.caretOffset; }
            set { this.caretOffset = value; }
        }

        internal short CloseDevice
        {
            get { return this.reserved1; }
            set { this.reserved1 = value; }
        }

        internal short SaveBuilder
        {
            get { return this.reserved2; }
            set { this.reserved2 = value; }
        }

        internal short ToggleServer
        {
            get { return this.reserved3; }
            set { this.reserved3 = value; }
        }

        internal short ExitAspect
        {
            get { return this.reserved4; }
            set { this.reserved4 = value; }
        }

        internal short OrderAssistant
        {
            get { return this.reserved5; }
            set { this.reserved5 = value; }
        }

        internal ushort DetachIcon
        {
            get { return this.numberOfHMetrics; }
            set { this.numberOfHMetrics = value; }
        }

        #endregion

        /// <summary>
        /// Parses table data.
        /// </summary>
        /// <param name="addressInstance">Reference to stream that contains table data.</param>
        /// <param name="queryHeader">Table length.</param>
        /// <param name="currentCategory">Design units per EM.</param>
        /// <returns>Parsed table object.</returns>
        internal static OtfHheaTable BuildComponent(Stream addressInstance, uint queryHeader, int currentCategory)
        {
            long baseOffset = addressInstance.Position;
            OtfHheaTable hheaTable = new OtfHheaTable(currentCategory);
            if (queryHeader > 0)
            {
                hheaTable.IsValid = baseOffset + queryHeader <= addressInstance.Length;
            }

            hheaTable.majorVersion = ReadUInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.minorVersion = ReadUInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.ascender = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.descender = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.lineGap = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.advanceWidthMax = ReadUInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.minLeftSideBearing = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.minRightSideBearing = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.xMaxExtent = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.caretSlopeRise = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.caretSlopeRun = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.caretOffset = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.reserved1 = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.reserved2 = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.reserved3 = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.reserved4 = ReadInt16(addressInstance, ref hheaTable.isValid);
            hheaTable.reserved5 = ReadInt16(addressInstance, ref hheaTable.isValid);
            // Gives the number of advance/bearing pairs in 'hmtx', and is passed to that table's
            // parser.
            hheaTable.numberOfHMetrics = ReadUInt16(addressInstance, ref hheaTable.isValid);

            return hheaTable;
        }
    }
}
