/*
 * Builds object trees from offset-linked binary records in a stream. Each static parser remembers
 * where its record starts and seeks to that start plus stored ushort offsets to read child
 * records. ConnectionTree reads a list of child offsets and picks a parser by a type code from
 * AssemblyHelper; code 9 goes through TreeNodeSerializer, which reads the real code and a 32-bit
 * offset and then picks a parser the same way. FormDictionary and BookmarkInfo turn nested offset
 * tables into two- and three-level jagged arrays of PartitionConverter. All parsers share one
 * stream position and leave it where their last child read ended, so a caller must seek before its
 * next read; every read passes the object's isValid flag by reference.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// A record with no data of its own: its static parser only unwraps a code-9 entry into the
    /// record it points at.
    /// </summary>
    internal class TreeNodeSerializer : StoreSite
    {
        public TreeNodeSerializer()
            : base()
        {
        }
        /// <summary>
        /// Reads two ushort codes and a uint length measured from the record start, then parses the
        /// record found there by the second code, which is also returned through childId. Any code
        /// outside 1 to 8, including 9 itself, yields null, so one wrapper can never lead to
        /// another.
        /// </summary>
        internal static StoreSite CopyTreeNode(System.IO.Stream nodeInitialized, ClientSerializer nextData, out ushort childId)
        {
            long position = nodeInitialized.Position;
            bool isValid = true;
            ushort type = OtfTable.ProcessEditor(nodeInitialized, ref isValid);
            childId = OtfTable.ProcessEditor(nodeInitialized, ref isValid);
            uint length = OtfTable.JoinLine(nodeInitialized, ref isValid);
            // The seek has to come before the parser is chosen, because each parser treats the
            // current position as its own start; for a wrapper at 500 with length 40, the inner
            // record is parsed from 540.
            long nextPosition = nodeInitialized.Seek(position + length, SeekOrigin.Begin);
            switch (childId)
            {
                case AssemblyHelper.nodeInitialized: return ProjectEditor.CopyTreeNode(nodeInitialized);

                case AssemblyHelper.nextData: return ActionManager.CopyTreeNode(nodeInitialized
                     );

                case AssemblyHelper.childId: return PathSet.CopyTreeNode(nodeInitialized);

                case AssemblyHelper.sessionLength: return FormDictionary.CopyTreeNode
                    (
                    nodeInitialized);

                case AssemblyHelper.containerSet: return BookmarkInfo.CopyTreeNode(nodeInitialized);

                case AssemblyHelper.syncObjectSet: return FormSite.CopyTreeNode(nodeInitialized
                    );

                case AssemblyHelper.userDataHeader: return PartitionResolver.CopyTreeNode(nodeInitialized, null);

                case AssemblyHelper.valuesEnabled: return DeploymentSet.CopyTreeNode(nodeInitialized, null);

                default: return null;
            }
        }
        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131579);
        }
    }
    internal class ConnectionTree : ViewTable
    {
        /// <summary>
        /// One parsed child per entry of childCancel, in the same order; a slot stays null when no
        /// parser matched. Only CopyTreeNode assigns this array, so TestSolution fails with a
        /// NullReferenceException on an instance built any other way.
        /// </summary>
        private StoreSite[] activeCaption;
        internal ConnectionTree()
            : base()
        {
        }
        internal StoreSite[] OrderCondition
        {
            get
            {
                return activeCaption;
            }
        }
        /// <summary>
        /// When nextData is positive, IsValid records whether the declared size fits inside the
        /// stream; a size of zero skips that check. childId is only passed on to
        /// TreeNodeSerializer.
        /// </summary>
        internal static ConnectionTree CopyTreeNode(Stream nodeInitialized, int nextData, ClientSerializer childId)
        {
            long position = nodeInitialized.Position;

            ConnectionTree viewInfo = new ConnectionTree();

            // check if size is not 0 and is smaller than stream
            if (nextData > 0)
            {
                viewInfo.IsValid = position + nextData <= nodeInitialized.Length;
            }

            // read fixed part
            ExtractVector(viewInfo, nodeInitialized);

            // Holds the code returned by the most recent wrapper; it is read only when
            // syncObjectMap is 9.
            ushort cid = 0;

            viewInfo.activeCaption = new StoreSite[viewInfo.childCancel.Length];
            for (int i = 0; i < viewInfo.childCancel.Length; i++)
            {
                // Each child offset is relative to the start of this record, not to the end of the
                // fixed part.
                long nextPosition = nodeInitialized.Seek(position + viewInfo.childCancel[i], SeekOrigin.Begin);

                // Every child shares the single code syncObjectMap from the fixed part; a code
                // outside 1 to 9 matches no case and leaves the slot null.
                switch (viewInfo.syncObjectMap)
                {
                    case AssemblyHelper.nodeInitialized:
                        viewInfo.activeCaption[i] = ProjectEditor.CopyTreeNode(nodeInitialized);
                        break;
                    case AssemblyHelper.nextData:
                        viewInfo.activeCaption[i] = ActionManager.CopyTreeNode(nodeInitialized);
                        break;
                    case AssemblyHelper.childId:
                        viewInfo.activeCaption[i] = PathSet.CopyTreeNode(nodeInitialized);
                        break;
                    case AssemblyHelper.sessionLength:
                        viewInfo.activeCaption[i] = FormDictionary.CopyTreeNode(nodeInitialized);
                        break;
                    case AssemblyHelper.containerSet:
                        viewInfo.activeCaption[i] = BookmarkInfo.CopyTreeNode(nodeInitialized);
                        break;
                    case AssemblyHelper.syncObjectSet:
                        viewInfo.activeCaption[i] = FormSite.CopyTreeNode(nodeInitialized);
                        break;
                    case AssemblyHelper.userDataHeader:
                        viewInfo.activeCaption[i] = PartitionResolver.CopyTreeNode(nodeInitialized, null);
                        break;
                    case AssemblyHelper.valuesEnabled:
                        viewInfo.activeCaption[i] = DeploymentSet.CopyTreeNode(nodeInitialized, null);
                        break;
                    case AssemblyHelper.parentCancel:
                        viewInfo.activeCaption[i] = TreeNodeSerializer.CopyTreeNode(nodeInitialized, childId, out cid);
                        break;
                }

                if (viewInfo.activeCaption[i] != null)
                {
                    // valuesEnabled + 1 is 9, so a wrapped child gets the code it unwrapped to:
                    // with syncObjectMap 9 and an inner code of 4, SplitOutline becomes 4 and not
                    // 9.
                    viewInfo.activeCaption[i].SplitOutline = (viewInfo.syncObjectMap ==
                        AssemblyHelper.valuesEnabled + 1 ? cid : viewInfo.syncObjectMap);
                }
            }

            return viewInfo;
        }

        internal override bool OrderDrive()
        {
            return false;
        }

        /// <summary>
        /// Returns true as soon as one non-null child reports true for the argument and skips null
        /// slots. It returns false when there are no children or every child reports false.
        /// </summary>
        internal override bool TestSolution(int nodeInitialized)
        {
            bool result = false;

            for (int i = 0; i < activeCaption.Length; i++)
            {
                if (activeCaption[i] == null)
                    continue;
                result = activeCaption[i].TestSolution(nodeInitialized);
                if (result)
                    break;
            }

            return result;
        }

        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131197);
        }
    }
    /// <summary>
    /// Type codes shared by the parsers: 1 to 8 each select one parser, and 9 marks a wrapper
    /// record that TreeNodeSerializer unwraps.
    /// </summary>
    internal class AssemblyHelper
    {
        internal const ushort nodeInitialized = 1;
        internal const ushort nextData = 2;
        internal const ushort childId = 3;
        internal const ushort sessionLength = 4;
        internal const ushort containerSet = 5;
        internal const ushort syncObjectSet = 6;
        internal const ushort userDataHeader = 7;
        internal const ushort valuesEnabled = 8;
        internal const ushort parentCancel = 9;
        public AssemblyHelper()
            : base()
        {
        }
    }
    internal class EditorType : OtfTable
    {
        public EditorType()
            : base()
        {
        }
        /// <summary>
        /// Copy Tree Node
        /// </summary>
        /// <param name="nodeInitialized">Stream</param>
        internal static FunctionAttribute[] CopyTreeNode(Stream nodeInitialized)
        {
            FunctionAttribute[] result = null;

            bool isValid = true;

            // The position is taken before the count is read, so each item's value offset is
            // measured from the start of the array, count included.
            uint position = (uint)nodeInitialized.Position;

            // read array size
            ushort count = OtfTable.ProcessEditor(nodeInitialized, ref isValid);
            // A count of zero gives an empty array, not null.
            result = new FunctionAttribute[count];

            // copy items
            for (ushort i = 0; i < count; i++)
            {
                // Items are laid out back to back; each item call restores the position after
                // following its offset, so the next item is read right after the previous one.
                result[i] = FunctionAttribute.CopyTreeNode(nodeInitialized, position);
            }

            return result;
        }
    }
    /// <summary>
    /// One array entry: a ushort code kept as an int, plus an optional value reached through an
    /// offset from the array start.
    /// </summary>
    internal class FunctionAttribute : OtfTable
    {
        private int logList;
        /// <summary>
        /// Stays null when the stored offset is zero.
        /// </summary>
        private PartitionConverter nextPropStore;

        public FunctionAttribute()
            : base()
        {
        }
        internal int DisposeStub
        {
            get
            {
                return logList;
            }
        }
        internal PartitionConverter ToggleRegistry
        {
            get
            {
                return nextPropStore;
            }
        }
        /// <summary>
        /// Copy Tree Node
        /// </summary>
        /// <param name="nodeInitialized">Stream</param>
        /// <param name="nextData">Parent position in stream</param>
        internal static FunctionAttribute CopyTreeNode(Stream nodeInitialized, uint nextData)
        {
            FunctionAttribute result = new FunctionAttribute();

            // read type
            result.logList = OtfTable.ProcessEditor(nodeInitialized, ref result.isValid);

            //read delta offset to value
            ushort offset = OtfTable.ProcessEditor(nodeInitialized, ref result.isValid);

            // load value
            if (offset != 0)
            {
                // The position is saved here so it can be restored after the jump, because
                // EditorType reads the next item from where this one ends.
                long storePosition = nodeInitialized.Position;
                // nextData is the array start passed in by EditorType; with an array at 100 and an
                // offset of 20, the value is read at 120.
                long valuePosition = nodeInitialized.Seek((long)(nextData + offset), SeekOrigin.Begin);

                result.nextPropStore = PartitionConverter.CopyTreeNode(nodeInitialized);
                nodeInitialized.Position = storePosition;
            }
            return result;
        }
    }
    /// <summary>
    /// A record read from a fixed header of four optional offsets and two counts. Its value table
    /// is a matrix with fieldsCaption rows and activeVariable columns.
    /// </summary>
    internal class FormDictionary : StoreSite
    {
        protected ushort rootNames;
        private ControlConverter optionsCache;
        private ControlConverter nextOutput;
        private int activeVariable;
        private FunctionAttribute[] lastTimer;
        private PartitionConverter[][] namesAvailable;

        public FormDictionary()
            : base()
        {
        }
        internal ushort ExitComponent
        {
            get
            {
                return rootNames;
            }
            set
            {
                rootNames = value;
            }
        }
        internal ControlConverter AddStream
        {
            get
            {
                return optionsCache;
            }
        }
        internal ControlConverter UnregisterServer
        {
            get
            {
                return nextOutput;
            }
        }
        internal int ToggleFunction
        {
            get
            {
                return activeVariable;
            }
        }
        internal FunctionAttribute[] ExitCondition
        {
            get
            {
                return lastTimer;
            }
        }
        internal PartitionConverter[][] DeployView
        {
            get
            {
                return namesAvailable;
            }
        }
        /// <summary>
        /// The stream is left wherever the last optional part ended, not at the end of the header.
        /// </summary>
        internal static FormDictionary CopyTreeNode(Stream nodeInitialized)
        {
            long position = nodeInitialized.Position;

            FormDictionary json = new FormDictionary();

            json.rootNames = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);

            // Header order: rootNames, offset1, offset2, activeVariable, offset3, offset4, each
            // read as a ushort. All four offsets are measured from the record start.
            ushort offset1 = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);
            ushort offset2 = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);
            json.activeVariable = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);
            ushort offset3 = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);
            ushort offset4 = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);

            // A zero offset means the part is absent, and its field stays null.
            if (offset1 > 0)
            {
                long storePosition = nodeInitialized.Seek(position + offset1, SeekOrigin.Begin);
                json.optionsCache = ControlConverter.CopyTreeNode(nodeInitialized);
            }

            if (offset2 > 0)
            {
                nodeInitialized.Seek(position + offset2, SeekOrigin.Begin);
                json.nextOutput = ControlConverter.CopyTreeNode(nodeInitialized);
            }

            if (offset3 > 0)
            {
                long storePosition = nodeInitialized.Seek(position + offset3, SeekOrigin.Begin);
                json.lastTimer = EditorType.CopyTreeNode(nodeInitialized);
            }

            if (offset4 > 0)
            {
                long storePosition = nodeInitialized.Seek(position + offset4, SeekOrigin.Begin);

                // The table at offset4 starts with a row count, followed by rows times
                // activeVariable ushort offsets stored row by row.
                ushort fieldsCaption = OtfTable.ProcessEditor(nodeInitialized, ref json.isValid);

                ushort[] arrayPosition = new ushort[fieldsCaption * json.activeVariable];
                OtfTable.OpenDeployment(nodeInitialized, arrayPosition, ref json.isValid);

                json.namesAvailable = new PartitionConverter[fieldsCaption][];

                for (int i = 0; i < fieldsCaption; i++)
                {
                    json.namesAvailable[i] = new PartitionConverter[json.activeVariable];
                    for (int j = 0; j < json.activeVariable; j++)
                    {
                        // For 2 rows and 3 columns, entry (1,2) sits at index 1*3+2 = 5. A zero
                        // entry leaves that cell null, and non-zero ones are measured from the
                        // table start at position + offset4.
                        if (arrayPosition[i * json.activeVariable + j] != 0)
                        {
                            nodeInitialized.Seek(position + offset4 + arrayPosition[i * json.activeVariable + j], SeekOrigin.Begin);
                            json.namesAvailable[i][j] = PartitionConverter.CopyTreeNode(nodeInitialized);
                        }
                    }
                }
            }
            return json;
        }

        /// <summary>
        /// Return Function Value
        /// </summary>
        internal PartitionConverter HidePackage(int nodeInitialized, int nextData)
        {
            PartitionConverter result = null;

            // Returns null when the matrix is absent or an index is past its end. Only the upper
            // bound is checked, so callers must pass non-negative indexes.
            if (namesAvailable != null && nodeInitialized < namesAvailable.Length)
            {
                if (namesAvailable[nodeInitialized] != null && nextData < namesAvailable[nodeInitialized].Length)
                {
                    result = namesAvailable[nodeInitialized][nextData];
                }
            }
            return result;
        }
        internal override bool TestSolution(int nodeInitialized)
        {
            // Delegates to the ControlConverter at offset1 and is false when that part is absent.
            return optionsCache != null && optionsCache.TestSolution(nodeInitialized);
        }
        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131636);
        }
    }
    /// <summary>
    /// Shares FormDictionary's header layout. Its offset4 table adds one more level, giving sets of
    /// rows of activeVariable cells.
    /// </summary>
    internal class BookmarkInfo : StoreSite
    {
        protected ushort rootNames;
        protected int activeVariable;
        private ControlConverter optionsCache;
        private ControlConverter reasonID;
        private FunctionAttribute[] lastTimer;
        private PartitionConverter[][][] parentGenerator;

        public BookmarkInfo()
            : base()
        {
        }
        internal ushort ExitComponent
        {
            get
            {
                return rootNames;
            }
            set
            {
                rootNames = value;
            }
        }
        internal int ToggleFunction
        {
            get
            {
                return activeVariable;
            }
            set
            {
                activeVariable = value;
            }
        }
        internal ControlConverter AddStream
        {
            get
            {
                return optionsCache;
            }
        }
        internal ControlConverter FreePlugin
        {
            get
            {
                return reasonID;
            }
        }
        internal FunctionAttribute[] ExitCondition
        {
            get
            {
                return lastTimer;
            }
        }
        internal PartitionConverter[][][] OrderBuilder
        {
            get
            {
                return parentGenerator;
            }
        }
        /// <summary>
        /// Like FormDictionary, it leaves the stream wherever the last nested read ended.
        /// </summary>
        internal static BookmarkInfo CopyTreeNode(Stream nodeInitialized)
        {
            long position = nodeInitialized.Position;

            BookmarkInfo obj = new BookmarkInfo();

            obj.rootNames = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);

            ushort offset1 = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);
            ushort offset2 = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);
            obj.activeVariable = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);
            ushort offset3 = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);
            ushort offset4 = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);

            if (offset1 > 0)
            {
                long storePosition = nodeInitialized.Seek(position + offset1, SeekOrigin.Begin);
                obj.optionsCache = ControlConverter.CopyTreeNode(nodeInitialized);
            }

            if (offset2 > 0)
            {
                nodeInitialized.Seek(position + offset2, SeekOrigin.Begin);
                obj.reasonID = ControlConverter.CopyTreeNode(nodeInitialized);
            }

            if (offset3 > 0)
            {
                nodeInitialized.Seek(position + offset3, SeekOrigin.Begin);
                obj.lastTimer = EditorType.CopyTreeNode(nodeInitialized);
            }

            if (offset4 > 0)
            {
                long storePosition = nodeInitialized.Seek(position + offset4, SeekOrigin.Begin);

                ushort fieldsCaption = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);

                // After the set count come fieldsCaption ushort offsets, one per set, each
                // measured from the table start at position + offset4.
                ushort[] arrayPosition = new ushort[fieldsCaption];
                OtfTable.OpenDeployment(nodeInitialized, arrayPosition, ref obj.isValid);

                obj.parentGenerator = new PartitionConverter[fieldsCaption][][];

                for (int i = 0; i < fieldsCaption; i++)
                {
                    // Each set starts with its own row count, followed by counter times
                    // activeVariable cell offsets stored row by row.
                    long nextPosition = nodeInitialized.Seek(position + offset4 + arrayPosition[i],
                    SeekOrigin.Begin);

                    ushort counter = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);

                    obj.parentGenerator[i] = new PartitionConverter[counter][];

                    // Every set gets a row array of its own size, while every row has exactly
                    // activeVariable cells.
                    ushort[] operation = new ushort[counter * obj.activeVariable];
                    OtfTable.OpenDeployment(nodeInitialized, operation, ref obj.isValid);

                    for (int j = 0; j < counter; j++)
                    {
                        obj.parentGenerator[i][j] = new PartitionConverter[obj.activeVariable];
                        for (int k = 0; k < obj.activeVariable; k++)
                        {
                            if (operation[j * obj.activeVariable + k] != 0)
                            {
                                // Cell offsets are measured from the start of their set. For a
                                // table at 200 with arrayPosition[0] = 10, activeVariable 2 and
                                // operation[2] = 30, cell (0,1,0) is read at 240.
                                nodeInitialized.Seek(position + offset4 + arrayPosition[i] + operation[j * obj.activeVariable + k],
                                    SeekOrigin.Begin);
                                obj.parentGenerator[i][j][k] = PartitionConverter.CopyTreeNode(nodeInitialized);
                            }
                        }
                    }
                }
            }

            return obj;
        }

        /// <summary>
        /// Return Function Value
        /// </summary>
        internal PartitionConverter NavigateActivity(int nodeInitialized, int nextData, int childId)
        {
            PartitionConverter result = null;

            // The set level needs no null check, because CopyTreeNode fills every slot of
            // parentGenerator. Out-of-range indexes give null, and negative indexes are not
            // allowed.
            if (parentGenerator != null && nodeInitialized < parentGenerator.Length)
            {
                if (nextData < parentGenerator[nodeInitialized].Length && parentGenerator[nodeInitialized][nextData] != null && childId < parentGenerator[nodeInitialized][nextData].Length)
                {
                    result = parentGenerator[nodeInitialized][nextData][childId];
                }
            }
            return result;
        }

        internal override bool TestSolution(int nodeInitialized)
        {
            // Like FormDictionary, it reports false when the ControlConverter at offset1 is
            // missing.
            return optionsCache != null && optionsCache.TestSolution(nodeInitialized);
        }
        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131719);
        }
    }
    /// <summary>
    /// An ActionManager read by SortPath instead of by its base parser; its items form sets of
    /// ToolbarStream records.
    /// </summary>
    internal class ToolboxManager : ActionManager
    {
        private ToolbarStream[][] captionLength;
        internal ToolboxManager()
            : base()
        {
        }
        internal ToolbarStream[][] AttachPackage
        {
            get
            {
                return captionLength;
            }
        }
        /// <summary>
        /// Reads rootNames, one optional offset, two values through ClearResource and a set count,
        /// then one ushort offset per set measured from the record start.
        /// </summary>
        internal static ToolboxManager SortPath(Stream nodeInitialized)
        {
            long position = nodeInitialized.Position;

            ToolboxManager arrayInfo = new ToolboxManager();

            arrayInfo.rootNames = OtfTable.ProcessEditor(nodeInitialized, ref arrayInfo.isValid);

            ushort offset = OtfTable.ProcessEditor(nodeInitialized, ref arrayInfo.isValid);
            arrayInfo.wrapperSet = OtfTable.ClearResource(nodeInitialized, ref arrayInfo.isValid);
            arrayInfo.containerPosition = OtfTable.ClearResource(nodeInitialized, ref arrayInfo.isValid);

            ushort fieldsCaption = OtfTable.ProcessEditor(nodeInitialized, ref arrayInfo.isValid);
            ushort[] operation = new ushort[fieldsCaption];

            OtfTable.OpenDeployment(nodeInitialized, operation, ref arrayInfo.isValid);
            arrayInfo.captionLength = new ToolbarStream[fieldsCaption][];

            for (int i = 0; i < fieldsCaption; i++)
            {
                // Each set starts with an item count, followed by that many ToolbarStream records
                // read in sequence from the same stream position.
                long nextPosition = nodeInitialized.Seek(position + operation[i], SeekOrigin.Begin);

                ushort counter = OtfTable.ProcessEditor(nodeInitialized, ref arrayInfo.isValid);
                arrayInfo.captionLength[i] = new ToolbarStream[counter];

                for (int j = 0; j < counter; j++)
                {
                    // The two header values read through ClearResource are passed to every item,
                    // so they must be read before the sets.
                    arrayInfo.captionLength[i][j] = ToolbarStream.CopyTreeNode(nodeInitialized, true,
                        arrayInfo.wrapperSet, arrayInfo.containerPosition);
                }
            }

            // The optional ControlConverter is read only after all sets, although its offset comes
            // earlier in the header, so the stream ends after it when it is present.
            if (offset > 0)
            {
                long storePosition = nodeInitialized.Seek(position + offset, SeekOrigin.Begin);
                arrayInfo.nameCount = ControlConverter.CopyTreeNode(nodeInitialized);
            }

            return arrayInfo;
        }
        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(131893);
        }
    }
    /// <summary>
    /// A ProjectEditor read by LoadAspect; its entries are DiskDictionary records stored inline
    /// right after the header.
    /// </summary>
    internal class IconStack : ProjectEditor
    {
        private DiskDictionary[] urlID;

        internal IconStack()
            : base()
        {
        }
        internal DiskDictionary[] SearchAddin
        {
            get
            {
                return urlID;
            }
        }
        /// <summary>
        /// Header order: rootNames and fontPosition through ClearResource around a ushort offset,
        /// then a ushort entry count.
        /// </summary>
        internal static IconStack LoadAspect(Stream nodeInitialized)
        {
            long position = nodeInitialized.Position;

            IconStack obj = new IconStack();

            obj.rootNames = OtfTable.ClearResource(nodeInitialized, ref obj.isValid);

            ushort offset = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);
            obj.fontPosition = OtfTable.ClearResource(nodeInitialized, ref obj.isValid);

            ushort fieldsCaption = OtfTable.ProcessEditor(nodeInitialized, ref obj.isValid);

            obj.urlID = new DiskDictionary[fieldsCaption];
            for (int i = 0; i < fieldsCaption; i++)
            {
                // Entries follow one another with no offsets, so each call must leave the stream
                // at the start of the next entry; fontPosition is passed to every entry.
                obj.urlID[i] = DiskDictionary.ReplaceRegistry(nodeInitialized, obj.fontPosition);
            }

            // A zero offset leaves nameCount unset. Otherwise it is read last from position +
            // offset, after every entry has been read.
            if (offset > 0)
            {
                nodeInitialized.Seek(position + offset, SeekOrigin.Begin);
                obj.nameCount = ControlConverter.CopyTreeNode(nodeInitialized);
            }
            return obj;
        }
        public override string ToString()
        {
            return SelectionResolver.NavigateProcess(132098);
        }
    }
}
