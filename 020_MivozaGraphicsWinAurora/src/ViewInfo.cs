/*
 * Binds native entry points to managed delegates and exposes each one through an internal static
 * method that forwards its arguments and result unchanged. During type initialization every
 * delegate field calls FindNetwork, which passes the handle held by the lazy field and a name from
 * BookmarkStack.ConnectConfig to BookmarkInvoker.FindDomain and keeps the returned delegate of the
 * field's type. The delegate types in the nested DatabaseInvoker class set the cdecl convention
 * and the marshalling of each argument. The wrappers keep no state and make no checks, so null
 * pointers, short arrays and out-of-range counts reach the native side as given.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Every member is static, so the bound delegates are created once per application domain and
	/// shared by all callers and threads. The wrappers add no locking of their own.
	/// </summary>
	internal class ViewInfo
	{
		/// <summary>
		/// Every wrapper below names its first parameter userDataCount, and inside those methods
		/// the parameter hides this constant. The other wrapper parameters likewise hide the static
		/// fields of the same names, so the ViewInfo qualifier in each wrapper body is what selects
		/// the field. Where a parameter of the same name exists, removing the qualifier would not
		/// compile.
		/// </summary>
		private const string userDataCount = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Uses the default Lazy&lt;T&gt; mode, so the factory runs at most once even if several
		/// threads reach it first. If the factory throws, the exception is cached and rethrown on
		/// every later read of Value. This field must stay declared above the delegate fields:
		/// static initializers run in textual order, and a FindNetwork call that ran before this
		/// field was assigned would read Value through a null reference.
		/// </summary>
		private static readonly Lazy<IntPtr> previousUserData = new Lazy<IntPtr>(() => BookmarkInvoker.ConnectConfig<ViewInfo>(BookmarkStack.ConnectConfig(3882)));

		/// <summary>
		/// Each delegate field is assigned once, in declaration order, no later than the first use
		/// of the class. An exception thrown while resolving any one of them surfaces as a
		/// TypeInitializationException and leaves every member of ViewInfo unusable afterwards. A
		/// null result instead only breaks the wrapper that invokes that field, which throws a
		/// NullReferenceException when called.
		/// </summary>
		private static DatabaseInvoker.StreamToken propStoreID = FindNetwork<DatabaseInvoker.StreamToken>(BookmarkStack.ConnectConfig(1589));

		/// <summary>
		/// optionsPosition, firstHandler and windowPosition use three distinct delegate types with
		/// the same shape: a handle plus six doubles that the types name m11, m12, m21, m22, tx and
		/// ty. Each is resolved from a different ConnectConfig argument.
		/// </summary>
		private static DatabaseInvoker.ServerList optionsPosition = FindNetwork<DatabaseInvoker.ServerList>(BookmarkStack.ConnectConfig(1622));

		private static DatabaseInvoker.TemplateScope firstHandler = FindNetwork<DatabaseInvoker.TemplateScope>(BookmarkStack.ConnectConfig(1679));

		private static DatabaseInvoker.DeviceAttribute activeColor = FindNetwork<DatabaseInvoker.DeviceAttribute>(BookmarkStack.ConnectConfig(1738));

		/// <summary>
		/// QueueSettings orders its four doubles r, g, b, a. The AssistantToken and ProcessType
		/// fields further down take a, r, g, b instead, so the wrappers for these fields are not
		/// interchangeable even though each passes four doubles after the handle.
		/// </summary>
		private static DatabaseInvoker.QueueSettings userDataInitialized = FindNetwork<DatabaseInvoker.QueueSettings>(BookmarkStack.ConnectConfig(1773));

		private static DatabaseInvoker.StoreToken nextData = FindNetwork<DatabaseInvoker.StoreToken>(BookmarkStack.ConnectConfig(1804));

		private static DatabaseInvoker.QueueSite reasonHandle = FindNetwork<DatabaseInvoker.QueueSite>(BookmarkStack.ConnectConfig(1859));

		private static DatabaseInvoker.ActionStack parentMessage = FindNetwork<DatabaseInvoker.ActionStack>(BookmarkStack.ConnectConfig(1920));

		private static DatabaseInvoker.AddinAttribute windowPosition = FindNetwork<DatabaseInvoker.AddinAttribute>(BookmarkStack.ConnectConfig(1965));

		/// <summary>
		/// currentCaption and lastVersion take their six doubles by reference, so the native side
		/// can write a value back into each one. Their wrappers pass the caller's variables
		/// straight through.
		/// </summary>
		private static DatabaseInvoker.ActivatorLoader currentCaption = FindNetwork<DatabaseInvoker.ActivatorLoader>(BookmarkStack.ConnectConfig(2004));

		private static DatabaseInvoker.NodeLoader lastVersion = FindNetwork<DatabaseInvoker.NodeLoader>(BookmarkStack.ConnectConfig(2061));

		private static DatabaseInvoker.GroupResolver variableHandle = FindNetwork<DatabaseInvoker.GroupResolver>(BookmarkStack.ConnectConfig(2100));

		private static DatabaseInvoker.FunctionTree uriCollection = FindNetwork<DatabaseInvoker.FunctionTree>(BookmarkStack.ConnectConfig(2141));

		private static DatabaseInvoker.TemplateAttribute keywordsInitialized = FindNetwork<DatabaseInvoker.TemplateAttribute>(BookmarkStack.ConnectConfig(2178));

		private static DatabaseInvoker.PartitionService firstContainer = FindNetwork<DatabaseInvoker.PartitionService>(BookmarkStack.ConnectConfig(2237));

		private static DatabaseInvoker.PluginHelper categoryInitialized = FindNetwork<DatabaseInvoker.PluginHelper>(BookmarkStack.ConnectConfig(2280));

		private static DatabaseInvoker.BitmapContext captionHandle = FindNetwork<DatabaseInvoker.BitmapContext>(BookmarkStack.ConnectConfig(2333));

		private static DatabaseInvoker.DriveContext nextUserData = FindNetwork<DatabaseInvoker.DriveContext>(BookmarkStack.ConnectConfig(2376));

		private static DatabaseInvoker.DialogAttribute previousValues = FindNetwork<DatabaseInvoker.DialogAttribute>(BookmarkStack.ConnectConfig(2423));

		/// <summary>
		/// dataList and uriHandle are resolved from the same ConnectConfig argument. They differ
		/// only in how the image-data parameter is marshalled: a managed byte[] here and a raw
		/// IntPtr in the next field. The same pairing holds for currentMessage and colorAvailable,
		/// parentHandler and generatorToken, namesDisposed and valuesEnabled, firstQuery and
		/// addressDisposed, and namesInstance and previousCaption.
		/// </summary>
		private static DatabaseInvoker.ConfigFactory dataList = FindNetwork<DatabaseInvoker.ConfigFactory>(BookmarkStack.ConnectConfig(2466));

		private static DatabaseInvoker.PackageConverter uriHandle = FindNetwork<DatabaseInvoker.PackageConverter>(BookmarkStack.ConnectConfig(2466));

		private static DatabaseInvoker.NodeTable currentMessage = FindNetwork<DatabaseInvoker.NodeTable>(BookmarkStack.ConnectConfig(2511));

		private static DatabaseInvoker.DomainQueue colorAvailable = FindNetwork<DatabaseInvoker.DomainQueue>(BookmarkStack.ConnectConfig(2511));

		private static DatabaseInvoker.ContextStream parentHandler = FindNetwork<DatabaseInvoker.ContextStream>(BookmarkStack.ConnectConfig(2556));

		private static DatabaseInvoker.IconDesigner generatorToken = FindNetwork<DatabaseInvoker.IconDesigner>(BookmarkStack.ConnectConfig(2556));

		private static DatabaseInvoker.ToolbarAttribute namesDisposed = FindNetwork<DatabaseInvoker.ToolbarAttribute>(BookmarkStack.ConnectConfig(2603));

		private static DatabaseInvoker.DomainOptions valuesEnabled = FindNetwork<DatabaseInvoker.DomainOptions>(BookmarkStack.ConnectConfig(2603));

		private static DatabaseInvoker.OptionsStack firstQuery = FindNetwork<DatabaseInvoker.OptionsStack>(BookmarkStack.ConnectConfig(2666));

		private static DatabaseInvoker.ConditionToken addressDisposed = FindNetwork<DatabaseInvoker.ConditionToken>(BookmarkStack.ConnectConfig(2666));

		private static DatabaseInvoker.RegistryTree namesInstance = FindNetwork<DatabaseInvoker.RegistryTree>(BookmarkStack.ConnectConfig(2725));

		private static DatabaseInvoker.ViewService previousCaption = FindNetwork<DatabaseInvoker.ViewService>(BookmarkStack.ConnectConfig(2725));

		/// <summary>
		/// captionHeader and parentKeywords form another pair from one ConnectConfig argument and
		/// differ only in the image-data parameter. Both still take the palette as a managed
		/// byte[], followed by a uint that the delegate names bits.
		/// </summary>
		private static DatabaseInvoker.PluginSite captionHeader = FindNetwork<DatabaseInvoker.PluginSite>(BookmarkStack.ConnectConfig(2772));

		private static DatabaseInvoker.BookmarkInfo parentKeywords = FindNetwork<DatabaseInvoker.BookmarkInfo>(BookmarkStack.ConnectConfig(2772));

		/// <summary>
		/// idAvailable and logCount are paired in the same way: a byte[] or IntPtr image argument,
		/// a byte[] palette and no bits value.
		/// </summary>
		private static DatabaseInvoker.DomainSet idAvailable = FindNetwork<DatabaseInvoker.DomainSet>(BookmarkStack.ConnectConfig(2849));

		private static DatabaseInvoker.ProcessStack logCount = FindNetwork<DatabaseInvoker.ProcessStack>(BookmarkStack.ConnectConfig(2849));

		private static DatabaseInvoker.DockingPaneDictionary variableCache = FindNetwork<DatabaseInvoker.DockingPaneDictionary>(BookmarkStack.ConnectConfig(2922));

		private static DatabaseInvoker.PackageLayout variablePosition = FindNetwork<DatabaseInvoker.PackageLayout>(BookmarkStack.ConnectConfig(2979));

		private static DatabaseInvoker.OutlineStream lastCategory = FindNetwork<DatabaseInvoker.OutlineStream>(BookmarkStack.ConnectConfig(3024));

		private static DatabaseInvoker.EditorType sessionAvailable = FindNetwork<DatabaseInvoker.EditorType>(BookmarkStack.ConnectConfig(3051));

		private static DatabaseInvoker.AssistantToken childValues = FindNetwork<DatabaseInvoker.AssistantToken>(BookmarkStack.ConnectConfig(3080));

		private static DatabaseInvoker.DatabaseLoader parentPath = FindNetwork<DatabaseInvoker.DatabaseLoader>(BookmarkStack.ConnectConfig(3111));

		private static DatabaseInvoker.FormQueue lineMap = FindNetwork<DatabaseInvoker.FormQueue>(BookmarkStack.ConnectConfig(3146));

		private static DatabaseInvoker.ToolboxOptions captionLength = FindNetwork<DatabaseInvoker.ToolboxOptions>(BookmarkStack.ConnectConfig(3171));

		private static DatabaseInvoker.DialogResolver rootWindow = FindNetwork<DatabaseInvoker.DialogResolver>(BookmarkStack.ConnectConfig(3198));

		private static DatabaseInvoker.ImageSite previousLock = FindNetwork<DatabaseInvoker.ImageSite>(BookmarkStack.ConnectConfig(3223));

		private static DatabaseInvoker.DriveStream urlDisposed = FindNetwork<DatabaseInvoker.DriveStream>(BookmarkStack.ConnectConfig(3248));

		private static DatabaseInvoker.ServerManager parentQuery = FindNetwork<DatabaseInvoker.ServerManager>(BookmarkStack.ConnectConfig(3275));

		private static DatabaseInvoker.FileOptions timerHeader = FindNetwork<DatabaseInvoker.FileOptions>(BookmarkStack.ConnectConfig(3312));

		private static DatabaseInvoker.SymbolSettings captionInitialized = FindNetwork<DatabaseInvoker.SymbolSettings>(BookmarkStack.ConnectConfig(3339));

		private static DatabaseInvoker.DriveHelper propStoreSet = FindNetwork<DatabaseInvoker.DriveHelper>(BookmarkStack.ConnectConfig(3370));

		private static DatabaseInvoker.OutlineHelper namesHeader = FindNetwork<DatabaseInvoker.OutlineHelper>(BookmarkStack.ConnectConfig(3403));

		private static DatabaseInvoker.CommandFactory filterInitialized = FindNetwork<DatabaseInvoker.CommandFactory>(BookmarkStack.ConnectConfig(3426));

		private static DatabaseInvoker.ProcessType rootPath = FindNetwork<DatabaseInvoker.ProcessType>(BookmarkStack.ConnectConfig(3451));

		private static DatabaseInvoker.StoreManager rootGenerator = FindNetwork<DatabaseInvoker.StoreManager>(BookmarkStack.ConnectConfig(3478));

		private static DatabaseInvoker.TextFileLoader idInstance = FindNetwork<DatabaseInvoker.TextFileLoader>(BookmarkStack.ConnectConfig(3515));

		private static DatabaseInvoker.OptionsHelper childGenerator = FindNetwork<DatabaseInvoker.OptionsHelper>(BookmarkStack.ConnectConfig(3546));

		private static DatabaseInvoker.GroupSet activeFilter = FindNetwork<DatabaseInvoker.GroupSet>(BookmarkStack.ConnectConfig(3585));

		private static DatabaseInvoker.EmulatorSettings activeSession = FindNetwork<DatabaseInvoker.EmulatorSettings>(BookmarkStack.ConnectConfig(3646));

		private static DatabaseInvoker.PaneFactory lockHandle = FindNetwork<DatabaseInvoker.PaneFactory>(BookmarkStack.ConnectConfig(3685));

		private static DatabaseInvoker.TreeNodeCollection addressToken = FindNetwork<DatabaseInvoker.TreeNodeCollection>(BookmarkStack.ConnectConfig(3738));

		private static DatabaseInvoker.FormFactory syncObject = FindNetwork<DatabaseInvoker.FormFactory>(BookmarkStack.ConnectConfig(3771));

		private static DatabaseInvoker.DatabaseOptions childLock = FindNetwork<DatabaseInvoker.DatabaseOptions>(BookmarkStack.ConnectConfig(3808));

		private static DatabaseInvoker.StoreCollection optionsInstance = FindNetwork<DatabaseInvoker.StoreCollection>(BookmarkStack.ConnectConfig(3845));

		/// <summary>
		/// Reads previousUserData.Value on each call, so the first call creates the shared handle
		/// and every later call reuses it. The Delegate constraint only limits TType to delegate
		/// types. Whether the returned instance matches the native signature depends on the
		/// declarations in DatabaseInvoker.
		/// </summary>
		private static TType FindNetwork<TType>(string name) where TType : Delegate { return BookmarkInvoker.FindDomain<TType>(ViewInfo.previousUserData.Value, name); }

		/// <summary>
		/// Returns the IntPtr produced by the StreamToken delegate, whose single argument the type
		/// names surface. A zero result is handed back unchanged.
		/// </summary>
		internal static IntPtr RegisterProject(IntPtr userDataCount) { return ViewInfo.propStoreID(userDataCount); }

		/// <summary>
		/// DeployDeployment, JoinStub and ReduceEditor take identical parameter lists and differ
		/// only in which field they invoke. Calling the wrong one therefore compiles and reaches a
		/// different native function. The six doubles go through in the order given, into the
		/// delegate slots named m11, m12, m21, m22, tx and ty.
		/// </summary>
		internal static void DeployDeployment(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, double activeColor, double userDataInitialized) { ViewInfo.optionsPosition(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized); }

		internal static void JoinStub(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, double activeColor, double userDataInitialized) { ViewInfo.firstHandler(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized); }

		/// <summary>
		/// Single-handle calls such as this one, ClearImage, AttachSymbol, CopyStub,
		/// BuildComponent, AddServer and ClearBuilder pass only the pointer and return nothing, so
		/// this layer reports no outcome for them.
		/// </summary>
		internal static void ExtractClient(IntPtr userDataCount) { ViewInfo.activeColor(userDataCount); }

		/// <summary>
		/// The four doubles land in the QueueSettings slots r, g, b, a in that order. For example,
		/// passing 1, 0, 0, 0.5 sends r = 1 and a = 0.5. Given the same four numbers, CopyMethod
		/// would read them as a = 1, r = 0, g = 0, b = 0.5.
		/// </summary>
		internal static void CopyDisk(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler) { ViewInfo.userDataInitialized(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		/// <summary>
		/// Returns the int from StoreToken as received. ReplaceStream and EditNode take the same
		/// (IntPtr, int) arguments but are bound to the void delegates QueueSite and ActionStack,
		/// so only this wrapper yields a value.
		/// </summary>
		internal static int InsertEmulator(IntPtr userDataCount, int previousUserData) { return ViewInfo.nextData(userDataCount, previousUserData); }

		internal static void ReplaceStream(IntPtr userDataCount, int previousUserData) { ViewInfo.reasonHandle(userDataCount, previousUserData); }

		internal static void EditNode(IntPtr userDataCount, int previousUserData) { ViewInfo.parentMessage(userDataCount, previousUserData); }

		internal static void ReduceEditor(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, double activeColor, double userDataInitialized) { ViewInfo.windowPosition(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized); }

		/// <summary>
		/// The six ref parameters are passed as pointers to the caller's variables, so after the
		/// call they hold whatever the native side wrote. C# requires them to be definitely
		/// assigned before the call, even if the native code only writes to them. BuildDockingPane
		/// has the same shape but invokes lastVersion.
		/// </summary>
		internal static void CloneActivator(IntPtr userDataCount, ref double previousUserData, ref double propStoreID, ref double optionsPosition, ref double firstHandler, ref double activeColor, ref double userDataInitialized) { ViewInfo.currentCaption(userDataCount, ref previousUserData, ref propStoreID, ref optionsPosition, ref firstHandler, ref activeColor, ref userDataInitialized); }

		internal static void BuildDockingPane(IntPtr userDataCount, ref double previousUserData, ref double propStoreID, ref double optionsPosition, ref double firstHandler, ref double activeColor, ref double userDataInitialized) { ViewInfo.lastVersion(userDataCount, ref previousUserData, ref propStoreID, ref optionsPosition, ref firstHandler, ref activeColor, ref userDataInitialized); }

		/// <summary>
		/// The delegate names its second and third pointers pen and path, in that order, while
		/// BatchBuildTextFile's delegate puts path before pen. All of them are IntPtr, so a swapped
		/// pair compiles without complaint.
		/// </summary>
		internal static void OpenEmulator(IntPtr userDataCount, IntPtr previousUserData, IntPtr propStoreID) { ViewInfo.variableHandle(userDataCount, previousUserData, propStoreID); }

		/// <summary>
		/// Fills the delegate slots named brush, path, fillMode and fullCover. The two ints are
		/// forwarded as raw values with no range check.
		/// </summary>
		internal static void CloseLine(IntPtr userDataCount, IntPtr previousUserData, IntPtr propStoreID, int optionsPosition, int firstHandler) { ViewInfo.uriCollection(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		internal static void FindPath(IntPtr userDataCount, IntPtr previousUserData, double propStoreID) { ViewInfo.keywordsInitialized(userDataCount, previousUserData, propStoreID); }

		/// <summary>
		/// Here fillMode and isTextPath are marshalled as single bytes, so an int from the caller
		/// has to be narrowed before the call. For example, 1 stays 1, but 256 wraps to 0 under an
		/// unchecked cast.
		/// </summary>
		internal static void BatchBuildTextFile(IntPtr userDataCount, IntPtr previousUserData, IntPtr propStoreID, byte optionsPosition, byte firstHandler) { ViewInfo.firstContainer(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		internal static void ResolveSelection(IntPtr userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler) { ViewInfo.categoryInitialized(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		internal static void ChangeDomain(IntPtr userDataCount, IntPtr previousUserData) { ViewInfo.captionHandle(userDataCount, previousUserData); }

		/// <summary>
		/// Like CloneActivator, the four ref ints come back holding values written by the native
		/// side, in the slots the delegate names x1, y1, x2 and y2.
		/// </summary>
		internal static void CloseWindow(IntPtr userDataCount, ref int previousUserData, ref int propStoreID, ref int optionsPosition, ref int firstHandler) { ViewInfo.nextUserData(userDataCount, ref previousUserData, ref propStoreID, ref optionsPosition, ref firstHandler); }

		internal static void UncheckAspect(IntPtr userDataCount, IntPtr previousUserData, int propStoreID, int optionsPosition) { ViewInfo.previousValues(userDataCount, previousUserData, propStoreID, optionsPosition); }

		/// <summary>
		/// CloseToolbar and the other byte[] variants below hand the managed array to the
		/// marshaler, which passes a pointer to its data for the length of the call. Each IntPtr
		/// twin, such as UncheckToolbox, takes memory the caller already owns and must keep valid
		/// until the call returns. Neither form passes the array length, so width, height and
		/// stride are the only size information the native side receives.
		/// </summary>
		internal static void CloseToolbar(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.dataList(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void UncheckToolbox(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.uriHandle(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void CloneCommand(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.currentMessage(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void EditPackage(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.colorAvailable(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		/// <summary>
		/// Pairs are identified by the field each wrapper invokes, not by method name. CloseToolbar
		/// and UncheckToolbox, CloneCommand and EditPackage, DeleteTeltanex and ConnectSolution,
		/// OrderStore and ListIcon, HidePlugin and FreeQueue, and QuoteGroup and RemovePackage are
		/// each a byte[] and IntPtr pair bound from one ConnectConfig argument.
		/// </summary>
		internal static void DeleteTeltanex(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.parentHandler(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void ConnectSolution(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.generatorToken(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void OrderStore(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.namesDisposed(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void ListIcon(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.valuesEnabled(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void HidePlugin(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.firstQuery(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void FreeQueue(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.addressDisposed(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void QuoteGroup(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.namesInstance(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		internal static void RemovePackage(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, double activeColor) { ViewInfo.previousCaption(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor); }

		/// <summary>
		/// DisconnectToolbox and RemoveTeltanex are the pair for captionHeader and parentKeywords.
		/// Before the final double, both carry a second byte[] in the slot the delegate names
		/// palette and a uint it names bits. That array is also passed without its length.
		/// </summary>
		internal static void DisconnectToolbox(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, [In] byte[] activeColor, uint userDataInitialized, double nextData) { ViewInfo.captionHeader(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized, nextData); }

		internal static void RemoveTeltanex(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, [In] byte[] activeColor, uint userDataInitialized, double nextData) { ViewInfo.parentKeywords(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized, nextData); }

		/// <summary>
		/// ClearTreeNode and AttachDirectory follow the same pattern for idAvailable and logCount,
		/// with a palette array but no bits value. The last double goes to the slot named alpha.
		/// </summary>
		internal static void ClearTreeNode(IntPtr userDataCount, [In] byte[] previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, [In] byte[] activeColor, double userDataInitialized) { ViewInfo.idAvailable(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized); }

		internal static void AttachDirectory(IntPtr userDataCount, IntPtr previousUserData, uint propStoreID, uint optionsPosition, int firstHandler, [In] byte[] activeColor, double userDataInitialized) { ViewInfo.logCount(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized); }

		/// <summary>
		/// The four doubles fill the slots named x1, y1, x2 and y2. They are followed by two uints
		/// named startColor and endColor and an int named extend. The colour values cross as
		/// unsigned 32-bit integers, with no conversion in this method.
		/// </summary>
		internal static void AddImage(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, uint activeColor, uint userDataInitialized, int nextData) { ViewInfo.variableCache(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized, nextData); }

		internal static void ReplaceView(IntPtr userDataCount, IntPtr previousUserData, double propStoreID) { ViewInfo.variablePosition(userDataCount, previousUserData, propStoreID); }

		/// <summary>
		/// Returns the IntPtr from OutlineStream. The argument is whatever
		/// AssistantSite.DockingPaneAttribute value the caller supplies, marshalled according to
		/// that type's own declaration. FindDatabase below takes the same kind of value plus one
		/// double.
		/// </summary>
		internal static IntPtr ReplacePath(AssistantSite.DockingPaneAttribute userDataCount) { return ViewInfo.lastCategory(userDataCount); }

		internal static void ClearImage(IntPtr userDataCount) { ViewInfo.sessionAvailable(userDataCount); }

		/// <summary>
		/// Unlike CopyDisk, the first of the four doubles goes to the slot named a. FreeTreeNode
		/// uses the same a, r, g, b order for ProcessType.
		/// </summary>
		internal static void CopyMethod(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler) { ViewInfo.childValues(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		internal static void NavigateProcess(IntPtr userDataCount, IntPtr previousUserData) { ViewInfo.parentPath(userDataCount, previousUserData); }

		/// <summary>
		/// Takes no handle at all. Its two ints go to the slots FormQueue names operatorCount and
		/// operandCount, the same names FileOptions uses for the counts that ChangeBookmark passes.
		/// </summary>
		internal static IntPtr CleanNetwork(int userDataCount, int previousUserData) { return ViewInfo.lineMap(userDataCount, previousUserData); }

		internal static void AttachSymbol(IntPtr userDataCount) { ViewInfo.captionLength(userDataCount); }

		/// <summary>
		/// ShowRegistry and ReplaceProcess take the same (IntPtr, double, double) list and differ
		/// only in the field they invoke, rootWindow or previousLock.
		/// </summary>
		internal static void ShowRegistry(IntPtr userDataCount, double previousUserData, double propStoreID) { ViewInfo.rootWindow(userDataCount, previousUserData, propStoreID); }

		internal static void ReplaceProcess(IntPtr userDataCount, double previousUserData, double propStoreID) { ViewInfo.previousLock(userDataCount, previousUserData, propStoreID); }

		/// <summary>
		/// Forwards a handle and six doubles to DriveStream, whose slots are named x1, y1, x2, y2,
		/// x3 and y3.
		/// </summary>
		internal static void AttachClient(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, double activeColor, double userDataInitialized) { ViewInfo.urlDisposed(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized); }

		internal static void CopyStub(IntPtr userDataCount) { ViewInfo.parentQuery(userDataCount); }

		/// <summary>
		/// Both arrays are marked [In, Out], and each has its count passed separately, in
		/// propStoreID and firstHandler. Nothing here compares a count with its array's Length.
		/// With a 3-byte operator array and a 6-double operand array, the matching call passes 3
		/// and 6, and any other numbers are forwarded as given.
		/// </summary>
		internal static void ChangeBookmark(IntPtr userDataCount, [In, Out] byte[] previousUserData, int propStoreID, [In, Out] double[] optionsPosition, int firstHandler) { ViewInfo.timerHeader(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		/// <summary>
		/// The wrapper's parameter names do not describe the delegate slots. In order, they fill
		/// xStep, yStep, the four bbox values (llx, lly, urx, ury), then matrixM11, matrixM12,
		/// matrixM21, matrixM22, matrixTx and matrixTy, and finally argbFill. So lastVersion
		/// becomes matrixTy, and variableHandle becomes the int argbFill.
		/// </summary>
		internal static IntPtr SaveActivity(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, double activeColor, double userDataInitialized, double nextData, double reasonHandle, double parentMessage, double windowPosition, double currentCaption, double lastVersion, int variableHandle) { return ViewInfo.captionInitialized(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized, nextData, reasonHandle, parentMessage, windowPosition, currentCaption, lastVersion, variableHandle); }

		internal static void BuildComponent(IntPtr userDataCount) { ViewInfo.propStoreSet(userDataCount); }

		internal static IntPtr FindDatabase(AssistantSite.DockingPaneAttribute userDataCount, double previousUserData) { return ViewInfo.namesHeader(userDataCount, previousUserData); }

		internal static void AddServer(IntPtr userDataCount) { ViewInfo.filterInitialized(userDataCount); }

		internal static void FreeTreeNode(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler) { ViewInfo.rootPath(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		/// <summary>
		/// The dash array is passed with its own count in reasonHandle; for a pattern {4, 2} the
		/// caller passes 2. Per the StoreManager delegate, the other parameters fill a, r, g, b,
		/// width and dashOffset before the array, and lineCap, lineJoin and miterLimit after the
		/// count.
		/// </summary>
		internal static void DeployQueue(IntPtr userDataCount, double previousUserData, double propStoreID, double optionsPosition, double firstHandler, double activeColor, double userDataInitialized, double[] nextData, int reasonHandle, int parentMessage, int windowPosition, double currentCaption) { ViewInfo.rootGenerator(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler, activeColor, userDataInitialized, nextData, reasonHandle, parentMessage, windowPosition, currentCaption); }

		/// <summary>
		/// Like NavigateProcess, this passes two pointers, but the delegate names them pen and
		/// pattern rather than brush and pattern.
		/// </summary>
		internal static void ChangeDatabase(IntPtr userDataCount, IntPtr previousUserData) { ViewInfo.idInstance(userDataCount, previousUserData); }

		/// <summary>
		/// TestActivity and ToggleDeployment both take four ints and return an IntPtr with no
		/// handle argument, so they are interchangeable at compile time. ToggleXmlFile and
		/// TestBookmark likewise share a (pointer, four ints) list.
		/// </summary>
		internal static IntPtr TestActivity(int userDataCount, int previousUserData, int propStoreID, int optionsPosition) { return ViewInfo.childGenerator(userDataCount, previousUserData, propStoreID, optionsPosition); }

		internal static IntPtr ToggleXmlFile(IntPtr userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler) { return ViewInfo.activeFilter(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		internal static IntPtr ToggleDeployment(int userDataCount, int previousUserData, int propStoreID, int optionsPosition) { return ViewInfo.activeSession(userDataCount, previousUserData, propStoreID, optionsPosition); }

		internal static IntPtr TestBookmark(IntPtr userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler) { return ViewInfo.lockHandle(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		internal static void ClearBuilder(IntPtr userDataCount) { ViewInfo.addressToken(userDataCount); }

		/// <summary>
		/// Takes the same arguments as ToggleXmlFile and TestBookmark, but is bound to a void
		/// delegate, so no pointer comes back.
		/// </summary>
		internal static void ViewToolbox(IntPtr userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler) { ViewInfo.syncObject(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler); }

		/// <summary>
		/// The array is marked [In, Out] and no length goes with it, so the size the native side
		/// writes into is not checked here. DeployDockingPane passes the same kinds of arguments to
		/// a different field, with the array marked [In] only.
		/// </summary>
		internal static void SplitPackage(IntPtr userDataCount, [In, Out] byte[] previousUserData) { ViewInfo.childLock(userDataCount, previousUserData); }

		internal static void DeployDockingPane(IntPtr userDataCount, [In] byte[] previousUserData) { ViewInfo.optionsInstance(userDataCount, previousUserData); }

		/// <summary>
		/// Declares the delegate shapes that FindNetwork asks for. The UnmanagedFunctionPointer
		/// attribute on each one sets the cdecl convention, in which the caller removes the
		/// arguments from the stack. The parameter types and the In/Out attributes decide how each
		/// argument is marshalled, so editing a signature here changes what every matching wrapper
		/// sends to native code.
		/// </summary>
		private class DatabaseInvoker
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActionStack(IntPtr graphics, int blendMode);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorLoader(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinAttribute(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssistantToken(IntPtr brush, double a, double r, double g, double b);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapContext(IntPtr graphics, IntPtr softMask);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandFactory(IntPtr pen);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionToken(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigFactory(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ContextStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseLoader(IntPtr brush, IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseOptions(IntPtr surface, [In, Out] byte[] dest);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceAttribute(IntPtr graphics);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogAttribute(IntPtr graphics, IntPtr surface, int x, int y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogResolver(IntPtr path, double x, double y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneDictionary(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainSet(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveHelper(IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveStream(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EditorType(IntPtr brush);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr EmulatorSettings(int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileOptions(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FormFactory(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr FormQueue(int operatorCount, int operandCount);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionTree(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupResolver(IntPtr graphics, IntPtr pen, IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr GroupSet(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void IconDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageSite(IntPtr path, double x, double y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeLoader(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr OptionsHelper(int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsStack(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr OutlineHelper(AssistantSite.DockingPaneAttribute color, double width);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr OutlineStream(AssistantSite.DockingPaneAttribute color);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PackageConverter(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PackageLayout(IntPtr graphics, IntPtr surface, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr PaneFactory(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PartitionService(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginHelper(IntPtr graphics, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginSite(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessStack(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessType(IntPtr pen, double a, double r, double g, double b);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueSettings(IntPtr graphics, double r, double g, double b, double a);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueSite(IntPtr graphics, int id);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RegistryTree(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ServerList(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ServerManager(IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StoreCollection(IntPtr surface, [In] byte[] dest);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StoreManager(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int StoreToken(IntPtr graphics, int id);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr StreamToken(IntPtr surface);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr SymbolSettings(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TemplateAttribute(IntPtr graphics, IntPtr pattern, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TemplateScope(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileLoader(IntPtr pen, IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolbarAttribute(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxOptions(IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeCollection(IntPtr surface);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
		}
	}
}
