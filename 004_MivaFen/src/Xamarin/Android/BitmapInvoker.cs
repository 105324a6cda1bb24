using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines bitmap invoker.
    /// </summary>
    internal enum BitmapInvoker
    {
        /// <summary>
        /// Handler id.
        /// </summary>
        handlerID,

        /// <summary>
        /// Wrapper handle.
        /// </summary>
        wrapperHandle = 1633971309,

        /// <summary>
        /// Previous reason.
        /// </summary>
        previousReason = 1634234221,

        /// <summary>
        /// Font header.
        /// </summary>
        fontHeader = 1751938423,

        /// <summary>
        /// Path count.
        /// </summary>
        pathCount = 1634885986,

        /// <summary>
        /// Id position.
        /// </summary>
        idPosition = 1634889070,

        /// <summary>
        /// Active options.
        /// </summary>
        activeOptions = 1635152756,

        /// <summary>
        /// Session disposed.
        /// </summary>
        sessionDisposed = 1650551913,

        /// <summary>
        /// Keywords set.
        /// </summary>
        keywordsSet = 1650552181,

        /// <summary>
        /// Data list.
        /// </summary>
        dataList = 1650553715,

        /// <summary>
        /// Filter token.
        /// </summary>
        filterToken = 1650553963,

        /// <summary>
        /// Child reason.
        /// </summary>
        childReason = 1650814567,

        /// <summary>
        /// Version set.
        /// </summary>
        versionSet = 1651402546,

        /// <summary>
        /// Handler available.
        /// </summary>
        handlerAvailable = 1651010419,

        /// <summary>
        /// Active reason.
        /// </summary>
        activeReason = 1651470447,

        /// <summary>
        /// Message id.
        /// </summary>
        messageID = 1651663208,

        /// <summary>
        /// Data count.
        /// </summary>
        dataCount = 1651663209,

        /// <summary>
        /// Previous session.
        /// </summary>
        previousSession = 1651861353,

        /// <summary>
        /// Session list.
        /// </summary>
        sessionList = 1651861604,

        /// <summary>
        /// Address enabled.
        /// </summary>
        addressEnabled = 1652128365,

        /// <summary>
        /// Category enabled.
        /// </summary>
        categoryEnabled = 1667329651,

        /// <summary>
        /// Keywords available.
        /// </summary>
        keywordsAvailable = 1667330665,

        /// <summary>
        /// Child user data.
        /// </summary>
        childUserData = 1634166882,

        /// <summary>
        /// Line map.
        /// </summary>
        lineMap = 1667328877,

        /// <summary>
        /// Uri header.
        /// </summary>
        uriHeader = 1667785069,

        /// <summary>
        /// Prop store position.
        /// </summary>
        propStorePosition = 1667786098,

        /// <summary>
        /// Reason enabled.
        /// </summary>
        reasonEnabled = 1751215721,

        /// <summary>
        /// Next wrapper.
        /// </summary>
        nextWrapper = 1668247668,

        /// <summary>
        /// Wrapper initialized.
        /// </summary>
        wrapperInitialized = 1668313716,

        /// <summary>
        /// Category initialized.
        /// </summary>
        categoryInitialized = 1668903532,

        /// <summary>
        /// Next lock.
        /// </summary>
        nextLock = 1145457748,

        /// <summary>
        /// First filter.
        /// </summary>
        firstFilter = 1685287540,

        /// <summary>
        /// Active data.
        /// </summary>
        activeData = 1684371041,

        /// <summary>
        /// Log map.
        /// </summary>
        logMap = 1684370994,

        /// <summary>
        /// Cancel position.
        /// </summary>
        cancelPosition = 1685022578,

        /// <summary>
        /// Uri disposed.
        /// </summary>
        uriDisposed = 1685418092,

        /// <summary>
        /// Current variable.
        /// </summary>
        currentVariable = 1701280112,

        /// <summary>
        /// Caption set.
        /// </summary>
        captionSet = 1701601889,

        /// <summary>
        /// First lock.
        /// </summary>
        firstLock = 1701607789,

        /// <summary>
        /// Active sync object.
        /// </summary>
        activeSyncObject = 1702127721,

        /// <summary>
        /// First font.
        /// </summary>
        firstFont = 1734700914,

        /// <summary>
        /// Generator token.
        /// </summary>
        generatorToken = 1735156071,

        /// <summary>
        /// First node.
        /// </summary>
        firstNode = 1735357544,

        /// <summary>
        /// Previous keywords.
        /// </summary>
        previousKeywords = 1735549294,

        /// <summary>
        /// Name set.
        /// </summary>
        nameSet = 1735550315,

        /// <summary>
        /// Last path.
        /// </summary>
        lastPath = 1735748210,

        /// <summary>
        /// Name available.
        /// </summary>
        nameAvailable = 1735029298,

        /// <summary>
        /// Query token.
        /// </summary>
        queryToken = 1735356007,

        /// <summary>
        /// Generator disposed.
        /// </summary>
        generatorDisposed = 1735750261,

        /// <summary>
        /// First id.
        /// </summary>
        firstId = 1735750194,

        /// <summary>
        /// First sync object.
        /// </summary>
        firstSyncObject = 1751215719,

        /// <summary>
        /// Previous options.
        /// </summary>
        previousOptions = 1784769903,

        /// <summary>
        /// Window count.
        /// </summary>
        windowCount = 1919903847,

        /// <summary>
        /// Variable token.
        /// </summary>
        variableToken = 1751215727,

        /// <summary>
        /// Caption handle.
        /// </summary>
        captionHandle = 1751217266,

        /// <summary>
        /// Line available.
        /// </summary>
        lineAvailable = 1751474802,

        /// <summary>
        /// Keywords handle.
        /// </summary>
        keywordsHandle = 1801547361,

        /// <summary>
        /// Name count.
        /// </summary>
        nameCount = 1634889065,

        /// <summary>
        /// Prop store handle.
        /// </summary>
        propStoreHandle = 1885891689,

        /// <summary>
        /// Current sync object.
        /// </summary>
        currentSyncObject = 1886549097,

        /// <summary>
        /// Address token.
        /// </summary>
        addressToken = 1784772193,

        /// <summary>
        /// Id enabled.
        /// </summary>
        idEnabled = 1802791017,

        /// <summary>
        /// Root data.
        /// </summary>
        rootData = 1802396769,

        /// <summary>
        /// Parent data.
        /// </summary>
        parentData = 1802396722,

        /// <summary>
        /// Caption length.
        /// </summary>
        captionLength = 1801547361,

        /// <summary>
        /// First caption.
        /// </summary>
        firstCaption = 1801546857,

        /// <summary>
        /// Output position.
        /// </summary>
        outputPosition = 1802002802,

        /// <summary>
        /// Active node.
        /// </summary>
        activeNode = 1802005874,

        /// <summary>
        /// Handler disposed.
        /// </summary>
        handlerDisposed = 1802006378,

        /// <summary>
        /// Current font.
        /// </summary>
        currentFont = 1936289380,

        /// <summary>
        /// Active values.
        /// </summary>
        activeValues = 1818324768,

        /// <summary>
        /// Options token.
        /// </summary>
        optionsToken = 1818326126,

        /// <summary>
        /// Font list.
        /// </summary>
        fontList = 1818587235,

        /// <summary>
        /// Data enabled.
        /// </summary>
        dataEnabled = 1818848610,

        /// <summary>
        /// Line initialized.
        /// </summary>
        lineInitialized = 1818848865,

        /// <summary>
        /// Wrapper position.
        /// </summary>
        wrapperPosition = 1818848866,

        /// <summary>
        /// Url count.
        /// </summary>
        urlCount = 1818850165,

        /// <summary>
        /// Names id.
        /// </summary>
        namesID = 1819894633,

        /// <summary>
        /// Name position.
        /// </summary>
        namePosition = 1819894889,

        /// <summary>
        /// Previous caption.
        /// </summary>
        previousCaption = 1835100266,

        /// <summary>
        /// Prop store list.
        /// </summary>
        propStoreList = 1835101025,

        /// <summary>
        /// Line enabled.
        /// </summary>
        lineEnabled = 1835825517,

        /// <summary>
        /// Path handle.
        /// </summary>
        pathHandle = 1835822386,

        /// <summary>
        /// Child log.
        /// </summary>
        childLog = 1835101796,

        /// <summary>
        /// Active generator.
        /// </summary>
        activeGenerator = 1835101801,

        /// <summary>
        /// Node length.
        /// </summary>
        nodeLength = 1835102819,

        /// <summary>
        /// Parent category.
        /// </summary>
        parentCategory = 1735356013,

        /// <summary>
        /// Prop store count.
        /// </summary>
        propStoreCount = 1835103336,

        /// <summary>
        /// Reason handle.
        /// </summary>
        reasonHandle = 2053993576,

        /// <summary>
        /// Sync object available.
        /// </summary>
        syncObjectAvailable = 1835361382,

        /// <summary>
        /// Font disposed.
        /// </summary>
        fontDisposed = 1836344681,

        /// <summary>
        /// Uri enabled.
        /// </summary>
        uriEnabled = 1835363940,

        /// <summary>
        /// Color list.
        /// </summary>
        colorList = 1835364963,

        /// <summary>
        /// Container collection.
        /// </summary>
        containerCollection = 1835364975,

        /// <summary>
        /// Previous wrapper.
        /// </summary>
        previousWrapper = 1886155364,

        /// <summary>
        /// Root name.
        /// </summary>
        rootName = 1836016745,

        /// <summary>
        /// Next path.
        /// </summary>
        nextPath = 1836019303,

        /// <summary>
        /// Address.
        /// </summary>
        address = 1836216175,

        /// <summary>
        /// Parent cancel.
        /// </summary>
        parentCancel = 1836412020,

        /// <summary>
        /// Message collection.
        /// </summary>
        messageCollection = 1836413795,

        /// <summary>
        /// Color initialized.
        /// </summary>
        colorInitialized = 1836674418,

        /// <summary>
        /// Caption list.
        /// </summary>
        captionList = 1836674354,

        /// <summary>
        /// Url.
        /// </summary>
        url = 1851941236,

        /// <summary>
        /// Filter list.
        /// </summary>
        filterList = 1851879012,

        /// <summary>
        /// Prop store set.
        /// </summary>
        propStoreSet = 1852143457,

        /// <summary>
        /// Line position.
        /// </summary>
        linePosition = 1952541813,

        /// <summary>
        /// Active path.
        /// </summary>
        activePath = 1311206255,

        /// <summary>
        /// Caption instance.
        /// </summary>
        captionInstance = 1853057141,

        /// <summary>
        /// Variable position.
        /// </summary>
        variablePosition = 1752002160,

        /// <summary>
        /// Active handler.
        /// </summary>
        activeHandler = 1869773153,

        /// <summary>
        /// Variable header.
        /// </summary>
        variableHeader = 1869773106,

        /// <summary>
        /// Data instance.
        /// </summary>
        dataInstance = 1869046125,

        /// <summary>
        /// Color position.
        /// </summary>
        colorPosition = 1869374315,

        /// <summary>
        /// Keywords collection.
        /// </summary>
        keywordsCollection = 1769234796,

        /// <summary>
        /// Log header.
        /// </summary>
        logHeader = 1752526439,

        /// <summary>
        /// Node set.
        /// </summary>
        nodeSet = 1851880034,

        /// <summary>
        /// Query collection.
        /// </summary>
        queryCollection = 1885696621,

        /// <summary>
        /// Url collection.
        /// </summary>
        urlCollection = 2020631919,

        /// <summary>
        /// Version collection.
        /// </summary>
        versionCollection = 1936680815,

        /// <summary>
        /// Message disposed.
        /// </summary>
        messageDisposed = 1935766114,

        /// <summary>
        /// Timer position.
        /// </summary>
        timerPosition = 1869769576,

        /// <summary>
        /// Keywords disposed.
        /// </summary>
        keywordsDisposed = 1869773153,

        /// <summary>
        /// Parent prop store.
        /// </summary>
        parentPropStore = 1869773106,

        /// <summary>
        /// Options available.
        /// </summary>
        optionsAvailable = 1869834085,

        /// <summary>
        /// Current name.
        /// </summary>
        currentName = 1869835617,

        /// <summary>
        /// Filter map.
        /// </summary>
        filterMap = 1752002151,

        /// <summary>
        /// Window id.
        /// </summary>
        windowID = 1885432941,

        /// <summary>
        /// Parent handler.
        /// </summary>
        parentHandler = 1885435235,

        /// <summary>
        /// Current version.
        /// </summary>
        currentVersion = 1885888871,

        /// <summary>
        /// Active log.
        /// </summary>
        activeLog = 1885892216,

        /// <summary>
        /// Values available.
        /// </summary>
        valuesAvailable = 1885891696,

        /// <summary>
        /// Name disposed.
        /// </summary>
        nameDisposed = 1919577703,

        /// <summary>
        /// Child caption.
        /// </summary>
        childCaption = 1920298610,

        /// <summary>
        /// Data header.
        /// </summary>
        dataHeader = 1935764850,

        /// <summary>
        /// Version length.
        /// </summary>
        versionLength = 1935766898,

        /// <summary>
        /// Parent log.
        /// </summary>
        parentLog = 1936224868,

        /// <summary>
        /// Handler enabled.
        /// </summary>
        handlerEnabled = 1936220535,

        /// <summary>
        /// Active cancel.
        /// </summary>
        activeCancel = 1936286820,

        /// <summary>
        /// Font available.
        /// </summary>
        fontAvailable = 1936158327,

        /// <summary>
        /// Keywords token.
        /// </summary>
        keywordsToken = 1936289384,

        /// <summary>
        /// Manager position.
        /// </summary>
        managerPosition = 1936680804,

        /// <summary>
        /// Root output.
        /// </summary>
        rootOutput = 1936683617,

        /// <summary>
        /// Id length.
        /// </summary>
        idLength = 1936685423,

        /// <summary>
        /// Id disposed.
        /// </summary>
        idDisposed = 2020832632,

        /// <summary>
        /// Output length.
        /// </summary>
        outputLength = 1937075812,

        /// <summary>
        /// Handler position.
        /// </summary>
        handlerPosition = 1937337455,

        /// <summary>
        /// Child font.
        /// </summary>
        childFont = 1937338979,

        /// <summary>
        /// Handler instance.
        /// </summary>
        handlerInstance = 1952935015,

        /// <summary>
        /// Data initialized.
        /// </summary>
        dataInitialized = 1952540514,

        /// <summary>
        /// Data cache.
        /// </summary>
        dataCache = 1952541797,

        /// <summary>
        /// Version cache.
        /// </summary>
        versionCache = 1818324577,

        /// <summary>
        /// Generator header.
        /// </summary>
        generatorHeader = 1952544372,

        /// <summary>
        /// Options id.
        /// </summary>
        optionsID = 1952541554,

        /// <summary>
        /// Parent query.
        /// </summary>
        parentQuery = 1952542060,

        /// <summary>
        /// Last prop store.
        /// </summary>
        lastPropStore = 1953328178,

        /// <summary>
        /// Name collection.
        /// </summary>
        nameCollection = 1952542311,

        /// <summary>
        /// Parent wrapper.
        /// </summary>
        parentWrapper = 1952803957,

        /// <summary>
        /// Cancel map.
        /// </summary>
        cancelMap = 1952803890,

        /// <summary>
        /// Filter enabled.
        /// </summary>
        filterEnabled = 1952997729,

        /// <summary>
        /// Session initialized.
        /// </summary>
        sessionInitialized = 1952997737,

        /// <summary>
        /// User data handle.
        /// </summary>
        userDataHandle = 1953063540,

        /// <summary>
        /// Filter length.
        /// </summary>
        filterLength = 1952869991,

        /// <summary>
        /// Manager disposed.
        /// </summary>
        managerDisposed = 1953067624,

        /// <summary>
        /// Child manager.
        /// </summary>
        childManager = 1969709426,

        /// <summary>
        /// Previous line.
        /// </summary>
        previousLine = 1986095392,

        /// <summary>
        /// Uri instance.
        /// </summary>
        uriInstance = 2003003503,

        /// <summary>
        /// Next prop store.
        /// </summary>
        nextPropStore = 2002874977,

        /// <summary>
        /// Reason length.
        /// </summary>
        reasonLength = 2036932640,

        /// <summary>
        /// Next handler.
        /// </summary>
        nextHandler = 2053205602

    }
}
