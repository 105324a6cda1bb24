/*
 * Parses binary font sub-tables and Forms Data Format (FDF) documents into in-memory objects. Each
 * table reader records the stream position where its table starts, reads fixed header fields, and
 * then seeks to header offsets counted from that start to read nested tables, so the stream must
 * be positioned at the table when a reader is called. The glyph readers pass a shared validity
 * flag by reference to every read. The form reader builds a file-level object that flattens the
 * field tree into named records and collects annotations.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono {
    
    /// <summary>
    /// Maps one glyph id to another. Format 1 adds a fixed signed delta; format 2 uses a lookup
    /// array. The id must first be found in the sub-table stored in addressList.
    /// </summary>
    internal class PartitionFactory : AssemblySettings {
        
        /// <summary>
        /// Format selector, read first from the table: 1 or 2. Any other value leaves the table
        /// marked invalid.
        /// </summary>
        private ushort generatorDisposed;
        
        private ushort lockID;
        
        /// <summary>
        /// Lookup sub-table read from the offset in lockID. It stays null when that offset is zero.
        /// </summary>
        private PluginResolver addressList;
        
        /// <summary>
        /// Signed delta added to the id; only format 1 sets it.
        /// </summary>
        private short handlerList;
        
        private ushort dataCollection;
        
        /// <summary>
        /// Replacement ids for format 2, indexed by the position the lookup returns for an input
        /// id.
        /// </summary>
        private int[] addressPosition;
        
        public PartitionFactory() {
        }
        
        internal ushort ResolveBuilder {
            get {
                return this.generatorDisposed;
            }
            set {
                this.generatorDisposed = value;
            }
        }
        
        internal ushort LoadAddin {
            get {
                return this.lockID;
            }
            set {
                this.lockID = value;
            }
        }
        
        internal PluginResolver AttachDatabase {
            get {
                return this.addressList;
            }
            set {
                this.addressList = value;
            }
        }
        
        internal short QuoteDeployment {
            get {
                return this.handlerList;
            }
            set {
                this.handlerList = value;
            }
        }
        
        internal ushort DetachActivator {
            get {
                return this.dataCollection;
            }
            set {
                this.dataCollection = value;
            }
        }
        
        internal int[] DisableImage {
            get {
                return this.addressPosition;
            }
            set {
                this.addressPosition = value;
            }
        }
        
        /// <summary>
        /// The position on entry is the table start, and the sub-table offset is counted from it.
        /// The stream is left after the sub-table when there is one, and after the header
        /// otherwise.
        /// </summary>
        internal static PartitionFactory RegisterStore(System.IO.Stream rootPath) {
            long startPosition = rootPath.Position;
            PartitionFactory oRet = new PartitionFactory();
            oRet.generatorDisposed = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            oRet.lockID = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            // The fields that follow depend on the format. Format 1 stores a single signed value.
            // Format 2 stores a count followed by that many values.
            switch (oRet.generatorDisposed) {
                case 1:
                    oRet.handlerList = OtfTable.CheckView(rootPath, ref oRet.isValid);
                    break;
                case 2:
                    oRet.dataCollection = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
                    oRet.addressPosition = new int[oRet.dataCollection];
                    OtfTable.EnableForm(rootPath, oRet.addressPosition, ref oRet.isValid);
                    break;
                default:
                    // An unknown format still returns an object, and the offset field is still
                    // used below, but callers can tell the table apart by its validity flag.
                    oRet.isValid = false;
                    break;
            }
            // An offset of zero means no sub-table, so nothing is read and addressList stays null.
            if ((oRet.lockID > 0)) {
                long seekPosition = rootPath.Seek((startPosition 
                                + (oRet.lockID + 0)), System.IO.SeekOrigin.Begin);
                oRet.addressList = PluginResolver.RegisterStore(rootPath);
            }
            return oRet;
        }
        
        internal override bool ChangeServer(int rootPath) {
            return this.addressList.ChangeServer(rootPath);
        }
        
        /// <summary>
        /// Returns the input unchanged unless a rule applies. Example for format 1: handlerList =
        /// 3, and id 10 is found by the lookup, so the result is 13. For format 2, a lookup index
        /// of 2 with addressPosition {40, 41, 42} gives 42.
        /// </summary>
        internal override int ShowEditor(int rootPath) {
            int result = rootPath;
            switch (this.generatorDisposed) {
                case 1:
                    if (((this.addressList != null) 
                                && (this.addressList.SelectConnection(rootPath) >= 0))) {
                        result = (rootPath + this.handlerList);
                    }
                    break;
                case 2:
                    if ((this.addressList != null)) {
                        int coverageIndex = this.addressList.SelectConnection(rootPath);
                        // The lookup index can be past the array when the two tables disagree. In
                        // that case the id stays unchanged instead of the code throwing.
                        if (((coverageIndex >= 0) 
                                    && (coverageIndex < this.addressPosition.Length))) {
                            result = this.addressPosition[coverageIndex];
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Rewrites the caller's array in place and returns that same array. In an unchecked
        /// context the cast keeps the low 16 bits, so a format 1 result of 65536 becomes 0.
        /// </summary>
        internal override ushort[] ReplaceCondition(params ushort[] rootPath) {
            for (int index = 0; (index < rootPath.Length); index = (index + 1)) {
                rootPath[index] = ((ushort)(this.ShowEditor(rootPath[index])));
            }
            return rootPath;
        }
        
        public override string ToString() {
            return ResourceList.FindBuilder(131575);
        }
    }

    /// <summary>
    /// A point record made of a format number and two signed coordinates, possibly followed by
    /// extra format-specific fields.
    /// </summary>
    internal class SymbolEventArgs : OtfTable {

        private ushort timerToken;

        private short address;

        private short keywordsInitialized;

        private ushort firstAddress;

        public SymbolEventArgs() {
        }

        internal short AttachConfig {
            get {
                return this.address;
            }
        }

        internal short ResolveAddin {
            get {
                return this.keywordsInitialized;
            }
        }

        /// <summary>
        /// Reads the stream from its current position. Formats 2 and 3 consume extra trailing
        /// fields after the two coordinates, which keeps the stream aligned.
        /// </summary>
        internal static SymbolEventArgs RegisterStore(System.IO.Stream rootPath) {
            SymbolEventArgs oRet = new SymbolEventArgs();
            oRet.timerToken = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            oRet.address = OtfTable.CheckView(rootPath, ref oRet.isValid);
            oRet.keywordsInitialized = OtfTable.CheckView(rootPath, ref oRet.isValid);
            // Format 2 keeps one extra unsigned value.
            if ((oRet.timerToken == 2)) {
                oRet.firstAddress = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            }
            if ((oRet.timerToken == 3)) {
                ushort firstDeviceOffset = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
                ushort secondDeviceOffset = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            }
            return oRet;
        }

        /// <summary>
        /// Returns the stored coordinates as doubles for formats 1 to 3. Any other format throws
        /// NotSupportedException, so callers should only use records whose format was read as one
        /// of these.
        /// </summary>
        internal void RegisterMenu(OtfFont rootPath, out double captionCollection, out double addressHeader) {
            switch (this.timerToken) {
                case 1:
                    captionCollection = this.address;
                    addressHeader = this.keywordsInitialized;
                    break;
                case 2:
                    captionCollection = this.address;
                    addressHeader = this.keywordsInitialized;
                    break;
                case 3:
                    captionCollection = this.address;
                    addressHeader = this.keywordsInitialized;
                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Reads a table holding two lookup sub-tables, a record array, and a three-level grid of point
    /// records addressed by set, row and column.
    /// </summary>
    internal class DirectoryList : AssemblySettings {

        protected ushort generatorDisposed;

        /// <summary>
        /// Column count read from the header. It is the width of every row in every set.
        /// </summary>
        protected int queryEnabled;

        private PluginResolver firstMessage;

        private PluginResolver parentContainer;

        private SolutionSite[] urlDisposed;

        /// <summary>
        /// Grid indexed as [set][row][column]. An entry is null where its stored offset was zero.
        /// </summary>
        private SymbolEventArgs[][][] parentLock;

        public DirectoryList() {
        }

        internal ushort ResolveBuilder {
            get {
                return this.generatorDisposed;
            }
            set {
                this.generatorDisposed = value;
            }
        }

        internal int ClearToolbar {
            get {
                return this.queryEnabled;
            }
            set {
                this.queryEnabled = value;
            }
        }

        internal PluginResolver IncreaseLine {
            get {
                return this.firstMessage;
            }
        }

        internal PluginResolver RebuildWindow {
            get {
                return this.parentContainer;
            }
        }

        internal SolutionSite[] RegisterMenuItem {
            get {
                return this.urlDisposed;
            }
        }

        internal SymbolEventArgs[][][] BuildQueue {
            get {
                return this.parentLock;
            }
        }

        /// <summary>
        /// Header order is: format, two lookup offsets, column count, record offset, set offset.
        /// Each nonzero offset is a jump from the table start. Offsets that are zero leave the
        /// matching member null.
        /// </summary>
        internal static DirectoryList RegisterStore(System.IO.Stream rootPath) {
            long startPosition = rootPath.Position;
            DirectoryList oRet = new DirectoryList();
            oRet.generatorDisposed = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            ushort firstOffset = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            ushort secondOffset = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            oRet.queryEnabled = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            ushort recordsOffset = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            ushort setsOffset = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            // The seeks below are independent because each one is computed from startPosition, not
            // from where the previous read stopped.
            if ((firstOffset > 0)) {
                long firstSeek = rootPath.Seek((startPosition 
                                + (firstOffset + 0)), System.IO.SeekOrigin.Begin);
                oRet.firstMessage = PluginResolver.RegisterStore(rootPath);
            }
            if ((secondOffset > 0)) {
                long secondSeek = rootPath.Seek((startPosition 
                                + (secondOffset + 0)), System.IO.SeekOrigin.Begin);
                oRet.parentContainer = PluginResolver.RegisterStore(rootPath);
            }
            if ((recordsOffset > 0)) {
                long recordsSeek = rootPath.Seek((startPosition 
                                + (recordsOffset + 0)), System.IO.SeekOrigin.Begin);
                oRet.urlDisposed = MenuContext.RegisterStore(rootPath);
            }
            if ((setsOffset > 0)) {
                long setsSeek = rootPath.Seek((startPosition 
                                + (setsOffset + 0)), System.IO.SeekOrigin.Begin);
                // The set list is a count followed by that many offsets. Each offset is counted
                // from the start of the set list.
                ushort setCount = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
                ushort[] setOffsets = new ushort[setCount];
                OtfTable.EnableForm(rootPath, setOffsets, ref oRet.isValid);
                oRet.parentLock = new SymbolEventArgs[setCount][][];
                for (int setIndex = 0; (setIndex < setCount); setIndex = (setIndex + 1)) {
                    // Each set begins with a row count, followed by rowCount × column-count
                    // offsets laid out row by row.
                    long setSeek = rootPath.Seek((startPosition 
                                    + ((setsOffset + setOffsets[setIndex]) + 0)), System.IO.SeekOrigin.Begin);
                    ushort rowCount = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
                    // The product is taken as a long so that a large row count times column count
                    // cannot overflow an int. Example: 3 rows × 2 columns gives 6 offsets.
                    long rowOffsetCount = ((long)rowCount * oRet.queryEnabled);
                    // Six offsets need 12 bytes. If fewer bytes remain, the set is replaced by an
                    // empty row array and marked invalid, so no oversized array is allocated from
                    // corrupt counts.
                    if (!FitsInStream(rootPath, rowOffsetCount, 2)) {
                        oRet.isValid = false;
                        oRet.parentLock[setIndex] = new SymbolEventArgs[0][];
                        continue;
                    }
                    oRet.parentLock[setIndex] = new SymbolEventArgs[rowCount][];
                    ushort[] rowOffsets = new ushort[rowOffsetCount];
                    OtfTable.EnableForm(rootPath, rowOffsets, ref oRet.isValid);
                    for (int rowIndex = 0; (rowIndex < rowCount); rowIndex = (rowIndex + 1)) {
                        oRet.parentLock[setIndex][rowIndex] = new SymbolEventArgs[oRet.queryEnabled];
                        for (int columnIndex = 0; (columnIndex < oRet.queryEnabled); columnIndex = (columnIndex + 1)) {
                            // A zero entry means no point record for that cell, and the cell stays
                            // null.
                            if ((rowOffsets[((rowIndex * oRet.queryEnabled) 
                                        + columnIndex)] != 0)) {
                                // Record offsets are counted from the start of their own set.
                                // Example: set list at 100, set at +20, cell at +8 gives table
                                // start + 128.
                                long entrySeek = rootPath.Seek((startPosition 
                                                + ((setsOffset + (setOffsets[setIndex] + (rowOffsets[((rowIndex * oRet.queryEnabled) 
                                                    + (columnIndex + 0))] + 0))) + 0)), System.IO.SeekOrigin.Begin);
                                oRet.parentLock[setIndex][rowIndex][columnIndex] = SymbolEventArgs.RegisterStore(rootPath);
                            }
                        }
                    }
                }
            }
            return oRet;
        }

        /// <summary>
        /// Checks that count elements of elementSize bytes fit between the current position and the
        /// stream end. Negative counts, and a position past the end, both fail.
        /// </summary>
        private static bool FitsInStream(System.IO.Stream stream, long count, int elementSize) {
            long remaining = (stream.Length - stream.Position);
            return ((count >= 0) && (remaining >= 0) && ((count * elementSize) <= remaining));
        }

        /// <summary>
        /// Returns null instead of throwing when the set or row index is past its array, or when
        /// the column index is past its row.
        /// </summary>
        internal SymbolEventArgs SelectDeployment(int rootPath, int captionCollection, int addressHeader) {
            SymbolEventArgs oRet = null;
            if ((rootPath < this.parentLock.Length)) {
                if (((captionCollection < this.parentLock[rootPath].Length) 
                            && ((this.parentLock[rootPath][captionCollection] != null) 
                            && (addressHeader < this.parentLock[rootPath][captionCollection].Length)))) {
                    oRet = this.parentLock[rootPath][captionCollection][addressHeader];
                }
            }
            return oRet;
        }

        internal override bool ChangeServer(int rootPath) {
            return this.firstMessage.ChangeServer(rootPath);
        }

        public override string ToString() {
            return ResourceList.FindBuilder(131815);
        }
    }

    /// <summary>
    /// Base for two table formats. This base class only reads the format number and hands the
    /// stream to the matching reader.
    /// </summary>
    internal class ResourceOptions : AssemblySettings {

        protected ushort generatorDisposed;

        protected short rootAddress;

        protected short versionInstance;

        protected PluginResolver addressList;

        public ResourceOptions() {
        }

        internal ushort ResolveBuilder {
            get {
                return this.generatorDisposed;
            }
            set {
                this.generatorDisposed = value;
            }
        }

        /// <summary>
        /// Returns null when the format cannot be read or is neither 1 nor 2.
        /// </summary>
        internal static ResourceOptions RegisterStore(System.IO.Stream rootPath) {
            long startPosition = rootPath.Position;
            ResourceOptions oRet = null;
            bool valid = true;
            ushort format = OtfTable.ExtractProcess(rootPath, ref valid);
            if (valid) {
                // Steps back over the format value just read, so the chosen reader starts at the
                // table start and can read the format itself.
                long seekPosition = rootPath.Seek((0 - 2), System.IO.SeekOrigin.Current);
                switch (format) {
                    case 1:
                        oRet = MethodService.IncreaseXmlFile(rootPath);
                        break;
                    case 2:
                        oRet = ControlSite.ToggleImage(rootPath);
                        break;
                    default:
                        break;
                }
            }
            return oRet;
        }

        internal override bool ChangeServer(int rootPath) {
            return this.addressList.ChangeServer(rootPath);
        }

        /// <summary>
        /// Returns the position of the id in the lookup sub-table. Elsewhere in this file, negative
        /// results are treated as not found.
        /// </summary>
        internal int JoinCommand(int rootPath) {
            return this.addressList.SelectConnection(rootPath);
        }
    }

    /// <summary>
    /// A value record whose fields are present only when their bit is set in a flag mask. The bits
    /// are read from lowest to highest.
    /// </summary>
    internal class ConnectionAttribute : OtfTable {

        private short generatorDisposed;

        /// <summary>
        /// These single-bit masks match the bits tested in GenerateMenuItem, one bit per optional
        /// field.
        /// </summary>
        internal const short messageDisposed = 1;

        internal const short captionEnabled = 2;

        internal const short syncObjectAvailable = 4;

        internal const short parentReason = 8;

        internal const short pathLength = 16;

        internal const short outputInstance = 32;

        internal const short propStoreCache = 64;

        internal const short lastGenerator = 128;

        private short rootPropStore;

        private short urlCollection;

        private short nextMessage;

        private short previousValues;

        private ushort timerDisposed;

        private ushort wrapperLength;

        private ushort previousFilter;

        private ushort filterID;

        public ConnectionAttribute() {
        }

        internal short ResolveBuilder {
            get {
                return this.generatorDisposed;
            }
        }

        internal short ListReference {
            get {
                return this.rootPropStore;
            }
        }

        internal short CheckTeltanex {
            get {
                return this.urlCollection;
            }
        }

        internal short BuildAspect {
            get {
                return this.nextMessage;
            }
        }

        internal short DisconnectCondition {
            get {
                return this.previousValues;
            }
        }

        /// <summary>
        /// Fields appear in the stream in bit order and only for set bits, so the test order must
        /// not change. Example: mask 5 (1|4) reads two signed values into rootPropStore and
        /// nextMessage and leaves the rest zero.
        /// </summary>
        internal static ConnectionAttribute GenerateMenuItem(System.IO.Stream rootPath, short captionCollection) {
            ConnectionAttribute oRet = new ConnectionAttribute();
            oRet.generatorDisposed = captionCollection;
            if (((captionCollection & 1) == 1)) {
                oRet.rootPropStore = OtfTable.CheckView(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 2) == 2)) {
                oRet.urlCollection = OtfTable.CheckView(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 4) == 4)) {
                oRet.nextMessage = OtfTable.CheckView(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 8) == 8)) {
                oRet.previousValues = OtfTable.CheckView(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 16) == 16)) {
                // Bits 16 to 128 are read as unsigned values; bits 1 to 8 are read as signed
                // values.
                oRet.timerDisposed = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 32) == 32)) {
                oRet.wrapperLength = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 64) == 64)) {
                oRet.previousFilter = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            }
            if (((captionCollection & 128) == 128)) {
                oRet.filterID = OtfTable.ExtractProcess(rootPath, ref oRet.isValid);
            }
            return oRet;
        }
    }

    /// <summary>
    /// Holds a pair of objects. Its text form is taken from the first one, so ToString throws when
    /// Resolve has not been set.
    /// </summary>
    internal class ActivityService : OtfTable {

        private StreamFactory currentCaption;

        private VectorLoader dataToken;

        internal ActivityService() {
        }

        internal StreamFactory Resolve {
            get {
                return this.currentCaption;
            }
            set {
                this.currentCaption = value;
            }
        }

        internal VectorLoader ExitStub {
            get {
                return this.dataToken;
            }
            set {
                this.dataToken = value;
            }
        }

        public override string ToString() {
            return this.currentCaption.ToString();
        }
    }

    /// <summary>
    /// One terminal form field from an FDF file. It holds the fully qualified name, a single value
    /// or a value list, and six flag numbers.
    /// </summary>
    internal class ReferenceAttribute {

        private string rootPath;

        private string captionCollection;

        private string[] addressHeader;

        private MivaFen.Core.Cos.PdfCosArray addressInstance;

        /// <summary>
        /// long.MaxValue is also the default ShowBuilder passes when reading each flag key, so a
        /// missing key and an unset field look the same.
        /// </summary>
        private long lockHandle = long.MaxValue;

        private long nextWrapper = long.MaxValue;

        private long queryHandle = long.MaxValue;

        private long messageMap = long.MaxValue;

        private long lineInitialized = long.MaxValue;

        private long currentName = long.MaxValue;

        internal ReferenceAttribute() {
        }

        internal string ReplacePane {
            get {
                return this.rootPath;
            }
            set {
                this.rootPath = value;
            }
        }

        internal string ConnectDrive {
            get {
                return this.captionCollection;
            }
            set {
                this.captionCollection = value;
            }
        }

        internal string[] ShowBuilder {
            get {
                return this.addressHeader;
            }
            set {
                this.addressHeader = value;
            }
        }

        internal long EnableDirectory {
            get {
                return this.lockHandle;
            }
            set {
                this.lockHandle = value;
            }
        }

        internal long ViewOutline {
            get {
                return this.nextWrapper;
            }
            set {
                this.nextWrapper = value;
            }
        }

        internal long DeleteActivator {
            get {
                return this.queryHandle;
            }
            set {
                this.queryHandle = value;
            }
        }

        internal long ReduceReference {
            get {
                return this.messageMap;
            }
            set {
                this.messageMap = value;
            }
        }

        internal long PrintFile {
            get {
                return this.lineInitialized;
            }
            set {
                this.lineInitialized = value;
            }
        }

        internal long UpdateNetwork {
            get {
                return this.currentName;
            }
            set {
                this.currentName = value;
            }
        }

        internal MivaFen.Core.Cos.PdfCosArray InsertTeltanex {
            get {
                return this.addressInstance;
            }
            set {
                this.addressInstance = value;
            }
        }
    }

    /// <summary>
    /// Loads an FDF document from a file or stream. It collects the flattened form fields into a
    /// ToolboxSite, builds annotation objects, and keeps one extra string from the root dictionary.
    /// </summary>
    internal class ControlStream {

        private string rootPath;

        private ToolboxSite captionCollection;

        private System.Collections.Generic.List<MivaFen.Annotations.PdfAnnotation> addressHeader;

        private string lockHandle;

        /// <summary>
        /// Starts with an empty name and empty collections so that reading can append to them
        /// directly.
        /// </summary>
        protected ControlStream() {
            this.rootPath = "";
            this.captionCollection = new ToolboxSite();
            this.addressHeader = new System.Collections.Generic.List<MivaFen.Annotations.PdfAnnotation>();
        }

        internal string DisposeDomain {
            get {
                return this.rootPath;
            }
            set {
                this.rootPath = value;
            }
        }

        internal ToolboxSite CheckTemplate {
            get {
                return this.captionCollection;
            }
        }

        internal System.Collections.Generic.List<MivaFen.Annotations.PdfAnnotation> CloneView {
            get {
                return this.addressHeader;
            }
        }

        internal string NavigateImage {
            get {
                return this.lockHandle;
            }
        }

        /// <summary>
        /// Opens the file read-only and still lets other readers open it. If parsing throws, the
        /// stream is disposed here before the exception is passed on. On success, it is disposed
        /// during parsing because the name is not empty.
        /// </summary>
        public static ControlStream SearchBitmap(string rootPath) {
            System.IO.FileStream fs = new System.IO.FileStream(rootPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            ControlStream ret;
            try {
                ret = AllocateProject(rootPath, fs);
            }
            catch {
                fs.Dispose();
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Passing an empty name leaves the caller's stream open after parsing, so the caller keeps
        /// ownership of it.
        /// </summary>
        internal static ControlStream AllocateProject(System.IO.Stream rootPath) {
            return AllocateProject("", rootPath);
        }

        /// <summary>
        /// The name is stored before parsing, because ConnectDrive uses it to decide whether to
        /// dispose the stream.
        /// </summary>
        internal static ControlStream AllocateProject(string rootPath, System.IO.Stream captionCollection) {
            ControlStream oRet = new ControlStream();
            oRet.DisposeDomain = rootPath;
            try {
                oRet.ConnectDrive(captionCollection);
            }
            catch {
                throw;
            }
            finally {
                if ((rootPath != null)) {
                    oRet.ReplacePane();
                }
            }
            return oRet;
        }

        internal void ReplacePane() {
        }

        /// <summary>
        /// Reading starts at the current stream position and goes through the reader's four
        /// preparation steps in this fixed order. Only then is the FDF root dictionary taken from
        /// the reader.
        /// </summary>
        private void ConnectDrive(System.IO.Stream rootPath) {
            long startPosition = rootPath.Position;
            ComponentAttribute reader = new ComponentAttribute(rootPath);
            reader.CloseToolbox(startPosition);
            reader.UpdateDirectory();
            reader.GenerateNetwork();
            reader.ExtractOptions();
            // If the root dictionary is missing or has a different type, nothing is collected, and
            // the form keeps its empty lists and null extra string.
            MivaFen.Core.Cos.PdfCosDictionary root = (reader
                        .CloneProject[MivaFen.Core.PdfNames.FDF] as MivaFen.Core.Cos.PdfCosDictionary);
            if ((root != null)) {
                MivaFen.Core.Cos.PdfCosArray fields = (root[MivaFen.Core.PdfNames.Fields] as MivaFen.Core.Cos.PdfCosArray);
                if ((fields != null)) {
                    this.ShowBuilder(fields, "", this.captionCollection);
                }
                MivaFen.Core.Cos.PdfCosArray annotations = (root[MivaFen.Core.PdfNames.Annots] as MivaFen.Core.Cos.PdfCosArray);
                if ((annotations != null)) {
                    // Entries that are not dictionaries are skipped, so the annotation list can be
                    // shorter than the source array.
                    for (int index = 0; (index < annotations.Length); index = (index + 1)) {
                        MivaFen.Core.Cos.PdfCosDictionary dictionary = (annotations[index] as MivaFen.Core.Cos.PdfCosDictionary);
                        if ((dictionary != null)) {
                            MivaFen.Annotations.PdfAnnotation annotation = MivaFen.Annotations.PdfAnnotation.QuoteAspect(dictionary);
                            this.addressHeader.Add(annotation);
                        }
                    }
                }
                // An empty string is stored when the key is absent.
                this.lockHandle = root.FormatFunction(ResourceList.FindBuilder(463), "");
            }
            // Only streams opened from a named file are disposed here. Streams passed in with an
            // empty name stay with the caller.
            if ((this.rootPath != "")) {
                rootPath.Dispose();
            }
        }

        /// <summary>
        /// Walks the field tree depth-first. Each node's partial name is joined onto its parent's
        /// full name, and one record is added per node that has no children, so the output is flat.
        /// </summary>
        internal void ShowBuilder(MivaFen.Core.Cos.PdfCosArray rootPath, string captionCollection, ToolboxSite addressHeader) {
            for (int lockHandle = 0; (lockHandle < rootPath.Length); lockHandle = (lockHandle + 1)) {
                MivaFen.Core.Cos.PdfCosDictionary nextWrapper = (rootPath[lockHandle] as MivaFen.Core.Cos.PdfCosDictionary);
                string queryHandle = nextWrapper.FormatFunction(ResourceList.FindBuilder(24086), "");
                // Top-level fields get no separator. Example: parent "a" and child "b" give "a",
                // then the separator, then "b".
                if ((captionCollection != "")) {
                    queryHandle = (captionCollection + (ResourceList.FindBuilder(24475) + queryHandle));
                }
                MivaFen.Core.Cos.PdfCosArray messageMap = (nextWrapper[MivaFen.Core.PdfNames.Kids] as MivaFen.Core.Cos.PdfCosArray);
                // A node whose Kids array is missing or empty counts as a terminal field.
                if (((messageMap != null) 
                            && (messageMap.Length != 0))) {
                    this.ShowBuilder(messageMap, queryHandle, addressHeader);
                }
                else {
                    ReferenceAttribute lineInitialized = new ReferenceAttribute();
                    lineInitialized.ReplacePane = queryHandle;
                    // An array value becomes a list of strings, with each element converted by its
                    // ToString. Otherwise the value is read as a single string that defaults to
                    // empty.
                    MivaFen.Core.Cos.PdfCosArray currentName = (nextWrapper[MivaFen.Core.PdfNames.V] as MivaFen.Core.Cos.PdfCosArray);
                    if ((currentName != null)) {
                        lineInitialized.ShowBuilder = new string[currentName.Length];
                        for (int valueIndex = 0; (valueIndex < currentName.Length); valueIndex = (valueIndex + 1)) {
                            lineInitialized.ShowBuilder[valueIndex] = currentName[valueIndex].ToString();
                        }
                    }
                    else {
                        lineInitialized.ConnectDrive = nextWrapper.GetKeyValueAsString(MivaFen.Core.PdfNames.V, "");
                    }
                    // Each of the six flag keys is read with long.MaxValue as the default, which
                    // marks it as absent in the record.
                    lineInitialized.EnableDirectory = nextWrapper.QuoteTemplate(MivaFen.Core.PdfNames.Ff, long.MaxValue);
                    lineInitialized.ViewOutline = nextWrapper.QuoteTemplate(MivaFen.Core.PdfNames.SetFf, long.MaxValue);
                    lineInitialized.DeleteActivator = nextWrapper.QuoteTemplate(MivaFen.Core.PdfNames.ClrFf, long.MaxValue);
                    lineInitialized.ReduceReference = nextWrapper.QuoteTemplate(MivaFen.Core.PdfNames.F, long.MaxValue);
                    lineInitialized.PrintFile = nextWrapper.QuoteTemplate(MivaFen.Core.PdfNames.SetF, long.MaxValue);
                    lineInitialized.UpdateNetwork = nextWrapper.QuoteTemplate(MivaFen.Core.PdfNames.ClrF, long.MaxValue);
                    addressHeader.Add(lineInitialized);
                }
            }
        }
    }
}
