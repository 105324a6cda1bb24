/*
 * Gives managed code a flat set of native drawing entry points through static forwarding methods.
 * On first use of the type, the static constructor turns each entry point into a typed Cdecl
 * delegate by calling ChangeWindow. ChangeWindow asks BuilderStack.LoadImage for the function,
 * using a module handle that the Lazy field keywordsDisposed fetches only once. Each internal
 * static method then passes its arguments straight to one stored delegate and returns that
 * delegate's result, with no checks of its own. The handles these methods take and return are
 * plain IntPtr values, which this class neither stores nor frees.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// All state is static and read-only once type initialization finishes. If any lookup in the
	/// static constructor throws, the runtime raises a TypeInitializationException, and every later
	/// use of the type fails with that same exception.
	/// </summary>
	internal class TemplateToken
	{
		private const string activeName = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Holds one delegate type per native signature, each marked Cdecl so the caller pops the
		/// arguments. A delegate whose parameter list differs from the native function in count,
		/// type or width misaligns every argument after the difference, so each signature here has
		/// to match its native counterpart exactly.
		/// </summary>
		private class RegistrySerializer
		{
			/// <summary>
			/// The only delegate that maps one pointer to another pointer; DetachQueue exposes it.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DiskAttribute(IntPtr surface);

			/// <summary>
			/// DeviceTree, ComponentAttribute and Disk share this exact shape: a handle plus six
			/// doubles named as a 2x3 matrix in the order m11, m12, m21, m22, tx, ty. They stay
			/// separate types because the static constructor binds each one to a different index.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceTree(
				IntPtr graphics,
				double m11,
				double m12,
				double m21,
				double m22,
				double tx,
				double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ComponentAttribute(
				IntPtr graphics,
				double m11,
				double m12,
				double m21,
				double m22,
				double tx,
				double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DirectoryContext(
				IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ContextTable(
				IntPtr graphics,
				double r,
				double g,
				double b,
				double a);

			/// <summary>
			/// The only delegate that returns an int; IncreaseDeployment hands this value back
			/// unchanged.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int DirectoryScope(
				IntPtr graphics,
				int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StreamTree(
				IntPtr graphics,
				int id);

			/// <summary>
			/// blendMode crosses as a 4-byte int with no range check on the managed side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneSet(
				IntPtr graphics,
				int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Disk(
				IntPtr graphics,
				double m11,
				double m12,
				double m21,
				double m22,
				double tx,
				double ty);

			/// <summary>
			/// Each ref parameter is marshaled as a pointer to the caller's double, so the native
			/// function can overwrite all six values in place.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueSerializer(
				IntPtr graphics,
				ref double m11,
				ref double m12,
				ref double m21,
				ref double m22,
				ref double tx,
				ref double ty);

			/// <summary>
			/// Same shape as QueueSerializer but bound to a different index, so FreePlugin and
			/// ExitDomain reach different functions.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssemblyService(
				IntPtr graphics,
				ref double m11,
				ref double m12,
				ref double m21,
				ref double m22,
				ref double tx,
				ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AspectDesigner(
				IntPtr graphics,
				IntPtr pen,
				IntPtr path);

			/// <summary>
			/// Here fillMode and fullCover are 4-byte ints, whereas EditorStack passes its fillMode
			/// as a single byte, so the two fill arguments are not interchangeable.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsDesigner(
				IntPtr graphics,
				IntPtr brush,
				IntPtr path,
				int fillMode,
				int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionToken(
				IntPtr graphics,
				IntPtr pattern,
				double alpha);

			/// <summary>
			/// Takes path before pen, the reverse of AspectDesigner's pen-then-path order. Its last
			/// two arguments are single bytes, so anything wider must be narrowed before the call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EditorStack(
				IntPtr graphics,
				IntPtr path,
				IntPtr pen,
				byte fillMode,
				byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentSettings(
				IntPtr graphics,
				int x1,
				int y1,
				int x2,
				int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ControlDictionary(
				IntPtr graphics,
				IntPtr softMask);

			/// <summary>
			/// The four ints are passed by reference, so the native side can fill in coordinates
			/// that the caller reads after the call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileOptions(
				IntPtr graphics,
				ref int x1,
				ref int y1,
				ref int x2,
				ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BuilderLoader(
				IntPtr graphics,
				IntPtr surface,
				int x,
				int y);

			/// <summary>
			/// From here through StreamQueue the image delegates come in pairs. The first of each
			/// pair takes pixels as a managed byte[] marked In, the second takes an IntPtr to
			/// memory the caller already holds, and the static constructor binds both to the same
			/// index. width and height are unsigned, while stride is a signed int.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileSet(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			/// <summary>
			/// This IntPtr form does nothing to the memory it points at, so the caller must keep
			/// that memory valid for the whole call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorEventArgs(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MemoryEventArgs(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeFactory(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssemblySet(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorService(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginProvider(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EditorContext(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneType(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileDictionary(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionHelper(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StreamQueue(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				double alpha);

			/// <summary>
			/// Adds a palette array and a bits count to the usual image arguments. The palette
			/// reaches native code only as a pointer, so its length is not passed with it.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuItemType(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				[In] byte[] palette,
				uint bits,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandStack(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				[In] byte[] palette,
				uint bits,
				double alpha);

			/// <summary>
			/// Like MenuItemType but without bits, so the palette pointer alone is all that
			/// accompanies the palette.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ResourceTree(
				IntPtr graphics,
				[In] byte[] imageData,
				uint width,
				uint height,
				int stride,
				[In] byte[] palette,
				double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileContext(
				IntPtr graphics,
				IntPtr imageData,
				uint width,
				uint height,
				int stride,
				[In] byte[] palette,
				double alpha);

			/// <summary>
			/// Two points as doubles, two colors as uint and an int named extend. CleanForm
			/// forwards them in exactly this order.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessOptions(
				IntPtr graphics,
				double x1,
				double y1,
				double x2,
				double y2,
				uint startColor,
				uint endColor,
				int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RegistryTree(
				IntPtr graphics,
				IntPtr surface,
				double alpha);

			/// <summary>
			/// Takes a MethodInfo.PageLoader by value, marshaled according to that type's own
			/// layout, and returns a pointer.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DeviceService(
				MethodInfo.PageLoader color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessStream(
				IntPtr brush);

			/// <summary>
			/// A path followed by three x/y pairs in the order x1, y1, x2, y2, x3, y3; CopyView
			/// passes its six doubles in the same order.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueFactory(
				IntPtr path,
				double x1,
				double y1,
				double x2,
				double y2,
				double x3,
				double y3);

			/// <summary>
			/// FunctionResolver and ControlService have the same shape but are bound to different
			/// indices, behind FindPackage and DisposeOutline respectively.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionResolver(
				IntPtr path,
				double x,
				double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ControlService(
				IntPtr path,
				double x,
				double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StoreDesigner(
				IntPtr path);

			/// <summary>
			/// Color components come in the order a, r, g, b here and in FormToken, but in the
			/// order r, g, b, a in ContextTable.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceProvider(
				IntPtr brush,
				double a,
				double r,
				double g,
				double b);

			/// <summary>
			/// [In][Out] copies dest back after the call, so the caller sees what native code
			/// wrote. TreeNodeService below differs only in marking dest In.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuItemConverter(
				IntPtr surface,
				[In][Out] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeService(
				IntPtr surface,
				[In] byte[] dest);

			/// <summary>
			/// ComponentInfo and ToolboxInfo share this shape of four ints returning a pointer, and
			/// VectorService and QueueQueue add a leading surface pointer; each is bound to its own
			/// index.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ComponentInfo(
				int x1,
				int y1,
				int x2,
				int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr VectorService(
				IntPtr surface,
				int x1,
				int y1,
				int x2,
				int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TeltanexFactory(
				IntPtr surface,
				int x1,
				int y1,
				int x2,
				int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr QueueQueue(
				IntPtr surface,
				int x1,
				int y1,
				int x2,
				int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StubInfo(
				IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxAttribute(
				IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ToolboxInfo(
				int x1,
				int y1,
				int x2,
				int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapDesigner(
				IntPtr pen,
				IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DialogManager(
				MethodInfo.PageLoader color,
				double width);

			/// <summary>
			/// dashPattern reaches native code as a bare pointer, so dashPatternCount is the only
			/// length it gets. A count larger than the array lets native code read past the array's
			/// end, and a null array is marshaled as a null pointer.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentType(
				IntPtr pen,
				double a,
				double r,
				double g,
				double b,
				double width,
				double dashOffset,
				double[] dashPattern,
				int dashPatternCount,
				int lineCap,
				int lineJoin,
				double miterLimit);

			/// <summary>
			/// Takes a pointer, then twelve doubles (two steps, four bbox coordinates, six matrix
			/// entries), then an int named argbFill. A packed value with the top bit set, such as
			/// 0xFF000000, needs an unchecked cast to int, which turns it into -16777216.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr SolutionTable(
				IntPtr patternBitmap,
				double xStep,
				double yStep,
				double bboxLlx,
				double bboxLly,
				double bboxUrx,
				double bboxUry,
				double matrixM11,
				double matrixM12,
				double matrixM21,
				double matrixM22,
				double matrixTx,
				double matrixTy,
				int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SolutionLoader(
				IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FormToken(
				IntPtr pen,
				double a,
				double r,
				double g,
				double b);

			/// <summary>
			/// Takes two counts and returns a pointer; ReduceCommand forwards the counts unchanged.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr AspectScope(
				int operatorCount,
				int operandCount);

			/// <summary>
			/// Both arrays are [In][Out] and each comes with a separate count. After the call the
			/// arrays hold whatever native code left in them.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginStack(
				IntPtr path,
				[In][Out] byte[] operators,
				int operatorCount,
				[In][Out] double[] operands,
				int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorQueue(
				IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileToken(
				IntPtr brush,
				IntPtr pattern);
		}

		/// <summary>
		/// C# runs static field initializers before this body, so keywordsDisposed already holds
		/// its Lazy instance when the first ChangeWindow call reads Value. That first read loads
		/// the module handle, and all 63 lookups below reuse it; an exception from any lookup stops
		/// the remaining ones.
		/// </summary>
		static TemplateToken()
		{
			// Each line passes an index to EditorSite.EnableMenuItem to get the name string and
			// binds the result to the delegate type in the type argument. That type must match the
			// field, and the field must match the forwarding method that calls it.
			filterID = ChangeWindow<RegistrySerializer.DiskAttribute>(EditorSite.EnableMenuItem(1589));
			cancelCollection = ChangeWindow<RegistrySerializer.DeviceTree>(EditorSite.EnableMenuItem(1622));
			handlerCollection = ChangeWindow<RegistrySerializer.ComponentAttribute>(EditorSite.EnableMenuItem(1679));
			activeVariable = ChangeWindow<RegistrySerializer.DirectoryContext>(EditorSite.EnableMenuItem(1738));
			lockCount = ChangeWindow<RegistrySerializer.ContextTable>(EditorSite.EnableMenuItem(1773));
			lockID = ChangeWindow<RegistrySerializer.DirectoryScope>(EditorSite.EnableMenuItem(1804));
			valuesHandle = ChangeWindow<RegistrySerializer.StreamTree>(EditorSite.EnableMenuItem(1859));
			address = ChangeWindow<RegistrySerializer.PaneSet>(EditorSite.EnableMenuItem(1920));
			timerSet = ChangeWindow<RegistrySerializer.Disk>(EditorSite.EnableMenuItem(1965));
			queryCollection = ChangeWindow<RegistrySerializer.QueueSerializer>(EditorSite.EnableMenuItem(2004));
			nameSet = ChangeWindow<RegistrySerializer.AssemblyService>(EditorSite.EnableMenuItem(2061));
			userDataID = ChangeWindow<RegistrySerializer.AspectDesigner>(EditorSite.EnableMenuItem(2100));
			previousPath = ChangeWindow<RegistrySerializer.OptionsDesigner>(EditorSite.EnableMenuItem(2141));
			currentCategory = ChangeWindow<RegistrySerializer.ConnectionToken>(EditorSite.EnableMenuItem(2178));
			lockInitialized = ChangeWindow<RegistrySerializer.EditorStack>(EditorSite.EnableMenuItem(2237));
			firstSession = ChangeWindow<RegistrySerializer.DeploymentSettings>(EditorSite.EnableMenuItem(2280));
			fontEnabled = ChangeWindow<RegistrySerializer.ControlDictionary>(EditorSite.EnableMenuItem(2333));
			previousLock = ChangeWindow<RegistrySerializer.FileOptions>(EditorSite.EnableMenuItem(2376));
			cancelInitialized = ChangeWindow<RegistrySerializer.BuilderLoader>(EditorSite.EnableMenuItem(2423));
			// This line and the next pass the same index, 2466, so the byte[] form and the IntPtr
			// form are looked up with the same string. The same pairing repeats for 2511, 2556,
			// 2603, 2666, 2725, 2772 and 2849.
			firstAddress = ChangeWindow<RegistrySerializer.XmlFileSet>(EditorSite.EnableMenuItem(2466));
			lastFont = ChangeWindow<RegistrySerializer.ActivatorEventArgs>(EditorSite.EnableMenuItem(2466));
			childManager = ChangeWindow<RegistrySerializer.MemoryEventArgs>(EditorSite.EnableMenuItem(2511));
			filterDisposed = ChangeWindow<RegistrySerializer.NodeFactory>(EditorSite.EnableMenuItem(2511));
			previousOptions = ChangeWindow<RegistrySerializer.AssemblySet>(EditorSite.EnableMenuItem(2556));
			parentSyncObject = ChangeWindow<RegistrySerializer.ActivatorService>(EditorSite.EnableMenuItem(2556));
			versionInstance = ChangeWindow<RegistrySerializer.PluginProvider>(EditorSite.EnableMenuItem(2603));
			optionsLength = ChangeWindow<RegistrySerializer.EditorContext>(EditorSite.EnableMenuItem(2603));
			lineToken = ChangeWindow<RegistrySerializer.DockingPaneType>(EditorSite.EnableMenuItem(2666));
			optionsList = ChangeWindow<RegistrySerializer.FileDictionary>(EditorSite.EnableMenuItem(2666));
			childSyncObject = ChangeWindow<RegistrySerializer.ConditionHelper>(EditorSite.EnableMenuItem(2725));
			caption = ChangeWindow<RegistrySerializer.StreamQueue>(EditorSite.EnableMenuItem(2725));
			filterSet = ChangeWindow<RegistrySerializer.MenuItemType>(EditorSite.EnableMenuItem(2772));
			syncObjectInstance = ChangeWindow<RegistrySerializer.CommandStack>(EditorSite.EnableMenuItem(2772));
			lastPropStore = ChangeWindow<RegistrySerializer.ResourceTree>(EditorSite.EnableMenuItem(2849));
			rootCaption = ChangeWindow<RegistrySerializer.TextFileContext>(EditorSite.EnableMenuItem(2849));
			query = ChangeWindow<RegistrySerializer.ProcessOptions>(EditorSite.EnableMenuItem(2922));
			optionsCount = ChangeWindow<RegistrySerializer.RegistryTree>(EditorSite.EnableMenuItem(2979));
			firstColor = ChangeWindow<RegistrySerializer.DeviceService>(EditorSite.EnableMenuItem(3024));
			syncObjectCollection = ChangeWindow<RegistrySerializer.ProcessStream>(EditorSite.EnableMenuItem(3051));
			firstPath = ChangeWindow<RegistrySerializer.ReferenceProvider>(EditorSite.EnableMenuItem(3080));
			currentLog = ChangeWindow<RegistrySerializer.XmlFileToken>(EditorSite.EnableMenuItem(3111));
			categoryToken = ChangeWindow<RegistrySerializer.AspectScope>(EditorSite.EnableMenuItem(3146));
			colorEnabled = ChangeWindow<RegistrySerializer.StoreDesigner>(EditorSite.EnableMenuItem(3171));
			syncObjectID = ChangeWindow<RegistrySerializer.FunctionResolver>(EditorSite.EnableMenuItem(3198));
			categoryCollection = ChangeWindow<RegistrySerializer.ControlService>(EditorSite.EnableMenuItem(3223));
			firstSyncObject = ChangeWindow<RegistrySerializer.QueueFactory>(EditorSite.EnableMenuItem(3248));
			parentId = ChangeWindow<RegistrySerializer.ToolboxAttribute>(EditorSite.EnableMenuItem(3275));
			containerInstance = ChangeWindow<RegistrySerializer.PluginStack>(EditorSite.EnableMenuItem(3312));
			activeOutput = ChangeWindow<RegistrySerializer.SolutionTable>(EditorSite.EnableMenuItem(3339));
			generatorAvailable = ChangeWindow<RegistrySerializer.SolutionLoader>(EditorSite.EnableMenuItem(3370));
			firstName = ChangeWindow<RegistrySerializer.DialogManager>(EditorSite.EnableMenuItem(3403));
			containerToken = ChangeWindow<RegistrySerializer.ActivatorQueue>(EditorSite.EnableMenuItem(3426));
			uriAvailable = ChangeWindow<RegistrySerializer.FormToken>(EditorSite.EnableMenuItem(3451));
			nextOutput = ChangeWindow<RegistrySerializer.DeploymentType>(EditorSite.EnableMenuItem(3478));
			lockCollection = ChangeWindow<RegistrySerializer.BitmapDesigner>(EditorSite.EnableMenuItem(3515));
			parentAddress = ChangeWindow<RegistrySerializer.ComponentInfo>(EditorSite.EnableMenuItem(3546));
			previousData = ChangeWindow<RegistrySerializer.QueueQueue>(EditorSite.EnableMenuItem(3585));
			versionHandle = ChangeWindow<RegistrySerializer.ToolboxInfo>(EditorSite.EnableMenuItem(3646));
			propStore = ChangeWindow<RegistrySerializer.VectorService>(EditorSite.EnableMenuItem(3685));
			currentCancel = ChangeWindow<RegistrySerializer.StubInfo>(EditorSite.EnableMenuItem(3738));
			fontToken = ChangeWindow<RegistrySerializer.TeltanexFactory>(EditorSite.EnableMenuItem(3771));
			rootUri = ChangeWindow<RegistrySerializer.MenuItemConverter>(EditorSite.EnableMenuItem(3808));
			nodeLength = ChangeWindow<RegistrySerializer.TreeNodeService>(EditorSite.EnableMenuItem(3845));
		}

		/// <summary>
		/// The Delegate constraint makes the compiler reject type arguments that are not delegates.
		/// The result is whatever BuilderStack.LoadImage returns for the module handle and the
		/// given string, typed as TCaller.
		/// </summary>
		private static TCaller ChangeWindow<TCaller>(string functionName) where TCaller : Delegate
		{
			// Reading keywordsDisposed.Value here is what triggers the one-time module load on the
			// first call.
			return BuilderStack.LoadImage<TCaller>(keywordsDisposed.Value, functionName);
		}

		/// <summary>
		/// A Lazy&lt;IntPtr&gt; built from a factory uses ExecutionAndPublication mode, so threads
		/// racing on the first read share one load. If the factory throws, that exception is cached
		/// and rethrown on every later read.
		/// </summary>
		private static readonly Lazy<IntPtr> keywordsDisposed = new Lazy<IntPtr>(() => BuilderStack.EnableMenuItem<TemplateToken>(EditorSite.EnableMenuItem(3882)));

		private static readonly RegistrySerializer.DiskAttribute filterID;

		/// <summary>
		/// The parameter activeName hides the class constant of the same name here and in every
		/// forwarding method; only the pointer is forwarded.
		/// </summary>
		internal static IntPtr DetachQueue(
			IntPtr activeName)
		{
			return filterID(activeName);
		}

		private static readonly RegistrySerializer.DeviceTree cancelCollection;

		internal static void IncreaseStream(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			double activeVariable,
			double lockCount)
		{
			// The parameters reuse field names, so the call must be qualified as
			// TemplateToken.cancelCollection. Unqualified, the name would refer to the double
			// parameter, which cannot be invoked.
			TemplateToken.cancelCollection(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount);
		}

		private static readonly RegistrySerializer.ComponentAttribute handlerCollection;

		internal static void SelectEditor(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			double activeVariable,
			double lockCount)
		{
			// Qualified for the same reason: the parameter named handlerCollection hides the
			// delegate field of that name.
			TemplateToken.handlerCollection(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount);
		}

		private static readonly RegistrySerializer.DirectoryContext activeVariable;

		internal static void FindLine(
			IntPtr activeName)
		{
			activeVariable(activeName);
		}

		private static readonly RegistrySerializer.ContextTable lockCount;

		/// <summary>
		/// Forwards the four doubles in ContextTable's r, g, b, a order. Opaque red is
		/// AttachTemplate(g, 1, 0, 0, 1), but AllocatePath and LoadSolution take a first, so the
		/// same color there is (x, 1, 1, 0, 0).
		/// </summary>
		internal static void AttachTemplate(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection)
		{
			lockCount(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.DirectoryScope lockID;

		/// <summary>
		/// The int comes straight back from native code with no translation.
		/// </summary>
		internal static Int32 IncreaseDeployment(
			IntPtr activeName,
			Int32 keywordsDisposed)
		{
			return lockID(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.StreamTree valuesHandle;

		internal static void OpenLine(
			IntPtr activeName,
			Int32 keywordsDisposed)
		{
			valuesHandle(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.PaneSet address;

		/// <summary>
		/// The int becomes PaneSet's blendMode argument exactly as given.
		/// </summary>
		internal static void UnregisterTextFile(
			IntPtr activeName,
			Int32 keywordsDisposed)
		{
			address(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.Disk timerSet;

		/// <summary>
		/// Same argument shape as IncreaseStream and SelectEditor, but it goes through the delegate
		/// bound to a different index.
		/// </summary>
		internal static void CloseXmlFile(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			double activeVariable,
			double lockCount)
		{
			timerSet(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount);
		}

		private static readonly RegistrySerializer.QueueSerializer queryCollection;

		/// <summary>
		/// The six ref variables may hold new values on return, because the native function
		/// receives their addresses rather than copies.
		/// </summary>
		internal static void FreePlugin(
			IntPtr activeName,
			ref double keywordsDisposed,
			ref double filterID,
			ref double cancelCollection,
			ref double handlerCollection,
			ref double activeVariable,
			ref double lockCount)
		{
			queryCollection(activeName, ref keywordsDisposed, ref filterID, ref cancelCollection, ref handlerCollection, ref activeVariable, ref lockCount);
		}

		private static readonly RegistrySerializer.AssemblyService nameSet;

		/// <summary>
		/// Same ref shape as FreePlugin, but bound to a different index.
		/// </summary>
		internal static void ExitDomain(
			IntPtr activeName,
			ref double keywordsDisposed,
			ref double filterID,
			ref double cancelCollection,
			ref double handlerCollection,
			ref double activeVariable,
			ref double lockCount)
		{
			nameSet(activeName, ref keywordsDisposed, ref filterID, ref cancelCollection, ref handlerCollection, ref activeVariable, ref lockCount);
		}

		private static readonly RegistrySerializer.AspectDesigner userDataID;

		/// <summary>
		/// Forwards graphics, pen, path in that order; BuildDomain expects path before pen, so
		/// arguments copied from one call to the other must be reordered.
		/// </summary>
		internal static void SortBitmap(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			IntPtr filterID)
		{
			userDataID(activeName, keywordsDisposed, filterID);
		}

		private static readonly RegistrySerializer.OptionsDesigner previousPath;

		/// <summary>
		/// Both trailing ints cross as 4-byte values with no range check.
		/// </summary>
		internal static void LoadControl(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			IntPtr filterID,
			Int32 cancelCollection,
			Int32 handlerCollection)
		{
			previousPath(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.ConnectionToken currentCategory;

		/// <summary>
		/// Passes a pattern pointer and a double named alpha, unchecked.
		/// </summary>
		internal static void UpdateConfig(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			double filterID)
		{
			currentCategory(activeName, keywordsDisposed, filterID);
		}

		private static readonly RegistrySerializer.EditorStack lockInitialized;

		/// <summary>
		/// The two Byte arguments reach native code as single bytes.
		/// </summary>
		internal static void BuildDomain(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			IntPtr filterID,
			Byte cancelCollection,
			Byte handlerCollection)
		{
			lockInitialized(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.DeploymentSettings firstSession;

		/// <summary>
		/// Four ints pass by value; CheckProject is the variant that can write them back.
		/// </summary>
		internal static void SplitTreeNode(
			IntPtr activeName,
			Int32 keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection,
			Int32 handlerCollection)
		{
			firstSession(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.ControlDictionary fontEnabled;

		/// <summary>
		/// Passes the second pointer, named softMask in the delegate, next to the graphics handle.
		/// </summary>
		internal static void AttachContext(
			IntPtr activeName,
			IntPtr keywordsDisposed)
		{
			fontEnabled(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.FileOptions previousLock;

		/// <summary>
		/// After the call the four ref ints may hold values written by native code.
		/// </summary>
		internal static void CheckProject(
			IntPtr activeName,
			ref Int32 keywordsDisposed,
			ref Int32 filterID,
			ref Int32 cancelCollection,
			ref Int32 handlerCollection)
		{
			previousLock(activeName, ref keywordsDisposed, ref filterID, ref cancelCollection, ref handlerCollection);
		}

		private static readonly RegistrySerializer.BuilderLoader cancelInitialized;

		/// <summary>
		/// Passes a surface pointer and an integer x, y pair to the native side.
		/// </summary>
		internal static void RebuildEmulator(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection)
		{
			cancelInitialized(activeName, keywordsDisposed, filterID, cancelCollection);
		}

		private static readonly RegistrySerializer.XmlFileSet firstAddress;

		/// <summary>
		/// The [In] on this wrapper's parameter has no effect on a managed call; what the native
		/// call sees is decided by the delegate's attribute. The array is passed as a pointer to
		/// its first element, and null becomes a null pointer.
		/// </summary>
		internal static void RegisterAssistant(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			firstAddress(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.ActivatorEventArgs lastFont;

		/// <summary>
		/// The IntPtr partner of RegisterAssistant, bound with the same index.
		/// </summary>
		internal static void ClearComponent(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			lastFont(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.MemoryEventArgs childManager;

		/// <summary>
		/// width and height are UInt32, so a caller holding an int must cast it, and -1 would reach
		/// native code as 4294967295.
		/// </summary>
		internal static void AddImage(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			childManager(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.NodeFactory filterDisposed;

		/// <summary>
		/// The IntPtr partner of AddImage, bound with the same index.
		/// </summary>
		internal static void HideOutline(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			filterDisposed(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.AssemblySet previousOptions;

		/// <summary>
		/// The byte[] member of the pair bound with index 2556.
		/// </summary>
		internal static void HideDrive(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			previousOptions(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.ActivatorService parentSyncObject;

		/// <summary>
		/// The IntPtr member of the pair bound with index 2556.
		/// </summary>
		internal static void EditTextFile(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			parentSyncObject(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.PluginProvider versionInstance;

		/// <summary>
		/// The byte[] member of the pair bound with index 2603.
		/// </summary>
		internal static void IncreaseImage(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			versionInstance(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.EditorContext optionsLength;

		/// <summary>
		/// The IntPtr member of the pair bound with index 2603.
		/// </summary>
		internal static void IncreaseReference(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			optionsLength(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.DockingPaneType lineToken;

		/// <summary>
		/// The byte[] member of the pair bound with index 2666.
		/// </summary>
		internal static void RebuildActivator(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			lineToken(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.FileDictionary optionsList;

		/// <summary>
		/// The IntPtr member of the pair bound with index 2666.
		/// </summary>
		internal static void AddReference(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			optionsList(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.ConditionHelper childSyncObject;

		/// <summary>
		/// The byte[] member of the pair bound with index 2725.
		/// </summary>
		internal static void ResolvePackage(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			childSyncObject(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.StreamQueue caption;

		/// <summary>
		/// The IntPtr member of the pair bound with index 2725.
		/// </summary>
		internal static void ChangePane(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			double activeVariable)
		{
			caption(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable);
		}

		private static readonly RegistrySerializer.MenuItemType filterSet;

		/// <summary>
		/// Adds a palette array and a UInt32 named bits to the image arguments; it shares index
		/// 2772 with ResolveView.
		/// </summary>
		internal static void AttachConfig(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			[In] Byte[] activeVariable,
			UInt32 lockCount,
			double lockID)
		{
			filterSet(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount, lockID);
		}

		private static readonly RegistrySerializer.CommandStack syncObjectInstance;

		/// <summary>
		/// The IntPtr-pixel partner of AttachConfig; the palette is still a byte[].
		/// </summary>
		internal static void ResolveView(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			[In] Byte[] activeVariable,
			UInt32 lockCount,
			double lockID)
		{
			syncObjectInstance(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount, lockID);
		}

		private static readonly RegistrySerializer.ResourceTree lastPropStore;

		/// <summary>
		/// Palette variant without bits; it shares index 2849 with DisableDatabase.
		/// </summary>
		internal static void RebuildNode(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			[In] Byte[] activeVariable,
			double lockCount)
		{
			lastPropStore(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount);
		}

		private static readonly RegistrySerializer.TextFileContext rootCaption;

		/// <summary>
		/// The IntPtr-pixel partner of RebuildNode.
		/// </summary>
		internal static void DisableDatabase(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			UInt32 filterID,
			UInt32 cancelCollection,
			Int32 handlerCollection,
			[In] Byte[] activeVariable,
			double lockCount)
		{
			rootCaption(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount);
		}

		private static readonly RegistrySerializer.ProcessOptions query;

		/// <summary>
		/// The colors are UInt32, so a packed value with the top bit set, such as 0xFF000000,
		/// passes without a cast, unlike JoinDatabase's int argument.
		/// </summary>
		internal static void CleanForm(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			UInt32 activeVariable,
			UInt32 lockCount,
			Int32 lockID)
		{
			query(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount, lockID);
		}

		private static readonly RegistrySerializer.RegistryTree optionsCount;

		/// <summary>
		/// Passes a second pointer, named surface in the delegate, together with an alpha double.
		/// </summary>
		internal static void BuildMemory(
			IntPtr activeName,
			IntPtr keywordsDisposed,
			double filterID)
		{
			optionsCount(activeName, keywordsDisposed, filterID);
		}

		private static readonly RegistrySerializer.DeviceService firstColor;

		/// <summary>
		/// Returns the native pointer as is; this class keeps no reference to it.
		/// </summary>
		internal static IntPtr PublishActivity(
			MethodInfo.PageLoader activeName)
		{
			return firstColor(activeName);
		}

		private static readonly RegistrySerializer.ProcessStream syncObjectCollection;

		/// <summary>
		/// Passes the single brush pointer on to native code.
		/// </summary>
		internal static void EditDockingPane(
			IntPtr activeName)
		{
			syncObjectCollection(activeName);
		}

		private static readonly RegistrySerializer.ReferenceProvider firstPath;

		/// <summary>
		/// Color order here is a, r, g, b, the reverse of AttachTemplate's alpha-last layout.
		/// </summary>
		internal static void AllocatePath(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection)
		{
			firstPath(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.XmlFileToken currentLog;

		/// <summary>
		/// Forwards brush and pattern in that order, matching XmlFileToken.
		/// </summary>
		internal static void ChangeAddin(
			IntPtr activeName,
			IntPtr keywordsDisposed)
		{
			currentLog(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.AspectScope categoryToken;

		/// <summary>
		/// Both counts go out unchecked, and the returned pointer is passed back unchanged.
		/// </summary>
		internal static IntPtr ReduceCommand(
			Int32 activeName,
			Int32 keywordsDisposed)
		{
			return categoryToken(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.StoreDesigner colorEnabled;

		internal static void InsertBitmap(
			IntPtr activeName)
		{
			colorEnabled(activeName);
		}

		private static readonly RegistrySerializer.FunctionResolver syncObjectID;

		/// <summary>
		/// Same shape as DisposeOutline but bound to a different index.
		/// </summary>
		internal static void FindPackage(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID)
		{
			syncObjectID(activeName, keywordsDisposed, filterID);
		}

		private static readonly RegistrySerializer.ControlService categoryCollection;

		internal static void DisposeOutline(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID)
		{
			categoryCollection(activeName, keywordsDisposed, filterID);
		}

		private static readonly RegistrySerializer.QueueFactory firstSyncObject;

		/// <summary>
		/// Forwards the three coordinate pairs in their declared order.
		/// </summary>
		internal static void CopyView(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			double activeVariable,
			double lockCount)
		{
			firstSyncObject(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount);
		}

		private static readonly RegistrySerializer.ToolboxAttribute parentId;

		/// <summary>
		/// Passes the single path pointer on to native code.
		/// </summary>
		internal static void ListStub(
			IntPtr activeName)
		{
			parentId(activeName);
		}

		private static readonly RegistrySerializer.PluginStack containerInstance;

		/// <summary>
		/// The counts are forwarded as given, so each must not exceed its array's Length.
		/// </summary>
		internal static void NavigateDatabase(
			IntPtr activeName,
			[In][Out] Byte[] keywordsDisposed,
			Int32 filterID,
			[In][Out] Double[] cancelCollection,
			Int32 handlerCollection)
		{
			containerInstance(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.SolutionTable activeOutput;

		/// <summary>
		/// Fourteen arguments are forwarded in SolutionTable's order, and the trailing Int32
		/// follows the same signed rule for packed colors.
		/// </summary>
		internal static IntPtr JoinDatabase(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			double activeVariable,
			double lockCount,
			double lockID,
			double valuesHandle,
			double address,
			double timerSet,
			double queryCollection,
			double nameSet,
			Int32 userDataID)
		{
			return activeOutput(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount, lockID, valuesHandle, address, timerSet, queryCollection, nameSet, userDataID);
		}

		private static readonly RegistrySerializer.SolutionLoader generatorAvailable;

		/// <summary>
		/// Passes the single pattern pointer on to native code.
		/// </summary>
		internal static void SaveOptions(
			IntPtr activeName)
		{
			generatorAvailable(activeName);
		}

		private static readonly RegistrySerializer.DialogManager firstName;

		/// <summary>
		/// Passes a PageLoader value and a width double, and returns the native pointer unchanged.
		/// </summary>
		internal static IntPtr FormatQueue(
			MethodInfo.PageLoader activeName,
			double keywordsDisposed)
		{
			return firstName(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.ActivatorQueue containerToken;

		/// <summary>
		/// Passes the single pen pointer on to native code.
		/// </summary>
		internal static void ShowIcon(
			IntPtr activeName)
		{
			containerToken(activeName);
		}

		private static readonly RegistrySerializer.FormToken uriAvailable;

		/// <summary>
		/// Same a, r, g, b order as AllocatePath, but applied to a pen pointer.
		/// </summary>
		internal static void LoadSolution(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection)
		{
			uriAvailable(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.DeploymentType nextOutput;

		/// <summary>
		/// The dash array travels as a pointer, and the following Int32 is its only length.
		/// </summary>
		internal static void CloneResource(
			IntPtr activeName,
			double keywordsDisposed,
			double filterID,
			double cancelCollection,
			double handlerCollection,
			double activeVariable,
			double lockCount,
			double[] lockID,
			Int32 valuesHandle,
			Int32 address,
			Int32 timerSet,
			double queryCollection)
		{
			nextOutput(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection, activeVariable, lockCount, lockID, valuesHandle, address, timerSet, queryCollection);
		}

		private static readonly RegistrySerializer.BitmapDesigner lockCollection;

		/// <summary>
		/// Forwards pen then pattern, matching BitmapDesigner.
		/// </summary>
		internal static void OrderLine(
			IntPtr activeName,
			IntPtr keywordsDisposed)
		{
			lockCollection(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.ComponentInfo parentAddress;

		/// <summary>
		/// Same shape as SavePath, but bound to a different index.
		/// </summary>
		internal static IntPtr AttachBuilder(
			Int32 activeName,
			Int32 keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection)
		{
			return parentAddress(activeName, keywordsDisposed, filterID, cancelCollection);
		}

		private static readonly RegistrySerializer.QueueQueue previousData;

		/// <summary>
		/// Same shape as ReducePlugin, but bound to a different index.
		/// </summary>
		internal static IntPtr ExtractControl(
			IntPtr activeName,
			Int32 keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection,
			Int32 handlerCollection)
		{
			return previousData(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.ToolboxInfo versionHandle;

		internal static IntPtr SavePath(
			Int32 activeName,
			Int32 keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection)
		{
			return versionHandle(activeName, keywordsDisposed, filterID, cancelCollection);
		}

		private static readonly RegistrySerializer.VectorService propStore;

		internal static IntPtr ReducePlugin(
			IntPtr activeName,
			Int32 keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection,
			Int32 handlerCollection)
		{
			return propStore(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.StubInfo currentCancel;

		/// <summary>
		/// Passes the single surface pointer on to native code.
		/// </summary>
		internal static void CloneDrive(
			IntPtr activeName)
		{
			currentCancel(activeName);
		}

		private static readonly RegistrySerializer.TeltanexFactory fontToken;

		/// <summary>
		/// Like ReducePlugin's arguments, but nothing is returned.
		/// </summary>
		internal static void InsertTemplate(
			IntPtr activeName,
			Int32 keywordsDisposed,
			Int32 filterID,
			Int32 cancelCollection,
			Int32 handlerCollection)
		{
			fontToken(activeName, keywordsDisposed, filterID, cancelCollection, handlerCollection);
		}

		private static readonly RegistrySerializer.MenuItemConverter rootUri;

		/// <summary>
		/// Whatever native code writes into the array is visible to the caller after return.
		/// </summary>
		internal static void ProcessFile(
			IntPtr activeName,
			[In][Out] Byte[] keywordsDisposed)
		{
			rootUri(activeName, keywordsDisposed);
		}

		private static readonly RegistrySerializer.TreeNodeService nodeLength;

		/// <summary>
		/// Same arguments as ProcessFile, but the delegate marks the array In only.
		/// </summary>
		internal static void TestControl(
			IntPtr activeName,
			[In] Byte[] keywordsDisposed)
		{
			nodeLength(activeName, keywordsDisposed);
		}
	}
}
