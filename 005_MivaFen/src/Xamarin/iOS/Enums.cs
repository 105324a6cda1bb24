/*
 * Gives names to fixed integers: one static class of int constants and a set of enums, with no
 * state and no logic of their own. Many types reuse the same member names (nodeInitialized,
 * nextData, childId and so on) but give them different numbers, so a name means nothing without
 * its type: StreamConverter.childId is 0 while ProcessContext.childId is 0x100. Most enums number
 * their members upward from 0 without gaps. ProcessContext, RegistryInfo and ResourceSerializer
 * leave gaps or jump, and TreeNodeHelper and ResourceSerializer give two names the same value.
 */
namespace MivaFen.Xamarin.iOS
{
    #region StreamConverter
    /// <summary>
    /// These are int constants rather than enum members, so they compare with plain ints without a
    /// cast, and being const their values are substituted into the using code at compile time.
    /// </summary>
    internal static class StreamConverter
    {
        /// <summary>
        /// nodeInitialized and nextData are both 0x0F (15), so a comparison against either name
        /// matches the same value and cannot tell them apart.
        /// </summary>
        internal const int nodeInitialized = 0x0000000F;

        internal const int nextData = 0x0000000F;

        internal const int childId = 0x00000000;

        internal const int sessionLength = 0x00000001;

        internal const int containerSet = 0x00000002;

        /// <summary>
        /// syncObjectSet, userDataHeader and valuesEnabled are negative (-2, -3 and -5), so as ints
        /// they sort below childId (0), unlike every other constant here.
        /// </summary>
        internal const int syncObjectSet = -0x00000002;

        internal const int userDataHeader = -0x00000003;

        internal const int valuesEnabled = -0x00000005;

        /// <summary>
        /// parentCancel (0x4000, 16384) and parentAddress (0x400, 1024) each have exactly one bit
        /// set and share none, so OR-ing them gives 0x4400 and either can be tested with a bitwise
        /// AND; the small constants 0x01, 0x02 and 0x0F overlap each other in the low bits.
        /// </summary>
        internal const int parentCancel = 0x00004000;

        internal const int parentAddress = 0x00000400;
    }
    #endregion

    #region ProcessContext
    /// <summary>
    /// Numbering starts at 0xFE rather than 0, so no member equals 0: default(ProcessContext), or
    /// any field of this type never assigned, holds an unnamed value for which Enum.IsDefined
    /// returns false and ToString prints "0".
    /// </summary>
    internal enum ProcessContext
    {
        /// <summary>
        /// 0xFE (254) and 0xFF (255) fit in a byte, but every later member is 0x100 or more and
        /// needs the full int underlying type.
        /// </summary>
        nodeInitialized = 0xFE,

        nextData = 0xFF,

        childId = 0x100,

        sessionLength = 0x101,

        containerSet = 0x102,

        syncObjectSet = 0x103,

        /// <summary>
        /// Values mostly rise by one but skip numbers; here 0x104 and 0x105 are unnamed, and
        /// firstHandler later skips 0x126 and 0x127. Casting an int from a gap still compiles and
        /// yields an unnamed value.
        /// </summary>
        userDataHeader = 0x106,

        valuesEnabled = 0x107,

        parentCancel = 0x108,

        parentAddress = 0x109,

        filterAvailable = 0x10A,

        parentSession = 0x10D,

        valuesList = 0x10E,

        childNames = 0x10F,

        logID = 0x110,

        rootNames = 0x111,

        lineHandle = 0x112,

        userDataInstance = 0x115,

        currentCancel = 0x116,

        generatorID = 0x117,

        nodeID = 0x118,

        reason = 0x119,

        nodeDisposed = 0x11A,

        firstGenerator = 0x11B,

        wrapperDisposed = 0x11C,

        lineAvailable = 0x11D,

        lockSet = 0x11E,

        cancelHeader = 0x11F,

        queryHeader = 0x120,

        addressToken = 0x121,

        managerEnabled = 0x122,

        activeMessage = 0x123,

        timerHandle = 0x124,

        activeData = 0x125,

        firstHandler = 0x128,

        queryPosition = 0x129,

        categoryList = 0x12D,

        lineToken = 0x131,

        addressID = 0x132,

        wrapperCount = 0x13B,
        cancelID = 0x13C,

        fontDisposed = 0x13D,
        fontToken = 0x13E,

        currentNames = 0x13F,

        urlDisposed = 0x140,
        rootWrapper = 0x141,

        optionsHandle = 0x142,
        handlerInitialized = 0x143,

        namesLength = 0x144,

        rootWindow = 0x145,
        activeWrapper = 0x14C,
        managerDisposed = 0x14D,

