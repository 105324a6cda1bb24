/*
 * Binds a set of native cdecl functions to managed delegates and exposes each one through an
 * internal static wrapper method. The first use of the type runs the static initializers in
 * declaration order. Each delegate field calls HideXmlFile, which asks Project.CopyEmulator for a
 * delegate of the requested type, using the handle held by the Lazy field and a name from
 * QueueStream.RebuildEmulator. The wrappers add no logic: each forwards its arguments positionally
 * to one delegate and returns that delegate's result, so every rule about the handles it passes
 * lies on the native side. The only shared state is the lazily computed handle and the delegate
 * fields, which stay fixed once the type is initialized.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// All members are static. Every delegate field is a static readonly initializer, so touching
    /// any member resolves all of them at once. If any resolution throws, the runtime raises
    /// TypeInitializationException, and every later access to the type fails the same way.
    /// </summary>
    internal class ComponentStack
    {
        const string previousMessage = "Mivoza.Graphics.Aurora";
        
        /// <summary>
        /// Computed once, on the first read of Value, by Project.RebuildEmulator for this type and
        /// a name from QueueStream.RebuildEmulator. Lazy's default thread-safety mode runs the
        /// factory only once even when several threads read it first together, and it caches an
        /// exception from the factory. This field must stay above every delegate field. Static
        /// initializers run in textual order and HideXmlFile reads this field while they run, so
        /// declaring it lower would leave it null at that point.
        /// </summary>
        static readonly Lazy<IntPtr> wrapperInitialized = new Lazy<IntPtr>(() => Project.RebuildEmulator<ComponentStack>(QueueStream.RebuildEmulator(3882)));



        /// <summary>
        /// Every delegate type here carries UnmanagedFunctionPointer with Cdecl, so the caller
        /// cleans the stack after each call. The attribute must match how the native function was
        /// built, or argument passing goes wrong on 32-bit x86.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr ClientLoader(IntPtr surface);
        /// <summary>
        /// Takes one IntPtr and returns an IntPtr; RegisterPage is its only caller.
        /// </summary>
        static readonly ClientLoader fontCollection = HideXmlFile<ClientLoader>(QueueStream.RebuildEmulator(1589));

        /// <summary>
        /// Takes a handle and six doubles in the order m11, m12, m21, m22, tx, ty. ListCondition
        /// reaches it through handlerDisposed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ControlStack(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        static readonly ControlStack handlerDisposed = HideXmlFile<ControlStack>(QueueStream.RebuildEmulator(1622));

        /// <summary>
        /// Same signature as ControlStack but resolved under a different name, so it binds a
        /// separate native function; AttachCondition is its caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MemoryService(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        static readonly MemoryService windowCollection = HideXmlFile<MemoryService>(QueueStream.RebuildEmulator(1679));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AddinEventArgs(IntPtr graphics);
        /// <summary>
        /// Takes only the handle; reached through CleanQueue.
        /// </summary>
        static readonly AddinEventArgs uriLength = HideXmlFile<AddinEventArgs>(QueueStream.RebuildEmulator(1738));

        /// <summary>
        /// The native order here is r, g, b, a, while the delegates behind FindStore and
        /// AttachAddin take a first. Callers must order their four doubles for the specific wrapper
        /// they use.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void XmlFileInvoker(IntPtr graphics, double r, double g, double b, double a);
        static readonly XmlFileInvoker captionEnabled = HideXmlFile<XmlFileInvoker>(QueueStream.RebuildEmulator(1773));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int ViewInfo(IntPtr graphics, int id);
        /// <summary>
        /// The only delegate that takes a handle and an int and returns an int; UpdateStream passes
        /// the result back unchanged.
        /// </summary>
        static readonly ViewInfo dataInitialized = HideXmlFile<ViewInfo>(QueueStream.RebuildEmulator(1804));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void WindowService(IntPtr graphics, int id);
        /// <summary>
        /// Takes a handle and one int. It differs from ViewInfo above only in returning nothing and
        /// in the name it is resolved under.
        /// </summary>
        static readonly WindowService namesMap = HideXmlFile<WindowService>(QueueStream.RebuildEmulator(1859));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PackageFactory(IntPtr graphics, int blendMode);
        static readonly PackageFactory uriInstance = HideXmlFile<PackageFactory>(QueueStream.RebuildEmulator(1920));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void TreeNodeProvider(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        /// <summary>
        /// A third delegate with the m11…ty signature of ControlStack and MemoryService, bound
        /// under its own name and reached through JoinDevice.
        /// </summary>
        static readonly TreeNodeProvider activeSession = HideXmlFile<TreeNodeProvider>(QueueStream.RebuildEmulator(1965));

        /// <summary>
        /// All six doubles are ref, so the marshaler passes pointers and the native function can
        /// write each one back. ResolveVector's caller sees those writes in its own variables after
        /// return.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ComponentTable(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
        static readonly ComponentTable activeName = HideXmlFile<ComponentTable>(QueueStream.RebuildEmulator(2004));

        /// <summary>
        /// Same ref layout as ComponentTable but bound under a separate name; GenerateNode is its
        /// caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ViewContext(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
        static readonly ViewContext generatorCollection = HideXmlFile<ViewContext>(QueueStream.RebuildEmulator(2061));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DatabaseProvider(IntPtr graphics, IntPtr pen, IntPtr path);
        /// <summary>
        /// Takes three IntPtrs named graphics, pen and path, in that order; DisableConfig forwards
        /// them positionally.
        /// </summary>
        static readonly DatabaseProvider nextSyncObject = HideXmlFile<DatabaseProvider>(QueueStream.RebuildEmulator(2100));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ConfigFactory(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
        /// <summary>
        /// Takes two int flags named fillMode and fullCover after the handles. The int type here
        /// contrasts with PackageStack, where the corresponding flags are bytes.
        /// </summary>
        static readonly ConfigFactory lastReason = HideXmlFile<ConfigFactory>(QueueStream.RebuildEmulator(2141));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void OptionsContext(IntPtr graphics, IntPtr pattern, double alpha);
        static readonly OptionsContext dataPosition = HideXmlFile<OptionsContext>(QueueStream.RebuildEmulator(2178));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PackageStack(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
        /// <summary>
        /// Both flags are declared as byte, so callers pass single-byte values; AddTeltanex takes
        /// bytes to match. The pointer order is also different: path comes before pen, unlike
        /// DatabaseProvider.
        /// </summary>
        static readonly PackageStack timerDisposed = HideXmlFile<PackageStack>(QueueStream.RebuildEmulator(2237));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DatabaseManager(IntPtr graphics, int x1, int y1, int x2, int y2);
        /// <summary>
        /// Four int coordinates after the handle, passed by value; NavigateActivator is its caller.
        /// </summary>
        static readonly DatabaseManager activeNode = HideXmlFile<DatabaseManager>(QueueStream.RebuildEmulator(2280));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ResourceEditor(IntPtr graphics, IntPtr softMask);
        static readonly ResourceEditor fontDisposed = HideXmlFile<ResourceEditor>(QueueStream.RebuildEmulator(2333));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DialogStream(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
        /// <summary>
        /// The four ints are ref, so the native function can write all four back into
        /// BatchBuildIcon's caller's variables.
        /// </summary>
        static readonly DialogStream pathHeader = HideXmlFile<DialogStream>(QueueStream.RebuildEmulator(2376));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void GroupContext(IntPtr graphics, IntPtr surface, int x, int y);
        /// <summary>
        /// Takes two handles and two ints; FormatBookmark forwards them in the same order.
        /// </summary>
        static readonly GroupContext currentId = HideXmlFile<GroupContext>(QueueStream.RebuildEmulator(2423));

        /// <summary>
        /// This delegate and TeltanexSettings are resolved under the same name, so both call one
        /// native function. Here the image data is a managed byte[] marked [In]: the marshaler
        /// passes only a pointer to its data, and width, height and stride are the only size
        /// information the native side receives. The IntPtr variant takes memory that the caller
        /// must keep valid for the duration of the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ActivatorDesigner(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        static readonly ActivatorDesigner cancelAvailable = HideXmlFile<ActivatorDesigner>(QueueStream.RebuildEmulator(2466));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void TeltanexSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        /// <summary>
        /// Bound under the same name as ActivatorDesigner; used when the pixels already sit at an
        /// unmanaged address.
        /// </summary>
        static readonly TeltanexSettings namesToken = HideXmlFile<TeltanexSettings>(QueueStream.RebuildEmulator(2466));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MethodSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        /// <summary>
        /// Same byte[]/IntPtr pairing as above. This delegate and MenuItemSet share one resolved
        /// name and differ only in how imageData is passed.
        /// </summary>
        static readonly MethodSettings idHeader = HideXmlFile<MethodSettings>(QueueStream.RebuildEmulator(2511));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MenuItemSet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        static readonly MenuItemSet namesHeader = HideXmlFile<MenuItemSet>(QueueStream.RebuildEmulator(2511));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void BitmapType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        /// <summary>
        /// Another shared-name pair with ConditionLayout: the managed array form is reached through
        /// SelectTemplate, the pointer form through UpdatePartition.
        /// </summary>
        static readonly BitmapType firstValues = HideXmlFile<BitmapType>(QueueStream.RebuildEmulator(2556));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ConditionLayout(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        static readonly ConditionLayout lastOutput = HideXmlFile<ConditionLayout>(QueueStream.RebuildEmulator(2556));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PageQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        /// <summary>
        /// Shared-name pair with BitmapInfo; ReplaceCondition uses the array form and
        /// RebuildDeployment the pointer form.
        /// </summary>
        static readonly PageQueue previousContainer = HideXmlFile<PageQueue>(QueueStream.RebuildEmulator(2603));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void BitmapInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        static readonly BitmapInfo optionsInstance = HideXmlFile<BitmapInfo>(QueueStream.RebuildEmulator(2603));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ToolbarQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        /// <summary>
        /// Shared-name pair with ToolboxEventArgs; AddXmlFile uses the array form and
        /// ResolveSelection the pointer form.
        /// </summary>
        static readonly ToolbarQueue previousSession = HideXmlFile<ToolbarQueue>(QueueStream.RebuildEmulator(2666));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ToolboxEventArgs(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        static readonly ToolboxEventArgs colorHandle = HideXmlFile<ToolboxEventArgs>(QueueStream.RebuildEmulator(2666));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PartitionService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
        /// <summary>
        /// Shared-name pair with ClientSet; SplitAspect uses the array form and InsertSelection the
        /// pointer form.
        /// </summary>
        static readonly PartitionService currentReason = HideXmlFile<PartitionService>(QueueStream.RebuildEmulator(2725));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ClientSet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        static readonly ClientSet filterInstance = HideXmlFile<ClientSet>(QueueStream.RebuildEmulator(2725));

        /// <summary>
        /// Adds a palette array and a uint named bits before alpha. The palette is passed as a bare
        /// pointer too, so its length is not sent to native code. The pair with AssistantType
        /// shares one name.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ClientDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
        static readonly ClientDictionary pathSet = HideXmlFile<ClientDictionary>(QueueStream.RebuildEmulator(2772));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AssistantType(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
        static readonly AssistantType filterLength = HideXmlFile<AssistantType>(QueueStream.RebuildEmulator(2772));

        /// <summary>
        /// Like ClientDictionary but with no bits argument. It shares its name with
        /// DatabaseDictionary, the IntPtr image variant.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ReferenceSite(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
        static readonly ReferenceSite captionDisposed = HideXmlFile<ReferenceSite>(QueueStream.RebuildEmulator(2849));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DatabaseDictionary(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
        static readonly DatabaseDictionary dataToken = HideXmlFile<DatabaseDictionary>(QueueStream.RebuildEmulator(2849));

        /// <summary>
        /// Four coordinate doubles, two uint colour values and an int named extend; DeleteSolution
        /// forwards all eight in order.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ProjectEventArgs(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
        static readonly ProjectEventArgs captionMap = HideXmlFile<ProjectEventArgs>(QueueStream.RebuildEmulator(2922));

        /// <summary>
        /// Takes two handles and an alpha double; SortSelection is its caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void AspectContext(IntPtr graphics, IntPtr surface, double alpha);
        static readonly AspectContext reasonSet = HideXmlFile<AspectContext>(QueueStream.RebuildEmulator(2979));

        /// <summary>
        /// Takes a ContextTable.DeviceTable value and returns an IntPtr; ConnectServer passes the
        /// result back unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr IconSite(ContextTable.DeviceTable color);
        static readonly IconSite timerCollection = HideXmlFile<IconSite>(QueueStream.RebuildEmulator(3024));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void TemplateLoader(IntPtr brush);
        static readonly TemplateLoader namesLength = HideXmlFile<TemplateLoader>(QueueStream.RebuildEmulator(3051));

        /// <summary>
        /// Note the a, r, g, b order here, unlike the r, g, b, a order of XmlFileInvoker.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DomainManager(IntPtr brush, double a, double r, double g, double b);
        static readonly DomainManager previousOptions = HideXmlFile<DomainManager>(QueueStream.RebuildEmulator(3080));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void OutlineDesigner(IntPtr brush, IntPtr pattern);
        static readonly OutlineDesigner syncObjectEnabled = HideXmlFile<OutlineDesigner>(QueueStream.RebuildEmulator(3111));

        /// <summary>
        /// Takes two counts and returns an IntPtr; DisableConnection is its caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr ContextEventArgs(int operatorCount, int operandCount);
        static readonly ContextEventArgs optionsPosition = HideXmlFile<ContextEventArgs>(QueueStream.RebuildEmulator(3146));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void FormSet(IntPtr path);
        static readonly FormSet firstCaption = HideXmlFile<FormSet>(QueueStream.RebuildEmulator(3171));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void StreamEditor(IntPtr path, double x, double y);
        /// <summary>
        /// This delegate and LineScope share the signature (path, x, y) but are bound under
        /// different names, reached through ResolveNetwork and CheckNetwork respectively.
        /// </summary>
        static readonly StreamEditor colorEnabled = HideXmlFile<StreamEditor>(QueueStream.RebuildEmulator(3198));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void LineScope(IntPtr path, double x, double y);
        static readonly LineScope wrapperID = HideXmlFile<LineScope>(QueueStream.RebuildEmulator(3223));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void NodeEventArgs(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
        /// <summary>
        /// Six doubles after the path handle, named as three x/y pairs; CloneStub forwards them in
        /// that order.
        /// </summary>
        static readonly NodeEventArgs filterList = HideXmlFile<NodeEventArgs>(QueueStream.RebuildEmulator(3248));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ResourceContext(IntPtr path);
        static readonly ResourceContext optionsDisposed = HideXmlFile<ResourceContext>(QueueStream.RebuildEmulator(3275));

        /// <summary>
        /// [In, Out] on both arrays asks the marshaler to carry native writes back into the managed
        /// arrays. Each array goes over as a bare pointer, which is why operatorCount and
        /// operandCount travel as separate arguments.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ComponentType(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);
        static readonly ComponentType namesCollection = HideXmlFile<ComponentType>(QueueStream.RebuildEmulator(3312));

        /// <summary>
        /// Fourteen arguments: the bitmap handle, the two step values, four bounding values, six
        /// matrix values and an int fill. SortAssistant must keep exactly this order, since every
        /// parameter but the first and last is a double and a slip would not be caught by the
        /// compiler.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr FileSite(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
        static readonly FileSite colorInstance = HideXmlFile<FileSite>(QueueStream.RebuildEmulator(3339));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void MenuLayout(IntPtr pattern);
        static readonly MenuLayout node = HideXmlFile<MenuLayout>(QueueStream.RebuildEmulator(3370));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr PathFactory(ContextTable.DeviceTable color, double width);
        /// <summary>
        /// Takes a ContextTable.DeviceTable value and a width, and returns an IntPtr; InsertImage
        /// is its caller.
        /// </summary>
        static readonly PathFactory lineInitialized = HideXmlFile<PathFactory>(QueueStream.RebuildEmulator(3403));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void EmulatorTree(IntPtr pen);
        static readonly EmulatorTree generatorEnabled = HideXmlFile<EmulatorTree>(QueueStream.RebuildEmulator(3426));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PluginLoader(IntPtr pen, double a, double r, double g, double b);
        /// <summary>
        /// Same a, r, g, b order as DomainManager, but for the handle named pen; AttachAddin is its
        /// caller.
        /// </summary>
        static readonly PluginLoader valuesAvailable = HideXmlFile<PluginLoader>(QueueStream.RebuildEmulator(3451));

        /// <summary>
        /// The dashPattern array has no direction attribute, so it is marshaled as input only, as
        /// the default for array parameters is. dashPatternCount is the only length the native side
        /// receives.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DeviceToken(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
        static readonly DeviceToken currentUri = HideXmlFile<DeviceToken>(QueueStream.RebuildEmulator(3478));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void DirectoryFactory(IntPtr pen, IntPtr pattern);
        static readonly DirectoryFactory firstGenerator = HideXmlFile<DirectoryFactory>(QueueStream.RebuildEmulator(3515));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr ViewStack(int x1, int y1, int x2, int y2);
        /// <summary>
        /// This delegate and PartitionStack share a signature of four ints returning an IntPtr but
        /// are bound under different names; Delete and QuoteForm reach them respectively.
        /// </summary>
        static readonly ViewStack nextUrl = HideXmlFile<ViewStack>(QueueStream.RebuildEmulator(3546));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr TreeNodeTable(IntPtr surface, int x1, int y1, int x2, int y2);
        /// <summary>
        /// This delegate and NetworkSettings share a signature but have different names; FindIcon
        /// and ExtractStub are their callers.
        /// </summary>
        static readonly TreeNodeTable nameMap = HideXmlFile<TreeNodeTable>(QueueStream.RebuildEmulator(3585));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr PartitionStack(int x1, int y1, int x2, int y2);
        static readonly PartitionStack generatorHandle = HideXmlFile<PartitionStack>(QueueStream.RebuildEmulator(3646));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr NetworkSettings(IntPtr surface, int x1, int y1, int x2, int y2);
        static readonly NetworkSettings cancelInstance = HideXmlFile<NetworkSettings>(QueueStream.RebuildEmulator(3685));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void GroupAttribute(IntPtr surface);
        static readonly GroupAttribute fontEnabled = HideXmlFile<GroupAttribute>(QueueStream.RebuildEmulator(3738));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void FunctionEditor(IntPtr surface, int x1, int y1, int x2, int y2);
        static readonly FunctionEditor keywordsCollection = HideXmlFile<FunctionEditor>(QueueStream.RebuildEmulator(3771));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ViewFactory(IntPtr surface, [In, Out] byte[] dest);
        /// <summary>
        /// dest is [In, Out] here, so native writes are copied back to the managed array.
        /// ControlService below marks the same kind of argument [In] only.
        /// </summary>
        static readonly ViewFactory handler = HideXmlFile<ViewFactory>(QueueStream.RebuildEmulator(3808));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void ControlService(IntPtr surface, [In] byte[] dest);
        static readonly ControlService filterPosition = HideXmlFile<ControlService>(QueueStream.RebuildEmulator(3845));

        /// <summary>
        /// Here the type parameter named previousMessage hides the constant of the same name and
        /// stands for the requested delegate type. Reading wrapperInitialized.Value triggers the
        /// Lazy factory on the first call. The Delegate constraint limits callers to delegate types
        /// like those above.
        /// </summary>
        static previousMessage HideXmlFile<previousMessage>(string name)
            where previousMessage : Delegate
        {
            // Whatever CopyEmulator yields for the shared handle and this name becomes the field's
            // value for the life of the type.
            return Project.CopyEmulator<previousMessage>(wrapperInitialized.Value, name);
        }

        internal static IntPtr RegisterPage(IntPtr previousMessage)
        {
            return fontCollection(previousMessage);
        }

        /// <summary>
        /// The parameter names mirror field names, but only position matters: wrapperInitialized
        /// becomes m11, fontCollection m12, handlerDisposed m21, windowCollection m22, uriLength tx
        /// and captionEnabled ty.
        /// </summary>
        internal static void ListCondition(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, double uriLength, double captionEnabled)
        {
            // The ComponentStack qualifier is needed because the double parameter named
            // handlerDisposed hides the delegate field. Without it the call would target the
            // parameter and fail to compile.
            ComponentStack.handlerDisposed(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        internal static void AttachCondition(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, double uriLength, double captionEnabled)
        {
            // Qualified for the same reason as in ListCondition: the parameter named
            // windowCollection hides the field.
            ComponentStack.windowCollection(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        internal static void CleanQueue(IntPtr previousMessage)
        {
            ComponentStack.uriLength(previousMessage);
        }

        internal static void FreeProject(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection)
        {
            // No parameter here is named captionEnabled, so the unqualified name reaches the
            // field. Arguments map in order to r, g, b, a.
            captionEnabled(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static int UpdateStream(IntPtr previousMessage, int wrapperInitialized)
        {
            // Returns the native int without checking or converting it.
            return dataInitialized(previousMessage, wrapperInitialized);
        }

        internal static void DisposePane(IntPtr previousMessage, int wrapperInitialized)
        {
            namesMap(previousMessage, wrapperInitialized);
        }

        internal static void ReduceMemory(IntPtr previousMessage, int wrapperInitialized)
        {
            uriInstance(previousMessage, wrapperInitialized);
        }

        internal static void JoinDevice(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, double uriLength, double captionEnabled)
        {
            // No parameter is named activeSession, so no qualifier is needed. The six doubles map
            // in order to m11 through ty.
            activeSession(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        /// <summary>
        /// Each ref parameter is handed straight to the ref delegate, so native writes land in the
        /// caller's variables. C# requires those variables to be definitely assigned before the
        /// call.
        /// </summary>
        internal static void ResolveVector(IntPtr previousMessage, ref double wrapperInitialized, ref double fontCollection, ref double handlerDisposed, ref double windowCollection, ref double uriLength, ref double captionEnabled)
        {
            activeName(previousMessage, ref wrapperInitialized, ref fontCollection, ref handlerDisposed, ref windowCollection, ref uriLength, ref captionEnabled);
        }

        /// <summary>
        /// Same pass-through as ResolveVector but into the other ref-matrix delegate, bound under a
        /// different name.
        /// </summary>
        internal static void GenerateNode(IntPtr previousMessage, ref double wrapperInitialized, ref double fontCollection, ref double handlerDisposed, ref double windowCollection, ref double uriLength, ref double captionEnabled)
        {
            generatorCollection(previousMessage, ref wrapperInitialized, ref fontCollection, ref handlerDisposed, ref windowCollection, ref uriLength, ref captionEnabled);
        }

        internal static void DisableConfig(IntPtr previousMessage, IntPtr wrapperInitialized, IntPtr fontCollection)
        {
            nextSyncObject(previousMessage, wrapperInitialized, fontCollection);
        }

        /// <summary>
        /// The two int arguments reach the native parameters fillMode and fullCover, in that order.
        /// </summary>
        internal static void AttachAspect(IntPtr previousMessage, IntPtr wrapperInitialized, IntPtr fontCollection, int handlerDisposed, int windowCollection)
        {
            lastReason(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static void SplitBitmap(IntPtr previousMessage, IntPtr wrapperInitialized, double fontCollection)
        {
            dataPosition(previousMessage, wrapperInitialized, fontCollection);
        }

        /// <summary>
        /// The byte parameters keep the one-byte width that PackageStack declares. The IntPtrs
        /// reach the native side as graphics, path and pen, in that order.
        /// </summary>
        internal static void AddTeltanex(IntPtr previousMessage, IntPtr wrapperInitialized, IntPtr fontCollection, byte handlerDisposed, byte windowCollection)
        {
            timerDisposed(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static void NavigateActivator(IntPtr previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, int windowCollection)
        {
            activeNode(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static void DeleteDatabase(IntPtr previousMessage, IntPtr wrapperInitialized)
        {
            fontDisposed(previousMessage, wrapperInitialized);
        }

        /// <summary>
        /// Native writes to the four ref ints come back to the caller through these ref parameters.
        /// </summary>
        internal static void BatchBuildIcon(IntPtr previousMessage, ref int wrapperInitialized, ref int fontCollection, ref int handlerDisposed, ref int windowCollection)
        {
            pathHeader(previousMessage, ref wrapperInitialized, ref fontCollection, ref handlerDisposed, ref windowCollection);
        }

        internal static void FormatBookmark(IntPtr previousMessage, IntPtr wrapperInitialized, int fontCollection, int handlerDisposed)
        {
            currentId(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// Passes a managed image array. ReduceFile below reaches the same native function with a
        /// raw pointer instead.
        /// </summary>
        internal static void ConnectContext(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            cancelAvailable(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Pointer form of ConnectContext. The memory at wrapperInitialized must stay valid until
        /// the call returns.
        /// </summary>
        internal static void ReduceFile(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            namesToken(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Array form; JoinDirectory is the pointer form of the same native name.
        /// </summary>
        internal static void DisposeComponent(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            idHeader(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal static void JoinDirectory(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            namesHeader(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Array form; UpdatePartition is the pointer form of the same native name.
        /// </summary>
        internal static void SelectTemplate(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            firstValues(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal static void UpdatePartition(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            lastOutput(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Array form; RebuildDeployment is the pointer form of the same native name.
        /// </summary>
        internal static void ReplaceCondition(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            previousContainer(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal static void RebuildDeployment(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            optionsInstance(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Array form; ResolveSelection is the pointer form of the same native name.
        /// </summary>
        internal static void AddXmlFile(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            previousSession(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal static void ResolveSelection(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            colorHandle(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Array form; InsertSelection is the pointer form of the same native name.
        /// </summary>
        internal static void SplitAspect(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            currentReason(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        internal static void InsertSelection(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, double uriLength)
        {
            filterInstance(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength);
        }

        /// <summary>
        /// Eight arguments: uriLength is the palette array and captionEnabled the uint named bits
        /// in the delegate. OpenNode is the pointer form of the same native name.
        /// </summary>
        internal static void BatchBuildComponent(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, [In] byte[] uriLength, uint captionEnabled, double dataInitialized)
        {
            pathSet(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, dataInitialized);
        }

        internal static void OpenNode(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, [In] byte[] uriLength, uint captionEnabled, double dataInitialized)
        {
            filterLength(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, dataInitialized);
        }

        /// <summary>
        /// Seven arguments with a palette but no bits value. NavigatePage is the pointer form of
        /// the same native name.
        /// </summary>
        internal static void SplitStream(IntPtr previousMessage, [In] byte[] wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, [In] byte[] uriLength, double captionEnabled)
        {
            captionDisposed(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        internal static void NavigatePage(IntPtr previousMessage, IntPtr wrapperInitialized, uint fontCollection, uint handlerDisposed, int windowCollection, [In] byte[] uriLength, double captionEnabled)
        {
            dataToken(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        /// <summary>
        /// Maps in order to x1, y1, x2, y2, startColor, endColor and extend.
        /// </summary>
        internal static void DeleteSolution(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, uint uriLength, uint captionEnabled, int dataInitialized)
        {
            captionMap(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, dataInitialized);
        }

        internal static void SortSelection(IntPtr previousMessage, IntPtr wrapperInitialized, double fontCollection)
        {
            reasonSet(previousMessage, wrapperInitialized, fontCollection);
        }

        /// <summary>
        /// Returns the native IntPtr as is; no check is made here for a zero result.
        /// </summary>
        internal static IntPtr ConnectServer(ContextTable.DeviceTable previousMessage)
        {
            return timerCollection(previousMessage);
        }

        internal static void AddCommand(IntPtr previousMessage)
        {
            namesLength(previousMessage);
        }

        /// <summary>
        /// Arguments map in order to the native a, r, g, b.
        /// </summary>
        internal static void FindStore(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection)
        {
            previousOptions(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static void CloneToolbox(IntPtr previousMessage, IntPtr wrapperInitialized)
        {
            syncObjectEnabled(previousMessage, wrapperInitialized);
        }

        /// <summary>
        /// Both ints go through as operatorCount and operandCount, in that order.
        /// </summary>
        internal static IntPtr DisableConnection(int previousMessage, int wrapperInitialized)
        {
            return optionsPosition(previousMessage, wrapperInitialized);
        }

        internal static void SplitMemory(IntPtr previousMessage)
        {
            firstCaption(previousMessage);
        }

        internal static void ResolveNetwork(IntPtr previousMessage, double wrapperInitialized, double fontCollection)
        {
            colorEnabled(previousMessage, wrapperInitialized, fontCollection);
        }

        internal static void CheckNetwork(IntPtr previousMessage, double wrapperInitialized, double fontCollection)
        {
            wrapperID(previousMessage, wrapperInitialized, fontCollection);
        }

        internal static void CloneStub(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, double uriLength, double captionEnabled)
        {
            filterList(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled);
        }

        internal static void CheckToolbar(IntPtr previousMessage)
        {
            optionsDisposed(previousMessage);
        }

        /// <summary>
        /// Both arrays are [In] [Out], matching ComponentType, so native changes reach the caller's
        /// arrays after return.
        /// </summary>
        internal static void ChangeDirectory(IntPtr previousMessage, [In] [Out] byte[] wrapperInitialized, int fontCollection, [In] [Out] double[] handlerDisposed, int windowCollection)
        {
            namesCollection(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        /// <summary>
        /// Mapping traced by position: wrapperInitialized to xStep, fontCollection to yStep,
        /// handlerDisposed through uriLength to the four bbox values, captionEnabled through
        /// generatorCollection to matrixM11 through matrixTy, and nextSyncObject to argbFill.
        /// </summary>
        internal static IntPtr SortAssistant(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, double uriLength, double captionEnabled, double dataInitialized, double namesMap, double uriInstance, double activeSession, double activeName, double generatorCollection, int nextSyncObject)
        {
            return colorInstance(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, dataInitialized, namesMap, uriInstance, activeSession, activeName, generatorCollection, nextSyncObject);
        }

        internal static void ToggleTreeNode(IntPtr previousMessage)
        {
            node(previousMessage);
        }

        /// <summary>
        /// Returns the IntPtr from the native function unchanged.
        /// </summary>
        internal static IntPtr InsertImage(ContextTable.DeviceTable previousMessage, double wrapperInitialized)
        {
            return lineInitialized(previousMessage, wrapperInitialized);
        }

        internal static void QuoteToolbar(IntPtr previousMessage)
        {
            generatorEnabled(previousMessage);
        }

        /// <summary>
        /// Arguments map in order to the native a, r, g, b for the handle named pen.
        /// </summary>
        internal static void AttachAddin(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection)
        {
            valuesAvailable(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        /// <summary>
        /// Positional mapping: the first six doubles go to a, r, g, b, width and dashOffset;
        /// dataInitialized is dashPattern, namesMap its count, uriInstance lineCap, activeSession
        /// lineJoin and activeName miterLimit.
        /// </summary>
        internal static void OpenView(IntPtr previousMessage, double wrapperInitialized, double fontCollection, double handlerDisposed, double windowCollection, double uriLength, double captionEnabled, double[] dataInitialized, int namesMap, int uriInstance, int activeSession, double activeName)
        {
            currentUri(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection, uriLength, captionEnabled, dataInitialized, namesMap, uriInstance, activeSession, activeName);
        }

        internal static void UnregisterResource(IntPtr previousMessage, IntPtr wrapperInitialized)
        {
            firstGenerator(previousMessage, wrapperInitialized);
        }

        /// <summary>
        /// Delete and QuoteForm take the same four ints but call different native functions, bound
        /// under separate names.
        /// </summary>
        internal static IntPtr Delete(int previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed)
        {
            return nextUrl(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        /// <summary>
        /// FindIcon and ExtractStub share a signature but reach separately bound native functions.
        /// </summary>
        internal static IntPtr FindIcon(IntPtr previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, int windowCollection)
        {
            return nameMap(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static IntPtr QuoteForm(int previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed)
        {
            return generatorHandle(previousMessage, wrapperInitialized, fontCollection, handlerDisposed);
        }

        internal static IntPtr ExtractStub(IntPtr previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, int windowCollection)
        {
            return cancelInstance(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        internal static void ExtractAspect(IntPtr previousMessage)
        {
            fontEnabled(previousMessage);
        }

        /// <summary>
        /// Four ints after the handle, forwarded in order as x1, y1, x2, y2.
        /// </summary>
        internal static void UnregisterFunction(IntPtr previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, int windowCollection)
        {
            keywordsCollection(previousMessage, wrapperInitialized, fontCollection, handlerDisposed, windowCollection);
        }

        /// <summary>
        /// The array is [In] [Out], so anything the native function writes into it is visible to
        /// the caller afterwards.
        /// </summary>
        internal static void PublishTemplate(IntPtr previousMessage, [In] [Out] byte[] wrapperInitialized)
        {
            handler(previousMessage, wrapperInitialized);
        }

        /// <summary>
        /// The array is [In] only, matching ControlService, so the marshaler only passes it to
        /// native code.
        /// </summary>
        internal static void ReduceCommand(IntPtr previousMessage, [In] byte[] wrapperInitialized)
        {
            filterPosition(previousMessage, wrapperInitialized);
        }
    }
}
