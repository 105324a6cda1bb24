/*
 * Binds a fixed set of native drawing entry points to managed delegates once, when the class is
 * first used, and exposes each one through an internal static method that passes its arguments
 * straight through. The static field initializers run top to bottom. The first QuoteStub call
 * forces the Lazy handle, and every later field reuses that handle, giving ListStub a name that
 * DomainFactory.DetachAction produces from a number. The nested DeploymentConverter class holds
 * the Cdecl delegate types that fix each entry point's signature and marshalling. No wrapper
 * checks or converts anything, so handles, array lengths and counts reach the native side exactly
 * as the caller gave them.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ConditionHelper
	{
		const string colorAvailable = "Mivoza.Graphics.Aurora";
		/// <summary>
		/// Holds the handle that every delegate lookup is made against. Lazy defers the
		/// XmlFileManager.DetachAction call to the first QuoteStub, which runs while the fields
		/// below are initialized, and keeps the result so it is fetched once for the whole type. It
		/// must stay declared above every delegate field: static initializers run in textual order,
		/// so a delegate field placed above it would read a null Lazy and throw during type
		/// initialization.
		/// </summary>
		private static readonly Lazy<IntPtr> outputCount = new Lazy<IntPtr>(() => XmlFileManager.DetachAction<ConditionHelper>(DomainFactory.DetachAction(3882)));

		/// <summary>
		/// Looks up one entry point by name against the shared handle and returns it typed as
		/// delegate T, whose UnmanagedFunctionPointer attribute decides how calls are marshalled.
		/// It is called only from static field initializers, so each lookup happens exactly once,
		/// at type initialization.
		/// </summary>
		private static T QuoteStub<T>(string name) where T : Delegate
		{
			return XmlFileManager.ListStub<T>(outputCount.Value, name);
		}

		/// <summary>
		/// Each field pairs one delegate type with one lookup number, and the wrapper after it
		/// forwards to that field. All fields bind during type initialization, so an exception from
		/// any lookup surfaces as a TypeInitializationException on the first use of
		/// ConditionHelper, and every later use of the class fails the same way.
		/// </summary>
		private static DeploymentConverter.ClientOptions session = QuoteStub<DeploymentConverter.ClientOptions>(DomainFactory.DetachAction(1589));
		/// <summary>
		/// Passes the surface handle to the native side and returns its IntPtr result. The call can
		/// stay unqualified here because no parameter shares the field name session.
		/// </summary>
		internal static IntPtr OpenDisk(IntPtr colorAvailable)
		{
			return session(colorAvailable);
		}

		private static DeploymentConverter.EmulatorToken generatorHandle = QuoteStub<DeploymentConverter.EmulatorToken>(DomainFactory.DetachAction(1622));
		/// <summary>
		/// The parameters reuse the static fields' names, so the body must call through
		/// ConditionHelper.generatorHandle. Left unqualified, generatorHandle would mean the double
		/// parameter, and the call would not compile. The six doubles go out in order as m11, m12,
		/// m21, m22, tx, ty of EmulatorToken.
		/// </summary>
		internal static void ConnectNetwork(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition)
		{
			ConditionHelper.generatorHandle(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		private static DeploymentConverter.BuilderSerializer fontToken = QuoteStub<DeploymentConverter.BuilderSerializer>(DomainFactory.DetachAction(1679));
		/// <summary>
		/// Has the same argument shape as ConnectNetwork but is bound through BuilderSerializer
		/// with a different lookup number, so the two reach separate entry points that only share a
		/// signature.
		/// </summary>
		internal static void ExtractWindow(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition)
		{
			ConditionHelper.fontToken(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		private static DeploymentConverter.DeviceFactory rootFilter = QuoteStub<DeploymentConverter.DeviceFactory>(DomainFactory.DetachAction(1738));
		/// <summary>
		/// Forwards only the graphics handle and returns nothing, so this wrapper gives the caller
		/// no result to check.
		/// </summary>
		internal static void GenerateActivity(IntPtr colorAvailable)
		{
			ConditionHelper.rootFilter(colorAvailable);
		}

		private static DeploymentConverter.ViewInvoker wrapperPosition = QuoteStub<DeploymentConverter.ViewInvoker>(DomainFactory.DetachAction(1773));
		/// <summary>
		/// The four doubles map in order to r, g, b, a of ViewInvoker, so alpha comes last here.
		/// DeployFunction and GenerateToolbox differ: their delegates take a first and then r, g,
		/// b.
		/// </summary>
		internal static void OpenRegistry(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken)
		{
			ConditionHelper.wrapperPosition(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.Builder handlerDisposed = QuoteStub<DeploymentConverter.Builder>(DomainFactory.DetachAction(1804));
		/// <summary>
		/// The only wrapper that returns an int: the id goes to Builder, and the native int result
		/// comes back unchanged.
		/// </summary>
		internal static int ExitToolbar(IntPtr colorAvailable, int outputCount)
		{
			return ConditionHelper.handlerDisposed(colorAvailable, outputCount);
		}

		private static DeploymentConverter.WindowType firstOptions = QuoteStub<DeploymentConverter.WindowType>(DomainFactory.DetachAction(1859));
		/// <summary>
		/// Has the same (graphics, id) shape as ExitToolbar but goes through WindowType, which
		/// returns nothing.
		/// </summary>
		internal static void UncheckAddin(IntPtr colorAvailable, int outputCount)
		{
			ConditionHelper.firstOptions(colorAvailable, outputCount);
		}

		private static DeploymentConverter.GroupSite urlInitialized = QuoteStub<DeploymentConverter.GroupSite>(DomainFactory.DetachAction(1920));
		/// <summary>
		/// The int reaches GroupSite as blendMode. No range check is made here, so any value is
		/// forwarded.
		/// </summary>
		internal static void HideProcess(IntPtr colorAvailable, int outputCount)
		{
			ConditionHelper.urlInitialized(colorAvailable, outputCount);
		}

		private static DeploymentConverter.FormResolver wrapperList = QuoteStub<DeploymentConverter.FormResolver>(DomainFactory.DetachAction(1965));
		/// <summary>
		/// A third six-component matrix call, bound through FormResolver with its own lookup
		/// number. Keep the order m11, m12, m21, m22, tx, ty.
		/// </summary>
		internal static void DeleteSymbol(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition)
		{
			ConditionHelper.wrapperList(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		private static DeploymentConverter.XmlFileType parentName = QuoteStub<DeploymentConverter.XmlFileType>(DomainFactory.DetachAction(2004));
		/// <summary>
		/// Every matrix component is passed by ref, so the native side can write into the caller's
		/// own six variables. After the call they hold whatever values were stored there, which is
		/// how this wrapper returns six numbers without a result value.
		/// </summary>
		internal static void CloseFile(IntPtr colorAvailable, ref double outputCount, ref double session, ref double generatorHandle, ref double fontToken, ref double rootFilter, ref double wrapperPosition)
		{
			ConditionHelper.parentName(colorAvailable, ref outputCount, ref session, ref generatorHandle, ref fontToken, ref rootFilter, ref wrapperPosition);
		}

		private static DeploymentConverter.QueueToken activeFont = QuoteStub<DeploymentConverter.QueueToken>(DomainFactory.DetachAction(2061));
		/// <summary>
		/// Has the same by-ref shape as CloseFile, bound through QueueToken. Callers must pass six
		/// assignable double variables, each definitely assigned before the call, because C#
		/// requires that of ref arguments.
		/// </summary>
		internal static void AttachAddin(IntPtr colorAvailable, ref double outputCount, ref double session, ref double generatorHandle, ref double fontToken, ref double rootFilter, ref double wrapperPosition)
		{
			ConditionHelper.activeFont(colorAvailable, ref outputCount, ref session, ref generatorHandle, ref fontToken, ref rootFilter, ref wrapperPosition);
		}

		private static DeploymentConverter.DeploymentDesigner messagePosition = QuoteStub<DeploymentConverter.DeploymentDesigner>(DomainFactory.DetachAction(2100));
		/// <summary>
		/// Passes three handles in the order graphics, pen, path, matching DeploymentDesigner. All
		/// three are IntPtr, so swapping pen and path would still compile and would only show up at
		/// run time.
		/// </summary>
		internal static void QuoteRegistry(IntPtr colorAvailable, IntPtr outputCount, IntPtr session)
		{
			ConditionHelper.messagePosition(colorAvailable, outputCount, session);
		}

		private static DeploymentConverter.BuilderDesigner containerCache = QuoteStub<DeploymentConverter.BuilderDesigner>(DomainFactory.DetachAction(2141));
		/// <summary>
		/// After the graphics, brush and path handles, the two ints go to BuilderDesigner as
		/// fillMode and fullCover, in that order.
		/// </summary>
		internal static void ProcessStream(IntPtr colorAvailable, IntPtr outputCount, IntPtr session, int generatorHandle, int fontToken)
		{
			ConditionHelper.containerCache(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.DomainInfo namesLength = QuoteStub<DeploymentConverter.DomainInfo>(DomainFactory.DetachAction(2178));
		/// <summary>
		/// The double reaches DomainInfo as alpha, after the graphics and pattern handles.
		/// </summary>
		internal static void UnregisterQueue(IntPtr colorAvailable, IntPtr outputCount, double session)
		{
			ConditionHelper.namesLength(colorAvailable, outputCount, session);
		}

		private static DeploymentConverter.ConnectionSet previousVersion = QuoteStub<DeploymentConverter.ConnectionSet>(DomainFactory.DetachAction(2237));
		/// <summary>
		/// The handle order here is path and then pen, the reverse of QuoteRegistry. The two bytes
		/// go as fillMode and isTextPath.
		/// </summary>
		internal static void SelectAspect(IntPtr colorAvailable, IntPtr outputCount, IntPtr session, byte generatorHandle, byte fontToken)
		{
			ConditionHelper.previousVersion(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.ViewEditor filterEnabled = QuoteStub<DeploymentConverter.ViewEditor>(DomainFactory.DetachAction(2280));
		/// <summary>
		/// Four ints are forwarded in order as x1, y1, x2, y2 of ViewEditor.
		/// </summary>
		internal static void ChangeMenu(IntPtr colorAvailable, int outputCount, int session, int generatorHandle, int fontToken)
		{
			ConditionHelper.filterEnabled(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.BitmapCollection userDataInitialized = QuoteStub<DeploymentConverter.BitmapCollection>(DomainFactory.DetachAction(2333));
		/// <summary>
		/// The second handle reaches BitmapCollection as softMask.
		/// </summary>
		internal static void BatchBuildAssembly(IntPtr colorAvailable, IntPtr outputCount)
		{
			ConditionHelper.userDataInitialized(colorAvailable, outputCount);
		}

		private static DeploymentConverter.LineInfo outputToken = QuoteStub<DeploymentConverter.LineInfo>(DomainFactory.DetachAction(2376));
		/// <summary>
		/// The four ints are by ref, as x1, y1, x2, y2 of LineInfo, so the call can both read the
		/// caller's variables and overwrite them.
		/// </summary>
		internal static void ListStore(IntPtr colorAvailable, ref int outputCount, ref int session, ref int generatorHandle, ref int fontToken)
		{
			ConditionHelper.outputToken(colorAvailable, ref outputCount, ref session, ref generatorHandle, ref fontToken);
		}

		private static DeploymentConverter.DockingPaneStack queryAvailable = QuoteStub<DeploymentConverter.DockingPaneStack>(DomainFactory.DetachAction(2423));
		/// <summary>
		/// Hands a second handle as surface, plus an x, y position as two ints, to
		/// DockingPaneStack.
		/// </summary>
		internal static void ResolveServer(IntPtr colorAvailable, IntPtr outputCount, int session, int generatorHandle)
		{
			ConditionHelper.queryAvailable(colorAvailable, outputCount, session, generatorHandle);
		}

		private static DeploymentConverter.ActionManager sessionCount = QuoteStub<DeploymentConverter.ActionManager>(DomainFactory.DetachAction(2466));
		/// <summary>
		/// The image bytes travel as a managed array marked [In]. Nothing here checks width, height
		/// or stride against outputCount.Length, so callers must keep the three consistent with the
		/// array they pass.
		/// </summary>
		internal static void ConnectXmlFile(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.sessionCount(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		/// <summary>
		/// Uses the same lookup number as the byte[] overload above. The pair differs only in
		/// imageData: this one takes a raw pointer, whose memory the caller must keep valid for the
		/// duration of the call.
		/// </summary>
		private static DeploymentConverter.LineSet namesList = QuoteStub<DeploymentConverter.LineSet>(DomainFactory.DetachAction(2466));
		internal static void RebuildVector(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.namesList(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		private static DeploymentConverter.DeviceTable addressInstance = QuoteStub<DeploymentConverter.DeviceTable>(DomainFactory.DetachAction(2511));
		/// <summary>
		/// Another byte[] image call with width, height, stride and alpha, bound through
		/// DeviceTable.
		/// </summary>
		internal static void RebuildOutline(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.addressInstance(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		/// <summary>
		/// The IntPtr counterpart of RebuildOutline, looked up with the same number.
		/// </summary>
		private static DeploymentConverter.DialogResolver keywordsSet = QuoteStub<DeploymentConverter.DialogResolver>(DomainFactory.DetachAction(2511));
		internal static void EnableDomain(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.keywordsSet(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		private static DeploymentConverter.MenuItemSerializer userDataHeader = QuoteStub<DeploymentConverter.MenuItemSerializer>(DomainFactory.DetachAction(2556));
		/// <summary>
		/// A byte[] image call through MenuItemSerializer. As with the other image wrappers, the
		/// array goes without its own length.
		/// </summary>
		internal static void CheckTextFile(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.userDataHeader(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		/// <summary>
		/// The IntPtr counterpart of CheckTextFile, sharing its lookup number.
		/// </summary>
		private static DeploymentConverter.NetworkDictionary propStoreLength = QuoteStub<DeploymentConverter.NetworkDictionary>(DomainFactory.DetachAction(2556));
		internal static void GenerateVector(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.propStoreLength(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		private static DeploymentConverter.ImageQueue childLock = QuoteStub<DeploymentConverter.ImageQueue>(DomainFactory.DetachAction(2603));
		/// <summary>
		/// A byte[] image call through ImageQueue, with its own lookup number.
		/// </summary>
		internal static void ReplaceConfig(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.childLock(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		/// <summary>
		/// The IntPtr counterpart of ReplaceConfig, looked up with the same number.
		/// </summary>
		private static DeploymentConverter.TreeNodeService colorHeader = QuoteStub<DeploymentConverter.TreeNodeService>(DomainFactory.DetachAction(2603));
		internal static void SortConfig(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.colorHeader(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		private static DeploymentConverter.ConfigQueue pathHandle = QuoteStub<DeploymentConverter.ConfigQueue>(DomainFactory.DetachAction(2666));
		/// <summary>
		/// A byte[] image call through ConfigQueue.
		/// </summary>
		internal static void BuildAssembly(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.pathHandle(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		/// <summary>
		/// The IntPtr counterpart of BuildAssembly, sharing its lookup number.
		/// </summary>
		private static DeploymentConverter.ResourceResolver namesID = QuoteStub<DeploymentConverter.ResourceResolver>(DomainFactory.DetachAction(2666));
		internal static void OpenAspect(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.namesID(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		private static DeploymentConverter.ControlService parentPath = QuoteStub<DeploymentConverter.ControlService>(DomainFactory.DetachAction(2725));
		/// <summary>
		/// A byte[] image call through ControlService.
		/// </summary>
		internal static void TestBitmap(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.parentPath(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		/// <summary>
		/// The IntPtr counterpart of TestBitmap, looked up with the same number.
		/// </summary>
		private static DeploymentConverter.BitmapInfo valuesDisposed = QuoteStub<DeploymentConverter.BitmapInfo>(DomainFactory.DetachAction(2725));
		internal static void IncreaseFunction(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, double rootFilter)
		{
			ConditionHelper.valuesDisposed(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		private static DeploymentConverter.ReferenceDictionary containerLength = QuoteStub<DeploymentConverter.ReferenceDictionary>(DomainFactory.DetachAction(2772));
		/// <summary>
		/// Adds a palette array and a uint bits value after the image arguments, with alpha last.
		/// The palette is passed without a separate length, so nothing here ties its size to bits.
		/// </summary>
		internal static void CheckGroup(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, [In] byte[] rootFilter, uint wrapperPosition, double handlerDisposed)
		{
			ConditionHelper.containerLength(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition, handlerDisposed);
		}

		private static DeploymentConverter.PageLoader previousNode = QuoteStub<DeploymentConverter.PageLoader>(DomainFactory.DetachAction(2772));
		/// <summary>
		/// The IntPtr-image counterpart of CheckGroup. The palette is still a managed array here,
		/// and the lookup number is the same.
		/// </summary>
		internal static void SplitControl(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, [In] byte[] rootFilter, uint wrapperPosition, double handlerDisposed)
		{
			ConditionHelper.previousNode(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition, handlerDisposed);
		}

		private static DeploymentConverter.TeltanexContext cancelHandle = QuoteStub<DeploymentConverter.TeltanexContext>(DomainFactory.DetachAction(2849));
		/// <summary>
		/// A palette variant without the bits argument: the trailing double reaches TeltanexContext
		/// as alpha.
		/// </summary>
		internal static void ViewImage(IntPtr colorAvailable, [In] byte[] outputCount, uint session, uint generatorHandle, int fontToken, [In] byte[] rootFilter, double wrapperPosition)
		{
			ConditionHelper.cancelHandle(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		private static DeploymentConverter.PluginContext lockID = QuoteStub<DeploymentConverter.PluginContext>(DomainFactory.DetachAction(2849));
		/// <summary>
		/// The IntPtr-image counterpart of ViewImage, with the same lookup number and the same
		/// managed palette.
		/// </summary>
		internal static void OrderNode(IntPtr colorAvailable, IntPtr outputCount, uint session, uint generatorHandle, int fontToken, [In] byte[] rootFilter, double wrapperPosition)
		{
			ConditionHelper.lockID(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		private static DeploymentConverter.GroupService categoryCount = QuoteStub<DeploymentConverter.GroupService>(DomainFactory.DetachAction(2922));
		/// <summary>
		/// The four doubles are x1, y1, x2, y2. Then come the two uints startColor and endColor and
		/// the int extend of GroupService.
		/// </summary>
		internal static void CopyPlugin(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, uint rootFilter, uint wrapperPosition, int handlerDisposed)
		{
			ConditionHelper.categoryCount(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition, handlerDisposed);
		}

		private static DeploymentConverter.IconSerializer rootColor = QuoteStub<DeploymentConverter.IconSerializer>(DomainFactory.DetachAction(2979));
		/// <summary>
		/// Passes a second handle as surface and a double as alpha to IconSerializer.
		/// </summary>
		internal static void RegisterFile(IntPtr colorAvailable, IntPtr outputCount, double session)
		{
			ConditionHelper.rootColor(colorAvailable, outputCount, session);
		}

		private static DeploymentConverter.ClientType captionList = QuoteStub<DeploymentConverter.ClientType>(DomainFactory.DetachAction(3024));
		/// <summary>
		/// Takes a SelectionOptions.ClientStack value as the color argument and returns the native
		/// IntPtr. The ClientType delegate's signature fixes how that value is marshalled.
		/// </summary>
		internal static IntPtr EditMenu(SelectionOptions.ClientStack colorAvailable)
		{
			return captionList(colorAvailable);
		}

		private static DeploymentConverter.ProjectProvider firstFilter = QuoteStub<DeploymentConverter.ProjectProvider>(DomainFactory.DetachAction(3051));
		/// <summary>
		/// Forwards a single handle, which ProjectProvider names brush.
		/// </summary>
		internal static void UpdateComponent(IntPtr colorAvailable)
		{
			ConditionHelper.firstFilter(colorAvailable);
		}

		private static DeploymentConverter.EditorProvider cancelCount = QuoteStub<DeploymentConverter.EditorProvider>(DomainFactory.DetachAction(3080));
		/// <summary>
		/// The doubles go in the order a, r, g, b to EditorProvider, alpha first, unlike
		/// OpenRegistry.
		/// </summary>
		internal static void DeployFunction(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken)
		{
			ConditionHelper.cancelCount(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.EditorSite optionsCollection = QuoteStub<DeploymentConverter.EditorSite>(DomainFactory.DetachAction(3111));
		/// <summary>
		/// Passes the brush handle and then the pattern handle to EditorSite.
		/// </summary>
		internal static void CheckAction(IntPtr colorAvailable, IntPtr outputCount)
		{
			ConditionHelper.optionsCollection(colorAvailable, outputCount);
		}

		private static DeploymentConverter.TreeNodeCollection managerEnabled = QuoteStub<DeploymentConverter.TreeNodeCollection>(DomainFactory.DetachAction(3146));
		/// <summary>
		/// Takes no handle. The two ints go as operatorCount and operandCount, and the native
		/// IntPtr comes back.
		/// </summary>
		internal static IntPtr ListDialog(int colorAvailable, int outputCount)
		{
			return managerEnabled(colorAvailable, outputCount);
		}

		private static DeploymentConverter.PageCollection optionsMap = QuoteStub<DeploymentConverter.PageCollection>(DomainFactory.DetachAction(3171));
		/// <summary>
		/// Forwards a single handle, which PageCollection names path.
		/// </summary>
		internal static void DeleteMemory(IntPtr colorAvailable)
		{
			ConditionHelper.optionsMap(colorAvailable);
		}

		private static DeploymentConverter.PathProvider uriHeader = QuoteStub<DeploymentConverter.PathProvider>(DomainFactory.DetachAction(3198));
		/// <summary>
		/// Passes a path handle and an x, y pair to PathProvider.
		/// </summary>
		internal static void LoadWindow(IntPtr colorAvailable, double outputCount, double session)
		{
			ConditionHelper.uriHeader(colorAvailable, outputCount, session);
		}

		private static DeploymentConverter.TemplateConverter lineSet = QuoteStub<DeploymentConverter.TemplateConverter>(DomainFactory.DetachAction(3223));
		/// <summary>
		/// Has the same (path, x, y) shape as LoadWindow but goes through TemplateConverter with
		/// its own lookup number, so the two are separate entry points.
		/// </summary>
		internal static void TestStream(IntPtr colorAvailable, double outputCount, double session)
		{
			ConditionHelper.lineSet(colorAvailable, outputCount, session);
		}

		private static DeploymentConverter.BuilderInvoker nameInitialized = QuoteStub<DeploymentConverter.BuilderInvoker>(DomainFactory.DetachAction(3248));
		/// <summary>
		/// The six doubles map to three points, x1, y1, x2, y2, x3, y3, in BuilderInvoker.
		/// </summary>
		internal static void RebuildSelection(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition)
		{
			ConditionHelper.nameInitialized(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		private static DeploymentConverter.CommandStream lockMap = QuoteStub<DeploymentConverter.CommandStream>(DomainFactory.DetachAction(3275));
		/// <summary>
		/// Forwards a single path handle through CommandStream.
		/// </summary>
		internal static void ShowEmulator(IntPtr colorAvailable)
		{
			ConditionHelper.lockMap(colorAvailable);
		}

		private static DeploymentConverter.ToolboxFactory keywordsList = QuoteStub<DeploymentConverter.ToolboxFactory>(DomainFactory.DetachAction(3312));
		/// <summary>
		/// Both arrays are [In, Out], so values the native side writes into them are visible in the
		/// caller's arrays afterwards. The counts travel separately: session goes with the byte
		/// array and fontToken with the double array. Nothing here checks either count against its
		/// array's length, so a count of 3, for example, needs an array of at least 3 elements.
		/// </summary>
		internal static void NavigateAssistant(IntPtr colorAvailable, [In, Out] byte[] outputCount, int session, [In, Out] double[] generatorHandle, int fontToken)
		{
			ConditionHelper.keywordsList(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.StubResolver rootOptions = QuoteStub<DeploymentConverter.StubResolver>(DomainFactory.DetachAction(3339));
		/// <summary>
		/// The fourteen arguments map in order to StubResolver's patternBitmap, xStep, yStep, four
		/// bbox values, six matrix values and argbFill. Twelve of them are plain doubles, so a
		/// misplaced argument still compiles; keep the order exact.
		/// </summary>
		internal static IntPtr SelectFile(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition, double handlerDisposed, double firstOptions, double urlInitialized, double wrapperList, double parentName, double activeFont, int messagePosition)
		{
			return rootOptions(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition, handlerDisposed, firstOptions, urlInitialized, wrapperList, parentName, activeFont, messagePosition);
		}

		private static DeploymentConverter.ConfigDesigner idLength = QuoteStub<DeploymentConverter.ConfigDesigner>(DomainFactory.DetachAction(3370));
		/// <summary>
		/// Forwards a single handle, which ConfigDesigner names pattern.
		/// </summary>
		internal static void ReduceToolbar(IntPtr colorAvailable)
		{
			ConditionHelper.idLength(colorAvailable);
		}

		private static DeploymentConverter.TeltanexInfo nextPath = QuoteStub<DeploymentConverter.TeltanexInfo>(DomainFactory.DetachAction(3403));
		/// <summary>
		/// Passes a ClientStack color plus a width and returns the native IntPtr.
		/// </summary>
		internal static IntPtr ExitAssistant(SelectionOptions.ClientStack colorAvailable, double outputCount)
		{
			return nextPath(colorAvailable, outputCount);
		}

		private static DeploymentConverter.SolutionSite handlerInstance = QuoteStub<DeploymentConverter.SolutionSite>(DomainFactory.DetachAction(3426));
		/// <summary>
		/// Forwards a single pen handle through SolutionSite.
		/// </summary>
		internal static void QuoteDomain(IntPtr colorAvailable)
		{
			ConditionHelper.handlerInstance(colorAvailable);
		}

		private static DeploymentConverter.PaneLayout dataCollection = QuoteStub<DeploymentConverter.PaneLayout>(DomainFactory.DetachAction(3451));
		/// <summary>
		/// Passes the pen, then a, r, g, b, alpha first, to PaneLayout.
		/// </summary>
		internal static void GenerateToolbox(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken)
		{
			ConditionHelper.dataCollection(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.MemorySite sessionCache = QuoteStub<DeploymentConverter.MemorySite>(DomainFactory.DetachAction(3478));
		/// <summary>
		/// The arguments are pen, a, r, g, b, width, dashOffset, the dashPattern array with its
		/// count as firstOptions, lineCap, lineJoin and miterLimit. Nothing here checks
		/// firstOptions against handlerDisposed.Length. A null array is forwarded as a null
		/// pointer.
		/// </summary>
		internal static void DisconnectLine(IntPtr colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter, double wrapperPosition, double[] handlerDisposed, int firstOptions, int urlInitialized, int wrapperList, double parentName)
		{
			ConditionHelper.sessionCache(colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition, handlerDisposed, firstOptions, urlInitialized, wrapperList, parentName);
		}

		private static DeploymentConverter.DeviceCollection sessionDisposed = QuoteStub<DeploymentConverter.DeviceCollection>(DomainFactory.DetachAction(3515));
		/// <summary>
		/// Passes the pen handle and then the pattern handle to DeviceCollection.
		/// </summary>
		internal static void TestPage(IntPtr colorAvailable, IntPtr outputCount)
		{
			ConditionHelper.sessionDisposed(colorAvailable, outputCount);
		}

		private static DeploymentConverter.MemoryFactory syncObjectEnabled = QuoteStub<DeploymentConverter.MemoryFactory>(DomainFactory.DetachAction(3546));
		/// <summary>
		/// Takes no handle: the four ints go as x1, y1, x2, y2, and the native IntPtr comes back.
		/// </summary>
		internal static IntPtr UnregisterXmlFile(int colorAvailable, int outputCount, int session, int generatorHandle)
		{
			return syncObjectEnabled(colorAvailable, outputCount, session, generatorHandle);
		}

		private static DeploymentConverter.DirectoryManager rootTimer = QuoteStub<DeploymentConverter.DirectoryManager>(DomainFactory.DetachAction(3585));
		/// <summary>
		/// Passes a surface handle plus x1, y1, x2, y2 and returns the native IntPtr.
		/// </summary>
		internal static IntPtr IncreaseImage(IntPtr colorAvailable, int outputCount, int session, int generatorHandle, int fontToken)
		{
			return rootTimer(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.MethodAttribute currentVersion = QuoteStub<DeploymentConverter.MethodAttribute>(DomainFactory.DetachAction(3646));
		/// <summary>
		/// Has the same four-int shape as UnregisterXmlFile but is bound through MethodAttribute
		/// with its own lookup number.
		/// </summary>
		internal static IntPtr ChangeStub(int colorAvailable, int outputCount, int session, int generatorHandle)
		{
			return currentVersion(colorAvailable, outputCount, session, generatorHandle);
		}

		private static DeploymentConverter.GroupStream currentHandler = QuoteStub<DeploymentConverter.GroupStream>(DomainFactory.DetachAction(3685));
		/// <summary>
		/// Has the same surface-plus-rectangle shape as IncreaseImage but goes through GroupStream.
		/// </summary>
		internal static IntPtr DetachEmulator(IntPtr colorAvailable, int outputCount, int session, int generatorHandle, int fontToken)
		{
			return currentHandler(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.FunctionResolver lastPropStore = QuoteStub<DeploymentConverter.FunctionResolver>(DomainFactory.DetachAction(3738));
		/// <summary>
		/// Forwards a single surface handle through FunctionResolver.
		/// </summary>
		internal static void SearchMenu(IntPtr colorAvailable)
		{
			ConditionHelper.lastPropStore(colorAvailable);
		}

		private static DeploymentConverter.NodeConverter parentOptions = QuoteStub<DeploymentConverter.NodeConverter>(DomainFactory.DetachAction(3771));
		/// <summary>
		/// Passes a surface and x1, y1, x2, y2 with no result, unlike IncreaseImage and
		/// DetachEmulator.
		/// </summary>
		internal static void JoinProcess(IntPtr colorAvailable, int outputCount, int session, int generatorHandle, int fontToken)
		{
			ConditionHelper.parentOptions(colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		private static DeploymentConverter.ConfigContext variableMap = QuoteStub<DeploymentConverter.ConfigContext>(DomainFactory.DetachAction(3808));
		/// <summary>
		/// dest is [In, Out], so bytes the native side writes come back into the caller's array. No
		/// length is passed with it, so any agreement on its size lies outside this wrapper.
		/// </summary>
		internal static void DisablePackage(IntPtr colorAvailable, [In, Out] byte[] outputCount)
		{
			ConditionHelper.variableMap(colorAvailable, outputCount);
		}

		private static DeploymentConverter.SymbolHelper nextColor = QuoteStub<DeploymentConverter.SymbolHelper>(DomainFactory.DetachAction(3845));
		/// <summary>
		/// Has the same shape as DisablePackage, but dest is only [In], which marks it as data sent
		/// to the native side.
		/// </summary>
		internal static void SortSymbol(IntPtr colorAvailable, [In] byte[] outputCount)
		{
			ConditionHelper.nextColor(colorAvailable, outputCount);
		}

		/// <summary>
		/// Holds the delegate types that fix each native signature. Every one carries
		/// CallingConvention.Cdecl, the convention in which the caller clears the arguments. The
		/// wrappers above rename every parameter, so match arguments by position against the
		/// parameter names here.
		/// </summary>
		private class DeploymentConverter
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ClientOptions(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EmulatorToken(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BuilderSerializer(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceFactory(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewInvoker(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int Builder(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowType(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupSite(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FormResolver(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// The ref parameters marshal as pointers to the caller's doubles, which is what lets
			/// CloseFile hand back six values.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileType(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueToken(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentDesigner(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BuilderDesigner(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainInfo(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionSet(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewEditor(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapCollection(IntPtr graphics, IntPtr softMask);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineInfo(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneStack(IntPtr graphics, IntPtr surface, int x, int y);

			/// <summary>
			/// ActionManager and LineSet differ only in imageData: this one takes a managed [In]
			/// array, and LineSet takes a raw pointer. The same split repeats in each pair that
			/// follows.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActionManager(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineSet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuItemSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NetworkDictionary(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ResourceResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ControlService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PageLoader(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TeltanexContext(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupService(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void IconSerializer(IntPtr graphics, IntPtr surface, double alpha);

			/// <summary>
			/// Takes SelectionOptions.ClientStack by value as color, so its layout, not a handle,
			/// is what crosses to the native side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ClientType(SelectionOptions.ClientStack color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectProvider(IntPtr brush);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EditorProvider(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EditorSite(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr TreeNodeCollection(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PageCollection(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathProvider(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TemplateConverter(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BuilderInvoker(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandStream(IntPtr path);

			/// <summary>
			/// Both arrays are [In, Out], and each has its own count parameter that the caller
			/// keeps in step with the array.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxFactory(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

			/// <summary>
			/// The single int argbFill follows twelve doubles, so a lost argument cannot be caught
			/// by type alone.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr StubResolver(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigDesigner(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr TeltanexInfo(SelectionOptions.ClientStack color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SolutionSite(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneLayout(IntPtr pen, double a, double r, double g, double b);

			/// <summary>
			/// dashPattern is a plain double[] whose element count comes separately as
			/// dashPatternCount.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MemorySite(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceCollection(IntPtr pen, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr MemoryFactory(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DirectoryManager(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr MethodAttribute(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr GroupStream(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionResolver(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeConverter(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigContext(IntPtr surface, [In, Out] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolHelper(IntPtr surface, [In] byte[] dest);
		}
	}
}
