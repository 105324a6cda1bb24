/*
 * Holds a 32-bit string hash helper and a group of int-backed enums. TeltanexConverter.ReduceNode
 * folds a string into a UInt32 one UTF-16 character at a time. Most of the enums list member names
 * in the same order starting at zero, so a shared name such as pathMap has the same integer in
 * each of them. StoreAttribute instead gives explicit values to most members.
 */
namespace MivaFen.Xamarin.Mac
{
    #region Using Directives

    using System;

    #endregion

    #region Internal Sealed Class: TeltanexConverter

    /// <summary>
    /// Static-only holder for ReduceNode; it keeps no state, so calls need no ordering and may run
    /// concurrently.
    /// </summary>
    internal sealed class TeltanexConverter
    {
        #region Internal Methods

        /// <summary>
        /// Computes the FNV-1a 32-bit hash over the string's UTF-16 code units. A null input
        /// returns 0. An empty input skips the loop and returns the offset basis 2166136261. For
        /// example, "a" gives 0xE40C292C (3826002220).
        /// </summary>
        internal static UInt32 ReduceNode(String optionsDisposed)
        {
            if (optionsDisposed != null)
            {
                // FNV-1a 32-bit offset basis (0x811C9DC5); every non-null result starts from this
                // value.
                var nextOptions = 2166136261u;

                for (var i = 0; i < optionsDisposed.Length; i++)
                {
                    // XOR comes before the multiply by the FNV prime, which is the 1a ordering.
                    // Each whole 16-bit char is mixed, not separate bytes, so non-ASCII text
                    // hashes differently from a byte-wise FNV-1a over UTF-8. In the default
                    // unchecked context the product wraps modulo 2^32.
                    nextOptions = (optionsDisposed[i] ^ nextOptions) * 16777619u;
                }

                return nextOptions;
            }

            // Null maps to 0, the same as any non-null string whose hash happens to be 0, so
            // callers cannot tell those two cases apart from the result.
            return default(UInt32);
        }

        #endregion
    }

    #endregion

    #region Internal Enum: ActivatorResolver

    /// <summary>
    /// Three members with implicit values 0 to 2, matching the first three names of the larger
    /// enums below.
    /// </summary>
    internal enum ActivatorResolver : int
    {
        optionsDisposed,
        nextOptions,
        pathMap
    }

    #endregion

    #region Internal Enum: BitmapInfo

    /// <summary>
    /// Four members, 0 to 3. The first three have the same names and values as ActivatorResolver's.
    /// </summary>
    internal enum BitmapInfo : int
    {
        optionsDisposed,
        nextOptions,
        pathMap,
        sessionCollection
    }

    #endregion

    #region Internal Enum: ConnectionScope

    /// <summary>
    /// Sixteen members, 0 to 15. Each shares its name and position with the first sixteen members
    /// of PageConverter and WindowSite.
    /// </summary>
    internal enum ConnectionScope : int
    {
        optionsDisposed,
        nextOptions,
        pathMap,
        sessionCollection,
        captionList,
        currentUrl,
        currentCaption,
        firstTimer,
        containerLength,
        propStoreLength,
        lineAvailable,
        windowCollection,
        messageDisposed,
        versionCache,
        uriList,
        pathCollection
    }

    #endregion

    #region Internal Enum: PageConverter

    /// <summary>
    /// Twenty-four members, 0 to 23. The first sixteen repeat ConnectionScope, and all twenty-four
    /// repeat the opening members of WindowSite.
    /// </summary>
    internal enum PageConverter : int
    {
        optionsDisposed,
        nextOptions,
        pathMap,
        sessionCollection,
        captionList,
        currentUrl,
        currentCaption,
        firstTimer,
        containerLength,
        propStoreLength,
        lineAvailable,
        windowCollection,
        messageDisposed,
        versionCache,
        uriList,
        pathCollection,
        dataCollection,
        previousCaption,
        variableSet,
        syncObjectPosition,
        cancelAvailable,
        userDataHandle,
        rootLock,
        reasonInitialized
    }

    #endregion

    #region Internal Enum: TeltanexDictionary

