/*
 * Binds a set of unmanaged cdecl entry points to managed delegates and exposes each one through an
 * internal static method that only forwards its arguments and return value. A handle held in the
 * Lazy field lastPath is obtained once through OptionsConverter.ConnectActivity. ShowActivity
 * pairs that handle with a name string returned by TextFileEventArgs.ConnectActivity and asks
 * OptionsConverter.OrderDockingPane for a delegate of the requested type. Each delegate field is
 * filled by the type initializer, so all lookups happen before any forwarding method can run. The
 * forwarding methods reuse the field names as parameter names, so the parameter names in the
 * delegate declarations at the end are the ones that describe each argument.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// Has no instance state: everything is static, and the delegate fields are assigned only by
	/// their initializers. Because there is no static constructor, the runtime may run these
	/// initializers at any point before a static field is first read, and it runs them only once
	/// even under concurrent access. If any initializer throws, the type fails to initialize and
	/// every later access throws TypeInitializationException, so one failed lookup disables every
	/// method here.
	/// </summary>
	internal class DockingPaneConverter
	{
		private const string lastFont = "Mivoza.Graphics.Aurora";
		
		/// <summary>
		/// Must stay declared above every ShowActivity field. Static initializers run in textual
		/// order and each ShowActivity call reads lastPath.Value, so moving this line below them
		/// would leave it null and the initializers would throw NullReferenceException. The Lazy
		/// defers OptionsConverter.ConnectActivity until the first lookup and then hands the same
		/// handle to all later lookups. With default Lazy settings the factory runs at most once
		/// across threads, and if it throws, that exception is cached and rethrown on every later
		/// Value read.
		/// </summary>
		private static readonly Lazy<IntPtr> lastPath = new Lazy<IntPtr>(() => OptionsConverter.ConnectActivity<DockingPaneConverter>(TextFileEventArgs.ConnectActivity(3882)));
		
		/// <summary>
		/// Every field from here on follows one pattern: the number goes to
		/// TextFileEventArgs.ConnectActivity, the returned string is the lookup name, and the
		/// delegate type given to ShowActivity decides how arguments are marshaled. Nothing in this
		/// class checks a delegate type against the native signature, so a mismatch shows up only
		/// when the call is made. This one returns an IntPtr for a surface handle and is used by
		/// OpenStore.
		/// </summary>
		private static DeploymentHelper wrapperCount = ShowActivity<DeploymentHelper>(TextFileEventArgs.ConnectActivity(1589));

		/// <summary>
		/// propStoreHeader, handlerHandle and nameHandle all take a handle plus six doubles named
		/// m11 to ty, but each is looked up under a different name. Swapping which field a
		/// forwarding method calls would silently run a different entry point with the same
		/// arguments.
		/// </summary>
		private static ReferenceSettings propStoreHeader = ShowActivity<ReferenceSettings>(TextFileEventArgs.ConnectActivity(1622));

		private static DriveCollection handlerHandle = ShowActivity<DriveCollection>(TextFileEventArgs.ConnectActivity(1679));

		private static NodeSite wrapperMap = ShowActivity<NodeSite>(TextFileEventArgs.ConnectActivity(1738));

		/// <summary>
		/// QueueTable takes its colour components in r, g, b, a order, so DeleteToolbox passes its
		/// four doubles in that order.
		/// </summary>
		private static QueueTable rootUrl = ShowActivity<QueueTable>(TextFileEventArgs.ConnectActivity(1773));

		/// <summary>
		/// The only (graphics, id) delegate here that returns a value; ClearEditor passes the Int32
		/// back unchanged, while previousNode below takes the same inputs and returns nothing.
		/// </summary>
		private static BookmarkAttribute urlHandle = ShowActivity<BookmarkAttribute>(TextFileEventArgs.ConnectActivity(1804));

		private static AddinFactory previousNode = ShowActivity<AddinFactory>(TextFileEventArgs.ConnectActivity(1859));

		private static RegistryStack handlerInstance = ShowActivity<RegistryStack>(TextFileEventArgs.ConnectActivity(1920));

		private static BuilderTable nameHandle = ShowActivity<BuilderTable>(TextFileEventArgs.ConnectActivity(1965));

		/// <summary>
		/// pathSet and lockEnabled take six doubles by ref, so the native code can both read and
		/// overwrite the caller's variables; CloneAction and RebuildResource pass the caller's refs
		/// straight through.
		/// </summary>
		private static AssemblyAttribute pathSet = ShowActivity<AssemblyAttribute>(TextFileEventArgs.ConnectActivity(2004));

		private static GroupConverter lockEnabled = ShowActivity<GroupConverter>(TextFileEventArgs.ConnectActivity(2061));

		private static FunctionDesigner versionEnabled = ShowActivity<FunctionDesigner>(TextFileEventArgs.ConnectActivity(2100));

		private static DockingPaneInfo userDataCollection = ShowActivity<DockingPaneInfo>(TextFileEventArgs.ConnectActivity(2141));

		private static TextFileAttribute lastManager = ShowActivity<TextFileAttribute>(TextFileEventArgs.ConnectActivity(2178));

		private static MenuItemStack sessionPosition = ShowActivity<MenuItemStack>(TextFileEventArgs.ConnectActivity(2237));

		private static ActionManager fontInitialized = ShowActivity<ActionManager>(TextFileEventArgs.ConnectActivity(2280));

		private static Addin currentReason = ShowActivity<Addin>(TextFileEventArgs.ConnectActivity(2333));

		private static MenuItemSettings lineHandle = ShowActivity<MenuItemSettings>(TextFileEventArgs.ConnectActivity(2376));

		private static RegistryResolver idID = ShowActivity<RegistryResolver>(TextFileEventArgs.ConnectActivity(2423));

		/// <summary>
		/// From here on, fields come in pairs that share the same number and differ only in the
		/// type of the imageData parameter: byte[] in the first field of each pair, IntPtr in the
		/// second. This lets callers pass either a managed array or an existing native pointer.
		/// </summary>
		private static TextFileInvoker syncObject = ShowActivity<TextFileInvoker>(TextFileEventArgs.ConnectActivity(2466));
		/// <summary>
		/// Pair partner of syncObject: same number, but imageData is an IntPtr.
		/// </summary>
		private static MenuLayout parentId = ShowActivity<MenuLayout>(TextFileEventArgs.ConnectActivity(2466));

		/// <summary>
		/// queryToken takes imageData as byte[]; messageSet below takes an IntPtr with the same
		/// number.
		/// </summary>
		private static XmlFileEventArgs queryToken = ShowActivity<XmlFileEventArgs>(TextFileEventArgs.ConnectActivity(2511));
		
		private static AspectSerializer messageSet = ShowActivity<AspectSerializer>(TextFileEventArgs.ConnectActivity(2511));

		/// <summary>
		/// versionHandle takes byte[] image data; cancelList below takes an IntPtr with the same
		/// number.
		/// </summary>
		private static XmlFileSite versionHandle = ShowActivity<XmlFileSite>(TextFileEventArgs.ConnectActivity(2556));

		private static BookmarkProvider cancelList = ShowActivity<BookmarkProvider>(TextFileEventArgs.ConnectActivity(2556));

		/// <summary>
		/// nextNames takes byte[] image data; userData below takes an IntPtr with the same number.
		/// </summary>
		private static EditorSettings nextNames = ShowActivity<EditorSettings>(TextFileEventArgs.ConnectActivity(2603));

		private static ProcessOptions userData = ShowActivity<ProcessOptions>(TextFileEventArgs.ConnectActivity(2603));

		/// <summary>
		/// outputAvailable takes byte[] image data; url below takes an IntPtr with the same number.
		/// </summary>
		private static TemplateOptions outputAvailable = ShowActivity<TemplateOptions>(TextFileEventArgs.ConnectActivity(2666));

		private static FormScope url = ShowActivity<FormScope>(TextFileEventArgs.ConnectActivity(2666));

		/// <summary>
		/// urlPosition takes byte[] image data; namesCount below takes an IntPtr with the same
		/// number.
		/// </summary>
		private static DatabaseProvider urlPosition = ShowActivity<DatabaseProvider>(TextFileEventArgs.ConnectActivity(2725));

		private static ToolbarInfo namesCount = ShowActivity<ToolbarInfo>(TextFileEventArgs.ConnectActivity(2725));

		/// <summary>
		/// childNames and windowMap also take a byte[] palette and a bits count after stride. They
		/// still differ only in how imageData is passed.
		/// </summary>
		private static SelectionAttribute childNames = ShowActivity<SelectionAttribute>(TextFileEventArgs.ConnectActivity(2772));

		private static ProcessList windowMap = ShowActivity<ProcessList>(TextFileEventArgs.ConnectActivity(2772));

		/// <summary>
		/// versionCache and valuesEnabled take a byte[] palette but no bits count. They differ only
		/// in how imageData is passed.
		/// </summary>
		private static ViewStack versionCache = ShowActivity<ViewStack>(TextFileEventArgs.ConnectActivity(2849));

		private static AssemblyToken valuesEnabled = ShowActivity<AssemblyToken>(TextFileEventArgs.ConnectActivity(2849));

		/// <summary>
		/// EmulatorResolver takes two points, two UInt32 colours and an Int32 extend value;
		/// ChangeCommand forwards to it.
		/// </summary>
		private static EmulatorResolver addressAvailable = ShowActivity<EmulatorResolver>(TextFileEventArgs.ConnectActivity(2922));

		private static MenuService dataHeader = ShowActivity<MenuService>(TextFileEventArgs.ConnectActivity(2979));

		/// <summary>
		/// urlHeader and filterInitialized take an AddinStream.WindowOptions by value and return an
		/// IntPtr. filterInitialized also takes a width.
		/// </summary>
		private static FunctionSite urlHeader = ShowActivity<FunctionSite>(TextFileEventArgs.ConnectActivity(3024));

		private static FunctionStack childKeywords = ShowActivity<FunctionStack>(TextFileEventArgs.ConnectActivity(3051));

		/// <summary>
		/// TeltanexConverter puts alpha first, unlike rootUrl's QueueTable.
		/// </summary>
		private static TeltanexConverter previousContainer = ShowActivity<TeltanexConverter>(TextFileEventArgs.ConnectActivity(3080));

		private static ImageLoader syncObjectCollection = ShowActivity<ImageLoader>(TextFileEventArgs.ConnectActivity(3111));

		/// <summary>
		/// userDataPosition returns an IntPtr built from an operator count and an operand count.
		/// uriPosition further down fills operator and operand arrays for a path handle.
		/// </summary>
		private static MemoryContext userDataPosition = ShowActivity<MemoryContext>(TextFileEventArgs.ConnectActivity(3146));

		private static DialogType queryList = ShowActivity<DialogType>(TextFileEventArgs.ConnectActivity(3171));

		private static BuilderSite addressInstance = ShowActivity<BuilderSite>(TextFileEventArgs.ConnectActivity(3198));

		private static GroupSite firstUrl = ShowActivity<GroupSite>(TextFileEventArgs.ConnectActivity(3223));

		private static DomainLayout nextColor = ShowActivity<DomainLayout>(TextFileEventArgs.ConnectActivity(3248));

		private static AssistantDesigner queryHeader = ShowActivity<AssistantDesigner>(TextFileEventArgs.ConnectActivity(3275));

		private static StubLoader uriPosition = ShowActivity<StubLoader>(TextFileEventArgs.ConnectActivity(3312));

		/// <summary>
		/// ResourceConverter has fourteen parameters and SaveNetwork forwards all of them
		/// positionally, so their order here and there must match.
		/// </summary>
		private static ResourceConverter wrapperCollection = ShowActivity<ResourceConverter>(TextFileEventArgs.ConnectActivity(3339));

		private static ActionDictionary activeFont = ShowActivity<ActionDictionary>(TextFileEventArgs.ConnectActivity(3370));

		private static CommanselneNoer filterInitialized = ShowActivity<CommanselneNoer>(TextFileEventArgs.ConnectActivity(3403));

		private static AssemblyConverter timerHeader = ShowActivity<AssemblyConverter>(TextFileEventArgs.ConnectActivity(3426));

		/// <summary>
		/// PathSet, like TeltanexConverter, takes a, r, g, b in that order, with alpha first.
		/// </summary>
		private static PathSet activeLock = ShowActivity<PathSet>(TextFileEventArgs.ConnectActivity(3451));

		/// <summary>
		/// DialogStack receives a raw Double[] together with a separate count, and PrintBuilder
		/// forwards both unchanged.
		/// </summary>
		private static DialogStack versionID = ShowActivity<DialogStack>(TextFileEventArgs.ConnectActivity(3478));

		private static ConfigHelper namesCache = ShowActivity<ConfigHelper>(TextFileEventArgs.ConnectActivity(3515));

		/// <summary>
		/// activeNames and userDataAvailable take four Int32 coordinates and no handle, and return
		/// an IntPtr.
		/// </summary>
		private static DriveOptions activeNames = ShowActivity<DriveOptions>(TextFileEventArgs.ConnectActivity(3546));

		/// <summary>
		/// currentFilter and categoryInstance take a surface handle plus four Int32 coordinates and
		/// return an IntPtr.
		/// </summary>
		private static ActionProvider currentFilter = ShowActivity<ActionProvider>(TextFileEventArgs.ConnectActivity(3585));

		private static ActivatorQueue userDataAvailable = ShowActivity<ActivatorQueue>(TextFileEventArgs.ConnectActivity(3646));

		private static MemoryFactory categoryInstance = ShowActivity<MemoryFactory>(TextFileEventArgs.ConnectActivity(3685));

		private static SolutionInvoker idLength = ShowActivity<SolutionInvoker>(TextFileEventArgs.ConnectActivity(3738));

		private static SymbolToken rootVariable = ShowActivity<SymbolToken>(TextFileEventArgs.ConnectActivity(3771));

		/// <summary>
		/// fontHandle's dest array is marshaled in both directions, so the caller reads what the
		/// native side writes into it. optionsDisposed below passes its array as [In] only.
		/// </summary>
		private static ReferenceSite fontHandle = ShowActivity<ReferenceSite>(TextFileEventArgs.ConnectActivity(3808));

		private static ActivatorEventArgs optionsDisposed = ShowActivity<ActivatorEventArgs>(TextFileEventArgs.ConnectActivity(3845));

		/// <summary>
		/// The type parameter named lastFont hides the constant of the same name inside this
		/// method, and its Delegate constraint admits only delegate types. Reading lastPath.Value
		/// here is what triggers the one-time handle lookup. Whatever
		/// OptionsConverter.OrderDockingPane returns for the name is stored in the field without
		/// further checks.
		/// </summary>
		private static lastFont ShowActivity<lastFont>(String functionName) where lastFont : Delegate
		{
			return OptionsConverter.OrderDockingPane<lastFont>(lastPath.Value, functionName);
		}

		/// <summary>
		/// Returns the native IntPtr unchanged, so a zero result reaches the caller as IntPtr.Zero.
		/// </summary>
		internal static IntPtr OpenStore(IntPtr lastFont)
		{
			return wrapperCount(lastFont);
		}

		/// <summary>
		/// The field is qualified with the class name because the parameter propStoreHeader hides
		/// it. Arguments map in order to m11, m12, m21, m22, tx and ty; for example
		/// ToggleOptions(g, 1, 0, 0, 1, 10, 20) passes m11 = 1, m22 = 1, tx = 10 and ty = 20.
		/// </summary>
		internal static void ToggleOptions(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, Double wrapperMap, Double rootUrl)
		{
			DockingPaneConverter.propStoreHeader(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
		}

		/// <summary>
		/// Qualified for the same reason as ToggleOptions: the parameter handlerHandle hides the
		/// field of that name. The six doubles map to m11 through ty.
		/// </summary>
		internal static void ToggleStream(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, Double wrapperMap, Double rootUrl)
		{
			DockingPaneConverter.handlerHandle(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
		}

		/// <summary>
		/// Forwards only the graphics handle.
		/// </summary>
		internal static void SplitCommand(IntPtr lastFont)
		{
			wrapperMap(lastFont);
		}

		/// <summary>
		/// Maps lastPath to r, wrapperCount to g, propStoreHeader to b and handlerHandle to a.
		/// </summary>
		internal static void DeleteToolbox(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle)
		{
			rootUrl(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// Returns the Int32 from the native call as is.
		/// </summary>
		internal static Int32 ClearEditor(IntPtr lastFont, Int32 lastPath)
		{
			return urlHandle(lastFont, lastPath);
		}

		internal static void ListCondition(IntPtr lastFont, Int32 lastPath)
		{
			previousNode(lastFont, lastPath);
		}

		internal static void UpdatePane(IntPtr lastFont, Int32 lastPath)
		{
			handlerInstance(lastFont, lastPath);
		}

		/// <summary>
		/// Same six-double matrix layout as ToggleOptions, but bound to a different entry point.
		/// </summary>
		internal static void ShowSelection(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, Double wrapperMap, Double rootUrl)
		{
			nameHandle(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
		}

		/// <summary>
		/// All six doubles go through by ref, so after the call the caller's variables hold
		/// whatever the native side wrote. For example, if the native side writes 2 into m11, the
		/// variable passed as lastPath reads 2 afterwards.
		/// </summary>
		internal static void CloneAction(IntPtr lastFont, ref Double lastPath, ref Double wrapperCount, ref Double propStoreHeader, ref Double handlerHandle, ref Double wrapperMap, ref Double rootUrl)
		{
			pathSet(lastFont, ref lastPath, ref wrapperCount, ref propStoreHeader, ref handlerHandle, ref wrapperMap, ref rootUrl);
		}

		/// <summary>
		/// Same ref behaviour as CloneAction, bound to a different entry point.
		/// </summary>
		internal static void RebuildResource(IntPtr lastFont, ref Double lastPath, ref Double wrapperCount, ref Double propStoreHeader, ref Double handlerHandle, ref Double wrapperMap, ref Double rootUrl)
		{
			lockEnabled(lastFont, ref lastPath, ref wrapperCount, ref propStoreHeader, ref handlerHandle, ref wrapperMap, ref rootUrl);
		}

		/// <summary>
		/// Arguments map to graphics, pen and path.
		/// </summary>
		internal static void ResolveTextFile(IntPtr lastFont, IntPtr lastPath, IntPtr wrapperCount)
		{
			versionEnabled(lastFont, lastPath, wrapperCount);
		}

		/// <summary>
		/// Arguments map to graphics, brush, path, fillMode and fullCover. Both flags are plain
		/// Int32 values.
		/// </summary>
		internal static void IncreasePage(IntPtr lastFont, IntPtr lastPath, IntPtr wrapperCount, Int32 propStoreHeader, Int32 handlerHandle)
		{
			userDataCollection(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// Arguments map to graphics, pattern and alpha.
		/// </summary>
		internal static void UpdateStub(IntPtr lastFont, IntPtr lastPath, Double wrapperCount)
		{
			lastManager(lastFont, lastPath, wrapperCount);
		}

		/// <summary>
		/// fillMode and isTextPath are passed as single bytes, so values above 255 cannot be
		/// expressed by the caller.
		/// </summary>
		internal static void FormatActivator(IntPtr lastFont, IntPtr lastPath, IntPtr wrapperCount, Byte propStoreHeader, Byte handlerHandle)
		{
			sessionPosition(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// The four Int32 values map to x1, y1, x2 and y2.
		/// </summary>
		internal static void OrderStream(IntPtr lastFont, Int32 lastPath, Int32 wrapperCount, Int32 propStoreHeader, Int32 handlerHandle)
		{
			fontInitialized(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// The second handle maps to softMask.
		/// </summary>
		internal static void SortStream(IntPtr lastFont, IntPtr lastPath)
		{
			currentReason(lastFont, lastPath);
		}

		/// <summary>
		/// The four coordinates are passed by ref, so the native side writes x1, y1, x2 and y2 back
		/// into the caller's variables.
		/// </summary>
		internal static void ExitOutline(IntPtr lastFont, ref Int32 lastPath, ref Int32 wrapperCount, ref Int32 propStoreHeader, ref Int32 handlerHandle)
		{
			lineHandle(lastFont, ref lastPath, ref wrapperCount, ref propStoreHeader, ref handlerHandle);
		}

		/// <summary>
		/// Arguments map to graphics, surface, x and y.
		/// </summary>
		internal static void ListControl(IntPtr lastFont, IntPtr lastPath, Int32 wrapperCount, Int32 propStoreHeader)
		{
			idID(lastFont, lastPath, wrapperCount, propStoreHeader);
		}

		/// <summary>
		/// Managed-array variant: lastPath is the image buffer, then width, height, stride and
		/// alpha. ClearTemplate is the same call with a native pointer.
		/// </summary>
		internal static void ConnectTextFile(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			syncObject(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// Pointer variant of ConnectTextFile. The pointer must stay valid for the duration of the
		/// call, since nothing here pins or owns it.
		/// </summary>
		internal static void ClearTemplate(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			parentId(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// Byte[] variant; ToggleAssembly is its IntPtr counterpart.
		/// </summary>
		internal static void NavigateConfig(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			queryToken(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		internal static void ToggleAssembly(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			messageSet(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// Byte[] variant; ClonePackage is its IntPtr counterpart.
		/// </summary>
		internal static void ReduceToolbar(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			versionHandle(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		internal static void ClonePackage(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			cancelList(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// Byte[] variant; EnableGroup is its IntPtr counterpart.
		/// </summary>
		internal static void IncreaseCommand(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			nextNames(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		internal static void EnableGroup(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			userData(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// Byte[] variant; LoadResource is its IntPtr counterpart.
		/// </summary>
		internal static void PrintAspect(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			outputAvailable(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		internal static void LoadResource(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			url(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// Byte[] variant; FreeOptions is its IntPtr counterpart.
		/// </summary>
		internal static void UnregisterOutline(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			urlPosition(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		internal static void FreeOptions(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, Double wrapperMap)
		{
			namesCount(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
		}

		/// <summary>
		/// wrapperMap is the palette array and rootUrl the bits value, with urlHandle as alpha.
		/// JoinFile takes the image as an IntPtr but still takes the palette as byte[].
		/// </summary>
		internal static void ExitAction(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, [In] Byte[] wrapperMap, UInt32 rootUrl, Double urlHandle)
		{
			childNames(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle);
		}

		internal static void JoinFile(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, [In] Byte[] wrapperMap, UInt32 rootUrl, Double urlHandle)
		{
			windowMap(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle);
		}

		/// <summary>
		/// wrapperMap is the palette and rootUrl the alpha. UnregisterFunction is the IntPtr-image
		/// counterpart.
		/// </summary>
		internal static void ToggleXmlFile(IntPtr lastFont, [In] Byte[] lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, [In] Byte[] wrapperMap, Double rootUrl)
		{
			versionCache(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
		}

		internal static void UnregisterFunction(IntPtr lastFont, IntPtr lastPath, UInt32 wrapperCount, UInt32 propStoreHeader, Int32 handlerHandle, [In] Byte[] wrapperMap, Double rootUrl)
		{
			valuesEnabled(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
		}

		/// <summary>
		/// Maps to x1, y1, x2, y2, then startColor and endColor as UInt32, then extend.
		/// </summary>
		internal static void ChangeCommand(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, UInt32 wrapperMap, UInt32 rootUrl, Int32 urlHandle)
		{
			addressAvailable(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle);
		}

		/// <summary>
		/// Arguments map to graphics, surface and alpha.
		/// </summary>
		internal static void ViewNetwork(IntPtr lastFont, IntPtr lastPath, Double wrapperCount)
		{
			dataHeader(lastFont, lastPath, wrapperCount);
		}

		/// <summary>
		/// Passes the AddinStream.WindowOptions value through as color and returns the native
		/// IntPtr unchanged.
		/// </summary>
		internal static IntPtr ReduceProject(AddinStream.WindowOptions lastFont)
		{
			return urlHeader(lastFont);
		}

		internal static void QuoteCondition(IntPtr lastFont)
		{
			childKeywords(lastFont);
		}

		/// <summary>
		/// The four doubles map to a, r, g and b for a brush handle.
		/// </summary>
		internal static void ReduceAssembly(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle)
		{
			previousContainer(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// Arguments map to brush and pattern.
		/// </summary>
		internal static void SplitAssistant(IntPtr lastFont, IntPtr lastPath)
		{
			syncObjectCollection(lastFont, lastPath);
		}

		/// <summary>
		/// Arguments map to operatorCount and operandCount, and the resulting IntPtr is returned
		/// unchanged.
		/// </summary>
		internal static IntPtr GenerateBuilder(Int32 lastFont, Int32 lastPath)
		{
			return userDataPosition(lastFont, lastPath);
		}

		internal static void AttachFunction(IntPtr lastFont)
		{
			queryList(lastFont);
		}

		/// <summary>
		/// Arguments map to path, x and y; FreeTextFile has the same shape but a different entry
		/// point.
		/// </summary>
		internal static void UnregisterDatabase(IntPtr lastFont, Double lastPath, Double wrapperCount)
		{
			addressInstance(lastFont, lastPath, wrapperCount);
		}

		internal static void FreeTextFile(IntPtr lastFont, Double lastPath, Double wrapperCount)
		{
			firstUrl(lastFont, lastPath, wrapperCount);
		}

		/// <summary>
		/// The six doubles map to three points, x1/y1, x2/y2 and x3/y3, for a path handle.
		/// </summary>
		internal static void GenerateMenuItem(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, Double wrapperMap, Double rootUrl)
		{
			nextColor(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl);
		}

		internal static void NavigateClient(IntPtr lastFont)
		{
			queryHeader(lastFont);
		}

		/// <summary>
		/// Both arrays are marshaled in both directions, and the native side is told their sizes
		/// only through wrapperCount and handlerHandle. Those counts must not exceed the array
		/// lengths, because no check is made here.
		/// </summary>
		internal static void HideMethod(IntPtr lastFont, [Out] [In] Byte[] lastPath, Int32 wrapperCount, [Out] [In] Double[] propStoreHeader, Int32 handlerHandle)
		{
			uriPosition(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// Maps lastPath and wrapperCount to xStep and yStep, the next four to the bounding box,
		/// the next six to the matrix and versionEnabled to argbFill.
		/// </summary>
		internal static IntPtr SaveNetwork(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, Double wrapperMap, Double rootUrl, Double urlHandle, Double previousNode, Double handlerInstance, Double nameHandle, Double pathSet, Double lockEnabled, Int32 versionEnabled)
		{
			return wrapperCollection(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle, previousNode, handlerInstance, nameHandle, pathSet, lockEnabled, versionEnabled);
		}

		internal static void CheckOutline(IntPtr lastFont)
		{
			activeFont(lastFont);
		}

		/// <summary>
		/// color is passed by value together with width, and the resulting IntPtr is returned
		/// unchanged.
		/// </summary>
		internal static IntPtr ChangePackage(AddinStream.WindowOptions lastFont, Double lastPath)
		{
			return filterInitialized(lastFont, lastPath);
		}

		internal static void ChangeDrive(IntPtr lastFont)
		{
			timerHeader(lastFont);
		}

		/// <summary>
		/// The doubles map to a, r, g and b for a pen handle.
		/// </summary>
		internal static void GenerateDockingPane(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle)
		{
			activeLock(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// Maps to a, r, g, b, width and dashOffset, then urlHandle as dashPattern, previousNode as
		/// dashPatternCount, handlerInstance as lineCap, nameHandle as lineJoin and pathSet as
		/// miterLimit.
		/// </summary>
		internal static void PrintBuilder(IntPtr lastFont, Double lastPath, Double wrapperCount, Double propStoreHeader, Double handlerHandle, Double wrapperMap, Double rootUrl, Double[] urlHandle, Int32 previousNode, Int32 handlerInstance, Int32 nameHandle, Double pathSet)
		{
			versionID(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle, previousNode, handlerInstance, nameHandle, pathSet);
		}

		/// <summary>
		/// Arguments map to pen and pattern.
		/// </summary>
		internal static void CheckToolbox(IntPtr lastFont, IntPtr lastPath)
		{
			namesCache(lastFont, lastPath);
		}

		/// <summary>
		/// Takes four Int32 coordinates without any handle and returns an IntPtr.
		/// </summary>
		internal static IntPtr SplitXmlFile(Int32 lastFont, Int32 lastPath, Int32 wrapperCount, Int32 propStoreHeader)
		{
			return activeNames(lastFont, lastPath, wrapperCount, propStoreHeader);
		}

		/// <summary>
		/// Takes a surface handle plus four Int32 coordinates and returns an IntPtr; HideAction has
		/// the same shape but a different entry point.
		/// </summary>
		internal static IntPtr FreeConfig(IntPtr lastFont, Int32 lastPath, Int32 wrapperCount, Int32 propStoreHeader, Int32 handlerHandle)
		{
			return currentFilter(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		internal static IntPtr ExitEditor(Int32 lastFont, Int32 lastPath, Int32 wrapperCount, Int32 propStoreHeader)
		{
			return userDataAvailable(lastFont, lastPath, wrapperCount, propStoreHeader);
		}

		internal static IntPtr HideAction(IntPtr lastFont, Int32 lastPath, Int32 wrapperCount, Int32 propStoreHeader, Int32 handlerHandle)
		{
			return categoryInstance(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// Forwards only the surface handle.
		/// </summary>
		internal static void ConnectPane(IntPtr lastFont)
		{
			idLength(lastFont);
		}

		/// <summary>
		/// Surface plus four Int32 coordinates, with no return value.
		/// </summary>
		internal static void DeployWindow(IntPtr lastFont, Int32 lastPath, Int32 wrapperCount, Int32 propStoreHeader, Int32 handlerHandle)
		{
			rootVariable(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
		}

		/// <summary>
		/// The destination array is marshaled in both directions, so the caller reads the native
		/// output from it.
		/// </summary>
		internal static void ListImage(IntPtr lastFont, [Out] [In] Byte[] lastPath)
		{
			fontHandle(lastFont, lastPath);
		}

		/// <summary>
		/// The array is passed as [In] only, unlike ListImage.
		/// </summary>
		internal static void EnableBookmark(IntPtr lastFont, [In] Byte[] lastPath)
		{
			optionsDisposed(lastFont, lastPath);
		}

		#region Function delegates
			
		/// <summary>
		/// Every delegate below is declared cdecl, so the native exports must use that convention;
		/// on 32-bit x86 a mismatch leaves the stack cleaned up by the wrong side. These delegates
		/// only carry outgoing calls, and their parameter names are the only place the argument
		/// meanings are spelled out.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActionDictionary(IntPtr pattern);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActionManager(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ActionProvider(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivatorEventArgs(IntPtr surface, [In] Byte[] dest);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ActivatorQueue(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void Addin(IntPtr graphics, IntPtr softMask);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AddinFactory(IntPtr graphics, Int32 id);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AspectSerializer(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		/// <summary>
		/// GroupConverter has the same by-ref matrix shape; the native side may write through each
		/// ref.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssemblyAttribute(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssemblyConverter(IntPtr pen);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssemblyToken(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssistantDesigner(IntPtr path);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate Int32 BookmarkAttribute(IntPtr graphics, Int32 id);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BookmarkProvider(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BuilderSite(IntPtr path, Double x, Double y);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BuilderTable(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr CommanselneNoer(AddinStream.WindowOptions color, Double width);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConfigHelper(IntPtr pen, IntPtr pattern);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DatabaseProvider(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr DeploymentHelper(IntPtr surface);

		/// <summary>
		/// dashPattern carries no marshaling attribute and its length is given only by
		/// dashPatternCount.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DialogStack(IntPtr pen, Double a, Double r, Double g, Double b, Double width, Double dashOffset, Double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, Double miterLimit);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DialogType(IntPtr path);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DockingPaneInfo(IntPtr graphics, IntPtr brush, IntPtr path, Int32 fillMode, Int32 fullCover);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DomainLayout(IntPtr path, Double x1, Double y1, Double x2, Double y2, Double x3, Double y3);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DriveCollection(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr DriveOptions(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void EditorSettings(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void EmulatorResolver(IntPtr graphics, Double x1, Double y1, Double x2, Double y2, UInt32 startColor, UInt32 endColor, Int32 extend);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void FormScope(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void FunctionDesigner(IntPtr graphics, IntPtr pen, IntPtr path);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr FunctionSite(AddinStream.WindowOptions color);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void FunctionStack(IntPtr brush);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void GroupConverter(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void GroupSite(IntPtr path, Double x, Double y);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ImageLoader(IntPtr brush, IntPtr pattern);

		/// <summary>
		/// Takes only two counts and returns an IntPtr.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr MemoryContext(Int32 operatorCount, Int32 operandCount);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr MemoryFactory(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

		/// <summary>
		/// All four coordinates are by ref, so they are read and written in place.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MenuItemSettings(IntPtr graphics, ref Int32 x1, ref Int32 y1, ref Int32 x2, ref Int32 y2);

		/// <summary>
		/// fillMode and isTextPath are one byte each.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MenuItemStack(IntPtr graphics, IntPtr path, IntPtr pen, Byte fillMode, Byte isTextPath);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MenuLayout(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MenuService(IntPtr graphics, IntPtr surface, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void NodeSite(IntPtr graphics);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PathSet(IntPtr pen, Double a, Double r, Double g, Double b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void TeltanexConverter(IntPtr brush, Double a, Double r, Double g, Double b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProcessList(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProcessOptions(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		/// <summary>
		/// The alpha comes last here, unlike PathSet and TeltanexConverter.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void QueueTable(IntPtr graphics, Double r, Double g, Double b, Double a);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ReferenceSettings(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ReferenceSite(IntPtr surface, [Out] [In] Byte[] dest);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void RegistryResolver(IntPtr graphics, IntPtr surface, Int32 x, Int32 y);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void RegistryStack(IntPtr graphics, Int32 blendMode);

		/// <summary>
		/// The fourteen parameters must stay in this order to match SaveNetwork's positional
		/// forwarding.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ResourceConverter(IntPtr patternBitmap, Double xStep, Double yStep, Double bboxLlx, Double bboxLly, Double bboxUrx, Double bboxUry, Double matrixM11, Double matrixM12, Double matrixM21, Double matrixM22, Double matrixTx, Double matrixTy, Int32 argbFill);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void SelectionAttribute(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void SolutionInvoker(IntPtr surface);

		/// <summary>
		/// operatorCount and operandCount describe how much of each array the native side uses.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void StubLoader(IntPtr path, [Out] [In] Byte[] operators, Int32 operatorCount, [Out] [In] Double[] operands, Int32 operandCount);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void SymbolToken(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void TemplateOptions(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void TextFileAttribute(IntPtr graphics, IntPtr pattern, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void TextFileInvoker(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ToolbarInfo(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ViewStack(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void XmlFileEventArgs(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void XmlFileSite(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);
		#endregion
	}
}

#pragma warning restore 1591
