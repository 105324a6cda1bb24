/*
 * Declares three int-backed enumerations and one delegate type; nothing here holds state or runs
 * code. RegistryInvoker and ReferenceList number their members implicitly from zero, so each value
 * depends on where the member sits in the list. PathType instead pins every member to an explicit
 * constant. PathType starts with all of ReferenceList's names in the same order, and ReferenceList
 * starts with all five of RegistryInvoker's. The same name carries a different number in each
 * enum, so converting between them by name and by cast give different results.
 */
using System.Security.Cryptography;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Members get 0 through 4 from their order, so inserting or reordering a member shifts the
    /// numbers of every member after it. For example, activeUrl is 4 here, but PathType.activeUrl
    /// is 1634103907. Casting a PathType value to this enum therefore yields an unnamed value,
    /// whereas Enum.Parse with the member's name yields the matching member.
    /// </summary>
    enum RegistryInvoker
    {
        variableID,
        categoryHeader, urlID,
        parentKeywords, activeUrl,
    }

    /// <summary>
    /// The first five members repeat RegistryInvoker's names and numbers, so casting a value from 0
    /// to 4 between the two enums keeps the same name.
    /// </summary>
    enum ReferenceList
    {
        /// <summary>
        /// Implicit numbering runs from variableID = 0 through urlInstance = 30, one step per
        /// declared name.
        /// </summary>
        variableID,
        categoryHeader, urlID,
        parentKeywords, activeUrl,
        childColor, firstAddress,
        previousUri, nextLog,
        currentVersion, keywordsAvailable,
        containerList, currentQuery,
        previousOptions, windowLength,
        userDataEnabled, nextHandler,
        categoryHandle, activeVariable,
        logInstance, activeSession,
        activeQuery, activePropStore,
        captionSet, childAddress,
        addressSet, lastUrl,
        timerAvailable, userDataMap,
        managerInstance, urlInstance,
        /// <summary>
        /// The explicit 21 gives this member the same value as activeQuery, the twenty-second
        /// member counting from zero. C# allows two names to share a value, but then Enum.ToString
        /// or Enum.GetName for 21 may return either name, equality tests cannot tell the two apart,
        /// and a switch with case labels for both does not compile.
        /// </summary>
        keywordsCollection = 21,
    }

    /// <summary>
    /// Every member has an explicit value, so reordering the declarations does not change any
    /// number, and adding a member needs its own constant. Declaration order is not numeric order.
    /// Enum.GetValues returns values sorted by magnitude, so iterating that result visits members
    /// in a different order than they are written.
    /// </summary>
    enum PathType
    {
        /// <summary>
        /// The first value is not the smallest in the list. Code must not assume that members grow
        /// as the list goes on.
        /// </summary>
        variableID = 1633774708,
        categoryHeader = 1633842790, urlID = 1633842797,
        parentKeywords = 1633842803, activeUrl = 1634103907,
        childColor = 1634429038, firstAddress = 1651275622,
        previousUri = 1651275629, nextLog = 1651275635,
        currentVersion = 1667329140, keywordsAvailable = 1667330917,
        containerList = 1667460464, currentQuery = 1667654002,
        previousOptions = 1667916660, windowLength = 1668049255,
        userDataEnabled = 1668309876, nextHandler = 1668313968,
        categoryHandle = 1668511592, activeVariable = 1668641395,
        logInstance = 1668689969, activeSession = 1668689970,
        activeQuery = 1668689971, activePropStore = 1668689972,
        captionSet = 1668689973, childAddress = 1668689974,
        addressSet = 1668689975, lastUrl = 1668689976,
        timerAvailable = 1668689977, userDataMap = 1668690224,
        managerInstance = 1668690225, urlInstance = 1668690226,
        keywordsCollection = 1668690227, logEnabled = 1668690228,
        filterMap = 1668690229, nextLock = 1668690230,
        sessionPosition = 1668690231, activeLog = 1668690232,
        uriLength = 1668690233, filterInstance = 1668690480,
        timerCollection = 1668690481, namesCollection = 1668690482,
        nodeMap = 1668690483, lockToken = 1668690484,
        outputHandle = 1668690485, lineMap = 1668690486,
        timerDisposed = 1668690487, idToken = 1668690488,
        wrapperToken = 1668690489, urlCache = 1668690736,
        sessionCollection = 1668690737, activeCancel = 1668690738,
        containerCount = 1668690739, sessionDisposed = 1668690740,
        categoryCount = 1668690741, lastManager = 1668690742,
        nextSyncObject = 1668690743, generatorHeader = 1668690744,
        wrapperLength = 1668690745, activeWindow = 1668690992,
        activeName = 1668690993, childCancel = 1668690994,
        keywordsMap = 1668690995, nodeList = 1668690996,
        lineAvailable = 1668690997, firstName = 1668690998,
        nameMap = 1668690999, activeMessage = 1668691000,
        currentKeywords = 1668691001, reason = 1668691248,
        categoryMap = 1668691249, generatorPosition = 1668691250,
        categoryID = 1668691251, syncObjectAvailable = 1668691252,
        logPosition = 1668691253, handlerList = 1668691254,
        valuesList = 1668691255, syncObjectLength = 1668691256,
        filterCache = 1668691257, previousVersion = 1668691504,
        generator = 1668691505, fontPosition = 1668691506,
        handlerInitialized = 1668691507, activeUri = 1668691508,
        namesCache = 1668691509, nameInitialized = 1668691510,
        querySet = 1668691511, containerToken = 1668691512,
        userDataPosition = 1668691513, nameLength = 1668691760,
        previousUserData = 1668691761, uriInstance = 1668691762,
        rootId = 1668691763, fontSet = 1668691764,
        rootSyncObject = 1668691765, activeKeywords = 1668691766,
        wrapperInstance = 1668691767, valuesID = 1668691768,
        fontCollection = 1668691769, optionsDisposed = 1668692016,
        lastOutput = 1668692017, addressAvailable = 1668692018,
        uriHeader = 1668692019, rootColor = 1668692020,
        firstPath = 1668692021, cancelList = 1668692022,
        activeValues = 1668692023, sessionHeader = 1668692024,
        parentCaption = 1668692025, addressMap = 1668692272,
        lockInitialized = 1668692273, propStoreHeader = 1668692274,
        logMap = 1668692275, versionID = 1668692276,
        cancelMap = 1668692277, nextKeywords = 1668692278,
        cancelCache = 1668692279, nextUrl = 1668692280,
        /// <summary>
        /// This value, 1664249955, is smaller than the 1668692281 just before it, which confirms
        /// that the list is not sorted by value.
        /// </summary>
        pathLength = 1668692281, variableHandle = 1664249955,
        parentLine = 1664250723, handlerHeader = 1684632436,
        firstFont = 1684826471, previousContainer = 1684959085,
        windowCount = 1685351539, currentCaption = 1702391924,
        firstFilter = 1717660788, idPosition = 1718185522,
        logDisposed = 1718185523, generatorInitialized = 1718185569,
        nodeHeader = 1718378851, parentFilter = 1718772067,
        wrapperPosition = 1719101796, timerInitialized = 1751215206,
        lastName = 1751215214, windowList = 1751215220,
        syncObjectList = 1751741300, optionsAvailable = 1751871073,
        cancelAvailable = 1751935335, dataInitialized = 1752065900,
        activePath = 1752132207, handlerDisposed = 1752656228,
        variableToken = 1768843636, lockInstance = 1769172844,
        variableHeader = 1769234796, wrapperCache = 1784769652,
        nodePosition = 1785739064, variableCache = 1785739315,
        url = 1785739568, childLine = 1785737268,
        dataSet = 1801810542, userDataAvailable = 1818649188,
        propStoreID = 1818847073, cancelEnabled = 1818914159,
        outputAvailable = 1819178349, propStoreCollection = 1819239276,
        outputEnabled = 1819570785, colorHeader = 1819570797,
        lastLine = 1835102827, messageHeader = 1835361330,
        childWrapper = 1835361385, filterDisposed = 1835496043,
        rootVariable = 1835756907, activeFont = 1836279156,
        childNode = 1851878516, childSession = 1852597099,
        keywordsDisposed = 1853188980, nextUri = 1853189490,
        dataDisposed = 1869509997, keywordsCount = 1869636196,
        versionCollection = 1869767790, idCollection = 1869770349,
        uriDisposed = 1885432948, keywordsList = 1885561200,
        handlerCache = 1886088801, previousReason = 1886287213,
        generatorID = 1886545254, filterHeader = 1886545267,
        wrapperSet = 1886614630, captionCount = 1886614643,
        namesMap = 1886873956, colorList = 1903651172,
        parentColor = 1918987876, fontInitialized = 1919118452,
        firstLog = 1919644262, outputDisposed = 1919707495,
        idEnabled = 1919969382, nameToken = 1920229988,
        childWindow = 1920232545, nameHeader = 1920232557,
        captionLength = 1920295545, versionInstance = 1920365166,
        nextOptions = 1935764596, queryToken = 1936289382,
        firstMessage = 1936292453, rootCaption = 1936548720,
        uriPosition = 1936552044, firstData = 1936928817,
        captionID = 1936928818, filterCollection = 1936928819,
        previousUrl = 1936928820, outputInitialized = 1936928821,
        messageHandle = 1936928822, firstWrapper = 1936928823,
        activeWrapper = 1936928824, nodeAvailable = 1936928825,
        childCategory = 1936929072, queryInstance = 1936929073,
        activeSyncObject = 1936929074, userDataLength = 1936929075,
        managerCache = 1936929076, propStore = 1936929077,
        filterEnabled = 1936929078, currentUserData = 1936929079,
        previousCancel = 1936929080, nextNames = 1936929081,
        currentNames = 1936929328, outputInstance = 1936946297,
        activeGenerator = 1937007464, firstId = 1937072755,
        firstWindow = 1937076339, cancelHandle = 1937208168,
        lineList = 1953068140, dataHandle = 1953131887,
        uri = 1953390957, outputLength = 1953396077,
        filterList = 1953653092, managerPosition = 1953982820,
        colorAvailable = 1970170211, fontEnabled = 1986096244,
        lockEnabled = 1986098293, previousWindow = 1986359924,
        rootLine = 1986552172, parentLock = 1986686319,
        addressList = 1986752097, addressInitialized = 1986753134,
        lineInstance = 1987076460, variableLength = 1987212338,
        /// <summary>
        /// At 2053468783 this is the largest value in the enum, and it still fits under
        /// int.MaxValue (2147483647). A constant above that limit would not compile unless the
        /// enum's underlying type were widened.
        /// </summary>
        userData = 1987212402, nextManager = 2053468783,
    }

    /// <summary>
    /// Any method that takes a BitmapTree and returns an int can be bound to this delegate, as a
    /// lambda, method group or anonymous method. Because the delegate is internal, only code in the
    /// same assembly can name it or declare fields of its type.
    /// </summary>
    internal delegate int ProjectOptions (BitmapTree context);
}
