/*
 * Maps names to int values for code that compares or stores them as plain numbers. The first three
 * members count up implicitly from 0 by position, while every member from PathInitialized onward
 * carries its own literal, so moving those lines leaves their values unchanged. No Flags attribute
 * is applied, so ToString gives one member name or, for an unlisted number, the number itself
 * rather than a comma-joined list of names.
 */
namespace MivaFen.Uwp
{
    internal enum DirectoryManager
    {

        /// <summary>
        /// Implicitly 0, which is also default(DirectoryManager), the value of any field of this
        /// type that was never assigned.
        /// </summary>
        KeywordsSet,

        HandlerInstance,

        /// <summary>
        /// Implicitly 2, the last member whose value comes from its position; inserting a member
        /// among the first three shifts every one after it.
        /// </summary>
        WrapperCollection,

        /// <summary>
        /// Casting any int to this enum compiles even if no member has that value; Enum.IsDefined
        /// reports whether a number such as 1415671148 is one of the listed ones.
        /// </summary>
        PathInitialized = 1415671148,

        /// <summary>
        /// Declaration order is not numeric order: this value is smaller than PathInitialized's
        /// above it, so sorting by value and sorting by position give different sequences.
        /// </summary>
        SessionLength = 1147500129,

        MessageList = 1113943655,

        NextAddress = 1198879349,

        RootCancel = 1198877298,

        HandlerSet = 1332902241,

        ManagerHandle = 1415933045,

        PreviousReason = 1265525857,

        AddressCount = 1298954605,

        CurrentLog = 1098015074,

        GeneratorList = 1214603890,

        KeywordsInstance = 1265134962,

        ManagerInitialized = 1281453935,

        VersionCollection = 1416126825,

        UrlPosition = 1299803506,

        ValuesInstance = 1281455214,

        LastKeywords = 1517910393,

        WrapperMap = 1516858984,

        /// <summary>
        /// Largest value in the enum, still well below int.MaxValue 2147483647, so the default int
        /// underlying type holds every member without overflow.
        /// </summary>
        ReasonLength = 1517976186,

        MessageCollection = 1098018158,

        TimerID = 1132032620,

        UserDataCount = 1197830002,

        UserDataID = 1198679403,

        UrlDisposed = 1214344807,

        PathPosition = 1214344809,

        FilterEnabled = 1214870113,

        PropStoreSet = 1264676449,

        DataHandle = 1416192628,

        LastHandler = 1114599535,

        NamesToken = 1114792297,

        PreviousId = 1130458739,

        WindowList = 1130915186,

        SyncObjectCount = 1165256809,

        AddressPosition = 1299148391,

        UrlMap = 1332175213,

        ActiveMessage = 1383427698,

        VersionDisposed = 1399418472,

        ContainerSet = 1400468067,

        LastSyncObject = 1416126817,

        KeywordsCollection = 1500080489,

        FontSet = 1148416628,

        CategoryLength = 1198486632,

        VariableMap = 1232363884,

        LockAvailable = 1114990692,

        ColorCount = 1214344815,

        UrlCollection = 1416064103,

        PropStorePosition = 1415669602,

        NamesCollection = 1131442804,

        NodeCollection = 1281977698,

        FirstVariable = 1281977954,

        ValuesToken = 1332964705,

        ParentUserData = 1399349623,

        NamesEnabled = 1415670885,

        PropStoreInstance = 1432838514,

        CurrentData = 1114990441,

        LineMap = 1131376756,

        ParentKeywords = 1198285159,

        NextLine = 1265131890,

        CancelHeader = 1415670901,

        ParentData = 1483761007,

        PreviousSyncObject = 1400466543,

        LastVariable = 1415999079,

        NamesMap = 1113681001,

        ParentLine = 1483961720,

        LastSession = 1315663727,

        HandlerHandle = 1349017959,

        ParentName = 1349021304,

        WrapperInstance = 1130459753,

        SessionCount = 1130914157,

        LastQuery = 1264675945,