    /// <summary>
    /// Five members, 0 to 4, matching the first five names of ConnectionScope.
    /// </summary>
    internal enum TeltanexDictionary : int
    {
        optionsDisposed,
        nextOptions,
        pathMap,
        sessionCollection,
        captionList
    }

    #endregion

    #region Internal Enum: StoreAttribute

    /// <summary>
    /// Unlike the sequential enums, only the first three members keep small values; every later
    /// member is given an explicit integer. A cast from another enum therefore lines up by name
    /// only for optionsDisposed, nextOptions and pathMap.
    /// </summary>
    internal enum StoreAttribute : int
    {
        optionsDisposed = 0, 
        nextOptions = 1,
        pathMap = 2,
        /// <summary>
        /// From here on, values are set explicitly rather than by position, so inserting or
        /// reordering members does not shift any later value.
        /// </summary>
        sessionCollection = 1415671148,
        captionList = 1147500129,
        currentUrl = 1113943655,
        currentCaption = 1198879349,
        firstTimer = 1198877298,
        containerLength = 1332902241,
        propStoreLength = 1415933045,
        lineAvailable = 1265525857,
        windowCollection = 1298954605,
        messageDisposed = 1098015074,
        versionCache = 1214603890,
        uriList = 1265134962,
        pathCollection = 1281453935,
        dataCollection = 1416126825,
        previousCaption = 1299803506,
        variableSet = 1281455214,
        syncObjectPosition = 1517910393,
        cancelAvailable = 1516858984,
        userDataHandle = 1517976186,
        rootLock = 1098018158,
        reasonInitialized = 1132032620,
        containerList = 1197830002,
        handlerEnabled = 1198679403,
        activeWindow = 1214344807,
        parentUri = 1214344809,
        parentContainer = 1214870113,
        wrapperHandle = 1264676449,
        node = 1416192628,
        syncObjectHeader = 1114599535,
        valuesID = 1114792297,
        childContainer = 1130458739,
        userDataList = 1130915186,
        dataList = 1165256809,
        categoryToken = 1299148391,
        namesPosition = 1332175213,
        generatorHeader = 1383427698,
        nodeEnabled = 1399418472,
        lineID = 1400468067,
        captionID = 1416126817,
        addressCount = 1500080489,
        categoryPosition = 1148416628,
        firstWrapper = 1198486632,
        outputInstance = 1232363884,
        nodeCache = 1114990692,
        namesToken = 1214344815,
        activeLine = 1416064103,
        parentPropStore = 1415669602,
        namePosition = 1131442804,
        containerInitialized = 1281977698,
        lastGenerator = 1281977954,
        handlerCollection = 1332964705,
        pathSet = 1399349623,
        filterSet = 1415670885,
        activeManager = 1432838514,
        childReason = 1114990441,
        firstId = 1131376756,
        managerCache = 1198285159,
        versionCount = 1265131890,
        cancelSet = 1415670901,
        firstContainer = 1483761007,
        rootKeywords = 1400466543,
        previousUrl = 1415999079,
        colorAvailable = 1113681001,
        urlInitialized = 1483961720,
        lockMap = 1315663727,
        idList = 1349017959,
        lastVersion = 1349021304,
        timerInstance = 1130459753,
        activeMessage = 1130914157,
        timerEnabled = 1264675945,
        rootLog = 1281716323,
        keywordsDisposed = 1283023721,
        filterCollection = 1283023977,
        previousFilter = 1332503403,
        outputID = 1382706791,
        categoryID = 1398895986,
        parentFont = 1400204900,
        session = 1449224553,
        syncObjectEnabled = 1098281844,
        previousVariable = 1113681269,
        wrapperHeader = 1164409200,
        nameCount = 1098018153,
        outputMap = 1349020777,
        colorEnabled = 1349678185,
        nextUrl = 1247901281,
        reason = 1265920105,
        reasonCount = 1281979253,
        lockCount = 1299473769,
        urlCollection = 1398895202,
        previousGenerator = 1332898664,
        reasonHandle = 1398893938,
        variableCollection = 1281453665,
        activePath = 1415673460,
        reasonMap = 1113683051,
        currentContainer = 1114792296,
        firstSession = 1298230884,
        syncObjectToken = 1130457965,
        idPosition = 1298494051,
        nextPropStore = 1298494063,
        activeFont = 1349284452,
        userDataEnabled = 1399353956,
        logHeader = 1399812705,
        dataCache = 1415670642,
        rootOutput = 1113682803,
        childAddress = 1097295970,
        firstWindow = 1148547180,
        messageID = 1164730977,
        fontLength = 1198678382,
        reasonSet = 1265135466,
        optionsCollection = 1399418468,
        nextUserData = 1281977953,
        containerID = 1298229354,
        previousUserData = 1298230889,
        captionHeader = 1298493028,
        nodeAvailable = 1299145833,
        nextManager = 1299345263,
        reasonList = 1315070324,
        idCache = 1315009122,
        urlEnabled = 1348825709,
        lockToken = 1215131239,
        syncObjectDisposed = 1348562029,
        firstHandler = 1348564323,
        rootAddress = 1349020784,
        rootGenerator = 1399415908,
        uriHeader = 1416196712,
        firstManager = 1466004065,
        nextHandler = 1097363309,
        optionsInitialized = 1215067511,
        activeGenerator = 1214346354,
        previousValues = 1299541108,
        keywordsInitialized = 1215655527,
        lineDisposed = 1399287415,
        managerInitialized = 1097100397,
        versionLength = 1114139507,
        queryMap = 1298231907,
        parentFilter = 1332963173,
        pathCache = 1415671399,
        windowCount = 1315272545,
        propStoreHandle = 1198485101,
        messageCache = 1316186229,
        colorSet = 1399814511,
        reasonDisposed = 1516334690,
        cancelHeader = 1148151666,
        timerAvailable = 1198485095,
        messageCount = 1383032935,
        lineMap = 1298230113,
        userDataDisposed = 1298490470,
        nameHeader = 1399809903,
        cancelToken = 1399809892,
        lastAddress = 1164736877,
        syncObjectSet = 1315008100,
        idCollection = 1215131248,
        parentManager = 1466132591,
        nextId = 1130918515,
        firstOptions = 1147756907,
        parentReason = 1265202291,
        pathHandle = 1499822697,
        previousLog = 1131441518,
        captionDisposed = 1333094258,
        logList = 1416524641,
        logCache = 1416590447,
        previousLine = 1449751656,
        nodeCount = 1517122664,
        nextSession = 1264678761,
        pathPosition = 1315006317,
        /// <summary>
        /// Shares the value 0 with optionsDisposed. Enum.Parse of either name yields the same
        /// value, and ToString or GetName on 0 can return either name.
        /// </summary>
        currentFilter = 0
    }

