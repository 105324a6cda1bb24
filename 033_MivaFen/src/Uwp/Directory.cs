/*
 * Parses a subtable that ToString reports as the Mark-to-Base attachment lookup, format 1, and
 * answers anchor lookups from it. Join saves the stream position where the subtable starts and
 * reads six ushort header fields in order. It then seeks to each nonzero offset, counted from that
 * start, to load two ToolbarContext tables, the record array through Dialog.Join, and a matrix of
 * ConfigFactory anchors. CleanAddin indexes that matrix by row and class, and SelectFunction
 * defers to the first ToolbarContext. Every header read passes the object's own isValid flag by
 * reference.
 */
using System.IO;
using System.Linq;

namespace MivaFen.Uwp
{
    internal class Directory : ToolbarScope
    {
        protected ushort pathID;

        private ToolbarContext outputCount;
        private ToolbarContext previousCaption;
        /// <summary>
        /// Column count of the anchor matrix, read as the fourth header field; each row of
        /// timerLength is allocated with this many entries.
        /// </summary>
        private int handlerLength;
        private TreeNodeStream[] rootHandler;
        /// <summary>
        /// Anchors indexed [row][class]. The whole array stays null when the anchors offset is
        /// zero, and single entries stay null where their stored offset is zero.
        /// </summary>
        private ConfigFactory[][] timerLength; 

        public Directory() { }

        #region Table Access

        internal ushort ExitNode
        {
            get { return this.pathID; }
            set { this.pathID = value; }
        }

        internal ToolbarContext LoadComponent
        {
            get { return this.outputCount; }
        }

        internal ToolbarContext ExitActivator
        {
            get { return this.previousCaption; }
        }

        internal int AddRegistry
        {
            get { return this.handlerLength; }
        }

        internal TreeNodeStream[] CloneAddin
        {
            get { return this.rootHandler; }
        }

        internal ConfigFactory[][] SaveClient
        {
            get { return this.timerLength; }
        }

        #endregion

        /// <summary>
        /// Reads the subtable from the stream.
        /// </summary>
        /// <param name="activeCategory">The stream positioned at the start of the subtable.</param>
        /// <returns>The subtable that was read.</returns>
        internal static Directory Join(Stream activeCategory)
        {
            // Every header offset is relative to this position, so it must be captured before any
            // field is read.
            long tableOffset = activeCategory.Position;

            Directory directory = new Directory();

            directory.pathID = SortTemplate(activeCategory, ref directory.isValid);
            ushort coverageOffset = SortTemplate(activeCategory, ref directory.isValid);
            ushort baseClassDefOffset = SortTemplate(activeCategory, ref directory.isValid);
            directory.handlerLength = SortTemplate(activeCategory, ref directory.isValid);
            ushort classRecordsOffset = SortTemplate(activeCategory, ref directory.isValid);

            ushort anchorsOffset = SortTemplate(activeCategory, ref directory.isValid);

            // A zero offset means the table is absent, and the matching field is left null.
            if (coverageOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + coverageOffset, SeekOrigin.Begin);
                directory.outputCount = ToolbarContext.Join(activeCategory);
            }

            if (baseClassDefOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + baseClassDefOffset, SeekOrigin.Begin);
                directory.previousCaption = ToolbarContext.Join(activeCategory);
            }

            if (classRecordsOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + classRecordsOffset, SeekOrigin.Begin);
                directory.rootHandler = Dialog.Join(activeCategory);
            }

            if (anchorsOffset > 0)
            {
                long position = activeCategory.Seek(tableOffset + anchorsOffset, SeekOrigin.Begin);
                ushort baseCount = SortTemplate(activeCategory, ref directory.isValid);
                // Offsets are stored row after row, baseCount rows of handlerLength entries each;
                // with handlerLength 3, row 2 class 1 sits at index 2*3+1 = 7.
                ushort[] baseAnchorTableOffsets = new ushort[baseCount * directory.handlerLength];
                RebuildImage(activeCategory, baseAnchorTableOffsets, ref directory.isValid);

                directory.timerLength = new ConfigFactory[baseCount][];
                for (int i = 0; i < baseCount; i++ )
                {
                    directory.timerLength[i] = new ConfigFactory[directory.handlerLength];
                    for (int j = 0; j < directory.handlerLength; j++ )
                    {
                        if (baseAnchorTableOffsets[i * directory.handlerLength + j] != 0)
                        {
                            // Anchor offsets count from the start of the anchor data (tableOffset
                            // + anchorsOffset), not from the subtable start.
                            long position1 = activeCategory.Seek(tableOffset + anchorsOffset + baseAnchorTableOffsets[i * directory.handlerLength + j], SeekOrigin.Begin);
                            directory.timerLength[i][j] = ConfigFactory.Join(activeCategory);
                        }
                    }
                }
            }

            return directory;

        }

        /// <summary>
        /// Attachment for (marks, mark-class) combination.
        /// </summary>
        /// <param name="activeCategory">The base coverage index.</param>
        /// <param name="nextLine">The mark class.</param>
        /// <returns>The anchor, or null when there is none.</returns>
        internal ConfigFactory CleanAddin(int activeCategory, int nextLine)
        {
            // Returns null when the row index is past the last row or the class is past that row's
            // length, rather than throwing.
            ConfigFactory anchor = null;

            if (activeCategory < this.timerLength.Length && this.timerLength[activeCategory] != null)
            {
                if (nextLine < this.timerLength[activeCategory].Length)
                {
                    anchor = this.timerLength[activeCategory][nextLine];
                }
            }

            return anchor;
        }

        /// <summary>
        /// Delegates to the ToolbarContext read from the first offset, which is null when that
        /// offset was zero.
        /// </summary>
        internal override bool SelectFunction(int activeCategory)
        {
            return outputCount.SelectFunction(activeCategory);
        }

        public override string ToString()
        {
            return "Mark-to-Base attachment lookup - format 1";
        }
    }
}
