/*
 * Reads nested binary font-table records from a seekable Stream into objects. Each
 * PrintComponent-style reader saves the position where its record starts and reads a fixed header
 * through the OtfTable readers, which clear an isValid flag when a read fails. It then seeks to
 * each non-zero header offset, measured from that saved start, and hands the stream to the next
 * reader. PaneDictionary picks a reader by a type field. PackageProvider and IconManager read a
 * version number, rewind over it and pass the whole record to the reader for that version. The
 * index lookups return null instead of throwing when an index is past the end of the parsed
 * arrays.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Font table SVG.
    /// </summary>
    internal class TemplateProvider : OtfTable
    {
        internal TemplateProvider()
            : base()
        {
            // Sets the tag for this table; every other field keeps its default until
            // PrintComponent fills it.
            this.tag = 0x53564720;
        }

        /// <summary>
        /// First 16-bit value read by PrintComponent, exposed read-only.
        /// </summary>
        internal ushort CheckOptions
        {
            get { return this.containerLength; }
        }

        /// <summary>
        /// Second 16-bit header value, exposed read-only.
        /// </summary>
        internal ushort CloseTreeNode
        {
            get { return this.dataDisposed; }
        }

        /// <summary>
        /// Raw bytes copied from the data block. After a failed bounds check this is an empty array
        /// rather than null, and the setter can replace it.
        /// </summary>
        internal byte[] GenerateConfig
        {
            get { return this.rootVariable; }
            set { this.rootVariable = value; }
        }

        /// <summary>
        /// nextReason is the table's declared length, and 0 skips the length check. activeLock is
        /// the absolute position the data offset is measured from, not the stream position at
        /// entry.
        /// </summary>
        internal static TemplateProvider PrintComponent(System.IO.Stream activeMessage, uint nextReason, uint activeLock)
        {
            long activeDomain = activeMessage.Position;
            TemplateProvider current = new TemplateProvider();
            // Marks the table invalid when its declared length runs past the stream end. For
            // example, start 100, length 50 and stream length 120 give false, because 150 is more
            // than 120.
            if (nextReason > 0)
                current.IsValid = activeDomain + nextReason <= activeMessage.Length;

            // The two 16-bit header values are read in order, and any failed read clears isValid.
            current.containerLength = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            current.dataDisposed = OtfTable.SearchNetwork(activeMessage, ref current.isValid);

            // A 32-bit offset to the data block, then its 32-bit byte count.
            uint runInstance = OtfTable.CheckServer(activeMessage, ref current.isValid);
            uint categoryServer = OtfTable.CheckServer(activeMessage, ref current.isValid);
            // Computed as long so adding the uint offset cannot wrap. For example, activeLock 1000
            // and offset 24 give 1024.
            long dataStart = (long)activeLock + runInstance;
            // Rejects counts too large for an int array length and blocks that end past the
            // stream. With dataStart 1024, count 500 and stream length 1500, the end at 1524 is
            // past 1500, so the table comes back invalid with an empty buffer.
            if (categoryServer > int.MaxValue || dataStart + categoryServer > activeMessage.Length)
            {
                current.isValid = false;
                current.rootVariable = new byte[0];
                return current;
            }
            current.rootVariable = new byte[categoryServer];
            // Saving and restoring the position leaves the caller just after the header, not after
            // the data block.
            long drive = activeMessage.Position;
            activeMessage.Seek(dataStart, System.IO.SeekOrigin.Begin);
            activeMessage.Read(current.rootVariable, 0, (int)categoryServer);
            activeMessage.Position = drive;

            return current;
        }

        /// <summary>
        /// Backing fields for the two header values and the copied data bytes.
        /// </summary>
        private ushort containerLength;
        private ushort dataDisposed;
        private byte[] rootVariable;
    }

    /// <summary>
    /// Holds a header with an optional sub-record at an offset, followed by an inline counted array
    /// of DatabaseCollection records.
    /// </summary>
    internal class ConditionEventArgs : OtfTable
    {
        private ushort nextAddress;
        private QueueResolver lockEnabled;
        private ushort generatorCache;
        private DatabaseCollection[] parentLine;

        internal ConditionEventArgs() : base() {}

        internal ushort CloneToolbar
        {
            get { return this.nextAddress; }
            set { this.nextAddress = value; }
        }

        internal QueueResolver OpenNode
        {
            get { return this.lockEnabled; }
            set { this.lockEnabled = value; }
        }

        internal ushort PublishReference
        {
            get { return this.generatorCache; }
            set { this.generatorCache = value; }
        }

        internal DatabaseCollection[] CloseLine
        {
            get { return this.parentLine; }
            set { this.parentLine = value; }
        }

        /// <summary>
        /// nextReason is the declared length, and 0 or less skips the bounds check. The sub-record
        /// offset is measured from the position at entry.
        /// </summary>
        internal static ConditionEventArgs PrintComponent(System.IO.Stream activeMessage, int nextReason)
        {
            long offset = activeMessage.Position;
            ConditionEventArgs current = new ConditionEventArgs();
            if (nextReason > 0)
                current.IsValid = offset + nextReason <= activeMessage.Length;

            current.nextAddress = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // A zero offset means the sub-record is absent, and lockEnabled stays null.
            if (current.nextAddress != 0)
            {
                // Restoring this position makes the count that follows be read from just after the
                // offset field.
                long stackState = activeMessage.Position;
                long segment = activeMessage.Seek(offset + current.nextAddress, System.IO.SeekOrigin.Begin);
                current.lockEnabled = QueueResolver.PrintComponent(activeMessage, 0);
                activeMessage.Position = stackState;
            }

            current.generatorCache = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // A count of zero gives an empty array, not null. The records are read back to back
            // from the current position, and each call also gets the table's start position.
            current.parentLine = new DatabaseCollection[current.generatorCache];
            for (int i = 0; i < current.generatorCache; i++)
            {
                current.parentLine[i] = DatabaseCollection.PrintComponent(activeMessage, 0, offset);
            }
            return current;

        }
    }

    /// <summary>
    /// A small record: a format number, then two signed 16-bit values, then extra trailing fields
    /// whose layout depends on the format.
    /// </summary>
    internal class ImageSerializer : OtfTable
    {
        private ushort captionHeader;
        private short rootFilter;
        private short pathHandle;
        private ushort timerToken;

        public ImageSerializer() : base() {}

        internal short CleanMenuItem
        {
            get { return this.rootFilter; }
        }

        internal short RegisterMenu
        {
            get { return this.pathHandle; }
        }

        /// <summary>
        /// Reads from the current position, so the caller must already have sought to the record.
        /// </summary>
        internal static ImageSerializer PrintComponent(System.IO.Stream activeMessage)
        {
            ImageSerializer current = new ImageSerializer();
            current.captionHeader = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            current.rootFilter = OtfTable.GenerateDisk(activeMessage, ref current.isValid);
            current.pathHandle = OtfTable.GenerateDisk(activeMessage, ref current.isValid);

            // Format 2 carries one more 16-bit value, which is kept in timerToken.
            if (current.captionHeader == 2)
            {
                current.timerToken = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            }

            // Format 3 carries two more 16-bit values. They are read only to move the stream past
            // them and are not stored.
            if (current.captionHeader == 3)
            {
                OtfTable.SearchNetwork(activeMessage, ref current.isValid);
                OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            }
            return current;
        }

        /// <summary>
        /// Returns the two signed values as doubles. Formats 1, 2 and 3 all give the same pair. Any
        /// other format throws NotSupportedException, including 0 on an instance that was never
        /// parsed.
        /// </summary>
        internal void RebuildAspect(OtfFont kStack, out double dxOutVar, out double dyOutVar)
        {
            switch (this.captionHeader)
            {
                case 1:
                    dxOutVar = this.rootFilter;
                    dyOutVar = this.pathHandle;
                    break;
                case 2:
                    dxOutVar = this.rootFilter;
                    dyOutVar = this.pathHandle;
                    break;
                case 3:
                    dxOutVar = this.rootFilter;
                    dyOutVar = this.pathHandle;
                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Reads a wrapper header and hands the stream to the reader chosen by the wrapper's type
    /// field.
    /// </summary>
    internal class PaneDictionary : FunctionQueue
    {
        public PaneDictionary() : base() {}

        /// <summary>
        /// tabField returns the type read from the header, so the caller knows the requested kind
        /// even when null comes back.
        /// </summary>
        internal static FunctionQueue PrintComponent(System.IO.Stream activeMessage, ProjectStack tabCache, out ushort tabField)
        {
            long offset = activeMessage.Position;
            bool isValid = true;
            ushort majorVersion = OtfTable.SearchNetwork(activeMessage, ref isValid);
            tabField = OtfTable.SearchNetwork(activeMessage, ref isValid);
            // 32-bit offset to the wrapped subtable, relative to the wrapper's start. For example,
            // a wrapper at 500 with offset 8 moves the stream to 508 before dispatch.
            uint runInstance = OtfTable.CheckServer(activeMessage, ref isValid);
            activeMessage.Seek(offset + runInstance, System.IO.SeekOrigin.Begin);
            // Types 1 to 8 each map to their own reader. Any other type returns null, with the
            // stream already moved to the wrapped subtable.
            switch (tabField)
            {
                case 1:
                    return IconManager.PrintComponent(activeMessage);
                case 2:
                    return PackageProvider.PrintComponent(activeMessage);
                case 3:
                    return SelectionStack.PrintComponent(activeMessage);
                case 4:
                    return ProcessSite.PrintComponent(activeMessage);
                case 5:
                    return DialogResolver.PrintComponent(activeMessage);
                case 6:
                    return DeviceStack.PrintComponent(activeMessage);
                case 7:
                    // Types 7 and 8 pass null as the second argument to their readers.
                    return BuilderLoader.PrintComponent(activeMessage, null);
                case 8:
                    return ConnectionAttribute.PrintComponent(activeMessage, null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The text comes from ImageEditor.HideConnection for this class's own constant.
        /// </summary>
        public override string ToString()
        {
            return ImageEditor.HideConnection(163577);
        }
    }

    /// <summary>
    /// Reads a counted array of ConnectionCollection records.
    /// </summary>
    internal class ProcessOptions : OtfTable
    {
        public ProcessOptions() : base() {}

        internal static ConnectionCollection[] PrintComponent(System.IO.Stream activeMessage)
        {
            ConnectionCollection[] current = null;
            bool isValid = true;
            // The position before the count is the base that every record's offset is added to.
            // For example, an array at 200 with a record offset of 10 puts that record's target at
            // 210.
            uint offset = (uint)activeMessage.Position;

            ushort captionServer = OtfTable.SearchNetwork(activeMessage, ref isValid);
            // A count of zero gives an empty array. Records are parsed back to back.
            current = new ConnectionCollection[captionServer];
            for (ushort i = 0; i < captionServer; i++)
            {
                current[i] = ConnectionCollection.PrintComponent(activeMessage, offset);
            }

            return current;
        }
    }

    /// <summary>
    /// One array entry: a 16-bit value widened to int and an offset to an ImageSerializer record.
    /// </summary>
    internal class ConnectionCollection : OtfTable
    {
        private int windowEnabled;
        private ImageSerializer pathCollection;

        public ConnectionCollection() : base() {}

        internal int DeletePath
        {
            get { return this.windowEnabled; }
        }

        internal ImageSerializer FindTextFile
        {
            get { return this.pathCollection; }
        }

        /// <summary>
        /// nextReason is the base the offset is added to, supplied by the enclosing array's reader.
        /// </summary>
        internal static ConnectionCollection PrintComponent(System.IO.Stream activeMessage, uint nextReason)
        {
            ConnectionCollection current = new ConnectionCollection();
            current.windowEnabled = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort offset = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // A zero offset leaves pathCollection null.
            if (offset != 0)
            {
                // Restoring the position lets ProcessOptions read the next record directly after
                // this one.
                long stackState = activeMessage.Position;
                activeMessage.Seek(nextReason + offset, System.IO.SeekOrigin.Begin);
                current.pathCollection = ImageSerializer.PrintComponent(activeMessage);
                activeMessage.Position = stackState;
            }

            return current;
        }
    }

    /// <summary>
    /// Holds a header of six 16-bit values, two optional ContextSet references, an optional
    /// ConnectionCollection array and a row-by-column grid of ImageSerializer records.
    /// </summary>
    internal class ProcessSite : FunctionQueue
    {
        protected ushort categoryEnabled;
        private ContextSet syncObjectCount;
        private ContextSet optionsCollection;
        private int userDataInstance;
        private ConnectionCollection[] nameDisposed;
        private ImageSerializer[][] activeReason;

        public ProcessSite() : base() {}

        internal ushort RegisterDrive
        {
            get { return this.categoryEnabled; }
            set { this.categoryEnabled = value; }
        }

        internal ContextSet FormatFile
        {
            get { return this.syncObjectCount; }
        }

        internal ContextSet FormatForm
        {
            get { return this.optionsCollection; }
        }

        internal int FreeRegistry
        {
            get { return this.userDataInstance; }
        }

        internal ConnectionCollection[] BuildPackage
        {
            get { return this.nameDisposed; }
        }

        internal ImageSerializer[][] RegisterAddin
        {
            get { return this.activeReason; }
        }

        /// <summary>
        /// Header offsets are relative to the position at entry. Each non-zero offset is followed
        /// in turn, and the stream is left wherever the last nested read stopped.
        /// </summary>
        internal static ProcessSite PrintComponent(System.IO.Stream activeMessage)
        {
            long offset = activeMessage.Position;
            ProcessSite current = new ProcessSite();
            current.categoryEnabled = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort serviceMode = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort thumbnailField = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // Column count of the grid, shared by every row.
            current.userDataInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort activeInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort generatorInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // A zero offset leaves the matching member null. The same holds for the other three
            // offsets below.
            if (serviceMode > 0)
            {
                activeMessage.Seek(offset + serviceMode, System.IO.SeekOrigin.Begin);
                current.syncObjectCount = ContextSet.PrintComponent(activeMessage);
            }
            if (thumbnailField > 0)
            {
                long layer = activeMessage.Seek(offset + thumbnailField, System.IO.SeekOrigin.Begin);
                current.optionsCollection = ContextSet.PrintComponent(activeMessage);
            }
            if (activeInstance > 0)
            {
                long overlayColor = activeMessage.Seek(offset + activeInstance, System.IO.SeekOrigin.Begin);
                current.nameDisposed = ProcessOptions.PrintComponent(activeMessage);
            }

            if (generatorInstance > 0)
            {
                long joinActive = activeMessage.Seek(offset + generatorInstance, System.IO.SeekOrigin.Begin);
                // Row count of the grid, read from the grid's own start.
                ushort categoryConfig = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
                // The offsets are stored flat, row by row. With 3 columns, row 1 column 2 is entry
                // 1*3+2 = 5. A zero column count gives empty rows.
                ushort[] job = new ushort[categoryConfig * current.userDataInstance];
                OtfTable.NavigateProject(activeMessage, job, ref current.isValid);
                current.activeReason = new ImageSerializer[categoryConfig][];
                for (int i = 0; i < categoryConfig; i++)
                {
                    current.activeReason[i] = new ImageSerializer[current.userDataInstance];
                    for (int j = 0; j < current.userDataInstance; j++)
                    {
                        if (job[i * current.userDataInstance + j] != 0)
                        {
                            // Cell offsets are relative to the grid's start, not the subtable's. A
                            // zero entry leaves that cell null.
                            long tabField = activeMessage.Seek(offset + generatorInstance + job[i * current.userDataInstance + j],
                                                              System.IO.SeekOrigin.Begin);
                            current.activeReason[i][j] = ImageSerializer.PrintComponent(activeMessage);
                        }
                    }
                }
            }
            return current;
        }

        /// <summary>
        /// Returns null when top is past the last row, when the row is missing, or when left is
        /// past the row's end.
        /// </summary>
        internal ImageSerializer LoadAssembly(int top, int left)
        {
            ImageSerializer result = null;
            if (top < this.activeReason.Length)
            {
                if (this.activeReason[top] != null && left < this.activeReason[top].Length)
                {
                    result = this.activeReason[top][left];
                }
            }
            return result;
        }

        /// <summary>
        /// Delegates to the first ContextSet, which is assigned only when its header offset was
        /// non-zero.
        /// </summary>
        internal override bool ConnectPlugin(int nextReason)
        {
            return this.syncObjectCount.ConnectPlugin(nextReason);
        }

		public override string ToString()
		{
			return ImageEditor.HideConnection(163673);
		}
    }

    /// <summary>
    /// Like ProcessSite, but its records form three levels: rows, each holding its own number of
    /// entries, each entry with one slot per column.
    /// </summary>
    internal class DialogResolver : FunctionQueue
    {
        protected ushort categoryEnabled;
        protected int userDataInstance;
        private ContextSet syncObjectCount;
        private ContextSet keywordsInitialized;
        private ConnectionCollection[] nameDisposed;
        private ImageSerializer[][][] activeQuery;

        public DialogResolver() : base() {}

        internal ushort RegisterDrive
        {
            get { return this.categoryEnabled; }
            set { this.categoryEnabled = value; }
        }

        internal int FreeRegistry
        {
            get { return this.userDataInstance; }
            set { this.userDataInstance = value; }
        }

        internal ContextSet FormatFile
        {
            get { return this.syncObjectCount; }
        }

        internal ContextSet CloneProject
        {
            get { return this.keywordsInitialized; }
        }

        internal ConnectionCollection[] BuildPackage
        {
            get { return this.nameDisposed; }
        }

        internal ImageSerializer[][][] ReplaceDialog
        {
            get { return this.activeQuery; }
        }

        /// <summary>
        /// Header offsets are relative to the position at entry.
        /// </summary>
        internal static DialogResolver PrintComponent(System.IO.Stream activeMessage)
        {
            long offset = activeMessage.Position;
            DialogResolver current = new DialogResolver();
            current.categoryEnabled = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort userMenu = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort threadAssembly = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // Slot count per entry, shared by every row.
            current.userDataInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort packageReference = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort lineCollection = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            if (userMenu > 0)
            {
                long job = activeMessage.Seek(offset + userMenu, System.IO.SeekOrigin.Begin);
                current.syncObjectCount = ContextSet.PrintComponent(activeMessage);
            }
            if (threadAssembly > 0)
            {
                activeMessage.Seek(offset + threadAssembly, System.IO.SeekOrigin.Begin);
                current.keywordsInitialized = ContextSet.PrintComponent(activeMessage);
            }
            if (packageReference > 0)
            {
                activeMessage.Seek(offset + packageReference, System.IO.SeekOrigin.Begin);
                current.nameDisposed = ProcessOptions.PrintComponent(activeMessage);
            }
            if (lineCollection > 0)
            {
                activeMessage.Seek(offset + lineCollection, System.IO.SeekOrigin.Begin);
                ushort categoryConfig = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
                // One offset per row, relative to the start of the row list.
                ushort[] job = new ushort[categoryConfig];
                OtfTable.NavigateProject(activeMessage, job, ref current.isValid);
                current.activeQuery = new ImageSerializer[categoryConfig][][];
                for (int folderCache = 0; folderCache < categoryConfig; folderCache++)
                {
                    // Each row starts with its own entry count, followed by entryCount times
                    // columnCount cell offsets laid out entry by entry.
                    long rule = activeMessage.Seek(offset + lineCollection + job[folderCache], System.IO.SeekOrigin.Begin);
                    ushort eventProvider = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
                    current.activeQuery[folderCache] = new ImageSerializer[eventProvider][];
                    // With 2 entries and 3 columns, 6 offsets are read, and entry 1 column 0 is
                    // index 1*3+0 = 3.
                    ushort[] jobInstance = new ushort[eventProvider * current.userDataInstance];
                    OtfTable.NavigateProject(activeMessage, jobInstance, ref current.isValid);
                    for (int serviceQueue = 0; serviceQueue < eventProvider; serviceQueue++)
                    {
                        current.activeQuery[folderCache][serviceQueue] = new ImageSerializer[current.userDataInstance];
                        for (int manager = 0; manager < current.userDataInstance; manager++)
                        {
                            if (jobInstance[serviceQueue * current.userDataInstance + manager] != 0)
                            {
                                // Cell offsets are relative to the row's start. A list at 300 with
                                // a row offset of 20 and a cell offset of 6 reads the record at
                                // 326. A zero cell offset leaves that slot null.
                                long formInstance = activeMessage.Seek(offset + lineCollection + job[folderCache]
                                                                       + jobInstance[serviceQueue * current.userDataInstance + manager],
                                                                      System.IO.SeekOrigin.Begin);
                                current.activeQuery[folderCache][serviceQueue][manager] = ImageSerializer.PrintComponent(activeMessage);
                            }
                        }
                    }
                }
            }
            return current;
        }

        /// <summary>
        /// Returns null when any index is past the end of its level or when the entry is missing.
        /// </summary>
        internal ImageSerializer DisconnectMethod(int top, int left, int nextReason)
        {
            ImageSerializer result = null;
            if (top < this.activeQuery.Length)
            {
                if (left < this.activeQuery[top].Length &&
                    this.activeQuery[top][left] != null && nextReason < this.activeQuery[top][left].Length)
                {
                    result = this.activeQuery[top][left][nextReason];
                }
            }
            return result;
        }

        /// <summary>
        /// Delegates to the first ContextSet read from the header, which is assigned only for a
        /// non-zero offset.
        /// </summary>
        internal override bool ConnectPlugin(int nextReason)
        {
            return this.syncObjectCount.ConnectPlugin(nextReason);
        }

		public override string ToString()
		{
			return ImageEditor.HideConnection(163756);
		}
    }

    /// <summary>
    /// Same header-and-grid layout as ProcessSite, with two optional ContextSet references and an
    /// optional ConnectionCollection array.
    /// </summary>
    internal class DeviceStack : FunctionQueue
    {
        protected ushort categoryEnabled;
        private ContextSet queryInitialized;
        private ContextSet firstFont;
        private ConnectionCollection[] childSyncObject;
        private ImageSerializer[][] handlerCount;

        public DeviceStack() : base() {}

        internal ushort RegisterDrive
        {
            get { return this.categoryEnabled; }
            set { this.categoryEnabled = value; }
        }

        internal ContextSet DeployToolbar
        {
            get { return this.queryInitialized; }
        }

        internal ContextSet AddSymbol
        {
            get { return this.firstFont; }
        }

        internal ConnectionCollection[] GenerateWindow
        {
            get { return this.childSyncObject; }
        }

        internal ImageSerializer[][] RegisterSymbol
        {
            get { return this.handlerCount; }
        }

        internal static DeviceStack PrintComponent(System.IO.Stream activeMessage)
        {
            long offset = activeMessage.Position;
            DeviceStack current = new DeviceStack();
            current.categoryEnabled = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort configMode = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort displayField = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // Column count of the grid, used only while reading the grid.
            ushort userInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort serverInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort eventInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            if (configMode > 0)
            {
                long userReason = activeMessage.Seek(offset + configMode, System.IO.SeekOrigin.Begin);
                current.queryInitialized = ContextSet.PrintComponent(activeMessage);
            }
            if (displayField > 0)
            {
                long changeType = activeMessage.Seek(offset + displayField, System.IO.SeekOrigin.Begin);
                current.firstFont = ContextSet.PrintComponent(activeMessage);
            }
            if (serverInstance > 0)
            {
                long runState = activeMessage.Seek(offset + serverInstance, System.IO.SeekOrigin.Begin);
                current.childSyncObject = ProcessOptions.PrintComponent(activeMessage);
            }
            if (eventInstance > 0)
            {
                activeMessage.Seek(offset + eventInstance, System.IO.SeekOrigin.Begin);
                ushort categoryConfig = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
                // Flat row-major offsets. With 4 columns, row 2 column 1 is entry 2*4+1 = 9.
                ushort[] job = new ushort[categoryConfig * userInstance];
                OtfTable.NavigateProject(activeMessage, job, ref current.isValid);
                current.handlerCount = new ImageSerializer[categoryConfig][];
                for (int i = 0; i < categoryConfig; i++)
                {
                    current.handlerCount[i] = new ImageSerializer[userInstance];
                    for (int j = 0; j < userInstance; j++)
                    {
                        if (job[i * userInstance + j] != 0)
                        {
                            // Offsets are relative to the grid start, and zero entries leave null
                            // cells.
                            long menuItem = activeMessage.Seek(offset + eventInstance + job[i * userInstance + j],
                                                              System.IO.SeekOrigin.Begin);
                            current.handlerCount[i][j] = ImageSerializer.PrintComponent(activeMessage);
                        }
                    }
                }
            }
            return current;
        }

        /// <summary>
        /// Returns null when top is past the last row, when the row is missing, or when left is
        /// past the row's end.
        /// </summary>
        internal ImageSerializer ViewPath(int top, int left)
        {
            ImageSerializer result = null;
            if (top < this.handlerCount.Length)
            {
                if (this.handlerCount[top] != null && left < this.handlerCount[top].Length)
                {
                    result = this.handlerCount[top][left];
                }
            }
            return result;
        }

        /// <summary>
        /// Delegates to the set read from the first header offset.
        /// </summary>
        internal override bool ConnectPlugin(int nextReason)
        {
            return this.queryInitialized.ConnectPlugin(nextReason);
        }

		public override string ToString()
		{
			return ImageEditor.HideConnection(163847);
		}
    }

    /// <summary>
    /// Base for a versioned subtable: it reads the version, rewinds, and hands off to the reader
    /// for that version.
    /// </summary>
    internal class PackageProvider : FunctionQueue
    {
        protected ushort categoryEnabled;
        protected short rootContainer;
        protected short lineCollection;
        protected ContextSet firstReason;

        public PackageProvider() : base() {}

        internal ushort RegisterDrive
        {
            get { return this.categoryEnabled; }
            set { this.categoryEnabled = value; }
        }

        internal static PackageProvider PrintComponent(System.IO.Stream activeMessage)
        {
            long offset = activeMessage.Position;
            PackageProvider glyphCollection = null;
            bool isValid = true;
            ushort majorVersion = OtfTable.SearchNetwork(activeMessage, ref isValid);

            // If the version could not be read, nothing is dispatched and null is returned.
            if (isValid)
            {
                // Rewinding over the 16-bit version makes the chosen reader start at the
                // subtable's first byte and read the version itself.
                long admin = activeMessage.Seek(-2, System.IO.SeekOrigin.Current);

                switch (majorVersion)
                {
                    case 1:
                        glyphCollection = NodeService.DeleteControl(activeMessage);
                        break;
                    case 2:
                        glyphCollection = GroupScope.DisposeTeltanex(activeMessage);
                        break;
                    // Unknown versions return null.
                    default:
                        break;
                }
            }

            return glyphCollection;
        }

        /// <summary>
        /// Both delegating methods use firstReason, which the version readers assign only when its
        /// offset is non-zero.
        /// </summary>
        internal override bool ConnectPlugin(int nextReason)
        {
            return this.firstReason.ConnectPlugin(nextReason);
        }

        internal int UpdateControl(int tabField)
        {
            return this.firstReason.OrderMethod(tabField);
        }
    }

    /// <summary>
    /// Version 1 reader: a header, then a list of offsets to groups, each group a counted run of
    /// DiskTable records.
    /// </summary>
    internal class NodeService : PackageProvider
    {
        private DiskTable[][] wrapperList;

        internal NodeService() : base() {}

        internal DiskTable[][] CheckReference
        {
            get { return this.wrapperList; }
        }

        internal static NodeService DeleteControl(System.IO.Stream activeMessage)
        {
            // Offsets are relative to this start. When reached through PackageProvider, the first
            // value read is the version that was rewound over there.
            long offset = activeMessage.Position;
            NodeService current = new NodeService();
            current.categoryEnabled = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort userMenu = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // Two signed values that are passed on to every DiskTable record.
            current.rootContainer = OtfTable.GenerateDisk(activeMessage, ref current.isValid);
            current.lineCollection = OtfTable.GenerateDisk(activeMessage, ref current.isValid);
            ushort categoryConfig = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            ushort[] job = new ushort[categoryConfig];
            OtfTable.NavigateProject(activeMessage, job, ref current.isValid);
            current.wrapperList = new DiskTable[categoryConfig][];
            for (int i = 0; i < categoryConfig; i++)
            {
                // Each group offset is relative to the subtable start. A group begins with its
                // record count, and its records follow back to back.
                long serviceQueue = activeMessage.Seek(offset + job[i], System.IO.SeekOrigin.Begin);
                ushort eventProvider = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
                current.wrapperList[i] = new DiskTable[eventProvider];
                for (int j = 0; j < eventProvider; j++)
                {
                    current.wrapperList[i][j] = DiskTable.PrintComponent(activeMessage, true, current.rootContainer,
                                                                          current.lineCollection);
                }
            }

            // The set is read after all groups, so the stream ends inside the set rather than
            // after the last group.
            if (userMenu > 0)
            {
                long userName = activeMessage.Seek(offset + userMenu, System.IO.SeekOrigin.Begin);
                current.firstReason = ContextSet.PrintComponent(activeMessage);
            }

            return current;
        }

        public override string ToString()
        {
            return ImageEditor.HideConnection(163930);
        }
    }

    /// <summary>
    /// Versioned base like PackageProvider, sending versions 1 and 2 to their own readers and
    /// returning null otherwise.
    /// </summary>
    internal class IconManager : FunctionQueue
    {
        protected short categoryEnabled;
        protected short reason;
        protected ContextSet firstReason;

        public IconManager() : base() {}

        internal short RegisterDrive
        {
            get { return this.categoryEnabled; }
            set { this.categoryEnabled = value; }
        }

        internal short RebuildMenu
        {
            get { return this.reason; }
        }

        internal ContextSet CloneTemplate
        {
            get { return this.firstReason; }
        }

        internal static IconManager PrintComponent(System.IO.Stream activeMessage)
        {
            long offset = activeMessage.Position;
            IconManager glyphCollection = null;
            bool isValid = true;
            ushort majorVersion = OtfTable.SearchNetwork(activeMessage, ref isValid);

            if (isValid)
            {
                // Rewinds over the version so the chosen reader starts at the subtable's first
                // byte and reads the version again.
                long admin = activeMessage.Seek(-2, System.IO.SeekOrigin.Current);

                switch (majorVersion)
                {
                    case 1:
                        glyphCollection = TeltanexQueue.DeleteControl(activeMessage);
                        break;
                    case 2:
                        glyphCollection = StubStream.DisposeTeltanex(activeMessage);
                        break;
                    default:
                        break;
                }
            }

            return glyphCollection;
        }

        /// <summary>
        /// Delegates to firstReason, which the version readers assign only for a non-zero offset.
        /// </summary>
        internal override bool ConnectPlugin(int nextReason)
        {
            return this.firstReason.ConnectPlugin(nextReason);
        }
    }

    /// <summary>
    /// Version 2 reader for IconManager: a header, then an inline counted array of DeviceSerializer
    /// records.
    /// </summary>
    internal class StubStream : IconManager
    {
        private DeviceSerializer[] childColor;

        internal StubStream() : base() {}

        internal DeviceSerializer[] ConnectClient
        {
            get { return this.childColor; }
        }

        internal static StubStream DisposeTeltanex(System.IO.Stream activeMessage)
        {
            long offset = activeMessage.Position;
            StubStream current = new StubStream();
            // Read as a signed value. When reached through IconManager, this is the version that
            // was rewound over.
            current.categoryEnabled = OtfTable.GenerateDisk(activeMessage, ref current.isValid);
            ushort configInstance = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // Signed value kept in reason and passed to every DeviceSerializer record.
            current.reason = OtfTable.GenerateDisk(activeMessage, ref current.isValid);
            ushort workspaceConfig = OtfTable.SearchNetwork(activeMessage, ref current.isValid);
            // A count of zero gives an empty array. Records are read back to back right after the
            // count.
            current.childColor = new DeviceSerializer[workspaceConfig];
            for (int i = 0; i < workspaceConfig; i++)
            {
                current.childColor[i] = DeviceSerializer.SelectDisk(activeMessage, current.reason);
            }

            // The set offset is relative to the start. A zero offset leaves firstReason null, so
            // ConnectPlugin depends on a non-zero offset here.
            if (configInstance > 0)
            {
                long stubHost = activeMessage.Seek(offset + configInstance, System.IO.SeekOrigin.Begin);
                current.firstReason = ContextSet.PrintComponent(activeMessage);
            }

            return current;
        }

        /// <summary>
        /// The text comes from ImageEditor.HideConnection for this class's own constant.
        /// </summary>
        public override string ToString()
        {
            return ImageEditor.HideConnection(164135);
        }
    }
}
