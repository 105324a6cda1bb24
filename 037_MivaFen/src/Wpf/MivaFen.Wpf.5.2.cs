/*
 * Defines integer-backed enumerations for the MivaFen.Wpf namespace and one delegate type; nothing
 * here runs on its own, so behaviour comes only from the code that switches on, casts or stores
 * these values. RegistryHelper and ToolbarSettings pair each name with a large, non-sequential int
 * constant. ServerSite, SymbolService, TextFileSite, ToolbarToken, ViewAttribute and WindowList
 * number their members from zero upward. Many member names recur across enums with different
 * values, so a name means nothing outside its own enum type. Any cast between these enums, or from
 * a raw int, is value-based and keeps no name.
 */
using MivaFen;
namespace MivaFen.Wpf{
    /// <summary>
    /// Each member carries an explicit int constant rather than a position, so reordering or
    /// inserting members leaves the stored values unchanged, while editing a literal changes what
    /// any persisted or compared value means. The largest literal, 2053993576 on captionEnabled, is
    /// below int.MaxValue (2147483647), so the default int underlying type holds every value. Some
    /// literals repeat, so a value can map to more than one name.
    /// </summary>
    internal enum RegistryHelper{
        /// <summary>
        /// Zero is the default for the enum, so an unassigned field or default(RegistryHelper)
        /// reads as generator.
        /// </summary>
        generator=0,
        currentManager=1633971309,
        parentAddress=1634234221,
        syncObjectLength=1751938423,
        childName=1634885986,
        keywordsHandle=1634889070,
        rootGenerator=1635152756,
        nodeInstance=1650551913,
        syncObjectList=1650552181,
        wrapperCount=1650553715,
        reasonAvailable=1650553963,
        namesHeader=1650814567,
        versionPosition=1651402546,
        valuesLength=1651010419,
        caption=1651470447,
        urlList=1651663208,
        parentWrapper=1651663209,
        colorList=1651861353,
        fontHandle=1651861604,
        versionInitialized=1652128365,
        firstMessage=1667329651,
        addressList=1667330665,
        optionsHeader=1634166882,
        firstLine=1667328877,
        parentCancel=1667785069,
        childFilter=1667786098,
        valuesDisposed=1751215721,
        nameInstance=1668247668,
        valuesID=1668313716,
        queryLength=1668903532,
        managerHeader=1145457748,
        previousReason=1685287540,
        urlPosition=1684371041,
        variableHandle=1684370994,
        lineToken=1685022578,
        windowID=1685418092,
        handlerHandle=1701280112,
        propStoreID=1701601889,
        valuesSet=1701607789,
        idInitialized=1702127721,
        addressAvailable=1734700914,
        nextContainer=1735156071,
        queryHeader=1735357544,
        sessionInitialized=1735549294,
        lastCancel=1735550315,
        containerLength=1735748210,
        optionsSet=1735029298,
        nextAddress=1735356007,
        lastLog=1735750261,
        idID=1735750194,
        versionSet=1751215719,
        dataDisposed=1784769903,
        rootVersion=1919903847,
        childValues=1751215727,
        previousWindow=1751217266,
        handlerCount=1751474802,
        lastQuery=1801547361,
        variableAvailable=1634889065,
        namesID=1885891689,
        categoryCache=1886549097,
        firstWrapper=1784772193,
        variableDisposed=1802791017,
        lockSet=1802396769,
        propStoreList=1802396722,
        /// <summary>
        /// Shares 1801547361 with lastQuery. For such a value, ToString and Enum.GetName may return
        /// either name, so code should compare by value and not by the formatted string.
        /// </summary>
        sessionDisposed=1801547361,
        previousLog=1801546857,
        idDisposed=1802002802,
        previousName=1802005874,
        logMap=1802006378,
        nameDisposed=1936289380,
        firstColor=1818324768,
        rootTimer=1818326126,
        nextVersion=1818587235,
        categorySet=1818848610,
        firstReason=1818848865,
        dataCollection=1818848866,
        keywordsPosition=1818850165,
        lineAvailable=1819894633,
        messageID=1819894889,
        colorHeader=1835100266,
        nextWindow=1835101025,
        valuesCache=1835825517,
        queryHandle=1835822386,
        generatorInitialized=1835101796,
        syncObjectSet=1835101801,
        fontCollection=1835102819,
        rootQuery=1735356013,
        sessionPosition=1835103336,
        captionEnabled=2053993576,
        activeKeywords=1835361382,
        childSyncObject=1836344681,
        rootData=1835363940,
        nodeEnabled=1835364963,
        urlLength=1835364975,
        namesInitialized=1886155364,
        logInstance=1836016745,
        timerID=1836019303,
        rootValues=1836216175,
        idCount=1836412020,
        lastManager=1836413795,
        windowSet=1836674418,
        namesPosition=1836674354,
        managerCount=1851941236,
        parentPropStore=1851879012,
        lastNames=1852143457,
        parentLine=1952541813,
        lineInitialized=1311206255,
        queryInitialized=1853057141,
        nodeToken=1752002160,
        filterSet=1869773153,
        uriHandle=1869773106,
        idHandle=1869046125,
        addressMap=1869374315,
        parentSession=1769234796,
        outputLength=1752526439,
        firstFont=1851880034,
        idLength=1885696621,
        queryInstance=2020631919,
        userDataList=1936680815,
        userDataEnabled=1935766114,
        timerCount=1869769576,
        /// <summary>
        /// Shares 1869773153 with filterSet, just as versionHeader below shares 1869773106 with
        /// uriHandle. A switch with separate case labels for both names of one value will not
        /// compile, because C# rejects duplicate case constants.
        /// </summary>
        currentWindow=1869773153,
        versionHeader=1869773106,
        rootVariable=1869834085,
        activeNames=1869835617,
        currentCategory=1752002151,
        captionAvailable=1885432941,
        rootUri=1885435235,
        activeManager=1885888871,
        wrapperEnabled=1885892216,
        managerID=1885891696,
        activePath=1919577703,
        handlerID=1920298610,
        generatorAvailable=1935764850,
        timerDisposed=1935766898,
        queryCache=1936224868,
        lastData=1936220535,
        syncObjectID=1936286820,
        rootUserData=1936158327,
        rootMessage=1936289384,
        timerEnabled=1936680804,
        handlerLength=1936683617,
        sessionInstance=1936685423,
        userDataLength=2020832632,
        uriCollection=1937075812,
        previousUrl=1937337455,
        windowToken=1937338979,
        uriSet=1952935015,
        generatorCache=1952540514,
        handlerInitialized=1952541797,
        colorCount=1818324577,
        parentMessage=1952544372,
        userDataCount=1952541554,
        currentFont=1952542060,
        dataToken=1953328178,
        generatorHeader=1952542311,
        rootId=1952803957,
        versionDisposed=1952803890,
        idInstance=1952997729,
        firstNode=1952997737,
        syncObjectHeader=1953063540,
        idPosition=1952869991,
        previousGenerator=1953067624,
        cancelLength=1969709426,
        logInitialized=1986095392,
        pathEnabled=2003003503,
        childColor=2002874977,
        rootFont=2036932640,
        handlerInstance=2053205602,
    }
    /// <summary>
    /// Three sequential members, 0 to 2. An int outside that range can still be cast to ServerSite
    /// without error; Enum.IsDefined is the way to detect such values.
    /// </summary>
    internal enum ServerSite{

