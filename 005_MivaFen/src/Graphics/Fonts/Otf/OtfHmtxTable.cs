/*
 * Reads a run of per-glyph records from a stream, keeping each record's first value both as read
 * and as a copy scaled to a 1000-unit grid and rounded; the record's second value is read and
 * dropped.
 */
using System.IO;
using System.ComponentModel;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfHmtxTable : OtfTable
    {
        private ushort[] keywordsInstance;
        private ushort[] uriCount;

        internal OtfHmtxTable()
            : base()
        {
            this.tag = 1752003704u;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort[] Widths
        {
            get
            {
                return this.keywordsInstance;
            }
            set
            {
                this.keywordsInstance = value;
            }
        }

        internal ushort[] UncheckSolution
        {
            get
            {
                return this.uriCount;
            }
            set
            {
                this.uriCount = value;
            }
        }

        /// <summary>
        /// classEntry is the record count and gridLength the scaling divisor; a classEntry of 0
        /// gives two empty arrays and reads nothing.
        /// </summary>
        internal static OtfHmtxTable CopyTreeNode(Stream filterInitialized, uint index, int classEntry, int gridLength)
        {
            long tableStart = filterInitialized.Position;
            OtfHmtxTable otfHmtxTable = new OtfHmtxTable();
            if (index > 0u)
            {
                otfHmtxTable.IsValid = (tableStart + (long)((ulong)index) <= filterInitialized.Length);
            }

            otfHmtxTable.keywordsInstance = new ushort[classEntry];
            otfHmtxTable.uriCount = new ushort[classEntry];
            for (int i = 0; i < classEntry; i++)
            {
                otfHmtxTable.uriCount[i] = OtfTable.ProcessEditor(filterInitialized, ref otfHmtxTable.isValid);
                // Adding 0.5 before the truncating cast rounds to nearest: raw 1234 with
                // gridLength 2048 gives 602.54 + 0.5 = 603.04, stored as 603.
                otfHmtxTable.keywordsInstance[i] = (ushort)((double)otfHmtxTable.uriCount[i] * 1000.0 / (double)gridLength + 0.5);
                // Read only so the next iteration starts at the next record.
                OtfTable.ClearResource(filterInitialized, ref otfHmtxTable.isValid);
            }

            return otfHmtxTable;
        }
    }
}
