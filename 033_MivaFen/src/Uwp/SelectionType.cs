namespace MivaFen.Uwp
{
    /// <summary>
    /// Each member holds a 32-bit tag code, and parentLine takes 0 by default. The members are not
    /// in numeric order, so do not search them by declaration position. Some values appear under
    /// two names: urlHeader and messageToken share one, firstUserData and currentFont share one,
    /// and lastManager and activeWindow share one. For these, Enum.ToString and enum parsing can
    /// return either name, and a switch can name only one of each pair. A tag code that is not
    /// listed still casts without error, so callers need to handle values outside this set. The
    /// codes are read and written as they stand; changing one changes which tag the library
    /// matches.
    /// </summary>
    internal enum SelectionType
    {
        /// <summary>
        /// The parent line.
        /// </summary>
        parentLine,

        /// <summary>
        /// The child lock.
        /// </summary>
        childLock = 1633971309,

        /// <summary>
        /// The current url.
        /// </summary>
        currentUrl = 1634234221,

        /// <summary>
        /// The filter set.
        /// </summary>
        filterSet = 1751938423,

        /// <summary>
        /// The next name.
        /// </summary>
        nextName = 1634885986,

        /// <summary>
        /// The next reason.
        /// </summary>
        nextReason = 1634889070,

        /// <summary>
        /// The options cache.
        /// </summary>
        optionsCache = 1635152756,

        /// <summary>
        /// The manager collection.
        /// </summary>
        managerCollection = 1650551913,

        /// <summary>
        /// The line id.
        /// </summary>
        lineID = 1650552181,

        /// <summary>
        /// The caption length.
        /// </summary>
        captionLength = 1650553715,

        /// <summary>
        /// The reason position.
        /// </summary>
        reasonPosition = 1650553963,

        /// <summary>
        /// The filter header.
        /// </summary>
        filterHeader = 1650814567,

        /// <summary>
        /// The options collection.
        /// </summary>
        optionsCollection = 1651402546,

        /// <summary>
        /// The color enabled.
        /// </summary>
        colorEnabled = 1651010419,

        /// <summary>
        /// The log collection.
        /// </summary>
        logCollection = 1651470447,

        /// <summary>
        /// The options instance.
        /// </summary>
        optionsInstance = 1651663208,

        /// <summary>
        /// The generator token.
        /// </summary>
        generatorToken = 1651663209,

        /// <summary>
        /// The current node.
        /// </summary>
        currentNode = 1651861353,

        /// <summary>
        /// The sync object disposed.
        /// </summary>
        syncObjectDisposed = 1651861604,

        /// <summary>
        /// The generator collection.
        /// </summary>
        generatorCollection = 1652128365,

        /// <summary>
        /// The values map.
        /// </summary>
        valuesMap = 1667329651,

        /// <summary>
        /// The active caption.
        /// </summary>
        activeCaption = 1667330665,

        /// <summary>
        /// The message instance.
        /// </summary>
        messageInstance = 1634166882,

        /// <summary>
        /// The active address.
        /// </summary>
        activeAddress = 1667328877,

        /// <summary>
        /// The keywords count.
        /// </summary>
        keywordsCount = 1667785069,

        /// <summary>
        /// The names disposed.
        /// </summary>
        namesDisposed = 1667786098,

        /// <summary>
        /// The first keywords.
        /// </summary>
        firstKeywords = 1751215721,

        /// <summary>
        /// The root session.
        /// </summary>
        rootSession = 1668247668,

        /// <summary>
        /// The active data.
        /// </summary>
        activeData = 1668313716,

        /// <summary>
        /// The keywords cache.
        /// </summary>
        keywordsCache = 1668903532,

        /// <summary>
        /// The path collection.
        /// </summary>
        pathCollection = 1145457748,

        /// <summary>
        /// The last session.
        /// </summary>
        lastSession = 1685287540,

        /// <summary>
        /// The lock handle.
        /// </summary>
        lockHandle = 1684371041,

        /// <summary>
        /// The id instance.
        /// </summary>
        idInstance = 1684370994,

        /// <summary>
        /// The previous name.
        /// </summary>
        previousName = 1685022578,

        /// <summary>
        /// The first handler.
        /// </summary>
        firstHandler = 1685418092,

        /// <summary>
        /// The line handle.
        /// </summary>
        lineHandle = 1701280112,

        /// <summary>
        /// The child id.
        /// </summary>
        childId = 1701601889,

        /// <summary>
        /// The lock enabled.
        /// </summary>
        lockEnabled = 1701607789,

        /// <summary>
        /// The url count.
        /// </summary>
        urlCount = 1702127721,

        /// <summary>
        /// The category count.
        /// </summary>
        categoryCount = 1734700914,

        /// <summary>
        /// The variable instance.
        /// </summary>
        variableInstance = 1735156071,

        /// <summary>
        /// The version length.
        /// </summary>
        versionLength = 1735357544,

        /// <summary>
        /// The id available.
        /// </summary>
        idAvailable = 1735549294,

        /// <summary>
        /// The url list.
        /// </summary>
        urlList = 1735550315,

        /// <summary>
        /// The filter initialized.
        /// </summary>
        filterInitialized = 1735748210,

        /// <summary>
        /// The message list.
        /// </summary>
        messageList = 1735029298,

        /// <summary>
        /// The last output.
        /// </summary>
        lastOutput = 1735356007,

        /// <summary>
        /// The color list.
        /// </summary>
        colorList = 1735750261,

        /// <summary>
        /// The root sync object.
        /// </summary>
        rootSyncObject = 1735750194,

        /// <summary>
        /// The previous query.
        /// </summary>
        previousQuery = 1751215719,

        /// <summary>
        /// The last font.
        /// </summary>
        lastFont = 1784769903,

        /// <summary>
        /// The lock list.
        /// </summary>
        lockList = 1919903847,

        /// <summary>
        /// The variable list.
        /// </summary>
        variableList = 1751215727,

        /// <summary>
        /// The next user data.
        /// </summary>
        nextUserData = 1751217266,

        /// <summary>
        /// The names map.
        /// </summary>
        namesMap = 1751474802,

        /// <summary>
        /// The url header.
        /// </summary>
        urlHeader = 1801547361,

        /// <summary>
        /// The log handle.
        /// </summary>
        logHandle = 1634889065,

        /// <summary>
        /// The filter length.
        /// </summary>
        filterLength = 1885891689,

        /// <summary>
        /// The container position.
        /// </summary>
        containerPosition = 1886549097,

        /// <summary>
        /// The last cancel.
        /// </summary>
        lastCancel = 1784772193,

        /// <summary>
        /// The child message.
        /// </summary>
        childMessage = 1802791017,

        /// <summary>
        /// The font handle.
        /// </summary>
        fontHandle = 1802396769,

        /// <summary>
        /// The names header.
        /// </summary>
        namesHeader = 1802396722,

        /// <summary>
        /// The message token.
        /// </summary>
        messageToken = 1801547361,

        /// <summary>
        /// The output disposed.
        /// </summary>
        outputDisposed = 1801546857,

        /// <summary>
        /// The line instance.
        /// </summary>
        lineInstance = 1802002802,

        /// <summary>
        /// The reason list.
        /// </summary>
        reasonList = 1802005874,

        /// <summary>
        /// The user data token.
        /// </summary>
        userDataToken = 1802006378,

        /// <summary>
        /// The window instance.
        /// </summary>
        windowInstance = 1936289380,

        /// <summary>
        /// The first names.
        /// </summary>
        firstNames = 1818324768,

        /// <summary>
        /// The current wrapper.
        /// </summary>
        currentWrapper = 1818326126,

        /// <summary>
        /// The keywords position.
        /// </summary>
        keywordsPosition = 1818587235,

        /// <summary>
        /// The manager map.
        /// </summary>
        managerMap = 1818848610,

        /// <summary>
        /// The next data.
        /// </summary>
        nextData = 1818848865,

        /// <summary>
        /// The container header.
        /// </summary>
        containerHeader = 1818848866,

        /// <summary>
        /// The id list.
        /// </summary>
        idList = 1818850165,

        /// <summary>
        /// The next filter.
        /// </summary>
        nextFilter = 1819894633,

        /// <summary>
        /// The parent user data.
        /// </summary>
        parentUserData = 1819894889,

        /// <summary>
        /// The container length.
        /// </summary>
        containerLength = 1835100266,

        /// <summary>
        /// The manager count.
        /// </summary>
        managerCount = 1835101025,

        /// <summary>
        /// The log available.
        /// </summary>
        logAvailable = 1835825517,

        /// <summary>
        /// The active uri.
        /// </summary>
        activeUri = 1835822386,

        /// <summary>
        /// The filter list.
        /// </summary>
        filterList = 1835101796,

        /// <summary>
        /// The data list.
        /// </summary>
        dataList = 1835101801,

        /// <summary>
        /// The manager initialized.
        /// </summary>
        managerInitialized = 1835102819,

        /// <summary>
        /// The address count.
        /// </summary>
        addressCount = 1735356013,

        /// <summary>
        /// The uri initialized.
        /// </summary>
        uriInitialized = 1835103336,

        /// <summary>
        /// The keywords token.
        /// </summary>
        keywordsToken = 2053993576,

        /// <summary>
        /// The lock position.
        /// </summary>
        lockPosition = 1835361382,

        /// <summary>
        /// The query set.
        /// </summary>
        querySet = 1836344681,

        /// <summary>
        /// The wrapper disposed.
        /// </summary>
        wrapperDisposed = 1835363940,

        /// <summary>
        /// The category disposed.
        /// </summary>
        categoryDisposed = 1835364963,

        /// <summary>
        /// The first font.
        /// </summary>
        firstFont = 1835364975,

        /// <summary>
        /// The previous timer.
        /// </summary>
        previousTimer = 1886155364,

        /// <summary>
        /// The data position.
        /// </summary>
        dataPosition = 1836016745,

        /// <summary>
        /// The color handle.
        /// </summary>
        colorHandle = 1836019303,

        /// <summary>
        /// The sync object position.
        /// </summary>
        syncObjectPosition = 1836216175,

        /// <summary>
        /// The last lock.
        /// </summary>
        lastLock = 1836412020,

        /// <summary>
        /// The handler available.
        /// </summary>
        handlerAvailable = 1836413795,

        /// <summary>
        /// The values length.
        /// </summary>
        valuesLength = 1836674418,

        /// <summary>
        /// The cancel count.
        /// </summary>
        cancelCount = 1836674354,

        /// <summary>
        /// The window initialized.
        /// </summary>
        windowInitialized = 1851941236,

        /// <summary>
        /// The manager list.
        /// </summary>
        managerList = 1851879012,

        /// <summary>
        /// The user data collection.
        /// </summary>
        userDataCollection = 1852143457,

        /// <summary>
        /// The parent handler.
        /// </summary>
        parentHandler = 1952541813,

        /// <summary>
        /// The last name.
        /// </summary>
        lastName = 1311206255,

        /// <summary>
        /// The line length.
        /// </summary>
        lineLength = 1853057141,

        /// <summary>
        /// The output position.
        /// </summary>
        outputPosition = 1752002160,

        /// <summary>
        /// The first user data.
        /// </summary>
        firstUserData = 1869773153,

        /// <summary>
        /// The last manager.
        /// </summary>
        lastManager = 1869773106,

        /// <summary>
        /// The first node.
        /// </summary>
        firstNode = 1869046125,

        /// <summary>
        /// The active user data.
        /// </summary>
        activeUserData = 1869374315,

        /// <summary>
        /// The keywords initialized.
        /// </summary>
        keywordsInitialized = 1769234796,

        /// <summary>
        /// The previous log.
        /// </summary>
        previousLog = 1752526439,

        /// <summary>
        /// The first category.
        /// </summary>
        firstCategory = 1851880034,

        /// <summary>
        /// The handler collection.
        /// </summary>
        handlerCollection = 1885696621,

        /// <summary>
        /// The container count.
        /// </summary>
        containerCount = 2020631919,

        /// <summary>
        /// The previous prop store.
        /// </summary>
        previousPropStore = 1936680815,

        /// <summary>
        /// The container cache.
        /// </summary>
        containerCache = 1935766114,

        /// <summary>
        /// The previous node.
        /// </summary>
        previousNode = 1869769576,

        /// <summary>
        /// The current font.
        /// </summary>
        currentFont = 1869773153,

        /// <summary>
        /// The active window.
        /// </summary>
        activeWindow = 1869773106,

        /// <summary>
        /// The log enabled.
        /// </summary>
        logEnabled = 1869834085,

        /// <summary>
        /// The window map.
        /// </summary>
        windowMap = 1869835617,

        /// <summary>
        /// The handler header.
        /// </summary>
        handlerHeader = 1752002151,

        /// <summary>
        /// The font available.
        /// </summary>
        fontAvailable = 1885432941,

        /// <summary>
        /// The address.
        /// </summary>
        address = 1885435235,

        /// <summary>
        /// The lock map.
        /// </summary>
        lockMap = 1885888871,

        /// <summary>
        /// The names available.
        /// </summary>
        namesAvailable = 1885892216,

        /// <summary>
        /// The parent keywords.
        /// </summary>
        parentKeywords = 1885891696,

        /// <summary>
        /// The uri collection.
        /// </summary>
        uriCollection = 1919577703,

        /// <summary>
        /// The container initialized.
        /// </summary>
        containerInitialized = 1920298610,

        /// <summary>
        /// The version instance.
        /// </summary>
        versionInstance = 1935764850,

        /// <summary>
        /// The variable token.
        /// </summary>
        variableToken = 1935766898,

        /// <summary>
        /// The log initialized.
        /// </summary>
        logInitialized = 1936224868,

        /// <summary>
        /// The handler map.
        /// </summary>
        handlerMap = 1936220535,

        /// <summary>
        /// The node token.
        /// </summary>
        nodeToken = 1936286820,

        /// <summary>
        /// The parent manager.
        /// </summary>
        parentManager = 1936158327,

        /// <summary>
        /// The version header.
        /// </summary>
        versionHeader = 1936289384,

        /// <summary>
        /// The version map.
        /// </summary>
        versionMap = 1936680804,

        /// <summary>
        /// The generator count.
        /// </summary>
        generatorCount = 1936683617,

        /// <summary>
        /// The active lock.
        /// </summary>
        activeLock = 1936685423,

        /// <summary>
        /// The url cache.
        /// </summary>
        urlCache = 2020832632,

        /// <summary>
        /// The current values.
        /// </summary>
        currentValues = 1937075812,

        /// <summary>
        /// The parent output.
        /// </summary>
        parentOutput = 1937337455,

        /// <summary>
        /// The next prop store.
        /// </summary>
        nextPropStore = 1937338979,

        /// <summary>
        /// The name count.
        /// </summary>
        nameCount = 1952935015,

        /// <summary>
        /// The root node.
        /// </summary>
        rootNode = 1952540514,

        /// <summary>
        /// The child keywords.
        /// </summary>
        childKeywords = 1952541797,

        /// <summary>
        /// The next session.
        /// </summary>
        nextSession = 1818324577,

        /// <summary>
        /// The handler disposed.
        /// </summary>
        handlerDisposed = 1952544372,

        /// <summary>
        /// The root handler.
        /// </summary>
        rootHandler = 1952541554,

        /// <summary>
        /// The id enabled.
        /// </summary>
        idEnabled = 1952542060,

        /// <summary>
        /// The session.
        /// </summary>
        session = 1953328178,

        /// <summary>
        /// The sync object header.
        /// </summary>
        syncObjectHeader = 1952542311,

        /// <summary>
        /// The root names.
        /// </summary>
        rootNames = 1952803957,

        /// <summary>
        /// The root manager.
        /// </summary>
        rootManager = 1952803890,

        /// <summary>
        /// The parent values.
        /// </summary>
        parentValues = 1952997729,

        /// <summary>
        /// The window list.
        /// </summary>
        windowList = 1952997737,

        /// <summary>
        /// The child session.
        /// </summary>
        childSession = 1953063540,

        /// <summary>
        /// The keywords length.
        /// </summary>
        keywordsLength = 1952869991,

        /// <summary>
        /// The log cache.
        /// </summary>
        logCache = 1953067624,

        /// <summary>
        /// The url id.
        /// </summary>
        urlID = 1969709426,

        /// <summary>
        /// The parent sync object.
        /// </summary>
        parentSyncObject = 1986095392,

        /// <summary>
        /// The filter instance.
        /// </summary>
        filterInstance = 2003003503,

        /// <summary>
        /// The options length.
        /// </summary>
        optionsLength = 2002874977,

        /// <summary>
        /// The color collection.
        /// </summary>
        colorCollection = 2036932640,

        /// <summary>
        /// The last handler.
        /// </summary>
        lastHandler = 2053205602,
    }
}
