/*
 * Names a long list of int constants that lie between 1633774708 and 2053468783, none of them
 * zero. Code moves between these names and raw ints by cast, so an int keeps its value even when
 * it matches no member, and Enum.IsDefined is how to tell the two apart. The values mostly rise
 * from member to member in runs that step by one, but they break order in places, so neither
 * declaration order nor a neighbour's value predicts a member's number.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// No member is 0, so default(RegistryTree) and any unassigned field of this type have no name.
    /// ToString prints "0" and Enum.IsDefined returns false, which sets a zero apart from every
    /// named value.
    /// </summary>
    internal enum RegistryTree {
        /// <summary>
        /// previousMessage holds the smallest value in the set; any int below 1633774708 is not a
        /// member.
        /// </summary>
        previousMessage = 1633774708,

        wrapperInitialized = 1633842790,

        fontCollection = 1633842797,

        handlerDisposed = 1633842803,

        windowCollection = 1634103907,

        uriLength = 1634429038,

        captionEnabled = 1651275622,

        dataInitialized = 1651275629,

        namesMap = 1651275635,

        uriInstance = 1667329140,

        activeSession = 1667330917,

        activeName = 1667460464,

        generatorCollection = 1667654002,

        nextSyncObject = 1667916660,

        lastReason = 1668049255,

        dataPosition = 1668309876,

        timerDisposed = 1668313968,

        activeNode = 1668511592,

        fontDisposed = 1668641395,

        /// <summary>
        /// From pathHeader (1668689969) to previousContainer (1668689977) each member is one more
        /// than the last, but optionsInstance then jumps by 247 to 1668690224. Runs of one-steps
        /// broken by jumps of 247 continue down to timerPosition, so adding one to a member's value
        /// does not reliably reach the next member.
        /// </summary>
        pathHeader = 1668689969,

        currentId = 1668689970,

        cancelAvailable = 1668689971,

        namesToken = 1668689972,

        idHeader = 1668689973,

        namesHeader = 1668689974,

        firstValues = 1668689975,

        lastOutput = 1668689976,

        previousContainer = 1668689977,

        optionsInstance = 1668690224,

        previousSession = 1668690225,

        colorHandle = 1668690226,

        currentReason = 1668690227,

        filterInstance = 1668690228,

        pathSet = 1668690229,

        filterLength = 1668690230,

        captionDisposed = 1668690231,

        dataToken = 1668690232,

        captionMap = 1668690233,

        reasonSet = 1668690480,

        timerCollection = 1668690481,

        namesLength = 1668690482,

        previousOptions = 1668690483,

        syncObjectEnabled = 1668690484,

        optionsPosition = 1668690485,

        firstCaption = 1668690486,

        colorEnabled = 1668690487,

        wrapperID = 1668690488,

        filterList = 1668690489,

        optionsDisposed = 1668690736,

        namesCollection = 1668690737,

        colorInstance = 1668690738,

        node = 1668690739,

        lineInitialized = 1668690740,

        generatorEnabled = 1668690741,

        valuesAvailable = 1668690742,

        currentUri = 1668690743,

        firstGenerator = 1668690744,

        nextUrl = 1668690745,

        nameMap = 1668690992,

        generatorHandle = 1668690993,

        cancelInstance = 1668690994,

        fontEnabled = 1668690995,

        keywordsCollection = 1668690996,

        handler = 1668690997,

        filterPosition = 1668690998,

        lineCount = 1668690999,

        userDataMap = 1668691000,

        parentId = 1668691001,

        uriList = 1668691248,

        addressID = 1668691249,

        timerInstance = 1668691250,

        userDataDisposed = 1668691251,

        queryCache = 1668691252,

        childPropStore = 1668691253,

        activeData = 1668691254,

        urlCollection = 1668691255,

        activeFont = 1668691256,

        outputDisposed = 1668691257,

        idEnabled = 1668691504,

        filterEnabled = 1668691505,

        parentPath = 1668691506,

        rootPath = 1668691507,

        nextLine = 1668691508,

        urlDisposed = 1668691509,

        handlerCollection = 1668691510,

        lineLength = 1668691511,

        wrapper = 1668691512,

        managerEnabled = 1668691513,

        nextLog = 1668691760,

        logToken = 1668691761,

        optionsCache = 1668691762,

        addressCount = 1668691763,

        dataCollection = 1668691764,

        queryCollection = 1668691765,

        lastWrapper = 1668691766,

        nameCollection = 1668691767,

        windowHandle = 1668691768,

        managerMap = 1668691769,

        addressList = 1668692016,

        propStoreCollection = 1668692017,

        childCategory = 1668692018,

        addressHandle = 1668692019,

        cancelID = 1668692020,

        nameList = 1668692021,

        childData = 1668692022,

        caption = 1668692023,

        containerHeader = 1668692024,

        filterInitialized = 1668692025,

        outputMap = 1668692272,

        activeTimer = 1668692273,

        cancelSet = 1668692274,

        propStoreAvailable = 1668692275,

        firstUrl = 1668692276,

        currentTimer = 1668692277,

        valuesDisposed = 1668692278,

        lockLength = 1668692279,

        categorySet = 1668692280,

        timerPosition = 1668692281,

        /// <summary>
        /// Order breaks here: logList (1664249955) is lower than timerPosition above it, and the
        /// members after it climb again from there. Sorting by value, as Enum.GetValues does, moves
        /// these names ahead of where they are declared.
        /// </summary>
        logList = 1664249955,

        wrapperEnabled = 1664250723,

        keywordsCount = 1684632436,

        sessionLength = 1684826471,

        currentManager = 1684959085,

        categoryHandle = 1685351539,

        categoryMap = 1702391924,

        cancelMap = 1717660788,

        addressInstance = 1718185522,

        lockToken = 1718185523,

        fontList = 1718185569,

        colorCollection = 1718378851,

        outputPosition = 1718772067,

        childUrl = 1719101796,

        windowLength = 1751215206,

        userDataEnabled = 1751215214,

        variableCache = 1751215220,

        valuesPosition = 1751741300,

        cancelEnabled = 1751871073,

        managerLength = 1751935335,

        windowMap = 1752065900,

        lastData = 1752132207,

        childGenerator = 1752656228,

        urlCache = 1768843636,

        sessionToken = 1769172844,

        currentContainer = 1769234796,

        cancelToken = 1784769652,

        valuesCollection = 1785739064,

        parentData = 1785739315,

        nextGenerator = 1785739568,

        /// <summary>
        /// rootValues (1785737268) is lower than nextGenerator before it, another place where
        /// declaration order and value order differ.
        /// </summary>
        rootValues = 1785737268,

        propStoreSet = 1801810542,

        firstPropStore = 1818649188,

        cancelList = 1818847073,

        lineToken = 1818914159,

        logEnabled = 1819178349,

        sessionInitialized = 1819239276,

        nameInitialized = 1819570785,

        fontHandle = 1819570797,

        versionList = 1835102827,

        uriSet = 1835361330,

        lockPosition = 1835361385,

        reasonID = 1835496043,

        queryLength = 1835756907,

        userDataHandle = 1836279156,

        addressCache = 1851878516,

        idHandle = 1852597099,

        timerList = 1853188980,

        syncObjectInstance = 1853189490,

        urlAvailable = 1869509997,

        uriPosition = 1869636196,

        currentSyncObject = 1869767790,

        currentData = 1869770349,

        namesID = 1885432948,

        messageSet = 1885561200,

        uriAvailable = 1886088801,

        keywordsInstance = 1886287213,

        handlerCache = 1886545254,

        propStoreDisposed = 1886545267,

        lockAvailable = 1886614630,

        versionSet = 1886614643,

        nodeInstance = 1886873956,

        namesCount = 1903651172,

        lineMap = 1918987876,

        filterHeader = 1919118452,

        firstHandler = 1919644262,

        nameHeader = 1919707495,

        uriInitialized = 1919969382,

        previousCategory = 1920229988,

        addressCollection = 1920232545,

        timerEnabled = 1920232557,

        parentColor = 1920295545,

        sessionSet = 1920365166,

        lastWindow = 1935764596,

        firstVariable = 1936289382,

        nextSession = 1936292453,

        parentValues = 1936548720,

        lineCache = 1936552044,

        /// <summary>
        /// previousNames through optionsAvailable step by one again (1936928817 to 1936928825), and
        /// then syncObjectCollection jumps to 1936929072, the same jump of 247 seen above.
        /// </summary>
        previousNames = 1936928817,

        logAvailable = 1936928818,

        nextName = 1936928819,

        parentName = 1936928820,

        filterHandle = 1936928821,

        valuesCount = 1936928822,

        childWindow = 1936928823,

        queryInitialized = 1936928824,

        optionsAvailable = 1936928825,

        syncObjectCollection = 1936929072,

        parentCancel = 1936929073,

        address = 1936929074,

        handlerCount = 1936929075,

        currentWindow = 1936929076,

        reasonList = 1936929077,

        childVersion = 1936929078,

        messageHeader = 1936929079,

        activeLog = 1936929080,

        filterToken = 1936929081,

        filterDisposed = 1936929328,

        logMap = 1936946297,

        timerToken = 1937007464,

        valuesInstance = 1937072755,

        keywordsLength = 1937076339,

        wrapperCollection = 1937208168,

        propStoreToken = 1953068140,

        currentUrl = 1953131887,

        optionsToken = 1953390957,

        previousId = 1953396077,

        variableCollection = 1953653092,

        firstCancel = 1953982820,

        childVariable = 1970170211,

        keywordsAvailable = 1986096244,

        windowAvailable = 1986098293,

        nodeCache = 1986359924,

        versionLength = 1986552172,

        previousVariable = 1986686319,

        queryAvailable = 1986752097,

        namesList = 1986753134,

        uri = 1987076460,

        versionMap = 1987212338,

        reasonAvailable = 1987212402,

        /// <summary>
        /// idDisposed has the largest value, 2053468783, which is still below int.MaxValue
        /// (2147483647); a member above that limit would not compile with the int underlying type.
        /// </summary>
        idDisposed = 2053468783,
    }
}
