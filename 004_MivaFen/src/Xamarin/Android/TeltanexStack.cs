/*
 * Parses a table of palette start indices and a flat array of uint color records, then looks up a
 * color by palette and entry.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class TeltanexStack : OtfTable
    {
        private ushort version;

        private ushort paletteEntryCount;

        private uint[] colorRecords;

        private ushort[] paletteIndices;

        internal TeltanexStack()
        {
            this.tag = 0x4350414C;
        }

        internal uint[] ExitDeployment
        {
            get { return this.colorRecords; }
        }

        internal static TeltanexStack SearchSymbol(Stream stream, uint length)
        {
            long tableStart = stream.Position;

            TeltanexStack result = new TeltanexStack();

            // A length of 0 skips the bounds check. Otherwise validity is set from whether the
            // whole table fits in the stream.
            if (length > 0)
            {
                result.IsValid = (tableStart + length) <= stream.Length;
            }

            result.version = UncheckLine(stream, ref result.isValid);
            result.paletteEntryCount = UncheckLine(stream, ref result.isValid);
            ushort paletteCount = UncheckLine(stream, ref result.isValid);
            result.paletteIndices = new ushort[paletteCount];
            ushort colorRecordCount = UncheckLine(stream, ref result.isValid);
            result.colorRecords = new uint[colorRecordCount];
            uint colorRecordsOffset = ShowBookmark(stream, ref result.isValid);

            // The palette indices follow the header directly. The color records are read after
            // seeking to their offset, measured from tableStart.
            ReduceTeltanex(stream, result.paletteIndices, ref result.isValid);

            long pos = stream.Seek(tableStart + colorRecordsOffset, SeekOrigin.Begin);

            SelectBuilder(stream, result.colorRecords, ref result.isValid);

            return result;
        }

        /// <summary>
        /// Adds the palette's start index to the entry index to index the flat array. If
        /// paletteIndices is {0, 4}, palette 1 entry 2 returns colorRecords[6]; out-of-range values
        /// throw from the array access.
        /// </summary>
        internal uint ReduceImage(int paletteIndex, int entryIndex)
        {
            int i = (int)this.paletteIndices[paletteIndex] + entryIndex;
            return this.colorRecords[i];
        }
    }
}
