/*
 * Decides, for a DriveSet, whether its key matches an entry in a lookup table, and builds decoded
 * per-value records. Each of the three QuoteDomain overrides takes the key from
 * variableID.TestView.DeployNode().SortBookmark, turns it into an index, checks that index against
 * the upper bound of its table, and hands the chosen entry on to DeploymentDictionary.UpdateView
 * or to the inherited ShowTreeNode. StubManager.ClearMenuItem turns an int array into GroupScope
 * records by splitting a byte for each value into bit fields. PageSet holds integer constants and
 * two string tables that are filled during type initialization.
 */
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Handles a match in one of two ways, chosen by domainID.AllocateAction, and passes the string
    /// from FileSerializer.ExtractTreeNode(82671) to the MenuItemService base constructor.
    /// </summary>
    class TeltanexDesigner : MenuItemService
    {
        /// <summary>
        /// Set once by the constructor. The helpers cast it to BuilderInfo or to GroupLayout, so
        /// its runtime type has to fit the AllocateAction value, or the cast throws
        /// InvalidCastException.
        /// </summary>
        ActivityScope domainID;

        internal TeltanexDesigner(ActivityScope variableID)
            : base(FileSerializer.ExtractTreeNode(82671))
        {
            domainID = variableID;
        }

        public override bool QuoteDomain(DriveSet variableID)
        {
            TeltanexProvider keywordID = variableID.TestView;

            // A result of -1 from CopyNetwork rejects the input before any mode is tried, so the
            // helper that indexes with i never sees -1.
            int i = domainID.ListXmlFile.CopyNetwork(keywordID.DeployNode().SortBookmark);
            if (i == -1)
            {
                return false;
            }

            // Mode 1 ignores the index and uses one fixed command, mode 2 uses the index to pick a
            // command from a list, and any other AllocateAction value returns false.
            if (domainID.AllocateAction == 1)
            {
                return FreeComponent(variableID);
            }
            else if (domainID.AllocateAction == 2)
            {
                return SortBookmark(variableID, i);
            }
            return false;
        }

        bool FreeComponent(DriveSet variableID)
        {
            TeltanexProvider keywordID = variableID.TestView;

            // The single ChangeSelection command is used whichever entry CopyNetwork matched.
            BuilderInfo infoForID = (BuilderInfo)domainID;
            CommandInfo commandID = infoForID.ChangeSelection;

            // The third argument reads InsertBookmark at the position TestServer, and the next
            // line moves that position on by one, so consecutive matches use consecutive entries.
            // This helper returns true once the call finishes, whatever UpdateView reports.
            bool k = DeploymentDictionary.UpdateView(variableID, commandID, keywordID.InsertBookmark[keywordID.TestServer]);
            keywordID.TestServer++;

            return true;
        }

        bool SortBookmark(DriveSet variableID, int categoryHeader)
        {
            TeltanexProvider keywordID = variableID.TestView;

            GroupLayout infoForID = (GroupLayout)domainID;
            // Only the upper bound needs checking here because QuoteDomain has already turned away
            // -1. For example, with three SelectComponent entries, index 3 returns false and index
            // 2 picks the last command.
            if (categoryHeader >= infoForID.SelectComponent.Length)
            {
                return false;
            }

            CommandInfo commandID = infoForID.SelectComponent[categoryHeader];

            // Moves the shared TestServer position exactly as FreeComponent does, so both modes
            // read from the same InsertBookmark sequence.
            bool k = DeploymentDictionary.UpdateView(variableID, commandID, keywordID.InsertBookmark[keywordID.TestServer]);
            keywordID.TestServer++;

            return true;
        }
    }

    /// <summary>
    /// Matches the key through driverID.ListXmlFile and then tries each ReferenceEditor in the
    /// partition it selects.
    /// </summary>
    class SelectionScope : DomainSite
    {
        ConfigDictionary driverID;

        internal SelectionScope(ConfigDictionary variableID)
        {
            driverID = variableID;
        }

        public override bool QuoteDomain(DriveSet variableID)
        {
            int iddID = driverID.ListXmlFile.CopyNetwork(variableID.TestView.DeployNode().SortBookmark);
            if (iddID == -1)
            {
                return false;
            }

            // One loader fills the first, third and fifth DriveContext slots, and the other three
            // slots are null.
            StreamScope.SelectionLoader loaderID = new StreamScope.SelectionLoader();

            DriveContext contextID = new DriveContext(loaderID, null, loaderID, null, loaderID, null);

            ReferenceEditor[] commandItems;

            // The index has to lie inside BatchBuildPartition. An index equal to or past its
            // length returns false before any element is read.
            if (iddID >= driverID.BatchBuildPartition.Length)
            {
                return false;
            }
            commandItems = driverID.BatchBuildPartition[iddID];

            return SortStream(commandItems, variableID, contextID);
        }

        /// <summary>
        /// Tries the candidates in array order and stops at the first one that ShowTreeNode
        /// accepts. An empty array returns false. Each call passes a start offset of 0 together
        /// with each array's full length.
        /// </summary>
        bool SortStream(ReferenceEditor[] variableID, DriveSet categoryHeader, DriveContext driverID)
        {
            for (int i = 0; i < variableID.Length; i++)
            {
                if (ShowTreeNode(categoryHeader, variableID[i].PrintBitmap.Length, variableID[i].PrintBitmap, 0, variableID[i].ClearSelection, variableID[i].ClearSelection.Length, variableID[i].InsertTeltanex, variableID[i].InsertTeltanex.Length, variableID[i].SaveDisk, driverID))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Like SelectionScope, except that AttachDeployment must first succeed and RebuildTextFile
    /// supplies the index.
    /// </summary>
    class ServerContext : DomainSite
    {
        TreeNodeResolver driverID;

        internal ServerContext(TreeNodeResolver variableID)
        {
            driverID = variableID;
        }

        public override bool QuoteDomain(DriveSet variableID)
        {
            // A false result from AttachDeployment ends the check here, before the context is
            // built or the index is computed.
            bool k = driverID.AttachDeployment(variableID.TestView.DeployNode().SortBookmark);
            if (!k)
            {
                return false;
            }

            DomainSite.DockingPaneStack lezID = new DomainSite.DockingPaneStack();
            // A single DockingPaneStack is paired with the resolver's OrderTreeNode, AddFunction
            // and EnableServer in the three pairs of slots.
            DriveContext contextID = new DriveContext(lezID, driverID.OrderTreeNode, lezID, driverID.AddFunction, lezID, driverID.EnableServer);
            int iddID = driverID.AddFunction.RebuildTextFile(variableID.TestView.DeployNode().SortBookmark);

            // This checks only the upper bound of NavigateEmulator. For example, with a length of
            // 4, index 4 returns false and index 3 picks the last group.
            if (iddID >= driverID.NavigateEmulator.Length)
            {
                return false;
            }
            ProcessTable[] commandItems = driverID.NavigateEmulator[iddID];

            return SortStream(commandItems, variableID, contextID);

        }

        /// <summary>
        /// Identical in control flow to SelectionScope.SortStream, but iterates ProcessTable
        /// entries: the first one that ShowTreeNode accepts returns true, and an empty array
        /// returns false.
        /// </summary>
        bool SortStream(ProcessTable[] variableID, DriveSet categoryHeader, DriveContext driverID)
        {
            for (int i = 0; i < variableID.Length; i++)
            {
                if (ShowTreeNode(categoryHeader, variableID[i].PrintBitmap.Length, variableID[i].PrintBitmap, 0, variableID[i].ClearSelection, variableID[i].ClearSelection.Length, variableID[i].InsertTeltanex, variableID[i].InsertTeltanex.Length, variableID[i].SaveDisk, driverID))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Holds the state built from one int array. Each private field is reached through an internal
    /// property under a different name, for example childColor through ShowTreeNode.
    /// </summary>
    class StubManager
    {
        private ToolbarStream actionDrm;
        private int maskTable_MO_LODS_NX;
        private long tagID;
        private DirectoryContext previousKeywords;
        private int activeUrl;
        private int childColor;
        private GroupScope[] firstAddress;
        private QueueResolver previousUri;
        private QueueResolver nextLog;
        private ConnectionTree currentVersion;
        private ConnectionTree keywordsAvailable;
        private int containerList;
        private string currentQuery;
        private int previousOptions;

        internal ToolbarStream FreeComponent { get { return actionDrm; } set { actionDrm = value; } }
        internal int SortBookmark { get { return maskTable_MO_LODS_NX; } set { maskTable_MO_LODS_NX = value; } }
        internal long DeployNetwork { get { return tagID; } set { tagID = value; } }
        internal DirectoryContext SaveNetwork { get { return previousKeywords; } set { previousKeywords = value; } }
        internal int RegisterControl { get { return activeUrl; } set { activeUrl = value; } }
        internal int ShowTreeNode { get { return childColor; } set { childColor = value; } }
        internal GroupScope[] TestView { get { return firstAddress; } set { firstAddress = value; } }
        internal QueueResolver SaveTemplate { get { return previousUri; } set { previousUri = value; } }
        internal QueueResolver SortStream { get { return nextLog; } set { nextLog = value; } }
        internal ConnectionTree ReplaceRegistry { get { return currentVersion; } set { currentVersion = value; } }
        internal ConnectionTree BuildControl { get { return keywordsAvailable; } set { keywordsAvailable = value; } }
        internal int InsertLine { get { return containerList; } set { containerList = value; } }
        internal string ExitStream { get { return currentQuery; } set { currentQuery = value; } }

        internal int AttachFunction { get { return previousOptions; } set { previousOptions = value; } }

        /// <summary>
        /// Builds a fresh instance. ShowTreeNode holds the count of input values and TestView the
        /// decoded records, containerList starts at -1, the counters start at 0 and the references
        /// at null. previousOptions keeps its default of 0.
        /// </summary>
        internal static StubManager ClearMenuItem(int[] variableID, DirectoryContext categoryHeader)
        {
            StubManager stubItem = new StubManager();

            // PrintView reads variableID.Length at once, so a null array throws here before any
            // field is set.
            GroupScope[] opcodes = PrintView(variableID);

            stubItem.actionDrm = ToolbarStream.categoryHeader;
            stubItem.tagID = 0;
            stubItem.maskTable_MO_LODS_NX = 0;
            stubItem.previousKeywords = categoryHeader;
            stubItem.activeUrl = 0;
            stubItem.childColor = variableID.Length;
            stubItem.firstAddress = opcodes;
            stubItem.previousUri = null;
            stubItem.nextLog = null;
            stubItem.currentVersion = null;
            stubItem.keywordsAvailable = null;
            stubItem.containerList = -1;
            stubItem.currentQuery = null;

            return stubItem;
        }

        /// <summary>
        /// Decodes each value through ClientFactory.DeployNetwork into one GroupScope, keeping the
        /// output in the same order as the input.
        /// </summary>
        private static GroupScope[] PrintView(int[] variableID)
        {
            GroupScope[] item = new GroupScope[variableID.Length];

            for (int i = 0; i < item.Length; i++)
            {
                item[i] = new GroupScope();
                item[i].SelectBookmark = variableID[i];
                byte b = ClientFactory.DeployNetwork(variableID[i]);
                // The low five bits, 0 to 31, select the ActionTable kind.
                item[i].LoadGroup = (ActionTable)(b & 31);

                // Bits 5 and 6 give an offset magnitude of 0 to 3, and bit 7 is its sign. For
                // example, byte 0xC3 gives kind 3, magnitude 2 and sign 1, so for input value 10
                // SaveNetwork becomes 10 - 2 = 8 and RegisterControl is
                // ActivitySet.categoryHeader.
                int k = (b >> 5) & 3;

                // When the magnitude is 0, neither SaveNetwork nor RegisterControl is assigned by
                // this method.
                if (k != 0)
                {
                    int m = (b >> 7) & 1;
                    int variableIDs = 1;
                    ActivitySet categoryHeader = ActivitySet.variableID;
                    if (m == 1)
                    {
                        variableIDs = -1;
                        categoryHeader = ActivitySet.categoryHeader;
                    }

                    k = variableIDs * k;
                    item[i].SaveNetwork = variableID[i] + k;
                    item[i].RegisterControl = categoryHeader;
                }

                // FreeComponent starts as a copy of the decoded kind.
                item[i].FreeComponent = item[i].LoadGroup;
                item[i].SortBookmark = false;
                item[i].DeployNetwork = false;

                // The two flags cannot both be true: nextLog and childColor set SortBookmark,
                // three other kinds set DeployNetwork, and every other kind leaves both false.
                if (item[i].LoadGroup == ActionTable.nextLog || item[i].LoadGroup == ActionTable.childColor)
                {
                    item[i].SortBookmark = true;
                }
                else if (item[i].LoadGroup == ActionTable.activeQuery || item[i].LoadGroup == ActionTable.activePropStore || item[i].LoadGroup == ActionTable.captionSet)
                {
                    item[i].DeployNetwork = true;
                }

                item[i].ShowTreeNode = 0;
                item[i].TestView = 0;
                // Both SaveTemplate and SortStream start out as the record's own position in the
                // array.
                item[i].SaveTemplate = i;
                item[i].SortStream = i;
            }

            return item;
        }
    }

    /// <summary>
    /// Holds fixed integer values and two string tables used elsewhere. variableID and urlID are
    /// both -1.
    /// </summary>
    class PageSet
    {
        internal const int variableID = -1;
        internal const int categoryHeader = 0x3f;
        internal const int urlID = -1;
        internal const int parentKeywords = 0x3d;

        internal const int activeUrl = 0x7d;
        internal const int childColor = 0x200d;
        internal const int firstAddress = 0x200c;
        /// <summary>
        /// Filled by 25 ExtractTreeNode calls when the type is first initialized, with identifiers
        /// rising by 9 from 82753 to 82969.
        /// </summary>
        internal static string[] previousUri = { FileSerializer.ExtractTreeNode(82753), FileSerializer.ExtractTreeNode(82762), FileSerializer.ExtractTreeNode(82771), FileSerializer.ExtractTreeNode(82780), FileSerializer.ExtractTreeNode(82789), FileSerializer.ExtractTreeNode(82798), FileSerializer.ExtractTreeNode(82807), FileSerializer.ExtractTreeNode(82816), FileSerializer.ExtractTreeNode(82825), FileSerializer.ExtractTreeNode(82834), FileSerializer.ExtractTreeNode(82843), FileSerializer.ExtractTreeNode(82852), FileSerializer.ExtractTreeNode(82861), FileSerializer.ExtractTreeNode(82870), FileSerializer.ExtractTreeNode(82879), FileSerializer.ExtractTreeNode(82888), FileSerializer.ExtractTreeNode(82897), FileSerializer.ExtractTreeNode(82906), FileSerializer.ExtractTreeNode(82915), FileSerializer.ExtractTreeNode(82924), FileSerializer.ExtractTreeNode(82933), FileSerializer.ExtractTreeNode(82942), FileSerializer.ExtractTreeNode(82951), FileSerializer.ExtractTreeNode(82960), FileSerializer.ExtractTreeNode(82969) };

        /// <summary>
        /// Also holds 25 entries, and its first two come from the same ExtractTreeNode identifiers
        /// as the first two of previousUri.
        /// </summary>
        internal static string[] nextLog = { FileSerializer.ExtractTreeNode(82753), FileSerializer.ExtractTreeNode(82762), FileSerializer.ExtractTreeNode(33525), FileSerializer.ExtractTreeNode(82978), FileSerializer.ExtractTreeNode(82983), FileSerializer.ExtractTreeNode(82986), FileSerializer.ExtractTreeNode(82991), FileSerializer.ExtractTreeNode(81503), FileSerializer.ExtractTreeNode(82996), FileSerializer.ExtractTreeNode(81463), FileSerializer.ExtractTreeNode(12252), FileSerializer.ExtractTreeNode(81583), FileSerializer.ExtractTreeNode(83001), FileSerializer.ExtractTreeNode(83006), FileSerializer.ExtractTreeNode(83011), FileSerializer.ExtractTreeNode(83018), FileSerializer.ExtractTreeNode(83023), FileSerializer.ExtractTreeNode(83030), FileSerializer.ExtractTreeNode(83037), FileSerializer.ExtractTreeNode(83044), FileSerializer.ExtractTreeNode(83051), FileSerializer.ExtractTreeNode(83058), FileSerializer.ExtractTreeNode(83065), FileSerializer.ExtractTreeNode(83072), FileSerializer.ExtractTreeNode(83079) };
    }
}