        FontCollection = 1281716323,

        VersionInitialized = 1283023721,

        ReasonCache = 1283023977,

        KeywordsMap = 1332503403,

        ActiveAddress = 1382706791,

        LogHandle = 1398895986,

        ActiveReason = 1400204900,

        QueryHandle = 1449224553,

        VariableCache = 1098281844,

        NextValues = 1113681269,

        AddressCache = 1164409200,

        AddressID = 1098018153,

        UserDataToken = 1349020777,

        PropStoreCount = 1349678185,

        NextOptions = 1247901281,

        CategoryInstance = 1265920105,

        CurrentValues = 1281979253,

        FilterSet = 1299473769,

        NextCaption = 1398895202,

        VersionToken = 1332898664,

        GeneratorSet = 1398893938,

        CurrentAddress = 1281453665,

        FontPosition = 1415673460,

        FilterInstance = 1113683051,

        RootUri = 1114792296,

        ChildUri = 1298230884,

        PreviousLine = 1130457965,

        ActiveLog = 1298494051,

        CancelID = 1298494063,

        SessionCache = 1349284452,

        ColorMap = 1399353956,

        WindowToken = 1399812705,

        NextMessage = 1415670642,

        UrlInstance = 1113682803,

        VariableHandle = 1097295970,

        VersionEnabled = 1148547180,

        LockToken = 1164730977,

        ActiveLine = 1198678382,

        PreviousGenerator = 1265135466,

        CancelEnabled = 1399418468,

        ContainerPosition = 1281977953,

        PreviousAddress = 1298229354,

        WindowHeader = 1298230889,

        ChildHandler = 1298493028,

        NameAvailable = 1299145833,

        UrlID = 1299345263,

        NamesList = 1315070324,

        NextManager = 1315009122,

        FontInstance = 1348825709,

        GeneratorCount = 1215131239,

        LogCount = 1348562029,

        PreviousPath = 1348564323,

        ActiveContainer = 1349020784,

        NamesHandle = 1399415908,

        KeywordsToken = 1416196712,

        PropStoreCollection = 1466004065,

        PreviousVariable = 1097363309,

        Caption = 1215067511,

        MessageCache = 1214346354,

        ParentGenerator = 1299541108,

        PreviousUrl = 1215655527,

        FirstReason = 1399287415,

        /// <summary>
        /// Smallest of the explicit values; the explicit literals span from this 1097100397 up to
        /// ReasonLength at 1517976186.
        /// </summary>
        HandlerList = 1097100397,

        OutputCache = 1114139507,

        VersionLength = 1298231907,

        LineEnabled = 1332963173,

        RootHandler = 1415671399,

        CurrentNode = 1315272545,

        ValuesAvailable = 1198485101,

        ParentHandler = 1316186229,

        IdPosition = 1399814511,

        FirstOutput = 1516334690,

        FirstLine = 1148151666,

        ColorHeader = 1198485095,

        CurrentOptions = 1383032935,

        OptionsLength = 1298230113,

        PreviousNames = 1298490470,

        GeneratorEnabled = 1399809903,

        FirstId = 1399809892,

        RootWindow = 1164736877,

        PreviousValues = 1315008100,

        PreviousKeywords = 1215131248,

        RootKeywords = 1466132591,

        ReasonPosition = 1130918515,

        ManagerMap = 1147756907,

        VariableInitialized = 1265202291,

        HandlerDisposed = 1499822697,

        KeywordsCache = 1131441518,

        ActiveVariable = 1333094258,

        CancelCollection = 1416524641,

        HandlerAvailable = 1416590447,

        HandlerPosition = 1449751656,

        FirstFilter = 1517122664,

        LineLength = 1264678761,

        KeywordsID = 1315006317,

        /// <summary>
        /// Explicitly 0, the same value as KeywordsSet, so the two compare equal and a 0 turned
        /// back into text can show either name. A member appended below this one without a value
        /// would become 1 and equal HandlerInstance.
        /// </summary>
        ValuesLength = 0
    }
}
