/*
 * Declares named integer codes and two interface contracts for the MivaFen.Xamarin.Android
 * namespace, with no executable logic of its own. Many of the enums are plain ordinals counted
 * from zero, where a member without an explicit value takes the previous value plus one. QueueSite
 * and ReferenceTable are bit sets in which each member occupies one bit, while PartitionList
 * carries the Flags attribute over consecutive values. TreeNodeToken and PartitionDictionary map
 * names to fixed, non-consecutive integers that have to be matched exactly. Every type here is
 * internal, so only code in the same assembly can use them.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Counting starts at -1, so every implicit value shifts down by one: currentHandler is 0,
    /// activeTimer is 1 and lineDisposed ends at 6. A zero-initialized field of this type therefore
    /// reads as currentHandler, not versionCache.
    /// </summary>
    internal enum SolutionCollection
    {
        versionCache = -1,
        currentHandler,
        activeTimer,
        optionsCount,
        sessionSet,
        nodeCache,
        lastWrapper,
        lineDisposed,
    }

    /// <summary>
    /// The values are consecutive rather than single bits, so optionsCount (3) has the same bits as
    /// currentHandler | activeTimer, and lastWrapper (6) equals activeTimer | sessionSet.
    /// HasFlag(activeTimer) is thus true for 2, 3 and 6 alike, and HasFlag(versionCache) is true
    /// for any value, because versionCache is 0.
    /// </summary>
    [Flags]
    internal enum PartitionList
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
        sessionSet = 4,
        nodeCache = 5,
        lastWrapper = 6,
    }

    /// <summary>
    /// The values form two runs, 256 to 258 and 4096 to 4097, plus 9 and 12. Without Flags, a value
    /// only has a name if it equals one of these exactly. Casting any other int succeeds without
    /// error, but the result has no name and Enum.IsDefined returns false for it.
    /// </summary>
    internal enum PartitionDictionary
    {
        versionCache = 9,
        currentHandler = 12,
        activeTimer = 4096,
        optionsCount = 256,
        sessionSet = 257,
        nodeCache = 258,
        lastWrapper = 4097,
    }

    internal enum TreeNodeFactory
    {
        versionCache = 0,
        currentHandler = 1,
    }

    /// <summary>
    /// Ordinal values 0 to 4; a default instance is versionCache.
    /// </summary>
    internal enum PackageTree
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
        sessionSet = 4,
    }

    internal enum PageFactory
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
    }

    /// <summary>
    /// Each member is a single bit, taken from bits 0 to 2 and 12 to 26, so members combine with |
    /// without overlap. For example, versionCache | activeTimer gives 5, and HasFlag then reports
    /// both members.
    /// </summary>
    [Flags]
    internal enum QueueSite
    {
        versionCache = 1,
        currentHandler = 2,
        activeTimer = 4,
        optionsCount = 16384,
        sessionSet = 32768,
        nodeCache = 65536,
        lastWrapper = 33554432,
        lineDisposed = 4096,
        containerPosition = 8192,
        messageHandle = 1048576,
        rootCancel = 4194304,
        rootReason = 8388608,
        currentCategory = 16777216,
        /// <summary>
        /// previousTimer has the same value as lastWrapper (33554432, bit 25), so after assignment
        /// the two cannot be told apart, and ToString may print either name.
        /// </summary>
        previousTimer = 33554432,
        idPosition = 131072,
        windowPosition = 262144,
        valuesHeader = 524288,
        windowList = 2097152,
        optionsDisposed = 67108864,
    }

    /// <summary>
    /// This is the only flag, with value 1. A value of 0 means no flag is set; it has no name, so
    /// ToString prints "0".
    /// </summary>
    [Flags]
    internal enum ReferenceTable
    {
        versionCache = 1,
    }

    /// <summary>
    /// Ordinals 0 to 3 in declaration order.
    /// </summary>
    internal enum SelectionSet
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
    }

    internal enum SelectionContext
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
        sessionSet = 4,
        nodeCache = 5,
        lastWrapper = 6,

        /// <summary>
        /// This member and the three after it have no explicit values, so they continue from
        /// lastWrapper (6): lineDisposed is 7, containerPosition 8, messageHandle 9 and rootCancel
        /// 10. Inserting a member above them shifts all four.
        /// </summary>
        lineDisposed,
        containerPosition,
        messageHandle,
        rootCancel,
    }

    /// <summary>
    /// The first three members are small ordinals. Every later member has an explicit int constant
    /// below int.MaxValue, so reordering the declarations does not change any value.
    /// </summary>
    internal enum TreeNodeToken
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,

        /// <summary>
        /// These large constants are compared for equality only; arithmetic on them has no meaning
        /// within this enum.
        /// </summary>
        optionsCount = 1415671148,
        sessionSet = 1147500129,
        nodeCache = 1113943655,
        lastWrapper = 1198879349,
        lineDisposed = 1198877298,
        containerPosition = 1332902241,
        messageHandle = 1415933045,
        rootCancel = 1265525857,
        rootReason = 1298954605,
        currentCategory = 1098015074,
        previousTimer = 1214603890,
        idPosition = 1265134962,
        windowPosition = 1281453935,
        valuesHeader = 1416126825,
        windowList = 1299803506,
        optionsDisposed = 1281455214,
        pathToken = 1517910393,
        userDataDisposed = 1516858984,
        parentFont = 1517976186,
        lockLength = 1098018158,
        childOutput = 1132032620,
        categoryCache = 1197830002,
        uriSet = 1198679403,
        previousValues = 1214344807,
        logLength = 1214344809,
        captionSet = 1214870113,
        managerPosition = 1264676449,
        propStoreCollection = 1416192628,
        lastPropStore = 1114599535,
        categoryID = 1114792297,
        nodeList = 1130458739,
        rootUrl = 1130915186,
        childMessage = 1165256809,
        keywordsCount = 1299148391,
        versionID = 1332175213,
        addressHeader = 1383427698,
        propStoreLength = 1399418472,
        rootPath = 1400468067,
        firstVersion = 1416126817,
        childId = 1500080489,
        activePath = 1148416628,
        logCount = 1198486632,
        generatorInstance = 1232363884,
        containerHeader = 1114990692,
        fontInitialized = 1214344815,
        activePropStore = 1416064103,
        log = 1415669602,
        nextWrapper = 1131442804,
        childCaption = 1281977698,
        filterHandle = 1281977954,
        valuesEnabled = 1332964705,
        handlerAvailable = 1399349623,
        namePosition = 1415670885,
        keywordsList = 1432838514,
        propStoreList = 1114990441,
        parentMessage = 1131376756,
        childAddress = 1198285159,
        categoryDisposed = 1265131890,
        syncObjectSet = 1415670901,
        containerDisposed = 1483761007,
        addressLength = 1400466543,
        lockHandle = 1415999079,
        timerCache = 1113681001,
        outputInitialized = 1483961720,
        nextHandler = 1315663727,
        reasonLength = 1349017959,
        reasonCollection = 1349021304,
        userDataCache = 1130459753,
        nextAddress = 1130914157,
        rootId = 1264675945,
        containerCount = 1281716323,
        nextMessage = 1283023721,
        reasonHeader = 1283023977,
        lockAvailable = 1332503403,
        activeFilter = 1382706791,
        outputPosition = 1398895986,
        previousUserData = 1400204900,
        idList = 1449224553,
        lockCache = 1098281844,
        reasonInstance = 1113681269,
        firstTimer = 1164409200,
        firstGenerator = 1098018153,
        previousContainer = 1349020777,
        generatorCache = 1349678185,
        syncObjectMap = 1247901281,
        pathSet = 1265920105,
        activeId = 1281979253,
        captionEnabled = 1299473769,
        previousName = 1398895202,
        generatorCollection = 1332898664,
        containerCollection = 1398893938,
        urlToken = 1281453665,
        nextUri = 1415673460,
        captionInitialized = 1113683051,
        optionsAvailable = 1114792296,
        managerInitialized = 1298230884,
        versionCollection = 1130457965,
        keywordsLength = 1298494051,
        valuesCache = 1298494063,
        handlerToken = 1349284452,
        firstData = 1399353956,
        variableLength = 1399812705,
        lastNode = 1415670642,
        userDataSet = 1113682803,
        currentCancel = 1097295970,
        firstAddress = 1148547180,
        nextLock = 1164730977,
        childNames = 1198678382,
        currentPropStore = 1265135466,
        urlCount = 1399418468,
        variableAvailable = 1281977953,
        managerHandle = 1298229354,
        idAvailable = 1298230889,
        parentKeywords = 1298493028,
        sessionEnabled = 1299145833,
        currentWrapper = 1299345263,
        rootHandler = 1315070324,
        currentNames = 1315009122,
        queryLength = 1348825709,
        nextCaption = 1215131239,
        valuesList = 1348562029,
        logDisposed = 1348564323,
        lastGenerator = 1349020784,
        activeCancel = 1399415908,
        messageCount = 1416196712,
        rootNode = 1466004065,
        windowCollection = 1097363309,
        nameHeader = 1215067511,
        firstCancel = 1214346354,
        activeLine = 1299541108,
        lastNames = 1215655527,
        nameCount = 1399287415,
        windowToken = 1097100397,
        fontToken = 1114139507,
        syncObjectDisposed = 1298231907,
        currentName = 1332963173,
        uriLength = 1415671399,
        variable = 1315272545,
        reasonCache = 1198485101,
        valuesID = 1316186229,
        rootColor = 1399814511,
        uriCollection = 1516334690,
        colorList = 1148151666,
        versionSet = 1198485095,
        windowEnabled = 1383032935,
        queryHeader = 1298230113,
        containerCache = 1298490470,
        fontInstance = 1399809903,
        lineID = 1399809892,
        filterSet = 1164736877,
        cancelHandle = 1315008100,
        namesID = 1215131248,
        messageSet = 1466132591,
        dataPosition = 1130918515,
        sessionCollection = 1147756907,
        firstNode = 1265202291,
        lineInitialized = 1499822697,
        wrapperID = 1131441518,
        previousPath = 1333094258,
        fontMap = 1416524641,
        sessionCache = 1416590447,
        optionsCollection = 1449751656,
        parentPath = 1517122664,
        generatorSet = 1264678761,
        activeSession = 1315006317,
        /// <summary>
        /// wrapperAvailable is 0, the same as versionCache, so the two names are one value. A
        /// default TreeNodeToken equals both, and a switch cannot list both of them as case labels.
        /// </summary>
        wrapperAvailable = 0,
    }

    internal enum StreamAttribute
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
        sessionSet = 4,
        nodeCache = 5,
    }

    /// <summary>
    /// Ordinals 0 to 6; a zero value reads as versionCache.
    /// </summary>
    internal enum PaneInvoker
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
        sessionSet = 4,
        nodeCache = 5,
        lastWrapper = 6,
    }

    internal enum VectorConverter
    {
        versionCache = 0,
        currentHandler = 1,
        activeTimer = 2,
        optionsCount = 3,
        sessionSet = 4,
        nodeCache = 5,
        lastWrapper = 6,

        /// <summary>
        /// Character literals convert to their numeric codes, so this run holds 16 to 21. Values 7
        /// to 15 have no name in this enum.
        /// </summary>
        lineDisposed = '\x10',
        containerPosition = '\x11',
        messageHandle = '\x12',
        rootCancel = '\x13',
        rootReason = '\x14',
        currentCategory = '\x15',
    }

    /// <summary>
    /// Each method takes a single argument and reports its outcome only as a bool.
    /// </summary>
    internal interface ServerLoader
    {
        bool ChangePage(MemoryQueue versionCache);
        bool EditComponent(TextFileCollection versionCache);
    }

    /// <summary>
    /// Implementers must supply the members inherited from DeploymentSite as well as the two
    /// read-only int properties and three methods declared here.
    /// </summary>
    internal interface ServerConverter : DeploymentSite
    {
        int CloseLine { get; }
        int ExtractDatabase { get; }
        PackageResolver PublishGroup(int versionCache, int currentHandler);
        /// <summary>
        /// CleanClient and QuoteDirectory take identical parameter lists (three ints, a
        /// PackageResolver and a ClientToken) and both return a ClientToken. Because of this, a
        /// PackageResolver returned by PublishGroup can be passed directly to either method.
        /// </summary>
        ClientToken CleanClient(int versionCache, int currentHandler, int activeTimer, PackageResolver optionsCount, ClientToken sessionSet);
        ClientToken QuoteDirectory(int versionCache, int currentHandler, int activeTimer, PackageResolver optionsCount, ClientToken sessionSet);
    }
}