        generator=0,

        currentManager=1,

        parentAddress=2,
    }

    /// <summary>
    /// Members run without gaps from generator=0 to firstLine=23. Adding a member at the end keeps
    /// existing values stable, but inserting one in the middle would shift every later value unless
    /// explicit literals are kept.
    /// </summary>
    internal enum SymbolService{

        generator=0,

        currentManager=1,

        parentAddress=2,

        syncObjectLength=3,

        childName=4,

        keywordsHandle=5,

        rootGenerator=6,

        nodeInstance=7,

        syncObjectList=8,

        wrapperCount=9,

        reasonAvailable=10,

        namesHeader=11,

        versionPosition=12,

        valuesLength=13,

        caption=14,

        urlList=15,

        parentWrapper=16,

        colorList=17,

        fontHandle=18,

        versionInitialized=19,

        firstMessage=20,

        addressList=21,

        optionsHeader=22,

        firstLine=23,
    }
    /// <summary>
    /// syncObjectLength and childName are both 3, so the enum has five names but only four distinct
    /// values (0 to 3). Casting 3 back to TextFileSite and formatting it may give either name.
    /// </summary>
    internal enum TextFileSite{

        generator=0,

        currentManager=1,

        parentAddress=2,

        syncObjectLength=3,

        childName=3,
    }
    /// <summary>
    /// Starts with the same small values 0, 1 and 2 as the sequential enums, then switches to large
    /// explicit literals. Every value fits in int. The same member names appear in RegistryHelper
    /// with different numbers, so converting a RegistryHelper to ToolbarSettings through int keeps
    /// the number but not the name. For example, currentManager would become 1633971309, which
    /// matches no member here.
    /// </summary>
    internal enum ToolbarSettings{
        generator=0,
        currentManager=1,
        parentAddress=2,
        syncObjectLength=1415671148,
        childName=1147500129,
        keywordsHandle=1113943655,
        rootGenerator=1198879349,
        nodeInstance=1198877298,
        syncObjectList=1332902241,
        wrapperCount=1415933045,
        reasonAvailable=1265525857,
        namesHeader=1298954605,
        versionPosition=1098015074,
        valuesLength=1214603890,
        caption=1265134962,
        urlList=1281453935,
        parentWrapper=1416126825,
        colorList=1299803506,
        fontHandle=1281455214,
        versionInitialized=1517910393,
        firstMessage=1516858984,
        addressList=1517976186,
        optionsHeader=1098018158,
        firstLine=1132032620,
        parentCancel=1197830002,
        childFilter=1198679403,
        valuesDisposed=1214344807,
        nameInstance=1214344809,
        valuesID=1214870113,
        queryLength=1264676449,
        managerHeader=1416192628,
        previousReason=1114599535,
        urlPosition=1114792297,
        variableHandle=1130458739,
        lineToken=1130915186,
        windowID=1165256809,
        handlerHandle=1299148391,
        propStoreID=1332175213,
        valuesSet=1383427698,
        idInitialized=1399418472,
        addressAvailable=1400468067,
        nextContainer=1416126817,
        queryHeader=1500080489,
        sessionInitialized=1148416628,
        lastCancel=1198486632,
        containerLength=1232363884,
        optionsSet=1114990692,
        nextAddress=1214344815,
        lastLog=1416064103,
        idID=1415669602,
        versionSet=1131442804,
        dataDisposed=1281977698,
        rootVersion=1281977954,
        childValues=1332964705,
        previousWindow=1399349623,
        handlerCount=1415670885,
        lastQuery=1432838514,
        variableAvailable=1114990441,
        namesID=1131376756,
        categoryCache=1198285159,
        firstWrapper=1265131890,
        variableDisposed=1415670901,
        lockSet=1483761007,
        propStoreList=1400466543,
        sessionDisposed=1415999079,
        previousLog=1113681001,
        idDisposed=1483961720,
        previousName=1315663727,
        logMap=1349017959,
        nameDisposed=1349021304,
        firstColor=1130459753,
        rootTimer=1130914157,
        nextVersion=1264675945,
        categorySet=1281716323,
        firstReason=1283023721,
        dataCollection=1283023977,
        keywordsPosition=1332503403,
        lineAvailable=1382706791,
        messageID=1398895986,
        colorHeader=1400204900,
        nextWindow=1449224553,
        valuesCache=1098281844,
        queryHandle=1113681269,
        generatorInitialized=1164409200,
        syncObjectSet=1098018153,
        fontCollection=1349020777,
        rootQuery=1349678185,
        sessionPosition=1247901281,
        captionEnabled=1265920105,
        activeKeywords=1281979253,
        childSyncObject=1299473769,
        rootData=1398895202,
        nodeEnabled=1332898664,
        urlLength=1398893938,
        namesInitialized=1281453665,
        logInstance=1415673460,
        timerID=1113683051,
        rootValues=1114792296,
        idCount=1298230884,
        lastManager=1130457965,
        windowSet=1298494051,
        namesPosition=1298494063,
        managerCount=1349284452,
        parentPropStore=1399353956,
        lastNames=1399812705,
        parentLine=1415670642,
        lineInitialized=1113682803,
        queryInitialized=1097295970,
        nodeToken=1148547180,
        filterSet=1164730977,
        uriHandle=1198678382,
        idHandle=1265135466,
        addressMap=1399418468,
        parentSession=1281977953,
        outputLength=1298229354,
        firstFont=1298230889,
        idLength=1298493028,
        queryInstance=1299145833,
        userDataList=1299345263,
        userDataEnabled=1315070324,
        timerCount=1315009122,
        currentWindow=1348825709,
        versionHeader=1215131239,
        rootVariable=1348562029,
        activeNames=1348564323,
        currentCategory=1349020784,
        captionAvailable=1399415908,
        rootUri=1416196712,
        activeManager=1466004065,
        wrapperEnabled=1097363309,
        managerID=1215067511,
        activePath=1214346354,
        handlerID=1299541108,
        generatorAvailable=1215655527,
        timerDisposed=1399287415,
        queryCache=1097100397,
        lastData=1114139507,
        syncObjectID=1298231907,
        rootUserData=1332963173,
        rootMessage=1415671399,
        timerEnabled=1315272545,
        handlerLength=1198485101,
        sessionInstance=1316186229,
        userDataLength=1399814511,
        uriCollection=1516334690,
        previousUrl=1148151666,
        windowToken=1198485095,
        uriSet=1383032935,
        generatorCache=1298230113,
        handlerInitialized=1298490470,
        colorCount=1399809903,
        parentMessage=1399809892,
        userDataCount=1164736877,
        currentFont=1315008100,
        dataToken=1215131248,
        generatorHeader=1466132591,
        rootId=1130918515,
        versionDisposed=1147756907,
        idInstance=1265202291,
        firstNode=1499822697,
        syncObjectHeader=1131441518,
        idPosition=1333094258,
        previousGenerator=1416524641,
        cancelLength=1416590447,
        logInitialized=1449751656,
        pathEnabled=1517122664,
        childColor=1264678761,
        rootFont=1315006317,
        /// <summary>
        /// Set to 0, the same value as generator. So default(ToolbarSettings) equals both names,
        /// and formatting 0 may yield either one.
        /// </summary>
        handlerInstance=0,
    }
    /// <summary>
    /// A four-member sequence from 0 to 3, with the same leading names and values as ServerSite
    /// plus syncObjectLength=3.
    /// </summary>
    internal enum ToolbarToken{
        generator=0,
        currentManager=1,
        parentAddress=2,
        syncObjectLength=3,
    }
    /// <summary>
    /// Any method or lambda that takes an IconSettings and returns an int can be assigned to this
    /// delegate. Invoking a null VectorManager variable throws NullReferenceException, so callers
    /// should check for null before calling it.
    /// </summary>
    internal delegate int VectorManager(IconSettings context);
    /// <summary>
    /// Same five names and values, 0 to 4, as WindowList and the first five members of
    /// SymbolService. The types are still distinct, so converting between them needs an explicit
    /// cast.
    /// </summary>
    internal enum ViewAttribute{

        generator=0,

        currentManager=1,

        parentAddress=2,

        syncObjectLength=3,

        childName=4,
    }
    /// <summary>
    /// Five sequential members, 0 to 4. The default value is generator.
    /// </summary>
    internal enum WindowList{

        generator=0,

        currentManager=1,

        parentAddress=2,

        syncObjectLength=3,

        childName=4,
    }
}
