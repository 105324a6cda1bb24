/*
 * Declares shared types for the MivaFen.Uwp namespace: int-backed enumerations, one stream
 * callback delegate and three internal interfaces, with no executable logic or state. The enums
 * come in three kinds: indexes counting up from zero, [Flags] sets whose members combine by
 * bitwise OR, and tables of large 32-bit constants. PathScope extends PathSerializer, so an
 * implementer of PathScope must supply both member sets. FormDictionary and RegistryManager stand
 * alone. Because every member is a declaration, no call order or shared data exists here.
 */
namespace MivaFen.Uwp {
    /// <summary>
    /// No member of this table is zero, so default(DomainConverter), or a field never assigned,
    /// holds an unnamed value whose ToString is "0". The largest value, childCaption at 2053468783,
    /// stays below int.MaxValue (2147483647), so the implicit int underlying type holds every
    /// member. Declaration order is not numeric order. For example, previousId (1664249955) follows
    /// lineCount (1668692281) but is smaller, so sorting or relational comparisons do not follow
    /// the listing.
    /// </summary>
    internal enum DomainConverter
    {
        versionID = 1633774708,
        lastData = 1633842790,
        colorInitialized = 1633842797,
        reasonHeader = 1633842803,
        currentData = 1634103907,
        pathInstance = 1634429038,
        firstOptions = 1651275622,
        userDataAvailable = 1651275629,
        childContainer = 1651275635,
        variable = 1667329140,
        addressInitialized = 1667330917,
        categoryCollection = 1667460464,
        nextVersion = 1667654002,
        childUri = 1667916660,
        wrapperToken = 1668049255,
        uriInstance = 1668309876,
        timerToken = 1668313968,
        handlerCollection = 1668511592,
        activeNode = 1668641395,
        /// <summary>
        /// From syncObjectInitialized through currentGenerator the values rise by one, from
        /// 1668689969 to 1668689977. userDataHandle then resumes at 1668690224, so adding one to a
        /// member does not reliably produce the next declared name. Runs of one-step increments
        /// followed by a jump repeat through lineCount.
        /// </summary>
        syncObjectInitialized = 1668689969,
        linePosition = 1668689970,
        childPropStore = 1668689971,
        nodeCollection = 1668689972,
        idCount = 1668689973,
        reason = 1668689974,
        messageInstance = 1668689975,
        currentCaption = 1668689976,
        currentGenerator = 1668689977,
        userDataHandle = 1668690224,
        propStoreCount = 1668690225,
        outputMap = 1668690226,
        cancelInstance = 1668690227,
        logLength = 1668690228,
        optionsID = 1668690229,
        currentNode = 1668690230,
        uriList = 1668690231,
        valuesCollection = 1668690232,
        firstFont = 1668690233,
        outputDisposed = 1668690480,
        firstCancel = 1668690481,
        syncObjectInstance = 1668690482,
        nameCount = 1668690483,
        filterEnabled = 1668690484,
        propStoreInstance = 1668690485,
        colorCollection = 1668690486,
        queryEnabled = 1668690487,
        lastLog = 1668690488,
        rootFilter = 1668690489,
        previousFont = 1668690736,
        userData = 1668690737,
        keywordsCache = 1668690738,
        activeReason = 1668690739,
        nodeDisposed = 1668690740,
        firstHandler = 1668690741,
        userDataDisposed = 1668690742,
        lineCollection = 1668690743,
        dataToken = 1668690744,
        categoryList = 1668690745,
        nameAvailable = 1668690992,
        lastCategory = 1668690993,
        queryHeader = 1668690994,
        nextUserData = 1668690995,
        firstData = 1668690996,
        categoryDisposed = 1668690997,
        variableHandle = 1668690998,
        rootLock = 1668690999,
        previousGenerator = 1668691000,
        lockLength = 1668691001,
        parentUri = 1668691248,
        lineSet = 1668691249,
        fontCount = 1668691250,
        currentColor = 1668691251,
        previousTimer = 1668691252,
        idLength = 1668691253,
        lockInstance = 1668691254,
        firstReason = 1668691255,
        propStoreID = 1668691256,
        uriID = 1668691257,
        cancelHeader = 1668691504,
        cancelLength = 1668691505,
        addressSet = 1668691506,
        userDataMap = 1668691507,
        lineAvailable = 1668691508,
        generatorPosition = 1668691509,
        previousLog = 1668691510,
        node = 1668691511,
        sessionMap = 1668691512,
        nodePosition = 1668691513,
        rootHandler = 1668691760,
        variableHeader = 1668691761,
        activeName = 1668691762,
        nodeLength = 1668691763,
        wrapperMap = 1668691764,
        keywords = 1668691765,
        pathCount = 1668691766,
        childId = 1668691767,
        captionInitialized = 1668691768,
        reasonCache = 1668691769,
        wrapperList = 1668692016,
        wrapperCount = 1668692017,
        namesDisposed = 1668692018,
        outputCollection = 1668692019,
        idCollection = 1668692020,
        colorID = 1668692021,
        childSession = 1668692022,
        addressLength = 1668692023,
        versionCache = 1668692024,
        reasonMap = 1668692025,
        currentUri = 1668692272,
        rootUrl = 1668692273,
        filterMap = 1668692274,
        captionLength = 1668692275,
        parentFont = 1668692276,
        generatorInstance = 1668692277,
        cancelCache = 1668692278,
        syncObjectAvailable = 1668692279,
        currentFont = 1668692280,
        lineCount = 1668692281,
        /// <summary>
        /// previousId and uriAvailable drop back below the run that precedes them. Code must not
        /// assume the values ascend from this point on.
        /// </summary>
        previousId = 1664249955,
        uriAvailable = 1664250723,
        dataList = 1684632436,
        activeGenerator = 1684826471,
        nextReason = 1684959085,
        timerInstance = 1685351539,
        keywordsInstance = 1702391924,
        url = 1717660788,
        filterPosition = 1718185522,
        generatorInitialized = 1718185523,
        outputList = 1718185569,
        firstUserData = 1718378851,
        logCollection = 1718772067,
        cancelEnabled = 1719101796,
        parentAddress = 1751215206,
        generatorMap = 1751215214,
        pathEnabled = 1751215220,
        containerEnabled = 1751741300,
        windowList = 1751871073,
        parentLock = 1751935335,
        keywordsList = 1752065900,
        previousLock = 1752132207,
        filterCount = 1752656228,
        rootManager = 1768843636,
        categoryAvailable = 1769172844,
        nodeToken = 1769234796,
        outputPosition = 1784769652,
        nameToken = 1785739064,
        previousColor = 1785739315,
        managerLength = 1785739568,
        /// <summary>
        /// namesInitialized (1785737268) is smaller than nameToken, previousColor and managerLength
        /// just above it, another place where listing order and numeric order differ.
        /// </summary>
        namesInitialized = 1785737268,
        handlerHeader = 1801810542,
        addressCollection = 1818649188,
        fontHeader = 1818847073,
        firstLock = 1818914159,
        reasonCount = 1819178349,
        activeColor = 1819239276,
        parentWindow = 1819570785,
        filterCache = 1819570797,
        keywordsInitialized = 1835102827,
        cancelToken = 1835361330,
        childUserData = 1835361385,
        captionCount = 1835496043,
        pathCollection = 1835756907,
        childVersion = 1836279156,
        parentWrapper = 1851878516,
        nextFilter = 1852597099,
        windowDisposed = 1853188980,
        cancelInitialized = 1853189490,
        nextData = 1869509997,
        cancelMap = 1869636196,
        firstName = 1869767790,
        filterHeader = 1869770349,
        sessionCount = 1885432948,
        currentWindow = 1885561200,
        reasonPosition = 1886088801,
        activePropStore = 1886287213,
        activeOutput = 1886545254,
        rootLine = 1886545267,
        nextColor = 1886614630,
        pathCache = 1886614643,
        urlAvailable = 1886873956,
        fontCollection = 1903651172,
        nextNames = 1918987876,
        managerEnabled = 1919118452,
        handlerHandle = 1919644262,
        managerCount = 1919707495,
        keywordsCollection = 1919969382,
        pathDisposed = 1920229988,
        rootAddress = 1920232545,
        propStoreInitialized = 1920232557,
        childWindow = 1920295545,
        parentTimer = 1920365166,
        childGenerator = 1935764596,
        lockID = 1936289382,
        sessionDisposed = 1936292453,
        nodeSet = 1936548720,
        variableID = 1936552044,
        syncObjectDisposed = 1936928817,
        syncObject = 1936928818,
        variableMap = 1936928819,
        variableList = 1936928820,
        lastLine = 1936928821,
        optionsInstance = 1936928822,
        valuesInstance = 1936928823,
        pathPosition = 1936928824,
        lineMap = 1936928825,
        cancelAvailable = 1936929072,
        windowPosition = 1936929073,
        nextPath = 1936929074,
        keywordsLength = 1936929075,
        messageList = 1936929076,
        urlHeader = 1936929077,
        parentFilter = 1936929078,
        filterLength = 1936929079,
        logPosition = 1936929080,
        currentUserData = 1936929081,
        parentMessage = 1936929328,
        previousUserData = 1936946297,
        timerLength = 1937007464,
        handlerAvailable = 1937072755,
        generatorEnabled = 1937076339,
        rootContainer = 1937208168,
        handlerEnabled = 1953068140,
        address = 1953131887,
        activeCaption = 1953390957,
        rootLog = 1953396077,
        lineHeader = 1953653092,
        managerHandle = 1953982820,
        lockDisposed = 1970170211,
        nextFont = 1986096244,
        currentFilter = 1986098293,
        optionsInitialized = 1986359924,
        currentOptions = 1986552172,
        windowEnabled = 1986686319,
        namesMap = 1986752097,
        rootPath = 1986753134,
        activeLog = 1987076460,
        handlerSet = 1987212338,
        urlMap = 1987212402,
        childCaption = 2053468783
    }

