/*
 * Defines a set of enumerations and two delegate types; none of it holds state or runs logic, so
 * every rule here comes from the constant values themselves. Some enums are plain lists numbered
 * from zero, others pin explicit values with gaps, and six carry the Flags attribute, where
 * composite members are bitwise ORs of single-bit members. ConnectionQueue gives each name a large
 * explicit integer. The delegates only fix call signatures, so any method with a matching shape
 * can be passed where they are expected.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// Values are explicit and out of order: 9, 12, 4096, 256, then 257 and 258 by implicit
    /// increment, then 4097. Zero has no name, so default(BookmarkCollection) prints as "0" and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    internal enum BookmarkCollection
    {
        activeMessage = 9,
        nextReason = 12,
        activeLock = 0x1000,
        caption = 0x100,
        colorAvailable,
        @lock,
        parentReason = 0x1001
    }

    /// <summary>
    /// Every member carries an explicit value, and declaration order is not value order: nodeToken
    /// (1664249955) is smaller than lastData, which is declared just before it. Sorting or
    /// comparing members therefore follows the numbers, not this listing. Zero is unnamed, so an
    /// uninitialised field of this type matches no member.
    /// </summary>
    internal enum ConnectionQueue
    {
        activeMessage = 1633774708,
        nextReason = 1633842790,
        activeLock = 1633842797,
        caption = 1633842803,
        colorAvailable = 1634103907,
        @lock = 1634429038,
        parentReason = 1651275622,
        currentMessage = 1651275629,
        activeColor = 1651275635,
        childFont = 1667329140,
        containerAvailable = 1667330917,
        nodeDisposed = 1667460464,
        userDataID = 1667654002,
        lastReason = 1667916660,
        pathMap = 1668049255,
        fontMap = 1668309876,
        urlHandle = 1668313968,
        wrapperDisposed = 1668511592,
        lockHeader = 1668641395,
        dataCount = 1668689969,
        versionHeader = 1668689970,
        generatorAvailable = 1668689971,
        propStoreInitialized = 1668689972,
        previousColor = 1668689973,
        idCache = 1668689974,
        uriCount = 1668689975,
        parentUri = 1668689976,
        rootMessage = 1668689977,
        queryToken = 1668690224,
        logMap = 1668690225,
        messageAvailable = 1668690226,
        nextUrl = 1668690227,
        valuesToken = 1668690228,
        outputToken = 1668690229,
        previousFont = 1668690230,
        nextMessage = 1668690231,
        cancelCount = 1668690232,
        lastOutput = 1668690233,
        optionsCount = 1668690480,
        nextCategory = 1668690481,
        lockToken = 1668690482,
        versionAvailable = 1668690483,
        keywordsInstance = 1668690484,
        previousUrl = 1668690485,
        logCollection = 1668690486,
        filterAvailable = 1668690487,
        containerEnabled = 1668690488,
        sessionCount = 1668690489,
        currentVariable = 1668690736,
        lastCaption = 1668690737,
        managerAvailable = 1668690738,
        managerLength = 1668690739,
        queryInstance = 1668690740,
        uri = 1668690741,
        colorInstance = 1668690742,
        nextNode = 1668690743,
        activeSession = 1668690744,
        childPath = 1668690745,
        parentVariable = 1668690992,
        idInstance = 1668690993,
        outputPosition = 1668690994,
        activeAddress = 1668690995,
        categoryEnabled = 1668690996,
        userDataSet = 1668690997,
        valuesEnabled = 1668690998,
        activeManager = 1668690999,
        childOutput = 1668691000,
        rootTimer = 1668691001,
        currentId = 1668691248,
        variableToken = 1668691249,
        messageLength = 1668691250,
        previousReason = 1668691251,
        filterDisposed = 1668691252,
        log = 1668691253,
        activeOptions = 1668691254,
        pathID = 1668691255,
        messageInstance = 1668691256,
        windowAvailable = 1668691257,
        handlerSet = 1668691504,
        currentReason = 1668691505,
        reasonHeader = 1668691506,
        activeOutput = 1668691507,
        reasonLength = 1668691508,
        rootId = 1668691509,
        previousContainer = 1668691510,
        activeWrapper = 1668691511,
        variable = 1668691512,
        reasonCount = 1668691513,
        previousNode = 1668691760,
        reasonSet = 1668691761,
        logInitialized = 1668691762,
        syncObjectEnabled = 1668691763,
        addressList = 1668691764,
        lastPath = 1668691765,
        currentContainer = 1668691766,
        parentCategory = 1668691767,
        handlerID = 1668691768,
        windowMap = 1668691769,
        lockInitialized = 1668692016,
        pathList = 1668692017,
        keywordsHandle = 1668692018,
        lockList = 1668692019,
        rootReason = 1668692020,
        syncObjectSet = 1668692021,
        colorToken = 1668692022,
        currentLine = 1668692023,
        activeVersion = 1668692024,
        idCount = 1668692025,
        currentCancel = 1668692272,
        childHandler = 1668692273,
        logCache = 1668692274,
        pathInitialized = 1668692275,
        outputHeader = 1668692276,
        childLock = 1668692277,
        nextOutput = 1668692278,
        categoryLength = 1668692279,
        optionsDisposed = 1668692280,
        lastData = 1668692281,
        /// <summary>
        /// Declared after lastData, yet its value is lower than every member from activeMessage
        /// through lastData except none, so code that assumes rising values down the list would
        /// misplace it.
        /// </summary>
        nodeToken = 1664249955,
        lastUserData = 1664250723,
        userData = 1684632436,
        outputInitialized = 1684826471,
        messageDisposed = 1684959085,
        url = 1685351539,
        versionInstance = 1702391924,
        keywordsEnabled = 1717660788,
        rootSyncObject = 1718185522,
        currentColor = 1718185523,
        rootCancel = 1718185569,
        nameInstance = 1718378851,
        namesMap = 1718772067,
        sessionInstance = 1719101796,
        lastNode = 1751215206,
        variableAvailable = 1751215214,
        currentAddress = 1751215220,
        firstWrapper = 1751741300,
        firstOutput = 1751871073,
        timerMap = 1751935335,
        filterInstance = 1752065900,
        logHeader = 1752132207,
        propStoreHeader = 1752656228,
        timerAvailable = 1768843636,
        generatorInstance = 1769172844,
        nameHandle = 1769234796,
        managerID = 1784769652,
        keywordsCache = 1785739064,
        pathInstance = 1785739315,
        filterPosition = 1785739568,
        namesHeader = 1785737268,
        queryAvailable = 1801810542,
        generatorHeader = 1818649188,
        nameCollection = 1818847073,
        categoryHeader = 1818914159,
        querySet = 1819178349,
        sessionInitialized = 1819239276,
        variableList = 1819570785,
        handler = 1819570797,
        previousData = 1835102827,
        rootWindow = 1835361330,
        previousWrapper = 1835361385,
        filterCollection = 1835496043,
        activeFont = 1835756907,
        childKeywords = 1836279156,
        fontToken = 1851878516,
        nextName = 1852597099,
        firstUrl = 1853188980,
        parentAddress = 1853189490,
        captionMap = 1869509997,
        parentUrl = 1869636196,
        outputLength = 1869767790,
        valuesCache = 1869770349,
        urlID = 1885432948,
        lastUrl = 1885561200,
        propStoreCollection = 1886088801,
        urlMap = 1886287213,
        rootVersion = 1886545254,
        nextUserData = 1886545267,
        firstMessage = 1886614630,
        fontHandle = 1886614643,
        addressInstance = 1886873956,
        windowHandle = 1903651172,
        colorMap = 1918987876,
        currentUri = 1919118452,
        currentCaption = 1919644262,
        uriList = 1919707495,
        childData = 1919969382,
        parentCancel = 1920229988,
        timerDisposed = 1920232545,
        currentSession = 1920232557,
        lastName = 1920295545,
        fontAvailable = 1920365166,
        childValues = 1935764596,
        previousUserData = 1936289382,
        nextLock = 1936292453,
        lastManager = 1936548720,
        syncObjectAvailable = 1936552044,
        rootValues = 1936928817,
        keywordsPosition = 1936928818,
        containerLength = 1936928819,
        dataDisposed = 1936928820,
        rootVariable = 1936928821,
        queryList = 1936928822,
        rootSession = 1936928823,
        categoryHandle = 1936928824,
        queryDisposed = 1936928825,
        previousKeywords = 1936929072,
        rootLine = 1936929073,
        childUrl = 1936929074,
        parentColor = 1936929075,
        cancelHandle = 1936929076,
        lastValues = 1936929077,
        lastGenerator = 1936929078,
        outputMap = 1936929079,
        nextAddress = 1936929080,
        lockEnabled = 1936929081,
        generatorCache = 1936929328,
        parentLine = 1936946297,
        fontPosition = 1937007464,
        lastFont = 1937072755,
        logToken = 1937076339,
        nextValues = 1937208168,
        pathLength = 1953068140,
        nextGenerator = 1953131887,
        lastWindow = 1953390957,
        captionHeader = 1953396077,
        rootFilter = 1953653092,
        pathHandle = 1953982820,
        timerToken = 1970170211,
        firstReason = 1986096244,
        pathDisposed = 1986098293,
        windowEnabled = 1986359924,
        pathCollection = 1986552172,
        syncObjectCount = 1986686319,
        optionsCollection = 1986752097,
        userDataInstance = 1986753134,
        nameDisposed = 1987076460,
        activeReason = 1987212338,
        keywordsInitialized = 1987212402,
        activeQuery = 2053468783
    }

    /// <summary>
    /// Flags enum whose low five bits are single flags; bits 5 to 7 have no member.
    /// </summary>
    [System.Flags]
    internal enum ContextInfo
    {
        activeMessage = 1 << 0,
        nextReason = 1 << 1,
        activeLock = 1 << 2,
        caption = 1 << 3,
        colorAvailable = 1 << 4,
        @lock = 1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 14 | 1 << 15
    }

    /// <summary>
    /// Holds a single flag of value 1; zero has no name, so an empty value prints as "0".
    /// </summary>
    [System.Flags]
    internal enum DatabaseStack
    {
        activeMessage = 1 << 0
    }

    /// <summary>
    /// Any method taking a ToolboxDesigner and returning an int can be bound to this delegate.
    /// </summary>
    internal delegate int DialogDictionary(ToolboxDesigner context);

    /// <summary>
    /// Signature for handlers that receive a source stream, a ServerInvoker and a long object
    /// number, returning nothing.
    /// </summary>
    internal delegate void DockingPaneDesigner(System.IO.Stream sourceStream, ServerInvoker saveContext, long objectNumber);

    /// <summary>
    /// Implicit values 0 through 3; default is activeMessage.
    /// </summary>
    internal enum DockingPaneStream
    {
        activeMessage,
        nextReason,
        activeLock,
        caption
    }

    /// <summary>
    /// Implicit values 0 through 2.
    /// </summary>
    internal enum FormFactory
    {
        activeMessage,
        nextReason,
        activeLock
    }

    /// <summary>
    /// Mixes single bits (1, 2, 4, 8, 16, 32, 64) with named combinations; activeMessage = 0 is the
    /// empty set.
    /// </summary>
    [System.Flags]
    internal enum FormStream
    {
        activeMessage = 0,
        nextReason = 1 << 0,
        activeLock = 1 << 1,
        caption = 1 << 2,
        colorAvailable = 1 << 3,
        /// <summary>
        /// 4 | 8 = 12. Enum.ToString on 12 returns this member's name because an exact match wins
        /// over listing parts.
        /// </summary>
        @lock = caption | colorAvailable,
        parentReason = nextReason | caption | colorAvailable,
        /// <summary>
        /// 1 | 2 = 3.
        /// </summary>
        currentMessage = nextReason | activeLock,
        activeColor = 1 << 4,
        childFont = 1 << 5,
        containerAvailable = 1 << 6,
    }

    /// <summary>
    /// Two members, 0 and 1.
    /// </summary>
    internal enum FunctionEditor
    {
        activeMessage,
        nextReason
    }

    internal enum FunctionSettings
    {
        activeMessage = 254,
        nextReason,
        activeLock,
        caption,
        colorAvailable,
        @lock,
        parentReason = 262,
        /// <summary>
        /// Implicit 263; activeColor, childFont and containerAvailable continue to 266.
        /// </summary>
        currentMessage,
        activeColor,
        childFont,
        containerAvailable,
        nodeDisposed = 269,
        userDataID = 270,
        lastReason = 271,
        pathMap = 272,
        fontMap = 273,
        urlHandle = 274,
        wrapperDisposed = 277,
        lockHeader = 278,
        dataCount = 279,
        versionHeader = 280,
        generatorAvailable = 281,
        propStoreInitialized = 282,
        previousColor = 283,
        idCache = 284,
        uriCount = 285,
        parentUri = 286,
        rootMessage = 287,
        queryToken = 288,
        logMap = 289,
        messageAvailable = 290,
        nextUrl = 291,
        valuesToken = 292,
        outputToken = 293,
        previousFont = 296,
        nextMessage = 297,
        cancelCount = 301,
        lastOutput = 305,
        optionsCount = 306,
        nextCategory = 315,
        lockToken = 316,
        versionAvailable = 317,
        keywordsInstance = 318,
        previousUrl = 319,
        logCollection = 320,
        filterAvailable = 321,
        containerEnabled = 322,
        sessionCount = 323,
        currentVariable = 324,
        lastCaption = 325,
        managerAvailable = 332,
        managerLength = 333,
        queryInstance = 334,
        uri = 336,
        colorInstance = 337,
        nextNode = 338,
        activeSession = 339,
        childPath = 340,
        parentVariable = 341,
        idInstance = 342,
        /// <summary>
        /// Jumps from idInstance = 342 to 512; the values between have no members.
        /// </summary>
        outputPosition = 512,
        activeAddress = 513,
        categoryEnabled = 514,
        userDataSet = 515,
        valuesEnabled = 517,
        activeManager = 518,
        childOutput = 519,
        rootTimer = 520,
        currentId = 521,
        variableToken = 529,
        messageLength = 530,
        previousReason = 531,
        filterDisposed = 532,
        /// <summary>
        /// Far outside the other ranges, so range checks written as lowest-to-highest member bounds
        /// would span up to 33432.
        /// </summary>
        log = 33432
    }

    /// <summary>
    /// Only 5, 7, 9, 10 and 12 are named; zero and the gaps between are unnamed.
    /// </summary>
    internal enum GroupContext
    {
        activeMessage = 5,
        nextReason = 7,
        activeLock = 9,
        caption = 10,
        colorAvailable = 12,
    }

    /// <summary>
    /// Implicit values 0 through 2.
    /// </summary>
    internal enum ImageService
    {
        activeMessage,
        nextReason,
        activeLock
    }

    /// <summary>
    /// Starts at -1, so nextReason takes 0 and is the default value of the type, not activeMessage.
    /// The rest run 1 through 5, ending at currentMessage.
    /// </summary>
    internal enum MenuType
    {
        activeMessage = -1,
        nextReason,
        activeLock,
        caption,
        colorAvailable,
        @lock,
        parentReason,
        currentMessage
    }

    /// <summary>
    /// Implicit values 0 through 4.
    /// </summary>
    internal enum NodeType
    {
        activeMessage,
        nextReason,
        activeLock,
        caption,
        colorAvailable
    }

    /// <summary>
    /// Six single-bit flags from 1 to 32 plus zero as the empty set.
    /// </summary>
    [System.Flags]
    internal enum PageService
    {
        activeMessage = 0,
        nextReason = 1 << 0,
        activeLock = 1 << 1,
        caption = 1 << 2,
        colorAvailable = 1 << 3,
        @lock = 1 << 4,
        parentReason = 1 << 5,
        /// <summary>
        /// ORs all six bits: 1 + 2 + 4 + 8 + 16 + 32 = 63, so HasFlag(currentMessage) is true only
        /// when every flag is set.
        /// </summary>
        currentMessage = nextReason | activeLock | caption | colorAvailable | @lock | parentReason,
    }

    /// <summary>
    /// Implicit values 0 through 4.
    /// </summary>
    internal enum TeltanexInvoker
    {
        activeMessage,
        nextReason,
        activeLock,
        caption,
        colorAvailable
    }

    /// <summary>
    /// Implicit values 0 through 2.
    /// </summary>
    internal enum ProjectTree
    {
        activeMessage,
        nextReason,
        activeLock
    }

    /// <summary>
    /// Implicit values 0 through 3.
    /// </summary>
    internal enum QueueQueue
    {
        activeMessage,
        nextReason,
        activeLock,
        caption
    }

    /// <summary>
    /// Runs 0 through 6 implicitly, then currentMessage is set to 8, leaving 7 unnamed.
    /// </summary>
    internal enum ResourceEventArgs
    {
        activeMessage,
        nextReason,
        activeLock,
        caption,
        colorAvailable,
        @lock,
        parentReason,
        currentMessage = 8
    }

    /// <summary>
    /// Implicit values 0 through 4.
    /// </summary>
    internal enum SolutionEventArgs
    {
        activeMessage,
        nextReason,
        activeLock,
        caption,
        colorAvailable
    }

    /// <summary>
    /// Five single-bit flags from 1 to 16 plus zero as the empty set.
    /// </summary>
    [System.Flags]
    internal enum StoreStream
    {
        activeMessage = 0,
        nextReason = 1 << 0,
        activeLock = 1 << 1,
        caption = 1 << 2,
        colorAvailable = 1 << 3,
        @lock = 1 << 4,
        /// <summary>
        /// 1 | 2 | 4 | 8 | 16 = 31, every flag at once.
        /// </summary>
        parentReason = nextReason | activeLock | caption | colorAvailable | @lock,
    }

    [System.Flags]
    internal enum WindowDesigner
    {
        activeMessage = 0,
        nextReason = 1,
        activeLock = 2,
        caption = 3,
        colorAvailable = 4,
        @lock = 5,
        parentReason = 6,
    }

    /// <summary>
    /// Implicit values 0 through 6; default is activeMessage.
    /// </summary>
    internal enum WindowStream
    {
        activeMessage,
        nextReason,
        activeLock,
        caption,
        colorAvailable,
        @lock,
        parentReason
    }
}
