namespace MivaFen.Xamarin.Mac
{
    using System;

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum ActivityCollection
    {
        /// <summary>
        /// AcroForm Ff flags.
        /// </summary>
        activeOptions,

        /// <summary>
        /// Require appearance.
        /// </summary>
        parentFilter,

        /// <summary>
        /// Cosign filter.
        /// </summary>
        messageCount,

        /// <summary>
        /// Time stamp sign.
        /// </summary>
        cancelID,

        /// <summary>
        /// Certificate seed value Ff flags.
        /// </summary>
        versionPosition,

        /// <summary>
        /// lock action.
        /// </summary>
        pathSet,

        /// <summary>
        /// Lock action.
        /// </summary>
        namesInstance,

        /// <summary>
        /// Add revocation information.
        /// </summary>
        pathInitialized,

        /// <summary>
        /// Respect document permission.
        /// </summary>
        lastFilter,

        /// <summary>
        /// Ba/frm appearance check.
        /// </summary>
        activePropStore,

        /// <summary>
        /// Build time.
        /// </summary>
        userDataHeader,

        /// <summary>
        /// Url enabled.
        /// </summary>
        urlEnabled,

        /// <summary>
        /// Query token.
        /// </summary>
        queryToken,

        /// <summary>
        /// Global ID.
        /// </summary>
        idHandle,

        /// <summary>
        /// Varaible handle.
        /// </summary>
        variableHandle,

        /// <summary>
        /// Current names.
        /// </summary>
        currentNames,

        /// <summary>
        /// Uri count.
        /// </summary>
        uriCount,

        /// <summary>
        /// Parent line.
        /// </summary>
        parentLine,

        /// <summary>
        /// Handler position.
        /// </summary>
        handlerPosition = 18,

        /// <summary>
        /// FirstAddress.
        /// </summary>
        firstAddress,

        /// <summary>
        /// Current wrapper.
        /// </summary>
        currentWrapper,

        /// <summary>
        /// Name header.
        /// </summary>
        nameHeader,

        /// <summary>
        /// Name disposed.
        /// </summary>
        nameDisposed = 21,

        /// <summary>
        /// LastAddress.
        /// </summary>
        lastAddress,

        /// <summary>
        /// Curent address.
        /// </summary>
        currentAddress,

        /// <summary>
        /// Color header.
        /// </summary>
        colorHeader,

        /// <summary>
        /// Next timer.
        /// </summary>
        nextTimer,

        /// <summary>
        /// Log initialized.
        /// </summary>
        logInitialized,

        /// <summary>
        /// Path length.
        /// </summary>
        pathLength,

        /// <summary>
        /// Id disposed.
        /// </summary>
        idDisposed,

        /// <summary>
        /// Active lock.
        /// </summary>
        activeLock,

        /// <summary>
        /// Next font.
        /// </summary>
        nextFont
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum ActivityType
    {
        /// <summary>
        /// AcroForm Ff flags.
        /// </summary>
        activeOptions,

        /// <summary>
        /// Require appearance.
        /// </summary>
        parentFilter,

        /// <summary>
        /// Cosign filter.
        /// </summary>
        messageCount,

        /// <summary>
        /// Time stamp sign.
        /// </summary>
        cancelID,

        /// <summary>
        /// Certificate seed value Ff flags.
        /// </summary>
        versionPosition,

        /// <summary>
        /// lock action.
        /// </summary>
        pathSet,

        /// <summary>
        /// Lock action.
        /// </summary>
        namesInstance,

        /// <summary>
        /// Add revocation information.
        /// </summary>
        pathInitialized,

        /// <summary>
        /// Respect document permission.
        /// </summary>
        lastFilter,

        /// <summary>
        /// Ba/frm appearance check.
        /// </summary>
        activePropStore,

        /// <summary>
        /// Build time.
        /// </summary>
        userDataHeader,

        /// <summary>
        /// Url enabled.
        /// </summary>
        urlEnabled,

        /// <summary>
        /// Query token.
        /// </summary>
        queryToken,

        /// <summary>
        /// Global ID.
        /// </summary>
        idHandle,

        /// <summary>
        /// Varaible handle.
        /// </summary>
        variableHandle,

        /// <summary>
        /// Current names.
        /// </summary>
        currentNames,

        /// <summary>
        /// Uri count.
        /// </summary>
        uriCount,

        /// <summary>
        /// Parent line.
        /// </summary>
        parentLine,

        /// <summary>
        /// Handler position.
        /// </summary>
        handlerPosition,

        /// <summary>
        /// First address.
        /// </summary>
        firstAddress,

        /// <summary>
        /// Current wrapper.
        /// </summary>
        currentWrapper,

        /// <summary>
        /// Name header.
        /// </summary>
        nameHeader,

        /// <summary>
        /// Last address.
        /// </summary>
        lastAddress,

        /// <summary>
        /// Current address.
        /// </summary>
        currentAddress
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    [Flags]
    internal enum AddinConverter
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Hidden.
        /// </summary>
        parentFilter = 1,

        /// <summary>
        /// No view.
        /// </summary>
        messageCount = 2,

        /// <summary>
        /// No print.
        /// </summary>
        cancelID = 4,

        /// <summary>
        /// No zoom.
        /// </summary>
        versionPosition = 8,

        /// <summary>
        /// No resize.
        /// </summary>
        pathSet = 16,

        /// <summary>
        /// Default.
        /// </summary>
        namesInstance = 31
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum AssemblyConverter
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Hidden.
        /// </summary>
        parentFilter,

        /// <summary>
        /// No view.
        /// </summary>
        messageCount,

        /// <summary>
        /// No print.
        /// </summary>
        cancelID,

        /// <summary>
        /// No resize.
        /// </summary>
        versionPosition
    }

    /// <summary>
    /// Provides mechanism to assert context.
    /// </summary>
    internal interface AssistantContext
    {
        /// <summary>
        /// Prints context.
        /// </summary>
        /// <param name="activeOptions">Options.</param>
        /// <returns>True if printed.</returns>
        bool CheckNode(SelectionEditor activeOptions);

        /// <summary>
        /// Context menu.
        /// </summary>
        /// <param name="activeOptions">Options.</param>
        /// <returns>True if printed.</returns>
        bool OrderMenuItem(AssemblySettings activeOptions);
    }

    /// <summary>
    /// Directory options.
    /// </summary>
    internal enum ConditionInfo
    {
        /// <summary>
        /// Action.
        /// </summary>
        activeOptions,

        /// <summary>
        /// Filter.
        /// </summary>
        parentFilter = 0,

        /// <summary>
        /// Version.
        /// </summary>
        messageCount,

        /// <summary>
        /// MimeType.
        /// </summary>
        cancelID = 1,

        /// <summary>
        /// Position.
        /// </summary>
        versionPosition = 2,

        /// <summary>
        /// Charset.
        /// </summary>
        pathSet = 3,

        /// <summary>
        /// Bit3.
        /// </summary>
        namesInstance = 4,

        /// <summary>
        /// Bit4.
        /// </summary>
        pathInitialized = 5,
        /// <summary>
        /// Several members share a value. activeOptions and parentFilter are both 0, and
        /// messageCount and cancelID are both 1. lastFilter and activePropStore are both 6, and
        /// queryToken and idHandle are both 9. Members that share a value compare equal, so a
        /// switch cannot have separate cases for them. Enum.ToString may also return either name
        /// for that value.
        /// </summary>
        lastFilter = 6,
        activePropStore = 6,
        userDataHeader = 7,
        urlEnabled = 8,
        queryToken = 9,
        /// <summary>
        /// queryToken and idHandle are both 9. Code cannot tell them apart once they are stored as
        /// a number.
        /// </summary>
        idHandle = 9
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    [Flags]
    internal enum DialogConverter
    {
        /// <summary>
        /// Value0.
        /// </summary>
        activeOptions = 1,

        /// <summary>
        /// Value1.
        /// </summary>
        parentFilter = 2,

        /// <summary>
        /// Value2.
        /// </summary>
        messageCount = 4,

        /// <summary>
        /// Value3.
        /// </summary>
        cancelID = 16384,

        /// <summary>
        /// Value4.
        /// </summary>
        versionPosition = 32768,

        /// <summary>
        /// Value5.
        /// </summary>
        pathSet = 65536,

        /// <summary>
        /// Value6.
        /// </summary>
        namesInstance = 33554432,

        /// <summary>
        /// Value7.
        /// </summary>
        pathInitialized = 4096,

        /// <summary>
        /// Value8.
        /// </summary>
        lastFilter = 8192,

        /// <summary>
        /// Value9.
        /// </summary>
        activePropStore = 1048576,

        /// <summary>
        /// Value10.
        /// </summary>
        userDataHeader = 4194304,

        /// <summary>
        /// Value11.
        /// </summary>
        urlEnabled = 8388608,

        /// <summary>
        /// Value12.
        /// </summary>
        queryToken = 16777216,

        /// <summary>
        /// Value 13.
        /// </summary>
        idHandle = 33554432,

        /// <summary>
        /// Value14.
        /// </summary>
        variableHandle = 131072,

        /// <summary>
        /// Value15.
        /// </summary>
        currentNames = 262144,

        /// <summary>
        /// Value16.
        /// </summary>
        uriCount = 524288,

        /// <summary>
        /// Value17.
        /// </summary>
        parentLine = 2097152,

        /// <summary>
        /// Value18.
        /// </summary>
        handlerPosition = 67108864
    }

    /// <summary>
    /// Separator position.
    /// </summary>
    internal enum DirectoryProvider
    {
        /// <summary>
        /// Any.
        /// </summary>
        activeOptions,

        /// <summary>
        /// Horizontal.
        /// </summary>
        parentFilter,

        /// <summary>
        /// Vertical.
        /// </summary>
        messageCount,

        /// <summary>
        /// Dash.
        /// </summary>
        cancelID,

        /// <summary>
        /// Dash.
        /// </summary>
        versionPosition = 3
    }

    /// <summary>
    /// Drawing options.
    /// </summary>
    internal enum DiskDesigner
    {
        /// <summary>
        /// Overlay.
        /// </summary>
        activeOptions,

        /// <summary>
        /// Normal.
        /// </summary>
        parentFilter,

        /// <summary>
        /// Styles.
        /// </summary>
        messageCount,

        /// <summary>
        /// None.
        /// </summary>
        cancelID,

        /// <summary>
        /// Draw method.
        /// </summary>
        versionPosition
    }

    /// <summary>
    /// Diagnostic.
    /// </summary>
    internal struct DiskScope
    {
        /// <summary>
        /// The struct holds only constants and has no instance state. Each const is copied into
        /// every use at compile time, so changing a value means rebuilding all code that reads it.
        /// Keep each value exactly as written, because any comparison against it depends on the
        /// exact number.
        /// </summary>
        internal const int activeOptions = 1651532643;

        internal const int parentFilter = 1919251299;

        internal const int messageCount = 1667523942;

        internal const int cancelID = 1668246642;

        internal const int versionPosition = 1668112752;

        internal const int pathSet = 1785737827;

        /// <summary>
        /// namesInstance, userDataHeader and uriCount are all 0. A value of 0 matches any of them.
        /// </summary>
        internal const int namesInstance = 0;

        /// <summary>
        /// 0x11 is 17, which is lastFilter (0x10, 16) combined with activePropStore (0x1, 1). If
        /// this value is treated as bits, it includes both of those.
        /// </summary>
        internal const int pathInitialized = 0x11;

        /// <summary>
        /// 0x10 is 16, a single bit. Testing a value with (v &amp; lastFilter) != 0 is true for
        /// pathInitialized too.
        /// </summary>
        internal const int lastFilter = 0x10;

        /// <summary>
        /// activePropStore and parentLine are both 1, so a 1 cannot be told apart by value alone.
        /// </summary>
        internal const int activePropStore = 0x1;

        internal const int userDataHeader = 0x0;

        internal const int urlEnabled = 1919251300;

        internal const int queryToken = 1718909296;

        internal const int idHandle = 1785737760;

        internal const int variableHandle = 1768449138;

        /// <summary>
        /// 0x7 is 7, which covers the low three bits 1, 2 and 4.
        /// </summary>
        internal const int currentNames = 0x7;

        internal const int uriCount = 0x0;

        internal const int parentLine = 0x1;

        /// <summary>
        /// 0x100 is 256, the first bit above the low byte.
        /// </summary>
        internal const int handlerPosition = 0x100;

        internal const int firstAddress = 1685074537;

        internal const int currentWrapper = 1785737832;

        internal const int nameHeader = 1783636000;

        internal const int lastAddress = 1885564018;

        internal const int currentAddress = 1920099697;

        internal const int colorHeader = 1919251232;

        internal const int nextTimer = 1970433056;

        internal const int logInitialized = 1970628964;

        internal const int pathLength = 1969843814;

        internal const int idDisposed = 1969451892;

        internal const int activeLock = 2020437024;
    }

    /// <summary>
    /// Gradient type.
    /// </summary>
    internal enum FormStream
    {
        /// <summary>
        /// Value0.
        /// </summary>
        activeOptions = 9,

        /// <summary>
        /// Value1.
        /// </summary>
        parentFilter = 12,

        /// <summary>
        /// Value2.
        /// </summary>
        messageCount = 0x1000,

        /// <summary>
        /// Value3.
        /// </summary>
        cancelID = 0x100,

        /// <summary>
        /// Value4.
        /// </summary>
        versionPosition = 0x101,

        /// <summary>
        /// Value5.
        /// </summary>
        pathSet = 0x102,

        /// <summary>
        /// Value6.
        /// </summary>
        namesInstance = 0x1001
    }

    /// <summary>
    /// Constants.
    /// </summary>
    internal enum GroupTree
    {
        /// <summary>
        /// None.
        /// </summary>
        activeOptions = -1,

        /// <summary>
        /// None.
        /// </summary>
        parentFilter = 0,

        /// <summary>
        /// Index.
        /// </summary>
        messageCount = 1,

        /// <summary>
        /// Name.
        /// </summary>
        cancelID = 2,

        /// <summary>
        /// Type.
        /// </summary>
        versionPosition = 3,

        /// <summary>
        /// Position.
        /// </summary>
        pathSet = 4,

        /// <summary>
        /// Offset.
        /// </summary>
        namesInstance = 5,

        /// <summary>
        /// Enabled.
        /// </summary>
        pathInitialized = 6
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum ImageSettings
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Hidden.
        /// </summary>
        parentFilter = 1,

        /// <summary>
        /// No view.
        /// </summary>
        messageCount = 2,

        /// <summary>
        /// No highlight.
        /// </summary>
        cancelID = 3
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum MemorySettings
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Hidden.
        /// </summary>
        parentFilter = 1,

        /// <summary>
        /// No view.
        /// </summary>
        messageCount = 2
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum MenuItemScope
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// No toggle off.
        /// </summary>
        parentFilter = 1,

        /// <summary>
        /// Hide without no view.
        /// </summary>
        messageCount = 2,

        /// <summary>
        /// No toggle off and hide without no view.
        /// </summary>
        cancelID = 3,

        /// <summary>
        /// Read only and no toggle off.
        /// </summary>
        versionPosition = 4,

        /// <summary>
        /// No zoom, no resize, read only and no toggle off.
        /// </summary>
        pathSet = 5,

        /// <summary>
        /// Ignore action, no zoom, no resize, read only and no toggle off.
        /// </summary>
        namesInstance = 6,

        /// <summary>
        /// Required.
        /// </summary>
        pathInitialized = 8
    }

    /// <summary>
    /// Constants.
    /// </summary>
    internal enum MethodConverter
    {
        /// <summary>
        /// Group category.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Select.
        /// </summary>
        parentFilter,

        /// <summary>
        /// Gradient.
        /// </summary>
        messageCount,

        /// <summary>
        /// Sizing.
        /// </summary>
        cancelID,

        /// <summary>
        /// Size.
        /// </summary>
        versionPosition,

        /// <summary>
        /// Scale.
        /// </summary>
        pathSet,

        /// <summary>
        /// Repeat value.
        /// </summary>
        namesInstance,

        /// <summary>
        /// Repeat seed.
        /// </summary>
        pathInitialized,

        /// <summary>
        /// ifFalse.
        /// </summary>
        lastFilter,

        /// <summary>
        /// True color.
        /// </summary>
        activePropStore,

        /// <summary>
        /// Status.
        /// </summary>
        userDataHeader
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum MethodManager
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Group.
        /// </summary>
        parentFilter,

        /// <summary>
        /// New.
        /// </summary>
        messageCount,

        /// <summary>
        /// Multi.
        /// </summary>
        cancelID
    }

    /// <summary>
    /// Draw action.
    /// </summary>
    /// <param name="context">Action context.</param>
    /// <returns>Can delete surface.</returns>
    internal delegate int MethodTree(CommandEditor context);

    /// <summary>
    /// Exception behavior.
    /// </summary>
    internal enum NetworkInvoker
    {
        /// <summary>
        /// Overwrite.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Return.
        /// </summary>
        parentFilter
    }

    /// <summary>
    /// Functions.
    /// </summary>
    internal enum NodeService
    {
        /// <summary>
        /// Get.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Fpda.
        /// </summary>
        parentFilter,

        /// <summary>
        /// List.
        /// </summary>
        messageCount
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum OptionsConverter
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Hidden.
        /// </summary>
        parentFilter = 1,

        /// <summary>
        /// No view.
        /// </summary>
        messageCount = 2,

        /// <summary>
        /// No print.
        /// </summary>
        cancelID = 3,

        /// <summary>
        /// No resize.
        /// </summary>
        versionPosition = 4
    }

    /// <summary>
    /// Actions.
    /// </summary>
    internal interface OutlineScope
    {
        /// <summary>
        /// Gets sign tag.
        /// </summary>
        int RebuildDirectory
        {
            // These properties are get-only, so callers cannot set them through this interface.
            // Whether the values change over time is up to the implementation.
            get;
        }

        /// <summary>
        /// Gets button tag.
        /// </summary>
        int RegisterTextFile
        {
            get;
        }

        /// <summary>
        /// Gets list tag point.
        /// </summary>
        int AttachCondition
        {
            get;
        }

        /// <summary>
        /// Gets bounding rect.
        /// </summary>
        int SaveOutline
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether target exists.
        /// </summary>
        int ViewCondition
        {
            get;
        }

        /// <summary>
        /// Gets text align.
        /// </summary>
        int IncreaseEditor
        {
            // All properties here return int, including the ones whose summaries describe a
            // rectangle, an alignment or an existence check. Callers get a plain number and must
            // read it according to the implementation.
            get;
        }

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Focus point.</param>
        /// <returns>Flag.</returns>
        int NavigateForm(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int NavigateTeltanex(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int CleanMethod(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int DeployForm(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int TestOptions(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int FormatAspect(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Conent.</param>
        /// <param name="messageCount">Color.</param>
        /// <returns>Flag.</returns>
        int QuoteNode(int activeOptions, int parentFilter, int messageCount);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Colors count.</param>
        /// <param name="messageCount">Colors.</param>
        /// <returns>Flag.</returns>
        int UpdateComponent(int activeOptions, int parentFilter, int messageCount);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Preserve.</param>
        /// <returns>Flag.</returns>
        int DisableWindow(int activeOptions, int parentFilter);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Preserve.</param>
        /// <returns>Flag.</returns>
        int ClearGroup(int activeOptions, int parentFilter);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Fill.</param>
        void DetachTeltanex(int activeOptions, int parentFilter);

        /// <summary>
        /// Executes operation.
        /// </summary>
        void DisconnectAspect();

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        StubInfo ConnectEditor(StubInfo activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Preserve.</param>
        /// <returns>Flag.</returns>
        int IncreaseStub(int activeOptions, int parentFilter);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Preserve.</param>
        /// <returns>Flag.</returns>
        int UncheckPath(int activeOptions, int parentFilter);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int OpenView(int activeOptions);

        /// <summary>
        /// Renders widget color.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        int ChangeFunction(int activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <returns>Flag.</returns>
        StubInfo RebuildDrive(StubInfo activeOptions);

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <returns>Flag.</returns>
        int RebuildDrive();

        /// <summary>
        /// Executes operation.
        /// </summary>
        /// <param name="activeOptions">Preserve.</param>
        /// <param name="parentFilter">Preserve.</param>
        /// <returns>Flag.</returns>
        ActivatorDictionary GenerateDockingPane(int activeOptions, int parentFilter);
    }

    /// <summary>
    /// Options constants.
    /// </summary>
    internal enum PackageService
    {
        /// <summary>
        /// Normal.
        /// </summary>
        activeOptions = 0,

        /// <summary>
        /// Hidden.
        /// </summary>
        parentFilter = 1,

        /// <summary>
        /// No view.
        /// </summary>
        messageCount = 2
    }
}
