/*
 * Parses a subtable laid out like an OpenType mark-to-base positioning subtable from a stream
 * positioned at its start. It reads six 16-bit header values, then two coverage objects, a mark
 * record array and a grid of anchors, each found by seeking to its offset from the subtable start.
 * PublishMenuItem is the only code here that fills the private fields; the getters and
 * NavigateView then read the parsed result. Read problems go into the inherited isValid flag, so
 * callers should check it rather than rely on exceptions.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class DirectoryOptions : OptionsQueue
    {
        /// <summary>
        /// First header value read by PublishMenuItem; ShowCommand also lets callers overwrite it
        /// after parsing.
        /// </summary>
        protected ushort queryInstance;
        private NetworkService markCoverage;
        private NetworkService baseCoverage;
        /// <summary>
        /// Number of columns in each base row of baseAnchors; read as a 16-bit value but kept as
        /// int for index arithmetic.
        /// </summary>
        private int classCount;
        private XmlFileList[] markRecords;
        /// <summary>
        /// One row per base entry and one column per class; an entry stays null when its stored
        /// offset was zero.
        /// </summary>
        private MenuHelper[][] baseAnchors;

        public DirectoryOptions()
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

        internal NetworkService SearchEmulator
        {
            get
            {
                return this.markCoverage;
            }
        }

        internal NetworkService BatchBuildDevice
        {
            get
            {
                return this.baseCoverage;
            }
        }

        internal int CloseFunction
        {
            get
            {
                return this.classCount;
            }
        }

        internal XmlFileList[] OpenToolbar
        {
            get
            {
                return this.markRecords;
            }
        }

        internal MenuHelper[][] RebuildClient
        {
            get
            {
                return this.baseAnchors;
            }
        }

        /// <summary>
        /// The stream must sit at the subtable start, because every offset below is added to that
        /// position. The table is returned even when invalid, and the stream is left wherever the
        /// last read ended.
        /// </summary>
        internal static DirectoryOptions PublishMenuItem(Stream stream)
        {
            long start = stream.Position;
            DirectoryOptions table = new DirectoryOptions();
            // These six reads must stay in this order, since they consume consecutive header
            // values.
            table.queryInstance = OtfTable.DeleteView(stream, ref table.isValid);
            ushort markCoverageOffset = OtfTable.DeleteView(stream, ref table.isValid);
            ushort baseCoverageOffset = OtfTable.DeleteView(stream, ref table.isValid);
            table.classCount = OtfTable.DeleteView(stream, ref table.isValid);
            ushort markArrayOffset = OtfTable.DeleteView(stream, ref table.isValid);
            ushort baseArrayOffset = OtfTable.DeleteView(stream, ref table.isValid);
            // A zero offset means the part is absent, so its field stays null and no seek happens.
            if (markCoverageOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)markCoverageOffset), SeekOrigin.Begin);
                table.markCoverage = NetworkService.PublishMenuItem(stream);
            }

            if (baseCoverageOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)baseCoverageOffset), SeekOrigin.Begin);
                table.baseCoverage = NetworkService.PublishMenuItem(stream);
            }

            if (markArrayOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)markArrayOffset), SeekOrigin.Begin);
                table.markRecords = PathList.PublishMenuItem(stream);
            }

            if (baseArrayOffset > (ushort)0)
            {
                stream.Seek((long)((ulong)start + (ulong)baseArrayOffset), SeekOrigin.Begin);
                ushort baseCount = OtfTable.DeleteView(stream, ref table.isValid);
                // Multiplying in ulong keeps the product exact: even 65535 × 65535 fits. For
                // example, baseCount 3 and classCount 2 give 6 offsets, which need 12 bytes.
                ulong anchorCount = (ulong)baseCount * (ulong)table.classCount;
                long remaining = stream.Length - stream.Position;
                // Stops before allocating when the stream cannot hold all offsets. The table is
                // marked invalid and baseAnchors stays null.
                if (remaining < 0 || anchorCount * 2UL > (ulong)remaining)
                {
                    table.isValid = false;
                    return table;
                }

                ushort[] anchorOffsets = new ushort[anchorCount];
                OtfTable.ProcessSolution(stream, anchorOffsets, ref table.isValid);
                table.baseAnchors = new MenuHelper[(ulong)baseCount][];
                for (int i = 0; i < (int)baseCount; i++)
                {
                    table.baseAnchors[i] = new MenuHelper[table.classCount];
                    for (int j = 0; j < table.classCount; j++)
                    {
                        // Offsets are stored row by row, so entry (i, j) sits at i × classCount +
                        // j. For instance, i = 1, j = 0 with classCount 2 gives index 2.
                        if (anchorOffsets[i * table.classCount + j] != (ushort)0)
                        {
                            // Anchor offsets count from the base array start, not from the
                            // subtable start used for the other parts.
                            stream.Seek((long)((ulong)start + (ulong)baseArrayOffset + (ulong)anchorOffsets[i * table.classCount + j]), SeekOrigin.Begin);
                            table.baseAnchors[i][j] = MenuHelper.PublishMenuItem(stream);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Returns null when either index is at or past the end of its row, when the row is null,
        /// or when that anchor's offset was zero.
        /// </summary>
        internal MenuHelper NavigateView(int baseIndex, int classIndex)
        {
            MenuHelper anchor = null;
            if (baseIndex < this.baseAnchors.Length)
            {
                if (this.baseAnchors[baseIndex] != null && classIndex < this.baseAnchors[baseIndex].Length)
                {
                    anchor = this.baseAnchors[baseIndex][classIndex];
                }
            }

            return anchor;
        }

        /// <summary>
        /// Answers from the mark coverage alone, so it relies on that coverage having been parsed.
        /// </summary>
        internal override bool DisconnectEmulator(int glyph)
        {
            return markCoverage.DisconnectEmulator(glyph);
        }

        public override string ToString()
        {
            return SolutionQueue.TestLine(131636);
        }
    }
}
