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

        internal ushort[] UnscaledWidths
        {
            get { return this.hMetricsLeftSideBearings; }
            set { this.hMetricsLeftSideBearings = value; }
        }

        #endregion

        /// <summary>
        /// Parses table data.
        /// </summary>
        /// <param name="stream">Reference to stream that contains table data.</param>
        /// <param name="tableLength">Table length.</param>
        /// <param name="numberOfHMetrics">Number of horizontal metrics.</param>
        /// <param name="unitsPerEm">Design units per EM.</param>
        /// <returns>Parsed table object.</returns>
        internal static OtfHmtxTable Read(Stream stream, uint tableLength, int numberOfHMetrics, int unitsPerEm)
        {
            long baseOffset = stream.Position;
            OtfHmtxTable hmtxTable = new OtfHmtxTable();
            if (tableLength > 0)
            {
                hmtxTable.IsValid = baseOffset + tableLength <= stream.Length;
            }

            hmtxTable.hMetricsWidths = new ushort[numberOfHMetrics];
            hmtxTable.hMetricsLeftSideBearings = new ushort[numberOfHMetrics];

            for (int iii = 0; iii < numberOfHMetrics; iii++)
            {
                hmtxTable.hMetricsLeftSideBearings[iii] = ReadUInt16(stream, ref hmtxTable.isValid);
                hmtxTable.hMetricsWidths[iii] = (ushort)(((double)hmtxTable.hMetricsLeftSideBearings[iii]) * 1000.0d / ((double)unitsPerEm) + 0.5d);
                // The bearing is read only to advance the stream to the next record.
                short leftSidebearing = ReadInt16(stream, ref hmtxTable.isValid);
            }

            return hmtxTable;
        }
    }
}
