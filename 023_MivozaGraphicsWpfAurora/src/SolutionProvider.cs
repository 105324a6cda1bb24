/*
 * Binds a set of native drawing entry points to managed delegates and exposes each one as an
 * internal static method that forwards its arguments unchanged. The first time the type is
 * touched, its static initializer gets a library handle once through userDataCache. It then goes
 * field by field in declaration order, turning the string from PageService.ListVector into a typed
 * delegate via PrintImage. Each later call goes straight from a wrapper to its stored delegate,
 * with no per-call lookup and no argument checks on the managed side. The nested ServerProvider
 * types fix each entry point's parameter list and cdecl calling convention. The opaque handles
 * (graphics, surface, path, pen, brush, pattern) are returned by some wrappers and passed into
 * others.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Has no instance state because every member is static, so the first access to any wrapper
    /// runs the whole static initializer and binds all entry points at once. If a single binding
    /// throws, the runtime marks the type as failed. From then on, every call to any wrapper throws
    /// TypeInitializationException, not only the call whose entry point failed.
    /// </summary>
    internal class SolutionProvider
    {
        private const string messageInitialized = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// This field must stay declared above every delegate field. Static field initializers run
        /// in textual order, and each PrintImage call reads userDataCache.Value. If this line moved
        /// lower, the field would still be null when the first delegate is bound, and the type
        /// initializer would fail. With its default mode, Lazy&lt;T&gt; runs the factory at most
        /// once even under concurrent access, so every delegate is bound against the same handle.
        /// An exception from the factory is cached and rethrown as well.
        /// </summary>
        private static readonly System.Lazy<IntPtr> userDataCache = new System.Lazy<IntPtr>(() => PackageQueue.ListVector<SolutionProvider>(PageService.ListVector(3882)));

        /// <summary>
        /// Each field below is bound eagerly, one PrintImage call apiece, so the cost of binding
        /// and any failure happen before the first wrapper runs. The integer given to
        /// PageService.ListVector is the only thing that picks a field's binding. Nothing in this
        /// file compares the delegate type with the native signature, so a mismatch shows up only
        /// when the wrapper is called.
        /// </summary>
        private static ServerProvider.TextFileType currentData =
            PrintImage<ServerProvider.TextFileType>(PageService.ListVector(1589));

        private static ServerProvider.ClientQueue timerEnabled =
            PrintImage<ServerProvider.ClientQueue>(PageService.ListVector(1622));

        private static ServerProvider.ReferenceEditor captionDisposed =
            PrintImage<ServerProvider.ReferenceEditor>(PageService.ListVector(1679));

        private static ServerProvider.VectorTree outputToken =
            PrintImage<ServerProvider.VectorTree>(PageService.ListVector(1738));

        private static ServerProvider.CommandConverter filterDisposed =
            PrintImage<ServerProvider.CommandConverter>(PageService.ListVector(1773));

        private static ServerProvider.ComponentHelper nodeToken =
            PrintImage<ServerProvider.ComponentHelper>(PageService.ListVector(1804));

        private static ServerProvider.PackageSite valuesInitialized =
            PrintImage<ServerProvider.PackageSite>(PageService.ListVector(1859));

        private static ServerProvider.PluginService valuesMap =
            PrintImage<ServerProvider.PluginService>(PageService.ListVector(1920));

        private static ServerProvider.TreeNodeLayout previousNode =
            PrintImage<ServerProvider.TreeNodeLayout>(PageService.ListVector(1965));

        private static ServerProvider.ConfigScope colorCollection =
            PrintImage<ServerProvider.ConfigScope>(PageService.ListVector(2004));

        private static ServerProvider.SelectionCollection syncObjectLength =
            PrintImage<ServerProvider.SelectionCollection>(PageService.ListVector(2061));

        private static ServerProvider.PaneSite idCollection =
            PrintImage<ServerProvider.PaneSite>(PageService.ListVector(2100));

        private static ServerProvider.DomainSite idEnabled =
            PrintImage<ServerProvider.DomainSite>(PageService.ListVector(2141));

        private static ServerProvider.DeviceSettings uriCache =
            PrintImage<ServerProvider.DeviceSettings>(PageService.ListVector(2178));

        private static ServerProvider.TextFileContext nameMap =
            PrintImage<ServerProvider.TextFileContext>(PageService.ListVector(2237));

        private static ServerProvider.DomainManager category =
            PrintImage<ServerProvider.DomainManager>(PageService.ListVector(2280));

        private static ServerProvider.ActivatorCollection messageLength =
            PrintImage<ServerProvider.ActivatorCollection>(PageService.ListVector(2333));

        private static ServerProvider.DomainEditor addressHeader =
            PrintImage<ServerProvider.DomainEditor>(PageService.ListVector(2376));

        private static ServerProvider.Control currentAddress =
            PrintImage<ServerProvider.Control>(PageService.ListVector(2423));

        /// <summary>
        /// valuesPosition and reasonPosition are both bound from PageService.ListVector(2466) and
        /// differ only in how imageData is declared. PaneDictionary takes a managed byte[] marked
        /// [In], which the marshaler hands to native code for the length of the call. LineService
        /// takes an IntPtr whose memory the caller keeps valid itself. The same array/pointer
        /// pairing repeats for keys 2511, 2556, 2603, 2666, 2725, 2772 and 2849.
        /// </summary>
        private static ServerProvider.PaneDictionary valuesPosition =
            PrintImage<ServerProvider.PaneDictionary>(PageService.ListVector(2466));

        private static ServerProvider.LineService reasonPosition =
            PrintImage<ServerProvider.LineService>(PageService.ListVector(2466));

        private static ServerProvider.TeltanexSettings addressCount =
            PrintImage<ServerProvider.TeltanexSettings>(PageService.ListVector(2511));

        private static ServerProvider.MenuItemSerializer childFont =
            PrintImage<ServerProvider.MenuItemSerializer>(PageService.ListVector(2511));

        private static ServerProvider.ServerSite propStoreDisposed =
            PrintImage<ServerProvider.ServerSite>(PageService.ListVector(2556));

        private static ServerProvider.DomainInvoker pathPosition =
            PrintImage<ServerProvider.DomainInvoker>(PageService.ListVector(2556));

        private static ServerProvider.PackageType nextNode =
            PrintImage<ServerProvider.PackageType>(PageService.ListVector(2603));

        private static ServerProvider.VectorContext lockInstance =
            PrintImage<ServerProvider.VectorContext>(PageService.ListVector(2603));

        private static ServerProvider.ProcessTree rootLog =
            PrintImage<ServerProvider.ProcessTree>(PageService.ListVector(2666));

        private static ServerProvider.AspectFactory currentWrapper =
            PrintImage<ServerProvider.AspectFactory>(PageService.ListVector(2666));

        private static ServerProvider.ConditionEventArgs lastVariable =
            PrintImage<ServerProvider.ConditionEventArgs>(PageService.ListVector(2725));

        private static ServerProvider.TemplateStream filterMap =
            PrintImage<ServerProvider.TemplateStream>(PageService.ListVector(2725));

        /// <summary>
        /// This pair and the 2849 pair add a palette array to the image arguments. The 2772 pair
        /// also carries a uint bits argument and the 2849 pair does not, so they are bound from
        /// different keys and their delegate types are not interchangeable.
        /// </summary>
        private static ServerProvider.EditorAttribute captionHeader =
            PrintImage<ServerProvider.EditorAttribute>(PageService.ListVector(2772));

        private static ServerProvider.ClientDesigner logEnabled =
            PrintImage<ServerProvider.ClientDesigner>(PageService.ListVector(2772));

        private static ServerProvider.DirectoryEditor previousPropStore =
            PrintImage<ServerProvider.DirectoryEditor>(PageService.ListVector(2849));

        private static ServerProvider.ActivityTable rootCategory =
            PrintImage<ServerProvider.ActivityTable>(PageService.ListVector(2849));

        private static ServerProvider.BitmapTable previousContainer =
            PrintImage<ServerProvider.BitmapTable>(PageService.ListVector(2922));

        private static ServerProvider.TextFileLoader childVersion =
            PrintImage<ServerProvider.TextFileLoader>(PageService.ListVector(2979));

        private static ServerProvider.OutlineInvoker wrapper =
            PrintImage<ServerProvider.OutlineInvoker>(PageService.ListVector(3024));

        private static ServerProvider.EditorManager previousOutput =
            PrintImage<ServerProvider.EditorManager>(PageService.ListVector(3051));

        private static ServerProvider.EditorInvoker lockDisposed =
            PrintImage<ServerProvider.EditorInvoker>(PageService.ListVector(3080));

        private static ServerProvider.DockingPaneDesigner idPosition =
            PrintImage<ServerProvider.DockingPaneDesigner>(PageService.ListVector(3111));

        private static ServerProvider.ActionSettings currentFont =
            PrintImage<ServerProvider.ActionSettings>(PageService.ListVector(3146));

        private static ServerProvider.QueueInfo node =
            PrintImage<ServerProvider.QueueInfo>(PageService.ListVector(3171));

        private static ServerProvider.ServerLoader lastData =
            PrintImage<ServerProvider.ServerLoader>(PageService.ListVector(3198));

        private static ServerProvider.ControlTable nextOptions =
            PrintImage<ServerProvider.ControlTable>(PageService.ListVector(3223));

        private static ServerProvider.ActivityLayout currentReason =
            PrintImage<ServerProvider.ActivityLayout>(PageService.ListVector(3248));

        private static ServerProvider.ReferenceDictionary generatorID =
            PrintImage<ServerProvider.ReferenceDictionary>(PageService.ListVector(3275));

        private static ServerProvider.DialogInfo filterLength =
            PrintImage<ServerProvider.DialogInfo>(PageService.ListVector(3312));

        private static ServerProvider.ConditionOptions outputCache =
            PrintImage<ServerProvider.ConditionOptions>(PageService.ListVector(3339));

        private static ServerProvider.NodeStack nodeSet =
            PrintImage<ServerProvider.NodeStack>(PageService.ListVector(3370));

        private static ServerProvider.TeltanexAttribute currentManager =
            PrintImage<ServerProvider.TeltanexAttribute>(PageService.ListVector(3403));

        private static ServerProvider.ContextManager parentKeywords =
            PrintImage<ServerProvider.ContextManager>(PageService.ListVector(3426));

        private static ServerProvider.MethodStream handler =
            PrintImage<ServerProvider.MethodStream>(PageService.ListVector(3451));

        private static ServerProvider.ActionFactory parentLine =
            PrintImage<ServerProvider.ActionFactory>(PageService.ListVector(3478));

        private static ServerProvider.ClientCollection cancelDisposed =
            PrintImage<ServerProvider.ClientCollection>(PageService.ListVector(3515));

        private static ServerProvider.MenuCollection parentUri =
            PrintImage<ServerProvider.MenuCollection>(PageService.ListVector(3546));

        private static ServerProvider.SelectionResolver pathInstance =
            PrintImage<ServerProvider.SelectionResolver>(PageService.ListVector(3585));

        private static ServerProvider.VectorOptions valuesHandle =
            PrintImage<ServerProvider.VectorOptions>(PageService.ListVector(3646));

        private static ServerProvider.AssemblyService lockAvailable =
            PrintImage<ServerProvider.AssemblyService>(PageService.ListVector(3685));

        private static ServerProvider.DeviceSite valuesEnabled =
            PrintImage<ServerProvider.DeviceSite>(PageService.ListVector(3738));

        private static ServerProvider.ControlConverter managerLength =
            PrintImage<ServerProvider.ControlConverter>(PageService.ListVector(3771));

        private static ServerProvider.BuilderInfo optionsAvailable =
            PrintImage<ServerProvider.BuilderInfo>(PageService.ListVector(3808));

        private static ServerProvider.SelectionList variableMap =
            PrintImage<ServerProvider.SelectionList>(PageService.ListVector(3845));

        /// <summary>
        /// Reading userDataCache.Value here is what forces the handle to be created: the first
        /// field initializer triggers the factory and the later ones reuse the cached IntPtr. The
        /// System.Delegate constraint only limits TDelegate to delegate types. The compiler does
        /// not check that the chosen type matches anything on the native side.
        /// </summary>
        private static TDelegate PrintImage<TDelegate>(string name) where TDelegate : System.Delegate
        {
            return PackageQueue.AddOutline<TDelegate>(userDataCache.Value, name);
        }

        /// <summary>
        /// Passes the surface handle through and returns the native result as-is. An IntPtr.Zero
        /// result is not checked here and reaches the caller unchanged.
        /// </summary>
        internal static IntPtr CleanXmlFile(IntPtr surface)
        {
            return currentData(surface);
        }

        /// <summary>
        /// The six doubles are the linear terms m11, m12, m21, m22 and the translation tx, ty of a
        /// 2D affine matrix. Passing 1, 0, 0, 1, 0, 0 is the identity. ChangeDomain, FormatProcess
        /// and UpdateProcess share this exact shape but are bound from keys 1622, 1679 and 1965, so
        /// they reach separate entry points and cannot be swapped for one another.
        /// </summary>
        internal static void ChangeDomain(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            timerEnabled(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void FormatProcess(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            captionDisposed(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Takes only the graphics handle, so whatever the entry point does acts on state already
        /// held behind that handle.
        /// </summary>
        internal static void BatchBuildBookmark(IntPtr graphics)
        {
            outputToken(graphics);
        }

        /// <summary>
        /// Channel order here is r, g, b, a, whereas EnableLine and CleanReference take a, r, g, b.
        /// Arguments are forwarded by position, so reordering them to match those methods would
        /// feed alpha into red.
        /// </summary>
        internal static void DeployActivity(IntPtr graphics, double r, double g, double b, double a)
        {
            filterDisposed(graphics, r, g, b, a);
        }

        /// <summary>
        /// The only wrapper returning an int. The value is the native result for this id, returned
        /// without interpretation. ListTreeNode below takes the same graphics and id pair but
        /// returns nothing and is bound from a different key.
        /// </summary>
        internal static int UncheckBuilder(IntPtr graphics, int id)
        {
            return nodeToken(graphics, id);
        }

        internal static void ListTreeNode(IntPtr graphics, int id)
        {
            valuesInitialized(graphics, id);
        }

        /// <summary>
        /// blendMode is forwarded as a plain Int32, and no range check or enum conversion happens
        /// here. Which values are meaningful is decided entirely by the native side.
        /// </summary>
        internal static void GenerateAspect(IntPtr graphics, int blendMode)
        {
            valuesMap(graphics, blendMode);
        }

        internal static void UpdateProcess(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            previousNode(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// The six ref parameters are marshaled as pointers to the caller's doubles, so after the
        /// call they hold whatever the native side wrote. Because ref, unlike out, also carries the
        /// starting values in, callers must pass assignable, initialized variables. Native code can
        /// read those values before overwriting them.
        /// </summary>
        internal static void ListPath(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            colorCollection(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Same by-reference matrix shape as ListPath but bound from key 2061 instead of 2004, so
        /// the two reach different entry points.
        /// </summary>
        internal static void RegisterReference(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            syncObjectLength(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void NavigateWindow(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            idCollection(graphics, pen, path);
        }

        /// <summary>
        /// fillMode and fullCover are forwarded here as Int32. CheckCommand instead declares
        /// fillMode as a byte, so a caller passing an int there needs an explicit cast. In an
        /// unchecked context, (byte)257 becomes 1.
        /// </summary>
        internal static void DeployMenu(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            idEnabled(graphics, brush, path, fillMode, fullCover);
        }

        internal static void UnregisterOutline(IntPtr graphics, IntPtr pattern, double alpha)
        {
            uriCache(graphics, pattern, alpha);
        }

        /// <summary>
        /// Both byte arguments are passed as one-byte values exactly as the TextFileContext
        /// delegate declares them. The order here is path then pen, the reverse of NavigateWindow's
        /// pen then path.
        /// </summary>
        internal static void CheckCommand(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            nameMap(graphics, path, pen, fillMode, isTextPath);
        }

        /// <summary>
        /// Four integer coordinates are forwarded by value in x1, y1, x2, y2 order.
        /// BatchBuildProcess below uses the same four names but by reference, so that the native
        /// side can write them back.
        /// </summary>
        internal static void CopyFile(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            category(graphics, x1, y1, x2, y2);
        }

        internal static void ClearGroup(IntPtr graphics, IntPtr softMask)
        {
            messageLength(graphics, softMask);
        }

        /// <summary>
        /// Integer counterpart of ListPath: each ref int is passed as a pointer to the caller's
        /// variable, so x1, y1, x2 and y2 may be changed by the call and must be initialized
        /// beforehand.
        /// </summary>
        internal static void BatchBuildProcess(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            addressHeader(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        /// <summary>
        /// Integer x and y are forwarded with the surface and graphics handles. No coordinate
        /// conversion or clamping happens on the managed side.
        /// </summary>
        internal static void PrintPane(IntPtr graphics, IntPtr surface, int x, int y)
        {
            currentAddress(graphics, surface, x, y);
        }

        /// <summary>
        /// No length check happens here, so imageData must cover every row the native call reads.
        /// With stride 400 and height 50, that is at least 20000 bytes. width and height are
        /// unsigned while stride is a signed int, and all three are forwarded exactly as given.
        /// </summary>
        internal static void CleanNetwork(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            valuesPosition(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer variant of the 2466 binding. Nothing pins or copies memory for this call, so the
        /// buffer behind imageData must stay valid and must not move until the native call returns.
        /// A pinned array, a GCHandle target or unmanaged memory all satisfy this.
        /// </summary>
        internal static void ResolvePlugin(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            reasonPosition(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array variant bound from 2511, with the same row-coverage precondition as CleanNetwork.
        /// SplitOptions below is its pointer counterpart.
        /// </summary>
        internal static void SortFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            addressCount(graphics, imageData, width, height, stride, alpha);
        }

        internal static void SplitOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            childFont(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array and pointer wrappers from here down to UnregisterResource follow the same split:
        /// ShowOptions, JoinFunction, ToggleServer and LoadControl take byte[]. ResolveStub,
        /// CopyDockingPane, IncreaseNetwork and UnregisterResource take IntPtr.
        /// </summary>
        internal static void ShowOptions(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            propStoreDisposed(graphics, imageData, width, height, stride, alpha);
        }

        internal static void ResolveStub(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            pathPosition(graphics, imageData, width, height, stride, alpha);
        }

        internal static void JoinFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            nextNode(graphics, imageData, width, height, stride, alpha);
        }

        internal static void CopyDockingPane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            lockInstance(graphics, imageData, width, height, stride, alpha);
        }

        internal static void ToggleServer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            rootLog(graphics, imageData, width, height, stride, alpha);
        }

        internal static void IncreaseNetwork(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            currentWrapper(graphics, imageData, width, height, stride, alpha);
        }

        internal static void LoadControl(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            lastVariable(graphics, imageData, width, height, stride, alpha);
        }

        internal static void UnregisterResource(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            filterMap(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// palette travels as a second [In] array with no count of its own. bits is the only extra
        /// size-like argument, and nothing on the managed side relates it to palette.Length. The
        /// caller has to keep palette long enough for what the native side reads.
        /// </summary>
        internal static void UnregisterControl(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            captionHeader(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Pointer counterpart of UnregisterControl: imageData must stay valid and fixed in memory
        /// for the call, while palette is still a managed array handed over by the marshaler.
        /// </summary>
        internal static void HideForm(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            logEnabled(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Same as UnregisterControl except that no bits argument is passed. This pair is bound
        /// from key 2849 rather than 2772.
        /// </summary>
        internal static void CloseRegistry(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            previousPropStore(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void CheckMethod(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            rootCategory(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Start and end colors travel as packed uint values, not as separate double channels as in
        /// DeployActivity. Their channel packing therefore has to match what the native side
        /// expects. extend is forwarded as a plain int.
        /// </summary>
        internal static void SelectClient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            previousContainer(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        internal static void AddAddin(IntPtr graphics, IntPtr surface, double alpha)
        {
            childVersion(graphics, surface, alpha);
        }

        /// <summary>
        /// ReduceDatabase and AddPackage are the only wrappers taking
        /// ActivatorConverter.RegistryManager. AddPackage adds a width and is bound from key 3403
        /// instead of 3024, and both return the native pointer unchanged.
        /// </summary>
        internal static IntPtr ReduceDatabase(ActivatorConverter.RegistryManager color)
        {
            return wrapper(color);
        }

        internal static void AddContext(IntPtr brush)
        {
            previousOutput(brush);
        }

        /// <summary>
        /// Channel order is a, r, g, b, matching CleanReference for pens but not DeployActivity for
        /// graphics.
        /// </summary>
        internal static void EnableLine(IntPtr brush, double a, double r, double g, double b)
        {
            lockDisposed(brush, a, r, g, b);
        }

        internal static void ExtractComponent(IntPtr brush, IntPtr pattern)
        {
            idPosition(brush, pattern);
        }

        /// <summary>
        /// Only the two counts go to native code and a pointer comes back. No arrays are involved
        /// in this call, unlike ShowMethod, which also takes operator and operand counts.
        /// </summary>
        internal static IntPtr BatchBuildConfig(int operatorCount, int operandCount)
        {
            return currentFont(operatorCount, operandCount);
        }

        internal static void FreeAssistant(IntPtr path)
        {
            node(path);
        }

        /// <summary>
        /// RegisterAction and FreeTextFile share the path, x, y shape but are bound from keys 3198
        /// and 3223, so they reach different entry points.
        /// </summary>
        internal static void RegisterAction(IntPtr path, double x, double y)
        {
            lastData(path, x, y);
        }

        internal static void FreeTextFile(IntPtr path, double x, double y)
        {
            nextOptions(path, x, y);
        }

        /// <summary>
        /// Forwards three coordinate pairs, (x1, y1), (x2, y2) and (x3, y3), in that order, after
        /// the path handle.
        /// </summary>
        internal static void EnableOptions(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            currentReason(path, x1, y1, x2, y2, x3, y3);
        }

        internal static void AttachFile(IntPtr path)
        {
            generatorID(path);
        }

        /// <summary>
        /// The counts travel separately from the arrays and are not compared with their lengths
        /// here, so the caller keeps each count within its array. For 3 operators and 6 operands,
        /// operators.Length must be at least 3 and operands.Length at least 6. [In, Out] makes
        /// values the native side writes into either array visible to the caller afterwards.
        /// </summary>
        internal static void ShowMethod(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount)
        {
            filterLength(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// Forwards fourteen arguments by position: the pattern bitmap, the two step values, four
        /// bbox values in Llx, Lly, Urx, Ury order, the six matrix terms, and argbFill. A box from
        /// (0, 0) to (10, 10) is therefore passed as 0, 0, 10, 10, and a slip in this order shifts
        /// every later argument.
        /// </summary>
        internal static IntPtr QuoteDatabase(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return outputCache(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        internal static void CloneDatabase(IntPtr pattern)
        {
            nodeSet(pattern);
        }

        internal static IntPtr AddPackage(ActivatorConverter.RegistryManager color, double width)
        {
            return currentManager(color, width);
        }

        internal static void BatchBuildMenu(IntPtr pen)
        {
            parentKeywords(pen);
        }

        internal static void CleanReference(IntPtr pen, double a, double r, double g, double b)
        {
            handler(pen, a, r, g, b);
        }

        /// <summary>
        /// dashPatternCount travels separately from dashPattern and is not checked against its
        /// length. An array {3, 2} goes with a count of 2. The array has no [In] or [Out]
        /// attribute, so default in-direction marshaling applies. Colors come first in a, r, g, b
        /// order, followed by width and dashOffset.
        /// </summary>
        internal static void DetachDrive(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            parentLine(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        internal static void OpenPane(IntPtr pen, IntPtr pattern)
        {
            cancelDisposed(pen, pattern);
        }

        /// <summary>
        /// FormatNode and EnableResource have the same four-int signature but are bound from keys
        /// 3546 and 3646. DisableLine and UnregisterEditor form the same kind of pair on a surface,
        /// with keys 3585 and 3685.
        /// </summary>
        internal static IntPtr FormatNode(int x1, int y1, int x2, int y2)
        {
            return parentUri(x1, y1, x2, y2);
        }

        internal static IntPtr DisableLine(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return pathInstance(surface, x1, y1, x2, y2);
        }

        internal static IntPtr EnableResource(int x1, int y1, int x2, int y2)
        {
            return valuesHandle(x1, y1, x2, y2);
        }

        internal static IntPtr UnregisterEditor(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return lockAvailable(surface, x1, y1, x2, y2);
        }

        internal static void EnableServer(IntPtr surface)
        {
            valuesEnabled(surface);
        }

        /// <summary>
        /// Takes a surface and an integer rectangle and returns nothing. The four values are
        /// forwarded in x1, y1, x2, y2 order with no ordering or bounds check.
        /// </summary>
        internal static void ShowPlugin(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            managerLength(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// dest must already be sized for everything the native side writes, since only the array
        /// is passed and no length goes with it. Thanks to [In, Out], its contents after the call
        /// reflect what native code wrote.
        /// </summary>
        internal static void AllocateDrive(IntPtr surface, [In, Out] byte[] dest)
        {
            optionsAvailable(surface, dest);
        }

        /// <summary>
        /// dest is marked [In] only, so the declared direction is from the array to the native
        /// side. As in AllocateDrive, no length accompanies the array.
        /// </summary>
        internal static void SaveAddin(IntPtr surface, [In] byte[] dest)
        {
            variableMap(surface, dest);
        }

        /// <summary>
        /// Declares one delegate type per bound entry point, each with UnmanagedFunctionPointer and
        /// CallingConvention.Cdecl, meaning the caller cleans up the stack. Changing the
        /// convention, or a parameter's type or order, compiles fine but breaks the call at run
        /// time. PaneDictionary, ServerSite, TeltanexSettings, ConditionEventArgs, PackageType and
        /// ProcessTree have identical parameter lists. Delegate types are still not interchangeable
        /// in C#, so each field must be given its exact type.
        /// </summary>
        private class ServerProvider
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileLoader(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PluginService(IntPtr graphics, Int32 blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceSite(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateStream(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MethodStream(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientQueue(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The only delegate that takes a single surface handle and returns a pointer.
            /// CleanXmlFile hands that pointer back without inspection.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TextFileType(IntPtr surface);

            /// <summary>
            /// Each ref double is marshaled as a pointer to the caller's variable, which is what
            /// lets ListPath and RegisterReference return six values at once.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionCollection(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ActionSettings(Int32 operatorCount, Int32 operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerSite(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr VectorOptions(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SelectionResolver(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneSite(IntPtr graphics, IntPtr pen, IntPtr path);

            /// <summary>
            /// [In, Out] on dest is what makes the native writes visible through the managed array
            /// after the call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderInfo(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientCollection(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainInvoker(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapTable(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr OutlineInvoker(ActivatorConverter.RegistryManager color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TeltanexAttribute(ActivatorConverter.RegistryManager color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorManager(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorInvoker(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneDesigner(IntPtr brush, IntPtr pattern);

            /// <summary>
            /// The twelve parameters are forwarded by position, so their order here must match the
            /// native entry exactly. dashPattern is a plain double[] with its count as a separate
            /// Int32.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionFactory(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceEditor(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceSettings(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NodeStack(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityTable(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivatorCollection(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityLayout(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueInfo(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainEditor(IntPtr graphics, ref Int32 x1, ref Int32 y1, ref Int32 x2, ref Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItemSerializer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainManager(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerLoader(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceDictionary(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlTable(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorTree(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainSite(IntPtr graphics, IntPtr brush, IntPtr path, Int32 fillMode, Int32 fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Control(IntPtr graphics, IntPtr surface, Int32 x, Int32 y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandConverter(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageSite(IntPtr graphics, Int32 id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConfigScope(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// fillMode and isTextPath are declared as byte, so each is passed as a single byte
            /// rather than widened to Int32 as in DomainSite.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileContext(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogInfo(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeLayout(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlConverter(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextManager(IntPtr pen);

            /// <summary>
            /// The widest signature in this class, with fourteen parameters and an IntPtr result.
            /// QuoteDatabase mirrors it one-to-one.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ConditionOptions(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, Int32 argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SelectionList(IntPtr surface, [In] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EditorAttribute(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            /// <summary>
            /// Returns int rather than void, which is why UncheckBuilder is the only wrapper
            /// passing back a native integer result.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int ComponentHelper(IntPtr graphics, Int32 id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProcessTree(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DirectoryEditor(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr MenuCollection(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr AssemblyService(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);
        }
    }
}
