/*
 * Reads a font table of palette data from a stream and answers color lookups by palette and entry.
 * QuoteActivator first reads a fixed header and the per-palette start indices, then seeks to the
 * color records. CheckGroup combines the two arrays, so each palette is a window into one shared
 * color record array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class AssemblyService : OtfTable
    {
        private ushort version;

        private ushort paletteEntryCount;

        private uint[] colorRecords;

        private ushort[] colorRecordIndices;

        internal AssemblyService()
        {
            this.tag = 1129333068;
        }

        internal uint[] CloneVector
        {
            get
            {
                return this.colorRecords;
            }
        }

        internal static AssemblyService QuoteActivator(Stream stream, uint length)
        {
            long position = stream.Position;
            AssemblyService result = new AssemblyService();
            if (length > 0u)
            {
                // A zero length skips this bounds check; otherwise the table is valid only if it
                // ends within the stream.
                result.IsValid = position + length <= stream.Length;
            }
            result.version = OtfTable.PrintView(stream, ref result.isValid);
            result.paletteEntryCount = OtfTable.PrintView(stream, ref result.isValid);
            ushort paletteCount = OtfTable.PrintView(stream, ref result.isValid);
            result.colorRecordIndices = new ushort[(int) paletteCount];
            ushort colorRecordCount = OtfTable.PrintView(stream, ref result.isValid);
            result.colorRecords = new uint[(int) colorRecordCount];
            uint colorRecordsOffset = OtfTable.ConnectGroup(stream, ref result.isValid);
            OtfTable.SearchSolution(stream, result.colorRecordIndices, ref result.isValid);
            // The records offset counts from the table start saved in position, not from the
            // current read point after the index array.
            stream.Seek(position + colorRecordsOffset, SeekOrigin.Begin);
            OtfTable.UpdateActivator(stream, result.colorRecords, ref result.isValid);
            return
                result;
        }

        internal uint CheckGroup(int paletteIndex, int entryIndex)
        {
            // Indices are start offsets into the shared records: with colorRecordIndices {0, 4},
            // palette 1 entry 2 reads colorRecords[6]; out-of-range values throw
            // IndexOutOfRangeException.
            int index = this.colorRecordIndices[paletteIndex] + entryIndex;
            return this.colorRecords[index];
        }
    }
}
