/*
 * Parses binary table structures from a stream into object graphs, and adds a few small helpers.
 * The two static readers, ProcessManager.SearchPartition and BitmapHelper.QuoteSymbol, first
 * record the stream position. They then read a fixed run of header fields in order and seek to
 * each nonzero header offset, counted from that position, to parse sub-records with other types'
 * readers. ConfigSet.CleanAssistant fills an existing instance in place, and its flag test decides
 * whether one extra field is read, the same test OrderDialog uses. DeploymentScope writes and
 * inspects trailing pad bytes whose value equals the pad count.
 */
using System.Collections.Generic;


namespace MivaFen.Xamarin.iOS
{
    #region Class ProcessManager

    /// <summary>
    /// Holds the parsed header field and sub-records of one table; the fields stay null when their
    /// offset in the stream was zero, and only SearchPartition fills them.
    /// </summary>
    internal class ProcessManager : DriveAttribute
    {
        protected ushort nextPropStore;
        private AspectSet queryCount;
        private AspectSet namesHandle;
        private NodeToken[] handlerPosition;
        /// <summary>
        /// Jagged grid indexed [row][column]; rows come from the count read at the grid offset,
        /// columns from the per-row count in the header, and cells whose stored offset was zero
        /// stay null.
        /// </summary>
        private MemoryTree[][] firstFont;


        public ProcessManager()
        {
        } // ProcessManager


        internal ushort ViewAction
        {
            get { return nextPropStore; }
            set { nextPropStore = value; }
        }


        internal AspectSet UncheckControl
        {
            get { return queryCount; }
        }


        internal AspectSet RemoveGroup
        {
            get { return namesHandle; }
        }


        internal NodeToken[] ExitStream
        {
            get { return handlerPosition; }
        }


        internal MemoryTree[][] UpdateEmulator
        {
            get { return firstFont; }
        }


        /// <summary>
        /// Reads six ushorts in sequence: the first field, two offsets, a column count, and two
        /// more offsets. It then visits each nonzero offset in header order. The stream is left
        /// wherever the last sub-record read stopped, not at the table end.
        /// </summary>
        internal static ProcessManager SearchPartition(System.IO.Stream uriCollection)
        {
            // All header offsets below are added to this start position, so the stream must sit at
            // the table start when the method is called.
            long containerCache = uriCollection.Position;

            ProcessManager filterInitialized = new ProcessManager();

            // Each read passes isValid by reference so the reader can update the instance's state.
            filterInitialized.nextPropStore = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);

