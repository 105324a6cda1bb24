/*
 * Binds a set of native drawing functions to managed delegates and exposes each one through a thin
 * internal static wrapper. The static initializers do the binding. queryList lazily produces a
 * native handle through NodeType.OrderActivator. Each delegate field is then filled by
 * ConnectClient, which hands that handle and a name from PageInvoker.OrderActivator to
 * NodeType.UncheckDockingPane and gets back one of the delegate types nested in StubLoader. Every
 * internal static method forwards its arguments unchanged and in order to one of those cached
 * delegates and returns its result, if any. The only state is the handle and the delegates, and
 * within this class they are assigned only in their initializers.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Has no instance state, so one set of bindings is shared by all callers. All the lookups run
	/// inside the type initializer. If any lookup throws, the first access to any member fails with
	/// a TypeInitializationException, and the type stays unusable after that.
	/// </summary>
	internal class DeviceLoader
	{
		private const string filterInstance = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// This must stay declared above every delegate field. Static initializers run in textual
		/// order, and ConnectClient reads queryList.Value. If this field moved below one of them,
		/// it would still be null at that point and the type initializer would throw a
		/// NullReferenceException.
		/// </summary>
		private static readonly Lazy<IntPtr> queryList = new Lazy<IntPtr>(delegate
		{
			// ConnectClient is called only from the field initializers below, so this factory runs
			// during type initialization, when lastReason is initialized, rather than at some
			// later call. The default Lazy mode runs it at most once and caches the exception if
			// it throws.
			return NodeType.OrderActivator<DeviceLoader>(PageInvoker.OrderActivator(3882));
		});

		/// <summary>
		/// This is the first delegate initializer, so its ConnectClient call is the one that forces
		/// queryList.Value. Each initializer in this list pairs a StubLoader delegate type with an
		/// argument to PageInvoker.OrderActivator. The compiler cannot check that the delegate type
		/// matches whatever the native side expects for that name.
		/// </summary>
		private static StubLoader.EditorAttribute lastReason = ConnectClient<StubLoader.EditorAttribute>(PageInvoker.OrderActivator(1589));

		private static StubLoader.DatabaseHelper firstGenerator = ConnectClient<StubLoader.DatabaseHelper>(PageInvoker.OrderActivator(1622));

		private static StubLoader.DiskList currentWrapper = ConnectClient<StubLoader.DiskList>(PageInvoker.OrderActivator(1679));

		private static StubLoader.WindowContext previousUrl = ConnectClient<StubLoader.WindowContext>(PageInvoker.OrderActivator(1738));

		private static StubLoader.DomainOptions containerInstance = ConnectClient<StubLoader.DomainOptions>(PageInvoker.OrderActivator(1773));

		private static StubLoader.ConditionStream generatorDisposed = ConnectClient<StubLoader.ConditionStream>(PageInvoker.OrderActivator(1804));

		private static StubLoader.VectorStream nextManager = ConnectClient<StubLoader.VectorStream>(PageInvoker.OrderActivator(1859));

		private static StubLoader.AssistantContext nextGenerator = ConnectClient<StubLoader.AssistantContext>(PageInvoker.OrderActivator(1920));

		private static StubLoader.CommandLayout firstCaption = ConnectClient<StubLoader.CommandLayout>(PageInvoker.OrderActivator(1965));

		private static StubLoader.PluginEventArgs previousOutput = ConnectClient<StubLoader.PluginEventArgs>(PageInvoker.OrderActivator(2004));

		private static StubLoader.XmlFileResolver filterHeader = ConnectClient<StubLoader.XmlFileResolver>(PageInvoker.OrderActivator(2061));

		private static StubLoader.CommandStream managerToken = ConnectClient<StubLoader.CommandStream>(PageInvoker.OrderActivator(2100));

		private static StubLoader.EditorManager previousId = ConnectClient<StubLoader.EditorManager>(PageInvoker.OrderActivator(2141));

		private static StubLoader.DialogLoader containerCount = ConnectClient<StubLoader.DialogLoader>(PageInvoker.OrderActivator(2178));

		private static StubLoader.ProcessScope variableID = ConnectClient<StubLoader.ProcessScope>(PageInvoker.OrderActivator(2237));

		private static StubLoader.SolutionStream previousNode = ConnectClient<StubLoader.SolutionStream>(PageInvoker.OrderActivator(2280));

		private static StubLoader.ReferenceInfo keywordsCount = ConnectClient<StubLoader.ReferenceInfo>(PageInvoker.OrderActivator(2333));

		private static StubLoader.DatabaseEditor containerToken = ConnectClient<StubLoader.DatabaseEditor>(PageInvoker.OrderActivator(2376));

		private static StubLoader.MenuItemSet sessionCollection = ConnectClient<StubLoader.MenuItemSet>(PageInvoker.OrderActivator(2423));

		/// <summary>
		/// handler and windowList pass the same argument to PageInvoker.OrderActivator. Their
		/// delegate types differ only in imageData: a managed byte[] in ComponentTree and a raw
		/// IntPtr in MenuEventArgs. This lets the same call be made with either kind of buffer.
		/// Each of the seven following field pairs, through reasonHeader, repeats this pattern with
		/// its own shared argument.
		/// </summary>
		private static StubLoader.ComponentTree handler = ConnectClient<StubLoader.ComponentTree>(PageInvoker.OrderActivator(2466));

		private static StubLoader.MenuEventArgs windowList = ConnectClient<StubLoader.MenuEventArgs>(PageInvoker.OrderActivator(2466));

		private static StubLoader.PaneManager cancelHeader = ConnectClient<StubLoader.PaneManager>(PageInvoker.OrderActivator(2511));

		private static StubLoader.NodeSite childKeywords = ConnectClient<StubLoader.NodeSite>(PageInvoker.OrderActivator(2511));

		private static StubLoader.ActivityEventArgs activeWrapper = ConnectClient<StubLoader.ActivityEventArgs>(PageInvoker.OrderActivator(2556));

		private static StubLoader.AssemblyTree rootWrapper = ConnectClient<StubLoader.AssemblyTree>(PageInvoker.OrderActivator(2556));

		private static StubLoader.LineOptions keywordsHeader = ConnectClient<StubLoader.LineOptions>(PageInvoker.OrderActivator(2603));

		private static StubLoader.ReferenceDesigner previousValues = ConnectClient<StubLoader.ReferenceDesigner>(PageInvoker.OrderActivator(2603));

		private static StubLoader.ProjectService uriHeader = ConnectClient<StubLoader.ProjectService>(PageInvoker.OrderActivator(2666));

		private static StubLoader.AddinLoader namesInitialized = ConnectClient<StubLoader.AddinLoader>(PageInvoker.OrderActivator(2666));

		private static StubLoader.CommandManager keywordsMap = ConnectClient<StubLoader.CommandManager>(PageInvoker.OrderActivator(2725));

		private static StubLoader.StoreFactory reasonToken = ConnectClient<StubLoader.StoreFactory>(PageInvoker.OrderActivator(2725));

		/// <summary>
		/// In this pair and the next one, only imageData switches between byte[] and IntPtr.
		/// palette stays an [In] byte[] in both forms. This pair also carries a uint bits value
		/// that the next pair lacks.
		/// </summary>
		private static StubLoader.DatabaseInfo addressDisposed = ConnectClient<StubLoader.DatabaseInfo>(PageInvoker.OrderActivator(2772));

		private static StubLoader.OptionsService wrapperDisposed = ConnectClient<StubLoader.OptionsService>(PageInvoker.OrderActivator(2772));

		private static StubLoader.ClientConverter logSet = ConnectClient<StubLoader.ClientConverter>(PageInvoker.OrderActivator(2849));

		private static StubLoader.AspectTree reasonHeader = ConnectClient<StubLoader.AspectTree>(PageInvoker.OrderActivator(2849));

		/// <summary>
		/// From here to the last field, each initializer passes an argument of its own, and none is
		/// shared with another field.
		/// </summary>
		private static StubLoader.MenuCollection logCache = ConnectClient<StubLoader.MenuCollection>(PageInvoker.OrderActivator(2922));

		private static StubLoader.TeltanexStack messageInstance = ConnectClient<StubLoader.TeltanexStack>(PageInvoker.OrderActivator(2979));

		private static StubLoader.AssistantList nodeAvailable = ConnectClient<StubLoader.AssistantList>(PageInvoker.OrderActivator(3024));

		private static StubLoader.DockingPaneStream optionsList = ConnectClient<StubLoader.DockingPaneStream>(PageInvoker.OrderActivator(3051));

		private static StubLoader.PathDictionary colorSet = ConnectClient<StubLoader.PathDictionary>(PageInvoker.OrderActivator(3080));

		private static StubLoader.StubProvider fontAvailable = ConnectClient<StubLoader.StubProvider>(PageInvoker.OrderActivator(3111));

		private static StubLoader.NodeStack addressPosition = ConnectClient<StubLoader.NodeStack>(PageInvoker.OrderActivator(3146));

		private static StubLoader.TextFileEditor nameHeader = ConnectClient<StubLoader.TextFileEditor>(PageInvoker.OrderActivator(3171));

		private static StubLoader.ClientManager handlerInstance = ConnectClient<StubLoader.ClientManager>(PageInvoker.OrderActivator(3198));

		private static StubLoader.LineEditor childTimer = ConnectClient<StubLoader.LineEditor>(PageInvoker.OrderActivator(3223));

		private static StubLoader.QueueLayout rootFilter = ConnectClient<StubLoader.QueueLayout>(PageInvoker.OrderActivator(3248));

		private static StubLoader.ComponentScope rootOutput = ConnectClient<StubLoader.ComponentScope>(PageInvoker.OrderActivator(3275));

		private static StubLoader.Deployment previousVariable = ConnectClient<StubLoader.Deployment>(PageInvoker.OrderActivator(3312));

		private static StubLoader.Client wrapperEnabled = ConnectClient<StubLoader.Client>(PageInvoker.OrderActivator(3339));

		private static StubLoader.TreeNodeEditor optionsDisposed = ConnectClient<StubLoader.TreeNodeEditor>(PageInvoker.OrderActivator(3370));

		private static StubLoader.DiskType previousKeywords = ConnectClient<StubLoader.DiskType>(PageInvoker.OrderActivator(3403));

		private static StubLoader.AddinScope handlerAvailable = ConnectClient<StubLoader.AddinScope>(PageInvoker.OrderActivator(3426));

		private static StubLoader.DeploymentSettings versionCount = ConnectClient<StubLoader.DeploymentSettings>(PageInvoker.OrderActivator(3451));

		private static StubLoader.AssemblyService currentReason = ConnectClient<StubLoader.AssemblyService>(PageInvoker.OrderActivator(3478));

		private static StubLoader.AddinOptions reasonPosition = ConnectClient<StubLoader.AddinOptions>(PageInvoker.OrderActivator(3515));

		private static StubLoader.CommandTable idToken = ConnectClient<StubLoader.CommandTable>(PageInvoker.OrderActivator(3546));

		private static StubLoader.DomainHelper currentData = ConnectClient<StubLoader.DomainHelper>(PageInvoker.OrderActivator(3585));

		private static StubLoader.MenuManager handlerCache = ConnectClient<StubLoader.MenuManager>(PageInvoker.OrderActivator(3646));

		private static StubLoader.ResourceInfo currentHandler = ConnectClient<StubLoader.ResourceInfo>(PageInvoker.OrderActivator(3685));

		private static StubLoader.ViewResolver optionsPosition = ConnectClient<StubLoader.ViewResolver>(PageInvoker.OrderActivator(3738));

		private static StubLoader.ConfigLayout valuesCollection = ConnectClient<StubLoader.ConfigLayout>(PageInvoker.OrderActivator(3771));

		private static StubLoader.TextFileProvider dataAvailable = ConnectClient<StubLoader.TextFileProvider>(PageInvoker.OrderActivator(3808));

		private static StubLoader.TeltanexService linePosition = ConnectClient<StubLoader.TeltanexService>(PageInvoker.OrderActivator(3845));

		/// <summary>
		/// Resolves one delegate by passing the shared handle and the name to
		/// NodeType.UncheckDockingPane. The Delegate constraint limits TDelegate to delegate types.
		/// The chosen type fixes the parameter list every later call through the field uses.
		/// </summary>
		private static TDelegate ConnectClient<TDelegate>(string name) where TDelegate : System.Delegate
		{
			return NodeType.UncheckDockingPane<TDelegate>(queryList.Value, name);
		}

		/// <summary>
		/// Returns the native IntPtr result as it comes back, including IntPtr.Zero, with no check
		/// here.
		/// </summary>
		internal static IntPtr EditDevice(IntPtr surface)
		{
			return lastReason(surface);
		}

		/// <summary>
		/// UnregisterMenu, ShowDomain and UnregisterBitmap share this seven-argument shape but call
		/// three separately resolved delegates. All six numbers are doubles, so swapping their
		/// order in a wrapper or a delegate type still compiles and only changes what the native
		/// side receives.
		/// </summary>
		internal static void UnregisterMenu(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			DeviceLoader.firstGenerator(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void ShowDomain(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			DeviceLoader.currentWrapper(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void ExitAddin(IntPtr graphics)
		{
			previousUrl(graphics);
		}

		/// <summary>
		/// Color components go out in r, g, b, a order here, whereas TestStream and GenerateClient
		/// take a, r, g, b. Each wrapper mirrors its own delegate's order, so a caller moving a
		/// color from one call to the other has to reorder the values.
		/// </summary>
		internal static void AllocateStream(IntPtr graphics, double r, double g, double b, double a)
		{
			containerInstance(graphics, r, g, b, a);
		}

		/// <summary>
		/// IncreaseView and RegisterOptions both take an id together with the graphics handle. Only
		/// this one returns a value, and it passes the native int back unchanged.
		/// </summary>
		internal static int IncreaseView(IntPtr graphics, int id)
		{
			return generatorDisposed(graphics, id);
		}

		internal static void RegisterOptions(IntPtr graphics, int id)
		{
			nextManager(graphics, id);
		}

		/// <summary>
		/// blendMode goes through as a plain int with no range check at this level.
		/// </summary>
		internal static void ListProject(IntPtr graphics, int blendMode)
		{
			nextGenerator(graphics, blendMode);
		}

		internal static void UnregisterBitmap(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			firstCaption(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// The ref parameters are marshalled as pointers to the caller's six doubles, so the native
		/// side can both read and overwrite them. Because they are ref rather than out, C# requires
		/// every variable to be definitely assigned before the call.
		/// </summary>
		internal static void InsertTeltanex(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			previousOutput(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Same shape as InsertTeltanex but a separate export. The values in the six variables after
		/// the call come from the native side.
		/// </summary>
		internal static void SortEmulator(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			filterHeader(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// The argument order here is graphics, pen, path, while CloneDeployment takes path before
		/// pen. Both handles are IntPtr, so nothing type-checks a swap between them.
		/// </summary>
		internal static void ResolveOutline(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			managerToken(graphics, pen, path);
		}

		/// <summary>
		/// fillMode is an int here but a byte in CloneDeployment. Each wrapper matches its own
		/// delegate, so an int value needs an explicit cast before it can go to the byte form.
		/// </summary>
		internal static void SelectLine(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			previousId(graphics, brush, path, fillMode, fullCover);
		}

		internal static void FreeSelection(IntPtr graphics, IntPtr pattern, double alpha)
		{
			containerCount(graphics, pattern, alpha);
		}

		internal static void CloneDeployment(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			variableID(graphics, path, pen, fillMode, isTextPath);
		}

		internal static void SelectSelection(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			previousNode(graphics, x1, y1, x2, y2);
		}

		internal static void RemoveTextFile(IntPtr graphics, IntPtr softMask)
		{
			keywordsCount(graphics, softMask);
		}

		/// <summary>
		/// Uses the same four-int shape as SelectSelection, but each int is passed by reference, so
		/// the values the variables hold after return are whatever the native call left in them.
		/// </summary>
		internal static void ExitQueue(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			containerToken(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		internal static void SaveSolution(IntPtr graphics, IntPtr surface, int x, int y)
		{
			sessionCollection(graphics, surface, x, y);
		}

		/// <summary>
		/// This is the byte[] form. The marshaller gives the native side access to the array's data
		/// for the duration of the call, and [In] marks the array as input only. No array length is
		/// passed along with it, so nothing here checks width, height or stride against the array's
		/// size.
		/// </summary>
		internal static void GenerateDrive(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			handler(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// This is the IntPtr form of the previous call. The pointer is passed as-is, with no
		/// pinning or copying here, so the memory behind it must stay valid and in place until the
		/// call returns.
		/// </summary>
		internal static void OpenStream(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			windowList(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// FreeReference and CopySolution form another byte[]/IntPtr pair over a field pair that
		/// shares one lookup argument. The four wrapper pairs after them follow the same pattern.
		/// </summary>
		internal static void FreeReference(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			cancelHeader(graphics, imageData, width, height, stride, alpha);
		}

		internal static void CopySolution(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			childKeywords(graphics, imageData, width, height, stride, alpha);
		}

		internal static void GenerateQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			activeWrapper(graphics, imageData, width, height, stride, alpha);
		}

		internal static void IncreaseResource(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			rootWrapper(graphics, imageData, width, height, stride, alpha);
		}

		internal static void FindEditor(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			keywordsHeader(graphics, imageData, width, height, stride, alpha);
		}

		internal static void CloseBitmap(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			previousValues(graphics, imageData, width, height, stride, alpha);
		}

		internal static void CloneSymbol(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			uriHeader(graphics, imageData, width, height, stride, alpha);
		}

		internal static void CopyActivity(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			namesInitialized(graphics, imageData, width, height, stride, alpha);
		}

		internal static void EditCommand(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			keywordsMap(graphics, imageData, width, height, stride, alpha);
		}

		internal static void UncheckGroup(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			reasonToken(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Adds a palette array and a bits count to the pixel-data call. palette is an [In] byte[]
		/// in both this method and PrintView, so only the pixel data switches between an array and
		/// a raw pointer. Neither array's length is checked here.
		/// </summary>
		internal static void SortResource(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			addressDisposed(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		internal static void PrintView(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			wrapperDisposed(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Same split as SortResource and PrintView, but without the bits argument.
		/// </summary>
		internal static void ChangeBookmark(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			logSet(graphics, imageData, width, height, stride, palette, alpha);
		}

		internal static void UpdateAssembly(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			reasonHeader(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// startColor and endColor are uint here, while AttachPlugin takes its fill color as an
		/// int. A packed value moving between the two calls needs a cast. extend is passed through
		/// unchecked.
		/// </summary>
		internal static void CloseAssistant(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			logCache(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		internal static void CopyBuilder(IntPtr graphics, IntPtr surface, double alpha)
		{
			messageInstance(graphics, surface, alpha);
		}

		/// <summary>
		/// DeployServer and DetachPlugin take an AspectInvoker.ProjectManager in the position where
		/// TestStream and GenerateClient take four separate doubles. They return the native IntPtr
		/// result unchecked.
		/// </summary>
		internal static IntPtr DeployServer(AspectInvoker.ProjectManager color)
		{
			return nodeAvailable(color);
		}

		internal static void UnregisterConnection(IntPtr brush)
		{
			optionsList(brush);
		}

		/// <summary>
		/// Takes brush color components in a, r, g, b order, the same order as GenerateClient uses
		/// for pens.
		/// </summary>
		internal static void TestStream(IntPtr brush, double a, double r, double g, double b)
		{
			colorSet(brush, a, r, g, b);
		}

		internal static void OrderDatabase(IntPtr brush, IntPtr pattern)
		{
			fontAvailable(brush, pattern);
		}

		/// <summary>
		/// Takes only the two counts, with no path or graphics handle. RemoveDockingPane also takes
		/// an operatorCount and an operandCount alongside its arrays.
		/// </summary>
		internal static IntPtr ResolveSolution(int operatorCount, int operandCount)
		{
			return addressPosition(operatorCount, operandCount);
		}

		internal static void InsertAssembly(IntPtr path)
		{
			nameHeader(path);
		}

		internal static void EnableEditor(IntPtr path, double x, double y)
		{
			handlerInstance(path, x, y);
		}

		internal static void FormatDeployment(IntPtr path, double x, double y)
		{
			childTimer(path, x, y);
		}

		internal static void ResolveToolbox(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			rootFilter(path, x1, y1, x2, y2, x3, y3);
		}

		internal static void LoadAction(IntPtr path)
		{
			rootOutput(path);
		}

		/// <summary>
		/// [In][Out] on both arrays asks the marshaller to make native changes to their contents
		/// visible in the managed arrays after the call. The counts are passed separately and are
		/// not compared with the array lengths here.
		/// </summary>
		internal static void RemoveDockingPane(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount)
		{
			previousVariable(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// There are fourteen arguments, twelve of them doubles in a single run. Their order here
		/// and in the Client delegate must line up exactly: xStep and yStep, four bbox values, six
		/// matrix values, then argbFill as an int.
		/// </summary>
		internal static IntPtr AttachPlugin(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return wrapperEnabled(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		internal static void DisposeComponent(IntPtr pattern)
		{
			optionsDisposed(pattern);
		}

		/// <summary>
		/// Same as DeployServer apart from the extra width double.
		/// </summary>
		internal static IntPtr DetachPlugin(AspectInvoker.ProjectManager color, double width)
		{
			return previousKeywords(color, width);
		}

		internal static void ShowForm(IntPtr pen)
		{
			handlerAvailable(pen);
		}

		/// <summary>
		/// Sets only the four color components. IncreaseNode passes the same four plus the line
		/// settings in one call.
		/// </summary>
		internal static void GenerateClient(IntPtr pen, double a, double r, double g, double b)
		{
			versionCount(pen, a, r, g, b);
		}

		/// <summary>
		/// dashPattern has no [In] or [Out] attribute. dashPatternCount travels separately and is
		/// not compared with dashPattern.Length here.
		/// </summary>
		internal static void IncreaseNode(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			currentReason(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		internal static void ExtractImage(IntPtr pen, IntPtr pattern)
		{
			reasonPosition(pen, pattern);
		}

		/// <summary>
		/// HideRegistry and CloneGroup take only a rectangle as four ints. UnregisterConfig and
		/// AddDirectory take the same four ints with a surface handle first. All four return the
		/// native IntPtr unchecked.
		/// </summary>
		internal static IntPtr HideRegistry(int x1, int y1, int x2, int y2)
		{
			return idToken(x1, y1, x2, y2);
		}

		internal static IntPtr UnregisterConfig(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return currentData(surface, x1, y1, x2, y2);
		}

		internal static IntPtr CloneGroup(int x1, int y1, int x2, int y2)
		{
			return handlerCache(x1, y1, x2, y2);
		}

		internal static IntPtr AddDirectory(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return currentHandler(surface, x1, y1, x2, y2);
		}

		internal static void JoinClient(IntPtr surface)
		{
			optionsPosition(surface);
		}

		internal static void OrderBuilder(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			valuesCollection(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// dest is declared [In][Out] here, so native writes are requested back into the array. No
		/// array size goes with it.
		/// </summary>
		internal static void InsertLine(IntPtr surface, [In][Out] byte[] dest)
		{
			dataAvailable(surface, dest);
		}

		/// <summary>
		/// Has the same two parameters as InsertLine, but its delegate marks dest as [In] only.
		/// </summary>
		internal static void ReduceView(IntPtr surface, [In] byte[] dest)
		{
			linePosition(surface, dest);
		}

		/// <summary>
		/// Holds only the delegate types that ConnectClient is instantiated with. Each one is
		/// marked UnmanagedFunctionPointer with CallingConvention.Cdecl, the C convention in which
		/// the caller removes the arguments after the call, so the native functions must use the
		/// same convention. Parameter types, order and the [In], [Out] and ref markings here decide
		/// how every call is marshalled.
		/// </summary>
		private class StubLoader
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivityEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinLoader(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinOptions(IntPtr pen, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinScope(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AspectTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			/// <summary>
			/// This is the only array parameter among these delegates that carries neither [In] nor
			/// [Out].
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssemblyService(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssemblyTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssistantContext(IntPtr graphics, int blendMode);

			/// <summary>
			/// Takes an AspectInvoker.ProjectManager instead of handles or separate numbers.
			/// DiskType adds a width double to the same first parameter.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr AssistantList(AspectInvoker.ProjectManager color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr Client(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClientConverter(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClientManager(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandLayout(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandManager(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandStream(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CommandTable(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ComponentScope(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ComponentTree(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int ConditionStream(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigLayout(IntPtr surface, int x1, int y1, int x2, int y2);

			/// <summary>
			/// The only delegate here with ref int parameters. The four ints are passed as pointers
			/// the native side can write through.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseEditor(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseHelper(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			/// <summary>
			/// The only delegate with two [In][Out] arrays, each followed by its own count.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Deployment(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentSettings(IntPtr pen, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogLoader(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DiskList(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DiskType(AspectInvoker.ProjectManager color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneStream(IntPtr brush);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DomainHelper(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainOptions(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr EditorAttribute(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EditorManager(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineEditor(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineOptions(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuCollection(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuEventArgs(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuItemSet(IntPtr graphics, IntPtr surface, int x, int y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr MenuManager(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr NodeStack(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneManager(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathDictionary(IntPtr brush, double a, double r, double g, double b);

			/// <summary>
			/// Marks dest as [In] only, while TextFileProvider takes the same surface and dest pair
			/// with [In][Out].
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TeltanexService(IntPtr surface, [In] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TeltanexStack(IntPtr graphics, IntPtr surface, double alpha);

			/// <summary>
			/// PluginEventArgs and XmlFileResolver have identical ref-double signatures but back
			/// two different wrappers and two separately looked-up names.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginEventArgs(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessScope(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueLayout(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceInfo(IntPtr graphics, IntPtr softMask);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ResourceInfo(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SolutionStream(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StoreFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StubProvider(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileEditor(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileProvider(IntPtr surface, [In][Out] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeEditor(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void VectorStream(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewResolver(IntPtr surface);

			/// <summary>
			/// The smallest signature in the set, taking only the graphics handle and returning
			/// nothing.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowContext(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileResolver(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
		}
	}
}
