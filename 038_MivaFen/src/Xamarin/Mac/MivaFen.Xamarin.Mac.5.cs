/*
 * Declares shared constants, enumerations, interfaces and delegates for the MivaFen.Xamarin.Mac
 * namespace, with no executable logic and no state. Many enums reuse the same member names
 * (addressInstance, queryHeader, currentCategory and so on), so the enum type name must always
 * qualify a use. Several enums give one value to two names, and the [Flags] enums are meant to be
 * combined with bitwise OR. The interfaces only fix signatures, and their implementers supply all
 * behaviour.
 */
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// The members are const, so each value is copied into the using code at compile time, and a
    /// change takes effect only when that code is rebuilt.
    /// </summary>
    internal static class Database
    {
        internal const int addressInstance = 15;
        /// <summary>
        /// queryHeader holds the same value as addressInstance (15), so code comparing against one
        /// cannot tell it from the other.
        /// </summary>
        internal const int queryHeader = 15;
        internal const int currentCategory = 0;
        internal const int urlHandle = 1;
        internal const int lockHeader = 2;
        /// <summary>
        /// The negative values -2, -3 and -5 are not contiguous. Nothing here defines -1 or -4.
        /// </summary>
        internal const int parentManager = -2;
        internal const int logHandle = -3;
        internal const int activeUrl = -5;
        /// <summary>
        /// 16384 is exactly 16 times nextWindow's 1024.
        /// </summary>
        internal const int namesCount = 16384;
        internal const int nextWindow = 1024;
    }

    /// <summary>
    /// Implementers must provide twelve read-only int properties and every method below. There are
    /// two SaveDatabase overloads, told apart by their parameter lists, and they also differ in
    /// return type.
    /// </summary>
    internal interface DeploymentEditor
    {
        int ConnectView { get; }
        int CleanNode { get; }
        int HideImage { get; }
        int DisableAddin { get; }
        int DeleteAssembly { get; }
        int UncheckComponent { get; }
        int TestFunction { get; }
        int CheckAddin { get; }
        int RemoveSymbol { get; }
        int ConnectAssistant { get; }
        int PublishDrive { get; }
        int CheckActivator { get; }
        int FormatPage(int addressInstance);
        int AttachControl(int addressInstance);
        int ToggleMenu(int addressInstance, int queryHeader);
        int HideQueue(int addressInstance, int queryHeader);
        int PrintAssembly(int addressInstance);
        int FindSolution(int addressInstance);
        int DisableProcess(int addressInstance);
        void ReduceWindow(int addressInstance, int queryHeader);
        void ExitLine();
        /// <summary>
        /// DisposeSelection has the same ProcessInvoker-to-ProcessInvoker shape as
        /// SaveDatabase(ProcessInvoker), so only the method name separates them at a call site.
        /// </summary>
        ProcessInvoker DisposeSelection(ProcessInvoker addressInstance);
        int EnableFunction(int addressInstance);
        int RebuildOptions(int addressInstance);
        ProcessInvoker SaveDatabase(ProcessInvoker addressInstance);
        int SaveDatabase();
        int CloseAddin(int addressInstance);
        /// <summary>
        /// RebuildServer and ResolveOutline share the signature (StoreSet, int) returning StoreSet.
        /// </summary>
        StoreSet RebuildServer(StoreSet addressInstance, int queryHeader);
        StoreSet ResolveOutline(StoreSet addressInstance, int queryHeader);
    }

    /// <summary>
    /// Values run 0 through 23 with no gaps or duplicates, so every int in that range casts to
    /// exactly one named member, and default(DirectorySite) is addressInstance.
    /// </summary>
    internal enum DirectorySite
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        activeUrl = 7,
        namesCount = 8,
        nextWindow = 9,
        variableCount = 10,
        timerSet = 11,
        queryList = 12,
        uriToken = 13,
        pathPosition = 14,
        variableCollection = 15,
        namesToken = 16,
        managerCount = 17,
        sessionPosition = 18,
        nodeToken = 19,
        windowLength = 20,
        lockInitialized = 21,
        idPosition = 22,
        currentPropStore = 23
    }

    /// <summary>
    /// Any method that takes a PathService and returns an int can be bound to this delegate.
    /// </summary>
    internal delegate int DockingPaneList(PathService context);

    internal enum EditorStack
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4
    }

    /// <summary>
    /// Values 0 through 30 are contiguous, but the last member reuses an earlier value.
    /// </summary>
    internal enum EmulatorTree
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        activeUrl = 7,
        namesCount = 8,
        nextWindow = 9,
        variableCount = 10,
        timerSet = 11,
        queryList = 12,
        uriToken = 13,
        pathPosition = 14,
        variableCollection = 15,
        namesToken = 16,
        managerCount = 17,
        sessionPosition = 18,
        nodeToken = 19,
        windowLength = 20,
        lockInitialized = 21,
        idPosition = 22,
        currentPropStore = 23,
        currentQuery = 24,
        firstLine = 25,
        childTimer = 26,
        nodeCache = 27,
        versionDisposed = 28,
        rootFont = 29,
        lineSet = 30,
        /// <summary>
        /// logInitialized equals lockInitialized (21). ToString or Enum.GetName on 21 may return
        /// either name, and a switch cannot list both as separate case labels, because the compiler
        /// rejects a duplicate case value.
        /// </summary>
        logInitialized = 21
    }

    /// <summary>
    /// Values start at 254 and have gaps (for example 260–261 and 267–268), so casting an arbitrary
    /// int can give an unnamed value; Enum.IsDefined tells these apart. default(FileHelper) is 0,
    /// which names no member.
    /// </summary>
    internal enum FileHelper
    {
        addressInstance = 254,
        queryHeader = 255,
        currentCategory = 256,
        urlHandle = 257,
        lockHeader = 258,
        parentManager = 259,
        logHandle = 262,
        activeUrl = 263,
        namesCount = 264,
        nextWindow = 265,
        variableCount = 266,
        timerSet = 269,
        queryList = 270,
        uriToken = 271,
        pathPosition = 272,
        variableCollection = 273,
        namesToken = 274,
        managerCount = 277,
        sessionPosition = 278,
        nodeToken = 279,
        windowLength = 280,
        lockInitialized = 281,
        idPosition = 282,
        currentPropStore = 283,
        currentQuery = 284,
        firstLine = 285,
        childTimer = 286,
        nodeCache = 287,
        versionDisposed = 288,
        rootFont = 289,
        lineSet = 290,
        logInitialized = 291,
        rootCategory = 292,
        nextLine = 293,
        messagePosition = 296,
        firstLog = 297,
        firstWrapper = 301,
        previousOptions = 305,
        wrapperCache = 306,
        valuesHeader = 315,
        nameToken = 316,
        messageCache = 317,
        logCache = 318,
        timerCount = 319,
        currentSession = 320,
        userDataInitialized = 321,
        filterInitialized = 322,
        addressCount = 323,
        namesList = 324,
        generator = 325,
        managerDisposed = 332,
        nodeHeader = 333,
        windowCache = 334,
        lastManager = 336,
        captionEnabled = 337,
        wrapperAvailable = 338,
        parentNames = 339,
        firstCategory = 340,
        userDataPosition = 341,
        idInitialized = 342,
        /// <summary>
        /// The sequence jumps from 342 to 512.
        /// </summary>
        nodeInstance = 512,
        childAddress = 513,
        firstManager = 514,
        lastKeywords = 515,
        lineMap = 517,
        rootData = 518,
        managerCache = 519,
        pathInitialized = 520,
        uriEnabled = 521,
        windowSet = 529,
        captionID = 530,
        variableAvailable = 531,
        rootName = 532,
        /// <summary>
        /// 33432 lies far beyond the rest. It still fits the default int underlying type.
        /// </summary>
        previousColor = 33432
    }

    /// <summary>
    /// Values 0 through 10 are contiguous, with addressInstance as the default.
    /// </summary>
    internal enum FileQueue
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        activeUrl = 7,
        namesCount = 8,
        nextWindow = 9,
        variableCount = 10
    }

    /// <summary>
    /// As with the small enums that follow, values start at 0 and rise by one, so the default value
    /// is the first member.
    /// </summary>
    internal enum FunctionLoader
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3
    }

    /// <summary>
    /// Every method pairs a context object with a long object number. AssignObjectNumber and Write
    /// each have a NoCheck twin with an identical signature, so the two are told apart only by
    /// name. Number is read-write.
    /// </summary>
    internal interface ImageConverter
    {
        long Number { get; set; }
        bool ProcessObject(object saveContext);
        long AssignObjectNumber(object saveContext, long objectNumber);
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);
    }

    internal enum ImageResolver
    {
        addressInstance = 0,
        queryHeader = 1
    }

    internal enum MenuHelper
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2
    }

    /// <summary>
    /// Because addressInstance is 0, HasFlag(MenuSettings.addressInstance) is true for every value.
    /// activeUrl is 63 = 1|2|4|8|16|32, the union of all six single-bit members, so for example
    /// (activeUrl &amp; lockHeader) == lockHeader.
    /// </summary>
    [System.Flags]
    internal enum MenuSettings
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 4,
        lockHeader = 8,
        parentManager = 16,
        logHandle = 32,
        activeUrl = 63
    }

    internal enum MethodList
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4
    }

    internal enum MethodSerializer
    {
        addressInstance = 0,
        queryHeader = 1
    }

    /// <summary>
    /// Values start at 2, so default(PackageDictionary), which is 0, names no member.
    /// </summary>
    internal enum PackageDictionary
    {
        addressInstance = 2,
        queryHeader = 3,
        currentCategory = 4,
        urlHandle = 5
    }

    internal enum PageList
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4
    }

    internal enum Pane
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3
    }

    /// <summary>
    /// Both members are bool predicates, one over a PageCollection and one over FunctionOptions.
    /// </summary>
    internal interface PaneConverter
    {
        bool PrintDockingPane(PageCollection addressInstance);
        bool ChangeNode(FunctionOptions addressInstance);
    }

    /// <summary>
    /// Bits are not declared in ascending order: after 4 the values jump to 4096 and up to 67108864
    /// (2^26). Every value is a single power of two, so the members combine without overlap except
    /// where two names share a bit.
    /// </summary>
    [System.Flags]
    internal enum PartitionToken
    {
        addressInstance = 1,
        queryHeader = 2,
        currentCategory = 4,
        urlHandle = 16384,
        lockHeader = 32768,
        parentManager = 65536,
        /// <summary>
        /// logHandle and uriToken are both 33554432 (2^25). Setting either sets the other, and
        /// HasFlag cannot distinguish them.
        /// </summary>
        logHandle = 33554432,
        activeUrl = 4096,
        namesCount = 8192,
        nextWindow = 1048576,
        variableCount = 4194304,
        timerSet = 8388608,
        queryList = 16777216,
        uriToken = 33554432,
        pathPosition = 131072,
        variableCollection = 262144,
        namesToken = 524288,
        managerCount = 2097152,
        sessionPosition = 67108864
    }

    /// <summary>
    /// The values 5, 7, 9, 10 and 12 leave gaps, and the default 0 is unnamed.
    /// </summary>
    internal enum PluginConverter
    {
        addressInstance = 5,
        queryHeader = 7,
        currentCategory = 9,
        urlHandle = 10,
        lockHeader = 12
    }

    internal enum ReferenceEditor
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        /// <summary>
        /// lockHeader reuses urlHandle's value 3, so there are only four distinct values for five
        /// names.
        /// </summary>
        lockHeader = 3
    }

    /// <summary>
    /// Methods bound here receive a Stream, a QueueInvoker and a long object number, and return
    /// nothing.
    /// </summary>
    internal delegate void ReferenceTree(System.IO.Stream sourceStream, QueueInvoker saveContext, long objectNumber);

    /// <summary>
    /// Implementers must also satisfy ActivityInvoker. OrderFile and JoinTeltanex take identical
    /// parameter lists and return StoreSet, so only their names tell them apart.
    /// </summary>
    internal interface SelectionList : ActivityInvoker
    {
        int ResolveForm { get; }
        int ExitVector { get; }
        ToolboxSettings BuildMenu(int addressInstance, int queryHeader);
        StoreSet OrderFile(int addressInstance, int queryHeader, int currentCategory, ToolboxSettings urlHandle, StoreSet lockHeader);
        StoreSet JoinTeltanex(int addressInstance, int queryHeader, int currentCategory, ToolboxSettings urlHandle, StoreSet lockHeader);
    }

    internal enum ServerConverter
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4
    }

    internal enum ServerSite
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5
    }

    /// <summary>
    /// Values 0 through 15 are contiguous with no duplicates.
    /// </summary>
    internal enum StoreStream
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        activeUrl = 7,
        namesCount = 8,
        nextWindow = 9,
        variableCount = 10,
        timerSet = 11,
        queryList = 12,
        uriToken = 13,
        pathPosition = 14,
        variableCollection = 15
    }

    /// <summary>
    /// Parameterless members return byte, short, int, long or double. The void members accept int,
    /// long, double or byte values. DisposeXmlFile takes a byte array with two ints, and the
    /// interface says nothing about how that range is checked.
    /// </summary>
    internal interface TemplateStream
    {
        int OpenView { get; }
        int CopyToolbar { get; }
        byte QuoteNode();
        byte UpdateDisk();
        short SortWindow();
        int ClearDisk();
        int DeleteXmlFile();
        long TestAssistant();
        long ResolveControl();
        double FormatConfig();
        double LoadToolbox();
        int ShowAspect(int addressInstance);
        void AttachTreeNode(int addressInstance);
        void DeployActivity(int addressInstance);
        void DetachConnection(int addressInstance);
        void SelectDialog(long addressInstance);
        void TestToolbox(double addressInstance);
        void PublishPage(double addressInstance);
        void Allocate();
        void UnregisterXmlFile();
        int EnablePartition();
        void RebuildIcon(int addressInstance);
        byte ViewMemory();
        void DisposeXmlFile(byte[] addressInstance, int queryHeader, int currentCategory);
        void DisconnectSymbol(byte addressInstance);
    }

    internal enum ToolbarScope
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2
    }

    internal enum TreeNodeInfo
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        /// <summary>
        /// activeUrl is 8, so the value 7 has no name in this enum.
        /// </summary>
        activeUrl = 8
    }

    /// <summary>
    /// Values 0 through 20 are contiguous.
    /// </summary>
    internal enum TreeNodeToken
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        activeUrl = 7,
        namesCount = 8,
        nextWindow = 9,
        variableCount = 10,
        timerSet = 11,
        queryList = 12,
        uriToken = 13,
        pathPosition = 14,
        variableCollection = 15,
        namesToken = 16,
        managerCount = 17,
        sessionPosition = 18,
        nodeToken = 19,
        windowLength = 20
    }

    /// <summary>
    /// The struct carries only constants, so its instances hold no data and every member is reached
    /// through the type name.
    /// </summary>
    internal struct VectorType
    {
        internal const short addressInstance = -173;
        internal const short queryHeader = -174;
        internal const short currentCategory = -156;
        internal const short urlHandle = -157;
        internal const short lockHeader = -39;
        internal const short parentManager = -110;
        /// <summary>
        /// logHandle is a short 2 and activeUrl an int 2. The values are equal, but their types
        /// differ when passed to overloads.
        /// </summary>
        internal const short logHandle = 2;
        internal const int activeUrl = 2;
        internal const int namesCount = 1;
        internal const int nextWindow = 38;
        /// <summary>
        /// variableCount, timerSet and managerCount equal 65535, the largest ushort. They are
        /// declared int because 65535 exceeds short.MaxValue (32767).
        /// </summary>
        internal const int variableCount = 65535;
        internal const int timerSet = 65535;
        internal const short queryList = -169;
        internal const short uriToken = -168;
        internal const short pathPosition = -161;
        internal const short variableCollection = -160;
        internal const short namesToken = -159;
        internal const int managerCount = 65535;
        internal const short sessionPosition = -163;
        internal const short nodeToken = -164;
        internal const short windowLength = 1;
        internal const short lockInitialized = -162;
        internal const int idPosition = 0;
        internal const int currentPropStore = 1;
        internal const int currentQuery = 2;
        internal const int firstLine = 8;
        internal const int childTimer = 1;
        internal const int nodeCache = 4;
        internal const int versionDisposed = 2;
        internal const int rootFont = 16;
        internal const short lineSet = -175;
        internal const short logInitialized = -177;
        internal const short rootCategory = -109;
        internal const short nextLine = -111;
        internal const short messagePosition = 6;
        internal const short firstLog = -112;
        /// <summary>
        /// firstWrapper is 31, which is 2^5 − 1, and wrapperCache is 7, which is 2^3 − 1.
        /// </summary>
        internal const int firstWrapper = 31;
        internal const int previousOptions = 3;
        internal const int wrapperCache = 7;
        internal const int valuesHeader = 5;
        /// <summary>
        /// nameToken and timerCount share 0, messageCache and childTimer share 1, and logCache,
        /// currentQuery and versionDisposed share 2.
        /// </summary>
        internal const int nameToken = 0;
        internal const int messageCache = 1;
        internal const int logCache = 2;
        internal const int timerCount = 0;
        internal const int currentSession = 7;
        internal const short userDataInitialized = -171;
    }

    internal enum ViewOptions
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6
    }

    internal enum ViewScope
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        /// <summary>
        /// parentManager equals lockHeader (4), so the same duplicate-name rules as in EmulatorTree
        /// apply.
        /// </summary>
        parentManager = 4
    }

    internal enum ViewTable
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2
    }

    /// <summary>
    /// This flags enum has no zero member, so default(XmlFile) prints as 0 rather than a name.
    /// OR-ing all four members gives 15.
    /// </summary>
    [System.Flags]
    internal enum XmlFile
    {
        addressInstance = 1,
        queryHeader = 2,
        currentCategory = 4,
        urlHandle = 8
    }

    /// <summary>
    /// Several names share a value: 0, 1, 6 and 9 each have two names. Fourteen names therefore
    /// cover only ten distinct values, 0 through 9.
    /// </summary>
    internal enum XmlFileContext
    {
        addressInstance = 0,
        queryHeader = 0,
        currentCategory = 1,
        urlHandle = 1,
        lockHeader = 2,
        parentManager = 3,
        logHandle = 4,
        activeUrl = 5,
        namesCount = 6,
        nextWindow = 6,
        variableCount = 7,
        timerSet = 8,
        queryList = 9,
        uriToken = 9
    }

    /// <summary>
    /// Values 0 through 2 are contiguous.
    /// </summary>
    internal enum XmlFileLayout
    {
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2
    }
}
