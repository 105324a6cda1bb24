/*
 * Gives int names to a set of fixed values: three small ones (0, 1, 2), then many large constants
 * declared in no numeric order, and a second member at 0 at the end. Code converts between these
 * names and raw ints by cast, so an int keeps its value even when no member matches it. Because
 * two members share 0, the enum's default value has two names.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// The underlying type is int, so every constant must fit in an int; values such as 1517976186
    /// are below int.MaxValue (2147483647), but a larger one would not compile. Enum.GetValues
    /// returns members sorted by value rather than in the order declared here, so code that walks
    /// the members sees the large constants rearranged.
    /// </summary>
    internal enum AssistantTree {
        /// <summary>
        /// Because this is 0, an unassigned field or default(AssistantTree) holds it; uriPosition
        /// at the end has the same value.
        /// </summary>
        previousMessage = 0,

        /// <summary>
        /// wrapperInitialized (1) and fontCollection (2) are the only other small values; no member
        /// lies between 2 and the ten-digit constants that follow.
        /// </summary>
        wrapperInitialized = 1,

        fontCollection = 2,

        /// <summary>
        /// From here on the values are large and unordered: handlerDisposed (1415671148) is greater
        /// than windowCollection (1147500129) below it, so a &lt; or &gt; comparison between
        /// members follows these numbers, not declaration order. Changing a number changes which
        /// name a given int maps back to.
        /// </summary>
        handlerDisposed = 1415671148,

        windowCollection = 1147500129,

        uriLength = 1113943655,

        captionEnabled = 1198879349,

        dataInitialized = 1198877298,

        namesMap = 1332902241,

        uriInstance = 1415933045,

        activeSession = 1265525857,

        activeName = 1298954605,

        generatorCollection = 1098015074,

        nextSyncObject = 1214603890,

        lastReason = 1265134962,

        dataPosition = 1281453935,

        timerDisposed = 1416126825,

        activeNode = 1299803506,

        fontDisposed = 1281455214,

        pathHeader = 1517910393,

        currentId = 1516858984,

        cancelAvailable = 1517976186,

        namesToken = 1098018158,

        idHeader = 1132032620,

        namesHeader = 1197830002,

        firstValues = 1198679403,

        lastOutput = 1214344807,

        previousContainer = 1214344809,

        optionsInstance = 1214870113,

        previousSession = 1264676449,

        colorHandle = 1416192628,

        currentReason = 1114599535,

        filterInstance = 1114792297,

        pathSet = 1130458739,

        filterLength = 1130915186,

        captionDisposed = 1165256809,

        dataToken = 1299148391,

        captionMap = 1332175213,

        reasonSet = 1383427698,

        timerCollection = 1399418472,

        namesLength = 1400468067,

        previousOptions = 1416126817,

        syncObjectEnabled = 1500080489,

        optionsPosition = 1148416628,

        firstCaption = 1198486632,

        colorEnabled = 1232363884,

        wrapperID = 1114990692,

        filterList = 1214344815,

        optionsDisposed = 1416064103,

        namesCollection = 1415669602,

        colorInstance = 1131442804,

        node = 1281977698,

        lineInitialized = 1281977954,

        generatorEnabled = 1332964705,

        valuesAvailable = 1399349623,

        currentUri = 1415670885,

        firstGenerator = 1432838514,

        nextUrl = 1114990441,

        nameMap = 1131376756,

        generatorHandle = 1198285159,

        cancelInstance = 1265131890,

        fontEnabled = 1415670901,

        keywordsCollection = 1483761007,

        handler = 1400466543,

        filterPosition = 1415999079,

        lineCount = 1113681001,

        userDataMap = 1483961720,

        parentId = 1315663727,

        uriList = 1349017959,

        addressID = 1349021304,

        timerInstance = 1130459753,

        userDataDisposed = 1130914157,

        queryCache = 1264675945,

        childPropStore = 1281716323,

        activeData = 1283023721,

        urlCollection = 1283023977,

        activeFont = 1332503403,

        outputDisposed = 1382706791,

        idEnabled = 1398895986,

        filterEnabled = 1400204900,

        parentPath = 1449224553,

        rootPath = 1098281844,

        nextLine = 1113681269,

        urlDisposed = 1164409200,

        handlerCollection = 1098018153,

        lineLength = 1349020777,

        wrapper = 1349678185,

        managerEnabled = 1247901281,

        nextLog = 1265920105,

        logToken = 1281979253,

        optionsCache = 1299473769,

        addressCount = 1398895202,

        dataCollection = 1332898664,

        queryCollection = 1398893938,

        lastWrapper = 1281453665,

        nameCollection = 1415673460,

        windowHandle = 1113683051,

        managerMap = 1114792296,

        addressList = 1298230884,

        propStoreCollection = 1130457965,

        childCategory = 1298494051,

        addressHandle = 1298494063,

        cancelID = 1349284452,

        nameList = 1399353956,

        childData = 1399812705,

        caption = 1415670642,

        containerHeader = 1113682803,

        filterInitialized = 1097295970,

        outputMap = 1148547180,

        activeTimer = 1164730977,

        cancelSet = 1198678382,

        propStoreAvailable = 1265135466,

        firstUrl = 1399418468,

        currentTimer = 1281977953,

        valuesDisposed = 1298229354,

        lockLength = 1298230889,

        categorySet = 1298493028,

        timerPosition = 1299145833,

        logList = 1299345263,

        wrapperEnabled = 1315070324,

        keywordsCount = 1315009122,

        sessionLength = 1348825709,

        currentManager = 1215131239,

        categoryHandle = 1348562029,

        categoryMap = 1348564323,

        cancelMap = 1349020784,

        addressInstance = 1399415908,

        lockToken = 1416196712,

        fontList = 1466004065,

        colorCollection = 1097363309,

        outputPosition = 1215067511,

        childUrl = 1214346354,

        windowLength = 1299541108,

        userDataEnabled = 1215655527,

        variableCache = 1399287415,

        valuesPosition = 1097100397,

        cancelEnabled = 1114139507,

        managerLength = 1298231907,

        windowMap = 1332963173,

        lastData = 1415671399,

        childGenerator = 1315272545,

        urlCache = 1198485101,

        sessionToken = 1316186229,

        currentContainer = 1399814511,

        cancelToken = 1516334690,

        valuesCollection = 1148151666,

        parentData = 1198485095,

        nextGenerator = 1383032935,

        rootValues = 1298230113,

        propStoreSet = 1298490470,

        firstPropStore = 1399809903,

        cancelList = 1399809892,

        lineToken = 1164736877,

        logEnabled = 1315008100,

        sessionInitialized = 1215131248,

        nameInitialized = 1466132591,

        fontHandle = 1130918515,

        versionList = 1147756907,

        uriSet = 1265202291,

        lockPosition = 1499822697,

        reasonID = 1131441518,

        queryLength = 1333094258,

        userDataHandle = 1416524641,

        addressCache = 1416590447,

        idHandle = 1449751656,

        timerList = 1517122664,

        syncObjectInstance = 1264678761,

        urlAvailable = 1315006317,

        /// <summary>
        /// Shares 0 with previousMessage, so the two compare equal. ToString on 0 may return either
        /// name, and a switch cannot list both as case labels because the compiler rejects
        /// duplicate case values.
        /// </summary>
        uriPosition = 0,
    }
}