        rootNode = 0x14E,
        cancelDisposed = 0x150,

        idCount = 0x151,
        firstCancel = 0x152,
        previousTimer = 0x153,

        pathSet = 0x154,
        urlInstance = 0x155,

        namesHeader = 0x156,
        /// <summary>
        /// cancelLength jumps from the 0x15x range to 0x200 (512), starting a second run up to
        /// 0x214 that itself skips 0x204 and 0x20A through 0x210.
        /// </summary>
        cancelLength = 0x200,

        captionMap = 0x201,
        nodeAvailable = 0x202,
        variableHandle = 0x203,
        categoryPosition = 0x205,
        addressInstance = 0x206,
        timerCollection = 0x207,
        wrapperCache = 0x208,

        categoryInstance = 0x209,
        outputCollection = 0x211,
        firstWrapper = 0x212,
        reasonHeader = 0x213,
        cancelCache = 0x214,
        /// <summary>
        /// lastValues (0x8298, 33432) is far above the 0x2xx run and is the largest member of the
        /// enum.
        /// </summary>
        lastValues = 0x8298,
    }
    #endregion

    #region RegistryInfo
    /// <summary>
    /// Members 0 through 6 run without gaps, then valuesEnabled restarts at 0x10 (16), so 7 through
    /// 15 have no name; the highest member, valuesList, is 0x15 (21).
    /// </summary>
    internal enum RegistryInfo
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,

        syncObjectSet = 0x00000005,

        userDataHeader = 0x00000006,

        valuesEnabled = 0x00000010,

        parentCancel = 0x00000011,

        parentAddress = 0x00000012,

        filterAvailable = 0x00000013,

        parentSession = 0x00000014,

