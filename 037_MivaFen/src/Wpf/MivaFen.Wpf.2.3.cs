/*
 * Declares internal enums, one delegate and one interface in the MivaFen.Wpf namespace, with no
 * executable logic. Most enums reuse the same member names but give them different numeric values,
 * so a name alone does not identify a value; the enum type does. The ImageTree delegate and the
 * ResourceSet interface both pass a long object number alongside a save context. ResourceSet pairs
 * each numbering and writing method with a NoCheck counterpart.
 */
using MivaFen;
using System.IO;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Five names but only four distinct values, because of the explicit assignment on
    /// timerDisposed below.
    /// </summary>
    internal enum ConditionContext
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        /// <summary>
        /// The explicit 3 gives timerDisposed the same value as colorHandle, so the two names
        /// compare equal. A switch cannot list both as separate case labels, and ToString or
        /// Enum.GetName on the value 3 may return either name.
        /// </summary>
        timerDisposed = 3
    }

    /// <summary>
    /// Four members numbered implicitly from 0 to 3. Unlike MenuCollection, PageAttribute,
    /// StoreOptions and TreeNodeSite, which share its names, it has no timerDisposed and no member
    /// for 4.
    /// </summary>
    internal enum GroupProvider
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle
    }

    /// <summary>
    /// Callback type taking a source Stream, a TeltanexStream named saveContext and an object
    /// number. Unlike the ResourceSet methods, its saveContext is typed rather than object. It
    /// returns nothing, so any result has to flow through the stream or the context.
    /// </summary>
    internal delegate void ImageTree(Stream sourceStream, TeltanexStream saveContext, long objectNumber);

    /// <summary>
    /// Five members with implicit values 0 to 4. A cast from any other int still compiles and
    /// yields an unnamed value, so code switching on this type needs a default branch.
    /// </summary>
    internal enum MenuCollection
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        timerDisposed
    }

    /// <summary>
    /// Every member has an explicit large int value, so declaration order says nothing about
    /// numeric order. None of the values is 0, so default(OptionsScope) and an unassigned field of
    /// this type hold an unnamed value.
    /// </summary>
    internal enum OptionsScope
    {
        userDataAvailable = 1633774708,
        userDataInitialized = 1633842790,
        valuesAvailable = 1633842797,
        colorHandle = 1633842803,
        timerDisposed = 1634103907,
        activePath = 1634429038,
        rootHandler = 1651275622,
        urlMap = 1651275629,
        firstVersion = 1651275635,
        syncObjectID = 1667329140,
        wrapperSet = 1667330917,
        variableInstance = 1667460464,
        queryInstance = 1667654002,
        namesCache = 1667916660,
        optionsCount = 1668049255,
        namesID = 1668309876,
        activeName = 1668313968,
        categoryLength = 1668511592,
        outputToken = 1668641395,
        previousVersion = 1668689969,
        parentWrapper = 1668689970,
        addressMap = 1668689971,
        windowHeader = 1668689972,
        wrapperLength = 1668689973,
        lockCount = 1668689974,
        previousWrapper = 1668689975,
        nodePosition = 1668689976,
        nodeList = 1668689977,
        lineSet = 1668690224,
        syncObjectCount = 1668690225,
        previousData = 1668690226,
        lockCollection = 1668690227,
        uriHandle = 1668690228,
        keywordsAvailable = 1668690229,
        sessionCount = 1668690230,
        namesHeader = 1668690231,
        rootLock = 1668690232,
        outputInitialized = 1668690233,
        queryID = 1668690480,
        nodeEnabled = 1668690481,
        childCancel = 1668690482,
        propStoreCount = 1668690483,
        rootWrapper = 1668690484,
        lastPropStore = 1668690485,
        generator = 1668690486,
        handlerMap = 1668690487,
        colorPosition = 1668690488,
        generatorMap = 1668690489,
        versionMap = 1668690736,
        handlerLength = 1668690737,
        versionAvailable = 1668690738,
        previousNames = 1668690739,
        colorID = 1668690740,
        activeLine = 1668690741,
        parentCancel = 1668690742,
        nextSyncObject = 1668690743,
        idCount = 1668690744,
        rootOutput = 1668690745,
        lastWindow = 1668690992,
        captionID = 1668690993,
        syncObjectDisposed = 1668690994,
        lineAvailable = 1668690995,
        versionID = 1668690996,
        variableMap = 1668690997,
        timerMap = 1668690998,
        dataToken = 1668690999,
        parentWindow = 1668691000,
        lastOutput = 1668691001,
        urlInitialized = 1668691248,
        containerCache = 1668691249,
        currentCancel = 1668691250,
        outputLength = 1668691251,
        lastData = 1668691252,
        categoryList = 1668691253,
        messageCollection = 1668691254,
        nameInstance = 1668691255,
        valuesList = 1668691256,
        managerSet = 1668691257,
        containerCount = 1668691504,
        pathHandle = 1668691505,
        urlAvailable = 1668691506,
        lastLine = 1668691507,
        timerInitialized = 1668691508,
        lastValues = 1668691509,
        pathHeader = 1668691510,
        rootKeywords = 1668691511,
        activeVersion = 1668691512,
        currentMessage = 1668691513,
        valuesCache = 1668691760,
        reasonToken = 1668691761,
        valuesSet = 1668691762,
        categoryToken = 1668691763,
        currentOutput = 1668691764,
        windowInstance = 1668691765,
        childCategory = 1668691766,
        currentNode = 1668691767,
        syncObjectToken = 1668691768,
        optionsCollection = 1668691769,
        keywordsCount = 1668692016,
        previousMessage = 1668692017,
        childUserData = 1668692018,
        firstName = 1668692019,
        activeUrl = 1668692020,
        addressAvailable = 1668692021,
        queryPosition = 1668692022,
        firstPath = 1668692023,
        optionsEnabled = 1668692024,
        reasonLength = 1668692025,
        captionHandle = 1668692272,
        idInstance = 1668692273,
        fontCache = 1668692274,
        managerCache = 1668692275,
        parentKeywords = 1668692276,
        lockInstance = 1668692277,
        timerLength = 1668692278,
        categoryHeader = 1668692279,
        messageHeader = 1668692280,
        categorySet = 1668692281,
        /// <summary>
        /// windowID and valuesCollection are smaller than categorySet declared just before them,
        /// breaking the ascending run; sorting by value and sorting by declaration give different
        /// orders.
        /// </summary>
        windowID = 1664249955,
        valuesCollection = 1664250723,
        currentAddress = 1684632436,
        filterPosition = 1684826471,
        propStoreSet = 1684959085,
        logSet = 1685351539,
        parentVersion = 1702391924,
        namesCollection = 1717660788,
        containerSet = 1718185522,
        keywordsInstance = 1718185523,
        previousTimer = 1718185569,
        currentUri = 1718378851,
        childLock = 1718772067,
        managerPosition = 1719101796,
        uriCollection = 1751215206,
        categoryAvailable = 1751215214,
        optionsSet = 1751215220,
        handlerInstance = 1751741300,
        idCollection = 1751871073,
        activeWrapper = 1751935335,
        colorInitialized = 1752065900,
        rootNode = 1752132207,
        lastNode = 1752656228,
        currentWrapper = 1768843636,
        addressHandle = 1769172844,
        nextLock = 1769234796,
        pathSet = 1784769652,
        managerList = 1785739064,
        filterMap = 1785739315,
        queryHeader = 1785739568,
        /// <summary>
        /// queryHandle is numerically below queryHeader on the previous line, another spot where
        /// declaration order and value order differ.
        /// </summary>
        queryHandle = 1785737268,
        nextId = 1801810542,
        lockHeader = 1818649188,
        colorList = 1818847073,
        previousNode = 1818914159,
        optionsHandle = 1819178349,
        childFont = 1819239276,
        previousCaption = 1819570785,
        firstNode = 1819570797,
        lineInstance = 1835102827,
        previousGenerator = 1835361330,
        rootId = 1835361385,
        captionList = 1835496043,
        wrapperCount = 1835756907,
        nextCancel = 1836279156,
        reasonHandle = 1851878516,
        rootQuery = 1852597099,
        addressEnabled = 1853188980,
        pathDisposed = 1853189490,
        propStoreToken = 1869509997,
        containerPosition = 1869636196,
        nodeID = 1869767790,
        previousAddress = 1869770349,
        outputEnabled = 1885432948,
        firstMessage = 1885561200,
        rootFilter = 1886088801,
        logInstance = 1886287213,
        lastLock = 1886545254,
        colorDisposed = 1886545267,
        activeLock = 1886614630,
        wrapperID = 1886614643,
        wrapperAvailable = 1886873956,
        variable = 1918987876,
        /// <summary>
        /// firstLine is smaller than variable above it, so the list is not sorted by value here
        /// either.
        /// </summary>
        firstLine = 1903651172,
        logHandle = 1919118452,
        timerCollection = 1919644262,
        timerHeader = 1919707495,
        sessionCache = 1919969382,
        rootReason = 1920229988,
        lastOptions = 1920232545,
        cancelHandle = 1920232557,
        nodeCollection = 1920295545,
        variablePosition = 1920365166,
        currentHandler = 1935764596,
        nameSet = 1936289382,
        parentLock = 1936292453,
        containerMap = 1936548720,
        addressCache = 1936552044,
        firstUri = 1936928817,
        versionInitialized = 1936928818,
        syncObjectCollection = 1936928819,
        lastNames = 1936928820,
        optionsDisposed = 1936928821,
        categoryID = 1936928822,
        generatorSet = 1936928823,
        handlerInitialized = 1936928824,
        handlerPosition = 1936928825,
        lineToken = 1936929072,
        generatorInitialized = 1936929073,
        childGenerator = 1936929074,
        handlerID = 1936929075,
        activeSession = 1936929076,
        previousOptions = 1936929077,
        rootData = 1936929078,
        nameToken = 1936929079,
        outputCount = 1936929080,
        filterEnabled = 1936929081,
        rootVariable = 1936929328,
        firstOutput = 1936946297,
        filterCache = 1937007464,
        valuesMap = 1937072755,
        dataCount = 1937076339,
        nameHandle = 1937208168,
        childSyncObject = 1953068140,
        sessionMap = 1953131887,
        colorEnabled = 1953390957,
        pathCache = 1953396077,
        activeColor = 1953653092,
        firstCaption = 1953982820,
        filterDisposed = 1970170211,
        previousCategory = 1986096244,
        captionDisposed = 1986098293,
        nextTimer = 1986359924,
        nameCount = 1986552172,
        lastLog = 1986686319,
        lastReason = 1986752097,
        containerInstance = 1986753134,
        managerToken = 1987076460,
        valuesHandle = 1987212338,
        lockHandle = 1987212402,
        /// <summary>
        /// lockID is the largest value and still below int.MaxValue (2147483647), so the default
        /// int underlying type holds every member.
        /// </summary>
        lockID = 2053468783
    }

    /// <summary>
    /// Matches MenuCollection, StoreOptions and TreeNodeSite member for member, names and values 0
    /// to 4. The types are still distinct, so moving a value between them needs an explicit cast,
    /// which maps by number.
    /// </summary>
    internal enum PageAttribute
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        timerDisposed
    }

    internal enum PluginSet
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        timerDisposed,
        activePath,
        rootHandler,
        /// <summary>
        /// Members run 0 to 6 implicitly, then urlMap is pinned to 8, leaving 7 unnamed.
        /// Enum.IsDefined(typeof(PluginSet), 7) is false, and casting 7 gives a value whose
        /// ToString is just "7".
        /// </summary>
        urlMap = 8
    }

    /// <summary>
    /// Contract for objects that carry a long Number and are numbered and written against a save
    /// context. The context is passed as object, so implementations have to cast it to whatever
    /// type they expect.
    /// </summary>
    internal interface ResourceSet
    {
        /// <summary>
        /// Read-write, so callers can set the number directly as well as through the Assign
        /// methods.
        /// </summary>
        long Number { get; set; }

        /// <summary>
        /// Returns a bool whose meaning is left to each implementation; the signature only fixes
        /// that it takes the same untyped save context as the other members.
        /// </summary>
        bool ProcessObject(object saveContext);

        /// <summary>
        /// Takes a candidate object number and returns a long. The NoCheck variant below has the
        /// identical signature, so the interface itself does not say what is checked; that is up to
        /// each implementation.
        /// </summary>
        long AssignObjectNumber(object saveContext, long objectNumber);

        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);

        /// <summary>
        /// Write and WriteNoCheck mirror the Assign pair with the same parameters but no return
        /// value, so failures can only surface as exceptions or as changes to the context.
        /// </summary>
        void Write(object saveContext, long objectNumber);

        void WriteNoCheck(object saveContext, long objectNumber);
    }

    internal enum StoreOptions
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        timerDisposed
    }

    /// <summary>
    /// Twenty-four members with implicit values 0 to 23. Its names are the first twenty-four of
    /// OptionsScope in the same order, but a cast between the two types converts by number, so
    /// OptionsScope.colorHandle does not become TreeNodeDictionary.colorHandle.
    /// </summary>
    internal enum TreeNodeDictionary
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        timerDisposed,
        activePath,
        rootHandler,
        urlMap,
        firstVersion,
        syncObjectID,
        wrapperSet,
        variableInstance,
        queryInstance,
        namesCache,
        optionsCount,
        namesID,
        activeName,
        categoryLength,
        outputToken,
        previousVersion,
        parentWrapper,
        addressMap,
        windowHeader,
        wrapperLength
    }

    /// <summary>
    /// Another five-member set with values 0 to 4; default(TreeNodeSite) is userDataAvailable,
    /// since that member sits at 0.
    /// </summary>
    internal enum TreeNodeSite
    {
        userDataAvailable,
        userDataInitialized,
        valuesAvailable,
        colorHandle,
        timerDisposed
    }
}
