/*
 * Parses OpenType-style glyph-positioning structures from a font stream into object trees, then
 * answers lookups against them. Each static CheckDialog records the stream's current position as
 * its base, reads fixed fields in order, then seeks to base-plus-offset to parse each child, so
 * the caller must place the stream at the structure's start first. Every read passes a validity
 * flag by reference, and that flag is what callers inspect afterwards. ReferenceEditor picks one
 * of the subtable parsers by a type number from 1 to 9; type 9 goes through AddinOptions, which
 * reads an inner type and a 32-bit offset before dispatching again.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds a list of tagged entries. Each entry pairs an integer tag with a GroupScope parsed at
    /// an offset from the list's start.
    /// </summary>
    internal class AspectScope : OtfTable
    {
        /// <summary>
        /// One entry per record read by CheckDialog, kept in file order. It is null until
        /// CheckDialog or the setter assigns it.
        /// </summary>
        private TextFileResolver[] nodeHandle;

        internal AspectScope()
        {
        }

        internal TextFileResolver[] UncheckForm
        {
            get
            {
                return nodeHandle;
            }
            set
            {
                nodeHandle = value;
            }
        }

        /// <summary>
        /// Expects the stream to sit at the list start. The list is a count, then count pairs of
        /// (32-bit tag, 16-bit offset), with each offset measured from that start. For example, a
        /// count of 2 with offsets 14 and 40 parses GroupScope children at start+14 and start+40.
        /// The stream is left wherever the last child parse stopped.
        /// </summary>
        internal static AspectScope CheckDialog(Stream lastFont, int lastPath, PdfTrueTypeFontFeatures wrapperCount)
        {
            long startPos = lastFont.Position;
            AspectScope tableGPOS = new AspectScope();

            // A positive lastPath is taken as the declared byte length, and validity records
            // whether start plus that length fits in the stream. Zero or a negative value skips
            // this check.
            if (lastPath > 0)
            {
                tableGPOS.IsValid = startPos + lastPath <= lastFont.Length;
            }

            // The count is read before any records, and it sizes both arrays that follow.
            int scriptListOffset = DetachMethod(lastFont, ref tableGPOS.isValid);

            int[] scriptTag = new int[scriptListOffset];
            int[] scripttable = new int[scriptListOffset];

            // All tag/offset pairs are read in one pass first. The second loop seeks away from
            // this sequential header, so the header has to be fully read before it.
            for (int i = 0; i < scriptListOffset; i++)
            {
                scriptTag[i] = (int)EnableFile(lastFont, ref tableGPOS.isValid);
                scripttable[i] = DetachMethod(lastFont, ref tableGPOS.isValid);
            }

            tableGPOS.nodeHandle = new TextFileResolver[scriptListOffset];

            for (int i = 0; i < scriptListOffset; i++)
            {
                // Offsets are relative to the list start captured on entry, not to the current
                // position.
                lastFont.Seek(startPos + scripttable[i], SeekOrigin.Begin);

                tableGPOS.nodeHandle[i] = new TextFileResolver();
                tableGPOS.nodeHandle[i].FreeAspect = (EditorLayout)scriptTag[i];
                // The 0 passed here means no declared length, so GroupScope skips its own length
                // check.
                tableGPOS.nodeHandle[i].ProcessEmulator = GroupScope.CheckDialog(lastFont, 0);
            }

            return tableGPOS;
        }
    }

    /// <summary>
    /// One tagged entry of the AspectScope list. The tag is stored as an EditorLayout and the child
    /// as a GroupScope.
    /// </summary>
    internal class TextFileResolver : OtfTable
    {
        private EditorLayout handlerCache;

        private GroupScope valuesMap;

        internal TextFileResolver()
        {
        }

        internal EditorLayout FreeAspect
        {
            get
            {
                return handlerCache;
            }
            set
            {
                handlerCache = value;
            }
        }

        internal GroupScope ProcessEmulator
        {
            get
            {
                return valuesMap;
            }
            set
            {
                valuesMap = value;
            }
        }

        /// <summary>
        /// Uses the tag's enum text. An unnamed tag value prints as its number.
        /// </summary>
        public override string ToString()
        {
            return handlerCache.ToString();
        }
    }

    /// <summary>
    /// Holds a flat array of 16-bit values read as a count followed by that many ushorts.
    /// </summary>
    internal class StubSerializer : OtfTable
    {
        private ushort[] childColor;

        internal StubSerializer()
        {
        }

        internal ushort[] AllocateNode
        {
            get
            {
                return childColor;
            }
            set
            {
                childColor = value;
            }
        }

        internal static StubSerializer CheckDialog(Stream lastFont)
        {
            StubSerializer allFeatures = new StubSerializer();

            // A zero count leaves AllocateNode null rather than an empty array, so callers must
            // check for null.
            ushort langSysCount = DetachMethod(lastFont, ref allFeatures.isValid);

            if (langSysCount > 0)
            {
                allFeatures.childColor = new ushort[langSysCount];
                // Fills the whole array in a single call. The stream moves forward by count × 2
                // bytes.
                ReduceImage(lastFont, allFeatures.childColor, ref allFeatures.isValid);
            }

            return allFeatures;
        }
    }

    /// <summary>
    /// Holds a two-coordinate record whose layout depends on a leading format number. Formats 2 and
    /// 3 read extra fields after the two signed values.
    /// </summary>
    internal class DirectoryStream : OtfTable
    {
        /// <summary>
        /// The format number read first. It decides how many more bytes CheckDialog consumes and
        /// whether QuoteAssembly accepts the record.
        /// </summary>
        private ushort filterSet;
        private short firstCancel;
        private short colorPosition;
        private ushort reasonHandle;

        public DirectoryStream()
        {
        }

        internal short TestDomain
        {
            get
            {
                return firstCancel;
            }
        }

        internal short DisableXmlFile
        {
            get
            {
                return colorPosition;
            }
        }

        /// <summary>
        /// Reads the format and two signed 16-bit values. Format 2 adds one ushort kept in
        /// reasonHandle. Format 3 reads two more ushorts that are not stored, so the stream still
        /// ends past them. Any other format reads only the first three fields.
        /// </summary>
        internal static DirectoryStream CheckDialog(Stream lastFont)
        {
            DirectoryStream langSysTable = new DirectoryStream();

            langSysTable.filterSet = DetachMethod(lastFont, ref langSysTable.isValid);
            langSysTable.firstCancel = AllocateMethod(lastFont, ref langSysTable.isValid);
            langSysTable.colorPosition = AllocateMethod(lastFont, ref langSysTable.isValid);

            if (langSysTable.filterSet == 2)
            {
                langSysTable.reasonHandle = DetachMethod(lastFont, ref langSysTable.isValid);
            }

            if (langSysTable.filterSet == 3)
            {
                ushort xAdvanceDevice = DetachMethod(lastFont, ref langSysTable.isValid);
                ushort yAdvanceDevice = DetachMethod(lastFont, ref langSysTable.isValid);
            }

            return langSysTable;
        }

        /// <summary>
        /// Outputs the two signed values as doubles for formats 1, 2 and 3. Any other format,
        /// including a record built by the constructor whose format is still 0, throws
        /// NotSupportedException. The font argument is not read.
        /// </summary>
        internal void QuoteAssembly(OtfFont lastFont, out double lastPath, out double wrapperCount)
        {
            switch (filterSet)
            {
                case 1:

                    lastPath = firstCancel;
                    wrapperCount = colorPosition;

                    break;
                case 2:

                    lastPath = firstCancel;
                    wrapperCount = colorPosition;

                    break;
                case 3:

                    lastPath = firstCancel;
                    wrapperCount = colorPosition;

                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Holds one selector structure plus 2 × n child records located by offsets from the
    /// structure's start.
    /// </summary>
    internal class PageContext : GroupDesigner
    {
        protected ushort rootVariable;
        protected ContextToken queryPosition;
        /// <summary>
        /// Entries stay null where the stored offset was 0, so index positions still match the file
        /// order.
        /// </summary>
        protected DirectoryStream[] addressDisposed;

        public PageContext()
        {
        }

        internal ushort SearchSymbol
        {
            get
            {
                return rootVariable;
            }
            set
            {
                rootVariable = value;
            }
        }

        internal ContextToken CheckAssistant
        {
            get
            {
                return queryPosition;
            }
        }

        internal DirectoryStream[] CloneIcon
        {
            get
            {
                return addressDisposed;
            }
        }

        /// <summary>
        /// Reads a ushort into SearchSymbol, then a ushort offset for the selector, then n. It then
        /// reads 2 × n ushort offsets. For example, n = 3 gives six offsets, and each nonzero one
        /// is parsed as a DirectoryStream at start plus that offset.
        /// </summary>
        internal static PageContext CheckDialog(Stream lastFont)
        {
            long startPos = lastFont.Position;

            PageContext lookupTable = new PageContext();

            lookupTable.rootVariable = DetachMethod(lastFont, ref lookupTable.isValid);
            ushort lookupStoreOffset = DetachMethod(lastFont, ref lookupTable.isValid);
            ushort lookUpVariable = DetachMethod(lastFont, ref lookupTable.isValid);
            // The array has two slots per counted item, matching the number of offsets read next.
            lookupTable.addressDisposed = new DirectoryStream[lookUpVariable * 2];

            ushort[] lookupTableOffsets = new ushort[lookUpVariable * 2];
            ReduceImage(lastFont, lookupTableOffsets, ref lookupTable.isValid);

            // A zero selector offset leaves CheckAssistant null.
            if (lookupStoreOffset > 0)
            {
                long newPos = lastFont.Seek(startPos + lookupStoreOffset, SeekOrigin.Begin);

                lookupTable.queryPosition = ContextToken.CheckDialog(lastFont);
            }

            for (int l = 0; l < lookupTableOffsets.Length; l++)
            {
                if (lookupTableOffsets[l] != 0)
                {
                    long newPos = lastFont.Seek(startPos + lookupTableOffsets[l], SeekOrigin.Begin);
                    lookupTable.addressDisposed[l] = DirectoryStream.CheckDialog(lastFont);
                }
            }

            return lookupTable;
        }

        /// <summary>
        /// Delegates entirely to the selector parsed at lookupStoreOffset.
        /// </summary>
        internal override bool EnableTreeNode(int lastFont)
        {
            return queryPosition.EnableTreeNode(lastFont);
        }

        public override string ToString()
        {
            return ActivatorEditor.ConnectActivity(163504);
        }
    }

    /// <summary>
    /// Handles type 9 entries. It reads a wrapper header that names the real subtable type and a
    /// 32-bit offset to it, then parses that subtable.
    /// </summary>
    internal class AddinOptions : GroupDesigner
    {
        public AddinOptions()
        {
        }

        /// <summary>
        /// Reads an unused ushort, the inner type (returned through wrapperCount), and a uint
        /// offset. It seeks to the wrapper start plus that offset and dispatches on the inner type.
        /// Types outside 1–8 return null, and so does a nested 9. The lastPath argument is not
        /// used.
        /// </summary>
        internal static GroupDesigner CheckDialog(Stream lastFont, ServerHelper lastPath, out ushort wrapperCount)
        {
            long @base = lastFont.Position;

            bool isValid = true;
            // This value is read only to advance past it. The inner type follows directly after
            // it.
            DetachMethod(lastFont, ref isValid);
            wrapperCount = DetachMethod(lastFont, ref isValid);
            uint beginingOffset = EnableFile(lastFont, ref isValid);

            // The offset is 32-bit, so the target can lie farther away than the 16-bit offsets
            // used elsewhere allow.
            long newPos = lastFont.Seek(@base + beginingOffset, SeekOrigin.Begin);

            switch (wrapperCount)
            {
                case 1:
                    return PageDictionary.CheckDialog(lastFont);

                case 2:
                    return ActionContext.CheckDialog(lastFont);

                case 3:
                    return PageContext.CheckDialog(lastFont);

                case 4:
                    return ProcessResolver.CheckDialog(lastFont);

                case 5:
                    return ServerDesigner.CheckDialog(lastFont);

                case 6:
                    return DockingPaneProvider.CheckDialog(lastFont);

                case 7:
                    return FunctionQueue.CheckDialog(lastFont, null);

                case 8:
                    return TemplateManager.CheckDialog(lastFont, null);

                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return ActivatorEditor.ConnectActivity(163577);
        }
    }

    /// <summary>
    /// Holds one typed list of subtables. Every subtable is parsed with the same parser, chosen by
    /// nodeEnabled.
    /// </summary>
    internal class ReferenceEditor : MenuContext
    {
        private GroupDesigner[] parentUserData;

        internal ReferenceEditor()
        {
        }

        internal GroupDesigner[] OpenPartition
        {
            get
            {
                return parentUserData;
            }
        }

        /// <summary>
        /// Calls ViewStore first, then relies on nodeEnabled and categoryCount being filled by it.
        /// Each categoryCount entry is an offset from the list's start position. For each entry it
        /// seeks there and parses by type. An unrecognized type leaves that slot null.
        /// </summary>
        internal static ReferenceEditor CheckDialog(Stream lastFont, int lastPath, ServerHelper wrapperCount)
        {
            long @base = lastFont.Position;

            ReferenceEditor lookupList = new ReferenceEditor();

            // A positive lastPath is the declared byte length, and it is checked against the
            // stream length the same way AspectScope does.
            if (lastPath > 0)
            {
                lookupList.IsValid = @base + lastPath <= lastFont.Length;
            }

            ViewStore(lookupList, lastFont);

            // Filled only by the type 9 branch, through AddinOptions' out parameter.
            ushort lookupType = 0;

            lookupList.parentUserData = new GroupDesigner[lookupList.categoryCount.Length];

            for (int i = 0; i < lookupList.categoryCount.Length; i++)
            {
                long newPos = lastFont.Seek(@base + lookupList.categoryCount[i], SeekOrigin.Begin);

                switch (lookupList.nodeEnabled)
                {
                    case 1:

                        lookupList.parentUserData[i] = PageDictionary.CheckDialog(lastFont);
                        break;

                    case 2:
                        lookupList.parentUserData[i] = ActionContext.CheckDialog(lastFont);
                        break;

                    case 3:
                        lookupList.parentUserData[i] = PageContext.CheckDialog(lastFont);
                        break;

                    case 4:
                        lookupList.parentUserData[i] = ProcessResolver.CheckDialog(lastFont);
                        break;

                    case 5:
                        lookupList.parentUserData[i] = ServerDesigner.CheckDialog(lastFont);
                        break;

                    case 6:
                        lookupList.parentUserData[i] = DockingPaneProvider.CheckDialog(lastFont);
                        break;

                    case 7:
                        lookupList.parentUserData[i] = FunctionQueue.CheckDialog(lastFont, null);

                        break;
                    case 8:
                        lookupList.parentUserData[i] = TemplateManager.CheckDialog(lastFont, null);
                        break;

                    case 9:
                        lookupList.parentUserData[i] = AddinOptions.CheckDialog(lastFont, wrapperCount, out lookupType);
                        break;
                }

                if (lookupList.parentUserData[i] != null)
                {
                    // Records the effective subtable type on each result. For a type 9 entry whose
                    // inner type is 4, OpenDatabase becomes 4, not 9. Null results from unknown
                    // types are skipped.
                    lookupList.parentUserData[i].OpenDatabase = lookupList.nodeEnabled == 9 ? lookupType : lookupList.nodeEnabled;
                }
            }

            return lookupList;
        }

        /// <summary>
        /// Always reports false for this list type.
        /// </summary>
        internal override bool ToggleMemory()
        {
            return false;
        }

        /// <summary>
        /// Asks each non-null subtable in order and stops at the first true answer. It returns
        /// false when all answer false or the array is empty. A null array would throw, so
        /// CheckDialog must have run first.
        /// </summary>
        internal override bool EnableTreeNode(int lastFont)
        {
            bool retVal = false;

            for (int i = 0; i < parentUserData.Length; i++)
            {
                if (parentUserData[i] == null)
                {
                    continue;
                }

                retVal = parentUserData[i].EnableTreeNode(lastFont);

                if (retVal == true)
                {
                    break;
                }
            }

            return retVal;
        }

        public override string ToString()
        {
            return ActivatorEditor.ConnectActivity(163634);
        }
    }

    /// <summary>
    /// Names the type numbers 1 through 9. These are the same values the dispatch switches in
    /// ReferenceEditor and AddinOptions branch on.
    /// </summary>
    internal class ComponentProvider
    {
        internal const ushort CheckDocument = 1;

        internal const ushort OpenTab = 2;

        internal const ushort LoadImage = 3;

        internal const ushort PositionBy = 4;

        internal const ushort ObtainObject = 5;

        internal const ushort DirectoryWindow = 6;

        internal const ushort FixSearch = 7;

        internal const ushort PageContent = 8;

        internal const ushort SaveNode = 9;
    }

    /// <summary>
    /// Reads a counted array of RegistryAttribute records. Each record's child offset is measured
    /// from the start of the array, including its count field.
    /// </summary>
    internal class ActionEditor : OtfTable
    {
        public ActionEditor()
        {
        }

        /// <summary>
        /// Captures the position of the count as the shared base for every record. A count of 0
        /// returns an empty array, not null. The local validity flag is not reported back.
        /// </summary>
        internal static RegistryAttribute[] CheckDialog(Stream lastFont)
        {
            RegistryAttribute[] lookupTables = null;

            bool isValid = true;

            // Narrowed to uint because RegistryAttribute takes its base as a uint.
            uint startPos = (uint)lastFont.Position;

            ushort lookupCount = DetachMethod(lastFont, ref isValid);

            lookupTables = new RegistryAttribute[lookupCount];

            for (ushort l = 0; l < lookupCount; l++)
            {
                lookupTables[l] = RegistryAttribute.CheckDialog(lastFont, startPos);
            }

            return lookupTables;
        }
    }

    /// <summary>
    /// Holds one 4-byte record: a ushort value plus an optional child record reached through an
    /// offset.
    /// </summary>
    internal class RegistryAttribute : OtfTable
    {
        private int querySet;
        private DirectoryStream syncObjectPosition;

        public RegistryAttribute()
        {
        }
        
        internal int BuildStore
        {
            get
            {
                return querySet;
            }
        }

        internal DirectoryStream RebuildBookmark
        {
            get
            {
                return syncObjectPosition;
            }
        }

        /// <summary>
        /// Reads the value and a 16-bit offset. A nonzero offset is resolved against lastPath, the
        /// base passed in by the caller, not against this record's own position.
        /// </summary>
        internal static RegistryAttribute CheckDialog(Stream lastFont, uint lastPath)
        {
            RegistryAttribute lt = new RegistryAttribute();

            lt.querySet = DetachMethod(lastFont, ref lt.isValid);

            ushort subTableOffset = DetachMethod(lastFont, ref lt.isValid);

            if (subTableOffset != 0)
            {
                // The position after this record is saved because the caller reads the records one
                // after another in a loop.
                long origionalPos = lastFont.Position;

                long newPos = lastFont.Seek(lastPath + subTableOffset, SeekOrigin.Begin);

                lt.syncObjectPosition = DirectoryStream.CheckDialog(lastFont);

                // Restores the position so the next record in ActionEditor's loop is read from
                // directly after this one. Without this, the loop would continue from wherever the
                // child parse ended.
                lastFont.Position = origionalPos;
            }

            return lt;
        }
    }

    /// <summary>
    /// Holds two selector structures, an array of per-item records, and a two-dimensional table of
    /// records indexed by mark and class.
    /// </summary>
    internal class ProcessResolver : GroupDesigner
    {
        protected ushort rootVariable;

        private ContextToken addressSet;
        private ContextToken previousWrapper;
        /// <summary>
        /// The number of columns per row in urlEnabled, read from the header.
        /// </summary>
        private int previousTimer;
        private RegistryAttribute[] queryID;
        /// <summary>
        /// Rows are per counted mark and columns per class. A slot stays null where the stored
        /// offset was 0.
        /// </summary>
        private DirectoryStream[][] urlEnabled;

        public ProcessResolver()
        {
        }

        internal ushort SearchSymbol
        {
            get
            {
                return rootVariable;
            }
            set
            {
                rootVariable = value;
            }
        }

        internal ContextToken SortReference
        {
            get
            {
                return addressSet;
            }
        }

        internal ContextToken CloneActivity
        {
            get
            {
                return previousWrapper;
            }
        }

        internal int EditMethod
        {
            get
            {
                return previousTimer;
            }
        }

        internal RegistryAttribute[] SearchDialog
        {
            get
            {
                return queryID;
            }
        }

        internal DirectoryStream[][] EditPage
        {
            get
            {
                return urlEnabled;
            }
        }

        /// <summary>
        /// Reads six ushorts: SearchSymbol, two selector offsets, the column count, and two array
        /// offsets. Each nonzero offset is parsed from the table start. Zero leaves the matching
        /// field null.
        /// </summary>
        internal static ProcessResolver CheckDialog(Stream lastFont)
        {
            long startingPos = lastFont.Position;

            ProcessResolver baseGPOS = new ProcessResolver();

            baseGPOS.rootVariable = DetachMethod(lastFont, ref baseGPOS.isValid);
            ushort baseCoverageOffset = DetachMethod(lastFont, ref baseGPOS.isValid);
            ushort markCoverageOffset = DetachMethod(lastFont, ref baseGPOS.isValid);
            baseGPOS.previousTimer = DetachMethod(lastFont, ref baseGPOS.isValid);
            ushort baseArrayOffset = DetachMethod(lastFont, ref baseGPOS.isValid);
            ushort markArrayOffset = DetachMethod(lastFont, ref baseGPOS.isValid);

            if (baseCoverageOffset > 0)
            {
                long newPos = lastFont.Seek(startingPos + baseCoverageOffset, SeekOrigin.Begin);

                baseGPOS.addressSet = ContextToken.CheckDialog(lastFont);
            }

            if (markCoverageOffset > 0)
            {
                long newPos = lastFont.Seek(startingPos + markCoverageOffset, SeekOrigin.Begin);

                baseGPOS.previousWrapper = ContextToken.CheckDialog(lastFont);
            }

            if (baseArrayOffset > 0)
            {
                long newPos = lastFont.Seek(startingPos + baseArrayOffset, SeekOrigin.Begin);

                // ActionEditor treats this position as the base for each record's child offset.
                baseGPOS.queryID = ActionEditor.CheckDialog(lastFont);
            }

            if (markArrayOffset > 0)
            {
                lastFont.Seek(startingPos + markArrayOffset, SeekOrigin.Begin);

                ushort markCount = DetachMethod(lastFont, ref baseGPOS.isValid);
                // Computed in long so that a large count times a large column count does not
                // overflow int.
                long markEntries = (long)markCount * baseGPOS.previousTimer;

                // Each entry is 2 bytes. For example, markCount 10 with 3 columns needs 60 bytes.
                // If fewer bytes remain, parsing stops with validity cleared and urlEnabled left
                // null.
                if (markEntries * 2 > lastFont.Length - lastFont.Position)
                {
                    baseGPOS.isValid = false;
                    return baseGPOS;
                }

                ushort[] markArrayOffsets = new ushort[markEntries];
                ReduceImage(lastFont, markArrayOffsets, ref baseGPOS.isValid);

                baseGPOS.urlEnabled = new DirectoryStream[markCount][];

                for (int m = 0; m < markCount; m++)
                {
                    baseGPOS.urlEnabled[m] = new DirectoryStream[baseGPOS.previousTimer];

                    for (int c = 0; c < baseGPOS.previousTimer; c++)
                    {
                        // Flat index row × columns + column. For example, row 2, column 1 with 3
                        // columns reads entry 7.
                        if (markArrayOffsets[m * baseGPOS.previousTimer + c] != 0)
                        {
                            // These offsets are relative to the start of the mark array, not to
                            // the start of the table.
                            lastFont.Seek(startingPos + markArrayOffset + markArrayOffsets[m * baseGPOS.previousTimer + c], SeekOrigin.Begin);

                            baseGPOS.urlEnabled[m][c] = DirectoryStream.CheckDialog(lastFont);
                        }
                    }
                }
            }

            return baseGPOS;
        }

        /// <summary>
        /// Returns the record at row lastFont and column lastPath. It returns null when either
        /// index is past the end, when the row is null, or when the slot was stored as zero. It
        /// expects CheckDialog to have filled urlEnabled.
        /// </summary>
        internal DirectoryStream ExtractIcon(int lastFont, int lastPath)
        {
            DirectoryStream anchorPoint = null;

            if (lastFont < urlEnabled.Length)
            {
                if ((urlEnabled[lastFont] != null) && (lastPath < urlEnabled[lastFont].Length))
                {
                    anchorPoint = urlEnabled[lastFont][lastPath];
                }
            }

            return anchorPoint;
        }

        /// <summary>
        /// Delegates to the first selector, which is read from baseCoverageOffset.
        /// </summary>
        internal override bool EnableTreeNode(int lastFont)
        {
            return addressSet.EnableTreeNode(lastFont);
        }

        public override string ToString()
        {
            return ActivatorEditor.ConnectActivity(163673);
        }
    }

    /// <summary>
    /// Holds two selectors, a per-item record array, and a three-level table of records. The levels
    /// are reached through a chain of nested offsets.
    /// </summary>
    internal class ServerDesigner : GroupDesigner
    {
        protected ushort rootVariable;
        protected int previousTimer;
        
        private ContextToken addressSet;
        private ContextToken timerEnabled;
        private RegistryAttribute[] queryID;
        /// <summary>
        /// Indexed by first item, then row, then column. Rows are left filled with nulls when their
        /// data would run past the stream's end.
        /// </summary>
        private DirectoryStream[][][] rootQuery;

        public ServerDesigner()
        {
        }

        internal ushort SearchSymbol
        {
            get
            {
                return rootVariable;
            }
            set
            {
                rootVariable = value;
            }
        }

        internal int EditMethod
        {
            get
            {
                return previousTimer;
            }
            set
            {
                previousTimer = value;
            }
        }

        internal ContextToken SortReference
        {
            get
            {
                return addressSet;
            }
        }

        internal ContextToken DeleteReference
        {
            get
            {
                return timerEnabled;
            }
        }

        internal RegistryAttribute[] SearchDialog
        {
            get
            {
                return queryID;
            }
        }

        internal DirectoryStream[][][] ListAction
        {
            get
            {
                return rootQuery;
            }
        }

        /// <summary>
        /// Reads six ushorts. The fifth is used as an offset to an ActionEditor array, even though
        /// its local name suggests a count. The last offset leads to a counted list of offsets.
        /// Each of those leads to a row count followed by row × column child offsets.
        /// </summary>
        internal static ServerDesigner CheckDialog(Stream lastFont)
        {
            long startingPos = lastFont.Position;

            ServerDesigner pairSet = new ServerDesigner();

            pairSet.rootVariable = DetachMethod(lastFont, ref pairSet.isValid);
            ushort coverageOffset = DetachMethod(lastFont, ref pairSet.isValid);
            ushort class1DefOffset = DetachMethod(lastFont, ref pairSet.isValid);
            pairSet.previousTimer = DetachMethod(lastFont, ref pairSet.isValid);
            ushort class2Count = DetachMethod(lastFont, ref pairSet.isValid);
            ushort class1RecordsOffset = DetachMethod(lastFont, ref pairSet.isValid);

            if (coverageOffset > 0)
            {
                long newPos = lastFont.Seek(startingPos + coverageOffset, SeekOrigin.Begin);

                pairSet.addressSet = ContextToken.CheckDialog(lastFont);
            }

            if (class1DefOffset > 0)
            {
                long newPos = lastFont.Seek(startingPos + class1DefOffset, SeekOrigin.Begin);

                pairSet.timerEnabled = ContextToken.CheckDialog(lastFont);
            }

            if (class2Count > 0)
            {
                long newPos = lastFont.Seek(startingPos + class2Count, SeekOrigin.Begin);

                pairSet.queryID = ActionEditor.CheckDialog(lastFont);
            }

            if (class1RecordsOffset > 0)
            {
                long newPos = lastFont.Seek(startingPos + class1RecordsOffset, SeekOrigin.Begin);
                ushort class1Count = DetachMethod(lastFont, ref pairSet.isValid);

                ushort[] pairSetOffsets = new ushort[class1Count];

                ReduceImage(lastFont, pairSetOffsets, ref pairSet.isValid);

                pairSet.rootQuery = new DirectoryStream[class1Count][][];

                for (int i = 0; i < class1Count; i++)
                {
                    long newPos2 = lastFont.Seek(startingPos + class1RecordsOffset + pairSetOffsets[i], SeekOrigin.Begin);

                    ushort class2Count2 = DetachMethod(lastFont, ref pairSet.isValid);

                    pairSet.rootQuery[i] = new DirectoryStream[class2Count2][];

                    // Computed in long so the product cannot overflow before the size check below.
                    long recordEntries = (long)class2Count2 * pairSet.previousTimer;

                    // A shortfall clears validity and skips only this item. rootQuery[i] then
                    // keeps its row array with null entries, and later items are still parsed.
                    if (recordEntries * 2 > lastFont.Length - lastFont.Position)
                    {
                        pairSet.isValid = false;
                        continue;
                    }

                    ushort[] class1RecordsOffset2s = new ushort[recordEntries];
                    ReduceImage(lastFont, class1RecordsOffset2s, ref pairSet.isValid);

                    for (int r = 0; r < class2Count2; r++)
                    {
                        pairSet.rootQuery[i][r] = new DirectoryStream[pairSet.previousTimer];

                        for (int c = 0; c < pairSet.previousTimer; c++)
                        {
                            if (class1RecordsOffset2s[r * pairSet.previousTimer + c] != 0)
                            {
                                // Three offsets are summed here: the records offset from the table
                                // start, this item's offset, and the entry's own offset.
                                long newPos3 = lastFont.Seek(startingPos + class1RecordsOffset + pairSetOffsets[i] + class1RecordsOffset2s[r * pairSet.previousTimer + c], SeekOrigin.Begin);

                                pairSet.rootQuery[i][r][c] = DirectoryStream.CheckDialog(lastFont);
                            }
                        }
                    }
                }
            }

            return pairSet;
        }

        /// <summary>
        /// Returns the record at [lastFont][lastPath][wrapperCount], or null when any index is past
        /// the end, the row is null, or the entry was stored as zero. It expects rootQuery to have
        /// been filled.
        /// </summary>
        internal DirectoryStream ReducePackage(int lastFont, int lastPath, int wrapperCount)
        {
            DirectoryStream value = null;

            if (lastFont < rootQuery.Length)
            {
                if ((lastPath < rootQuery[lastFont].Length) && (rootQuery[lastFont][lastPath] != null))
                {
                    if (wrapperCount < rootQuery[lastFont][lastPath].Length)
                    {
                        value = rootQuery[lastFont][lastPath][wrapperCount];
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Delegates to the selector read from coverageOffset.
        /// </summary>
        internal override bool EnableTreeNode(int lastFont)
        {
            return addressSet.EnableTreeNode(lastFont);
        }

        public override string ToString()
        {
            return ActivatorEditor.ConnectActivity(163756);
        }
    }

    /// <summary>
    /// Base for the two subtable formats. CheckDialog only peeks at the format number and hands off
    /// to the parser for that format.
    /// </summary>
    internal class ActionContext : GroupDesigner
    {
        protected ushort rootVariable;
        protected short captionList;
        protected short logAvailable;
        protected ContextToken queryPosition;

        public ActionContext()
        {
        }

        internal ushort SearchSymbol
        {
            get
            {
                return rootVariable;
            }
            set
            {
                rootVariable = value;
            }
        }

        /// <summary>
        /// Reads the format ushort to choose a parser. A failed read, or a format other than 1 or
        /// 2, returns null.
        /// </summary>
        internal static ActionContext CheckDialog(Stream lastFont)
        {
            long lookupPos = lastFont.Position;

            ActionContext value = null;

            ushort format = 0;

            bool isValid = true;

            format = DetachMethod(lastFont, ref isValid);

            if (isValid)
            {
                // Steps back over the format number so the chosen parser reads the structure from
                // its first byte.
                long xx = lastFont.Seek(-2, SeekOrigin.Current);

                switch (format)
                {
                    case 1:
                        value = ConfigLayout.Deploy(lastFont);
                        break;

                    case 2:
                        value = TeltanexProvider.DeleteFunction(lastFont);
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Relies on queryPosition, which CheckDialog does not assign here. The format parser that
        /// builds the object is expected to set it.
        /// </summary>
        internal override bool EnableTreeNode(int lastFont)
        {
            return queryPosition.EnableTreeNode(lastFont);
        }

        /// <summary>
        /// Passes the argument to the selector's LoadServer and returns its answer unchanged.
        /// </summary>
        internal int OpenPath(int lastFont)
        {
            return queryPosition.LoadServer(lastFont);
        }
    }
}
