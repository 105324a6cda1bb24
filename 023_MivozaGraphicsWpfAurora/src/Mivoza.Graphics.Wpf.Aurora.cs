/*
 * Binds a set of unmanaged Cdecl entry points to typed delegates and exposes each one through an
 * internal static wrapper that passes its arguments on in the same order. The delegates' declared
 * parameters describe graphics contexts, surfaces, paths, pens, brushes, patterns and image
 * buffers. All binding happens during type initialization. One IntPtr comes from
 * BitmapSite.ShowStub<PartitionProvider> and is cached in a Lazy. Each delegate field is then
 * filled by TestCondition, which passes that IntPtr and a string from TeltanexConverter.ShowStub
 * to BitmapSite.SortImage<T>. Callers only use the wrappers; the delegate fields and their types
 * stay private.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// The class holds only static state and static methods. The first access to any wrapper runs
	/// every field initializer below, in order. If any lookup throws, the type fails to initialize,
	/// and every later call into PartitionProvider throws TypeInitializationException rather than
	/// the original error.
	/// </summary>
	internal class PartitionProvider
	{
		private const string generator = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// This field must stay above all the delegate fields. Static initializers run in textual
		/// order, and TestCondition reads currentManager.Value. If it were declared later, the Lazy
		/// would still be null when the first delegate is bound, and initialization would fail with
		/// a NullReferenceException. With the default Lazy mode, the factory runs at most once and
		/// its IntPtr is reused for every lookup.
		/// </summary>
		static readonly Lazy<IntPtr> currentManager = new Lazy<IntPtr>(() => BitmapSite.ShowStub<PartitionProvider>(TeltanexConverter.ShowStub(3882)));
		/// <summary>
		/// This is the first TestCondition call. Reading currentManager.Value here is what runs the
		/// Lazy factory, so BitmapSite.ShowStub is called at this point, before any delegate
		/// exists.
		/// </summary>
		static AssistantLoader.QueueStack parentAddress = TestCondition<AssistantLoader.QueueStack>(TeltanexConverter.ShowStub(1589));
		static AssistantLoader.ToolbarService syncObjectLength = TestCondition<AssistantLoader.ToolbarService>(TeltanexConverter.ShowStub(1622));
		static AssistantLoader.PathSet childName = TestCondition<AssistantLoader.PathSet>(TeltanexConverter.ShowStub(1679));
		static AssistantLoader.ContextDesigner keywordsHandle = TestCondition<AssistantLoader.ContextDesigner>(TeltanexConverter.ShowStub(1738));
		static AssistantLoader.DialogLayout rootGenerator = TestCondition<AssistantLoader.DialogLayout>(TeltanexConverter.ShowStub(1773));
		static AssistantLoader.AssistantList nodeInstance = TestCondition<AssistantLoader.AssistantList>(TeltanexConverter.ShowStub(1804));
		static AssistantLoader.PackageCollection syncObjectList = TestCondition<AssistantLoader.PackageCollection>(TeltanexConverter.ShowStub(1859));
		static AssistantLoader.AddinStream wrapperCount = TestCondition<AssistantLoader.AddinStream>(TeltanexConverter.ShowStub(1920));
		static AssistantLoader.VectorScope reasonAvailable = TestCondition<AssistantLoader.VectorScope>(TeltanexConverter.ShowStub(1965));
		static AssistantLoader.TextFileDesigner namesHeader = TestCondition<AssistantLoader.TextFileDesigner>(TeltanexConverter.ShowStub(2004));
		static AssistantLoader.DiskScope versionPosition = TestCondition<AssistantLoader.DiskScope>(TeltanexConverter.ShowStub(2061));
		static AssistantLoader.SymbolStack valuesLength = TestCondition<AssistantLoader.SymbolStack>(TeltanexConverter.ShowStub(2100));

		static AssistantLoader.PackageSite caption = TestCondition<AssistantLoader.PackageSite>(TeltanexConverter.ShowStub(2141));
		static AssistantLoader.QueueInfo urlList = TestCondition<AssistantLoader.QueueInfo>(TeltanexConverter.ShowStub(2178));
		static AssistantLoader.Toolbox parentWrapper = TestCondition<AssistantLoader.Toolbox>(TeltanexConverter.ShowStub(2237));
		static AssistantLoader.LineLoader colorList = TestCondition<AssistantLoader.LineLoader>(TeltanexConverter.ShowStub(2280));
		static AssistantLoader.DriveInvoker fontHandle = TestCondition<AssistantLoader.DriveInvoker>(TeltanexConverter.ShowStub(2333));
		static AssistantLoader.ToolboxAttribute versionInitialized = TestCondition<AssistantLoader.ToolboxAttribute>(TeltanexConverter.ShowStub(2376));
		static AssistantLoader.TemplateConverter firstMessage = TestCondition<AssistantLoader.TemplateConverter>(TeltanexConverter.ShowStub(2423));
		static AssistantLoader.AssemblyDictionary addressList = TestCondition<AssistantLoader.AssemblyDictionary>(TeltanexConverter.ShowStub(2466));

		/// <summary>
		/// Eight delegates are bound in pairs that share one ShowStub argument: 2466, 2511, 2556,
		/// 2603, 2666, 2725, 2772 and 2849. In each pair, one delegate type declares the image
		/// buffer as [In] byte[] and the other as IntPtr. Every other parameter matches. Callers
		/// can therefore pass a managed array or a raw pointer for the same image parameters.
		/// </summary>
		static AssistantLoader.QueueAttribute optionsHeader = TestCondition<AssistantLoader.QueueAttribute>(TeltanexConverter.ShowStub(2466));
		static AssistantLoader.ControlSet firstLine = TestCondition<AssistantLoader.ControlSet>(TeltanexConverter.ShowStub(2511));
		static AssistantLoader.FunctionSettings parentCancel = TestCondition<AssistantLoader.FunctionSettings>(TeltanexConverter.ShowStub(2511));
		static AssistantLoader.AddinEditor childFilter = TestCondition<AssistantLoader.AddinEditor>(TeltanexConverter.ShowStub(2556));
		static AssistantLoader.DockingPaneLoader valuesDisposed = TestCondition<AssistantLoader.DockingPaneLoader>(TeltanexConverter.ShowStub(2556));
		static AssistantLoader.RegistryStream nameInstance = TestCondition<AssistantLoader.RegistryStream>(TeltanexConverter.ShowStub(2603));
		static AssistantLoader.DeploymentSite valuesID = TestCondition<AssistantLoader.DeploymentSite>(TeltanexConverter.ShowStub(2603));
		static AssistantLoader.Addin queryLength = TestCondition<AssistantLoader.Addin>(TeltanexConverter.ShowStub(2666));
		static AssistantLoader.SymbolInvoker managerHeader = TestCondition<AssistantLoader.SymbolInvoker>(TeltanexConverter.ShowStub(2666));
		static AssistantLoader.ConnectionResolver previousReason = TestCondition<AssistantLoader.ConnectionResolver>(TeltanexConverter.ShowStub(2725));
		static AssistantLoader.ActionSite urlPosition = TestCondition<AssistantLoader.ActionSite>(TeltanexConverter.ShowStub(2725));
		static AssistantLoader.VectorSet variableHandle = TestCondition<AssistantLoader.VectorSet>(TeltanexConverter.ShowStub(2772));
		static AssistantLoader.ImageFactory lineToken = TestCondition<AssistantLoader.ImageFactory>(TeltanexConverter.ShowStub(2772));
		static AssistantLoader.AssistantEventArgs windowID = TestCondition<AssistantLoader.AssistantEventArgs>(TeltanexConverter.ShowStub(2849));
		static AssistantLoader.ToolbarScope handlerHandle = TestCondition<AssistantLoader.ToolbarScope>(TeltanexConverter.ShowStub(2849));
		static AssistantLoader.FunctionResolver propStoreID = TestCondition<AssistantLoader.FunctionResolver>(TeltanexConverter.ShowStub(2922));
		static AssistantLoader.ProcessSettings valuesSet = TestCondition<AssistantLoader.ProcessSettings>(TeltanexConverter.ShowStub(2979));
		static AssistantLoader.LineDictionary idInitialized = TestCondition<AssistantLoader.LineDictionary>(TeltanexConverter.ShowStub(3024));
		static AssistantLoader.XmlFileOptions addressAvailable = TestCondition<AssistantLoader.XmlFileOptions>(TeltanexConverter.ShowStub(3051));
		static AssistantLoader.CommandHelper nextContainer = TestCondition<AssistantLoader.CommandHelper>(TeltanexConverter.ShowStub(3080));
		static AssistantLoader.DeviceList queryHeader = TestCondition<AssistantLoader.DeviceList>(TeltanexConverter.ShowStub(3111));
		static AssistantLoader.IconFactory sessionInitialized = TestCondition<AssistantLoader.IconFactory>(TeltanexConverter.ShowStub(3146));
		static AssistantLoader.CommandList lastCancel = TestCondition<AssistantLoader.CommandList>(TeltanexConverter.ShowStub(3171));
		static AssistantLoader.ProjectDictionary containerLength = TestCondition<AssistantLoader.ProjectDictionary>(TeltanexConverter.ShowStub(3198));
		static AssistantLoader.ViewStream optionsSet = TestCondition<AssistantLoader.ViewStream>(TeltanexConverter.ShowStub(3223));
		static AssistantLoader.ActivatorEventArgs nextAddress = TestCondition<AssistantLoader.ActivatorEventArgs>(TeltanexConverter.ShowStub(3248));
		static AssistantLoader.TreeNodeSerializer lastLog = TestCondition<AssistantLoader.TreeNodeSerializer>(TeltanexConverter.ShowStub(3275));
		static AssistantLoader.ComponentLayout idID = TestCondition<AssistantLoader.ComponentLayout>(TeltanexConverter.ShowStub(3312));
		static AssistantLoader.PartitionTree versionSet = TestCondition<AssistantLoader.PartitionTree>(TeltanexConverter.ShowStub(3339));
		static AssistantLoader.OutlineContext dataDisposed = TestCondition<AssistantLoader.OutlineContext>(TeltanexConverter.ShowStub(3370));
		static AssistantLoader.ActivityDictionary rootVersion = TestCondition<AssistantLoader.ActivityDictionary>(TeltanexConverter.ShowStub(3403));
		static AssistantLoader.MenuProvider childValues = TestCondition<AssistantLoader.MenuProvider>(TeltanexConverter.ShowStub(3426));
		static AssistantLoader.TemplateOptions previousWindow = TestCondition<AssistantLoader.TemplateOptions>(TeltanexConverter.ShowStub(3451));
		static AssistantLoader.ConnectionType handlerCount = TestCondition<AssistantLoader.ConnectionType>(TeltanexConverter.ShowStub(3478));
		static AssistantLoader.PaneList lastQuery = TestCondition<AssistantLoader.PaneList>(TeltanexConverter.ShowStub(3515));
		static AssistantLoader.MenuItemSet variableAvailable = TestCondition<AssistantLoader.MenuItemSet>(TeltanexConverter.ShowStub(3546));
		static AssistantLoader.ClientEventArgs namesID = TestCondition<AssistantLoader.ClientEventArgs>(TeltanexConverter.ShowStub(3585));
		static AssistantLoader.EditorHelper categoryCache = TestCondition<AssistantLoader.EditorHelper>(TeltanexConverter.ShowStub(3646));
		static AssistantLoader.StubTable firstWrapper = TestCondition<AssistantLoader.StubTable>(TeltanexConverter.ShowStub(3685));
		static AssistantLoader.ProjectProvider variableDisposed = TestCondition<AssistantLoader.ProjectProvider>(TeltanexConverter.ShowStub(3738));
		static AssistantLoader.FileConverter lockSet = TestCondition<AssistantLoader.FileConverter>(TeltanexConverter.ShowStub(3771));
		static AssistantLoader.BookmarkStream propStoreList = TestCondition<AssistantLoader.BookmarkStream>(TeltanexConverter.ShowStub(3808));
		static AssistantLoader.PaneTable sessionDisposed = TestCondition<AssistantLoader.PaneTable>(TeltanexConverter.ShowStub(3845));

		/// <summary>
		/// Inside this method, generator names the type parameter, which hides the string constant
		/// of the same name. The Delegate constraint limits T to delegate types, so SortImage is
		/// asked for an instance of exactly the delegate type the field needs.
		/// </summary>
		private static generator TestCondition<generator>(string a) where generator : Delegate
		{
			return BitmapSite.SortImage<generator>(currentManager.Value, a);
		}
		
		/// <summary>
		/// The surface handle goes to the QueueStack delegate, and its IntPtr result is returned to
		/// the caller unchanged.
		/// </summary>
		internal static IntPtr EnableReference(IntPtr generator) => parentAddress(generator);
		/// <summary>
		/// The call is qualified with PartitionProvider because the parameter syncObjectLength
		/// hides the field of that name. Without the qualifier, the compiler would try to invoke a
		/// double and reject the line. The six doubles map by position to the ToolbarService
		/// parameters m11, m12, m21, m22, tx and ty.
		/// </summary>
		internal static void IncreaseAspect(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator) => PartitionProvider.syncObjectLength(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);
		/// <summary>
		/// The qualifier is needed here for the same reason: the childName parameter hides the
		/// field. The arguments map to PathSet's graphics, m11 to m22, tx and ty.
		/// </summary>
		internal static void CopyAssembly(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator) => PartitionProvider.childName(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);
		/// <summary>
		/// This is the smallest graphics call: the ContextDesigner delegate takes only the graphics
		/// handle.
		/// </summary>
		internal static void PrintAddin(IntPtr generator) => keywordsHandle(generator);
		/// <summary>
		/// DialogLayout takes its colour as r, g, b, a, with alpha last. The brush and pen colour
		/// wrappers further down pass a, r, g, b, with alpha first. For example, QuoteGroup(h, 1,
		/// 0, 0, 0.5) passes half-alpha red.
		/// </summary>
		internal static void QuoteGroup(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName) => rootGenerator(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// This is the only wrapper that returns an int. The graphics handle and id go to
		/// AssistantList, and its result comes back unchanged.
		/// </summary>
		internal static int Change(IntPtr generator, int currentManager) => nodeInstance(generator, currentManager);

		internal static void SaveView(IntPtr generator, int currentManager) => syncObjectList(generator, currentManager);

		/// <summary>
		/// The int goes to AddinStream's blendMode parameter. No range is checked on the managed
		/// side.
		/// </summary>
		internal static void ProcessMenuItem(IntPtr generator,int currentManager) => wrapperCount(generator, currentManager);

		/// <summary>
		/// This is the third wrapper with the six-double graphics-and-matrix shape, bound to
		/// VectorScope.
		/// </summary>
		internal static void DeployDrive(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator) => reasonAvailable(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);

		/// <summary>
		/// All six doubles are passed by ref, so values the callee writes into m11 to ty are in the
		/// caller's variables when the call returns. Callers must pass assignable locals or fields,
		/// not expressions.
		/// </summary>
		internal static void InsertPage(IntPtr generator, ref double currentManager, ref double parentAddress, ref double syncObjectLength, ref double childName, ref double keywordsHandle, ref double rootGenerator) => namesHeader(generator, ref currentManager, ref parentAddress, ref syncObjectLength, ref childName, ref keywordsHandle, ref rootGenerator);
		/// <summary>
		/// The ref shape is identical to InsertPage, but the call goes through DiskScope, a
		/// separately bound delegate.
		/// </summary>
		internal static void SaveComponent(IntPtr generator, ref double currentManager, ref double parentAddress, ref double syncObjectLength, ref double childName, ref double keywordsHandle, ref double rootGenerator) => versionPosition(generator, ref currentManager, ref parentAddress, ref syncObjectLength, ref childName, ref keywordsHandle, ref rootGenerator);

		/// <summary>
		/// The order is graphics, pen, path. RebuildCommand puts path before pen, so arguments must
		/// not be copied between the two.
		/// </summary>
		internal static void DisablePane(IntPtr generator,IntPtr currentManager, IntPtr parentAddress) => valuesLength(generator, currentManager, parentAddress);

		/// <summary>
		/// PackageSite takes graphics, brush and path, then fillMode and fullCover as plain ints.
		/// </summary>
		internal static void InsertCommand(IntPtr generator, IntPtr currentManager, IntPtr parentAddress, int syncObjectLength, int childName) => caption(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// The second IntPtr is the pattern, and the double is its alpha, as declared by QueueInfo.
		/// </summary>
		internal static void SplitResource(IntPtr generator, IntPtr currentManager, double parentAddress) => urlList(generator, currentManager, parentAddress);

		/// <summary>
		/// Toolbox declares graphics, path, pen in that order, then fillMode and isTextPath as
		/// single bytes. Callers narrow these values to byte before the call.
		/// </summary>
		internal static void RebuildCommand(IntPtr generator, IntPtr currentManager, IntPtr parentAddress, byte syncObjectLength, byte childName) => parentWrapper(generator, currentManager, parentAddress, syncObjectLength, childName);
		
		/// <summary>
		/// The four ints are LineLoader's x1, y1, x2 and y2.
		/// </summary>
		internal static void SaveResource(IntPtr generator, int currentManager, int parentAddress, int syncObjectLength, int childName) => colorList(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// The second handle is passed as DriveInvoker's softMask parameter.
		/// </summary>
		internal static void SaveDrive(IntPtr generator, IntPtr currentManager) => fontHandle(generator, currentManager);

		/// <summary>
		/// The four ints go by ref as x1, y1, x2 and y2, so the callee can fill or adjust a
		/// rectangle held in the caller's variables.
		/// </summary>
		internal static void CloseSymbol(IntPtr generator, ref int currentManager, ref int parentAddress, ref int syncObjectLength, ref int childName) => versionInitialized(generator, ref currentManager, ref parentAddress, ref syncObjectLength, ref childName);

		/// <summary>
		/// TemplateConverter takes graphics, a surface handle and an integer x, y position.
		/// </summary>
		internal static void ReplaceGroup(IntPtr generator, IntPtr currentManager, int parentAddress, int syncObjectLength) => firstMessage(generator, currentManager, parentAddress, syncObjectLength);

		/// <summary>
		/// This is the byte[] half of the 2466 pair; NavigateSymbol is the IntPtr half. A blittable
		/// array is passed as a pointer to its first element with no length attached. The array's
		/// extent therefore reaches the callee only through the width, height and stride arguments.
		/// </summary>
		internal static void SearchResource(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => addressList(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		/// <summary>
		/// This is the IntPtr half of the 2466 pair. The caller owns the memory behind
		/// currentManager and must keep it valid for the whole call.
		/// </summary>
		internal static void NavigateSymbol(IntPtr generator,IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => optionsHeader(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		/// <summary>
		/// This is the byte[] half of the 2511 pair; QuoteBitmap below is the matching IntPtr form.
		/// </summary>
		internal static void BuildAspect(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => firstLine(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		internal static void QuoteBitmap(IntPtr generator, IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => parentCancel(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);
		/// <summary>
		/// This is the byte[] half of the 2556 pair; LoadDialog is its IntPtr counterpart.
		/// </summary>
		internal static void ToggleGroup(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => childFilter(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		internal static void LoadDialog(IntPtr generator, IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => valuesDisposed(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		/// <summary>
		/// This is the byte[] half of the 2603 pair, paired with EnableToolbox.
		/// </summary>
		internal static void BatchBuildAssistant(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => nameInstance(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		internal static void EnableToolbox(IntPtr generator, IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => valuesID(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		/// <summary>
		/// This is the byte[] half of the 2666 pair, paired with QuoteDisk.
		/// </summary>
		internal static void ExtractTeltanex(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => queryLength(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		internal static void QuoteDisk(IntPtr generator, IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => managerHeader(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		/// <summary>
		/// This is the byte[] half of the 2725 pair, paired with OpenBitmap.
		/// </summary>
		internal static void HideContext(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => previousReason(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		internal static void OpenBitmap(IntPtr generator,IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, double keywordsHandle) => urlPosition(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle);

		/// <summary>
		/// These parameters add a palette byte[] and a uint bits ahead of alpha. This is the
		/// byte[]-image half of the 2772 pair. In both halves the palette stays a byte[]; only the
		/// image parameter changes type.
		/// </summary>
		internal static void SelectNode(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, [In] byte[] keywordsHandle, uint rootGenerator, double nodeInstance) => variableHandle(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator, nodeInstance);
		/// <summary>
		/// The image is passed as an IntPtr, while the palette is still a managed [In] byte[].
		/// </summary>
		internal static void ClearSelection(IntPtr generator, IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, [In] byte[] keywordsHandle, uint rootGenerator, double nodeInstance) => lineToken(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator, nodeInstance);

		/// <summary>
		/// This is the paletted form without the bits argument, and the byte[]-image half of the
		/// 2849 pair.
		/// </summary>
		internal static void RegisterToolbar(IntPtr generator, [In] byte[] currentManager, uint parentAddress, uint syncObjectLength, int childName, [In] byte[] keywordsHandle, double rootGenerator) => windowID(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);
		/// <summary>
		/// This is the IntPtr-image half of the 2849 pair. The palette is still passed as a byte[].
		/// </summary>
		internal static void SaveClient(IntPtr generator, IntPtr currentManager, uint parentAddress, uint syncObjectLength, int childName, [In] byte[] keywordsHandle, double rootGenerator) => handlerHandle(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);

		/// <summary>
		/// The four doubles are FunctionResolver's x1, y1, x2 and y2. These are followed by
		/// startColor and endColor as packed uint values and an int extend.
		/// </summary>
		internal static void UnregisterStream(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, uint keywordsHandle, uint rootGenerator, int nodeInstance) => propStoreID(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator, nodeInstance);

		/// <summary>
		/// The source is passed as a surface handle, with the double as its alpha, through
		/// ProcessSettings.
		/// </summary>
		internal static void NavigateTreeNode(IntPtr generator, IntPtr currentManager, double parentAddress) => valuesSet(generator, currentManager, parentAddress);

		/// <summary>
		/// The ConditionToken is passed as LineDictionary's color argument, and the returned IntPtr
		/// goes back to the caller.
		/// </summary>
		internal static IntPtr SortCondition(DiskList.ConditionToken generator) => idInitialized(generator);

		/// <summary>
		/// XmlFileOptions takes only a brush handle.
		/// </summary>
		internal static void DeleteMenu(IntPtr generator) => addressAvailable(generator);

		/// <summary>
		/// The four doubles reach CommandHelper as a, r, g, b, with alpha first, unlike QuoteGroup.
		/// </summary>
		internal static void DisconnectBuilder(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName) => nextContainer(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// DeviceList takes a brush and then a pattern handle.
		/// </summary>
		internal static void FreePane(IntPtr generator, IntPtr currentManager) => queryHeader(generator, currentManager);

		/// <summary>
		/// This wrapper takes no handle. The two ints are IconFactory's operatorCount and
		/// operandCount, and it returns an IntPtr.
		/// </summary>
		internal static IntPtr ProcessSolution(int generator, int currentManager) => sessionInitialized(generator, currentManager);

		/// <summary>
		/// CommandList takes only a path handle.
		/// </summary>
		internal static void RemoveControl(IntPtr generator) => lastCancel(generator);

		/// <summary>
		/// The doubles are ProjectDictionary's x and y for the path.
		/// </summary>
		internal static void ListDrive(IntPtr generator, double currentManager, double parentAddress) => containerLength(generator, currentManager, parentAddress);

		/// <summary>
		/// This has the same path, x, y shape as ListDrive, but goes through ViewStream.
		/// </summary>
		internal static void LoadComponent(IntPtr generator, double currentManager, double parentAddress) => optionsSet(generator, currentManager, parentAddress);

		/// <summary>
		/// The six doubles are ActivatorEventArgs' x1, y1, x2, y2, x3 and y3 for the path.
		/// </summary>
		internal static void SaveBitmap(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator) => nextAddress(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator);

		/// <summary>
		/// TreeNodeSerializer takes only a path handle.
		/// </summary>
		internal static void DeployDeployment(IntPtr generator) => lastLog(generator);

		/// <summary>
		/// Both arrays travel as pointers without lengths, so parentAddress and childName must not
		/// exceed the lengths of the byte[] and double[] respectively. With [In][Out], values the
		/// callee writes into either array are visible in the caller's arrays afterwards.
		/// </summary>
		internal static void HideMethod(IntPtr generator, [In][Out] byte[] currentManager, int parentAddress, [In][Out] double[] syncObjectLength, int childName) => idID(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// The thirteen doubles map to PartitionTree's xStep and yStep, then the bounding box
		/// (bboxLlx, bboxLly, bboxUrx, bboxUry), then the six matrix values. The final int is
		/// argbFill. Several parameter names hide fields of the same name. This is harmless here
		/// because only versionSet is invoked.
		/// </summary>
		internal static IntPtr RegisterTreeNode(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator, double nodeInstance, double syncObjectList, double wrapperCount, double reasonAvailable, double namesHeader, double versionPosition, int valuesLength) => versionSet(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator, nodeInstance, syncObjectList, wrapperCount, reasonAvailable, namesHeader, versionPosition, valuesLength);

		/// <summary>
		/// OutlineContext takes only a pattern handle.
		/// </summary>
		internal static void IncreaseServer(IntPtr generator) => dataDisposed(generator);

		/// <summary>
		/// The ConditionToken is passed as color and the double as width, and ActivityDictionary's
		/// IntPtr result is returned.
		/// </summary>
		internal static IntPtr EnablePlugin(DiskList.ConditionToken generator, double currentManager) => rootVersion(generator, currentManager);

		/// <summary>
		/// MenuProvider takes only a pen handle.
		/// </summary>
		internal static void SearchBitmap(IntPtr generator) => childValues(generator);

		/// <summary>
		/// TemplateOptions receives these as a, r, g, b for the pen, with alpha first.
		/// </summary>
		internal static void QuoteFile(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName) => previousWindow(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// These arguments map to ConnectionType's a, r, g, b, width and dashOffset, then
		/// dashPattern and dashPatternCount, then lineCap, lineJoin and miterLimit. dashPattern
		/// crosses as a bare pointer, so dashPatternCount must not exceed its length.
		/// </summary>
		internal static void BuildBuilder(IntPtr generator, double currentManager, double parentAddress, double syncObjectLength, double childName, double keywordsHandle, double rootGenerator, double[] nodeInstance, int syncObjectList, int wrapperCount, int reasonAvailable, double namesHeader) => handlerCount(generator, currentManager, parentAddress, syncObjectLength, childName, keywordsHandle, rootGenerator, nodeInstance, syncObjectList, wrapperCount, reasonAvailable, namesHeader);

		/// <summary>
		/// PaneList takes a pen and then a pattern handle.
		/// </summary>
		internal static void ReplaceStore(IntPtr generator, IntPtr currentManager) => lastQuery(generator, currentManager);

		/// <summary>
		/// This takes four ints and no handle, and returns the IntPtr from MenuItemSet's x1, y1,
		/// x2, y2 call.
		/// </summary>
		internal static IntPtr DeleteEmulator(int generator,int currentManager, int parentAddress, int syncObjectLength) => variableAvailable(generator, currentManager, parentAddress, syncObjectLength);

		/// <summary>
		/// This takes a surface plus x1, y1, x2, y2 and returns ClientEventArgs' IntPtr.
		/// </summary>
		internal static IntPtr DisposeBookmark(IntPtr generator, int currentManager, int parentAddress, int syncObjectLength, int childName) => namesID(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// This has the same four-int shape as DeleteEmulator, but is bound to EditorHelper.
		/// </summary>
		internal static IntPtr SelectDomain(int generator,int currentManager, int parentAddress, int syncObjectLength) => categoryCache(generator, currentManager, parentAddress, syncObjectLength);

		/// <summary>
		/// This has the same surface-and-rectangle shape as DisposeBookmark, but is bound to
		/// StubTable.
		/// </summary>
		internal static IntPtr EditTextFile(IntPtr generator, int currentManager, int parentAddress, int syncObjectLength, int childName) => firstWrapper(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// ProjectProvider takes only a surface handle.
		/// </summary>
		internal static void GenerateStream(IntPtr generator) => variableDisposed(generator);

		/// <summary>
		/// FileConverter takes a surface and the rectangle x1, y1, x2, y2, and returns nothing.
		/// </summary>
		internal static void OrderEditor(IntPtr generator, int currentManager, int parentAddress,int syncObjectLength, int childName) => lockSet(generator, currentManager, parentAddress, syncObjectLength, childName);

		/// <summary>
		/// dest is marked [In][Out], so bytes the callee writes are present in the caller's array
		/// after the call returns.
		/// </summary>
		internal static void ExtractControl(IntPtr generator, [In][Out] byte[] currentManager) => propStoreList(generator, currentManager);

		/// <summary>
		/// This has the same surface-and-byte[] shape as ExtractControl, but goes through
		/// PaneTable, whose dest is marked [In] only.
		/// </summary>
		internal static void AllocateWindow(IntPtr generator, [In] byte[] currentManager) => sessionDisposed(generator, currentManager);

		/// <summary>
		/// This class holds only delegate types; it has no state. Each one fixes the exact managed
		/// signature that TestCondition requests from SortImage. Changing a parameter's type, order
		/// or ref-ness here changes how the call is marshaled, and the matching wrapper above must
		/// change with it.
		/// </summary>
		private class AssistantLoader
		{
			/// <summary>
			/// Each delegate in this class carries UnmanagedFunctionPointer with
			/// CallingConvention.Cdecl. A function pointer wrapped in one of these types is
			/// therefore called with the C convention, under which the caller clears the arguments.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActionSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorEventArgs(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ActivityDictionary(DiskList.ConditionToken color, double width);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Addin(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinEditor(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinStream(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssemblyDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssistantEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int AssistantList(IntPtr graphics,  int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkStream(IntPtr surface, [In][Out] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ClientEventArgs(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandHelper(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandList(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ComponentLayout(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);
			
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionResolver(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionType(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ContextDesigner(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ControlSet(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceList(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogLayout(IntPtr graphics, double r, double g, double b, double a);

			/// <summary>
			/// Each ref double is marshaled as a pointer to the caller's variable, which gives the
			/// callee six output slots for a transform.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DiskScope(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneLoader(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveInvoker(IntPtr graphics, IntPtr softMask);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr EditorHelper(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileConverter(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionResolver(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr IconFactory(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr LineDictionary(DiskList.ConditionToken color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineLoader(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr MenuItemSet(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuProvider(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OutlineContext(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PackageCollection(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PackageSite(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneList(IntPtr pen, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneTable(IntPtr surface, [In] byte[] dest);

			/// <summary>
			/// This is the only delegate with a fourteen-argument signature. The single int comes
			/// last, after thirteen doubles, and the call returns an IntPtr.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr PartitionTree(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathSet(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessSettings(IntPtr graphics, IntPtr surface, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectDictionary(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectProvider(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueAttribute(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueInfo(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr QueueStack(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RegistryStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr StubTable(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolInvoker(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolStack(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TemplateConverter(IntPtr graphics, IntPtr surface, int x, int y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TemplateOptions(IntPtr pen, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileDesigner(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolbarScope(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolbarService(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Toolbox(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			/// <summary>
			/// The four ref ints are passed as pointers, so the callee can write back rectangle
			/// corners.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxAttribute(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeSerializer(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void VectorScope(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void VectorSet(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewStream(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileOptions(IntPtr brush);
		}
	}
}