    #endregion

    #region Internal Enum: VectorSet

    /// <summary>
    /// Two members, 0 and 1: optionsDisposed and nextOptions, as in the other enums.
    /// </summary>
    internal enum VectorSet : int
    {
        optionsDisposed,
        nextOptions
    }

    #endregion

    #region Internal Enum: WindowSite

    /// <summary>
    /// Thirty-two members that follow PageConverter's order and continue with eight more, all
    /// implicit except the last.
    /// </summary>
    internal enum WindowSite : int
    {
        optionsDisposed,
        nextOptions,
        pathMap,
        sessionCollection,
        captionList,
        currentUrl,
        currentCaption,
        firstTimer,
        containerLength,
        propStoreLength,
        lineAvailable,
        windowCollection,
        messageDisposed,
        versionCache,
        uriList,
        pathCollection,
        dataCollection,
        previousCaption,
        variableSet,
        syncObjectPosition,
        cancelAvailable,
        userDataHandle,
        rootLock,
        reasonInitialized,
        containerList,
        handlerEnabled,
        activeWindow,
        parentUri,
        parentContainer,
        wrapperHandle,
        node,
        /// <summary>
        /// The explicit 21 equals userDataHandle's implicit value. Both names then hold the same
        /// number, so converting 21 back to a name can give either. No member has the value 31 that
        /// the position would otherwise give.
        /// </summary>
        syncObjectHeader = 21
    }

    #endregion
}
