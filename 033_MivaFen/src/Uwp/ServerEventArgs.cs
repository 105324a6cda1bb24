/*
 * Parses a subtable that ToString reports as the Mark-to-Mark attachment lookup, format 1, and
 * answers anchor lookups from it. Join saves the start position and reads six ushort header
 * fields. It then seeks to each nonzero offset, counted from that start, to load two
 * ToolbarContext tables, the record array through Dialog.Join, and a matrix of ConfigFactory
 * anchors. OrderGroup reads that matrix, and SelectFunction defers to the first ToolbarContext.
 * The matrix's column count lives only as a local in Join; afterwards it is known only from each
 * row's length.
 */
using System.IO;
using System.Linq;

namespace MivaFen.Uwp
{
    internal class ServerEventArgs : ToolbarScope
    {
        protected ushort pathID;

        private ToolbarContext lockInstance;
        private ToolbarContext outputLength;
        private TreeNodeStream[] variable;
        /// <summary>
        /// Rows of anchors indexed [row][class]. The array is null when the last header offset is
        /// zero, and entries are null where a stored offset is zero.
        /// </summary>
        private ConfigFactory[][] handlerCache;

        public ServerEventArgs() { }

        #region Table Access

        internal ushort ExitNode
        {
            get { return this.pathID; }
            set { this.pathID = value; }
        }

        internal ToolbarContext LoadProcess
        {
            get { return this.lockInstance; }
        }

        internal ToolbarContext CheckAspect
        {
            get { return this.outputLength; }
        }

        internal TreeNodeStream[] CleanOptions
        {
            get { return this.variable; }
        }

        internal ConfigFactory[][] SelectPartition
        {
            get { return this.handlerCache; }
        }

        #endregion

        /// <summary>
        /// Reads the subtable from the stream.
        /// </summary>
        /// <param name="activeCategory">The stream positioned at the start of the subtable.</param>
        /// <returns>The subtable that was read.</returns>
        internal static ServerEventArgs Join(Stream activeCategory)
        {
            // All header offsets count from here, so this position must be read before the header.
            long tableOffset = activeCategory.Position;

            ServerEventArgs MarkToMarkPos = new ServerEventArgs();

            MarkToMarkPos.pathID = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);
            ushort coverageOffset = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);
            ushort componentCoverageOffset = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);
            // Width of each anchor row. Unlike Directory, which has the same layout, this subtable
            // does not keep it in a field.
            ushort classRecordsCount = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);

            ushort classDefsOffset = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);
            ushort baseRecordsOffset = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);

            if (coverageOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + coverageOffset, SeekOrigin.Begin);
                MarkToMarkPos.lockInstance = ToolbarContext.Join(activeCategory);
            }

            if (componentCoverageOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + componentCoverageOffset, SeekOrigin.Begin);
                MarkToMarkPos.outputLength = ToolbarContext.Join(activeCategory);
            }

            // The record array is read only when its offset is nonzero; otherwise variable stays
            // null.
            if (classDefsOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + classDefsOffset, SeekOrigin.Begin);
                MarkToMarkPos.variable = Dialog.Join(activeCategory);
            }

            if (baseRecordsOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + baseRecordsOffset, SeekOrigin.Begin);
                ushort baseCount = SortTemplate(activeCategory, ref MarkToMarkPos.isValid);
                // Offsets are laid out row after row. With classRecordsCount 2 and baseCount 4 the
                // array holds 8 entries, and row 3, class 1 is at index 3*2+1 = 7.
                ushort[] baseAnchorTableOffsets = new ushort[baseCount * classRecordsCount];
                RebuildImage(activeCategory, baseAnchorTableOffsets, ref MarkToMarkPos.isValid);

                MarkToMarkPos.handlerCache = new ConfigFactory[baseCount][];
                for (int i = 0; i < baseCount; i++)
                {
                    MarkToMarkPos.handlerCache[i] = new ConfigFactory[classRecordsCount];
                    for (int j = 0; j < classRecordsCount; j++)
                    {
                        if (baseAnchorTableOffsets[i * classRecordsCount + j] != 0)
                        {
                            // Each anchor offset is added to tableOffset + baseRecordsOffset, the
                            // start of the row data, not to the subtable start.
                            long position1 = activeCategory.Seek(tableOffset + baseRecordsOffset + baseAnchorTableOffsets[i * classRecordsCount + j], SeekOrigin.Begin);
                            MarkToMarkPos.handlerCache[i][j] = ConfigFactory.Join(activeCategory);
                        }
                    }
                }
            }

            return MarkToMarkPos;
        }

        /// <summary>
        /// Attachment for marks and mark-class combination.
        /// </summary>
        /// <param name="activeCategory">The component coverage index.</param>
        /// <param name="nextLine">The mark class.</param>
        /// <returns>The anchor, or null when there is none.</returns>
        internal ConfigFactory OrderGroup(int activeCategory, int nextLine)
        {
            ConfigFactory anchor = null;

            // Indexes past the last row or past that row's length give null instead of throwing.
            if (activeCategory < this.handlerCache.Length && this.handlerCache[activeCategory] != null)
            {
                if (nextLine < this.handlerCache[activeCategory].Length)
                {
                    anchor = this.handlerCache[activeCategory][nextLine];
                }
            }

            return anchor;
        }

        /// <summary>
        /// Asks the ToolbarContext loaded from the first offset.
        /// </summary>
        internal override bool SelectFunction(int activeCategory)
        {
            return lockInstance.SelectFunction(activeCategory);
        }

        public override string ToString()
        {
            return "Mark-to-Mark attachment lookup - format 1";
        }
    }
}
