/*
 * Binds a set of native functions, each declared with the Cdecl calling convention, to managed
 * delegate fields and exposes each one through a one-line internal static wrapper. A single handle
 * in childManager is built lazily from DirectoryAttribute.AllocateConnection<ControlStream>.
 * PublishEditor passes that handle, together with a name string from
 * DialogCollection.AllocateConnection, to DirectoryAttribute.DisconnectMethod to obtain every
 * delegate. The delegates are static readonly initializers, so they are resolved together before
 * any wrapper reaches its field. Each wrapper forwards its arguments in the same order, adding no
 * checks or conversions, and returns whatever the delegate returns.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds no instance state, so it is used only through its static wrappers. If any static
    /// initializer throws, the first access fails with a TypeInitializationException, and the type
    /// stays unusable for the rest of the process.
    /// </summary>
    internal class ControlStream
    {
        /// <summary>
        /// Takes a graphics handle, a pattern handle and an alpha value. Bound as pathID and
        /// reached through FormatSymbol.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void CommandCollection(IntPtr graphics, IntPtr pattern, double alpha);

        /// <summary>
        /// Pointer form of FormConverter. imageData is an IntPtr here, so the caller owns that
        /// memory and must keep it valid for the whole call. Bound as uriID from the same name
        /// string as previousPropStore.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DirectoryTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PageResolver(IntPtr graphics, IntPtr surface, double alpha);

        /// <summary>
        /// Same shape as ConfigStream but bound from a different name string, so swapping
        /// UpdateConnection and CopyWindow compiles yet changes which native entry runs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DriveScope(IntPtr path, double x, double y);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BookmarkResolver(IntPtr pen);

        /// <summary>
        /// Array form paired with MenuSettings, since both are bound from the same name string. The
        /// [In] on imageData marks the pixels as input to the native call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BuilderSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        /// <summary>
        /// Takes a path followed by three coordinate pairs. SortIcon passes its six doubles in
        /// order as x1, y1, x2, y2, x3, y3.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void StreamSite(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

        /// <summary>
        /// Carries an image, a palette array and a bits count, with both arrays passed as managed
        /// input. Paired with PaneResolver, which takes imageData as a pointer under the same name
        /// string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BuilderDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        /// <summary>
        /// The six ref doubles let the native side read and overwrite the caller's variables.
        /// SymbolConverter has the identical shape but is bound from a different name string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void TextFileEditor(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        /// <summary>
        /// Takes six matrix values by value, in the order the delegate names them: m11, m12, m21,
        /// m22, tx, ty. StreamContext and ProcessQueue share this exact signature but bind
        /// different names, so the three are not interchangeable.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PaneDictionary(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        /// <summary>
        /// The colour order is alpha first (a, r, g, b), unlike MenuItemLoader, which puts alpha
        /// last.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BookmarkSet(IntPtr pen, double a, double r, double g, double b);

        /// <summary>
        /// The colour order is r, g, b, a with alpha last. For example, CloseNetwork(g, 1, 0, 0,
        /// 0.5) sends red 1, green 0, blue 0 and alpha 0.5.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void MenuItemLoader(IntPtr graphics, double r, double g, double b, double a);

        /// <summary>
        /// This is the only delegate that returns an int, which SortEditor passes back unchanged.
        /// WindowFactory takes the same arguments but returns nothing and binds a different name.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int CommandTable(IntPtr graphics, int id);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PartitionSite(IntPtr pen, IntPtr pattern);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void WindowFactory(IntPtr graphics, int id);

        /// <summary>
        /// The blendMode integer is forwarded as is; no value is interpreted or range-checked on
        /// the managed side.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void GroupLayout(IntPtr graphics, int blendMode);

        /// <summary>
        /// Maps a surface handle to another handle. Bound as firstId and reached through
        /// ReduceNetwork.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr WindowQueue(IntPtr surface);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PaneResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void StreamContext(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        /// <summary>
        /// Array form paired with SelectionFactory under the same name string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void XmlFileDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void SymbolConverter(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void WindowAttribute(IntPtr path);

        /// <summary>
        /// Array form paired with SymbolManager under the same name string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PathQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void SymbolManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ViewTree(IntPtr brush);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void MenuSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        /// <summary>
        /// Takes a SelectionDictionary.AssemblyProvider value plus a width and returns a handle.
        /// DockingPaneType is the same call without the width.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr StubOptions(SelectionDictionary.AssemblyProvider color, double width);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void SelectionFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OptionsType(IntPtr graphics);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void FormConverter(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        /// <summary>
        /// Carries a full stroke description: colour a, r, g, b, then width, dashOffset, the
        /// dashPattern array with its count, lineCap, lineJoin and miterLimit. The array and its
        /// count travel separately, so the caller has to keep them consistent.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OutlineQueue(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ConfigStream(IntPtr path, double x, double y);

        /// <summary>
        /// Carries a palette array like BuilderDictionary but has no bits argument. LineConverter
        /// is its pointer form.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AspectContext(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        /// <summary>
        /// Takes the pen before the path. DatabaseInfo takes the path before the pen, so take care
        /// when moving arguments between the two.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PartitionDesigner(IntPtr graphics, IntPtr pen, IntPtr path);

        /// <summary>
        /// Takes a surface plus an integer rectangle and returns a handle. EditorToken has the
        /// identical shape but is bound from a different name string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr ConditionDesigner(IntPtr surface, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AssemblySet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PaneTable(IntPtr graphics, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ClientConverter(IntPtr graphics, IntPtr softMask);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ConfigToken(IntPtr surface);

        /// <summary>
        /// The four ref ints let the native side write a rectangle back into the caller's
        /// variables. Reached through ExitEditor.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DiskType(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PageInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void IconInvoker(IntPtr graphics, IntPtr surface, int x, int y);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DatabaseProvider(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        /// <summary>
        /// Passes fillMode and isTextPath as single bytes, whereas ToolbarHelper passes fillMode as
        /// an int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DatabaseInfo(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ProcessQueue(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        /// <summary>
        /// Builds a handle from an integer rectangle alone, with no graphics or surface argument.
        /// ComponentEventArgs has the same shape under another name.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr NetworkResolver(int x1, int y1, int x2, int y2);

        /// <summary>
        /// Both arrays are marked [In][Out], so the native side may fill operators and operands,
        /// and the changes are visible to the caller afterwards. Their counts are passed separately
        /// from the arrays.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AssistantConverter(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr EditorToken(IntPtr surface, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void EditorSettings(IntPtr surface, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr ComponentEventArgs(int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ToolbarEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        /// <summary>
        /// Takes only the operator and operand counts and returns a handle. It pairs by parameter
        /// names with AssistantConverter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr PluginResolver(int operatorCount, int operandCount);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void StoreAttribute(IntPtr brush, double a, double r, double g, double b);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr DockingPaneType(SelectionDictionary.AssemblyProvider color);

        /// <summary>
        /// Passes fillMode and fullCover as ints, not bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ToolbarHelper(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void LineConverter(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        /// <summary>
        /// Marks dest as [In] only, whereas ReferenceProvider marks the same kind of argument
        /// [In][Out].
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void LineAttribute(IntPtr surface, [In] byte[] dest);

        /// <summary>
        /// Takes two points, startColor and endColor as uint values, and an int extend flag.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void LineSettings(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

        /// <summary>
        /// Takes a pattern bitmap handle, the x and y steps, a bounding box as lower-left and
        /// upper-right corners, six matrix values and an int fill colour, and returns a handle.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr ActivityAttribute(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void TreeNodeStream(IntPtr brush, IntPtr pattern);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ClientFactory(IntPtr path);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ReferenceProvider(IntPtr surface, [In][Out] byte[] dest);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void PageStream(IntPtr pattern);

        private const string previousWindow = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// The factory runs on the first read of Value, which the first delegate initializer
        /// triggers. In its default mode, Lazy&lt;T&gt; runs the factory only once even under
        /// concurrent first reads, so every delegate is bound against this one handle. If the
        /// factory throws, the exception is cached and rethrown on every later read.
        /// </summary>
        private static readonly Lazy<IntPtr> childManager = new Lazy<IntPtr>(() => DirectoryAttribute.AllocateConnection<ControlStream>(DialogCollection.AllocateConnection(3882)));

        /// <summary>
        /// Each initializer pairs a delegate type with a name string. The delegate type must match
        /// the native signature exactly, because the marshaller builds the call from it and nothing
        /// here detects a mismatch. The initializers run in textual order during type
        /// initialization.
        /// </summary>
        private static readonly WindowQueue firstId = PublishEditor<WindowQueue>(DialogCollection.AllocateConnection(1589));
        private static readonly PaneDictionary categoryToken = PublishEditor<PaneDictionary>(DialogCollection.AllocateConnection(1622));
        private static readonly ProcessQueue activeFont = PublishEditor<ProcessQueue>(DialogCollection.AllocateConnection(1679));
        private static readonly OptionsType versionEnabled = PublishEditor<OptionsType>(DialogCollection.AllocateConnection(1738));
        private static readonly MenuItemLoader nodeMap = PublishEditor<MenuItemLoader>(DialogCollection.AllocateConnection(1773));
        private static readonly CommandTable outputInstance = PublishEditor<CommandTable>(DialogCollection.AllocateConnection(1804));
        private static readonly WindowFactory addressInitialized = PublishEditor<WindowFactory>(DialogCollection.AllocateConnection(1859));
        private static readonly GroupLayout timerEnabled = PublishEditor<GroupLayout>(DialogCollection.AllocateConnection(1920));
        private static readonly StreamContext containerAvailable = PublishEditor<StreamContext>(DialogCollection.AllocateConnection(1965));
        private static readonly SymbolConverter variableEnabled = PublishEditor<SymbolConverter>(DialogCollection.AllocateConnection(2004));
        private static readonly TextFileEditor urlMap = PublishEditor<TextFileEditor>(DialogCollection.AllocateConnection(2061));
        private static readonly PartitionDesigner keywordsCount = PublishEditor<PartitionDesigner>(DialogCollection.AllocateConnection(2100));
        private static readonly ToolbarHelper parentUserData = PublishEditor<ToolbarHelper>(DialogCollection.AllocateConnection(2141));
        private static readonly CommandCollection pathID = PublishEditor<CommandCollection>(DialogCollection.AllocateConnection(2178));
        private static readonly DatabaseInfo currentOutput = PublishEditor<DatabaseInfo>(DialogCollection.AllocateConnection(2237));
        private static readonly PaneTable childQuery = PublishEditor<PaneTable>(DialogCollection.AllocateConnection(2280));
        private static readonly ClientConverter parentUri = PublishEditor<ClientConverter>(DialogCollection.AllocateConnection(2333));
        private static readonly DiskType filterHandle = PublishEditor<DiskType>(DialogCollection.AllocateConnection(2376));
        private static readonly IconInvoker valuesHeader = PublishEditor<IconInvoker>(DialogCollection.AllocateConnection(2423));
        /// <summary>
        /// categoryID and handlerLength get the same AllocateConnection argument, so they bind one
        /// name under two signatures: byte[] imageData through PathQueue and IntPtr imageData
        /// through SymbolManager. The arguments 2511, 2556, 2603, 2666, 2725, 2772 and 2849 repeat
        /// this pairing.
        /// </summary>
        private static readonly PathQueue categoryID = PublishEditor<PathQueue>(DialogCollection.AllocateConnection(2466));
        private static readonly SymbolManager handlerLength = PublishEditor<SymbolManager>(DialogCollection.AllocateConnection(2466));
        private static readonly FormConverter previousPropStore = PublishEditor<FormConverter>(DialogCollection.AllocateConnection(2511));
        private static readonly DirectoryTree uriID = PublishEditor<DirectoryTree>(DialogCollection.AllocateConnection(2511));
        private static readonly DatabaseProvider parentQuery = PublishEditor<DatabaseProvider>(DialogCollection.AllocateConnection(2556));
        private static readonly AssemblySet currentQuery = PublishEditor<AssemblySet>(DialogCollection.AllocateConnection(2556));
        private static readonly BuilderSerializer logSet = PublishEditor<BuilderSerializer>(DialogCollection.AllocateConnection(2603));
        private static readonly MenuSettings rootHandler = PublishEditor<MenuSettings>(DialogCollection.AllocateConnection(2603));
        private static readonly ToolbarEventArgs currentVariable = PublishEditor<ToolbarEventArgs>(DialogCollection.AllocateConnection(2666));
        private static readonly PageInfo dataInstance = PublishEditor<PageInfo>(DialogCollection.AllocateConnection(2666));
        private static readonly XmlFileDictionary captionCount = PublishEditor<XmlFileDictionary>(DialogCollection.AllocateConnection(2725));
        private static readonly SelectionFactory previousHandler = PublishEditor<SelectionFactory>(DialogCollection.AllocateConnection(2725));
        private static readonly BuilderDictionary firstName = PublishEditor<BuilderDictionary>(DialogCollection.AllocateConnection(2772));
        private static readonly PaneResolver currentId = PublishEditor<PaneResolver>(DialogCollection.AllocateConnection(2772));
        private static readonly AspectContext logID = PublishEditor<AspectContext>(DialogCollection.AllocateConnection(2849));
        private static readonly LineConverter variableLength = PublishEditor<LineConverter>(DialogCollection.AllocateConnection(2849));
        private static readonly LineSettings dataHandle = PublishEditor<LineSettings>(DialogCollection.AllocateConnection(2922));
        private static readonly PageResolver fontCount = PublishEditor<PageResolver>(DialogCollection.AllocateConnection(2979));
        private static readonly DockingPaneType sessionCollection = PublishEditor<DockingPaneType>(DialogCollection.AllocateConnection(3024));
        private static readonly ViewTree firstMessage = PublishEditor<ViewTree>(DialogCollection.AllocateConnection(3051));
        private static readonly StoreAttribute urlSet = PublishEditor<StoreAttribute>(DialogCollection.AllocateConnection(3080));
        private static readonly TreeNodeStream childFilter = PublishEditor<TreeNodeStream>(DialogCollection.AllocateConnection(3111));
        private static readonly PluginResolver wrapperInstance = PublishEditor<PluginResolver>(DialogCollection.AllocateConnection(3146));
        private static readonly ClientFactory nextPath = PublishEditor<ClientFactory>(DialogCollection.AllocateConnection(3171));
        private static readonly ConfigStream variableMap = PublishEditor<ConfigStream>(DialogCollection.AllocateConnection(3198));
        private static readonly DriveScope rootSyncObject = PublishEditor<DriveScope>(DialogCollection.AllocateConnection(3223));
        private static readonly StreamSite messageHeader = PublishEditor<StreamSite>(DialogCollection.AllocateConnection(3248));
        private static readonly WindowAttribute previousId = PublishEditor<WindowAttribute>(DialogCollection.AllocateConnection(3275));
        private static readonly AssistantConverter cancelCollection = PublishEditor<AssistantConverter>(DialogCollection.AllocateConnection(3312));
        private static readonly ActivityAttribute generatorAvailable = PublishEditor<ActivityAttribute>(DialogCollection.AllocateConnection(3339));
        private static readonly PageStream uriList = PublishEditor<PageStream>(DialogCollection.AllocateConnection(3370));
        private static readonly StubOptions generatorPosition = PublishEditor<StubOptions>(DialogCollection.AllocateConnection(3403));
        private static readonly BookmarkResolver wrapper = PublishEditor<BookmarkResolver>(DialogCollection.AllocateConnection(3426));
        private static readonly BookmarkSet nextCaption = PublishEditor<BookmarkSet>(DialogCollection.AllocateConnection(3451));
        private static readonly OutlineQueue syncObject = PublishEditor<OutlineQueue>(DialogCollection.AllocateConnection(3478));
        private static readonly PartitionSite nextCategory = PublishEditor<PartitionSite>(DialogCollection.AllocateConnection(3515));
        private static readonly NetworkResolver session = PublishEditor<NetworkResolver>(DialogCollection.AllocateConnection(3546));
        private static readonly ConditionDesigner pathAvailable = PublishEditor<ConditionDesigner>(DialogCollection.AllocateConnection(3585));
        private static readonly ComponentEventArgs lastLine = PublishEditor<ComponentEventArgs>(DialogCollection.AllocateConnection(3646));
        private static readonly EditorToken rootLine = PublishEditor<EditorToken>(DialogCollection.AllocateConnection(3685));
        private static readonly ConfigToken reasonCache = PublishEditor<ConfigToken>(DialogCollection.AllocateConnection(3738));
        private static readonly EditorSettings urlPosition = PublishEditor<EditorSettings>(DialogCollection.AllocateConnection(3771));
        private static readonly ReferenceProvider queryDisposed = PublishEditor<ReferenceProvider>(DialogCollection.AllocateConnection(3808));
        private static readonly LineAttribute reasonMap = PublishEditor<LineAttribute>(DialogCollection.AllocateConnection(3845));

        /// <summary>
        /// Reading childManager.Value forces the shared handle into existence, and that handle is
        /// then passed with the name to DirectoryAttribute.DisconnectMethod&lt;T&gt;. The Delegate
        /// constraint limits T to delegate types, and every field above is built through this
        /// method.
        /// </summary>
        private static T PublishEditor<T>(string name) where T : Delegate => DirectoryAttribute.DisconnectMethod<T>(childManager.Value, name);

        /// <summary>
        /// Returns the handle produced by firstId without checking it against IntPtr.Zero.
        /// </summary>
        internal static IntPtr ReduceNetwork(IntPtr previousWindow) => firstId(previousWindow);

        /// <summary>
        /// The parameter categoryToken shadows the static field of the same name, so the call must
        /// be qualified as ControlStream.categoryToken. Without the qualifier, the compiler would
        /// try to invoke a double. The six doubles arrive as m11, m12, m21, m22, tx, ty.
        /// </summary>
        internal static void ChangeDeployment(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, double versionEnabled, double nodeMap) => ControlStream.categoryToken(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap);

        /// <summary>
        /// Here the parameter activeFont shadows its field, which again requires the class
        /// qualifier. The call targets ProcessQueue, a different native name from the one
        /// ChangeDeployment and CheckAddin use, even though all three take the same six values.
        /// </summary>
        internal static void Disable(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, double versionEnabled, double nodeMap) => ControlStream.activeFont(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap);

        internal static void AttachImage(IntPtr previousWindow) => versionEnabled(previousWindow);

        /// <summary>
        /// The four doubles reach MenuItemLoader as r, g, b, a, so alpha is the last argument.
        /// </summary>
        internal static void CloseNetwork(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont) => nodeMap(previousWindow, childManager, firstId, categoryToken, activeFont);

        /// <summary>
        /// The only wrapper that returns an int. The value comes straight from the native call.
        /// </summary>
        internal static int SortEditor(IntPtr previousWindow, int childManager) => outputInstance(previousWindow, childManager);

        internal static void ResolveEmulator(IntPtr previousWindow, int childManager) => addressInitialized(previousWindow, childManager);

        internal static void AttachResource(IntPtr previousWindow, int childManager) => timerEnabled(previousWindow, childManager);

        internal static void CheckAddin(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, double versionEnabled, double nodeMap) => containerAvailable(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap);

        /// <summary>
        /// The ref arguments must be assignable variables. After the call, each one holds whatever
        /// the native side wrote, so a caller passing locals for m11 through ty reads the updated
        /// matrix from those same locals.
        /// </summary>
        internal static void PublishDialog(IntPtr previousWindow, ref double childManager, ref double firstId, ref double categoryToken, ref double activeFont, ref double versionEnabled, ref double nodeMap) => variableEnabled(previousWindow, ref childManager, ref firstId, ref categoryToken, ref activeFont, ref versionEnabled, ref nodeMap);

        /// <summary>
        /// Same ref shape as PublishDialog but bound to another name through urlMap, so the two are
        /// not substitutes.
        /// </summary>
        internal static void ClearConfig(IntPtr previousWindow, ref double childManager, ref double firstId, ref double categoryToken, ref double activeFont, ref double versionEnabled, ref double nodeMap) => urlMap(previousWindow, ref childManager, ref firstId, ref categoryToken, ref activeFont, ref versionEnabled, ref nodeMap);

        /// <summary>
        /// The argument order is graphics, pen, path, as PartitionDesigner declares.
        /// </summary>
        internal static void SplitMenu(IntPtr previousWindow, IntPtr childManager, IntPtr firstId) => keywordsCount(previousWindow, childManager, firstId);

        /// <summary>
        /// fillMode and fullCover are ints here, whereas ChangeImage passes its flags as bytes.
        /// </summary>
        internal static void PrintClient(IntPtr previousWindow, IntPtr childManager, IntPtr firstId, int categoryToken, int activeFont) => parentUserData(previousWindow, childManager, firstId, categoryToken, activeFont);

        internal static void FormatSymbol(IntPtr previousWindow, IntPtr childManager, double firstId) => pathID(previousWindow, childManager, firstId);

        /// <summary>
        /// The argument order is graphics, path, pen, which differs from SplitMenu, and the last
        /// two arguments are bytes. A caller holding bool flags must convert them to byte before
        /// calling.
        /// </summary>
        internal static void ChangeImage(IntPtr previousWindow, IntPtr childManager, IntPtr firstId, byte categoryToken, byte activeFont) => currentOutput(previousWindow, childManager, firstId, categoryToken, activeFont);

        internal static void NavigateConnection(IntPtr previousWindow, int childManager, int firstId, int categoryToken, int activeFont) => childQuery(previousWindow, childManager, firstId, categoryToken, activeFont);

        internal static void ExitSymbol(IntPtr previousWindow, IntPtr childManager) => parentUri(previousWindow, childManager);

        /// <summary>
        /// Writes a rectangle back into the four int variables passed by ref.
        /// </summary>
        internal static void ExitEditor(IntPtr previousWindow, ref int childManager, ref int firstId, ref int categoryToken, ref int activeFont) => filterHandle(previousWindow, ref childManager, ref firstId, ref categoryToken, ref activeFont);

        internal static void DeployXmlFile(IntPtr previousWindow, IntPtr childManager, int firstId, int categoryToken) => valuesHeader(previousWindow, childManager, firstId, categoryToken);

        /// <summary>
        /// Passes imageData as a managed array for the duration of the call only. RemoveSymbol is
        /// the pointer form of the same name. Width and height arrive as uint in firstId and
        /// categoryToken, and stride arrives as the signed int activeFont.
        /// </summary>
        internal static void CheckToolbox(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => categoryID(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        /// <summary>
        /// Pointer form of CheckToolbox. Because the caller supplies raw memory, the width, height
        /// and stride it passes must describe that block correctly.
        /// </summary>
        internal static void RemoveSymbol(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => handlerLength(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void EditProject(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => previousPropStore(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void CloseProject(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => uriID(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void CopyAssistant(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => parentQuery(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void DeleteMenuItem(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => currentQuery(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void OrderAddin(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => logSet(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void ResolveEditor(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => rootHandler(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void CleanProject(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => currentVariable(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void AttachProcess(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => dataInstance(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void EditView(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => captionCount(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        internal static void ToggleReference(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, double versionEnabled) => previousHandler(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled);

        /// <summary>
        /// Both imageData and the palette are managed arrays, and nodeMap carries the bits value to
        /// BuilderDictionary. UncheckStream is the same call with imageData as a pointer.
        /// </summary>
        internal static void InsertConnection(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, [In] byte[] versionEnabled, uint nodeMap, double outputInstance) => firstName(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap, outputInstance);

        internal static void UncheckStream(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, [In] byte[] versionEnabled, uint nodeMap, double outputInstance) => currentId(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap, outputInstance);

        /// <summary>
        /// Passes a palette but no bits argument, unlike InsertConnection. NavigateStore is the
        /// pointer form.
        /// </summary>
        internal static void BuildStub(IntPtr previousWindow, [In] byte[] childManager, uint firstId, uint categoryToken, int activeFont, [In] byte[] versionEnabled, double nodeMap) => logID(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap);

        internal static void NavigateStore(IntPtr previousWindow, IntPtr childManager, uint firstId, uint categoryToken, int activeFont, [In] byte[] versionEnabled, double nodeMap) => variableLength(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap);

        /// <summary>
        /// The first four doubles are the two points x1, y1, x2, y2, the two uint values are
        /// startColor and endColor, and the final int is extend.
        /// </summary>
        internal static void NavigatePath(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, uint versionEnabled, uint nodeMap, int outputInstance) => dataHandle(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap, outputInstance);

        internal static void SaveGroup(IntPtr previousWindow, IntPtr childManager, double firstId) => fontCount(previousWindow, childManager, firstId);

        /// <summary>
        /// Forwards the AssemblyProvider value exactly as the delegate declares it and returns the
        /// handle from DockingPaneType.
        /// </summary>
        internal static IntPtr FindRegistry(SelectionDictionary.AssemblyProvider previousWindow) => sessionCollection(previousWindow);

        internal static void DetachForm(IntPtr previousWindow) => firstMessage(previousWindow);

        internal static void FormatQueue(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont) => urlSet(previousWindow, childManager, firstId, categoryToken, activeFont);

        internal static void OrderBitmap(IntPtr previousWindow, IntPtr childManager) => childFilter(previousWindow, childManager);

        /// <summary>
        /// Both ints are counts (operatorCount, operandCount), not coordinates. The returned handle
        /// comes straight from PluginResolver.
        /// </summary>
        internal static IntPtr EditNetwork(int previousWindow, int childManager) => wrapperInstance(previousWindow, childManager);

        internal static void SelectForm(IntPtr previousWindow) => nextPath(previousWindow);

        internal static void CopyWindow(IntPtr previousWindow, double childManager, double firstId) => variableMap(previousWindow, childManager, firstId);

        internal static void UpdateConnection(IntPtr previousWindow, double childManager, double firstId) => rootSyncObject(previousWindow, childManager, firstId);

        internal static void SortIcon(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, double versionEnabled, double nodeMap) => messageHeader(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap);

        internal static void AttachAssistant(IntPtr previousWindow) => previousId(previousWindow);

        /// <summary>
        /// The arrays are [In][Out], so the native side's writes into them reach the caller.
        /// firstId and activeFont are the counts that go with childManager and categoryToken.
        /// </summary>
        internal static void JoinPackage(IntPtr previousWindow, [In][Out] byte[] childManager, int firstId, [In][Out] double[] categoryToken, int activeFont) => cancelCollection(previousWindow, childManager, firstId, categoryToken, activeFont);

        /// <summary>
        /// The fourteen arguments go to ActivityAttribute in order: pattern bitmap, xStep, yStep,
        /// bbox llx, lly, urx, ury, matrix m11, m12, m21, m22, tx, ty, and finally argbFill as
        /// keywordsCount.
        /// </summary>
        internal static IntPtr RegisterBookmark(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, double versionEnabled, double nodeMap, double outputInstance, double addressInitialized, double timerEnabled, double containerAvailable, double variableEnabled, double urlMap, int keywordsCount) => generatorAvailable(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap, outputInstance, addressInitialized, timerEnabled, containerAvailable, variableEnabled, urlMap, keywordsCount);

        internal static void DeployPlugin(IntPtr previousWindow) => uriList(previousWindow);

        /// <summary>
        /// The AssemblyProvider value is followed by a width. FindRegistry is the same call without
        /// it.
        /// </summary>
        internal static IntPtr PrintNode(SelectionDictionary.AssemblyProvider previousWindow, double childManager) => generatorPosition(previousWindow, childManager);

        internal static void HideAction(IntPtr previousWindow) => wrapper(previousWindow);

        /// <summary>
        /// The colour goes to a pen in a, r, g, b order, so childManager carries alpha.
        /// </summary>
        internal static void ShowMemory(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont) => nextCaption(previousWindow, childManager, firstId, categoryToken, activeFont);

        /// <summary>
        /// The arguments map to OutlineQueue as a, r, g, b, width, dashOffset, then outputInstance
        /// as the dash array, addressInitialized as its count, timerEnabled as lineCap,
        /// containerAvailable as lineJoin, and variableEnabled as miterLimit.
        /// </summary>
        internal static void ListMemory(IntPtr previousWindow, double childManager, double firstId, double categoryToken, double activeFont, double versionEnabled, double nodeMap, double[] outputInstance, int addressInitialized, int timerEnabled, int containerAvailable, double variableEnabled) => syncObject(previousWindow, childManager, firstId, categoryToken, activeFont, versionEnabled, nodeMap, outputInstance, addressInitialized, timerEnabled, containerAvailable, variableEnabled);

        internal static void BuildConfig(IntPtr previousWindow, IntPtr childManager) => nextCategory(previousWindow, childManager);

        /// <summary>
        /// Needs no existing handle; it builds one from an integer rectangle. UncheckTreeNode has
        /// the same shape but binds a different name.
        /// </summary>
        internal static IntPtr OpenReference(int previousWindow, int childManager, int firstId, int categoryToken) => session(previousWindow, childManager, firstId, categoryToken);

        /// <summary>
        /// Takes the surface first, then the rectangle. SelectRegistry has the same shape under a
        /// different name.
        /// </summary>
        internal static IntPtr CheckTreeNode(IntPtr previousWindow, int childManager, int firstId, int categoryToken, int activeFont) => pathAvailable(previousWindow, childManager, firstId, categoryToken, activeFont);

        internal static IntPtr UncheckTreeNode(int previousWindow, int childManager, int firstId, int categoryToken) => lastLine(previousWindow, childManager, firstId, categoryToken);

        internal static IntPtr SelectRegistry(IntPtr previousWindow, int childManager, int firstId, int categoryToken, int activeFont) => rootLine(previousWindow, childManager, firstId, categoryToken, activeFont);

        internal static void CheckOutline(IntPtr previousWindow) => reasonCache(previousWindow);

        /// <summary>
        /// Takes the same surface-and-rectangle arguments as CheckTreeNode but returns nothing.
        /// </summary>
        internal static void QuoteBuilder(IntPtr previousWindow, int childManager, int firstId, int categoryToken, int activeFont) => urlPosition(previousWindow, childManager, firstId, categoryToken, activeFont);

        /// <summary>
        /// dest is [In][Out], so the native side's writes into it reach the caller.
        /// DisconnectContext takes the same kind of argument marked [In] only.
        /// </summary>
        internal static void SelectToolbox(IntPtr previousWindow, [In][Out] byte[] childManager) => queryDisposed(previousWindow, childManager);

        internal static void DisconnectContext(IntPtr previousWindow, [In] byte[] childManager) => reasonMap(previousWindow, childManager);

    }
}
