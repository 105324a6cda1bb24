/*
 * Binds a set of native drawing functions from one library and exposes each one as an internal
 * static method. The library handle sits in a Lazy field, and each delegate field is filled during
 * static initialization by SortRegistry. SortRegistry looks up an export by the name that
 * PartitionStream.DisconnectOutline returns for a number, then turns it into a typed Cdecl
 * delegate through File.PublishStub. Each wrapper passes its arguments to exactly one delegate and
 * returns that delegate's result unchanged. The graphics, surface, path, pen, brush and pattern
 * handles are opaque IntPtr values that are created and read only on the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// All state is static and set up in the type initializer, before any wrapper can run. If
	/// loading the library or resolving any export throws there, the runtime reports a
	/// TypeInitializationException on first use, and every later access to the class fails the same
	/// way.
	/// </summary>
	internal class RegistryDictionary
	{
		/// <summary>
		/// Cdecl means the caller clears the stack after the call, so the native export must use
		/// the same convention or the stack is corrupted. This signature (graphics handle, pixel
		/// rows in a byte array, width, height, stride, alpha) recurs in many delegates below;
		/// stride is the byte distance from one row to the next.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActionSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivatorInfo(IntPtr brush, double a, double r, double g, double b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivatorSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivatorType(IntPtr surface, int x1, int y1, int x2, int y2);

		/// <summary>
		/// Same parameters as ActionSettings, but the pixels come as a raw pointer. The caller must
		/// keep that memory valid and unmoved for the whole call, because nothing here pins or
		/// copies it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivityLoader(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

		/// <summary>
		/// Adds a palette array to the pixel layout. Only the arrays themselves cross the boundary,
		/// never their lengths, so both must already be large enough for what width, height and
		/// stride describe.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivityTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

		/// <summary>
		/// Returns a new native handle built from a surface and two corner points. The caller owns
		/// the returned pointer; this class does not keep or release it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr AddinConverter(IntPtr surface, int x1, int y1, int x2, int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AddinStack(IntPtr path);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AspectLayout(IntPtr graphics, IntPtr surface, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssistantSet(IntPtr graphics, int id);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BitmapConverter(IntPtr graphics);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BitmapStack(IntPtr pen, IntPtr pattern);

		/// <summary>
		/// All six affine components are passed by ref, so after the call the caller's variables
		/// hold the values the native side wrote. For the identity transform they read 1, 0, 0, 1,
		/// 0, 0.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BookmarkHelper(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BookmarkProvider(IntPtr pattern);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ClientSerializer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

		/// <summary>
		/// The arrays are marked [In][Out], so any writes the native side makes are marshaled back
		/// into them. The counts are separate arguments and must not exceed the array lengths,
		/// because the native side cannot see those lengths.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void CommandStream(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ComponentToken(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

		/// <summary>
		/// Four ints passed by ref, so a rectangle comes back to the caller through x1, y1, x2 and
		/// y2.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConnectionContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConnectionTree(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ContextConverter(IntPtr pen, double a, double r, double g, double b);

		/// <summary>
		/// The fill mode and isTextPath travel as single bytes here, while ViewInvoker passes its
		/// fill mode as an int. Each width must match its native export, or the arguments after it
		/// are read wrongly.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ControlResolver(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DatabaseTree(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DeploymentConverter(IntPtr graphics, IntPtr softMask);

		/// <summary>
		/// Takes only two sizes and returns a handle. ViewTreeNode later fills operator and operand
		/// arrays whose counts follow the same names.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr DeploymentDesigner(int operatorCount, int operandCount);

		/// <summary>
		/// Six doubles in the usual order m11, m12, m21, m22, tx, ty. A pure shift by (10, 20) is
		/// 1, 0, 0, 1, 10, 20. DomainInfo and ProjectScope have the same shape but are bound to
		/// different exports.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DeviceSet(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

		/// <summary>
		/// The color value is passed as a MethodDictionary.MenuItemCollection, so its layout must
		/// match what the native export expects, because the marshaler passes it as declared.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr Dialog(MethodDictionary.MenuItemCollection color, double width);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DirectoryContext(IntPtr graphics, int x1, int y1, int x2, int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DomainEventArgs(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DomainInfo(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void EditorContext(IntPtr graphics, IntPtr pen, IntPtr path);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void GroupFactory(IntPtr graphics, IntPtr pattern, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void IconSet(IntPtr graphics, IntPtr surface, int x, int y);

		/// <summary>
		/// Unlike ActivatorInfo, ContextConverter and SolutionResolver, which take a, r, g, b, this
		/// takes r, g, b, a. Swapping the order still compiles but assigns the wrong channels.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ImageAttribute(IntPtr graphics, double r, double g, double b, double a);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr MemoryAttribute(IntPtr surface, int x1, int y1, int x2, int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MenuItemDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MenuItemLayout(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

		/// <summary>
		/// dest is [In] only here, whereas ReferenceHelper marks the same kind of buffer [In][Out]
		/// so that native writes are brought back into it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MethodLayout(IntPtr surface, [In] byte[] dest);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MethodService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

		/// <summary>
		/// Two end points plus two colors packed into uint values and an integer extend flag, all
		/// passed by position.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OutlineQueue(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void OutlineSerializer(IntPtr path, double x, double y);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PackageContext(IntPtr brush);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr PackageHelper(int x1, int y1, int x2, int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate int PackageList(IntPtr graphics, int id);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PageList(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PageToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PartitionToken(IntPtr path);

		/// <summary>
		/// Like ActivityTable, but with an extra bits argument placed between the palette and
		/// alpha. Argument order matters because Cdecl has no named parameters; a value in the
		/// wrong slot is read as the wrong thing.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProjectOptions(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProjectProvider(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProjectScope(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

		/// <summary>
		/// Fourteen positional arguments: a pattern bitmap, the x and y steps, the bounding box
		/// corners (lower-left, then upper-right), a six-part matrix and a packed integer fill
		/// color. The result is a new native handle.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr QueueSet(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ReferenceHelper(IntPtr surface, [In][Out] byte[] dest);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr Resource(IntPtr surface);

		/// <summary>
		/// The dash pattern is a plain double array whose length is given separately in
		/// dashPatternCount. A null array with a count of zero is a separate case from an empty
		/// array; both pass no dash values.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void SolutionResolver(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void StreamList(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr StreamTable(int x1, int y1, int x2, int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void StubSite(IntPtr surface);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void TemplateSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void TreeNodeInvoker(IntPtr path, double x, double y);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void VectorSite(IntPtr graphics, int blendMode);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ViewHelper(IntPtr pen);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ViewInvoker(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr XmlFileScope(MethodDictionary.MenuItemCollection color);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void XmlFileToken(IntPtr brush, IntPtr pattern);

		/// <summary>
		/// Holds the library name as a constant; library loading goes through categoryMap.
		/// </summary>
		private const string NativeLibraryName = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Must stay above every delegate field. Static field initializers run in textual order,
		/// and each SortRegistry call reads categoryMap.Value; if this field came later it would
		/// still be null and the type initializer would throw. Lazy loads the library once and
		/// hands the same handle to every later lookup.
		/// </summary>
		private static readonly Lazy<IntPtr> categoryMap = new Lazy<IntPtr>(() => File.DisconnectOutline<RegistryDictionary>(PartitionStream.DisconnectOutline(3882)));

		/// <summary>
		/// The first delegate initializer to run. Its SortRegistry call forces categoryMap.Value,
		/// so the library is loaded at this point.
		/// </summary>
		private static Resource fontInstance = SortRegistry<Resource>(PartitionStream.DisconnectOutline(1589));

		private static DeviceSet childNode = SortRegistry<DeviceSet>(PartitionStream.DisconnectOutline(1622));

		private static DomainInfo rootFilter = SortRegistry<DomainInfo>(PartitionStream.DisconnectOutline(1679));

		private static BitmapConverter activeFont = SortRegistry<BitmapConverter>(PartitionStream.DisconnectOutline(1738));

		private static ImageAttribute namesDisposed = SortRegistry<ImageAttribute>(PartitionStream.DisconnectOutline(1773));

		private static PackageList outputDisposed = SortRegistry<PackageList>(PartitionStream.DisconnectOutline(1804));

		private static AssistantSet cancelToken = SortRegistry<AssistantSet>(PartitionStream.DisconnectOutline(1859));

		private static VectorSite pathInstance = SortRegistry<VectorSite>(PartitionStream.DisconnectOutline(1920));

		private static ProjectScope nextId = SortRegistry<ProjectScope>(PartitionStream.DisconnectOutline(1965));

		private static BookmarkHelper childValues = SortRegistry<BookmarkHelper>(PartitionStream.DisconnectOutline(2004));

		private static DatabaseTree variableID = SortRegistry<DatabaseTree>(PartitionStream.DisconnectOutline(2061));

		private static EditorContext fontCount = SortRegistry<EditorContext>(PartitionStream.DisconnectOutline(2100));

		private static ViewInvoker activeSyncObject = SortRegistry<ViewInvoker>(PartitionStream.DisconnectOutline(2141));

		private static GroupFactory propStore = SortRegistry<GroupFactory>(PartitionStream.DisconnectOutline(2178));

		private static ControlResolver currentVersion = SortRegistry<ControlResolver>(PartitionStream.DisconnectOutline(2237));

		private static DirectoryContext pathDisposed = SortRegistry<DirectoryContext>(PartitionStream.DisconnectOutline(2280));

		private static DeploymentConverter parentPropStore = SortRegistry<DeploymentConverter>(PartitionStream.DisconnectOutline(2333));

		private static ConnectionContext handlerID = SortRegistry<ConnectionContext>(PartitionStream.DisconnectOutline(2376));

		private static IconSet activeFilter = SortRegistry<IconSet>(PartitionStream.DisconnectOutline(2423));

		private static MenuItemLayout windowCache = SortRegistry<MenuItemLayout>(PartitionStream.DisconnectOutline(2466));

		/// <summary>
		/// Gets the same argument as windowCache, 2466, so both delegates request the same export.
		/// windowCache passes a managed byte array and previousName passes a raw pointer. The pairs
		/// at 2511, 2556, 2603, 2666, 2725, 2772 and 2849 below follow the same pattern.
		/// </summary>
		private static DomainEventArgs previousName = SortRegistry<DomainEventArgs>(PartitionStream.DisconnectOutline(2466));

		private static PageList handlerHeader = SortRegistry<PageList>(PartitionStream.DisconnectOutline(2511));

		private static ActivityLoader reasonSet = SortRegistry<ActivityLoader>(PartitionStream.DisconnectOutline(2511));

		private static MethodService parentGenerator = SortRegistry<MethodService>(PartitionStream.DisconnectOutline(2556));

		private static ProjectProvider syncObjectSet = SortRegistry<ProjectProvider>(PartitionStream.DisconnectOutline(2556));

		private static ActivatorSerializer cancelHeader = SortRegistry<ActivatorSerializer>(PartitionStream.DisconnectOutline(2603));

		private static MenuItemDesigner currentContainer = SortRegistry<MenuItemDesigner>(PartitionStream.DisconnectOutline(2603));

		private static PageToken filterSet = SortRegistry<PageToken>(PartitionStream.DisconnectOutline(2666));

		private static ClientSerializer parentAddress = SortRegistry<ClientSerializer>(PartitionStream.DisconnectOutline(2666));

		private static ActionSettings parentNames = SortRegistry<ActionSettings>(PartitionStream.DisconnectOutline(2725));

		private static ComponentToken nextData = SortRegistry<ComponentToken>(PartitionStream.DisconnectOutline(2725));

		private static ProjectOptions addressMap = SortRegistry<ProjectOptions>(PartitionStream.DisconnectOutline(2772));

		private static StreamList lastSession = SortRegistry<StreamList>(PartitionStream.DisconnectOutline(2772));

		private static ActivityTable handlerList = SortRegistry<ActivityTable>(PartitionStream.DisconnectOutline(2849));

		private static TemplateSite valuesCache = SortRegistry<TemplateSite>(PartitionStream.DisconnectOutline(2849));

		private static OutlineQueue timerPosition = SortRegistry<OutlineQueue>(PartitionStream.DisconnectOutline(2922));

		private static AspectLayout messageDisposed = SortRegistry<AspectLayout>(PartitionStream.DisconnectOutline(2979));

		private static XmlFileScope handlerInstance = SortRegistry<XmlFileScope>(PartitionStream.DisconnectOutline(3024));

		private static PackageContext rootCategory = SortRegistry<PackageContext>(PartitionStream.DisconnectOutline(3051));

		private static ActivatorInfo uriLength = SortRegistry<ActivatorInfo>(PartitionStream.DisconnectOutline(3080));

		private static XmlFileToken keywordsSet = SortRegistry<XmlFileToken>(PartitionStream.DisconnectOutline(3111));

		private static DeploymentDesigner parentSyncObject = SortRegistry<DeploymentDesigner>(PartitionStream.DisconnectOutline(3146));

		private static AddinStack addressCollection = SortRegistry<AddinStack>(PartitionStream.DisconnectOutline(3171));

		private static TreeNodeInvoker syncObjectEnabled = SortRegistry<TreeNodeInvoker>(PartitionStream.DisconnectOutline(3198));

		private static OutlineSerializer windowID = SortRegistry<OutlineSerializer>(PartitionStream.DisconnectOutline(3223));

		private static ConnectionTree managerHandle = SortRegistry<ConnectionTree>(PartitionStream.DisconnectOutline(3248));

		private static PartitionToken outputInstance = SortRegistry<PartitionToken>(PartitionStream.DisconnectOutline(3275));

		private static CommandStream uriID = SortRegistry<CommandStream>(PartitionStream.DisconnectOutline(3312));

		/// <summary>
		/// Bound to the fourteen-argument QueueSet signature, whose result ReplaceDevice returns to
		/// the caller.
		/// </summary>
		private static QueueSet childId = SortRegistry<QueueSet>(PartitionStream.DisconnectOutline(3339));

		private static BookmarkProvider lockInstance = SortRegistry<BookmarkProvider>(PartitionStream.DisconnectOutline(3370));

		private static Dialog activeSession = SortRegistry<Dialog>(PartitionStream.DisconnectOutline(3403));

		private static ViewHelper categoryDisposed = SortRegistry<ViewHelper>(PartitionStream.DisconnectOutline(3426));

		private static ContextConverter optionsHandle = SortRegistry<ContextConverter>(PartitionStream.DisconnectOutline(3451));

		private static SolutionResolver idPosition = SortRegistry<SolutionResolver>(PartitionStream.DisconnectOutline(3478));

		private static BitmapStack handlerLength = SortRegistry<BitmapStack>(PartitionStream.DisconnectOutline(3515));

		private static StreamTable cancelCollection = SortRegistry<StreamTable>(PartitionStream.DisconnectOutline(3546));

		private static MemoryAttribute variableList = SortRegistry<MemoryAttribute>(PartitionStream.DisconnectOutline(3585));

		private static PackageHelper filterCount = SortRegistry<PackageHelper>(PartitionStream.DisconnectOutline(3646));

		private static AddinConverter lastOutput = SortRegistry<AddinConverter>(PartitionStream.DisconnectOutline(3685));

		private static StubSite addressCache = SortRegistry<StubSite>(PartitionStream.DisconnectOutline(3738));

		private static ActivatorType childLock = SortRegistry<ActivatorType>(PartitionStream.DisconnectOutline(3771));

		private static ReferenceHelper currentFilter = SortRegistry<ReferenceHelper>(PartitionStream.DisconnectOutline(3808));

		private static MethodLayout currentKeywords = SortRegistry<MethodLayout>(PartitionStream.DisconnectOutline(3845));

		/// <summary>
		/// Resolves one export from the already loaded library and wraps it as TDelegate. The
		/// Delegate constraint keeps non-delegate types out at compile time, but the delegate
		/// signature must still match the native function exactly. Any mismatch only shows up when
		/// the function is called.
		/// </summary>
		private static TDelegate SortRegistry<TDelegate>(string functionName) where TDelegate : Delegate
		{
			return File.PublishStub<TDelegate>(RegistryDictionary.categoryMap.Value, functionName);
		}

		/// <summary>
		/// Gets a pointer from the native side for the given surface and returns it as is. Any null
		/// result reaches the caller unchecked.
		/// </summary>
		internal static IntPtr PublishOptions(IntPtr surface)
		{
			return RegistryDictionary.fontInstance(surface);
		}

		/// <summary>
		/// Same six-value affine signature as RemoveContext and CopyNetwork, but each one is bound
		/// to a different export, so swapping calls between them changes behavior even though it
		/// still compiles.
		/// </summary>
		internal static void ClearDialog(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			RegistryDictionary.childNode(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void RemoveContext(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			RegistryDictionary.rootFilter(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void FormatPackage(IntPtr graphics)
		{
			RegistryDictionary.activeFont(graphics);
		}

		/// <summary>
		/// Channel order here is r, g, b, a, the reverse of the a-first order taken by SaveProject
		/// and AddPlugin.
		/// </summary>
		internal static void NavigateForm(IntPtr graphics, double r, double g, double b, double a)
		{
			RegistryDictionary.namesDisposed(graphics, r, g, b, a);
		}

		/// <summary>
		/// The only wrapper that returns an int; it hands back the native result for the given id
		/// unchanged.
		/// </summary>
		internal static int JoinContext(IntPtr graphics, int id)
		{
			return RegistryDictionary.outputDisposed(graphics, id);
		}

		internal static void ReduceAction(IntPtr graphics, int id)
		{
			RegistryDictionary.cancelToken(graphics, id);
		}

		internal static void SelectDisk(IntPtr graphics, int blendMode)
		{
			RegistryDictionary.pathInstance(graphics, blendMode);
		}

		internal static void CopyNetwork(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			RegistryDictionary.nextId(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Reads six values back through ref. The caller must pass assignable variables, which then
		/// hold the native results once the call returns.
		/// </summary>
		internal static void AllocateServer(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			RegistryDictionary.childValues(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Same ref shape as AllocateServer but bound to a different export, so the two are not
		/// interchangeable.
		/// </summary>
		internal static void DisposeRegistry(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			RegistryDictionary.variableID(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void ExtractReference(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			RegistryDictionary.fontCount(graphics, pen, path);
		}

		/// <summary>
		/// fillMode and fullCover are passed as ints, while ReplaceView passes its fill mode as a
		/// byte.
		/// </summary>
		internal static void ExtractVector(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			RegistryDictionary.activeSyncObject(graphics, brush, path, fillMode, fullCover);
		}

		internal static void UpdateAction(IntPtr graphics, IntPtr pattern, double alpha)
		{
			RegistryDictionary.propStore(graphics, pattern, alpha);
		}

		internal static void ReplaceView(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			RegistryDictionary.currentVersion(graphics, path, pen, fillMode, isTextPath);
		}

		internal static void DeleteGroup(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			RegistryDictionary.pathDisposed(graphics, x1, y1, x2, y2);
		}

		internal static void ReduceNetwork(IntPtr graphics, IntPtr softMask)
		{
			RegistryDictionary.parentPropStore(graphics, softMask);
		}

		/// <summary>
		/// Returns a rectangle through the four ref arguments; whatever values the caller passes in
		/// are overwritten by whatever the native side writes.
		/// </summary>
		internal static void UnregisterMenu(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			RegistryDictionary.handlerID(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		internal static void QuoteToolbox(IntPtr graphics, IntPtr surface, int x, int y)
		{
			RegistryDictionary.activeFilter(graphics, surface, x, y);
		}

		/// <summary>
		/// Shares an export with ExtractAspect. This variant marshals a managed array, so pixel
		/// data can come straight from a byte buffer without pinning it by hand.
		/// </summary>
		internal static void ShowMenu(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.windowCache(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// The pointer variant of ShowMenu. The pixel memory must remain valid until the call
		/// returns.
		/// </summary>
		internal static void ExtractAspect(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.previousName(graphics, imageData, width, height, stride, alpha);
		}

		internal static void FreeDirectory(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.handlerHeader(graphics, imageData, width, height, stride, alpha);
		}

		internal static void JoinBitmap(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.reasonSet(graphics, imageData, width, height, stride, alpha);
		}

		internal static void ChangeDisk(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.parentGenerator(graphics, imageData, width, height, stride, alpha);
		}

		internal static void NavigateAssembly(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.syncObjectSet(graphics, imageData, width, height, stride, alpha);
		}

		internal static void CloneComponent(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.cancelHeader(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DisconnectStore(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.currentContainer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void SplitConfig(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.filterSet(graphics, imageData, width, height, stride, alpha);
		}

		internal static void FreePane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.parentAddress(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DisableCommand(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.parentNames(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DeployProject(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			RegistryDictionary.nextData(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// For example, 100 rows with a stride of 400 bytes need at least 40000 bytes in imageData;
		/// only the pointer and the dimensions reach the native side.
		/// </summary>
		internal static void DetachClient(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			RegistryDictionary.addressMap(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Same export as DetachClient, but the pixels come as a raw pointer while the palette is
		/// still a managed array.
		/// </summary>
		internal static void RebuildNetwork(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			RegistryDictionary.lastSession(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		internal static void ProcessDomain(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			RegistryDictionary.handlerList(graphics, imageData, width, height, stride, palette, alpha);
		}

		internal static void ResolveDrive(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			RegistryDictionary.valuesCache(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// The colors arrive as packed uint values, not as separate channel doubles like the brush
		/// and pen setters. extend is passed through as an int.
		/// </summary>
		internal static void DeployTreeNode(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			RegistryDictionary.timerPosition(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		internal static void EditDockingPane(IntPtr graphics, IntPtr surface, double alpha)
		{
			RegistryDictionary.messageDisposed(graphics, surface, alpha);
		}

		/// <summary>
		/// Returns a new handle built from a color value; the caller holds the returned pointer.
		/// </summary>
		internal static IntPtr UncheckBuilder(MethodDictionary.MenuItemCollection color)
		{
			return RegistryDictionary.handlerInstance(color);
		}

		internal static void ReduceFile(IntPtr brush)
		{
			RegistryDictionary.rootCategory(brush);
		}

		internal static void SaveProject(IntPtr brush, double a, double r, double g, double b)
		{
			RegistryDictionary.uriLength(brush, a, r, g, b);
		}

		internal static void HideRegistry(IntPtr brush, IntPtr pattern)
		{
			RegistryDictionary.keywordsSet(brush, pattern);
		}

		/// <summary>
		/// Creates a native object sized by the two counts and returns its handle.
		/// </summary>
		internal static IntPtr JoinCondition(int operatorCount, int operandCount)
		{
			return RegistryDictionary.parentSyncObject(operatorCount, operandCount);
		}

		internal static void Detach(IntPtr path)
		{
			RegistryDictionary.addressCollection(path);
		}

		internal static void FindSolution(IntPtr path, double x, double y)
		{
			RegistryDictionary.syncObjectEnabled(path, x, y);
		}

		internal static void ToggleBitmap(IntPtr path, double x, double y)
		{
			RegistryDictionary.windowID(path, x, y);
		}

		internal static void UnregisterXmlFile(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			RegistryDictionary.managerHandle(path, x1, y1, x2, y2, x3, y3);
		}

		internal static void BuildCommand(IntPtr path)
		{
			RegistryDictionary.outputInstance(path);
		}

		/// <summary>
		/// operatorCount and operandCount must not exceed the lengths of their arrays, because the
		/// native side relies on the counts alone. Any native writes come back into both arrays.
		/// </summary>
		internal static void ViewTreeNode(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount)
		{
			RegistryDictionary.uriID(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// Passes every argument by position to the QueueSet delegate; the order matches that
		/// signature exactly.
		/// </summary>
		internal static IntPtr ReplaceDevice(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return RegistryDictionary.childId(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		internal static void EnableWindow(IntPtr pattern)
		{
			RegistryDictionary.lockInstance(pattern);
		}

		/// <summary>
		/// Takes a color value and a width and returns a new handle.
		/// </summary>
		internal static IntPtr SearchFunction(MethodDictionary.MenuItemCollection color, double width)
		{
			return RegistryDictionary.activeSession(color, width);
		}

		internal static void FormatActivity(IntPtr pen)
		{
			RegistryDictionary.categoryDisposed(pen);
		}

		internal static void AddPlugin(IntPtr pen, double a, double r, double g, double b)
		{
			RegistryDictionary.optionsHandle(pen, a, r, g, b);
		}

		/// <summary>
		/// dashPatternCount tells the native side how many entries of dashPattern to read. For
		/// example, an array {3, 2} with a count of 2 passes both values.
		/// </summary>
		internal static void PublishDrive(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			RegistryDictionary.idPosition(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		internal static void DeployAddin(IntPtr pen, IntPtr pattern)
		{
			RegistryDictionary.handlerLength(pen, pattern);
		}

		/// <summary>
		/// Needs no surface, only two corner points, and returns a new handle; ToggleDirectory has
		/// the same shape but is bound to a different export.
		/// </summary>
		internal static IntPtr ReduceDrive(int x1, int y1, int x2, int y2)
		{
			return RegistryDictionary.cancelCollection(x1, y1, x2, y2);
		}

		/// <summary>
		/// Takes a source surface and a rectangle and returns a new handle; OrderStream has the
		/// same signature but is bound to another export.
		/// </summary>
		internal static IntPtr ProcessTeltanex(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return RegistryDictionary.variableList(surface, x1, y1, x2, y2);
		}

		internal static IntPtr ToggleDirectory(int x1, int y1, int x2, int y2)
		{
			return RegistryDictionary.filterCount(x1, y1, x2, y2);
		}

		internal static IntPtr OrderStream(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return RegistryDictionary.lastOutput(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Passes only the surface handle, so whatever the native side does is applied to that
		/// handle.
		/// </summary>
		internal static void ProcessVector(IntPtr surface)
		{
			RegistryDictionary.addressCache(surface);
		}

		internal static void UncheckActivity(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			RegistryDictionary.childLock(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Marshaling brings native writes back into dest, so the caller must supply an array large
		/// enough for what the surface produces.
		/// </summary>
		internal static void SortMenu(IntPtr surface, [In][Out] byte[] dest)
		{
			RegistryDictionary.currentFilter(surface, dest);
		}

		/// <summary>
		/// Same shape as SortMenu, but dest is marked [In] only.
		/// </summary>
		internal static void Join(IntPtr surface, [In] byte[] dest)
		{
			RegistryDictionary.currentKeywords(surface, dest);
		}
	}
}
