/*
 * Parses a six-ushort header and then follows its nonzero fields as offsets, measured from the
 * header start, to build the object. Those offsets lead to two BitmapManager tables, a
 * DialogProvider array read by DomainResolver, and a grid of ActionManager records. The first
 * field is kept in currentNames. The fourth is not an offset: it is the column count of the grid.
 * After ClearSymbol returns, ResolveControl gives a bounds-checked lookup into the grid, and
 * PublishQueue asks the first BitmapManager.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class ContextManager:OptionsSerializer
    {
        #region Private fields
        
        protected ushort currentNames;
        private BitmapManager pathCache;
        private BitmapManager versionToken;
        private DialogProvider[] rootValues;
        private ActionManager[][] parentId;

        #endregion

        #region Constructors

        public ContextManager(){}
 
        #endregion        

        #region Internal properties

        internal ushort LoadDatabase
        {
            get { return currentNames; }
            set { currentNames = value; }
        }

        internal BitmapManager GenerateTextFile
        {
            get { return pathCache; }
        }

        internal BitmapManager SplitLine
        {
            get { return versionToken; }
        }

        internal DialogProvider[] SearchProject
        {
            get { return rootValues; }
        }

        internal ActionManager[][] QuoteNetwork
        {
            get { return parentId; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// The stream must sit at the header start, because all six fields are read before any
        /// seek. Each section seeks to an absolute position computed from fileHeaderPos, so the
        /// order in which sections are read does not change their contents. Failures from every
        /// read are gathered in isValid, which is passed by reference.
        /// </summary>
        internal static ContextManager ClearSymbol(Stream activeOptions)
        {
            long fileHeaderPos = activeOptions.Position;

            ContextManager fileHeader = new ContextManager();

            fileHeader.currentNames = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort storeClient = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort storeDeployment = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileVersionOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileColorsOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
            ushort fileResourcesOffset = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);

            // A zero offset means the section is absent; the matching field stays null.
            if (storeClient > 0)
            {
                long docsStorePos = activeOptions.Seek(fileHeaderPos + storeClient, SeekOrigin.Begin);
                fileHeader.pathCache = BitmapManager.ClearSymbol(activeOptions);
            }


            if (storeDeployment > 0)
            {
                long providerExtensionsPos = activeOptions.Seek(fileHeaderPos + storeDeployment, SeekOrigin.Begin);
                fileHeader.versionToken = BitmapManager.ClearSymbol(activeOptions);
            }

            if (fileColorsOffset > 0)
            {
                long fileColorsDesignerPos = activeOptions.Seek(fileHeaderPos + fileColorsOffset, SeekOrigin.Begin);
                fileHeader.rootValues = DomainResolver.ClearSymbol(activeOptions);
            }

            // The grid section starts with a row count. It is followed by rows × columns ushort
            // offsets in row-major order, each measured from the grid's own start. Example: 2 rows
            // and 3 columns give 6 offsets; cell [1][2] uses entry 1*3+2 = 5.
            if (fileResourcesOffset > 0)
            {
                activeOptions.Seek(fileHeaderPos + fileResourcesOffset, SeekOrigin.Begin);

                ushort viewMethod = OtfTable.ShowControl(activeOptions, ref fileHeader.isValid);
                // The product is computed in long, so a large row count and column count cannot
                // overflow. If fewer bytes remain than the offset array needs, the object is
                // marked invalid and returned with parentId still null.
                if (!HasRemaining(activeOptions, (long)viewMethod * fileVersionOffset * 2))
                {
                    fileHeader.isValid = false;
                    return fileHeader;
                }
                ushort[] componentExpression = new ushort[(viewMethod * fileVersionOffset)];
                OtfTable.JoinContext(activeOptions, componentExpression, ref fileHeader.isValid);
                fileHeader.parentId = new ActionManager[viewMethod][];

                for (int i = 0; i < viewMethod; ++i)
                {
                    fileHeader.parentId[i] = new ActionManager[(int)fileVersionOffset];

                    for (int j = 0; j < fileVersionOffset; ++j)
                    {
                        // A zero offset leaves the cell null instead of reading a record.
                        if (componentExpression[i * fileVersionOffset + j] != 0)
                        {
                            // Cell offsets are added to the grid start (fileHeaderPos +
                            // fileResourcesOffset), not to the header start.
                            long contentPagePosActionsPos = activeOptions.Seek(fileHeaderPos + fileResourcesOffset + componentExpression[i * fileVersionOffset + j], SeekOrigin.Begin);

                            fileHeader.parentId[i][j] = ActionManager.ClearSymbol(activeOptions);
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
        internal ActionManager ResolveControl(int activeOptions, int parentFilter)
        {
            ActionManager item = null;

            if (parentId != null && activeOptions >= 0 && activeOptions < parentId.Length)
            {
                if (parentId[activeOptions] != null && parentFilter >= 0 && parentFilter < parentId[activeOptions].Length)
                {
                    item = parentId[activeOptions][parentFilter];
                }
            }

            return item;
        }

        /// <summary>
        /// Returns false when the first BitmapManager was not read; otherwise it returns that
        /// table's answer.
        /// </summary>
        internal override bool PublishQueue(int activeOptions)
        {
            return pathCache != null && pathCache.PublishQueue(activeOptions);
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
            return TreeNodeService.ClearVector(0x202E2);
        }

        #endregion
    }
}
