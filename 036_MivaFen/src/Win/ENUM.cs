/*
 * Defines only internal int-backed enumerations that serve as named constants in the MivaFen.Win
 * namespace, with no methods, shared state or required call order. Most of the enums number their
 * members implicitly from zero. ConnectionToken, FileType and ContextTable pin every member to an
 * explicit value with gaps, and other code must match those values exactly. DatabaseType is a
 * bit-flag set with composite members, and BitmapSerializer and FileStack each give two names to
 * one value. The same member names recur across enums, but each enum is a distinct type, so a cast
 * from one to another carries the integer value, not the name.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// Members take implicit values 0 through 3, so default(ActivityToken) is nextWrapper.
    /// Appending a member is harmless, but inserting or reordering one renumbers every later member
    /// and changes any integer that was stored or compared.
    /// </summary>
    internal enum ActivityToken
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed
    }

    /// <summary>
    /// Numbered implicitly 0 through 3 until currentAddress, which is pinned back to 3.
    /// </summary>
    internal enum BitmapSerializer
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed,
        /// <summary>
        /// Shares the value 3 with wrapperDisposed, so the two names compare equal and are
        /// interchangeable. ToString or Enum.GetName on 3 may return either name, and a switch
        /// cannot carry case labels for both because they are the same constant.
        /// </summary>
        currentAddress = 3,
    }

    /// <summary>
    /// Every member has an explicit int value, so members can be moved or reordered without
    /// changing what they stand for. A value should not be edited unless every place that produces
    /// or reads it changes too.
    /// </summary>
    internal enum ConnectionToken
    {
        /// <summary>
        /// An int cast to ConnectionToken that matches none of these values is still legal and
        /// simply has no name; Enum.IsDefined tells a declared code from an undeclared one.
        /// </summary>
        nextWrapper = 1633774708,
        lockList = 1633842790,
        optionsHandle = 1633842797,
        wrapperDisposed = 1633842803,
        currentAddress = 1634103907,
        keywordsCache = 1634429038,
        filterHeader = 1651275622,
        previousGenerator = 1651275629,
        filterToken = 1651275635,
        wrapperID = 1667329140,
        cancelID = 1667330917,
        urlToken = 1667460464,
        messageID = 1667654002,
        propStore = 1667916660,
        rootCaption = 1668049255,
        nodeCache = 1668309876,
        firstVersion = 1668313968,
        containerInitialized = 1668511592,
        filterAvailable = 1668641395,
        firstMessage = 1668689969,
        childId = 1668689970,
        wrapperList = 1668689971,
        previousFilter = 1668689972,
        query = 1668689973,
        syncObjectInstance = 1668689974,
        pathPosition = 1668689975,
        previousData = 1668689976,
        sessionCount = 1668689977,
        nameToken = 1668690224,
        windowPosition = 1668690225,
        valuesList = 1668690226,
        valuesCount = 1668690227,
        activePropStore = 1668690228,
        currentSession = 1668690229,
        urlInstance = 1668690230,
        lastLog = 1668690231,
        firstAddress = 1668690232,
        wrapperInstance = 1668690233,
        captionDisposed = 1668690480,
        keywordsCount = 1668690481,
        pathEnabled = 1668690482,
        colorHandle = 1668690483,
        rootId = 1668690484,
        rootContainer = 1668690485,
        currentUrl = 1668690486,
        activePath = 1668690487,
        parentOutput = 1668690488,
        managerAvailable = 1668690489,
        categorySet = 1668690736,
        addressList = 1668690737,
        categoryCache = 1668690738,
        nextOptions = 1668690739,
        rootWrapper = 1668690740,
        previousCategory = 1668690741,
        parentSyncObject = 1668690742,
        timerDisposed = 1668690743,
        urlPosition = 1668690744,
        colorCount = 1668690745,
        rootTimer = 1668690992,
        categoryLength = 1668690993,
        valuesCollection = 1668690994,
        valuesID = 1668690995,
        optionsToken = 1668690996,
        reasonAvailable = 1668690997,
        versionDisposed = 1668690998,
        sessionSet = 1668690999,
        lastCancel = 1668691000,
        managerSet = 1668691001,
        pathDisposed = 1668691248,
        cancelInitialized = 1668691249,
        valuesInstance = 1668691250,
        previousCancel = 1668691251,
        nameLength = 1668691252,
        activeOutput = 1668691253,
        lineMap = 1668691254,
        urlMap = 1668691255,
        colorInstance = 1668691256,
        childFont = 1668691257,
        containerAvailable = 1668691504,
        timerEnabled = 1668691505,
        sessionDisposed = 1668691506,
        propStoreHeader = 1668691507,
        messageMap = 1668691508,
        parentUrl = 1668691509,
        nextVariable = 1668691510,
        windowInitialized = 1668691511,
        sessionList = 1668691512,
        timerInstance = 1668691513,
        variableDisposed = 1668691760,
        rootVariable = 1668691761,
        propStoreSet = 1668691762,
        lockLength = 1668691763,
        caption = 1668691764,
        previousColor = 1668691765,
        previousSession = 1668691766,
        rootSession = 1668691767,
        variableAvailable = 1668691768,
        cancelDisposed = 1668691769,
        firstCancel = 1668692016,
        handlerSet = 1668692017,
        parentAddress = 1668692018,
        timerList = 1668692019,
        variableHeader = 1668692020,
        pathInstance = 1668692021,
        windowID = 1668692022,
        currentKeywords = 1668692023,
        userDataHeader = 1668692024,
        categoryCount = 1668692025,
        lockID = 1668692272,
        rootManager = 1668692273,
        timerID = 1668692274,
        pathInitialized = 1668692275,
        handlerToken = 1668692276,
        nextId = 1668692277,
        linePosition = 1668692278,
        namesMap = 1668692279,
        nodeHeader = 1668692280,
        activeMessage = 1668692281,
        /// <summary>
        /// From here the values stop ascending: lastQuery is smaller than activeMessage just above
        /// it. Ordering comparisons or range checks over this enum therefore do not follow
        /// declaration order.
        /// </summary>
        lastQuery = 1664249955,
        pathAvailable = 1664250723,
        nextOutput = 1684632436,
        rootOutput = 1684826471,
        syncObjectCount = 1684959085,
        idHeader = 1685351539,
        managerCount = 1702391924,
        messageCount = 1717660788,
        activeCaption = 1718185522,
        messageHandle = 1718185523,
        previousSyncObject = 1718185569,
        reasonCollection = 1718378851,
        reasonHeader = 1718772067,
        idSet = 1719101796,
        propStoreID = 1751215206,
        namesSet = 1751215214,
        namesAvailable = 1751215220,
        captionSet = 1751741300,
        reasonInstance = 1751871073,
        optionsSet = 1751935335,
        childName = 1752065900,
        filterMap = 1752132207,
        captionLength = 1752656228,
        cancelCollection = 1768843636,
        userDataPosition = 1769172844,
        colorCollection = 1769234796,
        captionInstance = 1784769652,
        nextPropStore = 1785739064,
        lastNode = 1785739315,
        currentFont = 1785739568,
        parentId = 1785737268,
        categoryInitialized = 1801810542,
        parentNames = 1818649188,
        variableLength = 1818847073,
        dataSet = 1818914159,
        containerPosition = 1819178349,
        optionsEnabled = 1819239276,
        lastSyncObject = 1819570785,
        urlLength = 1819570797,
        firstQuery = 1835102827,
        queryID = 1835361330,
        firstValues = 1835361385,
        nameHandle = 1835496043,
        pathCollection = 1835756907,
        reasonList = 1836279156,
        parentSession = 1851878516,
        wrapperHeader = 1852597099,
        parentKeywords = 1853188980,
        cancelHeader = 1853189490,
        previousAddress = 1869509997,
        categoryID = 1869636196,
        lastLine = 1869767790,
        firstWindow = 1869770349,
        reasonSet = 1885432948,
        childSyncObject = 1885561200,
        addressCount = 1886088801,
        optionsCollection = 1886287213,
        outputCollection = 1886545254,
        nextTimer = 1886545267,
        sessionInitialized = 1886614630,
        rootCategory = 1886614643,
        namesHeader = 1886873956,
        queryToken = 1903651172,
        timerCollection = 1918987876,
        sessionInstance = 1919118452,
        queryHandle = 1919644262,
        activeLock = 1919707495,
        nextFont = 1919969382,
        nameHeader = 1920229988,
        pathID = 1920232545,
        optionsInstance = 1920232557,
        previousCaption = 1920295545,
        rootCancel = 1920365166,
        lastVersion = 1935764596,
        parentUri = 1936289382,
        syncObjectCache = 1936292453,
        lockPosition = 1936548720,
        optionsCount = 1936552044,
        wrapperCache = 1936928817,
        namesToken = 1936928818,
        dataInstance = 1936928819,
        userDataMap = 1936928820,
        childLock = 1936928821,
        firstManager = 1936928822,
        queryInstance = 1936928823,
        propStoreInstance = 1936928824,
        versionPosition = 1936928825,
        firstLine = 1936929072,
        lockHeader = 1936929073,
        nodeToken = 1936929074,
        syncObjectHandle = 1936929075,
        lastMessage = 1936929076,
        firstNames = 1936929077,
        childContainer = 1936929078,
        childKeywords = 1936929079,
        lastContainer = 1936929080,
        lastWindow = 1936929081,
        messageList = 1936929328,
        pathCache = 1936946297,
        reasonID = 1937007464,
        parentLog = 1937072755,
        urlHeader = 1937076339,
        outputCount = 1937208168,
        cancelCount = 1953068140,
        pathLength = 1953131887,
        nodeLength = 1953390957,
        generatorHandle = 1953396077,
        queryInitialized = 1953653092,
        reasonPosition = 1953982820,
        lockInstance = 1970170211,
        childData = 1986096244,
        lastVariable = 1986098293,
        childPropStore = 1986359924,
        activeUri = 1986552172,
        filterLength = 1986686319,
        queryLength = 1986752097,
        propStoreToken = 1986753134,
        outputPosition = 1987076460,
        generatorInstance = 1987212338,
        currentCancel = 1987212402,
        /// <summary>
        /// The largest value in the enum, still below int.MaxValue, so every member fits the
        /// default int backing.
        /// </summary>
        dataDisposed = 2053468783
    }

    /// <summary>
    /// Values 5, 7, 9, 10 and 12 leave gaps and skip zero. As a result, default(ContextTable),
    /// which is what an uninitialised field of this type holds, is 0 and matches no named member.
    /// Code that needs a real member must assign one explicitly.
    /// </summary>
    internal enum ContextTable
    {
        nextWrapper = 5,
        lockList = 7,
        optionsHandle = 9,
        wrapperDisposed = 10,
        currentAddress = 12
    }

    /// <summary>
    /// With [Flags], the values are meant to be OR-ed together. lockList (1), optionsHandle (2),
    /// wrapperDisposed (4), currentAddress (8), filterToken (16), wrapperID (32) and cancelID (64)
    /// are single bits, while the other members are combinations of them. For example, lockList |
    /// wrapperDisposed is 5, which ToString renders as "lockList, wrapperDisposed".
    /// </summary>
    [System.Flags]
    internal enum DatabaseType
    {
        /// <summary>
        /// Zero means no bits are set. HasFlag(DatabaseType.nextWrapper) is true for every value,
        /// so test for this member with equality instead.
        /// </summary>
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed = 4,
        currentAddress = 8,
        /// <summary>
        /// 12 is wrapperDisposed | currentAddress (4 | 8). Any value with both bits set also
        /// satisfies HasFlag(keywordsCache), and ToString on 12 prints "keywordsCache" rather than
        /// the two single flags.
        /// </summary>
        keywordsCache = 12,
        /// <summary>
        /// 13 is keywordsCache plus lockList (8 | 4 | 1), so it carries three single bits at once.
        /// </summary>
        filterHeader = 13,
        /// <summary>
        /// 3 is lockList | optionsHandle (1 | 2). It is declared out of numeric order, but its
        /// value is explicit, so its position in the list does not matter.
        /// </summary>
        previousGenerator = 3,
        filterToken = 0x00000010,
        wrapperID = 0x00000020,
        cancelID = 0x00000040,
    }

    /// <summary>
    /// The first five members are numbered implicitly 0 through 4.
    /// </summary>
    internal enum FileStack
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed,
        currentAddress,
        /// <summary>
        /// Explicitly set to 4, the value currentAddress already receives implicitly. The two names
        /// are therefore equal constants and cannot both be switch case labels.
        /// </summary>
        keywordsCache = 4
    }

    /// <summary>
    /// Every member is explicit and the values ascend, but the list is sparse. It starts at 254,
    /// skips values such as 260, 261 and 267, jumps from 342 to 512 and ends at 33432. Adding 1 to
    /// a member does not reliably give the next member, so walk Enum.GetValues when the declared
    /// set is needed.
    /// </summary>
    internal enum FileType
    {
        nextWrapper = 254,
        lockList = 255,
        optionsHandle = 256,
        wrapperDisposed = 257,
        currentAddress = 258,
        keywordsCache = 259,
        filterHeader = 262,
        previousGenerator = 263,
        filterToken = 264,
        wrapperID = 265,
        cancelID = 266,
        urlToken = 269,
        messageID = 270,
        propStore = 271,
        rootCaption = 272,
        nodeCache = 273,
        firstVersion = 274,
        containerInitialized = 277,
        filterAvailable = 278,
        firstMessage = 279,
        childId = 280,
        wrapperList = 281,
        previousFilter = 282,
        query = 283,
        syncObjectInstance = 284,
        pathPosition = 285,
        previousData = 286,
        sessionCount = 287,
        nameToken = 288,
        windowPosition = 289,
        valuesList = 290,
        valuesCount = 291,
        activePropStore = 292,
        currentSession = 293,
        urlInstance = 296,
        lastLog = 297,
        firstAddress = 301,
        wrapperInstance = 305,
        captionDisposed = 306,
        keywordsCount = 315,
        pathEnabled = 316,
        colorHandle = 317,
        rootId = 318,
        rootContainer = 319,
        currentUrl = 320,
        activePath = 321,
        parentOutput = 322,
        managerAvailable = 323,
        categorySet = 324,
        addressList = 325,
        categoryCache = 332,
        nextOptions = 333,
        rootWrapper = 334,
        previousCategory = 336,
        parentSyncObject = 337,
        timerDisposed = 338,
        urlPosition = 339,
        colorCount = 340,
        rootTimer = 341,
        categoryLength = 342,
        /// <summary>
        /// Numbering restarts at 512 after categoryLength at 342, leaving 343 through 511 unnamed.
        /// </summary>
        valuesCollection = 512,
        valuesID = 513,
        optionsToken = 514,
        reasonAvailable = 515,
        versionDisposed = 517,
        sessionSet = 518,
        lastCancel = 519,
        managerSet = 520,
        pathDisposed = 521,
        cancelInitialized = 529,
        valuesInstance = 530,
        previousCancel = 531,
        nameLength = 532,
        /// <summary>
        /// Stands far above every other member; a range check that assumes the values stay near 254
        /// to 532 would exclude it.
        /// </summary>
        activeOutput = 33432
    }

    /// <summary>
    /// Implicitly 0 through 3, so an unset field of this type reads as nextWrapper.
    /// </summary>
    internal enum MemoryType
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed
    }

    /// <summary>
    /// Eleven members, numbered implicitly from 0 (nextWrapper) through 10 (cancelID).
    /// </summary>
    internal enum MenuEditor
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed,
        currentAddress,
        keywordsCache,
        filterHeader,
        previousGenerator,
        filterToken,
        wrapperID,
        cancelID
    }

    /// <summary>
    /// Implicitly 0 through 6, ending at filterHeader, and default(MethodScope) is nextWrapper.
    /// </summary>
    internal enum MethodScope
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed,
        currentAddress,
        keywordsCache,
        filterHeader
    }

    /// <summary>
    /// Three members, numbered implicitly 0 through 2.
    /// </summary>
    internal enum Teltanex
    {
        nextWrapper,
        lockList,
        optionsHandle
    }

    /// <summary>
    /// Implicitly 0 through 4; inserting a member before currentAddress would shift its value.
    /// </summary>
    internal enum PluginContext
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed,
        currentAddress
    }

    /// <summary>
    /// Twenty-four members are numbered implicitly from 0, so query at the end is 23. Anything that
    /// stores these as integers depends on this exact order.
    /// </summary>
    internal enum PluginTree
    {
        nextWrapper,
        lockList,
        optionsHandle,
        wrapperDisposed,
        currentAddress,
        keywordsCache,
        filterHeader,
        previousGenerator,
        filterToken,
        wrapperID,
        cancelID,
        urlToken,
        messageID,
        propStore,
        rootCaption,
        nodeCache,
        firstVersion,
        containerInitialized,
        filterAvailable,
        firstMessage,
        childId,
        wrapperList,
        previousFilter,
        /// <summary>
        /// A member added after query would take 24 without disturbing any earlier value.
        /// </summary>
        query
    }
}
