namespace MivaFen.Graphics.Fonts.Otf
{
    using System.ComponentModel;
    using System.IO;

    /// <summary> 
    /// Represents horizontal metrics glyf TrueType table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHmtxTable : OtfTable
    {
        #region fields

        /// <summary>
        /// Both arrays are indexed by glyph id for the first numberOfHMetrics glyphs. Despite its
        /// name, the bearings array holds raw advance widths.
        /// </summary>
        private ushort[] hMetricsWidths;
        private ushort[] hMetricsLeftSideBearings;

        #endregion

        internal OtfHmtxTable()
        {
            this.tag = 0x686D7478; // 'hmtx' characters
        }

        #region properties

        /// <summary> 
        /// Gets an array that contains horizontal metrics advance glyphs widths.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort[] Widths
        {
            get { return this.hMetricsWidths; }
            set { this.hMetricsWidths = value; }
        }

        internal ushort[] IncreaseToolbox
        {
            get { return this.hMetricsLeftSideBearings; }
            set { this.hMetricsLeftSideBearings = value; }
        }

        #endregion

        /// <summary>
        /// Parses table data.
        /// </summary>
        /// <param name="addressInstance">Reference to stream that contains table data.</param>
        /// <param name="queryHeader">Table length.</param>
        /// <param name="currentCategory">Number of horizontal metrics.</param>
        /// <param name="urlHandle">Design units per EM.</param>
        /// <returns>Parsed table object.</returns>
        internal static OtfHmtxTable BuildComponent(Stream addressInstance, uint queryHeader, int currentCategory, int urlHandle)
        {
            long baseOffset = addressInstance.Position;
            OtfHmtxTable hmtxTable = new OtfHmtxTable();
            if (queryHeader > 0)
            {
                hmtxTable.IsValid = baseOffset + queryHeader <= addressInstance.Length;
            }

            hmtxTable.hMetricsWidths = new ushort[currentCategory];
            hmtxTable.hMetricsLeftSideBearings = new ushort[currentCategory];

            for (int iii = 0; iii < currentCategory; iii++)
            {
                hmtxTable.hMetricsLeftSideBearings[iii] = ReadUInt16(addressInstance, ref hmtxTable.isValid);
                hmtxTable.hMetricsWidths[iii] = (ushort)(((double)hmtxTable.hMetricsLeftSideBearings[iii]) * 1000.0d / ((double)urlHandle) + 0.5d);
                // The bearing is read only to advance the stream to the next record.
                short leftSidebearing = ReadInt16(addressInstance, ref hmtxTable.isValid);
            }

            return hmtxTable;
        }
    }
}
