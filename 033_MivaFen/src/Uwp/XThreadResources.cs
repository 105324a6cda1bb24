/*
 * Declares integer-backed enumerations, two interfaces and one delegate type, all internal, so
 * they are visible only inside this assembly and hold no running code. The enums carry only
 * constants, so their behaviour comes from C# rules: a member without an initializer takes the
 * previous value plus one, several enums give one value to two names, and three of them carry the
 * Flags attribute so their values can be combined with bitwise operators. The interfaces
 * DeploymentSite and PageOptions only declare members that an implementing type must supply, and
 * no call order between those members is set here.
 */
using System;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Spells out 0, 1 and 2, the same values the compiler would give by position, so reordering
    /// these three members would not change any of their values.
    /// </summary>
    internal enum ToolboxSite
    {
        activeCategory = 0,
        nextLine = 1,
        manager = 2,
    }

    /// <summary>
    /// No member has an initializer, so the values run from 0 for activeCategory to 24 for
    /// versionInitialized, one per member in declaration order; inserting or moving a member
    /// renumbers every member after it, which changes what any integer already stored for this enum
    /// maps to.
    /// </summary>
    internal enum ActionSet
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
        lastReason,
        captionMap,
        idAvailable,
        managerHandle,
        generatorHeader,
        lockToken,
        userDataLength,
        captionLength,
        messageCount,
        childOutput,
        pathID,
        childCaption,
        lineCollection,
        propStoreInstance,
        nextLock,
        windowMap,
        rootCaption,
        reasonList,
        childMessage,
        versionInitialized,
    }

    /// <summary>
    /// idToken gets 3 by position, after manager at 2, and userDataToken is set to 3 explicitly, so
    /// the two names are one value: they compare equal, ToString or Enum.GetName on 3 may return
    /// either name, and a switch cannot hold case labels for both.
    /// </summary>
    internal enum BitmapSet
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken = 3,
    }

    internal enum BuilderContext
    {
        /// <summary>
        /// The first three members take 0, 1 and 2 by position; every member from idToken on has an
        /// explicit value, so adding a member among those leaves the others' values unchanged,
        /// unlike the position-numbered enums in this file.
        /// </summary>
        activeCategory,
        nextLine,
        manager,
        idToken = 1415671148,
        userDataToken = 1147500129,
        lastReason = 1113943655,
        captionMap = 1198879349,
        idAvailable = 1198877298,
        managerHandle = 1332902241,
        generatorHeader = 1415933045,
        lockToken = 1265525857,
        userDataLength = 1298954605,
        captionLength = 1098015074,
        messageCount = 1214603890,
        childOutput = 1265134962,
        pathID = 1281453935,
        childCaption = 1416126825,
        lineCollection = 1299803506,
        propStoreInstance = 1281455214,
        nextLock = 1517910393,
        windowMap = 1516858984,
        rootCaption = 1517976186,
        reasonList = 1098018158,
        childMessage = 1132032620,
        versionInitialized = 1197830002,
        nextName = 1198679403,
        nodeList = 1214344807,
        logLength = 1214344809,
        rootNames = 1214870113,
        captionDisposed = 1264676449,
        previousLine = 1416192628,
        queryInstance = 1114599535,
        nameHeader = 1114792297,
        propStoreEnabled = 1130458739,
        nextOutput = 1130915186,
        currentTimer = 1165256809,
        lastVersion = 1299148391,
        activeWindow = 1332175213,
        windowCount = 1383427698,
        managerInitialized = 1399418472,
        firstNode = 1400468067,
        urlList = 1416126817,
        rootUrl = 1500080489,
        syncObjectLength = 1148416628,
        firstValues = 1198486632,
        colorCount = 1232363884,
        firstUrl = 1114990692,
        wrapperHeader = 1214344815,
        nextAddress = 1416064103,
        rootNode = 1415669602,
        categoryHeader = 1131442804,
        filterCount = 1281977698,
        namesDisposed = 1281977954,
        lastNode = 1332964705,
        rootUserData = 1399349623,
        parentName = 1415670885,
        urlAvailable = 1432838514,
        variableEnabled = 1114990441,
        syncObjectCount = 1131376756,
        propStoreList = 1198285159,
        generatorPosition = 1265131890,
        syncObjectDisposed = 1415670901,
        parentCategory = 1483761007,
        uriCount = 1400466543,
        userDataPosition = 1415999079,
        valuesToken = 1113681001,
        dataLength = 1483961720,
        optionsSet = 1315663727,
        urlInitialized = 1349017959,
        lastName = 1349021304,
        childFont = 1130459753,
        syncObjectInitialized = 1130914157,
        wrapperPosition = 1264675945,
        nodeLength = 1281716323,
        nodeCollection = 1283023721,
        reasonSet = 1283023977,
        namesPosition = 1332503403,
        urlCache = 1382706791,
        filterLength = 1398895986,
        firstContainer = 1400204900,
        dataSet = 1449224553,
        parentLog = 1098281844,
        nextKeywords = 1113681269,
        lineAvailable = 1164409200,
        firstMessage = 1098018153,
        valuesCollection = 1349020777,
        fontCache = 1349678185,
        cancelInitialized = 1247901281,
        currentLog = 1265920105,
        wrapperCount = 1281979253,
        handlerSet = 1299473769,
        variableHeader = 1398895202,
        containerToken = 1332898664,
        containerAvailable = 1398893938,
        lockList = 1281453665,
        captionInitialized = 1415673460,
        parentQuery = 1113683051,
        containerEnabled = 1114792296,
        messageInstance = 1298230884,
        rootReason = 1130457965,
        currentSession = 1298494051,
        addressHeader = 1298494063,
        childCategory = 1349284452,
        nameEnabled = 1399353956,
        messageHandle = 1399812705,
        lastLine = 1415670642,
        reasonPosition = 1113682803,
        uriPosition = 1097295970,
        filterHeader = 1148547180,
        rootFont = 1164730977,
        propStoreHandle = 1198678382,
        managerToken = 1265135466,
        valuesDisposed = 1399418468,
        childUrl = 1281977953,
        handlerID = 1298229354,
        idList = 1298230889,
        activeSyncObject = 1298493028,
        userDataAvailable = 1299145833,
        colorHandle = 1299345263,
        firstTimer = 1315070324,
        containerHandle = 1315009122,
        syncObjectInstance = 1348825709,
        nodeInitialized = 1215131239,
        parentCaption = 1348562029,
        handler = 1348564323,
        valuesCache = 1349020784,
        managerDisposed = 1399415908,
        childColor = 1416196712,
        firstNames = 1466004065,
        variableSet = 1097363309,
        queryToken = 1215067511,
        timerCount = 1214346354,
        nextCaption = 1299541108,
        optionsLength = 1215655527,
        lastTimer = 1399287415,
        rootQuery = 1097100397,
        keywordsLength = 1114139507,
        childLine = 1298231907,
        colorHeader = 1332963173,
        lockInitialized = 1415671399,
        currentOptions = 1315272545,
        lockCache = 1198485101,
        versionList = 1316186229,
        managerPosition = 1399814511,
        generatorID = 1516334690,
        logToken = 1148151666,
        lineHeader = 1198485095,
        containerLength = 1383032935,
        url = 1298230113,
        parentData = 1298490470,
        captionHeader = 1399809903,
        uriMap = 1399809892,
        parentLock = 1164736877,
        captionHandle = 1315008100,
        urlDisposed = 1215131248,
        variableCount = 1466132591,
        categoryDisposed = 1130918515,
        versionInstance = 1147756907,
        rootColor = 1265202291,
        pathPosition = 1499822697,
        reasonInitialized = 1131441518,
        nextMessage = 1333094258,
        pathDisposed = 1416524641,
        categoryCache = 1416590447,
        activeOutput = 1449751656,
        parentUri = 1517122664,
        handlerEnabled = 1264678761,
        addressInstance = 1315006317,
        /// <summary>
        /// urlID is 0, the same value as activeCategory, so a zero value matches both names and
        /// ToString on it may return either one.
        /// </summary>
        urlID = 0,
    }

    /// <summary>
    /// An implementing type must supply twelve read-only int properties and seventeen methods; no
    /// bodies or default implementations are given here.
    /// </summary>
    internal interface DeploymentSite
    {
        int ToggleOutline { get; }
        int JoinDockingPane { get; }
        int QuoteProcess { get; }
        int BuildConfig { get; }
        int ClearCommand { get; }
        int ExtractDeployment { get; }
        int ConnectComponent { get; }
        int InsertBitmap { get; }
        int SortPlugin { get; }
        int OrderMenuItem { get; }
        int AddDockingPane { get; }
        int TestConnection { get; }
        int OrderOutline(int activeCategory);
        int EnableControl(int activeCategory);
        int BatchBuildFunction(int activeCategory, int nextLine);
        int DisableBuilder(int activeCategory, int nextLine);
        int FindTeltanex(int activeCategory);
        int SelectActivator(int activeCategory);
        int ClearDirectory(int activeCategory);
        void SortProcess(int activeCategory, int nextLine);
        void OrderServer();
        ContextScope EditDatabase(ContextScope activeCategory);
        int UpdateMenu(int activeCategory);
        int InsertAspect(int activeCategory);
        ContextScope NavigatePlugin(ContextScope activeCategory);
        /// <summary>
        /// NavigatePlugin is overloaded: this parameterless form returns an int, while the other
        /// takes and returns a ContextScope, so the compiler picks the overload from the arguments
        /// passed.
        /// </summary>
        int NavigatePlugin();
        int UnregisterSolution(int activeCategory);
        /// <summary>
        /// TestPartition and SaveComponent have the same parameter list and return type, so only
        /// the name tells them apart and an implementer must provide both.
        /// </summary>
        DeviceSettings TestPartition(DeviceSettings activeCategory, int nextLine);
        DeviceSettings SaveComponent(DeviceSettings activeCategory, int nextLine);
    }

    /// <summary>
    /// Members run 0 to 4 by position, from activeCategory to userDataToken.
    /// </summary>
    internal enum BuilderInfo
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
    }

    /// <summary>
    /// Carries Flags, but its members are numbered 0 to 6 by position rather than as separate bits,
    /// so combinations overlap: nextLine | manager is 1 | 2 = 3, the same as idToken. Because
    /// activeCategory is 0, HasFlag(DiskService.activeCategory) returns true for any value.
    /// </summary>
    [Flags]
    internal enum DiskService
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
        lastReason,
        captionMap,
    }

    /// <summary>
    /// Values are explicit and leave gaps (5, 7, 9, 10, 12) with no member for 0, so
    /// default(ContextSettings) holds 0, which Enum.IsDefined reports as undefined; casting an int
    /// such as 6 also gives an unnamed value without any error.
    /// </summary>
    internal enum ContextSettings
    {
        activeCategory = 5,
        nextLine = 7,
        manager = 9,
        idToken = 10,
        userDataToken = 12,
    }

    /// <summary>
    /// Members run 0 to 4 by position.
    /// </summary>
    internal enum DockingPaneScope
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
    }

    /// <summary>
    /// Two members, 0 and 1 by position; FormSet below has the same shape.
    /// </summary>
    internal enum FileTable
    {
        activeCategory,
        nextLine,
    }

    internal enum FormSet
    {
        activeCategory,
        nextLine,
    }

    /// <summary>
    /// Eleven members numbered by position, so lockToken, the last, is 10.
    /// </summary>
    internal enum FunctionFactory
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
        lastReason,
        captionMap,
        idAvailable,
        managerHandle,
        generatorHeader,
        lockToken,
    }

    /// <summary>
    /// Several pairs share a value: activeCategory and nextLine are 0, manager and idToken 1,
    /// managerHandle and generatorHeader 6, and captionLength and messageCount 9. Each pair
    /// compares equal and ToString on those values may return either name; the explicit values step
    /// 0, 0, 1, 1, 2, 3 rather than one per member.
    /// </summary>
    internal enum FunctionAttribute
    {
        activeCategory = 0,
        nextLine = 0,
        manager = 1,
        idToken = 1,
        userDataToken = 2,
        lastReason = 3,
        captionMap = 4,
        idAvailable = 5,
        managerHandle = 6,
        generatorHeader = 6,
        lockToken = 7,
        userDataLength = 8,
        captionLength = 9,
        messageCount = 9,
    }

    /// <summary>
    /// Three members, 0 to 2 by position.
    /// </summary>
    internal enum MenuItemHelper
    {
        activeCategory,
        nextLine,
        manager,
    }
    /// <summary>
    /// Five members, 0 to 4 by position.
    /// </summary>
    internal enum MethodManager
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
    }

    /// <summary>
    /// The first seven members run 0 to 6 by position, up to captionMap.
    /// </summary>
    internal enum PaneOptions
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
        lastReason,
        captionMap,
        /// <summary>
        /// Setting 16 here restarts the count, so the members after it continue from 17
        /// (managerHandle) to 21 (captionLength), and 7 through 15 have no name; Enum.IsDefined
        /// returns false for them.
        /// </summary>
        idAvailable = 16,
        managerHandle,
        generatorHeader,
        lockToken,
        userDataLength,
        captionLength,
    }

    /// <summary>
    /// Extends StubHelper, so an implementing type must also supply that interface's members along
    /// with the two int properties and three methods declared here.
    /// </summary>
    internal interface PageOptions : StubHelper
    {
        int OpenDevice { get; }
        int RemoveGroup { get; }
        IconTree UnregisterAssistant(int activeCategory, int nextLine);
        /// <summary>
        /// RemoveBitmap and RebuildVector take the same five parameters and return a
        /// DeviceSettings, so only the name tells them apart.
        /// </summary>
        DeviceSettings RemoveBitmap(int activeCategory, int nextLine, int manager, IconTree idToken, DeviceSettings userDataToken);
        DeviceSettings RebuildVector(int activeCategory, int nextLine, int manager, IconTree idToken, DeviceSettings userDataToken);
    }

    /// <summary>
    /// Four members, 0 to 3 by position.
    /// </summary>
    internal enum ReferenceContext
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
    }

    /// <summary>
    /// Sixteen members numbered by position, so pathID, the last, is 15.
    /// </summary>
    internal enum ServerLayout
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
        lastReason,
        captionMap,
        idAvailable,
        managerHandle,
        generatorHeader,
        lockToken,
        userDataLength,
        captionLength,
        messageCount,
        childOutput,
        pathID,
    }

    /// <summary>
    /// Every value is a power of two, from 1 (2 to the power 0) up to 67108864 (2 to the power 26),
    /// with no members for 8 through 2048. Members combine with | and are tested with &amp; or
    /// HasFlag; for example, nextLine | manager is 6, and (6 &amp; (int)manager) != 0 is true. The
    /// values are not declared in ascending order.
    /// </summary>
    [Flags]
    internal enum WindowLayout
    {
        activeCategory = 1,
        nextLine = 2,
        manager = 4,
        idToken = 16384,
        userDataToken = 32768,
        lastReason = 65536,
        captionMap = 33554432,
        idAvailable = 4096,
        managerHandle = 8192,
        generatorHeader = 1048576,
        lockToken = 4194304,
        userDataLength = 8388608,
        captionLength = 16777216,
        /// <summary>
        /// messageCount is 33554432, the same bit as captionMap, so setting either one sets both
        /// and HasFlag cannot tell them apart.
        /// </summary>
        messageCount = 33554432,
        childOutput = 131072,
        pathID = 262144,
        childCaption = 524288,
        lineCollection = 2097152,
        propStoreInstance = 67108864,
    }

    /// <summary>
    /// Four members, 0 to 3 by position.
    /// </summary>
    internal enum DialogResolver
    {
        activeCategory,
        nextLine,
        manager,
        idToken
    }

    /// <summary>
    /// Any method with a void return and the parameters (Stream, CommandInvoker, long) can be
    /// assigned to this delegate; if several are combined with +=, invoking it calls each one in
    /// the order it was added.
    /// </summary>
    internal delegate void ViewDictionary(System.IO.Stream sourceStream, CommandInvoker saveContext, long objectNumber);

    /// <summary>
    /// Three members, 0 to 2 by position.
    /// </summary>
    internal enum SolutionEditor
    {
        activeCategory,
        nextLine,
        manager,
    }

    /// <summary>
    /// Six members, 0 to 5 by position.
    /// </summary>
    internal enum StreamScope
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
        userDataToken,
        lastReason
    }

    /// <summary>
    /// Four members, 0 to 3 by position.
    /// </summary>
    internal enum AspectStream
    {
        activeCategory,
        nextLine,
        manager,
        idToken,
    }

    /// <summary>
    /// Every member has an explicit, nonzero value, so reordering or inserting members leaves the
    /// others unchanged, but default(PartitionDesigner) is 0, which matches no name.
    /// </summary>
    internal enum PartitionDesigner
    {
        activeCategory = 1633774708,
        nextLine = 1633842790,
        manager = 1633842797,
        idToken = 1633842803,
        userDataToken = 1634103907,
        lastReason = 1634429038,
        captionMap = 1651275622,
        idAvailable = 1651275629,
        managerHandle = 1651275635,
        generatorHeader = 1667329140,
        lockToken = 1667330917,
        userDataLength = 1667460464,
        captionLength = 1667654002,
        messageCount = 1667916660,
        childOutput = 1668049255,
        pathID = 1668309876,
        childCaption = 1668313968,
        lineCollection = 1668511592,
        propStoreInstance = 1668641395,
        nextLock = 1668689969,
        windowMap = 1668689970,
        rootCaption = 1668689971,
        reasonList = 1668689972,
        childMessage = 1668689973,
        versionInitialized = 1668689974,
        nextName = 1668689975,
        nodeList = 1668689976,
        logLength = 1668689977,
        rootNames = 1668690224,
        captionDisposed = 1668690225,
        previousLine = 1668690226,
        queryInstance = 1668690227,
        nameHeader = 1668690228,
        propStoreEnabled = 1668690229,
        nextOutput = 1668690230,
        currentTimer = 1668690231,
        lastVersion = 1668690232,
        activeWindow = 1668690233,
        windowCount = 1668690480,
        managerInitialized = 1668690481,
        firstNode = 1668690482,
        urlList = 1668690483,
        rootUrl = 1668690484,
        syncObjectLength = 1668690485,
        firstValues = 1668690486,
        colorCount = 1668690487,
        firstUrl = 1668690488,
        wrapperHeader = 1668690489,
        nextAddress = 1668690736,
        rootNode = 1668690737,
        categoryHeader = 1668690738,
        filterCount = 1668690739,
        namesDisposed = 1668690740,
        lastNode = 1668690741,
        rootUserData = 1668690742,
        parentName = 1668690743,
        urlAvailable = 1668690744,
        variableEnabled = 1668690745,
        syncObjectCount = 1668690992,
        propStoreList = 1668690993,
        generatorPosition = 1668690994,
        syncObjectDisposed = 1668690995,
        parentCategory = 1668690996,
        uriCount = 1668690997,
        userDataPosition = 1668690998,
        valuesToken = 1668690999,
        dataLength = 1668691000,
        optionsSet = 1668691001,
        urlInitialized = 1668691248,
        lastName = 1668691249,
        childFont = 1668691250,
        syncObjectInitialized = 1668691251,
        wrapperPosition = 1668691252,
        nodeLength = 1668691253,
        nodeCollection = 1668691254,
        reasonSet = 1668691255,
        namesPosition = 1668691256,
        urlCache = 1668691257,
        filterLength = 1668691504,
        firstContainer = 1668691505,
        dataSet = 1668691506,
        parentLog = 1668691507,
        nextKeywords = 1668691508,
        lineAvailable = 1668691509,
        firstMessage = 1668691510,
        valuesCollection = 1668691511,
        fontCache = 1668691512,
        cancelInitialized = 1668691513,
        currentLog = 1668691760,
        wrapperCount = 1668691761,
        handlerSet = 1668691762,
        variableHeader = 1668691763,
        containerToken = 1668691764,
        containerAvailable = 1668691765,
        lockList = 1668691766,
        captionInitialized = 1668691767,
        parentQuery = 1668691768,
        containerEnabled = 1668691769,
        messageInstance = 1668692016,
        rootReason = 1668692017,
        currentSession = 1668692018,
        addressHeader = 1668692019,
        childCategory = 1668692020,
        nameEnabled = 1668692021,
        messageHandle = 1668692022,
        lastLine = 1668692023,
        reasonPosition = 1668692024,
        uriPosition = 1668692025,
        filterHeader = 1668692272,
        rootFont = 1668692273,
        propStoreHandle = 1668692274,
        managerToken = 1668692275,
        valuesDisposed = 1668692276,
        childUrl = 1668692277,
        handlerID = 1668692278,
        idList = 1668692279,
        activeSyncObject = 1668692280,
        userDataAvailable = 1668692281,
        /// <summary>
        /// The values here drop below the ones declared just above, so comparing members with &lt;
        /// or &gt; does not follow their declaration order.
        /// </summary>
        colorHandle = 1664249955,
        firstTimer = 1664250723,
        containerHandle = 1684632436,
        syncObjectInstance = 1684826471,
        nodeInitialized = 1684959085,
        parentCaption = 1685351539,
        handler = 1702391924,
        valuesCache = 1717660788,
        managerDisposed = 1718185522,
        childColor = 1718185523,
        firstNames = 1718185569,
        variableSet = 1718378851,
        queryToken = 1718772067,
        timerCount = 1719101796,
        nextCaption = 1751215206,
        optionsLength = 1751215214,
        lastTimer = 1751215220,
        rootQuery = 1751741300,
        keywordsLength = 1751871073,
        childLine = 1751935335,
        colorHeader = 1752065900,
        lockInitialized = 1752132207,
        currentOptions = 1752656228,
        lockCache = 1768843636,
        versionList = 1769172844,
        managerPosition = 1769234796,
        generatorID = 1784769652,
        logToken = 1785739064,
        lineHeader = 1785739315,
        containerLength = 1785739568,
        url = 1785737268,
        parentData = 1801810542,
        captionHeader = 1818649188,
        uriMap = 1818847073,
        parentLock = 1818914159,
        captionHandle = 1819178349,
        urlDisposed = 1819239276,
        variableCount = 1819570785,
        categoryDisposed = 1819570797,
        versionInstance = 1835102827,
        rootColor = 1835361330,
        pathPosition = 1835361385,
        reasonInitialized = 1835496043,
        nextMessage = 1835756907,
        pathDisposed = 1836279156,
        categoryCache = 1851878516,
        activeOutput = 1852597099,
        parentUri = 1853188980,
        handlerEnabled = 1853189490,
        addressInstance = 1869509997,
        urlID = 1869636196,
        rootName = 1869767790,
        versionID = 1869770349,
        parentPropStore = 1885432948,
        managerSet = 1885561200,
        captionCount = 1886088801,
        currentFont = 1886287213,
        parentPath = 1886545254,
        addressMap = 1886545267,
        generatorList = 1886614630,
        activeCaption = 1886614643,
        node = 1886873956,
        currentColor = 1903651172,
        activeAddress = 1918987876,
        rootId = 1919118452,
        sessionCache = 1919644262,
        queryCollection = 1919707495,
        currentCaption = 1919969382,
        firstUserData = 1920229988,
        categoryLength = 1920232545,
        optionsHandle = 1920232557,
        nodeID = 1920295545,
        currentLock = 1920365166,
        cancelMap = 1935764596,
        lastPropStore = 1936289382,
        generator = 1936292453,
        outputID = 1936548720,
        queryList = 1936552044,
        lastGenerator = 1936928817,
        syncObjectHandle = 1936928818,
        outputList = 1936928819,
        managerCount = 1936928820,
        lineSet = 1936928821,
        childHandler = 1936928822,
        keywordsEnabled = 1936928823,
        valuesCount = 1936928824,
        categoryToken = 1936928825,
        pathLength = 1936929072,
        log = 1936929073,
        windowInitialized = 1936929074,
        queryPosition = 1936929075,
        dataPosition = 1936929076,
        activeManager = 1936929077,
        windowHandle = 1936929078,
        timerInstance = 1936929079,
        cancelHeader = 1936929080,
        urlEnabled = 1936929081,
        optionsPosition = 1936929328,
        lineCache = 1936946297,
        keywordsID = 1937007464,
        versionCollection = 1937072755,
        nextFont = 1937076339,
        childLog = 1937208168,
        activeName = 1953068140,
        outputInitialized = 1953131887,
        addressToken = 1953390957,
        namesCache = 1953396077,
        firstOutput = 1953653092,
        queryCount = 1953982820,
        namesHeader = 1970170211,
        activeTimer = 1986096244,
        lastHandler = 1986098293,
        nextContainer = 1986359924,
        variableInstance = 1986552172,
        lockPosition = 1986686319,
        addressSet = 1986752097,
        keywordsHeader = 1986753134,
        nodeEnabled = 1987076460,
        firstWindow = 1987212338,
        colorDisposed = 1987212402,
        optionsInstance = 2053468783,
    }

    /// <summary>
    /// Carries Flags with a single member at 1, so 1 and 0 are the only values a flags combination
    /// can produce; 0 has no name, and ToString on it prints "0".
    /// </summary>
    [Flags]
    internal enum SymbolEventArgs
    {
        activeCategory = 1,
    }
}
