/*
 * Binds a set of native functions by name when the type initializes, and exposes each one as an
 * internal static method that passes its arguments through unchanged. A lazily created handle
 * comes from ControlHelper.OrderProcess<Directory>. Each delegate field then calls HideForm with a
 * name from StoreEventArgs.OrderProcess, and HideForm passes the handle and name to
 * ControlHelper.CloseIcon<T> to get a delegate of the nested type T. The nested DatabaseToken
 * class holds only the cdecl delegate types that set how each call is marshaled. Binding is eager,
 * so all 63 delegates are resolved no later than the first wrapper call.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Every member is static and there is no static constructor. The runtime may therefore run the
    /// field initializers at any point up to the first static field access. Callers can rely only
    /// on every lookup having finished before any wrapper body reads its field.
    /// </summary>
    internal class Directory
    {
        private const string addressDisposed = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Lazy&lt;T&gt; defaults to ExecutionAndPublication, so the factory runs at most once even
        /// under concurrent reads, and every later read returns the same handle. The first read
        /// comes from HideForm for urlDisposed, and the other 62 fields reuse it. This field must
        /// stay above the delegate fields because static initializers run in textual order. Placed
        /// below them, it would still be null when HideForm reads it, and type initialization would
        /// fail.
        /// </summary>
        private static readonly Lazy<IntPtr> parentSession = new Lazy<IntPtr>(() => ControlHelper.OrderProcess<Directory>(StoreEventArgs.OrderProcess(3882)));

        /// <summary>
        /// Each delegate field is assigned only here, once, during type initialization. The
        /// wrappers below invoke them with no null check, so every wrapper depends on CloseIcon
        /// having produced a delegate for its name. If any lookup throws, the runtime keeps the
        /// failed initialization, and every later access to Directory throws
        /// TypeInitializationException, not only calls to the failing function.
        /// </summary>
        private static DatabaseToken.DeploymentStack urlDisposed = HideForm<DatabaseToken.DeploymentStack>(StoreEventArgs.OrderProcess(1589));
        private static DatabaseToken.CommandScope categoryPosition = HideForm<DatabaseToken.CommandScope>(StoreEventArgs.OrderProcess(1622));
        private static DatabaseToken.FormStream addressLength = HideForm<DatabaseToken.FormStream>(StoreEventArgs.OrderProcess(1679));
        private static DatabaseToken.TreeNodeLayout versionDisposed = HideForm<DatabaseToken.TreeNodeLayout>(StoreEventArgs.OrderProcess(1738));
        private static DatabaseToken.DockingPaneLoader queryCount = HideForm<DatabaseToken.DockingPaneLoader>(StoreEventArgs.OrderProcess(1773));
        private static DatabaseToken.MenuQueue windowAvailable = HideForm<DatabaseToken.MenuQueue>(StoreEventArgs.OrderProcess(1804));
        private static DatabaseToken.ProjectCollection wrapperCollection = HideForm<DatabaseToken.ProjectCollection>(StoreEventArgs.OrderProcess(1859));
        private static DatabaseToken.AssistantService dataInstance = HideForm<DatabaseToken.AssistantService>(StoreEventArgs.OrderProcess(1920));
        private static DatabaseToken.ConnectionInvoker parentLog = HideForm<DatabaseToken.ConnectionInvoker>(StoreEventArgs.OrderProcess(1965));
        private static DatabaseToken.ConnectionContext managerHeader = HideForm<DatabaseToken.ConnectionContext>(StoreEventArgs.OrderProcess(2004));
        private static DatabaseToken.SymbolToken previousManager = HideForm<DatabaseToken.SymbolToken>(StoreEventArgs.OrderProcess(2061));
        private static DatabaseToken.Dialog nextPropStore = HideForm<DatabaseToken.Dialog>(StoreEventArgs.OrderProcess(2100));
        private static DatabaseToken.DatabaseSettings lastMessage = HideForm<DatabaseToken.DatabaseSettings>(StoreEventArgs.OrderProcess(2141));
        private static DatabaseToken.TreeNodeTable activeName = HideForm<DatabaseToken.TreeNodeTable>(StoreEventArgs.OrderProcess(2178));
        private static DatabaseToken.StubHelper managerCollection = HideForm<DatabaseToken.StubHelper>(StoreEventArgs.OrderProcess(2237));
        private static DatabaseToken.DockingPaneEventArgs idToken = HideForm<DatabaseToken.DockingPaneEventArgs>(StoreEventArgs.OrderProcess(2280));
        private static DatabaseToken.ProcessSettings rootHandler = HideForm<DatabaseToken.ProcessSettings>(StoreEventArgs.OrderProcess(2333));
        private static DatabaseToken.VectorInfo previousUri = HideForm<DatabaseToken.VectorInfo>(StoreEventArgs.OrderProcess(2376));
        private static DatabaseToken.IconTree uriID = HideForm<DatabaseToken.IconTree>(StoreEventArgs.OrderProcess(2423));
        private static DatabaseToken.ConnectionType optionsID = HideForm<DatabaseToken.ConnectionType>(StoreEventArgs.OrderProcess(2466));
        /// <summary>
        /// This field and optionsID receive the same OrderProcess argument. Their delegate types
        /// differ only in taking imageData as a managed byte[] or as a raw IntPtr. The same pairing
        /// repeats for each two fields through nextData, so a caller can pass either a managed
        /// array or memory it already holds.
        /// </summary>
        private static DatabaseToken.MethodProvider valuesCache = HideForm<DatabaseToken.MethodProvider>(StoreEventArgs.OrderProcess(2466));
        private static DatabaseToken.Teltanex currentVariable = HideForm<DatabaseToken.Teltanex>(StoreEventArgs.OrderProcess(2511));
        private static DatabaseToken.StreamScope childMessage = HideForm<DatabaseToken.StreamScope>(StoreEventArgs.OrderProcess(2511));
        private static DatabaseToken.DockingPaneService categoryCache = HideForm<DatabaseToken.DockingPaneService>(StoreEventArgs.OrderProcess(2556));
        private static DatabaseToken.BuilderSettings colorDisposed = HideForm<DatabaseToken.BuilderSettings>(StoreEventArgs.OrderProcess(2556));
        private static DatabaseToken.LineScope currentLog = HideForm<DatabaseToken.LineScope>(StoreEventArgs.OrderProcess(2603));
        private static DatabaseToken.AddinResolver containerPosition = HideForm<DatabaseToken.AddinResolver>(StoreEventArgs.OrderProcess(2603));
        private static DatabaseToken.PluginDictionary rootData = HideForm<DatabaseToken.PluginDictionary>(StoreEventArgs.OrderProcess(2666));
        private static DatabaseToken.FunctionProvider handlerCollection = HideForm<DatabaseToken.FunctionProvider>(StoreEventArgs.OrderProcess(2666));
        private static DatabaseToken.PageTable previousFont = HideForm<DatabaseToken.PageTable>(StoreEventArgs.OrderProcess(2725));
        private static DatabaseToken.DeploymentList firstPath = HideForm<DatabaseToken.DeploymentList>(StoreEventArgs.OrderProcess(2725));
        private static DatabaseToken.ConfigManager lineLength = HideForm<DatabaseToken.ConfigManager>(StoreEventArgs.OrderProcess(2772));
        /// <summary>
        /// Like lineLength above, this takes a palette byte[] and a bits value, but the pixel data
        /// is an IntPtr. The palette is a managed array in both.
        /// </summary>
        private static DatabaseToken.CommandTable firstId = HideForm<DatabaseToken.CommandTable>(StoreEventArgs.OrderProcess(2772));
        private static DatabaseToken.AddinStack outputInitialized = HideForm<DatabaseToken.AddinStack>(StoreEventArgs.OrderProcess(2849));
        private static DatabaseToken.ViewSerializer nextData = HideForm<DatabaseToken.ViewSerializer>(StoreEventArgs.OrderProcess(2849));
        private static DatabaseToken.AssemblySettings childWrapper = HideForm<DatabaseToken.AssemblySettings>(StoreEventArgs.OrderProcess(2922));
        /// <summary>
        /// Unlike the image bindings around it, this takes a second surface handle and an alpha
        /// rather than pixel data, so no managed buffer is pinned for the call.
        /// </summary>
        private static DatabaseToken.AddinProvider firstTimer = HideForm<DatabaseToken.AddinProvider>(StoreEventArgs.OrderProcess(2979));
        private static DatabaseToken.MenuItemInvoker outputList = HideForm<DatabaseToken.MenuItemInvoker>(StoreEventArgs.OrderProcess(3024));
        private static DatabaseToken.SelectionAttribute syncObjectCache = HideForm<DatabaseToken.SelectionAttribute>(StoreEventArgs.OrderProcess(3051));
        private static DatabaseToken.ContextSerializer messageSet = HideForm<DatabaseToken.ContextSerializer>(StoreEventArgs.OrderProcess(3080));
        private static DatabaseToken.PaneSettings rootOutput = HideForm<DatabaseToken.PaneSettings>(StoreEventArgs.OrderProcess(3111));
        private static DatabaseToken.EmulatorContext nodeCount = HideForm<DatabaseToken.EmulatorContext>(StoreEventArgs.OrderProcess(3146));
        private static DatabaseToken.ActivatorManager nameInstance = HideForm<DatabaseToken.ActivatorManager>(StoreEventArgs.OrderProcess(3171));
        private static DatabaseToken.DirectoryOptions generatorToken = HideForm<DatabaseToken.DirectoryOptions>(StoreEventArgs.OrderProcess(3198));
        private static DatabaseToken.PaneEventArgs childFilter = HideForm<DatabaseToken.PaneEventArgs>(StoreEventArgs.OrderProcess(3223));
        private static DatabaseToken.BitmapType uriSet = HideForm<DatabaseToken.BitmapType>(StoreEventArgs.OrderProcess(3248));
        private static DatabaseToken.StoreOptions filterInstance = HideForm<DatabaseToken.StoreOptions>(StoreEventArgs.OrderProcess(3275));
        private static DatabaseToken.PathQueue previousKeywords = HideForm<DatabaseToken.PathQueue>(StoreEventArgs.OrderProcess(3312));
        private static DatabaseToken.EmulatorSet nodeList = HideForm<DatabaseToken.EmulatorSet>(StoreEventArgs.OrderProcess(3339));
        private static DatabaseToken.NodeStack namesCount = HideForm<DatabaseToken.NodeStack>(StoreEventArgs.OrderProcess(3370));
        private static DatabaseToken.PathTable nameMap = HideForm<DatabaseToken.PathTable>(StoreEventArgs.OrderProcess(3403));
        private static DatabaseToken.ToolboxSettings fontCollection = HideForm<DatabaseToken.ToolboxSettings>(StoreEventArgs.OrderProcess(3426));
        private static DatabaseToken.MenuProvider idCount = HideForm<DatabaseToken.MenuProvider>(StoreEventArgs.OrderProcess(3451));
        private static DatabaseToken.PageDictionary wrapperHeader = HideForm<DatabaseToken.PageDictionary>(StoreEventArgs.OrderProcess(3478));
        private static DatabaseToken.ComponentCollection reasonSet = HideForm<DatabaseToken.ComponentCollection>(StoreEventArgs.OrderProcess(3515));
        private static DatabaseToken.MemoryLoader messagePosition = HideForm<DatabaseToken.MemoryLoader>(StoreEventArgs.OrderProcess(3546));
        private static DatabaseToken.OptionsSettings idLength = HideForm<DatabaseToken.OptionsSettings>(StoreEventArgs.OrderProcess(3585));
        private static DatabaseToken.ToolboxEventArgs keywordsCount = HideForm<DatabaseToken.ToolboxEventArgs>(StoreEventArgs.OrderProcess(3646));
        private static DatabaseToken.ResourceType variableDisposed = HideForm<DatabaseToken.ResourceType>(StoreEventArgs.OrderProcess(3685));
        private static DatabaseToken.AddinType uriCache = HideForm<DatabaseToken.AddinType>(StoreEventArgs.OrderProcess(3738));
        private static DatabaseToken.StubInfo keywordsCache = HideForm<DatabaseToken.StubInfo>(StoreEventArgs.OrderProcess(3771));
        private static DatabaseToken.GroupStream uriEnabled = HideForm<DatabaseToken.GroupStream>(StoreEventArgs.OrderProcess(3808));
        private static DatabaseToken.FormLayout previousLock = HideForm<DatabaseToken.FormLayout>(StoreEventArgs.OrderProcess(3845));

        /// <summary>
        /// Private holder for the delegate types only, so binding and invoking stay inside
        /// Directory. UnmanagedFunctionPointer with Cdecl tells the marshaler that each target is a
        /// cdecl function, where the caller cleans the stack. On 32-bit x86, a native export with a
        /// different convention would unbalance the stack. On x64 the convention setting has no
        /// effect.
        /// </summary>
        private class DatabaseToken
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DeploymentStack(IntPtr surface);

            /// <summary>
            /// CommandScope, FormStream and ConnectionInvoker share this shape: a graphics handle
            /// plus six doubles passed by value in the order m11, m12, m21, m22, tx, ty. The types
            /// cannot catch swapped arguments at a call site, since all six are plain doubles.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandScope(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormStream(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeLayout(IntPtr graphics);

            /// <summary>
            /// The colour arrives here as r, g, b, a. The pen and brush colour delegates further
            /// down take a first, as a, r, g, b. All four are doubles, so each caller must match
            /// the order of the signature it uses.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneLoader(IntPtr graphics, double r, double g, double b, double a);

            /// <summary>
            /// The only delegate that returns an int. ProjectCollection below takes an id of the
            /// same type and returns nothing.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int MenuQueue(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectCollection(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantService(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionInvoker(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// ConnectionContext and SymbolToken pass all six matrix values by ref. The marshaler
            /// sends their addresses, so values the native side writes are visible in the caller's
            /// variables after the call. Each argument must therefore be an assignable variable.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionContext(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SymbolToken(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Dialog(IntPtr graphics, IntPtr pen, IntPtr path);

            /// <summary>
            /// fillMode and fullCover are 32-bit ints here, while StubHelper below takes its
            /// parameter named fillMode as a byte. A parameter with the same name crosses the
            /// boundary at different widths depending on the entry.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseSettings(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeTable(IntPtr graphics, IntPtr pattern, double alpha);

            /// <summary>
            /// Both byte parameters are marshaled as single unsigned bytes. A caller converting
            /// from int must narrow to 0–255 first; unchecked, 256 becomes 0 and 300 becomes 44.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubHelper(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneEventArgs(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProcessSettings(IntPtr graphics, IntPtr softMask);

            /// <summary>
            /// Four ints passed by ref, so the native side can write all four corner values back
            /// into the caller's variables.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorInfo(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconTree(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// [In] tells the marshaler not to copy the array back. byte[] is blittable, so the
            /// array is pinned and its address passed only for the duration of the call, and the
            /// native side must not keep that address after it returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConnectionType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// The IntPtr form marshals nothing for the buffer. The caller owns that memory and
            /// must keep it valid and in place until the call returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MethodProvider(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Teltanex(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamScope(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineScope(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// Takes two counts and returns a native IntPtr. The same parameter names reappear on
            /// PathQueue, which is passed a path together with arrays of those lengths.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr EmulatorContext(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinProvider(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PluginDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ResourceType(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// dashPattern is a blittable double[], so it is passed as a pointer to its first
            /// element, and a null array becomes a null pointer. dashPatternCount is the only
            /// length the native side receives, so it must not exceed dashPattern.Length.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageDictionary(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr OptionsSettings(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentCollection(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneSettings(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionAttribute(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuProvider(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreOptions(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextSerializer(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PathTable(Node.IconType color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolboxSettings(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeStack(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorManager(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryOptions(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneEventArgs(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapType(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubInfo(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// argbFill is a signed int. If it packs alpha in the top byte, as its name says, any
            /// alpha of 0x80 or more makes it negative: 0xFF000000 is -16777216. A caller building
            /// it from a uint needs an unchecked cast.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr EmulatorSet(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx,
                                                double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy,
                                                int argbFill);

            /// <summary>
            /// MemoryLoader and ToolboxEventArgs have identical signatures but are separate types
            /// bound from different names. The compiler therefore keeps messagePosition and
            /// keywordsCount from being mixed up.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr MemoryLoader(int x1, int y1, int x2, int y2);

            /// <summary>
            /// Both arrays are [In, Out], so whatever the native side writes into them is visible
            /// in the caller's arrays afterwards. The counts travel separately because only the
            /// array addresses cross the boundary.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathQueue(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr MenuItemInvoker(Node.IconType color);

            /// <summary>
            /// dest is marked [In] only here, while GroupStream below marks the same-named buffer
            /// [In, Out]. The two delegates differ only in that attribute.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormLayout(IntPtr surface, [In] byte[] dest);

            /// <summary>
            /// The caller must allocate dest at the size the native side writes. The native side
            /// receives only an address and cannot grow the array.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupStream(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FunctionProvider(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentList(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// palette is a second [In] array, pinned alongside imageData for the call. No length
            /// travels with it.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConfigManager(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandTable(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinStack(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ViewSerializer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            /// <summary>
            /// startColor and endColor are uint and extend is int, all passed by value. Any packing
            /// of channels into the colour values is up to the caller.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblySettings(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ToolboxEventArgs(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinType(IntPtr surface);
        }

        /// <summary>
        /// The Delegate constraint limits T to delegate types at compile time. Reading
        /// parentSession.Value here is what first runs the Lazy factory, so
        /// ControlHelper.OrderProcess runs inside the first field initializer during type
        /// initialization.
        /// </summary>
        private static T HideForm<T>(string name) where T : Delegate
        {
            return ControlHelper.CloseIcon<T>(parentSession.Value, name);
        }

        /// <summary>
        /// Returns the native result unchecked, so a zero result reaches the caller as IntPtr.Zero.
        /// </summary>
        internal static IntPtr RebuildVector(IntPtr surface)
        {
            return urlDisposed.Invoke(surface);
        }

        /// <summary>
        /// CheckPage, ViewOutline and IncreaseTextFile take identical parameter lists but call
        /// three different bindings: categoryPosition, addressLength and parentLog. Choosing the
        /// wrapper is the only thing that picks the native entry.
        /// </summary>
        internal static void CheckPage(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            categoryPosition.Invoke(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void ViewOutline(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            addressLength.Invoke(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Passes only the graphics handle; there is nothing else to marshal.
        /// </summary>
        internal static void NavigateOptions(IntPtr graphics)
        {
            versionDisposed.Invoke(graphics);
        }

        internal static void RemoveCommand(IntPtr graphics, double r, double g, double b, double a)
        {
            queryCount.Invoke(graphics, r, g, b, a);
        }

        /// <summary>
        /// Returns the int exactly as the native call yields it. There is no mapping or validation
        /// in between.
        /// </summary>
        internal static int CopySolution(IntPtr graphics, int id)
        {
            return windowAvailable.Invoke(graphics, id);
        }

        internal static void EditDevice(IntPtr graphics, int id)
        {
            wrapperCollection.Invoke(graphics, id);
        }

        /// <summary>
        /// blendMode is forwarded as a raw int with no range check on this side.
        /// </summary>
        internal static void CleanDockingPane(IntPtr graphics, int blendMode)
        {
            dataInstance.Invoke(graphics, blendMode);
        }

        internal static void IncreaseTextFile(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            parentLog.Invoke(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// The ref parameters flow straight through to managerHeader, so the caller's own variables
        /// receive the native writes. For example, locals set to 1, 0, 0, 1, 0, 0 beforehand come
        /// back holding whatever the native function stored.
        /// </summary>
        internal static void EnableBitmap(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            managerHeader.Invoke(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Same shape as EnableBitmap but bound to previousManager. The two are told apart only by
        /// which wrapper is called.
        /// </summary>
        internal static void ChangeIcon(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            previousManager.Invoke(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Argument order is graphics, pen, path. IncreaseToolbox below takes path before pen, so
        /// the two wrappers are not interchangeable even with the same handles.
        /// </summary>
        internal static void ProcessPartition(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            nextPropStore.Invoke(graphics, pen, path);
        }

        /// <summary>
        /// fillMode and fullCover are forwarded as 32-bit ints, unlike the byte-sized fillMode of
        /// IncreaseToolbox.
        /// </summary>
        internal static void PublishMenu(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            lastMessage.Invoke(graphics, brush, path, fillMode, fullCover);
        }

        /// <summary>
        /// The parameter is named brush here, while the delegate type TreeNodeTable names it
        /// pattern. The IntPtr is forwarded unchanged either way.
        /// </summary>
        internal static void UnregisterServer(IntPtr graphics, IntPtr brush, double alpha)
        {
            activeName.Invoke(graphics, brush, alpha);
        }

        /// <summary>
        /// fillMode and isTextPath are bytes end to end, so the narrowing happens at the caller,
        /// not here.
        /// </summary>
        internal static void IncreaseToolbox(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            managerCollection.Invoke(graphics, path, pen, fillMode, isTextPath);
        }

        /// <summary>
        /// Four ints by value. Compare ExitRegistry, whose four ints are by ref and can come back
        /// changed.
        /// </summary>
        internal static void CopyAssembly(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            idToken.Invoke(graphics, x1, y1, x2, y2);
        }

        internal static void HideCondition(IntPtr graphics, IntPtr softMask)
        {
            rootHandler.Invoke(graphics, softMask);
        }

        /// <summary>
        /// After the call, x1, y1, x2 and y2 hold whatever the native side wrote. Any value it does
        /// not write keeps what the caller passed in.
        /// </summary>
        internal static void ExitRegistry(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            previousUri.Invoke(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        /// <summary>
        /// Passes a second handle, surface, together with integer x and y, to uriID.
        /// </summary>
        internal static void AllocateOutline(IntPtr graphics, IntPtr surface, int x, int y)
        {
            uriID.Invoke(graphics, surface, x, y);
        }

        /// <summary>
        /// [In] on this managed method's parameter has no effect on the call from C#. The
        /// marshaling comes from the ConnectionType delegate, which carries the same attribute.
        /// </summary>
        internal static void FreeServer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            optionsID.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Reaches the same OrderProcess argument as FreeServer through the IntPtr delegate type,
        /// for callers that already hold unmanaged pixel memory.
        /// </summary>
        internal static void RegisterComponent(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            valuesCache.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// The byte[] member of the currentVariable/childMessage pair. The array is pinned only
        /// while this call runs.
        /// </summary>
        internal static void ChangeTeltanex(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            currentVariable.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// The IntPtr member of the same pair as ChangeTeltanex. The caller keeps ownership of
        /// imageData.
        /// </summary>
        internal static void ToggleDirectory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            childMessage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Same pattern again: byte[] here, IntPtr in GenerateTextFile, both bound with one shared
        /// OrderProcess argument.
        /// </summary>
        internal static void EditToolbar(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            categoryCache.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void GenerateTextFile(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            colorDisposed.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form paired with InsertPlugin.
        /// </summary>
        internal static void AddGroup(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            currentLog.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void InsertPlugin(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            containerPosition.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form paired with FormatOptions.
        /// </summary>
        internal static void BatchBuildMenu(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            rootData.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void FormatOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            handlerCollection.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// byte[] form paired with InsertDockingPane.
        /// </summary>
        internal static void FindAspect(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            previousFont.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void InsertDockingPane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            firstPath.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Both imageData and palette are pinned managed arrays for this call. bits is a uint
        /// forwarded unchanged.
        /// </summary>
        internal static void EditBuilder(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            lineLength.Invoke(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Only the pixel data is unmanaged here; the palette is still a managed array pinned for
        /// the call.
        /// </summary>
        internal static void IncreaseIcon(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            firstId.Invoke(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Same as EditBuilder but without a bits argument, bound through a different delegate type
        /// and name.
        /// </summary>
        internal static void GenerateAddin(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            outputInitialized.Invoke(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// The IntPtr pixel form of GenerateAddin, with a managed palette.
        /// </summary>
        internal static void ToggleReference(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            nextData.Invoke(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Coordinates are doubles while both colours are uint, and all are forwarded in the
        /// delegate's order.
        /// </summary>
        internal static void FindNetwork(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            childWrapper.Invoke(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        /// <summary>
        /// Passes a surface handle with an alpha, and no pixel buffer.
        /// </summary>
        internal static void OrderDomain(IntPtr graphics, IntPtr surface, double alpha)
        {
            firstTimer.Invoke(graphics, surface, alpha);
        }

        /// <summary>
        /// Returns the native IntPtr unchecked. color is passed by value as Node.IconType.
        /// </summary>
        internal static IntPtr CloneNetwork(Node.IconType color)
        {
            return outputList.Invoke(color);
        }

        /// <summary>
        /// Takes only a brush handle.
        /// </summary>
        internal static void InsertAssembly(IntPtr brush)
        {
            syncObjectCache.Invoke(brush);
        }

        /// <summary>
        /// The colour order here is a, r, g, b, unlike RemoveCommand's r, g, b, a.
        /// </summary>
        internal static void UncheckPage(IntPtr brush, double a, double r, double g, double b)
        {
            messageSet.Invoke(brush, a, r, g, b);
        }

        /// <summary>
        /// Forwards a brush and a pattern handle, in that order.
        /// </summary>
        internal static void UpdateCondition(IntPtr brush, IntPtr pattern)
        {
            rootOutput.Invoke(brush, pattern);
        }

        /// <summary>
        /// Returns the native IntPtr unchecked; the two counts pass through with no validation.
        /// </summary>
        internal static IntPtr HideDialog(int operatorCount, int operandCount)
        {
            return nodeCount.Invoke(operatorCount, operandCount);
        }

        internal static void PrintTreeNode(IntPtr path)
        {
            nameInstance.Invoke(path);
        }

        /// <summary>
        /// PublishGroup and PublishToolbar share the signature (path, x, y) but go to different
        /// bindings, generatorToken and childFilter.
        /// </summary>
        internal static void PublishGroup(IntPtr path, double x, double y)
        {
            generatorToken.Invoke(path, x, y);
        }

        internal static void PublishToolbar(IntPtr path, double x, double y)
        {
            childFilter.Invoke(path, x, y);
        }

        /// <summary>
        /// Six doubles taken as three x, y points, forwarded in order x1, y1, x2, y2, x3, y3.
        /// </summary>
        internal static void SortPartition(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            uriSet.Invoke(path, x1, y1, x2, y2, x3, y3);
        }

        internal static void Deploy(IntPtr path)
        {
            filterInstance.Invoke(path);
        }

        /// <summary>
        /// The arrays are [In, Out] in the delegate, so native writes to operators and operands are
        /// visible to the caller afterwards. The counts must not exceed the array lengths, because
        /// they are the only sizes the native side receives.
        /// </summary>
        internal static void Register(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount)
        {
            previousKeywords.Invoke(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// All fourteen arguments are forwarded positionally. Because most are doubles, reordering
        /// at the call site compiles but passes the wrong values.
        /// </summary>
        internal static IntPtr BatchBuildDrive(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return nodeList.Invoke(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        internal static void DisposeProcess(IntPtr pattern)
        {
            namesCount.Invoke(pattern);
        }

        /// <summary>
        /// color goes by value and width as a double, and the resulting IntPtr is returned
        /// unchecked.
        /// </summary>
        internal static IntPtr RemoveMenu(Node.IconType color, double width)
        {
            return nameMap.Invoke(color, width);
        }

        internal static void InsertAddin(IntPtr pen)
        {
            fontCollection.Invoke(pen);
        }

        /// <summary>
        /// Pen colour in a, r, g, b order, the same order as the brush form UncheckPage.
        /// </summary>
        internal static void RemoveDevice(IntPtr pen, double a, double r, double g, double b)
        {
            idCount.Invoke(pen, a, r, g, b);
        }

        /// <summary>
        /// dashPattern may be null, which marshals as a null pointer. dashPatternCount must still
        /// describe how many entries the native side may read.
        /// </summary>
        internal static void NavigateLine(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            wrapperHeader.Invoke(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        internal static void ConnectEmulator(IntPtr pen, IntPtr pattern)
        {
            reasonSet.Invoke(pen, pattern);
        }

        /// <summary>
        /// SaveLine and PublishSymbol take the same four ints and return IntPtr, but each uses its
        /// own binding.
        /// </summary>
        internal static IntPtr SaveLine(int x1, int y1, int x2, int y2)
        {
            return messagePosition.Invoke(x1, y1, x2, y2);
        }

        /// <summary>
        /// ResolveAssistant and ReduceGroup share the (surface, four ints) to IntPtr shape. They
        /// are told apart only by the bound name.
        /// </summary>
        internal static IntPtr ResolveAssistant(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return idLength.Invoke(surface, x1, y1, x2, y2);
        }

        internal static IntPtr PublishSymbol(int x1, int y1, int x2, int y2)
        {
            return keywordsCount.Invoke(x1, y1, x2, y2);
        }

        internal static IntPtr ReduceGroup(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return variableDisposed.Invoke(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Takes only the surface handle.
        /// </summary>
        internal static void QuoteOutline(IntPtr surface)
        {
            uriCache.Invoke(surface);
        }

        /// <summary>
        /// Forwards four ints by value and returns nothing.
        /// </summary>
        internal static void EditClient(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            keywordsCache.Invoke(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// dest is [In, Out], so the caller's array receives whatever the native side writes. It
        /// must be allocated to the needed size before the call.
        /// </summary>
        internal static void RegisterNetwork(IntPtr surface, [In, Out] byte[] dest)
        {
            uriEnabled.Invoke(surface, dest);
        }

        /// <summary>
        /// Passes dest as an [In] array, pinned for the duration of the call, to the previousLock
        /// binding.
        /// </summary>
        internal static void SelectNode(IntPtr surface, [In] byte[] dest)
        {
            previousLock.Invoke(surface, dest);
        }
    }
}
