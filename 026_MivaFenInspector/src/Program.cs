/*
 * Declares the fixed numbers and signatures that the rest of the inspector shares. It holds dozens
 * of enumerations, some marked as bit flags, and two static classes of integer constants. It also
 * has four interfaces, two delegates, one struct, and four Win32 caret functions imported from
 * user32.dll. No member here calls another; their only behavior is the values and signatures they
 * fix, so any stored or compared value depends on every number staying as written. Several
 * enumerations give two names the same value, start somewhere other than zero, or leave gaps, and
 * each of these changes how values print, parse and default.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds one low code and a contiguous run from 0xC0 through 0xF0, then four scattered higher
    /// codes. The backing type is the default int, which matters because managerSet is 0x0100 and
    /// would not fit in a byte. Every member has an explicit number, so reordering lines is
    /// harmless, but editing any number changes what an already stored value means.
    /// </summary>
    internal enum ActivatorListContextEditor
    {
        /// <summary>
        /// syncObject is the only member below the 0xC0 run, so a range test from lineAvailable up
        /// to generatorInitialized does not include it.
        /// </summary>
        syncObject = 1,
        /// <summary>
        /// The run steps by one per member: lineAvailable is 0xC0, and generatorInitialized, 48
        /// members later, is 0xF0.
        /// </summary>
        lineAvailable = 0xC0,
        managerInitialized = 0xC1,
        activeMessage = 0xC2,
        lastPropStore = 0xC3,
        sessionEnabled = 0xC4,
        childVariable = 0xC5,
        messageCollection = 0xC6,
        activeManager = 0xC7,
        addressAvailable = 0xC8,
        lockMap = 0xC9,
        rootUri = 0xCA,
        currentName = 0xCB,
        dataHeader = 0xCC,
        categoryEnabled = 0xCD,
        childAddress = 0xCE,
        logHeader = 0xCF,
        categorySet = 0xD0,
        nextWrapper = 0xD1,
        managerEnabled = 0xD2,
        idAvailable = 0xD3,
        rootWindow = 0xD4,
        sessionDisposed = 0xD5,
        firstPath = 0xD6,
        lineHeader = 0xD7,
        reasonPosition = 0xD8,
        nameCount = 0xD9,
        currentCategory = 0xDA,
        currentSyncObject = 0xDB,
        pathCount = 0xDC,
        windowSet = 0xDD,
        captionCache = 0xDE,
        lastUrl = 0xDF,
        childContainer = 0xE0,
        keywordsLength = 0xE1,
        generatorSet = 0xE2,
        nextVariable = 0xE3,
        managerHandle = 0xE4,
        lastSyncObject = 0xE5,
        variableAvailable = 0xE6,
        currentUrl = 0xE7,
        variableCollection = 0xE8,
        fontInitialized = 0xE9,
        currentLine = 0xEA,
        containerCache = 0xEB,
        caption = 0xEC,
        containerToken = 0xED,
        timerDisposed = 0xEE,
        firstCancel = 0xEF,
        generatorInitialized = 0xF0,
        /// <summary>
        /// managerSet is declared before generatorMap but is larger, 0x0100 (256) against 0xF8
        /// (248). Declaration order has no effect on values, and Enum.GetValues sorts by value, so
        /// it lists managerSet last.
        /// </summary>
        managerSet = 0x0100,
        /// <summary>
        /// 0xF1 to 0xF7, 0xF9 to 0xFC and 0xFF have no name. Casting such a number to this type
        /// still succeeds, and Enum.IsDefined returns false for it.
        /// </summary>
        generatorMap = 0xF8,
        propStoreEnabled = 0xFD,
        lastNames = 0xFE,
    }
    public enum ActivatorQueue
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    /// <summary>
    /// Uses the same member names and values as ActivatorQueue but is a separate type. A value of
    /// one cannot be passed where the other is expected without an explicit cast through the
    /// integer.
    /// </summary>
    public enum ActivityContext
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    internal enum ActivityContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 0x1
    }
    public enum ActivityHelper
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
    }
    public enum AddinDesigner
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    public enum AddinEventArgs
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    internal enum AddinEventArgsContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 0x1,
        activeMessage = 0x2,
        lastPropStore = 0x3,
    }
    /// <summary>
    /// Members take implicit values 0, 1 and 2 in declaration order. Inserting a member above
    /// activeMessage would renumber it, along with any value already saved as a number.
    /// </summary>
    public enum AspectScope
    {
        lineAvailable,
        managerInitialized,
        activeMessage
    }
    internal enum AssemblyDesigner
    {
        lineAvailable = 0,
        managerInitialized = 0x1,
        activeMessage = 0x2,
        lastPropStore = 0x3,
        childVariable = 0x4
    }
    internal enum AssemblyFactoryContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 0x1
    }
    public enum AssemblyInfo
    {
        lineAvailable = 0,
        managerInitialized = 1,
    }
    public enum AssemblyTable
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    public enum AssistantEventArgs
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
    }
    /// <summary>
    /// Numbering starts at 1, so default(AssistantScopeContextEditor), an unassigned field or a
    /// zeroed buffer yields 0. That value has no name, and ToString prints it as "0".
    /// </summary>
    internal enum AssistantScopeContextEditor
    {
        lineAvailable = 0x1,
        managerInitialized = 0x2,
        activeMessage = 0x3
    }
    /// <summary>
    /// Also starts at 1, with the same unnamed default of 0; addressAvailable, the eighth member,
    /// is 8.
    /// </summary>
    public enum AssistantTable
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 4,
        childVariable = 5,
        messageCollection = 6,
        activeManager = 7,
        addressAvailable = 8,
    }
    /// <summary>
    /// Pairs three integer constants with four user32.dll caret imports, each an extern declaration
    /// called straight through interop. SetLastError is true on each import, so after a false
    /// result the Win32 error code can be read with Marshal.GetLastWin32Error before another
    /// interop call replaces it. The bool results use the default four-byte BOOL marshalling, and
    /// the nint parameters carry handles at pointer width.
    /// </summary>
    internal static class BitmapScope
    {
        /// <summary>
        /// These are const fields, so their values are copied into each use when compiled; the
        /// three are consecutive, 256, 257 and 258.
        /// </summary>
        public const int lineAvailable = 256;

        public const int managerInitialized = 257;

        public const int activeMessage = 258;

        /// <summary>
        /// Creates a new shape for the system caret and assigns ownership of the caret to the specified window.
        /// </summary>
        /// <param name="lineAvailable">
        /// Handle to the window that owns the caret.
        /// </param>
        /// <param name="managerInitialized">
        /// Handle to the bitmap that defines the caret shape,
        /// Custom Bitmap - specific bitmap handle,
        /// Solid Caret - NULL,
        /// Gray Caret - (HBITMAP) 1.
        /// </param>
        /// <param name="activeMessage">
        /// Width of the caret, in logical units, ignored if a bitmap handle is passed as hBitmap param;
        /// if 0 and hBitmap is NULL, width is set to the system-defined window border width.
        /// </param>
        /// <param name="lastPropStore">
        /// Height of the caret, in logical units, , ignored if a bitmap handle is passed as hBitmap param;
        /// if 0 and hBitmap is NULL, height is set to the system-defined window border height.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero.
        /// </returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "CreateCaret", SetLastError = true)]
        public extern static bool RebuildAddin(nint lineAvailable, nint managerInitialized, int activeMessage, int lastPropStore);

        /// <summary>
        /// Makes the caret visible on the screen at the caret's current position.
        /// When the caret becomes visible, it begins flashing automatically.
        /// </summary>
        /// <param name="lineAvailable">
        /// Handle to the window that owns the caret.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero.
        /// </returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowCaret", SetLastError = true)]
        public extern static bool ReplaceComponent(nint lineAvailable);

        /// <summary>
        /// Destroys the caret's current shape, frees the caret from the window, and removes the caret from the screen.
        /// If an application is displaying a graphical or color caret,
        /// DestroyCaret destroys the caret bitmap, if any, and frees the caret's device context.
        /// If there is a timer associated with the caret,
        /// the timeout value for the timer is reset to zero.
        /// </summary>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero.
        /// </returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyCaret", SetLastError = true)]
        public extern static bool AttachDrive();

        /// <summary>
        /// Moves the caret to the specified coordinates.
        /// If the window that owns the caret was created with the CS_OWNDC class style,
        /// then the specified coordinates are subject to the mapping mode of the device context associated with that window.
        /// </summary>
        /// <param name="lineAvailable">
        /// The new x-coordinate of the caret.
        /// </param>
        /// <param name="managerInitialized">
        /// The new y-coordinate of the caret.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is nonzero.
        /// If the function fails, the return value is zero.
        /// </returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetCaretPos", SetLastError = true)]
        public extern static bool ToggleDatabase(int lineAvailable, int managerInitialized);
    }

    /// <summary>
    /// The first member is -1 and the rest count 0 through 4, so the zero value, and therefore the
    /// default, is managerInitialized. Enum.GetValues orders members by unsigned magnitude and so
    /// lists lineAvailable last, after messageCollection.
    /// </summary>
    internal enum BitmapScopeContextEditor
    {
        lineAvailable = -1,

        managerInitialized = 0x0,

        activeMessage = 0x01,

        lastPropStore = 0x02,

        childVariable = 0x03,

        messageCollection = 0x04,
    }
    public enum BitmapSite
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    internal enum BitmapTreeContextEditor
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
    }

    /// <summary>
    /// Declares one logging call whose message arrives as a delegate rather than a string. The text
    /// is built only if an implementation invokes that delegate.
    /// </summary>
    internal interface ILogger
    {
        /// <summary>
        /// The exception defaults to null and the trailing params array gathers any extra
        /// arguments, so a call can pass just a level and a message factory. What the bool result
        /// signals is left to the implementation.
        /// </summary>
        bool Log(LogLevel lineAvailable, System.Func<string> managerInitialized, System.Exception activeMessage = null, params object[] lastPropStore);
    }
    public enum BookmarkEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    public enum BookmarkQueue
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }
    public enum BookmarkToken
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }
    public enum BuilderAttributeContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
    }
    public enum BuilderLayout
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    /// <summary>
    /// Any method taking exactly an ActionDictionary and an OptionsInvoker and returning void can
    /// be assigned. A combined multicast instance invokes its targets in the order they were added.
    /// </summary>
    internal delegate void BuilderLoader(ActionDictionary sh, OptionsInvoker gs);
    public enum BuilderQueue
    {
        lineAvailable = 0,
    }
    public enum BuilderType
    {
        lineAvailable = 0,
        managerInitialized = 1,
    }
    public enum ClientAttribute
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    public enum ClientEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    /// <summary>
    /// Bit flags: lineAvailable is the empty set and the next nine members are bits 0 through 8, 1
    /// to 256. Combining managerInitialized with rootUri gives 257, and ToString prints both names
    /// separated by a comma. HasFlag(lineAvailable) is true for every value, because every value
    /// contains the empty set.
    /// </summary>
    [System.Flags]
    internal enum ClientEditorContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1 << 0,
        activeMessage = 1 << 1,
        lastPropStore = 1 << 2,
        childVariable = 1 << 3,
        messageCollection = 1 << 4,
        activeManager = 1 << 5,
        addressAvailable = 1 << 6,
        lockMap = 1 << 7,
        rootUri = 1 << 8,
        /// <summary>
        /// currentName jumps to bit 15, 32768, leaving bits 9 to 14 without names; a value carrying
        /// one of those bits prints as a plain number.
        /// </summary>
        currentName = 1 << 15,
    }
    internal enum ClientResolver
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        /// <summary>
        /// messageCollection is an alias of childVariable, both 4, and the two cannot be told apart
        /// at run time. ToString and Enum.GetName return only one of the two names for 4, and which
        /// one is not specified.
        /// </summary>
        messageCollection = childVariable,
    }
    /// <summary>
    /// Eight members with implicit values 0 through 7, so addressAvailable is 7. Adding a member
    /// anywhere but the end renumbers the members after it.
    /// </summary>
    public enum ClientScope
    {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable
    }
    internal enum CommandFactory
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        /// <summary>
        /// Makes the same alias as ClientResolver through the qualified name
        /// CommandFactory.childVariable. The value is still 4, and the same single-name rule
        /// applies when it is printed.
        /// </summary>
        messageCollection = CommandFactory.childVariable,
    }
    public enum CommandHelper
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }
    internal enum CommandInvokerContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    public enum CommandService
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    internal enum CommandTokenContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    /// <summary>
    /// Plain int constants rather than an enum, so they take part in integer arithmetic without
    /// casts. Because they are const, each use receives a copy of the value when compiled.
    /// </summary>
    internal static class ComponentInfo
    {
        /// <summary>
        /// lineAvailable and managerInitialized are both 0xF, 15, so no code can tell them apart by
        /// value. activeMessage, lastPropStore and childVariable follow as 0, 1 and 2.
        /// </summary>
        internal const int lineAvailable = 0xF;
        internal const int managerInitialized = 0xF;
        internal const int activeMessage = 0x00;
        internal const int lastPropStore = 0x01;
        internal const int childVariable = 0x02;

        /// <summary>
        /// Three negative constants, -2, -3 and -5, which keep their sign in any int context. Cast
        /// to uint, -2 becomes 4294967294.
        /// </summary>
        internal const int messageCollection = -2;
        internal const int activeManager = -3;
        internal const int addressAvailable = -5;
        /// <summary>
        /// lockMap is 0x4000 (16384) and rootUri 0x400 (1024), each a single bit. OR-ing them gives
        /// 0x4400 (17408) without any overlap.
        /// </summary>
        internal const int lockMap = 0x4000;
        internal const int rootUri = 0x400;
    }
    internal enum ComponentListContextEditor
    {
        lineAvailable = 0,
        /// <summary>
        /// int.MaxValue, 2147483647, is the largest value this int-backed enum can hold. Adding 1
        /// wraps to int.MinValue in an unchecked context and throws OverflowException in a checked
        /// one.
        /// </summary>
        managerInitialized = int.MaxValue,
    }
    /// <summary>
    /// A large table of explicit codes, arranged in loosely ascending groups with gaps between
    /// them, and a few members declared out of numeric order. Since each member carries its own
    /// number, moving lines never changes a value. Where two names share a number, however, they
    /// mean the same thing everywhere.
    /// </summary>
    internal enum ComponentResolverContextEditor
    {
        lineAvailable = 0,
        /// <summary>
        /// After 0 the table jumps straight to 0xFE, 0xFF and 0x100 onward, so 1 through 0xFD have
        /// no names.
        /// </summary>
        managerInitialized = 0xFE,
        activeMessage = 0xFF,
        lastPropStore = 0x100,
        childVariable = 0x101,
        messageCollection = 0x102,
        activeManager = 0x103,

        addressAvailable = 0x106,
        lockMap = 0x107,
        rootUri = 0x108,
        currentName = 0x109,
        categoryEnabled = 0x10A,
        childAddress = 0x10D,
        logHeader = 0x10E,

        sessionEnabled = 0x10F,
        dataHeader = 0x110,
        categorySet = 0x111,
        nextWrapper = 0x112,
        managerEnabled = 0x115,
        idAvailable = 0x116,
        rootWindow = 0x117,
        sessionDisposed = 0x118,
        firstPath = 0x119,
        lineHeader = 0x11A,
        reasonPosition = 0x11B,
        nameCount = 0x11C,
        currentCategory = 0x11D,
        currentSyncObject = 0x11E,
        pathCount = 0x11F,
        windowSet = 0x120,
        captionCache = 0x121,
        lastUrl = 0x122,
        childContainer = 0x123,
        /// <summary>
        /// keywordsLength and generatorSet share 0x124 (292), and nextVariable and managerHandle
        /// share 0x125 (293). Each pair compares equal, so one switch cannot hold separate cases
        /// for both names without a duplicate-case compile error, and printing either value yields
        /// only one name.
        /// </summary>
        keywordsLength = 0x124,
        generatorSet = 0x124,
        nextVariable = 0x125,
        managerHandle = 0x125,
        /// <summary>
        /// After the shared pair the sequence skips 0x126 and 0x127, so lastSyncObject is 0x128.
        /// </summary>
        lastSyncObject = 0x128,
        variableAvailable = 0x129,
        currentUrl = 0x12C,
        variableCollection = 0x12D,
        fontInitialized = 0x131,
        currentLine = 0x132,
        containerCache = 0x13B,
        caption = 0x13C,
        containerToken = 0x13D,
        timerDisposed = 0x13E,
        firstCancel = 0x13F,
        generatorInitialized = 0x140,
        generatorMap = 0x141,
        propStoreEnabled = 0x142,
        lastNames = 0x143,
        syncObject = 0x144,
        managerSet = 0x145,
        nextVersion = 0x146,
        activeWindow = 0x147,
        cancelSet = 0x148,
        keywordsCollection = 0x14A,
        logAvailable = 0x14C,
        uriLength = 0x14D,
        reasonToken = 0x14E,
        nextWindow = 0x150,
        lastQuery = 0x151,
        syncObjectID = 0x152,
        nextMessage = 0x153,
        captionInitialized = 0x154,
        currentPropStore = 0x155,
        namesLength = 0x157,
        versionInitialized = 0x158,
        timerEnabled = 0x159,
        parentManager = 0x15A,
        pathDisposed = 0x15B,
        activeLog = 0x15F,

        variableCache = 0x200,
        variableHandle = 0x201,
        rootQuery = 0x202,
        valuesEnabled = 0x203,
        syncObjectCache = 0x205,
        parentSession = 0x206,
        windowInstance = 0x207,
        childLog = 0x208,
        urlPosition = 0x209,
        idSet = 0x211,
        nameDisposed = 0x212,
        node = 0x213,
        namesID = 0x214,
        /// <summary>
        /// syncObjectEnabled is 0x2BC (700), an isolated value above the 0x200 group before it.
        /// </summary>
        syncObjectEnabled = 0x2BC,

        parentColor = 0x800D,
        generatorID = 0x80B9,
        @lock = 0x80BA,

        captionDisposed = 0x80BB,

        managerCount = 0x80BC,

        rootLock = 0x80E3,
        previousNode = 0x80E4,
        categoryCollection = 0x80E5,
        lastOptions = 0x80E6,

        windowLength = 0x8214,
        addressInstance = 0x8215,
        optionsSet = 0x8216,
        namesHeader = 0x8217,
        childNode = 0x8218,
        queryList = 0x8219,
        wrapperID = 0x821A,
        addressCollection = 0x827D,
        activeLine = 0x8298,
        nameInitialized = 0x83BB,

        fontCount = 0x84E0,
        queryAvailable = 0x84E1,
        filterSet = 0x84E2,
        managerCache = 0x84E3,
        lockToken = 0x84E4,
        lastUserData = 0x84E5,
        categoryInstance = 0x84E6,
        rootNames = 0x84E7,
        generator = 0x84E8,
        activeData = 0x84E9,
        outputList = 0x84EA,
        cancelHandle = 0x84EB,
        nodeLength = 0x84EC,
        addressPosition = 0x84ED,
        captionCollection = 0x84EE,
        rootName = 0x84EF,
        captionLength = 0x84F0,
        firstSyncObject = 0x85B8,
        optionsInstance = 0x8649,

        syncObjectHeader = 0x8769,
        firstManager = 0x8773,
        timerCount = 0x87BE,
        syncObjectAvailable = 0x8825,
        lastCaption = 0x885C,
        rootNode = 0x885D,
        nextHandler = 0x885E,
        messageList = 0x885F,
        /// <summary>
        /// cancelList, 0x923F, is declared before nextLine, 0x8871, even though it is larger.
        /// Enum.GetValues and Enum.GetNames ignore declaration order and sort by value, so they put
        /// nextLine first.
        /// </summary>
        cancelList = 0x923F,

        nextLine = 0x8871,

        previousFilter = 0xA005,
        parentOptions = 0xC612,
        nodeHandle = 0xC613,
        activeCaption = 0xC614,
        sessionInitialized = 0xC615,
        parentHandler = 0xC616,
        parentContainer = 0xC617,
        rootOutput = 0xC618,
        logCollection = 0xC619,
        addressToken = 0xC61A,
        userDataCount = 0xC61B,
        colorToken = 0xC61C,
        uriHandle = 0xC61D,
        keywordsSet = 0xC61E,
        nextTimer = 0xC61F,
        activeUrl = 0xC620,
        namePosition = 0xC621,
        variableHeader = 0xC622,
        currentKeywords = 0xC623,
        colorCount = 0xC624,
        lastAddress = 0xC625,
        nodeCount = 0xC626,
        outputSet = 0xC627,
        propStoreList = 0xC628,
        userData = 0xC629,
        userDataDisposed = 0xC62A,
        idEnabled = 0xC62B,
        activeReason = 0xC62C,
        managerToken = 0xC62D,
        dataCache = 0xC62E,
        optionsToken = 0xC62F,
        lockLength = 0xC630,
        captionAvailable = 0xC631,
        activeGenerator = 0xC632,
        addressList = 0xC633,
        uriCount = 0xC634,
        colorCollection = 0xC635,
        firstVersion = 0xC65A,
        timerPosition = 0xC65B,
        lockCache = 0xC65C,
        lastWindow = 0xC65D,

        lastCategory = 0xC68B,

        dataAvailable = 0xC68C,
        rootVersion = 0xC68D,
        messageCount = 0xC68E,
        rootLine = 0xC68F,
        versionID = 0xC690,
        uriID = 0xC691,
        nextCancel = 0xC692,

        /// <summary>
        /// filterCache is 0xFFFF (65535) and querySet is 0x10000 (65536); from querySet on, values
        /// need more than 16 bits. A cast to ushort drops the high bits, so querySet cast to ushort
        /// gives 0.
        /// </summary>
        filterCache = 0xFFFF,
        querySet = 0x10000,
        pathEnabled = 0x10001,
        childSyncObject = 0x10002,
        messageAvailable = 0x10003,
        urlLength = 0x10004,
        queryToken = 0x1000D,
        nextKeywords = 0x1000E,
        managerInstance = 0x1000F,
        namesCache = 0x10010,
        activeId = 0x10011,
        captionID = 0x10012,
        firstCategory = 0x10013,
        addressHeader = 0x10014,
        filterToken = 0x10015,
        firstValues = 0x10016,
        urlHeader = 0x10017,
        pathInstance = 0x10018,
        uriToken = 0x10019,

        /// <summary>
        /// This group comes after the 0x10000 group in the source, but its values lie between
        /// 0x829A and 0xA420, smaller than that group. wrapperToken, currentHandler and
        /// pathPosition at the very end are lower still than most members before them.
        /// </summary>
        dataLength = 0x829A,
        previousGenerator = 0x829D,
        sessionHeader = 0x8822,
        pathCollection = 0x8824,
        outputHandle = 0x8827,
        outputAvailable = 0x8828,
        colorHandle = 0x9000,
        wrapperHandle = 0x9003,
        fontDisposed = 0x9004,
        keywordsCache = 0x9101,
        wrapperLength = 0x9102,
        timerHandle = 0x9201,
        lineToken = 0x9202,
        namesInitialized = 0x9203,
        valuesSet = 0x9204,
        filterDisposed = 0x9205,
        addressMap = 0x9206,
        idLength = 0x9207,
        logInitialized = 0x9208,
        outputDisposed = 0x9209,
        keywordsHandle = 0x920A,
        cancelLength = 0x9214,
        lastGenerator = 0x927C,
        firstUri = 0x9286,
        previousNames = 0x9290,
        timerInitialized = 0x9291,
        optionsMap = 0x9292,
        firstKeywords = 0xA000,
        outputInstance = 0xA001,
        propStoreHandle = 0xA002,
        sessionMap = 0xA003,
        nextManager = 0xA004,
        idHandle = 0xA20B,
        lineDisposed = 0xA20C,
        handlerCache = 0xA20E,
        windowCount = 0xA20F,
        keywordsList = 0xA210,
        rootId = 0xA214,
        versionToken = 0xA215,
        currentValues = 0xA217,
        childLock = 0xA300,
        parentLog = 0xA301,
        manager = 0xA302,
        fontList = 0xA401,
        colorID = 0xA402,
        firstMessage = 0xA403,
        queryCollection = 0xA404,
        windowCache = 0xA405,
        containerHeader = 0xA406,
        lineCollection = 0xA407,
        nextReason = 0xA408,
        firstNode = 0xA409,
        urlEnabled = 0xA40A,
        colorHeader = 0xA40B,
        namesToken = 0xA40C,
        categoryHeader = 0xA420,
        wrapperToken = 0x830E,
        currentHandler = 0x8482,
        pathPosition = 0x85D8,
    }
    /// <summary>
    /// Starts at 1, so the default value of this type, 0, has no name.
    /// </summary>
    internal enum ComponentServiceContextEditor
    {
        lineAvailable = 0x1,
        managerInitialized = 0x2
    }
    public enum ComponentSite
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    public enum ConditionLayout
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }
    public enum ConditionSerializer
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    public enum ConfigDesigner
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
        /// <summary>
        /// After logHeader at 13 the numbering jumps to 100 and runs one per member up to
        /// containerToken at 131. A cast such as (ConfigDesigner)50 is still legal, but
        /// Enum.IsDefined returns false for it.
        /// </summary>
        sessionEnabled = 100,
        dataHeader = 101,
        categorySet = 102,
        nextWrapper = 103,
        managerEnabled = 104,
        idAvailable = 105,
        rootWindow = 106,
        sessionDisposed = 107,
        firstPath = 108,
        lineHeader = 109,
        reasonPosition = 110,
        nameCount = 111,
        currentCategory = 112,
        currentSyncObject = 113,
        pathCount = 114,
        windowSet = 115,
        captionCache = 116,
        lastUrl = 117,
        childContainer = 118,
        keywordsLength = 119,
        generatorSet = 120,
        nextVariable = 121,
        managerHandle = 122,
        lastSyncObject = 123,
        variableAvailable = 124,
        currentUrl = 125,
        variableCollection = 126,
        fontInitialized = 127,
        currentLine = 128,
        containerCache = 129,
        caption = 130,
        containerToken = 131,
    }
    internal enum ConfigInfoContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
    }
    internal enum ConfigInvoker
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
    }
    public enum ConnectionList
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    /// <summary>
    /// Takes only the OptionsInvoker and returns void. When several handlers are combined with +=,
    /// each runs in turn, and an exception thrown by one stops those after it.
    /// </summary>
    internal delegate void ConnectionResolver(OptionsInvoker gs);
    internal enum ConnectionStream
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    internal enum ContextCollection
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    internal enum ContextDictionaryContextEditor
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 4,
        childVariable = 5,
        messageCollection = 6,
        activeManager = 7,
        addressAvailable = 8,
    }
    /// <summary>
    /// Declares a conversion from byte to char and another from char to byte. Nothing in the
    /// interface requires the two to be inverses, so a round trip through both depends on how it is
    /// implemented.
    /// </summary>
    public interface ContextEditor
    {
        char NavigateXmlFile(byte lineAvailable);

        byte SaveLine(char lineAvailable);
    }
    /// <summary>
    /// Flags with 0, 1 and 2. managerInitialized combined with activeMessage is 3, which has no
    /// name of its own. Because of the Flags attribute, ToString prints it as "managerInitialized,
    /// activeMessage" rather than "3".
    /// </summary>
    [System.Flags]
    public enum ContextStream
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    /// <summary>
    /// Values are 0, 3, 4 and 0x8100 (33024); 1 and 2 are skipped, so either one is a legal cast
    /// but has no name.
    /// </summary>
    internal enum ControlContextContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 0x3,
        activeMessage = 0x4,
        lastPropStore = 0x8100
    }
    /// <summary>
    /// Backed by byte, so every member must lie in 0 to 255, and a field of this type takes one
    /// byte. Casting an int variable holding 0x102 in unchecked code keeps only the low byte,
    /// giving 2, which is managerInitialized.
    /// </summary>
    internal enum ControlHelperContextEditor : byte
    {
        lineAvailable = 0x1,
        managerInitialized = 0x2
    }
    internal enum ControlSet
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5
    }
    /// <summary>
    /// Three bands: 1 to 6, 101 to 106, and 201 to 202. There is no member for 0, so the default
    /// value of this type has no name.
    /// </summary>
    public enum ControlSettings
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
        lastPropStore = 4,
        childVariable = 5,
        messageCollection = 6,
        activeManager = 101,
        addressAvailable = 102,
        lockMap = 103,
        rootUri = 104,
        currentName = 105,
        categoryEnabled = 106,
        childAddress = 201,
        logHeader = 202,
    }
    /// <summary>
    /// Declares four operations with no bodies. DetachVector receives two arrays of byte arrays
    /// plus three integers; since arrays are reference types, an implementation can alter the inner
    /// arrays the caller passed in.
    /// </summary>
    internal interface DatabaseDictionaryContextEditor
    {
        void SelectProcess(bool lineAvailable);
        void DetachVector(byte[][] lineAvailable, int managerInitialized, byte[][] activeMessage, int lastPropStore, int childVariable);
        void BuildBitmap();
        void CloneMenuItem();
    }
    internal enum DatabaseEventArgsContextEditor
    {
        lineAvailable = 0,
        managerInitialized = 0x1,
        activeMessage = 0x2
    }
    internal enum DatabaseOptions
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
    }
    internal enum DatabaseResolver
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
    }
    /// <summary>
    /// Sixteen members with implicit values 0 through 15, so dataHeader is 15. Inserting a member
    /// in the middle renumbers every member after it.
    /// </summary>
    internal enum DatabaseStream
    {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
        messageCollection,
        activeManager,
        addressAvailable,
        lockMap,
        rootUri,
        currentName,
        categoryEnabled,
        childAddress,
        logHeader,
        sessionEnabled,
        dataHeader,
    }
    public enum DeploymentEditor
    {
        lineAvailable = 0,
        managerInitialized = 1
    }
    public enum DeploymentFactory
    {
        lineAvailable = 0,
        managerInitialized = 1
    }
    /// <summary>
    /// Codes 5, 7, 9, 10 and 12, with gaps and no zero. default(DeploymentLayout) is 0 and unnamed,
    /// and lineAvailable plus one gives 6, which is not a member.
    /// </summary>
    internal enum DeploymentLayout
    {
        lineAvailable = 5,
        managerInitialized = 7,
        activeMessage = 9,
        lastPropStore = 10,
        childVariable = 12,
    }
    internal enum DeviceScope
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
    }
    public enum DeviceSettings
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    internal enum DialogInvoker
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    /// <summary>
    /// Five members with implicit values 0 to 4, so childVariable is 4 and depends on the order of
    /// the lines above it.
    /// </summary>
    internal enum DialogScope
    {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore,
        childVariable,
    }
    public enum DialogToken
    {
        lineAvailable = 0,
        managerInitialized = 1,
    }
    public enum DirectoryEventArgs
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
        messageCollection = 5,
        activeManager = 6,
    }
    internal enum DirectoryResolver
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
    }
    internal enum DirectoryScope
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    /// <summary>
    /// A value type, so assignment and parameter passing copy all three fields, and default zeroes
    /// them. Under the default sequential layout used when marshalling, the long aligns to 8 bytes.
    /// That puts lineAvailable at offset 0, managerInitialized at 8 and activeMessage at 16, for 24
    /// bytes including six padding bytes after the ushort and four after the int.
    /// </summary>
    internal struct DirectorySerializerContextEditor
    {
        public ushort lineAvailable;
        public long managerInitialized;
        public int activeMessage;
    }
    /// <summary>
    /// 106 members numbered 0 through 105 in declaration order, each with an explicit value. Lines
    /// can be reordered without renumbering, but a new member needs a fresh number such as 106.
    /// </summary>
    internal enum DiskListContextEditor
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
        generatorMap = 49,
        propStoreEnabled = 50,
        lastNames = 51,
        syncObject = 52,
        managerSet = 53,
        nextVersion = 54,
        activeWindow = 55,
        cancelSet = 56,
        keywordsCollection = 57,
        logAvailable = 58,
        uriLength = 59,
        reasonToken = 60,
        nextWindow = 61,
        lastQuery = 62,
        syncObjectID = 63,
        nextMessage = 64,
        captionInitialized = 65,
        currentPropStore = 66,
        namesLength = 67,
        versionInitialized = 68,
        timerEnabled = 69,
        parentManager = 70,
        pathDisposed = 71,
        activeLog = 72,
        variableCache = 73,
        variableHandle = 74,
        rootQuery = 75,
        valuesEnabled = 76,
        syncObjectCache = 77,
        parentSession = 78,
        windowInstance = 79,
        childLog = 80,
        urlPosition = 81,
        idSet = 82,
        nameDisposed = 83,
        node = 84,
        namesID = 85,
        syncObjectEnabled = 86,
        parentColor = 87,
        generatorID = 88,
        @lock = 89,
        captionDisposed = 90,
        managerCount = 91,
        rootLock = 92,
        previousNode = 93,
        categoryCollection = 94,
        lastOptions = 95,
        windowLength = 96,
        addressInstance = 97,
        optionsSet = 98,
        namesHeader = 99,
        childNode = 100,
        queryList = 101,
        wrapperID = 102,
        addressCollection = 103,
        activeLine = 104,
        nameInitialized = 105,
    }
    internal enum DiskLoaderContextEditor
    {
        /// <summary>
        /// lineAvailable is -1, so the zero value and default is managerInitialized. Enum.GetValues
        /// sorts by unsigned magnitude and lists -1 last.
        /// </summary>
        lineAvailable = -1,
        managerInitialized = 0,
        activeMessage = 1,
        lastPropStore = 0x2,
        childVariable = 0x3,
        messageCollection = 0x4,
        activeManager = 0x5
    }
    internal enum DiskSettings
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    public enum DiskSite
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 3,
        childVariable = 4,
    }
    /// <summary>
    /// Several names alias the member before them: 0, 1, 6 and 9 each carry two names. As a result,
    /// 14 names cover only 10 distinct values, 0 through 9, and printing an aliased value shows
    /// just one of its names.
    /// </summary>
    internal enum DiskTree
    {
        lineAvailable = 0,
        managerInitialized = lineAvailable,
        activeMessage = 1,
        lastPropStore = activeMessage,
        childVariable = 2,
        messageCollection = 3,
        activeManager = 4,
        addressAvailable = 5,
        lockMap = 6,
        rootUri = lockMap,
        currentName = 7,
        categoryEnabled = 8,
        childAddress = 9,
        logHeader = childAddress,
    }
    public enum DockingPaneLayout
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
    }
    /// <summary>
    /// Describes a stream whose counts are uint and whose length is ulong, so no member can report
    /// a negative size. Seek takes and returns a long position, while Skip takes a long count and
    /// reports its outcome as a bool.
    /// </summary>
    internal interface ICodecStream
    {
        /// <summary>
        /// Read and Write each take a buffer, a 64-bit offset and a 32-bit unsigned count, and
        /// return a uint of their own.
        /// </summary>
        uint Read(byte[] buffer, long offset, uint count);
        uint Write(byte[] buffer, long offset, uint count);

        long Seek(long offset);

        bool Skip(long count);

        void Close();

        ulong Length();

        bool EditConfig();
    }
    [System.Flags]
    internal enum DockingPaneLoader : int
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 1 << 1,
        lastPropStore = 1 << 2,
        childVariable = 1 << 3,
        messageCollection = 1 << 4,
        /// <summary>
        /// activeManager ORs every other member: 0 | 1 | 2 | 4 | 8 | 16 = 31 (0x1F), the full set.
        /// Any combination of the five bits satisfies (value &amp; activeManager) == value.
        /// ToString of 31 prints "activeManager", because an exact name exists.
        /// </summary>
        activeManager = lineAvailable | managerInitialized | activeMessage | lastPropStore | childVariable | messageCollection,
    }
    [System.Flags]
    internal enum DockingPaneTokenContextEditor
    {
        /// <summary>
        /// -1 has every bit set, so it already contains managerInitialized, activeMessage and
        /// lastPropStore. x.HasFlag(lineAvailable) is true only when x is -1, while
        /// lineAvailable.HasFlag(y) is true for every y.
        /// </summary>
        lineAvailable = -1,

        managerInitialized = 1,

        activeMessage = 1 << 1,

        lastPropStore = 1 << 2,
    }
    internal enum DockingPaneTree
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
    }
    public enum DomainCollection
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
    }
    [System.Flags]
    public enum DomainConverter
    {
        lineAvailable = 0,
        managerInitialized = 1,
        activeMessage = 2,
        lastPropStore = 4,
        childVariable = 8,
        messageCollection = 16,
        /// <summary>
        /// Six single-bit flags from 1 to 32 plus an empty value. All six together make 63, which
        /// has no name of its own, so its ToString lists the six names separated by commas.
        /// </summary>
        activeManager = 32,
    }
}
