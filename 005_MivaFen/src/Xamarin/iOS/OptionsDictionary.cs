/*
 * Parses a subtable laid out like an OpenType mark-to-mark positioning subtable from a stream
 * positioned at its start. It reads six 16-bit header values, then two coverage objects, a mark
 * record array and a grid of second-mark anchors. Each part is reached by seeking to its offset
 * from the subtable start. PublishMenuItem fills the fields once, and the getters and ConnectIcon
 * read them. Problems found while reading are recorded in the inherited isValid flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class OptionsDictionary : OptionsQueue
    {
        /// <summary>
        /// First header value; ShowCommand lets callers change it after parsing.
        /// </summary>
        protected ushort queryInstance;
        private NetworkService mark1Coverage;
        private NetworkService mark2Coverage;
        private XmlFileList[] markRecords;
        /// <summary>
        /// One row per second-mark entry and one column per class; entries stay null where the
        /// stored offset was zero.
        /// </summary>
        private MenuHelper[][] mark2Anchors;

        public OptionsDictionary()
        {

        }

        internal ushort ShowCommand
        {
            get
            {
                return this.queryInstance;
            }
            set
            {
                this.queryInstance = value;
            }
        }

        internal NetworkService ExitSymbol
        {
            get
            {
                return this.mark1Coverage;
            }
        }

        internal NetworkService UpdateAssistant
        {
            get
            {
                return this.mark2Coverage;
            }
        }

        internal XmlFileList[] AddCommand
        {
            get
            {
                return this.markRecords;
            }
        }

        internal MenuHelper[][] ListReference
        {
            get
            {
                return this.mark2Anchors;
            }
        }

        /// <summary>
        /// The stream must start at the subtable, since all offsets are relative to that position.
        /// The table is returned even when invalid, and the stream ends wherever the last read
        /// stopped.
        /// </summary>
        internal static OptionsDictionary PublishMenuItem(Stream stream)
        {
            long start = stream.Position;
            OptionsDictionary table = new OptionsDictionary();
            table.queryInstance = OtfTable.DeleteView(stream, ref table.isValid);
            ushort mark1CoverageOffset = OtfTable.DeleteView(stream, ref table.isValid);
            ushort mark2CoverageOffset = OtfTable.DeleteView(stream, ref table.isValid);
            // The class count is only a local here: it sizes the anchor rows, and ListReference
            // row lengths are the only later trace of it.
            ushort classCount = OtfTable.DeleteView(stream, ref table.isValid);
            ushort mark1ArrayOffset = OtfTable.DeleteView(stream, ref table.isValid);
            ushort mark2ArrayOffset = OtfTable.DeleteView(stream, ref table.isValid);
            // A zero offset means that part is missing; the field stays null.
            if (mark1CoverageOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)mark1CoverageOffset), SeekOrigin.Begin);
                table.mark1Coverage = NetworkService.PublishMenuItem(stream);
            }

            if (mark2CoverageOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)mark2CoverageOffset), SeekOrigin.Begin);
                table.mark2Coverage = NetworkService.PublishMenuItem(stream);
            }

            if (mark1ArrayOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)mark1ArrayOffset), SeekOrigin.Begin);
                table.markRecords = PathList.PublishMenuItem(stream);
            }

            if (mark2ArrayOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)mark2ArrayOffset), SeekOrigin.Begin);
                ushort mark2Count = OtfTable.DeleteView(stream, ref table.isValid);
                // The ulong product cannot overflow even at 65535 × 65535. For example, 4
                // second-mark entries with 3 classes give 12 offsets, or 24 bytes.
                ulong anchorCount = (ulong)mark2Count * (ulong)classCount;
                long remaining = stream.Length - stream.Position;
                // Bails out before allocating when too few bytes remain for the offsets;
                // mark2Anchors stays null and the table is marked invalid.
                if (remaining < 0 || anchorCount * 2UL > (ulong)remaining)
                {
                    table.isValid = false;
                    return table;
                }

                ushort[] anchorOffsets = new ushort[anchorCount];
                OtfTable.ProcessSolution(stream, anchorOffsets, ref table.isValid);
                table.mark2Anchors = new MenuHelper[(ulong)mark2Count][];
                for (int j = 0; j < (int)mark2Count; j++)
                {
                    table.mark2Anchors[j] = new MenuHelper[classCount];
                    for (int k = 0; k < (int)classCount; k++)
                    {
                        // Row-major lookup: entry (j, k) is at j × classCount + k, so j = 2, k = 1
                        // with 3 classes reads index 7.
                        if (anchorOffsets[j * (int)classCount + k] != (ushort)0)
                        {
                            // Anchor offsets count from the second-mark array start, not from the
                            // subtable start.
                            stream.Seek((long)((ulong)start + (ulong)mark2ArrayOffset + (ulong)anchorOffsets[j * (int)classCount + k]), SeekOrigin.Begin);
                            table.mark2Anchors[j][k] = MenuHelper.PublishMenuItem(stream);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Returns null when markIndex or classIndex is at or past the end, when the row is null,
        /// or when that anchor was absent.
        /// </summary>
        internal MenuHelper ConnectIcon(int markIndex, int classIndex)
        {
            MenuHelper anchor = null;
            if (markIndex < this.mark2Anchors.Length && this.mark2Anchors[markIndex] != null)
            {
                if (classIndex < this.mark2Anchors[markIndex].Length)
                {
                    anchor = this.mark2Anchors[markIndex][classIndex];
                }
            }

            return anchor;
        }

        /// <summary>
        /// Checks only the first mark coverage, so it needs that coverage to have been parsed.
        /// </summary>
        internal override bool DisconnectEmulator(int glyph)
        {
            return mark1Coverage.DisconnectEmulator(glyph);
        }

        public override string ToString()
        {
            return SolutionQueue.TestLine(131810);
        }
    }
}
