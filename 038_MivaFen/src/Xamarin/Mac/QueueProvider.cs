/*
 * Parses a six-field header and follows its nonzero fields as offsets from the header start. Field
 * 1 is kept in currentNames, fields 2 and 3 lead to two BitmapManager tables, field 4 is a column
 * count, field 5 leads to a DialogProvider array, and field 6 leads to a grid of ActionManager
 * records. The layout matches ContextManager except for the order of the fields. After
 * ClearSymbol, PublishVector gives bounds-checked lookups into the grid, and PublishQueue asks the
 * first BitmapManager.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class QueueProvider : OptionsSerializer
    {
        #region Private fields

        protected ushort currentNames;
        private BitmapManager parentPath;
        private BitmapManager lineEnabled;
        /// <summary>
        /// Column count of the grid, read as a ushort and kept as an int. It also fixes the length
        /// of every row array.
        /// </summary>
        private int lockPosition;
        private DialogProvider[] logDisposed;
        private ActionManager[][] namesList;

        #endregion

        #region Constructors

        public QueueProvider() { }

        #endregion

        #region Internal properties

        internal ushort LoadDatabase
        {
            get { return currentNames; }
            set { currentNames = value; }
        }

        internal BitmapManager DeleteSelection
        {
            get { return parentPath; }
        }

        internal BitmapManager InsertBuilder
        {
            get { return lineEnabled; }
        }

        internal int DisableRegistry
        {
            get { return lockPosition; }
        }

        internal DialogProvider[] FreeBookmark
        {
            get { return logDisposed; }
        }

        internal ActionManager[][] SplitClient
        {
            get { return namesList; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// The stream must sit at the header start, because all six fields are read before any
        /// seek. Each section is then reached by an absolute seek from fileHeaderPos. Read failures
        /// gather in isValid.
        /// </summary>
        internal static QueueProvider ClearSymbol(Stream activeOptions)
        {
            long fileHeaderPos = activeOptions.Position;

            QueueProvider fileHeader = new QueueProvider();

            fileHeader.currentNames = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileVersionOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileColorsOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            fileHeader.lockPosition = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileResourcesOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileDataOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);

            // A zero offset means the section is absent; the matching field stays null.
            if (fileVersionOffset > 0)
            {
                long fileVersionFilterPos = activeOptions.Seek(fileHeaderPos + fileVersionOffset, SeekOrigin.Begin);
                fileHeader.parentPath = BitmapManager.ClearSymbol(activeOptions);
            }

            if (fileColorsOffset > 0)
            {
                long fileColorsDesignerPos = activeOptions.Seek(fileHeaderPos + fileColorsOffset, SeekOrigin.Begin);
                fileHeader.lineEnabled = BitmapManager.ClearSymbol(activeOptions);
            }

            if (fileResourcesOffset > 0)
            {
                activeOptions.Seek(fileHeaderPos + fileResourcesOffset, SeekOrigin.Begin);
                fileHeader.logDisposed = DomainResolver.ClearSymbol(activeOptions);
            }

            // The grid starts with a row count, then rows × columns ushort offsets in row-major
            // order, each measured from the grid start. Example: 2 rows and 4 columns give 8
            // offsets; cell [1][3] uses entry 1*4+3 = 7.
            if (fileDataOffset > 0)
            {
                long contentPagePos = activeOptions.Seek(fileHeaderPos + fileDataOffset, SeekOrigin.Begin);

                ushort filesCount = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
                // The byte count is computed in long. If too few bytes remain for the offset
                // array, the object returns marked invalid, with namesList still null.
                if (!HasRemaining(activeOptions, (long)filesCount * fileHeader.lockPosition * 2))
                {
                    fileHeader.isValid = false;
                    return fileHeader;
                }
                ushort[] fileResourcesOffsetList = new ushort[filesCount * fileHeader.lockPosition];
                OtfTable.JoinContext(activeOptions, fileResourcesOffsetList, ref fileHeader.isValid);
                fileHeader.namesList = new ActionManager[filesCount][];

                for (int i = 0; i < filesCount; ++i)
                {
                    // Every row gets an array of lockPosition entries, even when all its offsets
                    // are zero.
                    fileHeader.namesList[i] = new ActionManager[fileHeader.lockPosition];

                    for (int j = 0; j < fileHeader.lockPosition; ++j)
                    {
                        // A zero offset leaves the cell null.
                        if (fileResourcesOffsetList[i * fileHeader.lockPosition + j] != 0)
                        {
                            // Cell offsets are added to the grid start (fileHeaderPos +
                            // fileDataOffset), not to the header start.
                            long contentPagePosActionsPos = activeOptions.Seek(fileHeaderPos + fileDataOffset +
                                fileResourcesOffsetList[i * fileHeader.lockPosition + j], SeekOrigin.Begin);

                            fileHeader.namesList[i][j] = ActionManager.ClearSymbol(activeOptions);
                        }
                    }
                }
            }

            return fileHeader;
        }

        /// <summary>
        /// Returns null for a negative or out-of-range row or column, for a grid that was never
        /// read, or for a cell whose offset was zero.
        /// </summary>
        internal ActionManager PublishVector(int activeOptions, int parentFilter)
        {
            ActionManager item = null;

            if (namesList != null && activeOptions >= 0 && activeOptions < namesList.Length)
            {
                if (namesList[activeOptions] != null && parentFilter >= 0 && parentFilter < namesList[activeOptions].Length)
                {
                    item = namesList[activeOptions][parentFilter];
                }
            }

            return item;
        }

        /// <summary>
        /// Delegates to parentPath, which is read only when the second header field is nonzero.
        /// </summary>
        internal override bool PublishQueue(int activeOptions)
        {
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
            return TreeNodeService.ClearVector(0x20234);
        }

        #endregion
    }
}