    /// <summary>
    /// Callback shape that receives a Stream, a GroupSet and a 64-bit objectNumber, and returns
    /// nothing. Any result must flow back through the stream, the GroupSet argument or an
    /// exception. Invoking a null OptionsInfo variable throws NullReferenceException. A multicast
    /// instance runs its targets one after another in the order they were combined.
    /// </summary>
    internal delegate void OptionsInfo(System.IO.Stream sourceStream, GroupSet saveContext, long objectNumber);

    /// <summary>
    /// Five contiguous values from 0 to 4, so default(FileStack) is versionID. Casting an int such
    /// as 5 succeeds without error and yields an unnamed value, and Enum.IsDefined is what tells
    /// the two apart.
    /// </summary>
    internal enum FileStack
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 3,
        currentData = 4
    }

    /// <summary>
    /// Single-method contract whose implementations report their outcome only through the returned
    /// bool.
    /// </summary>
    internal interface FormDictionary
    {
        /// <summary>
        /// Takes an AddinEditor, an OtfFont from MivaFen.Graphics.Fonts.Otf and an ActivityScope.
        /// Which inputs lead to true or false is left to each implementation.
        /// </summary>
        bool EnableClient(AddinEditor versionID, MivaFen.Graphics.Fonts.Otf.OtfFont lastData, ActivityScope colorInitialized);
    }

    /// <summary>
    /// Two-valued enumeration, 0 and 1. Its zero member, versionID, is what an unassigned field
    /// holds.
    /// </summary>
    internal enum IconEditor
    {
        versionID = 0,
        lastData = 1
    }

    /// <summary>
    /// Contiguous values 0 through 3. Default is versionID, and any other cast int is accepted but
    /// unnamed.
    /// </summary>
    internal enum ImageInfo
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 3
    }

    /// <summary>
    /// Flag set mixing single bits with composite members. A value is tested with (value &amp;
    /// member) == member, or with HasFlag, rather than with equality once several bits are set.
    /// </summary>
    [System.FlagsAttribute]
    internal enum MenuDictionary
    {
        /// <summary>
        /// Zero means no flags. HasFlag(versionID) is true for every value, because x &amp; 0
        /// always equals 0, so it cannot serve as a membership test.
        /// </summary>
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 4,
        currentData = 8,
        /// <summary>
        /// pathInstance is 12, which is reasonHeader (4) | currentData (8). HasFlag(pathInstance)
        /// is true only when both of those bits are set: 4 alone gives 4 &amp; 12 = 4, not 12, so
        /// the test fails.
        /// </summary>
        pathInstance = 12,
        /// <summary>
        /// firstOptions is 13, which is pathInstance (12) | lastData (1). It therefore implies
        /// lastData, reasonHeader and currentData together.
        /// </summary>
        firstOptions = 13,
        /// <summary>
        /// userDataAvailable is 3, which is lastData (1) | colorInitialized (2). It is listed after
        /// larger members, so the declaration order here is not numeric either.
        /// </summary>
        userDataAvailable = 3,
        /// <summary>
        /// childContainer (16), variable (32) and addressInitialized (64) resume single-bit members
        /// that do not overlap any composite above.
        /// </summary>
        childContainer = 16,
        variable = 32,
        addressInitialized = 64
    }

    /// <summary>
    /// Flag set with no zero member. An empty combination, including default(MenuHelper), has no
    /// name and formats as "0".
    /// </summary>
    [System.FlagsAttribute]
    internal enum MenuHelper
    {
        versionID = 1,
        lastData = 2,
        colorInitialized = 4,
        reasonHeader = 8,
        currentData = 16,
        /// <summary>
        /// pathInstance is 65280 (0xFF00), which covers bits 8 to 15. That range is disjoint from
        /// the five low flags (1 to 16, bits 0 to 4), so value &amp; pathInstance isolates the
        /// upper byte of a 16-bit value. For example, 0x1203 &amp; 0xFF00 gives 0x1200. Bits 5 to 7
        /// (32, 64 and 128) have no member.
        /// </summary>
        pathInstance = 65280
    }

    /// <summary>
    /// Contiguous index from 0 to 10, eleven names in all, with versionID as the default.
    /// </summary>
    internal enum MenuItemSet
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 3,
        currentData = 4,
        pathInstance = 5,
        firstOptions = 6,
        userDataAvailable = 7,
        childContainer = 8,
        variable = 9,
        addressInitialized = 10
    }

    /// <summary>
    /// Flag set with a single bit. Zero has no member, so the cleared state formats as "0" rather
    /// than as a name.
    /// </summary>
    [System.FlagsAttribute]
    internal enum OutlineLoader
    {
        versionID = 1
    }

    /// <summary>
    /// Values run 0 to 6, then jump to 16 to 21. Ints 7 through 15 cast without error but are not
    /// defined, and Enum.IsDefined returns false for them.
    /// </summary>
    internal enum PackageList
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 3,
        currentData = 4,
        pathInstance = 5,
        firstOptions = 6,
        /// <summary>
        /// First member after the gap. userDataAvailable starts the second run at 16, not at 7.
        /// </summary>
        userDataAvailable = 16,
        childContainer = 17,
        variable = 18,
        addressInitialized = 19,
        categoryCollection = 20,
        nextVersion = 21
    }

    /// <summary>
    /// Flag set whose zero member, versionID, names the empty combination, with lastData through
    /// firstOptions as the six single bits 1 to 32.
    /// </summary>
    [System.FlagsAttribute]
    internal enum PackageSite
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 4,
        currentData = 8,
        pathInstance = 16,
        firstOptions = 32,
        /// <summary>
        /// userDataAvailable is 63, which is 1|2|4|8|16|32, the union of every single-bit member
        /// above. HasFlag(userDataAvailable) holds only when all six bits are set. A value that ORs
        /// those six members together formats as this one name.
        /// </summary>
        userDataAvailable = 63
    }

    /// <summary>
    /// No member is zero, so default(PageEditor) is unnamed. Values start at 254 and climb with
    /// gaps: 260, 261, 294 and 295, for example, are not named. Contiguity can't be assumed when
    /// stepping through the range.
    /// </summary>
    internal enum PageEditor
    {
        versionID = 254,
        lastData = 255,
        colorInitialized = 256,
        reasonHeader = 257,
        currentData = 258,
        pathInstance = 259,
        firstOptions = 262,
        userDataAvailable = 263,
        childContainer = 264,
        variable = 265,
        addressInitialized = 266,
        categoryCollection = 269,
        nextVersion = 270,
        childUri = 271,
        wrapperToken = 272,
        uriInstance = 273,
        timerToken = 274,
        handlerCollection = 277,
        activeNode = 278,
        syncObjectInitialized = 279,
        linePosition = 280,
        childPropStore = 281,
        nodeCollection = 282,
        idCount = 283,
        reason = 284,
        messageInstance = 285,
        currentCaption = 286,
        currentGenerator = 287,
        userDataHandle = 288,
        propStoreCount = 289,
        outputMap = 290,
        cancelInstance = 291,
        logLength = 292,
        optionsID = 293,
        currentNode = 296,
        uriList = 297,
        valuesCollection = 301,
        firstFont = 305,
        outputDisposed = 306,
        firstCancel = 315,
        syncObjectInstance = 316,
        nameCount = 317,
        filterEnabled = 318,
        propStoreInstance = 319,
        colorCollection = 320,
        queryEnabled = 321,
        lastLog = 322,
        rootFilter = 323,
        previousFont = 324,
        userData = 325,
        keywordsCache = 332,
        activeReason = 333,
        nodeDisposed = 334,
        firstHandler = 336,
        userDataDisposed = 337,
        lineCollection = 338,
        dataToken = 339,
        categoryList = 340,
        nameAvailable = 341,
        lastCategory = 342,
        /// <summary>
        /// queryHeader jumps from 342 to 512, leaving 343 to 511 undefined. The members after it
        /// continue upward from there with small gaps.
        /// </summary>
        queryHeader = 512,
        nextUserData = 513,
        firstData = 514,
        categoryDisposed = 515,
        variableHandle = 517,
        rootLock = 518,
        previousGenerator = 519,
        lockLength = 520,
        parentUri = 521,
        lineSet = 529,
        fontCount = 530,
        currentColor = 531,
        previousTimer = 532,
        /// <summary>
        /// idLength is 33432, far above every other member. Range checks written as "between the
        /// first and last member" would include thousands of undefined values.
        /// </summary>
        idLength = 33432
    }

    /// <summary>
    /// Contiguous index from 0 to 20, so any int in that range maps to a defined name, and
    /// default(PaneSite) is versionID.
    /// </summary>
    internal enum PaneSite
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 3,
        currentData = 4,
        pathInstance = 5,
        firstOptions = 6,
        userDataAvailable = 7,
        childContainer = 8,
        variable = 9,
        addressInitialized = 10,
        categoryCollection = 11,
        nextVersion = 12,
        childUri = 13,
        wrapperToken = 14,
        uriInstance = 15,
        timerToken = 16,
        handlerCollection = 17,
        activeNode = 18,
        syncObjectInitialized = 19,
        linePosition = 20
    }

    /// <summary>
    /// Contract that adds two getters and three members to everything PathSerializer declares. A
    /// type implementing PathScope must implement both interfaces' members.
    /// </summary>
    internal interface PathScope : PathSerializer
    {
        int SelectDevice { get; }
        int OrderPartition { get; }

        /// <summary>
        /// Redeclares PathSerializer.ShowGroup with the same parameters and return type, so it
        /// hides the inherited member. One public ShowGroup method on an implementing class
        /// satisfies both declarations. Explicit implementations must provide PathScope.ShowGroup
        /// and PathSerializer.ShowGroup separately.
        /// </summary>
        ToolbarLoader ShowGroup(int versionID, int lastData);
        /// <summary>
        /// BuildSolution and GenerateTeltanex share a parameter list. Callers must choose by name,
        /// since overload resolution cannot separate them.
        /// </summary>
        ResourceLayout BuildSolution(int versionID, int lastData, int colorInitialized, ToolbarLoader reasonHeader, ResourceLayout currentData);
        ResourceLayout GenerateTeltanex(int versionID, int lastData, int colorInitialized, ToolbarLoader reasonHeader, ResourceLayout currentData);
    }

    /// <summary>
    /// Base contract extended by PathScope. It exposes six read-only int properties and a set of
    /// int-in, int-out operations, and it declares no setters.
    /// </summary>
    internal interface PathSerializer
    {
        int BuildLine { get; }
        int DisposePackage { get; }
        int ReplaceDockingPane { get; }
        int ReduceCondition { get; }
        int TogglePane { get; }
        int RebuildAspect { get; }

        int ReduceOutline(int versionID);
        int SplitFunction(int versionID);
        int AttachXmlFile(int versionID);
        int RegisterTemplate(int versionID);
        int ViewProcess(int versionID);
        int CleanEditor(int versionID);
        int ConnectPackage(int versionID, int lastData, int colorInitialized);
        int SortDatabase(int versionID, int lastData, int colorInitialized);
        int JoinClient(int versionID, int lastData);
        int RemoveDialog(int versionID, int lastData);
        /// <summary>
        /// ClearFile and ReplaceServer return void, so their only effects are on the implementing
        /// object's state.
        /// </summary>
        void ClearFile(int versionID, int lastData);
        void ReplaceServer();
        /// <summary>
        /// Maps one PathHelper to another. Whether the result is the same instance or a new one is
        /// up to the implementation.
        /// </summary>
        PathHelper RebuildActivator(PathHelper versionID);
        int CheckDrive(int versionID, int lastData);
        int QuoteVector(int versionID, int lastData);
        int DisconnectPartition(int versionID);
        int ViewVector(int versionID);
        /// <summary>
        /// BatchBuildTemplate is overloaded: this form takes and returns a PathHelper, and the next
        /// takes nothing and returns an int. The call site's arguments alone select which one runs.
        /// </summary>
        PathHelper BatchBuildTemplate(PathHelper versionID);
        int BatchBuildTemplate();
        /// <summary>
        /// Same signature as PathScope.ShowGroup, which hides this declaration for callers holding
        /// a PathScope reference.
        /// </summary>
        ToolbarLoader ShowGroup(int versionID, int lastData);
    }

    /// <summary>
    /// Three contiguous values 0 to 2, with versionID as the default.
    /// </summary>
    internal enum PluginConverter
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2
    }

    /// <summary>
    /// Four contiguous values 0 to 3, with versionID as the default.
    /// </summary>
    internal enum ProcessFactory
    {
        versionID = 0,
        lastData = 1,
        colorInitialized = 2,
        reasonHeader = 3
    }

    /// <summary>
    /// Standalone contract, related to PathSerializer by shape only: twelve read-only int
    /// properties plus int-in, int-out operations, with no inheritance between the two.
    /// </summary>
    internal interface RegistryManager
    {
        int JoinIcon { get; }
        int DisableAssembly { get; }
        int DeleteProject { get; }
        int ExitAssistant { get; }
        int ProcessTreeNode { get; }
        int JoinView { get; }
        int UncheckSymbol { get; }
        int RegisterOutline { get; }
        int SortToolbox { get; }
        int SortAspect { get; }
        int ClearDialog { get; }
        int UncheckSelection { get; }

        int FormatProcess(int versionID);
        int CleanXmlFile(int versionID);
        int HidePath(int versionID, int lastData);
        int CheckConfig(int versionID, int lastData);
        int BatchBuildNode(int versionID);
        int HideDirectory(int versionID);
        int CleanDomain(int versionID);
        void ShowAssembly(int versionID, int lastData);
        void ClosePartition();
        /// <summary>
        /// Takes and returns a PathHelper, the same shape as PathSerializer.RebuildActivator.
        /// </summary>
        PathHelper ResolveAddin(PathHelper versionID);
        int CloseControl(int versionID);
        int UpdateFunction(int versionID);
        /// <summary>
        /// ViewAssistant is overloaded like BatchBuildTemplate. The PathHelper form returns a
        /// PathHelper and the parameterless form returns an int.
        /// </summary>
        PathHelper ViewAssistant(PathHelper versionID);
        int ViewAssistant();
        int DeleteConnection(int versionID);
        /// <summary>
        /// QuoteDialog and FormatServer both take a ResourceLayout and an int and return a
        /// ResourceLayout. Only the method name decides which runs.
        /// </summary>
        ResourceLayout QuoteDialog(ResourceLayout versionID, int lastData);
        ResourceLayout FormatServer(ResourceLayout versionID, int lastData);
    }

    /// <summary>
    /// versionID is 0, so default(RegistrySite) is named. Every other member is a large constant,
    /// the largest being rootHandler at 2053993576, and all fit in int. Declaration order is not
    /// numeric: reasonHeader (1751938423) sits between colorInitialized (1634234221) and
    /// currentData (1634885986).
    /// </summary>
    internal enum RegistrySite
    {
        versionID = 0,
        lastData = 1633971309,
        colorInitialized = 1634234221,
        reasonHeader = 1751938423,
        currentData = 1634885986,
        pathInstance = 1634889070,
        firstOptions = 1635152756,
        userDataAvailable = 1650551913,
        childContainer = 1650552181,
        variable = 1650553715,
        addressInitialized = 1650553963,
        categoryCollection = 1650814567,
        nextVersion = 1651402546,
        childUri = 1651010419,
        wrapperToken = 1651470447,
        uriInstance = 1651663208,
        timerToken = 1651663209,
        handlerCollection = 1651861353,
        activeNode = 1651861604,
        syncObjectInitialized = 1652128365,
        linePosition = 1667329651,
        childPropStore = 1667330665,
        nodeCollection = 1634166882,
        idCount = 1667328877,
        reason = 1667785069,
        messageInstance = 1667786098,
        currentCaption = 1751215721,
        currentGenerator = 1668247668,
        userDataHandle = 1668313716,
        propStoreCount = 1668903532,
        /// <summary>
        /// outputMap (1145457748) is far below its neighbours. versionCache (1311206255) drops
        /// similarly further down.
        /// </summary>
        outputMap = 1145457748,
        cancelInstance = 1685287540,
        logLength = 1684371041,
        optionsID = 1684370994,
        currentNode = 1685022578,
        uriList = 1685418092,
        valuesCollection = 1701280112,
        firstFont = 1701601889,
        outputDisposed = 1701607789,
        firstCancel = 1702127721,
        syncObjectInstance = 1734700914,
        nameCount = 1735156071,
        filterEnabled = 1735357544,
        propStoreInstance = 1735549294,
        colorCollection = 1735550315,
        queryEnabled = 1735748210,
        lastLog = 1735029298,
        rootFilter = 1735356007,
        previousFont = 1735750261,
        userData = 1735750194,
        keywordsCache = 1751215719,
        activeReason = 1784769903,
        nodeDisposed = 1919903847,
        firstHandler = 1751215727,
        userDataDisposed = 1751217266,
        lineCollection = 1751474802,
        dataToken = 1801547361,
        categoryList = 1634889065,
        nameAvailable = 1885891689,
        lastCategory = 1886549097,
        queryHeader = 1784772193,
        nextUserData = 1802791017,
        firstData = 1802396769,
        categoryDisposed = 1802396722,
        /// <summary>
        /// variableHandle has the same value as dataToken (1801547361). The two compare equal, a
        /// single switch cannot use both as case labels, and ToString or Enum.GetName on that value
        /// may return either name.
        /// </summary>
        variableHandle = 1801547361,
        rootLock = 1801546857,
        previousGenerator = 1802002802,
        lockLength = 1802005874,
        parentUri = 1802006378,
        lineSet = 1936289380,
        fontCount = 1818324768,
        currentColor = 1818326126,
        previousTimer = 1818587235,
        idLength = 1818848610,
        lockInstance = 1818848865,
        firstReason = 1818848866,
        propStoreID = 1818850165,
        uriID = 1819894633,
        cancelHeader = 1819894889,
        cancelLength = 1835100266,
        addressSet = 1835101025,
        userDataMap = 1835825517,
        lineAvailable = 1835822386,
        generatorPosition = 1835101796,
        previousLog = 1835101801,
        node = 1835102819,
        sessionMap = 1735356013,
        nodePosition = 1835103336,
        rootHandler = 2053993576,
        variableHeader = 1835361382,
        activeName = 1836344681,
        nodeLength = 1835363940,
        wrapperMap = 1835364963,
        keywords = 1835364975,
        pathCount = 1886155364,
        childId = 1836016745,
        captionInitialized = 1836019303,
        reasonCache = 1836216175,
        wrapperList = 1836412020,
        wrapperCount = 1836413795,
        namesDisposed = 1836674418,
        outputCollection = 1836674354,
        idCollection = 1851941236,
        colorID = 1851879012,
        childSession = 1852143457,
        addressLength = 1952541813,
        versionCache = 1311206255,
        reasonMap = 1853057141,
        currentUri = 1752002160,
        rootUrl = 1869773153,
        filterMap = 1869773106,
        captionLength = 1869046125,
        parentFont = 1869374315,
        generatorInstance = 1769234796,
        cancelCache = 1752526439,
        syncObjectAvailable = 1851880034,
        currentFont = 1885696621,
        lineCount = 2020631919,
        previousId = 1936680815,
        uriAvailable = 1935766114,
        dataList = 1869769576,
        /// <summary>
        /// activeGenerator shares 1869773153 with rootUrl, and the next member, nextReason, shares
        /// 1869773106 with filterMap. Each pair is indistinguishable at runtime, like dataToken and
        /// variableHandle.
        /// </summary>
        activeGenerator = 1869773153,
        nextReason = 1869773106,
        timerInstance = 1869834085,
        keywordsInstance = 1869835617,
        url = 1752002151,
        filterPosition = 1885432941,
        generatorInitialized = 1885435235,
        outputList = 1885888871,
        firstUserData = 1885892216,
        logCollection = 1885891696,
        cancelEnabled = 1919577703,
        parentAddress = 1920298610,
        generatorMap = 1935764850,
        pathEnabled = 1935766898,
        containerEnabled = 1936224868,
        windowList = 1936220535,
        parentLock = 1936286820,
        keywordsList = 1936158327,
        previousLock = 1936289384,
        filterCount = 1936680804,
        rootManager = 1936683617,
        categoryAvailable = 1936685423,
        nodeToken = 2020832632,
        outputPosition = 1937075812,
        nameToken = 1937337455,
        previousColor = 1937338979,
        managerLength = 1952935015,
        namesInitialized = 1952540514,
        handlerHeader = 1952541797,
        addressCollection = 1818324577,
        fontHeader = 1952544372,
        firstLock = 1952541554,
        reasonCount = 1952542060,
        activeColor = 1953328178,
        parentWindow = 1952542311,
        filterCache = 1952803957,
        keywordsInitialized = 1952803890,
        cancelToken = 1952997729,
        childUserData = 1952997737,
        captionCount = 1953063540,
        pathCollection = 1952869991,
        childVersion = 1953067624,
        parentWrapper = 1969709426,
        nextFilter = 1986095392,
        windowDisposed = 2003003503,
        cancelInitialized = 2002874977,
        nextData = 2036932640,
        cancelMap = 2053205602
    }

}
