/*
 * Fixes names to integer and string constants, with one delegate type among them. Nothing here
 * holds state or runs logic. The values only matter where other code casts, compares, combines or
 * formats them, so changing a number changes what that code reads or writes. AddinQueue carries
 * large 32-bit codes, and most other enums count up in small steps from -1, 0 or 1. DialogInfo and
 * IconTree are bit flags, and EditorAttribute holds message text with composite-format
 * placeholders.
 */
using System;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Values are explicit 32-bit codes, all within Int32 range, with logID = 0 as the only small
    /// one. Their order here follows no numeric sort, so lookups must go by value, not position. A
    /// few names share a code, and for such a value Enum.ToString and Enum.GetName return just one
    /// of the names.
    /// </summary>
    internal enum AddinQueue {
        logID = 0,
        firstContainer = 1633971309,
        nodeInstance = 1634234221,
        valuesID = 1751938423,
        windowList = 1634885986,
        idCache = 1634889070,
        lineEnabled = 1635152756,
        variableLength = 1650551913,
        lastFilter = 1650552181,
        logMap = 1650553715,
        rootAddress = 1650553963,
        lineLength = 1650814567,
        cancelEnabled = 1651402546,
        valuesSet = 1651010419,
        filterCollection = 1651470447,
        logCache = 1651663208,
        uriCount = 1651663209,
        rootWrapper = 1651861353,
        managerPosition = 1651861604,
        firstLog = 1652128365,
        childCancel = 1667329651,
        filterCache = 1667330665,
        wrapperEnabled = 1634166882,
        currentQuery = 1667328877,
        previousColor = 1667785069,
        outputSet = 1667786098,
        activeSyncObject = 1751215721,
        windowCollection = 1668247668,
        currentNames = 1668313716,
        syncObjectInstance = 1668903532,
        nameInstance = 1145457748,
        namesInstance = 1685287540,
        firstPropStore = 1684371041,
        previousContainer = 1684370994,
        activeQuery = 1685022578,
        logEnabled = 1685418092,
        categoryCount = 1701280112,
        namesLength = 1701601889,
        managerInitialized = 1701607789,
        parentCaption = 1702127721,
        cancelLength = 1734700914,
        fontDisposed = 1735156071,
        outputCache = 1735357544,
        addressAvailable = 1735549294,
        activeManager = 1735550315,
        uriInitialized = 1735748210,
        versionToken = 1735029298,
        nameInitialized = 1735356007,
        sessionSet = 1735750261,
        fontCount = 1735750194,
        syncObjectCache = 1751215719,
        childOutput = 1784769903,
        valuesAvailable = 1919903847,
        childKeywords = 1751215727,
        currentWindow = 1751217266,
        messageToken = 1751474802,
        previousQuery = 1801547361,
        timerHandle = 1634889065,
        keywordsToken = 1885891689,
        versionAvailable = 1886549097,
        optionsPosition = 1784772193,
        reasonInitialized = 1802791017,
        propStoreCollection = 1802396769,
        activeCancel = 1802396722,
        /// <summary>
        /// Same value as previousQuery, so an equality test against either name matches both.
        /// </summary>
        activeLog = 1801547361,
        fontCollection = 1801546857,
        fontHeader = 1802002802,
        userData = 1802005874,
        lineToken = 1802006378,
        outputList = 1936289380,
        firstPath = 1818324768,
        currentTimer = 1818326126,
        managerCount = 1818587235,
        windowPosition = 1818848610,
        queryToken = 1818848865,
        optionsInstance = 1818848866,
        sessionToken = 1818850165,
        nodeHeader = 1819894633,
        previousReason = 1819894889,
        rootFont = 1835100266,
        activeCategory = 1835101025,
        cancelID = 1835825517,
        userDataAvailable = 1835822386,
        previousName = 1835101796,
        currentSession = 1835101801,
        firstQuery = 1835102819,
        currentKeywords = 1735356013,
        addressLength = 1835103336,
        parentName = 2053993576,
        namesID = 1835361382,
        queryHandle = 1836344681,
        handlerSet = 1835363940,
        queryDisposed = 1835364963,
        lastKeywords = 1835364975,
        childCategory = 1886155364,
        nodePosition = 1836016745,
        parentManager = 1836019303,
        containerList = 1836216175,
        timer = 1836412020,
        keywordsSet = 1836413795,
        cancelDisposed = 1836674418,
        uriHandle = 1836674354,
        namesDisposed = 1851941236,
        captionSet = 1851879012,
        propStore = 1852143457,
        categoryInitialized = 1952541813,
        cancelAvailable = 1311206255,
        valuesInitialized = 1853057141,
        lineAvailable = 1752002160,
        syncObjectDisposed = 1869773153,
        firstCategory = 1869773106,
        firstGenerator = 1869046125,
        nodeCollection = 1869374315,
        nextSession = 1769234796,
        nextManager = 1752526439,
        lockHandle = 1851880034,
        timerDisposed = 1885696621,
        windowLength = 2020631919,
        previousNode = 1936680815,
        currentPath = 1935766114,
        containerAvailable = 1869769576,
        /// <summary>
        /// Shares its value with syncObjectDisposed, so a switch on this enum cannot have case
        /// labels for both names.
        /// </summary>
        reasonToken = 1869773153,
        /// <summary>
        /// Shares its value with firstCategory, so the same limits on name lookup and switch cases
        /// apply.
        /// </summary>
        currentNode = 1869773106,
        wrapperMap = 1869834085,
        activeCaption = 1869835617,
        rootVersion = 1752002151,
        windowMap = 1885432941,
        syncObject = 1885435235,
        firstCancel = 1885888871,
        generatorPosition = 1885892216,
        captionInstance = 1885891696,
        currentPropStore = 1919577703,
        windowToken = 1920298610,
        urlList = 1935764850,
        lockList = 1935766898,
        generatorCache = 1936224868,
        reasonID = 1936220535,
        outputMap = 1936286820,
        pathCache = 1936158327,
        lastSession = 1936289384,
        variableCollection = 1936680804,
        messageAvailable = 1936683617,
        currentUrl = 1936685423,
        activeId = 2020832632,
        activeName = 1937075812,
        captionToken = 1937337455,
        messagePosition = 1937338979,
        variableList = 1952935015,
        lockDisposed = 1952540514,
        currentFont = 1952541797,
        sessionInstance = 1818324577,
        childName = 1952544372,
        variableCache = 1952541554,
        uri = 1952542060,
        childColor = 1953328178,
        filterPosition = 1952542311,
        currentId = 1952803957,
        queryMap = 1952803890,
        queryCache = 1952997729,
        logDisposed = 1952997737,
        handlerLength = 1953063540,
        lastVersion = 1952869991,
        urlAvailable = 1953067624,
        logLength = 1969709426,
        rootLine = 1986095392,
        uriHeader = 2003003503,
        rootPropStore = 2002874977,
        filterLength = 2036932640,
        childAddress = 2053205602,
    }


    /// <summary>
    /// Numbering starts at -1 and rises by one per member, so firstContainer is 0 and activeQuery
    /// is 33. That makes default(ImageManager) equal to firstContainer, not logID. Inserting a
    /// member shifts every value after it.
    /// </summary>
    public enum ImageManager {
        logID = -1,
        firstContainer,
        nodeInstance,
        valuesID,
        windowList,
        idCache,
        lineEnabled,
        variableLength,
        lastFilter,
        logMap,
        rootAddress,
        lineLength,
        cancelEnabled,
        valuesSet,
        filterCollection,
        logCache,
        uriCount,
        rootWrapper,
        managerPosition,
        firstLog,
        childCancel,
        filterCache,
        wrapperEnabled,
        currentQuery,
        previousColor,
        outputSet,
        activeSyncObject,
        windowCollection,
        currentNames,
        syncObjectInstance,
        nameInstance,
        namesInstance,
        firstPropStore,
        previousContainer,
        activeQuery
    }


    /// <summary>
    /// Explicit values run from 0 to 3, and default(RegistryOptions) is logID. A cast of any other
    /// int still compiles and yields an unnamed value.
    /// </summary>
    public enum RegistryOptions {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 3
    }


    public enum Deployment {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2
    }


    /// <summary>
    /// Values are contiguous from 0 through 8, so the highest value plus one equals the number of
    /// names.
    /// </summary>
    public enum ProcessAttribute {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 3,
        windowList = 4,
        idCache = 5,
        lineEnabled = 6,
        variableLength = 7,
        lastFilter = 8
    }


    /// <summary>
    /// Values sit in three separate runs: 1–6, 101–106 and 201–202. No member is 0, so
    /// default(TemplateDictionary) has no name. A new member needs a free number in the right run
    /// rather than the next number after the line above it.
    /// </summary>
    public enum TemplateDictionary {
        logID = 1,
        firstContainer = 2,
        nodeInstance = 3,
        valuesID = 4,
        windowList = 5,
        idCache = 6,
        lineEnabled = 101,
        variableLength = 102,
        lastFilter = 103,
        logMap = 104,
        rootAddress = 105,
        lineLength = 106,
        cancelEnabled = 201,
        valuesSet = 202
    }


    enum EditorDictionary {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 3,
        windowList = 4,
        idCache = 5
    }


    public enum ComponentManager {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
    }


    public enum ImageLoader {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 3,
    }


    public enum ImageFactory {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
    }

    /// <summary>
    /// The message texts are const fields, which the compiler copies into every assembly that reads
    /// them. Editing a text therefore needs those assemblies rebuilt.
    /// </summary>
    static class EditorAttribute {
        public const string logID = "Please provide a valid license key.\nVisit https://www.jpegvendor.example/jpeg2000/ for more info.";
        /// <summary>
        /// Composite format string with two slots, {0} and {1}. string.Format with fewer than two
        /// arguments throws FormatException, and any literal brace added to the text must be
        /// doubled.
        /// </summary>
        public const string firstContainer = "This build of Jpeg2000.Net library requires maintenance through {0}.\nYour license includes maintenance through {1}.\nPlease update your license at https://www.jpegvendor.example/jpeg2000/";
        public const string nodeInstance = "Your temporary license key is expired.\nPlease replace it with permanent license key.\nСontact support@jpegvendor.example if you have any questions.";
    }


    /// <summary>
    /// Bit flags with members 1, 2 and 4, combined by bitwise OR, e.g. firstContainer | valuesID =
    /// 5. logID = -1 has every bit set, so x.HasFlag(DialogInfo.logID) is true only when x is also
    /// -1, while logID &amp; nodeInstance gives 2.
    /// </summary>
    [FlagsAttribute]
    enum DialogInfo {
        logID = -1,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 4,
    }


    enum FunctionTree {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
    }


    /// <summary>
    /// Starts at 1, so 0 has no name, and default(DialogType) prints as "0".
    /// </summary>
    enum DialogType {
        logID = 1,
        firstContainer = 2,
        nodeInstance = 3,
        valuesID = 4,
        windowList = 5,
        idCache = 6,
    }


    enum IconType {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
        valuesID = 3,
    }


    /// <summary>
    /// Flags enum with logID = 0 as the empty set, so HasFlag(IconTree.logID) is true for every
    /// value. firstContainer | nodeInstance = 3 has no name of its own, and ToString renders it as
    /// "firstContainer, nodeInstance".
    /// </summary>
    [FlagsAttribute]
    enum IconTree {
        logID = 0,
        firstContainer = 1,
        nodeInstance = 2,
    }


    /// <summary>
    /// Only 1 and 2 are named, so a cast of 0 or 3 gives a value with no name.
    /// </summary>
    enum NodeAttribute {
        logID = 1,
        firstContainer = 2,
    }

    /// <summary>
    /// Callback signature taking three parameters and a Boolean. It returns nothing, and invoking a
    /// multicast instance calls every attached method in order.
    /// </summary>
    delegate void ImageToken(TreeNodeAttribute path, ToolbarOptions gs, QueueService fillMode, Boolean isTextPath);


    /// <summary>
    /// Implicit numbering from 0 gives 24 values, from logID = 0 to currentQuery = 23. Reordering
    /// or inserting a line renumbers everything after it.
    /// </summary>
    enum ViewToken {
        logID,
        firstContainer,
        nodeInstance,
        valuesID,
        windowList,
        idCache,
        lineEnabled,
        variableLength,
        lastFilter,
        logMap,
        rootAddress,
        lineLength,
        cancelEnabled,
        valuesSet,
        filterCollection,
        logCache,
        uriCount,
        rootWrapper,
        managerPosition,
        firstLog,
        childCancel,
        filterCache,
        wrapperEnabled,
        currentQuery,
    }
}