            ushort nextVersion = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);
            ushort addressMap = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);

            // Read before idCache and syncObjectHandle because the header stores it between them;
            // it later sets the column count of the grid.
            ushort variableLength = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);
            ushort idCache = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);

            ushort syncObjectHandle = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);

            if (nextVersion > 0)
            {
                long offset = uriCollection.Seek((containerCache + nextVersion), System.IO.SeekOrigin.Begin);
                filterInitialized.queryCount = AspectSet.SearchPartition(uriCollection);
            }

            if (addressMap > 0)
            {
                uriCollection.Seek((containerCache + addressMap), System.IO.SeekOrigin.Begin);
                filterInitialized.namesHandle = AspectSet.SearchPartition(uriCollection);
            }

            if (idCache > 0)
            {
                uriCollection.Seek((containerCache + idCache), System.IO.SeekOrigin.Begin);
                filterInitialized.handlerPosition = BitmapDesigner.SearchPartition(uriCollection);
            }

            if (syncObjectHandle > 0)
            {
                uriCollection.Seek((containerCache + syncObjectHandle), System.IO.SeekOrigin.Begin);
                ushort childSession = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref filterInitialized.isValid);
                // Offsets are stored row-major, rows times columns; for 2 rows and 3 columns this
                // reads 6 ushorts, and cell [1][2] sits at index 1*3+2 = 5.
                var messageInitialized = new ushort[((int)childSession) * variableLength];

                MivaFen.Graphics.Fonts.Otf.OtfTable.AddToolbox(uriCollection, messageInitialized, ref filterInitialized.isValid);

                filterInitialized.firstFont = new MemoryTree[(int)childSession][];

                for (int iCounter = 0; iCounter < childSession; iCounter++)
                {
                    filterInitialized.firstFont[iCounter] = new MemoryTree[(int)variableLength];

                    for (int jCounter = 0; jCounter < variableLength; jCounter++)
                    {
                        // A zero entry means no record, so the cell stays null.
                        if (messageInitialized[(iCounter * variableLength) + jCounter] != 0)
                        {
                            // Cell offsets are relative to the grid start, not the table start;
                            // with start 100, grid offset 40 and entry 12 the seek goes to 152.
                            long offset = uriCollection.Seek((containerCache + syncObjectHandle + messageInitialized[(iCounter * variableLength) + jCounter]), System.IO.SeekOrigin.Begin);
                            filterInitialized.firstFont[iCounter][jCounter] = MemoryTree.SearchPartition(uriCollection);
                        }
                    }
                }
            }

            return filterInitialized;

        } // SearchPartition


        /// <summary>
        /// Returns null instead of throwing when the row index is past the grid, the row is null,
        /// or the column index is past that row.
        /// </summary>
        internal MemoryTree AttachDialog(int uriCollection, int containerCache)
        {
            MemoryTree cancelInstance = null;

            // Reads firstFont.Length directly, so firstFont must have been filled by
            // SearchPartition.
            if (uriCollection < firstFont.Length)
            {
                if (firstFont[uriCollection] != null && containerCache < firstFont[uriCollection].Length)
                {
                    cancelInstance = firstFont[uriCollection][containerCache];
                }
            }

            return cancelInstance;

        } // AttachDialog


        /// <summary>
        /// Delegates to the first AspectSet sub-record, which exists only when its header offset
        /// was nonzero.
        /// </summary>
        internal override bool BatchBuildStub(int uriCollection)
        {
            return queryCount.BatchBuildStub(uriCollection);
        } // BatchBuildStub


        public override string ToString()
        {
            return ComponentService.CheckConnection(131494);
        } // ToString


    } // ProcessManager

    #endregion

    #region Class BitmapHelper

    /// <summary>
    /// Built only by QuoteSymbol; its first field, header value and optional AspectSet are held in
    /// members inherited from ToolbarTree.
    /// </summary>
    internal class BitmapHelper : ToolbarTree
    {
        private PluginTree[] logPosition;


        internal BitmapHelper()
        {
        } // BitmapHelper


        internal PluginTree[] UncheckAction
        {
            get { return logPosition; }
        }


        /// <summary>
        /// The PluginTree records follow the header inline, so they are read before the single seek
        /// to the optional AspectSet. Each record reader receives syncObjectHeader, so that value
        /// must be read first.
        /// </summary>
        internal static BitmapHelper QuoteSymbol(System.IO.Stream uriCollection)
        {
            long containerCache = uriCollection.Position;

            BitmapHelper messageInitialized = new BitmapHelper();

            // Uses DisconnectActivator rather than PublishStore for this and the third header
            // field.
            messageInitialized.nextPropStore = MivaFen.Graphics.Fonts.Otf.OtfTable.DisconnectActivator(uriCollection, ref messageInitialized.isValid);

            ushort filterInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref messageInitialized.isValid);

            messageInitialized.syncObjectHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.DisconnectActivator(uriCollection, ref messageInitialized.isValid);

            ushort nextVersion = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(uriCollection, ref messageInitialized.isValid);

            // A count of zero gives an empty array, not null.
            messageInitialized.logPosition = new PluginTree[(int)nextVersion];

            for (int addressMap = 0; addressMap < nextVersion; addressMap++)
            {
                messageInitialized.logPosition[addressMap] = PluginTree.AddAssembly(uriCollection, messageInitialized.syncObjectHeader);
            }


            if (filterInitialized > 0)
            {
                // The offset counts from the position recorded at entry, as in ProcessManager.
                long offset = uriCollection.Seek((containerCache + filterInitialized), System.IO.SeekOrigin.Begin);
                messageInitialized.windowToken = AspectSet.SearchPartition(uriCollection);
            }


            return messageInitialized;

        } // QuoteSymbol

        public override string ToString()
        {
            return ComponentService.CheckConnection(131782);
        } // ToString


    } // BitmapHelper

    #endregion

    #region Class ConfigSet

    /// <summary>
    /// Fields are filled by CleanAssistant in stream order; categoryCollection is read only when
    /// the flag bits in activeNode are set.
    /// </summary>
    internal class ConfigSet : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        protected ushort nextQuery;
        /// <summary>
        /// Stored as a ushort cast to MemoryResolver, so its bits are tested as flags below.
        /// </summary>
        protected MemoryResolver activeNode;

        protected ushort childGenerator;
        protected ushort[] timerList;

        protected ushort categoryCollection;

        internal ConfigSet()
        {
        } // ConfigSet

        internal ushort EditDomain
        {
            get { return nextQuery; }
            set { nextQuery = value; }
        }

        internal MemoryResolver AllocateStore
        {
            get { return activeNode; }
            set { activeNode = value; }
        }

        internal ushort SplitBookmark
        {
            get { return childGenerator; }
            set { childGenerator = value; }
        }

        internal ushort[] PublishTemplate
        {
            get { return timerList; }
            set { timerList = value; }
        }

        internal ushort JoinLine
        {
            get { return categoryCollection; }
            set { categoryCollection = value; }
        }

        /// <summary>
        /// Packs activeNode into the low bits, and when the flag is set also puts
        /// categoryCollection in the upper 16 bits. For example, with categoryCollection 2 and a
        /// flagged value v the result is 131072 | v.
        /// </summary>
        internal int OrderDialog()
        {
            int nextPropStore = (int)activeNode;

            if (((activeNode) & (MemoryResolver.addressMap)) == (MemoryResolver.addressMap))
            {
                nextPropStore = (categoryCollection << 16) | nextPropStore;
            }

            return nextPropStore;

        } // OrderDialog

        /// <summary>
        /// Fills an existing instance rather than creating one. The stream must sit at this
        /// structure's start, and reading continues from there without seeking.
        /// </summary>
        internal static void CleanAssistant(ConfigSet uriCollection, System.IO.Stream containerCache)
        {
            uriCollection.nextQuery = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(containerCache, ref uriCollection.isValid);
            uriCollection.activeNode = (MemoryResolver)MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(containerCache, ref uriCollection.isValid);

            uriCollection.childGenerator = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(containerCache, ref uriCollection.isValid);

            // The array length comes from the count just read; AddToolbox then fills it with that
            // many ushorts.
            uriCollection.timerList = new ushort[(int)uriCollection.childGenerator];
            MivaFen.Graphics.Fonts.Otf.OtfTable.AddToolbox(containerCache, uriCollection.timerList, ref uriCollection.isValid);

            // This flag test decides whether one more ushort is consumed, so it must match the
            // test in OrderDialog for the packed value to be meaningful.
            if ((uriCollection.AllocateStore & MemoryResolver.addressMap) == (MemoryResolver.addressMap))
            {
                uriCollection.categoryCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.PublishStore(containerCache, ref uriCollection.isValid);
            }

        } // CleanAssistant

    } // ConfigSet

    #endregion

    #region AssemblyLayout

    /// <summary>
    /// A typed List of IconType with no members of its own.
    /// </summary>
    internal class AssemblyLayout : System.Collections.Generic.List<IconType>
    {
        internal AssemblyLayout()
        {
        } // AssemblyLayout
    }

    #endregion

    #region Class ComponentHelper

    /// <summary>
    /// Dotted object identifier strings kept as compile-time constants; the class holds no state.
    /// </summary>
    internal class ComponentHelper
    {
        internal const string uriCollection = "1.2.840.113549.1.7.1";
        internal const string containerCache = "1.2.840.113549.1.7.2";
        internal const string filterInitialized = "1.2.840.113549.1.7.3";
        internal const string nextVersion = "1.3.14.3.2.26";
        internal const string addressMap = "2.16.840.1.101.3.4.2.1";
        internal const string filterID = "2.16.840.1.101.3.4.2.2";
        internal const string childSession = "2.16.840.1.101.3.4.2.3";
        internal const string variableLength = "1.3.36.3.2.1";
        internal const string idCache = "2.16.840.1.101.3.4.1.2";
        internal const string syncObjectHandle = "1.2.840.113549.1.9.3";
        internal const string messageInitialized = "1.2.840.113549.1.9.4";
        internal const string cancelInstance = "1.2.840.113549.1.9.16.2.47";
        internal const string containerHandle = "1.2.840.113549.1.9.16.2.14";
        internal const string queryInstance = "1.2.840.113549.1.9.16.2.15";
        internal const string lineID = "1.3.6.1.5.5.7.1.1";
        internal const string nextPropStore = "2.5.29.31";
        internal const string versionCache = "1.2.840.113583.1.1.8";
        internal const string timerLength = "2.5.29.35";
        internal const string dataToken = "2.5.29.14";

        public ComponentHelper()
        {
        } // ComponentHelper

    } // ComponentHelper

    #endregion

    #region Class DeploymentScope

    internal class DeploymentScope
    {
        public DeploymentScope()
        {
        } // DeploymentScope
    
        /// <summary>
        /// Fills bytes from containerCache to the end with the count of filled bytes and returns
        /// that count. Filling 16 bytes from index 13 writes 3 into indexes 13, 14 and 15 and
        /// returns 3. The count is cast to byte, so a span over 255 bytes wraps.
        /// </summary>
        internal int UpdateFile(byte[] uriCollection, int containerCache)
        {
            byte filterInitialized = (byte)(uriCollection.Length - containerCache);

            for (; containerCache < uriCollection.Length; containerCache++)
            {
                uriCollection[containerCache] = filterInitialized;
            }

            return filterInitialized;

        } // UpdateFile

        /// <summary>
        /// Reads the last byte as a pad count n, so the array must be non-empty. When n is smaller
        /// than the length and the last n bytes all equal n, it returns n: a last byte of 3
        /// preceded by two more 3s gives 3.
        /// </summary>
        internal int CheckConnection(byte[] uriCollection)
        {
            int containerCache = uriCollection[uriCollection.Length - 1] & 0xff;

            if (containerCache < uriCollection.Length)
            {
                for (int filterInitialized = 1; filterInitialized <= containerCache; filterInitialized++)
                {
                    // On a mismatch the compared value becomes the length minus the current step,
                    // and the remaining steps compare against that new value and bound.
                    if (uriCollection[uriCollection.Length - filterInitialized] != containerCache)
                    {
                        containerCache = uriCollection.Length - filterInitialized;
                    }
                }
            }
            else
            {
                // no padding
                containerCache = uriCollection.Length;
            }

            return containerCache;

        } // CheckConnection

    } // DeploymentScope

    #endregion

}
