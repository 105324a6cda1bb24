/*
 * Declares the fixed vocabulary of the MivaFen.Inspector namespace and contains no executable
 * logic. It holds int-backed enums (some marked as bit flags), two static classes of named
 * constants, two small value structs, four interfaces and three delegate types. Every number here
 * is fixed at compile time, so renumbering a member changes the meaning of any value that is
 * already persisted or passed around as a plain integer. Several enums give one value two names,
 * leave gaps, or leave zero unnamed, and this affects switch statements, default values and name
 * lookup as noted on each type.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Members carry large, widely spaced values rather than a dense range, so this enum cannot
    /// index an array. An int that matches no member still casts to it without error, and
    /// Enum.IsDefined is the way to tell a named value from an arbitrary one. Zero is not among the
    /// values, so default(TeltanexSite) has no name and prints as 0.
    /// </summary>
    internal enum TeltanexSite : int
    {
        lineAvailable = 1633774708,
        managerInitialized = 1633842790,
        activeMessage = 1633842797,
        lastPropStore = 1633842803,
        childVariable = 1634103907,
        messageCollection = 1634429038,
        activeManager = 1651275622,
        addressAvailable = 1651275629,
        lockMap = 1651275635,
        rootUri = 1667329140,
        currentName = 1667330917,
        categoryEnabled = 1667460464,
        childAddress = 1667654002,
        logHeader = 1667916660,
        sessionEnabled = 1668049255,
        dataHeader = 1668309876,
        categorySet = 1668313968,
        nextWrapper = 1668511592,
        managerEnabled = 1668641395,
        idAvailable = 1668689969,
        rootWindow = 1668689970,
        sessionDisposed = 1668689971,
        firstPath = 1668689972,
        lineHeader = 1668689973,
        reasonPosition = 1668689974,
        nameCount = 1668689975,
        currentCategory = 1668689976,
        currentSyncObject = 1668689977,
        pathCount = 1668690224,
        windowSet = 1668690225,
        captionCache = 1668690226,
        lastUrl = 1668690227,
        childContainer = 1668690228,
        keywordsLength = 1668690229,
        generatorSet = 1668690230,
        nextVariable = 1668690231,
        managerHandle = 1668690232,
        lastSyncObject = 1668690233,
        variableAvailable = 1668690480,
        currentUrl = 1668690481,
        variableCollection = 1668690482,
        fontInitialized = 1668690483,
        currentLine = 1668690484,
        containerCache = 1668690485,
        caption = 1668690486,
        containerToken = 1668690487,
        timerDisposed = 1668690488,
        firstCancel = 1668690489,
        generatorInitialized = 1668690736,
        generatorMap = 1668690737,
        propStoreEnabled = 1668690738,
        lastNames = 1668690739,
        syncObject = 1668690740,
        managerSet = 1668690741,
        nextVersion = 1668690742,
        activeWindow = 1668690743,
        cancelSet = 1668690744,
        keywordsCollection = 1668690745,
        logAvailable = 1668690992,
        uriLength = 1668690993,
        reasonToken = 1668690994,
        nextWindow = 1668690995,
        lastQuery = 1668690996,
        syncObjectID = 1668690997,
        nextMessage = 1668690998,
        captionInitialized = 1668690999,
        currentPropStore = 1668691000,
        namesLength = 1668691001,
        versionInitialized = 1668691248,
        timerEnabled = 1668691249,
        parentManager = 1668691250,
        pathDisposed = 1668691251,
        activeLog = 1668691252,
        variableCache = 1668691253,
        variableHandle = 1668691254,
        rootQuery = 1668691255,
        valuesEnabled = 1668691256,
        syncObjectCache = 1668691257,
        parentSession = 1668691504,
        windowInstance = 1668691505,
        childLog = 1668691506,
        urlPosition = 1668691507,
        idSet = 1668691508,
        nameDisposed = 1668691509,
        node = 1668691510,
        namesID = 1668691511,
        syncObjectEnabled = 1668691512,
        parentColor = 1668691513,
        generatorID = 1668691760,
        @lock = 1668691761,
        captionDisposed = 1668691762,
        managerCount = 1668691763,
        rootLock = 1668691764,
        previousNode = 1668691765,
        categoryCollection = 1668691766,
        lastOptions = 1668691767,
        windowLength = 1668691768,
        addressInstance = 1668691769,
        optionsSet = 1668692016,
        namesHeader = 1668692017,
        childNode = 1668692018,
        queryList = 1668692019,
        wrapperID = 1668692020,
        addressCollection = 1668692021,
        activeLine = 1668692022,
        nameInitialized = 1668692023,
        fontCount = 1668692024,
        queryAvailable = 1668692025,
        filterSet = 1668692272,
        managerCache = 1668692273,
        lockToken = 1668692274,
        lastUserData = 1668692275,
        categoryInstance = 1668692276,
        rootNames = 1668692277,
        generator = 1668692278,
        activeData = 1668692279,
        outputList = 1668692280,
        cancelHandle = 1668692281,
        /// <summary>
        /// Values stop rising in declaration order from here on, so listing members by value, as
        /// Enum.GetValues does, gives a different order than the source.
        /// </summary>
        nodeLength = 1664249955,
        addressPosition = 1664250723,
        captionCollection = 1684632436,
        rootName = 1684826471,
        captionLength = 1684959085,
        firstSyncObject = 1685351539,
        optionsInstance = 1702391924,
        syncObjectHeader = 1717660788,
        firstManager = 1718185522,
        timerCount = 1718185523,
        syncObjectAvailable = 1718185569,
        lastCaption = 1718378851,
        rootNode = 1718772067,
        nextHandler = 1719101796,
        messageList = 1751215206,
        cancelList = 1751215214,
        nextLine = 1751215220,
        previousFilter = 1751741300,
        parentOptions = 1751871073,
        nodeHandle = 1751935335,
        activeCaption = 1752065900,
        sessionInitialized = 1752132207,
        parentHandler = 1752656228,
        parentContainer = 1768843636,
        rootOutput = 1769172844,
        logCollection = 1769234796,
        addressToken = 1784769652,
        userDataCount = 1785739064,
        colorToken = 1785739315,
        uriHandle = 1785739568,
        keywordsSet = 1785737268,
        nextTimer = 1801810542,
        activeUrl = 1818649188,
        namePosition = 1818847073,
        variableHeader = 1818914159,
        currentKeywords = 1819178349,
        colorCount = 1819239276,
        lastAddress = 1819570785,
        nodeCount = 1819570797,
        outputSet = 1835102827,
        propStoreList = 1835361330,
        userData = 1835361385,
        userDataDisposed = 1835496043,
        idEnabled = 1835756907,
        activeReason = 1836279156,
        managerToken = 1851878516,
        dataCache = 1852597099,
        optionsToken = 1853188980,
        lockLength = 1853189490,
        captionAvailable = 1869509997,
        activeGenerator = 1869636196,
        addressList = 1869767790,
        uriCount = 1869770349,
        colorCollection = 1885432948,
        firstVersion = 1885561200,
        timerPosition = 1886088801,
        lockCache = 1886287213,
        lastWindow = 1886545254,
        lastCategory = 1886545267,
        dataAvailable = 1886614630,
        rootVersion = 1886614643,
        messageCount = 1886873956,
        rootLine = 1903651172,
        versionID = 1918987876,
        uriID = 1919118452,
        nextCancel = 1919644262,
        filterCache = 1919707495,
        querySet = 1919969382,
        pathEnabled = 1920229988,
        childSyncObject = 1920232545,
        messageAvailable = 1920232557,
        urlLength = 1920295545,
        queryToken = 1920365166,
        nextKeywords = 1935764596,
        managerInstance = 1936289382,
        namesCache = 1936292453,
        activeId = 1936548720,
        captionID = 1936552044,
        firstCategory = 1936928817,
        addressHeader = 1936928818,
        filterToken = 1936928819,
        firstValues = 1936928820,
        urlHeader = 1936928821,
        pathInstance = 1936928822,
        uriToken = 1936928823,
        dataLength = 1936928824,
        previousGenerator = 1936928825,
        sessionHeader = 1936929072,
        pathCollection = 1936929073,
        outputHandle = 1936929074,
        outputAvailable = 1936929075,
        colorHandle = 1936929076,
        wrapperHandle = 1936929077,
        fontDisposed = 1936929078,
        keywordsCache = 1936929079,
        wrapperLength = 1936929080,
        timerHandle = 1936929081,
        lineToken = 1936929328,
        namesInitialized = 1936946297,
        valuesSet = 1937007464,
        filterDisposed = 1937072755,
        addressMap = 1937076339,
        idLength = 1937208168,
        logInitialized = 1953068140,
        outputDisposed = 1953131887,
        keywordsHandle = 1953390957,
        cancelLength = 1953396077,
        lastGenerator = 1953653092,
        firstUri = 1953982820,
        previousNames = 1970170211,
        timerInitialized = 1986096244,
        optionsMap = 1986098293,
        firstKeywords = 1986359924,
        outputInstance = 1986552172,
        propStoreHandle = 1986686319,
        sessionMap = 1986752097,
        nextManager = 1986753134,
        idHandle = 1987076460,
        lineDisposed = 1987212338,
        handlerCache = 1987212402,
        windowCount = 2053468783
    }
    /// <summary>
    /// Public contract whose members pair a 64-bit argument with a byte, a byte array or a second
    /// long. It also has one read-only long property, four parameterless bool methods, one void
    /// method and two EventHandler events, and an implementer must supply every one of them.
    /// </summary>
    public interface TeltanexStack
    {
        byte JoinEmulator(long lineAvailable);

        void CopyLine(long lineAvailable, byte managerInitialized);

        void HidePartition(long lineAvailable, byte[] managerInitialized);

        void ReplaceTextFile(long lineAvailable, long managerInitialized);

        /// <summary>
        /// The contract declares only a getter. An implementation may add a setter, but callers
        /// that hold this interface can only read the value.
        /// </summary>
        long DetachStore { get; }

        event EventHandler lastPropStore;

        bool AttachNetwork();

        void ReduceDialog();

        event EventHandler activeMessage;

        bool PublishReference();

        bool ProcessMenu();

        bool SelectMenuItem();
    }
    /// <summary>
    /// Dense from 0 to 3, so a four-element array can be indexed directly by a cast value, and
    /// default(TeltanexStream) is lineAvailable.
    /// </summary>
    internal enum TeltanexStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3
    }
    /// <summary>
    /// Levels rise from Trace at 0 to Fatal at 5, so a threshold test such as level &gt;=
    /// LogLevel.Warn keeps Warn, Error and Fatal and drops the other three. Inserting a level in
    /// the middle would shift every comparison that relies on this ordering.
    /// </summary>
    internal enum LogLevel : int
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warn = 3,
        Error = 4,
        Fatal = 5
    }
    /// <summary>
    /// lineAvailable is the only negative member, at -1. default(PluginOptions) is 0, which is
    /// managerInitialized, so an unset field reads as managerInitialized rather than lineAvailable.
    /// </summary>
    internal enum PluginOptions : int
    {
        lineAvailable = -1,
        managerInitialized = 0,
        activeMessage = 1,
        lastPropStore = 2,
        childVariable = 3,
        messageCollection = 4,
        activeManager = 5,
        addressAvailable = 6
    }
    /// <summary>
    /// Values run from 0 to 8 and then jump to 10 for rootUri, leaving 9 unnamed. There are ten
    /// names but the top value is 10, so an array sized by the member count (10) cannot be indexed
    /// by rootUri.
    /// </summary>
    public enum ProcessDesigner : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8,
        rootUri = 10
    }
    /// <summary>
    /// Dense from 0 to 10 with eleven names, so a value v is a member exactly when 0 &lt;= v &lt;=
    /// 10.
    /// </summary>
    internal enum ProcessInfo : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8,
        rootUri = 9,
        currentName = 10
    }
    internal enum ProcessList : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3
    }
    /// <summary>
    /// Dense from 0 to 5. Being public, its numbers are visible outside the assembly, so
    /// renumbering affects any consumer that stored them.
    /// </summary>
    public enum ProcessScope : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5
    }
    /// <summary>
    /// Marked as flags, but lineAvailable is 0, so HasFlag(lineAvailable) returns true for every
    /// value. messageCollection reuses 1, the value of managerInitialized, so the two names test
    /// the same bit. For example, managerInitialized | lastPropStore is 5, and
    /// HasFlag(messageCollection) is also true for it.
    /// </summary>
    [Flags]
    internal enum ProcessSetContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 4,
        childVariable = 8,
        messageCollection = 1
    }
    public enum ProcessTree : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3
    }
    /// <summary>
    /// Numbered from 1, so default(ProjectConverterContextEditor) is 0, which matches no member and
    /// prints as 0.
    /// </summary>
    internal enum ProjectConverterContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 4,
        childVariable = 5,
        messageCollection = 6
    }
    /// <summary>
    /// Only two values, 1 and 14; everything in between is unnamed, and so is the default 0.
    /// </summary>
    internal enum ProjectEventArgsContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 14
    }
    /// <summary>
    /// Two widely separated values, 0 and 256. Zero is lineAvailable, so an unset field of this
    /// type reads as lineAvailable.
    /// </summary>
    internal enum ProjectHelperContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 256
    }
    public enum ProjectSettings : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4
    }
    /// <summary>
    /// Backed by a 16-bit short, so every member must stay within -32768 to 32767. lineAvailable
    /// and managerInitialized share 0, so they compare equal, cannot both be case labels in one
    /// switch, and ToString may print either. The values 14 and 15 are skipped between
    /// sessionEnabled and dataHeader.
    /// </summary>
    internal enum ProjectTypeContextEditor : short
    {
        lineAvailable = 0,
        managerInitialized = 0,
        activeMessage = 1,
        lastPropStore = 2,
        childVariable = 3,
        messageCollection = 4,
        activeManager = 5,
        addressAvailable = 6,
        lockMap = 7,
        rootUri = 8,
        currentName = 9,
        categoryEnabled = 10,
        childAddress = 11,
        logHeader = 12,
        sessionEnabled = 13,
        dataHeader = 16,
        categorySet = 17,
        nextWrapper = 18
    }
    /// <summary>
    /// childVariable is -1, so using a cast value as an array index throws IndexOutOfRangeException
    /// for that member while 0 to 3 work.
    /// </summary>
    public enum QueueEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = -1
    }
    internal enum QueueStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1
    }
    internal interface ReferenceEventArgs
    {
        OptionsConverter[] QuoteComponent();
    }
    /// <summary>
    /// Only 1 and 3 are named; 0, which is the default, and 2 are not.
    /// </summary>
    public enum ReferenceLoader : int
    {
        lineAvailable = 1,
        managerInitialized = 3
    }
    /// <summary>
    /// Has the same signature as ReferenceTable but is a separate delegate type. One method group
    /// converts to either, but an instance of one cannot be assigned to a variable of the other
    /// without wrapping, for example new ReferenceTable(settings.Invoke).
    /// </summary>
    internal delegate void ReferenceSettings(OptionsInvoker gs);
    public enum ReferenceStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6
    }
    internal delegate void ReferenceTable(OptionsInvoker gs);
    internal enum ReferenceToken : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }
    /// <summary>
    /// As with any multicast delegate, invoking an instance runs each attached handler in order
    /// with the same three arguments, and the first handler that throws stops the rest.
    /// </summary>
    internal delegate void RegistryDesigner(AddinHelper cosPattern, OptionsInvoker gs, bool isStroke);
    public enum RegistrySerializer : int
    {
        lineAvailable = 0,
        managerInitialized = 1
    }
    public enum RegistrySet : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3
    }
    /// <summary>
    /// EditorBrowsableState.Never hides this enum from code completion in referencing projects but
    /// does not change its public accessibility. Its values are dense from 0 to 28.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum RegistryTable : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8,
        rootUri = 9,
        currentName = 10,
        categoryEnabled = 11,
        childAddress = 12,
        logHeader = 13,
        sessionEnabled = 14,
        dataHeader = 15,
        categorySet = 16,
        nextWrapper = 17,
        managerEnabled = 18,
        idAvailable = 19,
        rootWindow = 20,
        sessionDisposed = 21,
        firstPath = 22,
        lineHeader = 23,
        reasonPosition = 24,
        nameCount = 25,
        currentCategory = 26,
        currentSyncObject = 27,
        pathCount = 28
    }
    /// <summary>
    /// Mutable value type with two public ints. Assigning or passing it copies both fields, so
    /// changing a copy leaves the original unchanged. It has the same layout as
    /// ServerStreamContextEditor, yet the two are distinct types with no conversion between them.
    /// </summary>
    internal struct ResourceHelperContextEditor
    {
        public int lineAvailable;
        public int managerInitialized;
    }
    /// <summary>
    /// Same member names and values (0 to 6) as ResourceStream, but a distinct type. Moving a value
    /// between the two needs an explicit cast such as (ResourceStream)(int)x.
    /// </summary>
    internal enum ResourceInvoker : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6
    }
    public enum ResourceStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6
    }
    /// <summary>
    /// Dense from 0 to 7 with eight names.
    /// </summary>
    public enum ResourceType : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7
    }
    /// <summary>
    /// Named constants in which several numbers repeat. activeMessage, lastPropStore,
    /// messageCollection and lockMap are all 4; activeManager, addressAvailable and rootUri are all
    /// 10; lineAvailable, currentName and rootWindow are all 8. Comparing a number against one of
    /// them therefore cannot tell which name was meant. Each const is substituted into its uses
    /// when compiled.
    /// </summary>
    internal static class SelectionAttributeContextEditor
    {
        public const int lineAvailable = 8;
        public const int managerInitialized = 64;
        public const int activeMessage = 4;
        public const int lastPropStore = 4;
        public const int childVariable = 16;
        public const int messageCollection = 4;
        public const int activeManager = 10;
        public const int addressAvailable = 10;
        public const int lockMap = 4;
        public const int rootUri = 10;
        public const int currentName = 8;
        /// <summary>
        /// These two constants have the type WindowResolverContextEditor rather than int, so they
        /// fit where that enum is expected without a cast, and comparing them with an int needs
        /// one.
        /// </summary>
        public const WindowResolverContextEditor categoryEnabled = WindowResolverContextEditor.lineAvailable;
        public const WindowResolverContextEditor childAddress = WindowResolverContextEditor.managerInitialized;
        public const int logHeader = 65500;
        public const int sessionEnabled = 255;
        public const int dataHeader = 128;
        public const int categorySet = 0;
        public const int nextWrapper = 1;
        public const int managerEnabled = 2;
        public const int idAvailable = 3;
        public const int rootWindow = 8;
    }
    public enum SelectionConverter : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6
    }
    /// <summary>
    /// Dense from 0 to 6, then only 12, 16, 17, 19, 22, 23 and 24. The values 7 to 11, 13 to 15,
    /// 18, 20 and 21 have no name.
    /// </summary>
    public enum SelectionSerializer : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 12,
        lockMap = 16,
        rootUri = 17,
        currentName = 19,
        categoryEnabled = 22,
        childAddress = 23,
        logHeader = 24
    }
    /// <summary>
    /// Each member is its own single bit, so any combination is a value from 0 to 15 that splits
    /// back into its members in exactly one way. For example, lineAvailable | activeMessage is 5
    /// and prints as "lineAvailable, activeMessage". Zero has no name, so an empty combination
    /// prints as 0.
    /// </summary>
    [Flags]
    internal enum SelectionSettings : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 4,
        lastPropStore = 8
    }
    /// <summary>
    /// Numbered from 1 to 5, so the default 0 is unnamed.
    /// </summary>
    internal enum SelectionSiteContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 4,
        childVariable = 5
    }
    /// <summary>
    /// Values go 0, then 10 to 17, then 20, leaving 1 to 9, 18 and 19 without names.
    /// </summary>
    public enum ServerEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 10,
        activeMessage = 11,
        lastPropStore = 12,
        childVariable = 13,
        messageCollection = 14,
        activeManager = 15,
        addressAvailable = 16,
        lockMap = 17,
        rootUri = 20
    }
    public enum ServerSerializer : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8,
        rootUri = 9,
        currentName = 10,
        categoryEnabled = 11,
        childAddress = 12,
        logHeader = 13,
        sessionEnabled = 14
    }
    /// <summary>
    /// lastPropStore and childVariable are both 3, so they are aliases. They compare equal and
    /// cannot both be case labels in one switch.
    /// </summary>
    internal enum ServerStack : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 3
    }
    /// <summary>
    /// Dense from 0 to 49 across fifty names, so a value v is a member exactly when 0 &lt;= v &lt;=
    /// 49, and an array of length 50 can be indexed by it directly.
    /// </summary>
    public enum ServerStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8,
        rootUri = 9,
        currentName = 10,
        categoryEnabled = 11,
        childAddress = 12,
        logHeader = 13,
        sessionEnabled = 14,
        dataHeader = 15,
        categorySet = 16,
        nextWrapper = 17,
        managerEnabled = 18,
        idAvailable = 19,
        rootWindow = 20,
        sessionDisposed = 21,
        firstPath = 22,
        lineHeader = 23,
        reasonPosition = 24,
        nameCount = 25,
        currentCategory = 26,
        currentSyncObject = 27,
        pathCount = 28,
        windowSet = 29,
        captionCache = 30,
        lastUrl = 31,
        childContainer = 32,
        keywordsLength = 33,
        generatorSet = 34,
        nextVariable = 35,
        managerHandle = 36,
        lastSyncObject = 37,
        variableAvailable = 38,
        currentUrl = 39,
        variableCollection = 40,
        fontInitialized = 41,
        currentLine = 42,
        containerCache = 43,
        caption = 44,
        containerToken = 45,
        timerDisposed = 46,
        firstCancel = 47,
        generatorInitialized = 48,
        generatorMap = 49
    }
    internal struct ServerStreamContextEditor
    {
        public int lineAvailable;
        public int managerInitialized;
    }
    public enum ServerType : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8
    }
    public enum SolutionFactory : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }
    /// <summary>
    /// DisposeMethod takes a three-level jagged byte array. Each inner array may have its own
    /// length, and any level may hold null, so indexing through a null level throws
    /// NullReferenceException.
    /// </summary>
    internal interface SolutionFactoryContextEditor
    {
        void RemoveProcess(AddinEventArgsContextEditor lineAvailable);

        bool DisposeMethod(byte[][][] lineAvailable);
    }
    internal enum SolutionProvider : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4
    }
    internal enum SolutionStack : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4
    }
    /// <summary>
    /// Apart from lineAvailable at 0, the values are large and not in ascending order. Three pairs
    /// share a value: cancelSet and nextMessage, managerCache and rootName, and lockToken and
    /// captionLength. For each shared value, ToString and Enum.GetName return only one of the two
    /// names.
    /// </summary>
    internal enum SolutionStream : int
    {
        lineAvailable = 0,
        managerInitialized = 1633971309,
        activeMessage = 1634234221,
        lastPropStore = 1751938423,
        childVariable = 1634885986,
        messageCollection = 1634889070,
        activeManager = 1635152756,
        addressAvailable = 1650551913,
        lockMap = 1650552181,
        rootUri = 1650553715,
        currentName = 1650553963,
        categoryEnabled = 1650814567,
        childAddress = 1651402546,
        logHeader = 1651010419,
        sessionEnabled = 1651470447,
        dataHeader = 1651663208,
        categorySet = 1651663209,
        nextWrapper = 1651861353,
        managerEnabled = 1651861604,
        idAvailable = 1652128365,
        rootWindow = 1667329651,
        sessionDisposed = 1667330665,
        firstPath = 1634166882,
        lineHeader = 1667328877,
        reasonPosition = 1667785069,
        nameCount = 1667786098,
        currentCategory = 1751215721,
        currentSyncObject = 1668247668,
        pathCount = 1668313716,
        windowSet = 1668903532,
        captionCache = 1145457748,
        lastUrl = 1685287540,
        childContainer = 1684371041,
        keywordsLength = 1684370994,
        generatorSet = 1685022578,
        nextVariable = 1685418092,
        managerHandle = 1701280112,
        lastSyncObject = 1701601889,
        variableAvailable = 1701607789,
        currentUrl = 1702127721,
        variableCollection = 1734700914,
        fontInitialized = 1735156071,
        currentLine = 1735357544,
        containerCache = 1735549294,
        caption = 1735550315,
        containerToken = 1735748210,
        timerDisposed = 1735029298,
        firstCancel = 1735356007,
        generatorInitialized = 1735750261,
        generatorMap = 1735750194,
        propStoreEnabled = 1751215719,
        lastNames = 1784769903,
        syncObject = 1919903847,
        managerSet = 1751215727,
        nextVersion = 1751217266,
        activeWindow = 1751474802,
        cancelSet = 1801547361,
        keywordsCollection = 1634889065,
        logAvailable = 1885891689,
        uriLength = 1886549097,
        reasonToken = 1784772193,
        nextWindow = 1802791017,
        lastQuery = 1802396769,
        syncObjectID = 1802396722,
        /// <summary>
        /// Same value as cancelSet, so the two names compare equal and cannot both be case labels
        /// in one switch.
        /// </summary>
        nextMessage = 1801547361,
        captionInitialized = 1801546857,
        currentPropStore = 1802002802,
        namesLength = 1802005874,
        versionInitialized = 1802006378,
        timerEnabled = 1936289380,
        parentManager = 1818324768,
        pathDisposed = 1818326126,
        activeLog = 1818587235,
        variableCache = 1818848610,
        variableHandle = 1818848865,
        rootQuery = 1818848866,
        valuesEnabled = 1818850165,
        syncObjectCache = 1819894633,
        parentSession = 1819894889,
        windowInstance = 1835100266,
        childLog = 1835101025,
        urlPosition = 1835825517,
        idSet = 1835822386,
        nameDisposed = 1835101796,
        node = 1835101801,
        namesID = 1835102819,
        syncObjectEnabled = 1735356013,
        parentColor = 1835103336,
        generatorID = 2053993576,
        @lock = 1835361382,
        captionDisposed = 1836344681,
        managerCount = 1835363940,
        rootLock = 1835364963,
        previousNode = 1835364975,
        categoryCollection = 1886155364,
        lastOptions = 1836016745,
        windowLength = 1836019303,
        addressInstance = 1836216175,
        optionsSet = 1836412020,
        namesHeader = 1836413795,
        childNode = 1836674418,
        queryList = 1836674354,
        wrapperID = 1851941236,
        addressCollection = 1851879012,
        activeLine = 1852143457,
        nameInitialized = 1952541813,
        fontCount = 1311206255,
        queryAvailable = 1853057141,
        filterSet = 1752002160,
        managerCache = 1869773153,
        lockToken = 1869773106,
        lastUserData = 1869046125,
        categoryInstance = 1869374315,
        rootNames = 1769234796,
        generator = 1752526439,
        activeData = 1851880034,
        outputList = 1885696621,
        cancelHandle = 2020631919,
        nodeLength = 1936680815,
        addressPosition = 1935766114,
        captionCollection = 1869769576,
        /// <summary>
        /// Same value as managerCache, making this name an alias of it.
        /// </summary>
        rootName = 1869773153,
        /// <summary>
        /// Same value as lockToken, making this name an alias of it.
        /// </summary>
        captionLength = 1869773106,
        firstSyncObject = 1869834085,
        optionsInstance = 1869835617,
        syncObjectHeader = 1752002151,
        firstManager = 1885432941,
        timerCount = 1885435235,
        syncObjectAvailable = 1885888871,
        lastCaption = 1885892216,
        rootNode = 1885891696,
        nextHandler = 1919577703,
        messageList = 1920298610,
        cancelList = 1935764850,
        nextLine = 1935766898,
        previousFilter = 1936224868,
        parentOptions = 1936220535,
        nodeHandle = 1936286820,
        activeCaption = 1936158327,
        sessionInitialized = 1936289384,
        parentHandler = 1936680804,
        parentContainer = 1936683617,
        rootOutput = 1936685423,
        logCollection = 2020832632,
        addressToken = 1937075812,
        userDataCount = 1937337455,
        colorToken = 1937338979,
        uriHandle = 1952935015,
        keywordsSet = 1952540514,
        nextTimer = 1952541797,
        activeUrl = 1818324577,
        namePosition = 1952544372,
        variableHeader = 1952541554,
        currentKeywords = 1952542060,
        colorCount = 1953328178,
        lastAddress = 1952542311,
        nodeCount = 1952803957,
        outputSet = 1952803890,
        propStoreList = 1952997729,
        userData = 1952997737,
        userDataDisposed = 1953063540,
        idEnabled = 1952869991,
        activeReason = 1953067624,
        managerToken = 1969709426,
        dataCache = 1986095392,
        optionsToken = 2003003503,
        lockLength = 2002874977,
        captionAvailable = 2036932640,
        activeGenerator = 2053205602
    }
    /// <summary>
    /// Dense from 0 to 21 with twenty-two names.
    /// </summary>
    public enum StoreContext : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 7,
        lockMap = 8,
        rootUri = 9,
        currentName = 10,
        categoryEnabled = 11,
        childAddress = 12,
        logHeader = 13,
        sessionEnabled = 14,
        dataHeader = 15,
        categorySet = 16,
        nextWrapper = 17,
        managerEnabled = 18,
        idAvailable = 19,
        rootWindow = 20,
        sessionDisposed = 21
    }
    /// <summary>
    /// Values run from 0 to 6, skip 7, continue from 8 to 10, and end with two adjacent values far
    /// above the rest, 32844 and 32845.
    /// </summary>
    internal enum StoreEventArgsContextEditor : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 8,
        lockMap = 9,
        rootUri = 10,
        currentName = 32844,
        categoryEnabled = 32845
    }
    internal enum StreamEventArgs : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }
    public enum StreamSet : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }
    /// <summary>
    /// activeMessage is 3, the union of lineAvailable and managerInitialized rather than a bit of
    /// its own. HasFlag(activeMessage) therefore needs both bits: 1 alone fails and 3 passes, and a
    /// value of 3 prints as activeMessage. The bits 4, 2048, 262144 and 524288 are unnamed.
    /// </summary>
    [Flags]
    internal enum StreamSiteContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 8,
        childVariable = 16,
        messageCollection = 32,
        activeManager = 64,
        addressAvailable = 128,
        lockMap = 256,
        rootUri = 512,
        currentName = 1024,
        categoryEnabled = 4096,
        childAddress = 8192,
        logHeader = 16384,
        sessionEnabled = 32768,
        dataHeader = 65536,
        categorySet = 131072,
        nextWrapper = 1048576,
        managerEnabled = 2097152
    }
    /// <summary>
    /// Values 0 to 6 are dense; 7 is skipped, and addressAvailable is 8.
    /// </summary>
    internal enum StubHelper : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
        addressAvailable = 8
    }
    /// <summary>
    /// lineAvailable is an int while the rest are shorts, and it equals childVariable at 4 despite
    /// the different types. nextVariable and managerHandle are both 0 and are declared public, but
    /// because the class is internal they are still reachable only inside the assembly. The short
    /// values leave gaps, for example 11 to 14 and 27 to 30.
    /// </summary>
    internal static class StubInvokerContextEditor
    {
        internal const int lineAvailable = 4;
        internal const short managerInitialized = 1;
        internal const short activeMessage = 2;
        internal const short lastPropStore = 3;
        internal const short childVariable = 4;
        internal const short messageCollection = 5;
        internal const short activeManager = 6;
        internal const short addressAvailable = 7;
        internal const short lockMap = 8;
        internal const short rootUri = 9;
        internal const short currentName = 10;
        internal const short categoryEnabled = 15;
        internal const short childAddress = 16;
        internal const short logHeader = 17;
        internal const short sessionEnabled = 18;
        internal const short dataHeader = 19;
        internal const short categorySet = 20;
        internal const short nextWrapper = 22;
        internal const short managerEnabled = 23;
        internal const short idAvailable = 24;
        internal const short rootWindow = 25;
        internal const short sessionDisposed = 26;
        internal const short firstPath = 31;
        internal const short lineHeader = 32;
        internal const short reasonPosition = 33;
        internal const short nameCount = 34;
        internal const short currentCategory = 35;
        internal const short currentSyncObject = 36;
        internal const short pathCount = 37;
        internal const short windowSet = 39;
        internal const short captionCache = 40;
        internal const short lastUrl = 41;
        internal const short childContainer = 44;
        internal const short keywordsLength = 46;
        internal const short generatorSet = 49;
        public const short nextVariable = 0;
        public const short managerHandle = 0;
        public const short lastSyncObject = 65;
        public const short variableAvailable = 66;
        public const short currentUrl = 127;
    }
    public enum StubProvider : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }
    /// <summary>
    /// ClearResource can be both read and written through this contract. Four of the five methods
    /// take an object and a long, and SelectIcon and SaveDevice also return a long. Passing a value
    /// type as the object argument boxes it, so changes an implementer makes to that argument do
    /// not reach the caller's variable.
    /// </summary>
    internal interface StubSerializer
    {
        long ClearResource { get; set; }

        bool ResolveImage(object lineAvailable);

        long SelectIcon(object lineAvailable, long managerInitialized);

        long SaveDevice(object lineAvailable, long managerInitialized);

        void ExtractStub(object lineAvailable, long managerInitialized);

        void AttachCommand(object lineAvailable, long managerInitialized);
    }
    public enum SymbolLayout : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2
    }
}
