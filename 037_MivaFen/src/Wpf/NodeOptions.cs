/*
 * Declares internal enums, two delegate types and one interface for MivaFen.Wpf. None of it has a
 * method body, so the file holds no logic and no shared state. Most enums number their members
 * from 0 upward, two carry [Flags], and IconResolver and NetworkHelper pin each name to a fixed
 * large 32-bit value. Many enums reuse the same member names, so a member is always reached
 * through its enum type. The using directives supply FlagsAttribute, the Stream used by
 * DialogOptions, and the OtfFont used by MethodLoader.GenerateIcon.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Values run 0 to 4 with no gaps, so default(PackageHelper) is handlerHeader and any int from
    /// 0 to 4 casts to a named member. A cast of 5 or -1 still compiles, but yields an unnamed
    /// value that Enum.IsDefined rejects.
    /// </summary>
    internal enum PackageHelper
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4
    }

    /// <summary>
    /// Has the same three names and values as CommandTree, yet the two are separate types. Moving a
    /// value from one to the other needs an explicit cast, which keeps the number:
    /// (CommandTree)ContextAttribute.uriMap gives CommandTree.uriMap because both are 2.
    /// </summary>
    internal enum ContextAttribute
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2
    }

    /// <summary>
    /// Its default value is handlerHeader (0), so a field of this type that is never assigned reads
    /// as handlerHeader rather than as an invalid state.
    /// </summary>
    internal enum CommandTree
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2
    }

    /// <summary>
    /// Only two members, 0 and 1, so any stored number other than those two has no name once cast
    /// to this type.
    /// </summary>
    internal enum ComponentConverter
    {
        handlerHeader = 0,
        timerID = 1
    }

    /// <summary>
    /// Same numbering as MemoryOptions, 0 to 3. Values match across the two only by number, not by
    /// type.
    /// </summary>
    internal enum ComponentOptions
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3
    }

    /// <summary>
    /// Values are set by hand and are not in declaration order. Enum.GetValues returns them sorted
    /// by magnitude, as 9, 12, 256, 257, 258, 4096, 4097, so code that walks the members sees
    /// handlerHeader, timerID, reasonHeader, messageToken, firstVersion, uriMap, outputInstance.
    /// The value 0 has no name here, so default(DialogInvoker) is unnamed.
    /// </summary>
    internal enum DialogInvoker
    {
        handlerHeader = 9,
        timerID = 12,
        uriMap = 4096,
        reasonHeader = 256,
        messageToken = 257,
        firstVersion = 258,
        outputInstance = 4097
    }

    /// <summary>
    /// Counts 0 to 4, with its last two members on the same number.
    /// </summary>
    internal enum DirectoryConverter
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
        /// <summary>
        /// Shares the value 4 with messageToken, so the two compare equal, ToString of 4 may give
        /// either name, and a switch cannot list both as case labels.
        /// </summary>
        firstVersion = 4
    }

    /// <summary>
    /// Runs 0 to 6 and then jumps to 8, so casting 7 gives a value with no name and Enum.IsDefined
    /// returns false for it.
    /// </summary>
    internal enum EditorStack
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
        firstVersion = 5,
        outputInstance = 6,
        /// <summary>
        /// Set to 8 rather than 7. Code that computes a member as a count or a last index plus one
        /// would land on the unnamed 7, not on variableInstance.
        /// </summary>
        variableInstance = 8
    }

    /// <summary>
    /// Because handlerHeader is 0, HasFlag(EmulatorToken.handlerHeader) is true for every value of
    /// this type. Checking for that member therefore takes an equality test.
    /// </summary>
    [Flags]
    internal enum EmulatorToken
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
        firstVersion = 5,
        outputInstance = 6
    }

    /// <summary>
    /// Each member is a single bit, so members combine with bitwise OR. For example, handlerHeader
    /// | reasonHeader is 1 | 8 = 9, and ToString prints "handlerHeader, reasonHeader". No member is
    /// 0, so an empty set prints as "0".
    /// </summary>
    [Flags]
    internal enum FormProvider
    {
        handlerHeader = 1,
        timerID = 2,
        uriMap = 4,
        reasonHeader = 8
    }

    /// <summary>
    /// Holds 21 members numbered 0 to 20 without gaps. PackageLoader repeats these names and
    /// numbers and then adds four more.
    /// </summary>
    internal enum IconConverter
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
        firstVersion = 5,
        outputInstance = 6,
        variableInstance = 7,
        currentLine = 8,
        rootLog = 9,
        lastOutput = 10,
        rootUserData = 11,
        urlList = 12,
        urlHeader = 13,
        uriHeader = 14,
        rootGenerator = 15,
        firstPath = 16,
        namesMap = 17,
        sessionDisposed = 18,
        logCollection = 19,
        userDataHeader = 20
    }
    /// <summary>
    /// Apart from handlerHeader = 0, every member is pinned to an explicit large value, so
    /// reordering or inserting members never shifts an existing number. Values are not in ascending
    /// order, so Enum.GetValues order differs from declaration order. Every value here fits in a
    /// signed int; for example, messageCount at 2053993576 is below int.MaxValue 2147483647.
    /// </summary>
    internal enum IconResolver
    {
        handlerHeader = 0,
        timerID = 1633971309,
        uriMap = 1634234221,
        reasonHeader = 1751938423,
        messageToken = 1634885986,
        firstVersion = 1634889070,
        outputInstance = 1635152756,
        variableInstance = 1650551913,
        currentLine = 1650552181,
        rootLog = 1650553715,
        lastOutput = 1650553963,
        rootUserData = 1650814567,
        urlList = 1651402546,
        urlHeader = 1651010419,
        uriHeader = 1651470447,
        rootGenerator = 1651663208,
        firstPath = 1651663209,
        namesMap = 1651861353,
        sessionDisposed = 1651861604,
        logCollection = 1652128365,
        userDataHeader = 1667329651,
        childHandler = 1667330665,
        childLock = 1634166882,
        windowHandle = 1667328877,
        currentKeywords = 1667785069,
        nameSet = 1667786098,
        userDataCollection = 1751215721,
        filterDisposed = 1668247668,
        childCategory = 1668313716,
        rootKeywords = 1668903532,
        activeLine = 1145457748,
        propStoreMap = 1685287540,
        rootSession = 1684371041,
        nameDisposed = 1684370994,
        session = 1685022578,
        managerPosition = 1685418092,
        generatorPosition = 1701280112,
        dataPosition = 1701601889,
        firstSession = 1701607789,
        firstFilter = 1702127721,
        keywordsDisposed = 1734700914,
        childMessage = 1735156071,
        containerMap = 1735357544,
        lockList = 1735549294,
        propStoreLength = 1735550315,
        parentKeywords = 1735748210,
        nodeHeader = 1735029298,
        childColor = 1735356007,
        lastKeywords = 1735750261,
        syncObjectMap = 1735750194,
        optionsCache = 1751215719,
        rootManager = 1784769903,
        parentLock = 1919903847,
        queryCollection = 1751215727,
        urlMap = 1751217266,
        generatorLength = 1751474802,
        /// <summary>
        /// Has the same value, 1801547361, as activeVersion further down. The two compare equal,
        /// Enum.GetName or ToString may return either name, and a switch cannot use both.
        /// </summary>
        rootValues = 1801547361,
        currentUri = 1634889065,
        activeColor = 1885891689,
        activeSession = 1886549097,
        cancelList = 1784772193,
        firstId = 1802791017,
        windowInitialized = 1802396769,
        rootCancel = 1802396722,
        activeVersion = 1801547361,
        outputList = 1801546857,
        nodeEnabled = 1802002802,
        currentNode = 1802005874,
        syncObjectHandle = 1802006378,
        outputHeader = 1936289380,
        windowSet = 1818324768,
        nextTimer = 1818326126,
        previousNode = 1818587235,
        namesSet = 1818848610,
        activePath = 1818848865,
        currentQuery = 1818848866,
        fontHeader = 1818850165,
        rootLine = 1819894633,
        nextOutput = 1819894889,
        idAvailable = 1835100266,
        valuesDisposed = 1835101025,
        pathCount = 1835825517,
        generatorSet = 1835822386,
        nameHandle = 1835101796,
        logMap = 1835101801,
        rootReason = 1835102819,
        childTimer = 1735356013,
        variableCount = 1835103336,
        messageCount = 2053993576,
        activeManager = 1835361382,
        optionsDisposed = 1836344681,
        lockID = 1835363940,
        keywordsCollection = 1835364963,
        syncObjectHeader = 1835364975,
        optionsCollection = 1886155364,
        userDataLength = 1836016745,
        firstName = 1836019303,
        variableHandle = 1836216175,
        firstGenerator = 1836412020,
        addressSet = 1836413795,
        sessionInitialized = 1836674418,
        optionsID = 1836674354,
        rootPath = 1851941236,
        wrapperSet = 1851879012,
        urlLength = 1852143457,
        childOutput = 1952541813,
        managerCache = 1311206255,
        lastManager = 1853057141,
        timerDisposed = 1752002160,
        addressList = 1869773153,
        currentReason = 1869773106,
        firstAddress = 1869046125,
        idID = 1869374315,
        reasonList = 1769234796,
        addressID = 1752526439,
        optionsInitialized = 1851880034,
        keywordsSet = 1885696621,
        childValues = 2020631919,
        managerSet = 1936680815,
        cancelAvailable = 1935766114,
        uriHandle = 1869769576,
        /// <summary>
        /// Same value as addressList, 1869773153, so a value read back as one of these names may be
        /// reported under the other.
        /// </summary>
        nameMap = 1869773153,
        /// <summary>
        /// Same value as currentReason, 1869773106. As with the other shared values here, the two
        /// names are interchangeable at run time.
        /// </summary>
        firstFont = 1869773106,
        outputSet = 1869834085,
        rootCategory = 1869835617,
        versionList = 1752002151,
        colorMap = 1885432941,
        userDataInstance = 1885435235,
        reasonDisposed = 1885888871,
        outputCache = 1885892216,
        optionsHeader = 1885891696,
        currentManager = 1919577703,
        lockPosition = 1920298610,
        userDataPosition = 1935764850,
        queryID = 1935766898,
        lineToken = 1936224868,
        keywordsHandle = 1936220535,
        previousMessage = 1936286820,
        windowMap = 1936158327,
        address = 1936289384,
        nextSyncObject = 1936680804,
        messageEnabled = 1936683617,
        containerLength = 1936685423,
        reasonCollection = 2020832632,
        handlerInitialized = 1937075812,
        parentId = 1937337455,
        syncObject = 1937338979,
        previousSyncObject = 1952935015,
        uriDisposed = 1952540514,
        urlDisposed = 1952541797,
        lastCancel = 1818324577,
        lockDisposed = 1952544372,
        outputDisposed = 1952541554,
        currentFilter = 1952542060,
        previousHandler = 1953328178,
        rootOutput = 1952542311,
        lineList = 1952803957,
        valuesCache = 1952803890,
        childPath = 1952997729,
        rootFilter = 1952997737,
        parentSession = 1953063540,
        captionEnabled = 1952869991,
        messageCollection = 1953067624,
        reasonID = 1969709426,
        queryToken = 1986095392,
        namesList = 2003003503,
        handlerSet = 2002874977,
        previousNames = 2036932640,
        versionDisposed = 2053205602
    }

    /// <summary>
    /// Inside MivaFen.Wpf this enum hides System.IO.FileInfo, because C# searches the enclosing
    /// namespace before types brought in by using directives. Code here that needs the file-system
    /// class must write System.IO.FileInfo in full.
    /// </summary>
    internal enum FileInfo
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4
    }

    /// <summary>
    /// Numbered 0 to 3 with no gaps, so default(MemoryOptions) is handlerHeader.
    /// </summary>
    internal enum MemoryOptions
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3
    }

    /// <summary>
    /// Its first 21 names and numbers match IconConverter, so a cast between the two keeps the name
    /// for values 0 to 20. Values 21 to 24 exist only here and have no name once cast to
    /// IconConverter.
    /// </summary>
    internal enum PackageLoader
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
        firstVersion = 5,
        outputInstance = 6,
        variableInstance = 7,
        currentLine = 8,
        rootLog = 9,
        lastOutput = 10,
        rootUserData = 11,
        urlList = 12,
        urlHeader = 13,
        uriHeader = 14,
        rootGenerator = 15,
        firstPath = 16,
        namesMap = 17,
        sessionDisposed = 18,
        logCollection = 19,
        userDataHeader = 20,
        childHandler = 21,
        childLock = 22,
        windowHandle = 23,
        currentKeywords = 24
    }

    /// <summary>
    /// The trailing comma after messageToken is legal in C# and adds no member; the values are 0 to
    /// 4.
    /// </summary>
    internal enum MenuScope
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4,
    }

    /// <summary>
    /// Every member has an explicit positive value, so numbers stay fixed if members move. The
    /// values mostly rise but not throughout; for example, managerSet drops below childValues just
    /// before it. As a result Enum.GetValues lists members in a different order than they are
    /// declared. The last member, childNode, is 2053468783, still below int.MaxValue.
    /// </summary>
    internal enum NetworkHelper
    {
        handlerHeader = 1633774708,
        timerID = 1633842790,
        uriMap = 1633842797,
        reasonHeader = 1633842803,
        messageToken = 1634103907,
        firstVersion = 1634429038,
        outputInstance = 1651275622,
        variableInstance = 1651275629,
        currentLine = 1651275635,
        rootLog = 1667329140,
        lastOutput = 1667330917,
        rootUserData = 1667460464,
        urlList = 1667654002,
        urlHeader = 1667916660,
        uriHeader = 1668049255,
        rootGenerator = 1668309876,
        firstPath = 1668313968,
        namesMap = 1668511592,
        sessionDisposed = 1668641395,
        logCollection = 1668689969,
        userDataHeader = 1668689970,
        childHandler = 1668689971,
        childLock = 1668689972,
        windowHandle = 1668689973,
        currentKeywords = 1668689974,
        nameSet = 1668689975,
        userDataCollection = 1668689976,
        filterDisposed = 1668689977,
        childCategory = 1668690224,
        rootKeywords = 1668690225,
        activeLine = 1668690226,
        propStoreMap = 1668690227,
        rootSession = 1668690228,
        nameDisposed = 1668690229,
        session = 1668690230,
        managerPosition = 1668690231,
        generatorPosition = 1668690232,
        dataPosition = 1668690233,
        firstSession = 1668690480,
        firstFilter = 1668690481,
        keywordsDisposed = 1668690482,
        childMessage = 1668690483,
        containerMap = 1668690484,
        lockList = 1668690485,
        propStoreLength = 1668690486,
        parentKeywords = 1668690487,
        nodeHeader = 1668690488,
        childColor = 1668690489,
        lastKeywords = 1668690736,
        syncObjectMap = 1668690737,
        optionsCache = 1668690738,
        rootManager = 1668690739,
        parentLock = 1668690740,
        queryCollection = 1668690741,
        urlMap = 1668690742,
        generatorLength = 1668690743,
        rootValues = 1668690744,
        currentUri = 1668690745,
        activeColor = 1668690992,
        activeSession = 1668690993,
        cancelList = 1668690994,
        firstId = 1668690995,
        windowInitialized = 1668690996,
        rootCancel = 1668690997,
        activeVersion = 1668690998,
        outputList = 1668690999,
        nodeEnabled = 1668691000,
        currentNode = 1668691001,
        syncObjectHandle = 1668691248,
        outputHeader = 1668691249,
        windowSet = 1668691250,
        nextTimer = 1668691251,
        previousNode = 1668691252,
        namesSet = 1668691253,
        activePath = 1668691254,
        currentQuery = 1668691255,
        fontHeader = 1668691256,
        rootLine = 1668691257,
        nextOutput = 1668691504,
        idAvailable = 1668691505,
        valuesDisposed = 1668691506,
        pathCount = 1668691507,
        generatorSet = 1668691508,
        nameHandle = 1668691509,
        logMap = 1668691510,
        rootReason = 1668691511,
        childTimer = 1668691512,
        variableCount = 1668691513,
        messageCount = 1668691760,
        activeManager = 1668691761,
        optionsDisposed = 1668691762,
        lockID = 1668691763,
        keywordsCollection = 1668691764,
        syncObjectHeader = 1668691765,
        optionsCollection = 1668691766,
        userDataLength = 1668691767,
        firstName = 1668691768,
        variableHandle = 1668691769,
        firstGenerator = 1668692016,
        addressSet = 1668692017,
        sessionInitialized = 1668692018,
        optionsID = 1668692019,
        rootPath = 1668692020,
        wrapperSet = 1668692021,
        urlLength = 1668692022,
        childOutput = 1668692023,
        managerCache = 1668692024,
        lastManager = 1668692025,
        timerDisposed = 1668692272,
        addressList = 1668692273,
        currentReason = 1668692274,
        firstAddress = 1668692275,
        idID = 1668692276,
        reasonList = 1668692277,
        addressID = 1668692278,
        optionsInitialized = 1668692279,
        keywordsSet = 1668692280,
        childValues = 1668692281,
        managerSet = 1664249955,
        cancelAvailable = 1664250723,
        uriHandle = 1684632436,
        nameMap = 1684826471,
        firstFont = 1684959085,
        outputSet = 1685351539,
        rootCategory = 1702391924,
        versionList = 1717660788,
        colorMap = 1718185522,
        userDataInstance = 1718185523,
        reasonDisposed = 1718185569,
        outputCache = 1718378851,
        optionsHeader = 1718772067,
        currentManager = 1719101796,
        lockPosition = 1751215206,
        userDataPosition = 1751215214,
        queryID = 1751215220,
        lineToken = 1751741300,
        keywordsHandle = 1751871073,
        previousMessage = 1751935335,
        windowMap = 1752065900,
        address = 1752132207,
        nextSyncObject = 1752656228,
        messageEnabled = 1768843636,
        containerLength = 1769172844,
        reasonCollection = 1769234796,
        handlerInitialized = 1784769652,
        parentId = 1785739064,
        syncObject = 1785739315,
        previousSyncObject = 1785739568,
        uriDisposed = 1785737268,
        urlDisposed = 1801810542,
        lastCancel = 1818649188,
        lockDisposed = 1818847073,
        outputDisposed = 1818914159,
        currentFilter = 1819178349,
        previousHandler = 1819239276,
        rootOutput = 1819570785,
        lineList = 1819570797,
        valuesCache = 1835102827,
        childPath = 1835361330,
        rootFilter = 1835361385,
        parentSession = 1835496043,
        captionEnabled = 1835756907,
        messageCollection = 1836279156,
        reasonID = 1851878516,
        queryToken = 1852597099,
        namesList = 1853188980,
        handlerSet = 1853189490,
        previousNames = 1869509997,
        versionDisposed = 1869636196,
        parentContainer = 1869767790,
        firstUrl = 1869770349,
        outputEnabled = 1885432948,
        variableAvailable = 1885561200,
        currentVariable = 1886088801,
        namePosition = 1886287213,
        currentMessage = 1886545254,
        namesInitialized = 1886545267,
        nextVersion = 1886614630,
        generatorToken = 1886614643,
        nextData = 1886873956,
        lastUrl = 1903651172,
        valuesLength = 1918987876,
        messageInitialized = 1919118452,
        rootQuery = 1919644262,
        timerCount = 1919707495,
        colorInstance = 1919969382,
        dataDisposed = 1920229988,
        windowHeader = 1920232545,
        lastTimer = 1920232557,
        activeOutput = 1920295545,
        parentWrapper = 1920365166,
        previousPath = 1935764596,
        parentFilter = 1936289382,
        filterMap = 1936292453,
        childSession = 1936548720,
        lockInstance = 1936552044,
        uriSet = 1936928817,
        timerList = 1936928818,
        propStoreDisposed = 1936928819,
        userDataSet = 1936928820,
        addressDisposed = 1936928821,
        handlerID = 1936928822,
        handlerInstance = 1936928823,
        currentCancel = 1936928824,
        versionSet = 1936928825,
        cancelCount = 1936929072,
        userDataEnabled = 1936929073,
        nextManager = 1936929074,
        logAvailable = 1936929075,
        colorID = 1936929076,
        filterHandle = 1936929077,
        sessionMap = 1936929078,
        childCancel = 1936929079,
        keywordsHeader = 1936929080,
        nodeLength = 1936929081,
        windowPosition = 1936929328,
        propStoreCache = 1936946297,
        variableInitialized = 1937007464,
        lockToken = 1937072755,
        rootFont = 1937076339,
        captionHandle = 1937208168,
        firstManager = 1953068140,
        childName = 1953131887,
        sessionToken = 1953390957,
        generatorCache = 1953396077,
        containerCount = 1953653092,
        addressEnabled = 1953982820,
        propStoreSet = 1970170211,
        logList = 1986096244,
        cancelMap = 1986098293,
        lockAvailable = 1986359924,
        wrapperEnabled = 1986552172,
        previousWindow = 1986686319,
        propStore = 1986752097,
        activeCategory = 1986753134,
        windowList = 1987076460,
        activeCancel = 1987212338,
        queryHeader = 1987212402,
        childNode = 2053468783
    }

    /// <summary>
    /// Returns nothing, so a handler of this shape can report back only through the stream, the
    /// ComponentTable argument, or an exception. A long is taken for objectNumber, so values beyond
    /// the int range pass through unchanged.
    /// </summary>
    internal delegate void DialogOptions(Stream sourceStream, ComponentTable saveContext, long objectNumber);

    /// <summary>
    /// Declares a single member. Any implementing type must supply GenerateIcon with exactly this
    /// parameter list, and any caller depends only on its bool result.
    /// </summary>
    internal interface MethodLoader
    {
        /// <summary>
        /// Takes one DialogList, one OtfFont from the Otf font namespace and one FormContext, and
        /// returns a bool. Apart from an exception, that bool is the only outcome a caller sees.
        /// </summary>
        bool GenerateIcon(DialogList handlerHeader, OtfFont timerID, FormContext uriMap);
    }

    /// <summary>
    /// Maps one EditorManager to an int. A method group or lambda matching this shape can be stored
    /// and invoked later through this type.
    /// </summary>
    internal delegate int NodeInvoker(EditorManager context);
}
