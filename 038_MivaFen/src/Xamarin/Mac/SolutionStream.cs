/*
 * Parses a six-field header and follows its nonzero fields as offsets from the header start. Field
 * 1 is kept in currentNames, fields 2 and 3 lead to two BitmapManager tables, field 4 is a column
 * count, field 5 leads to a DialogProvider array, and field 6 leads to a list of ActionManager
 * grids. The result is a three-level array: one grid per list entry, with rows and a fixed number
 * of columns. PublishBuilder gives bounds-checked lookups into it, and PublishQueue asks the first
 * BitmapManager.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class SolutionStream : OptionsSerializer
    {
        #region Private fields

        protected ushort currentNames;
        /// <summary>
        /// Column count shared by every grid in the list; it sets the length of each innermost
        /// array.
        /// </summary>
        protected int lockPosition;
        private BitmapManager parentPath;
        private BitmapManager rootUrl;
        private DialogProvider[] logDisposed;
        private ActionManager[][][] colorID;

        #endregion

        #region Constructors

        public SolutionStream() { }

        #endregion

        #region Internal properties

        internal ushort LoadDatabase
        {
            get { return currentNames; }
            set { currentNames = value; }
        }

        internal int DisableRegistry
        {
            get { return lockPosition; }
            set { lockPosition = value; }
        }

        internal BitmapManager DeleteSelection
        {
            get { return parentPath; }
        }

        internal BitmapManager SearchCondition
        {
            get { return rootUrl; }
        }

        internal DialogProvider[] FreeBookmark
        {
            get { return logDisposed; }
        }

        internal ActionManager[][][] ExtractPackage
        {
            get { return colorID; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// The stream must sit at the header start, because all six fields are read before any
        /// seek. Sections are reached by absolute seeks from fileHeaderPos, and read failures
        /// gather in isValid.
        /// </summary>
        internal static SolutionStream ClearSymbol(Stream activeOptions)
        {
            long fileHeaderPos = activeOptions.Position;

            SolutionStream fileHeader = new SolutionStream();

            fileHeader.currentNames = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort layoutBoxOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort layoutContainerOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            fileHeader.lockPosition = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort colorIDOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileListOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);

            // A zero offset means the section is absent; the matching field stays null.
            if (layoutBoxOffset > 0)
            {
                activeOptions.Seek(fileHeaderPos + layoutBoxOffset, SeekOrigin.Begin);
                fileHeader.parentPath = BitmapManager.ClearSymbol(activeOptions);
            }

            if (layoutContainerOffset > 0)
            {
                long fileBuilderPos = activeOptions.Seek(fileHeaderPos + layoutContainerOffset, SeekOrigin.Begin);
                fileHeader.rootUrl = BitmapManager.ClearSymbol(activeOptions);
            }

            if (colorIDOffset > 0)
            {
                activeOptions.Seek(fileHeaderPos + colorIDOffset, SeekOrigin.Begin);
                fileHeader.logDisposed = DomainResolver.ClearSymbol(activeOptions);
            }

            // The list starts with a count N, followed by N ushort offsets measured from the list
            // start. Each offset leads to a block holding a row count and then rows × columns
            // ushort record offsets.
            if (fileListOffset > 0)
            {
                long systemPath = activeOptions.Seek(fileHeaderPos + fileListOffset, SeekOrigin.Begin);
                ushort cacheStream = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
                ushort[] patternID = new ushort[(int)cacheStream];
                OtfTable.JoinContext(activeOptions, patternID, ref fileHeader.isValid);
                fileHeader.colorID = new ActionManager[(int)cacheStream][][];

                for (int i = 0; i < cacheStream; ++i)
                {
                    // The block position is the list start plus its entry, so blocks can sit
                    // anywhere after the list.
                    long activeValues = activeOptions.Seek(fileHeaderPos + fileListOffset + patternID[i], SeekOrigin.Begin);
                    ushort dataSlot = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
                    // Each block is checked on its own. On failure the object returns at once, so
                    // the blocks before this one are filled and this block and all later ones stay
                    // null.
                    if (!HasRemaining(activeOptions, (long)dataSlot * fileHeader.lockPosition * 2))
                    {
                        fileHeader.isValid = false;
                        return fileHeader;
                    }
                    fileHeader.colorID[i] = new ActionManager[(int)dataSlot][];

                    // Row-major offsets. Example: with 2 columns, cell [1][1] uses entry 1*2+1 =
                    // 3.
                    ushort[] parentMode = new ushort[(int)(dataSlot * fileHeader.lockPosition)];
                    OtfTable.JoinContext(activeOptions, parentMode, ref fileHeader.isValid);

                    for (int j = 0; j < dataSlot; ++j)
                    {
                        fileHeader.colorID[i][j] = new ActionManager[fileHeader.lockPosition];

                        for (int k = 0; k < fileHeader.lockPosition; ++k)
                        {
                            // A zero offset leaves the cell null.
                            if (parentMode[j * fileHeader.lockPosition + k] != 0)
                            {
                                // Record offsets are added to the block start (list start +
                                // patternID[i]), not to the header or list start.
                                activeOptions.Seek(fileHeaderPos + fileListOffset + patternID[i] + parentMode[j * fileHeader.lockPosition + k], SeekOrigin.Begin);
                                fileHeader.colorID[i][j][k] = ActionManager.ClearSymbol(activeOptions);
                            }
                        }
                    }
                }
            }

            return fileHeader;
        }

        /// <summary>
        /// Returns null when any of the three indices is negative or out of range, when any level
        /// is missing, or when the cell's offset was zero.
        /// </summary>
        internal ActionManager PublishBuilder(int activeOptions, int parentFilter, int messageCount)
        {
            ActionManager item = null;

            if (colorID != null && activeOptions >= 0 && activeOptions < colorID.Length)
            {
                if (colorID[activeOptions] != null && parentFilter >= 0 && parentFilter < colorID[activeOptions].Length &&
                    colorID[activeOptions][parentFilter] != null && messageCount >= 0 && messageCount < colorID[activeOptions][parentFilter].Length)
                {
                    item = colorID[activeOptions][parentFilter][messageCount];
                }
            }

            return item;
        }

        internal override bool PublishQueue(int activeOptions)
        {
            // Delegates to parentPath, which is read only when the second header field is nonzero.
            return parentPath.PublishQueue(activeOptions);
        }

        /// <summary>
        /// True when at least byteCount bytes remain after the current position; this relies on the
        /// stream knowing its Length.
        /// </summary>
        private static bool HasRemaining(Stream stream, long byteCount)
        {
            return byteCount <= stream.Length - stream.Position;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the text that TreeNodeService.ClearVector gives for a fixed key.
        /// </summary>
        public override string ToString()
        {
            return TreeNodeService.ClearVector(0x20287);
        }

        #endregion
    }
}