        valuesList = 0x00000015,
    }
    #endregion

    #region ProcessScope
    /// <summary>
    /// Members run from 0 through 0x18 (24) with no gaps or repeats, so every int in that range
    /// casts to a named member and the member count, 25, is the highest value plus one.
    /// </summary>
    internal enum ProcessScope
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,

        syncObjectSet = 0x00000005,

        userDataHeader = 0x00000006,

        valuesEnabled = 0x00000007,

        parentCancel = 0x00000008,

        parentAddress = 0x00000009,

        filterAvailable = 0x0000000A,

        parentSession = 0x0000000B,

        valuesList = 0x0000000C,

        childNames = 0x0000000D,

        logID = 0x0000000E,

        rootNames = 0x0000000F,

        lineHandle = 0x00000010,

        userDataInstance = 0x00000011,

        currentCancel = 0x00000012,

        generatorID = 0x00000013,

        nodeID = 0x00000014,

        reason = 0x00000015,

        nodeDisposed = 0x00000016,

        firstGenerator = 0x00000017,

        wrapperDisposed = 0x00000018,
    }
    #endregion

    #region TreeNodeHelper
    /// <summary>
    /// Several pairs share a value: nodeInitialized and nextData are 0, childId and sessionLength
    /// 1, parentCancel and parentAddress 6, valuesList and childNames 9. A value of this type
    /// cannot record which name of a pair was used, both names compare equal, and ToString or
    /// Enum.GetName returns only one of them, with the language not fixing which.
    /// </summary>
    internal enum TreeNodeHelper
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000000,

        childId = 0x00000001,

        sessionLength = 0x00000001,

        containerSet = 0x00000002,

        syncObjectSet = 0x00000003,

        userDataHeader = 0x00000004,

        valuesEnabled = 0x00000005,

        parentCancel = 0x00000006,

        parentAddress = 0x00000006,

        filterAvailable = 0x00000007,

        parentSession = 0x00000008,

        valuesList = 0x00000009,

        /// <summary>
        /// With this last repeat, fourteen names cover only the ten values 0 through 9, so a switch
        /// over this type cannot have separate cases for both names of a pair.
        /// </summary>
        childNames = 0x00000009,
    }
    #endregion

    #region QueueHelper
    /// <summary>
    /// Four members numbered 0 to 3; default(QueueHelper) is nodeInitialized.
    /// </summary>
    internal enum QueueHelper
    {
        nodeInitialized = 0x00000000,
        nextData = 0x00000001,
        childId = 0x00000002,
        sessionLength = 0x00000003,
    }
    #endregion

    #region StoreContext
    /// <summary>
    /// Members run 0 through 6 without gaps.
    /// </summary>
    internal enum StoreContext
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,

        syncObjectSet = 0x00000005,

        userDataHeader = 0x00000006,
    }
    #endregion

    #region StoreService
    /// <summary>
    /// Members run 0 through 4, the same names and numbers as SymbolEditor and StubProvider.
    /// </summary>
    internal enum StoreService
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,
    }
    #endregion

    #region ViewOptions
    /// <summary>
    /// ViewOptions, RegistryLoader, ResourceInvoker and ProcessInvoker all have members 0, 1 and 2
    /// under the same names, but they are distinct types, so assigning one to another needs an
    /// explicit cast.
    /// </summary>
    internal enum ViewOptions
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,
    }
    #endregion

    #region RegistryLoader
    internal enum RegistryLoader
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,
    }
    #endregion

    #region Selection
    /// <summary>
    /// Members run 0 through 15 (0x0F) without gaps, so every value fits in four bits.
    /// </summary>
    internal enum Selection
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,

        syncObjectSet = 0x00000005,

        userDataHeader = 0x00000006,

        valuesEnabled = 0x00000007,

        parentCancel = 0x00000008,

        parentAddress = 0x00000009,

        filterAvailable = 0x0000000A,

        parentSession = 0x0000000B,

        valuesList = 0x0000000C,

        childNames = 0x0000000D,

        logID = 0x0000000E,

        rootNames = 0x0000000F,
    }
    #endregion

    #region SymbolEditor
    /// <summary>
    /// Members run 0 through 4 without gaps.
    /// </summary>
    internal enum SymbolEditor
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,
    }
    #endregion

    #region ResourceSerializer
    /// <summary>
    /// Only the first three members are small sequential numbers. From sessionLength on, values are
    /// large explicit integers in no ascending order, so they cannot serve as indexes or ranges and
    /// must be matched exactly.
    /// </summary>
    internal enum ResourceSerializer
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        /// <summary>
        /// Every large value here is positive and below int.MaxValue (2147483647), so the default
        /// int underlying type holds them without overflow.
        /// </summary>
        sessionLength = 1415671148,

        containerSet = 1147500129,

        syncObjectSet = 1113943655,

        userDataHeader = 1198879349,

        valuesEnabled = 1198877298,

        parentCancel = 1332902241,

        parentAddress = 1415933045,

        filterAvailable = 1265525857,

        parentSession = 1298954605,

        valuesList = 1098015074,

        childNames = 1214603890,

        logID = 1265134962,

        rootNames = 1281453935,

        lineHandle = 1416126825,

        userDataInstance = 1299803506,

        currentCancel = 1281455214,

        generatorID = 1517910393,

        nodeID = 1516858984,

        reason = 1517976186,

        nodeDisposed = 1098018158,

        firstGenerator = 1132032620,

        wrapperDisposed = 1197830002,

        lineAvailable = 1198679403,

        lockSet = 1214344807,

        cancelHeader = 1214344809,

        queryHeader = 1214870113,

        addressToken = 1264676449,

        managerEnabled = 1416192628,

        activeMessage = 1114599535,

        timerHandle = 1114792297,

        activeData = 1130458739,

        firstHandler = 1130915186,

        queryPosition = 1165256809,

        categoryList = 1299148391,

        lineToken = 1332175213,

        addressID = 1383427698,

        wrapperCount = 1399418472,

        cancelID = 1400468067,

        fontDisposed = 1416126817,

        fontToken = 1500080489,

        currentNames = 1148416628,

        urlDisposed = 1198486632,

        rootWrapper = 1232363884,

        optionsHandle = 1114990692,

        handlerInitialized = 1214344815,

        namesLength = 1416064103,

        rootWindow = 1415669602,

        activeWrapper = 1131442804,

        managerDisposed = 1281977698,

        rootNode = 1281977954,

        cancelDisposed = 1332964705,

        idCount = 1399349623,

        firstCancel = 1415670885,

        previousTimer = 1432838514,

        pathSet = 1114990441,

        urlInstance = 1131376756,

        namesHeader = 1198285159,

        cancelLength = 1265131890,

        captionMap = 1415670901,

        nodeAvailable = 1483761007,

        variableHandle = 1400466543,

        categoryPosition = 1415999079,

        addressInstance = 1113681001,

        timerCollection = 1483961720,

        wrapperCache = 1315663727,

        categoryInstance = 1349017959,

        outputCollection = 1349021304,

        firstWrapper = 1130459753,

        reasonHeader = 1130914157,

        cancelCache = 1264675945,

        lastValues = 1281716323,

        rootUrl = 1283023721,

        filterList = 1283023977,

        userDataMap = 1332503403,

        firstCategory = 1382706791,

        firstManager = 1398895986,

        outputDisposed = 1400204900,

        captionHeader = 1449224553,

        lockCache = 1098281844,

        uriToken = 1113681269,

        childTimer = 1164409200,

        activeReason = 1098018153,

        outputAvailable = 1349020777,

        windowToken = 1349678185,

        colorMap = 1247901281,

        generatorMap = 1265920105,

        dataDisposed = 1281979253,

        colorInstance = 1299473769,

        containerToken = 1398895202,

        parentContainer = 1332898664,

        rootValues = 1398893938,

        nextNames = 1281453665,

        windowCollection = 1415673460,

        filterCache = 1113683051,

        currentOutput = 1114792296,

        nextContainer = 1298230884,

        nextFilter = 1130457965,

        urlSet = 1298494051,

        handlerPosition = 1298494063,

        windowSet = 1349284452,

        parentHandler = 1399353956,

        parentMessage = 1399812705,

        childKeywords = 1415670642,

        uriList = 1113682803,

        currentHandler = 1097295970,

        parentValues = 1148547180,

        rootReason = 1164730977,

        fontEnabled = 1198678382,

        activePath = 1265135466,

        nextGenerator = 1399418468,

        currentLine = 1281977953,

        variableToken = 1298229354,

        syncObjectAvailable = 1298230889,

        categoryLength = 1298493028,

        timerMap = 1299145833,

        nameList = 1299345263,

        logCount = 1315070324,

        logAvailable = 1315009122,

        versionCache = 1348825709,

        syncObjectPosition = 1215131239,

        handlerSet = 1348562029,

        childLine = 1348564323,

        lockToken = 1349020784,

        timerID = 1399415908,

        propStoreList = 1416196712,

        queryList = 1466004065,

        rootUserData = 1097363309,

        versionHandle = 1215067511,

        handlerID = 1214346354,

        parentData = 1299541108,

        dataHeader = 1215655527,

        colorCount = 1399287415,

        currentOptions = 1097100397,

        firstVersion = 1114139507,

        keywordsInstance = 1298231907,

        uriCount = 1332963173,

        activeCaption = 1415671399,

        messageCount = 1315272545,

        firstFilter = 1198485101,

        urlCount = 1316186229,

        uriHandle = 1399814511,

        previousMessage = 1516334690,

        dataLength = 1148151666,

        childAddress = 1198485095,

        addressHandle = 1383032935,

        outputList = 1298230113,

        sessionToken = 1298490470,

        previousPath = 1399809903,

        windowMap = 1399809892,

        lastVariable = 1164736877,

        logDisposed = 1315008100,

        previousFilter = 1215131248,

        handlerCollection = 1466132591,

        firstReason = 1130918515,

        rootLine = 1147756907,

        urlInitialized = 1265202291,

        idDisposed = 1499822697,

        logInstance = 1131441518,

        previousNode = 1333094258,

        captionInstance = 1416524641,

        logMap = 1416590447,

        childUri = 1449751656,

        categoryEnabled = 1517122664,

        keywordsDisposed = 1264678761,

        childUserData = 1315006317,

        /// <summary>
        /// currentSyncObject is 0, the same as nodeInitialized, so default(ResourceSerializer)
        /// equals both names and ToString returns only one of them.
        /// </summary>
        currentSyncObject = 0,
    }
    #endregion

    #region ResourceInvoker
    internal enum ResourceInvoker
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,
    }
    #endregion

    #region StubProvider
    /// <summary>
    /// Members run 0 through 4 without gaps.
    /// </summary>
    internal enum StubProvider
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,
    }
    #endregion

    #region StubScope
    /// <summary>
    /// Only two members, 0 and 1; any other cast value has no name.
    /// </summary>
    internal enum StubScope
    {
        nodeInitialized = 0,
        nextData = 1,
    }
    #endregion

    #region ProcessInvoker
    internal enum ProcessInvoker
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,
    }
    #endregion

    #region ToolbarProvider
    /// <summary>
    /// Members run 0 through 10 (0x0A) without gaps, giving eleven named values.
    /// </summary>
    internal enum ToolbarProvider
    {
        nodeInitialized = 0x00000000,

        nextData = 0x00000001,

        childId = 0x00000002,

        sessionLength = 0x00000003,

        containerSet = 0x00000004,

        syncObjectSet = 0x00000005,

        userDataHeader = 0x00000006,

        valuesEnabled = 0x00000007,

        parentCancel = 0x00000008,

        parentAddress = 0x00000009,

        filterAvailable = 0x0000000A,
    }
    #endregion

    #region StubHelper
    /// <summary>
    /// Any static or instance method that takes a ResourceSettings and returns int can be assigned
    /// to this delegate; invoking a StubHelper variable that is null throws NullReferenceException.
    /// </summary>
    internal delegate int StubHelper(ResourceSettings context);
    #endregion
}
