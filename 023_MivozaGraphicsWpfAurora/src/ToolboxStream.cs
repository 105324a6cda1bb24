/*
 * Binds a fixed set of cdecl native entry points to managed delegates and exposes each one through
 * an internal static wrapper that forwards its arguments unchanged. The nested AssistantList
 * declares the delegate signatures. Every static field pairs one signature with a name from
 * OutlineCollection.SelectPage, and RegisterTeltanex resolves that name against a shared IntPtr
 * held in the lazily created NodeCount. All of these fields are static initializers, so every
 * lookup runs in declaration order before any of them is first read. An exception in any lookup
 * surfaces as a TypeInitializationException and leaves the whole type unusable for the rest of the
 * process. The wrappers keep no state of their own: handles pass in and out as IntPtr, and arrays
 * are marshaled afresh on each call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;


namespace Mivoza.Graphics.Wpf.Aurora
{
	#pragma warning disable IDE1006 // Naming Styles
	#pragma warning disable IDE0049 // Simplify Names

	/// <summary>
	/// Has no instance state; every field and method is static. Callers reach the native functions
	/// only through the internal wrapper methods, because the delegate fields are private.
	/// </summary>
	internal class ToolboxStream
	{

		#region Native Methods
		/// <summary>
		/// Holds only delegate types, each marked Cdecl so the marshaler builds a
		/// caller-cleans-stack call. A native function bound to one of these types must use that
		/// calling convention and exactly the parameter list declared here. A mismatch in the
		/// count, order or width of parameters is not caught at bind time and corrupts the call.
		/// </summary>
		private class AssistantList
		{
			#region Native Delegates
			/// <summary>
			/// The buffer is marked In and Out, so whatever the native side writes into dest is
			/// visible in the caller's array after the call. The array is pinned for the duration
			/// of the call only.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AspectToken(IntPtr surface, [In][Out] byte[] dest);
			/// <summary>
			/// All six doubles are passed by reference, so the native function can overwrite the
			/// caller's variables in place. The caller therefore supplies storage for all six even
			/// when it only needs the values written back.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AssistantConverter(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkInvoker(IntPtr pen);
			/// <summary>
			/// The colour components here come alpha first (a, r, g, b). ReferenceList below takes
			/// them as r, g, b, a, so arguments must follow each signature's own order.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Builder(IntPtr brush, double a, double r, double g, double b);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BuilderManager(IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClientProvider(IntPtr surface, int x1, int y1, int x2, int y2);
			/// <summary>
			/// Image bytes go in as a managed array marked In only, so native writes are not
			/// guaranteed to reach the caller. Stride is signed while width and height are
			/// unsigned, and the three travel as separate values.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionCollection(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			/// <summary>
			/// Same parameter shape as ConditionCollection, but the image arrives as a raw IntPtr.
			/// The caller must keep that memory valid for the whole call because the marshaler
			/// neither pins nor copies it.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigList(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionLoader(IntPtr graphics, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			/// <summary>
			/// The only argument is an EditorLayout.ActionList value, marshaled according to that
			/// type's own layout. The IntPtr result is returned to the caller as is.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ContextHelper(EditorLayout.ActionList color);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentSet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceCollection(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DirectoryEditor(IntPtr brush, IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DirectoryHelper(IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DirectoryProvider(IntPtr surface);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneEditor(IntPtr brush);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveProvider(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			/// <summary>
			/// Takes four integers and no graphics or surface argument, returning an IntPtr
			/// produced entirely by the native side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr EmulatorResolver(int x1, int y1, int x2, int y2);
			/// <summary>
			/// The fillMode and fullCover values pass as plain ints, so any flag semantics are
			/// defined on the native side only.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EmulatorSettings(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
			/// <summary>
			/// Adds a second managed array, palette, passed In only and alongside the image bytes.
			/// Its length is not sent, so the native function learns its size only from the other
			/// arguments.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
			/// <summary>
			/// Like FileDictionary but with an extra uint, bits, placed between the palette and
			/// alpha. That shifts alpha one position later than in the palette-only signature.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
			/// <summary>
			/// Both arrays are marked In and Out and each is followed by its own count. A managed
			/// array marshals as a pointer with no length, so the count is the only size the native
			/// side receives.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FileSite(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionStream(IntPtr graphics, IntPtr surface, int x, int y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupScope(IntPtr pen, IntPtr pattern);
			/// <summary>
			/// Returns an int to the caller, unlike PluginOptions, which has the same parameters
			/// and returns nothing.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int IconType(IntPtr graphics, int id);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr LineContext(IntPtr surface, int x1, int y1, int x2, int y2);
			/// <summary>
			/// Carries the most arguments of the pen-related signatures. The dashPattern array has
			/// no In/Out marking, so it is marshaled as input, and dashPatternCount travels
			/// separately as its element count.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineSettings(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MenuLoader(IntPtr path, double x, double y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MethodSite(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsAttribute(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr OptionsService(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PackageSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			/// <summary>
			/// Mixes a raw IntPtr image with a managed palette array. Only the palette is pinned by
			/// the marshaler; the image memory stays the caller's responsibility.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathCollection(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathEventArgs(IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginOptions(IntPtr graphics, int id);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginQueue(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PluginSite(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessProvider(IntPtr path, double x, double y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void QueueSettings(IntPtr graphics, IntPtr pen, IntPtr path);
			/// <summary>
			/// Colour order here is r, g, b, a, the reverse placement of alpha compared with
			/// Builder and XmlFileList.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceList(IntPtr graphics, double r, double g, double b, double a);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RegistryScope(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SelectionCollection(IntPtr graphics, IntPtr pattern, double alpha);
			/// <summary>
			/// Same shape as AspectToken but marked In only. Writes the native side makes to dest
			/// are not promised to come back into the caller's array.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StreamAttribute(IntPtr surface, [In] byte[] dest);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr StreamStack(int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StreamToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Stub(IntPtr graphics, IntPtr surface, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StubHelper(IntPtr graphics, int blendMode);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolSite(IntPtr graphics, IntPtr softMask);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TemplateConverter(IntPtr surface);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr TemplateDictionary(EditorLayout.ActionList color, double width);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileAttribute(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			/// <summary>
			/// Thirteen doubles follow the IntPtr in a fixed order, then a single int. Every one is
			/// passed by value, so nothing comes back except the returned IntPtr.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr TextFileContext(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileHelper(IntPtr graphics);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TextFileOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
			/// <summary>
			/// The two trailing flags are bytes, not ints. A wrapper passing wider values would
			/// have to narrow them first.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxLayout(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxService(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Vector(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
			/// <summary>
			/// Takes two counts and returns an IntPtr. These are the same operatorCount and
			/// operandCount names that FileSite receives alongside its arrays.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr WindowProvider(int operatorCount, int operandCount);
			/// <summary>
			/// The two colours are passed as uint and extend as int, after four doubles, and the
			/// call returns nothing.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowService(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileConverter(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileList(IntPtr pen, double a, double r, double g, double b);
			#endregion

		}
		#endregion
		/// <summary>
		/// Every wrapper below declares a parameter with this same name, so inside those wrappers
		/// rootUserData means the argument, not this constant.
		/// </summary>
		private const string rootUserData = "Mivoza.Graphics.Aurora";
		/// <summary>
		/// Lazy with the default thread-safety mode runs the factory at most once even under
		/// concurrent first access, and later reads return the cached IntPtr. If the factory
		/// throws, that exception is cached and rethrown on each later read. The first read happens
		/// inside RegisterTeltanex while the first delegate field is initialized.
		/// </summary>
		private static readonly Lazy<IntPtr> NodeCount = new Lazy<IntPtr>(() => FileTree.SelectPage<ToolboxStream>(OutlineCollection.SelectPage(3882)));
		/// <summary>
		/// Constructing an instance does nothing. All functionality lives in static members, which
		/// are initialized independently of any instance.
		/// </summary>
		public ToolboxStream()
		{
		}
		#region Native Fields
		/// <summary>
		/// Each field below is resolved once during type initialization by passing a SelectPage
		/// result to RegisterTeltanex. The field's declared delegate type decides how arguments are
		/// marshaled when the bound native function is called.
		/// </summary>
		private static AssistantList.DirectoryProvider lastCaption = RegisterTeltanex<AssistantList.DirectoryProvider>(OutlineCollection.SelectPage(1589));
		private static AssistantList.PathCollection lastFilter = RegisterTeltanex<AssistantList.PathCollection>(OutlineCollection.SelectPage(1622));
		private static AssistantList.PluginQueue previousManager = RegisterTeltanex<AssistantList.PluginQueue>(OutlineCollection.SelectPage(1679));
		private static AssistantList.TextFileHelper outputCache = RegisterTeltanex<AssistantList.TextFileHelper>(OutlineCollection.SelectPage(1738));
		private static AssistantList.ReferenceList windowAvailable = RegisterTeltanex<AssistantList.ReferenceList>(OutlineCollection.SelectPage(1773));
		private static AssistantList.IconType firstManager = RegisterTeltanex<AssistantList.IconType>(OutlineCollection.SelectPage(1804));
		private static AssistantList.PluginOptions fontEnabled = RegisterTeltanex<AssistantList.PluginOptions>(OutlineCollection.SelectPage(1859));
		private static AssistantList.StubHelper lockHeader = RegisterTeltanex<AssistantList.StubHelper>(OutlineCollection.SelectPage(1920));
		private static AssistantList.TextFileAttribute lastLock = RegisterTeltanex<AssistantList.TextFileAttribute>(OutlineCollection.SelectPage(1965));
		private static AssistantList.AssistantConverter categoryAvailable = RegisterTeltanex<AssistantList.AssistantConverter>(OutlineCollection.SelectPage(2004));
		private static AssistantList.Vector propStoreID = RegisterTeltanex<AssistantList.Vector>(OutlineCollection.SelectPage(2061));
		private static AssistantList.QueueSettings lockSet = RegisterTeltanex<AssistantList.QueueSettings>(OutlineCollection.SelectPage(2100));
		private static AssistantList.EmulatorSettings firstMessage = RegisterTeltanex<AssistantList.EmulatorSettings>(OutlineCollection.SelectPage(2141));
		private static AssistantList.SelectionCollection messageLength = RegisterTeltanex<AssistantList.SelectionCollection>(OutlineCollection.SelectPage(2178));
		private static AssistantList.ToolboxLayout pathCollection = RegisterTeltanex<AssistantList.ToolboxLayout>(OutlineCollection.SelectPage(2237));
		private static AssistantList.ConnectionLoader lastFont = RegisterTeltanex<AssistantList.ConnectionLoader>(OutlineCollection.SelectPage(2280));
		private static AssistantList.SymbolSite firstContainer = RegisterTeltanex<AssistantList.SymbolSite>(OutlineCollection.SelectPage(2333));
		private static AssistantList.MethodSite windowToken = RegisterTeltanex<AssistantList.MethodSite>(OutlineCollection.SelectPage(2376));
		private static AssistantList.FunctionStream lastContainer = RegisterTeltanex<AssistantList.FunctionStream>(OutlineCollection.SelectPage(2423));
		private static AssistantList.OptionsAttribute previousWindow = RegisterTeltanex<AssistantList.OptionsAttribute>(OutlineCollection.SelectPage(2466));
		/// <summary>
		/// Uses the same SelectPage argument as previousWindow but binds a delegate that takes the
		/// image as IntPtr instead of byte[]. The same pairing repeats for 2511, 2556, 2603, 2666,
		/// 2725, 2772 and 2849. In each pair the byte[] variant is listed first and the IntPtr
		/// variant second.
		/// </summary>
		private static AssistantList.XmlFileConverter cancelPosition = RegisterTeltanex<AssistantList.XmlFileConverter>(OutlineCollection.SelectPage(2466));
		private static AssistantList.DeviceCollection optionsSet = RegisterTeltanex<AssistantList.DeviceCollection>(OutlineCollection.SelectPage(2511));
		private static AssistantList.PackageSettings activeQuery = RegisterTeltanex<AssistantList.PackageSettings>(OutlineCollection.SelectPage(2511));
		private static AssistantList.StreamToken previousSession = RegisterTeltanex<AssistantList.StreamToken>(OutlineCollection.SelectPage(2556));
		private static AssistantList.ConfigList addressInitialized = RegisterTeltanex<AssistantList.ConfigList>(OutlineCollection.SelectPage(2556));
		private static AssistantList.PluginSite logList = RegisterTeltanex<AssistantList.PluginSite>(OutlineCollection.SelectPage(2603));
		private static AssistantList.DriveProvider childPropStore = RegisterTeltanex<AssistantList.DriveProvider>(OutlineCollection.SelectPage(2603));
		private static AssistantList.ToolboxService rootCategory = RegisterTeltanex<AssistantList.ToolboxService>(OutlineCollection.SelectPage(2666));
		private static AssistantList.ConnectionManager lockPosition = RegisterTeltanex<AssistantList.ConnectionManager>(OutlineCollection.SelectPage(2666));
		private static AssistantList.ConditionCollection handlerHandle = RegisterTeltanex<AssistantList.ConditionCollection>(OutlineCollection.SelectPage(2725));
		private static AssistantList.DeploymentSet nextNames = RegisterTeltanex<AssistantList.DeploymentSet>(OutlineCollection.SelectPage(2725));
		/// <summary>
		/// Both palette-plus-bits variants share one SelectPage argument. messagePosition takes a
		/// managed image array and nextFilter a raw pointer, while both send the palette as a
		/// managed array.
		/// </summary>
		private static AssistantList.FileInfo messagePosition = RegisterTeltanex<AssistantList.FileInfo>(OutlineCollection.SelectPage(2772));
		private static AssistantList.PaneInfo nextFilter = RegisterTeltanex<AssistantList.PaneInfo>(OutlineCollection.SelectPage(2772));
		private static AssistantList.FileDictionary outputMap = RegisterTeltanex<AssistantList.FileDictionary>(OutlineCollection.SelectPage(2849));
		private static AssistantList.TextFileOptions cancelHeader = RegisterTeltanex<AssistantList.TextFileOptions>(OutlineCollection.SelectPage(2849));
		/// <summary>
		/// Bound to WindowService, so JoinMenu passes four doubles, two uints and one int to it in
		/// that order.
		/// </summary>
		private static AssistantList.WindowService messageInitialized = RegisterTeltanex<AssistantList.WindowService>(OutlineCollection.SelectPage(2922));
		private static AssistantList.Stub timerAvailable = RegisterTeltanex<AssistantList.Stub>(OutlineCollection.SelectPage(2979));
		/// <summary>
		/// The only two ActionList-based signatures are bound here and in rootCaption. Their
		/// wrappers accept an EditorLayout.ActionList value rather than an IntPtr.
		/// </summary>
		private static AssistantList.ContextHelper urlCount = RegisterTeltanex<AssistantList.ContextHelper>(OutlineCollection.SelectPage(3024));
		private static AssistantList.DockingPaneEditor firstLog = RegisterTeltanex<AssistantList.DockingPaneEditor>(OutlineCollection.SelectPage(3051));
		private static AssistantList.Builder namePosition = RegisterTeltanex<AssistantList.Builder>(OutlineCollection.SelectPage(3080));
		private static AssistantList.DirectoryEditor childLock = RegisterTeltanex<AssistantList.DirectoryEditor>(OutlineCollection.SelectPage(3111));
		/// <summary>
		/// Returns an IntPtr from two integer counts; ListEmulator is the only caller in this
		/// class.
		/// </summary>
		private static AssistantList.WindowProvider windowInstance = RegisterTeltanex<AssistantList.WindowProvider>(OutlineCollection.SelectPage(3146));
		private static AssistantList.DirectoryHelper parentColor = RegisterTeltanex<AssistantList.DirectoryHelper>(OutlineCollection.SelectPage(3171));
		private static AssistantList.MenuLoader parentCategory = RegisterTeltanex<AssistantList.MenuLoader>(OutlineCollection.SelectPage(3198));
		private static AssistantList.ProcessProvider keywordsList = RegisterTeltanex<AssistantList.ProcessProvider>(OutlineCollection.SelectPage(3223));
		private static AssistantList.RegistryScope keywordsPosition = RegisterTeltanex<AssistantList.RegistryScope>(OutlineCollection.SelectPage(3248));
		private static AssistantList.PathEventArgs windowCache = RegisterTeltanex<AssistantList.PathEventArgs>(OutlineCollection.SelectPage(3275));
		private static AssistantList.FileSite pathCache = RegisterTeltanex<AssistantList.FileSite>(OutlineCollection.SelectPage(3312));
		/// <summary>
		/// Bound to the fourteen-argument TextFileContext, reached through LoadPane.
		/// </summary>
		private static AssistantList.TextFileContext firstLock = RegisterTeltanex<AssistantList.TextFileContext>(OutlineCollection.SelectPage(3339));
		private static AssistantList.BuilderManager variablePosition = RegisterTeltanex<AssistantList.BuilderManager>(OutlineCollection.SelectPage(3370));
		private static AssistantList.TemplateDictionary rootCaption = RegisterTeltanex<AssistantList.TemplateDictionary>(OutlineCollection.SelectPage(3403));
		private static AssistantList.BookmarkInvoker cancelDisposed = RegisterTeltanex<AssistantList.BookmarkInvoker>(OutlineCollection.SelectPage(3426));
		private static AssistantList.XmlFileList urlHeader = RegisterTeltanex<AssistantList.XmlFileList>(OutlineCollection.SelectPage(3451));
		/// <summary>
		/// Bound to LineSettings, reached through EnableProcess, which forwards its double[]
		/// unchanged.
		/// </summary>
		private static AssistantList.LineSettings rootPath = RegisterTeltanex<AssistantList.LineSettings>(OutlineCollection.SelectPage(3478));
		private static AssistantList.GroupScope lastManager = RegisterTeltanex<AssistantList.GroupScope>(OutlineCollection.SelectPage(3515));
		private static AssistantList.EmulatorResolver uriPosition = RegisterTeltanex<AssistantList.EmulatorResolver>(OutlineCollection.SelectPage(3546));
		private static AssistantList.OptionsService addressID = RegisterTeltanex<AssistantList.OptionsService>(OutlineCollection.SelectPage(3585));
		private static AssistantList.StreamStack lockToken = RegisterTeltanex<AssistantList.StreamStack>(OutlineCollection.SelectPage(3646));
		private static AssistantList.LineContext previousCancel = RegisterTeltanex<AssistantList.LineContext>(OutlineCollection.SelectPage(3685));
		private static AssistantList.TemplateConverter addressCollection = RegisterTeltanex<AssistantList.TemplateConverter>(OutlineCollection.SelectPage(3738));
		private static AssistantList.ClientProvider wrapperPosition = RegisterTeltanex<AssistantList.ClientProvider>(OutlineCollection.SelectPage(3771));
		private static AssistantList.AspectToken optionsPosition = RegisterTeltanex<AssistantList.AspectToken>(OutlineCollection.SelectPage(3808));
		/// <summary>
		/// Last binding in declaration order. It is resolved only after every field above it has
		/// been resolved without an exception.
		/// </summary>
		private static AssistantList.StreamAttribute childSyncObject = RegisterTeltanex<AssistantList.StreamAttribute>(OutlineCollection.SelectPage(3845));
		#endregion

		#region Native Methods
		/// <summary>
		/// Generic over any delegate type, so each field gets back exactly the delegate type it
		/// declares. The name is the only thing that changes between fields.
		/// </summary>
		private static TDelegate RegisterTeltanex<TDelegate>(string name) where TDelegate : Delegate
		{
			// Reading NodeCount.Value here forces the lazy factory on the first field's
			// initialization. Every later field reuses that same cached IntPtr.
			return FileTree.OrderTeltanex<TDelegate>(NodeCount.Value, name);
		}
		/// <summary>
		/// Passes its argument to the DirectoryProvider delegate and returns the IntPtr it
		/// produces.
		/// </summary>
		internal static IntPtr ClearPackage(IntPtr rootUserData) => lastCaption(rootUserData);
		/// <summary>
		/// The parameter names do not describe the values; only position matters. nodeCount lands
		/// in the native m11 slot, lastCaption in m12, and so on through windowAvailable in ty.
		/// </summary>
		internal static void RebuildBuilder(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable)
		{
			// The class-qualified name is required here because the parameter lastFilter hides the
			// static field of the same name. An unqualified call would try to invoke a double and
			// not compile.
			ToolboxStream.lastFilter(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
		}
		internal static void DisposePackage(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable)
		{
			// Qualified for the same reason: previousManager is both a parameter of this method
			// and the static delegate field being invoked.
			ToolboxStream.previousManager(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
		}
		internal static void CopyToolbar(IntPtr rootUserData)
		{
			outputCache(rootUserData);
		}
		internal static void CopyView(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager)
		{
			windowAvailable(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		/// <summary>
		/// Returns the int produced by the IconType delegate unchanged.
		/// </summary>
		internal static int CopyPane(IntPtr rootUserData, int nodeCount) => firstManager(rootUserData, nodeCount);
		internal static void ViewServer(IntPtr rootUserData, int nodeCount)
		{
			fontEnabled(rootUserData, nodeCount);
		}
		internal static void ShowLine(IntPtr rootUserData, int nodeCount)
		{
			lockHeader(rootUserData, nodeCount);
		}
		internal static void JoinWindow(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable)
		{
			lastLock(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
		}
		/// <summary>
		/// Each ref parameter is forwarded as ref, so values written by the native side land in the
		/// caller's own variables when this returns.
		/// </summary>
		internal static void ChangeMethod(IntPtr rootUserData, ref double nodeCount, ref double lastCaption, ref double lastFilter, ref double previousManager, ref double outputCache, ref double windowAvailable)
		{
			categoryAvailable(rootUserData, ref nodeCount, ref lastCaption, ref lastFilter, ref previousManager, ref outputCache, ref windowAvailable);
		}
		/// <summary>
		/// Same pass-through of six ref doubles as ChangeMethod, but bound to the separately
		/// resolved Vector delegate.
		/// </summary>
		internal static void JoinPlugin(IntPtr rootUserData, ref double nodeCount, ref double lastCaption, ref double lastFilter, ref double previousManager, ref double outputCache, ref double windowAvailable)
		{
			propStoreID(rootUserData, ref nodeCount, ref lastCaption, ref lastFilter, ref previousManager, ref outputCache, ref windowAvailable);
		}
		/// <summary>
		/// Forwards three IntPtr values positionally into QueueSettings, mapped as graphics, pen
		/// and path in that order.
		/// </summary>
		internal static void BuildBitmap(IntPtr rootUserData, IntPtr nodeCount, IntPtr lastCaption)
		{
			lockSet(rootUserData, nodeCount, lastCaption);
		}
		internal static void UpdateVector(IntPtr rootUserData, IntPtr nodeCount, IntPtr lastCaption, int lastFilter, int previousManager)
		{
			firstMessage(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		internal static void AllocatePackage(IntPtr rootUserData, IntPtr nodeCount, double lastCaption)
		{
			messageLength(rootUserData, nodeCount, lastCaption);
		}
		/// <summary>
		/// The last two arguments are bytes, matching ToolboxLayout, so callers narrow any wider
		/// flag values before calling.
		/// </summary>
		internal static void CleanDisk(IntPtr rootUserData, IntPtr nodeCount, IntPtr lastCaption, byte lastFilter, byte previousManager)
		{
			pathCollection(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		internal static void DisableGroup(IntPtr rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager)
		{
			lastFont(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		internal static void GenerateDevice(IntPtr rootUserData, IntPtr nodeCount)
		{
			firstContainer(rootUserData, nodeCount);
		}
		/// <summary>
		/// Forwards four ref ints, so the native function can report four integer results back
		/// through the caller's variables.
		/// </summary>
		internal static void DeployAddin(IntPtr rootUserData, ref int nodeCount, ref int lastCaption, ref int lastFilter, ref int previousManager)
		{
			windowToken(rootUserData, ref nodeCount, ref lastCaption, ref lastFilter, ref previousManager);
		}
		internal static void UncheckPlugin(IntPtr rootUserData, IntPtr nodeCount, int lastCaption, int lastFilter)
		{
			lastContainer(rootUserData, nodeCount, lastCaption, lastFilter);
		}
		/// <summary>
		/// The byte[] is pinned only for this call. Native code must not keep its pointer after
		/// returning, because the garbage collector may move the array later.
		/// </summary>
		internal static void UncheckServer(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			previousWindow(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		/// <summary>
		/// IntPtr counterpart of UncheckServer. The memory behind nodeCount must stay valid until
		/// the call returns, since nothing here pins or copies it.
		/// </summary>
		internal static void DisposeSolution(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			cancelPosition(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void AllocateCondition(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			optionsSet(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void SplitMethod(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			activeQuery(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void CloseDeployment(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			previousSession(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void FormatMenu(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			addressInitialized(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void HideCondition(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			logList(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void EditXmlFile(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			childPropStore(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void PrintPage(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			rootCategory(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void SaveDirectory(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			lockPosition(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void ShowOptions(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			handlerHandle(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		internal static void ChangeLine(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, double outputCache)
		{
			nextNames(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
		}
		/// <summary>
		/// Forwards two managed arrays, the image and the palette, plus bits and alpha, in the
		/// order FileInfo declares.
		/// </summary>
		internal static void ExtractAddin(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, [In] byte[] outputCache, uint windowAvailable, double firstManager)
		{
			messagePosition(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager);
		}
		/// <summary>
		/// Pointer-image counterpart of ExtractAddin; only outputCache, the palette, is a managed
		/// array here.
		/// </summary>
		internal static void DisableAspect(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, [In] byte[] outputCache, uint windowAvailable, double firstManager)
		{
			nextFilter(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager);
		}
		internal static void AddNetwork(IntPtr rootUserData, [In] byte[] nodeCount, uint lastCaption, uint lastFilter, int previousManager, [In] byte[] outputCache, double windowAvailable)
		{
			outputMap(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
		}
		internal static void AddCondition(IntPtr rootUserData, IntPtr nodeCount, uint lastCaption, uint lastFilter, int previousManager, [In] byte[] outputCache, double windowAvailable)
		{
			cancelHeader(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
		}
		/// <summary>
		/// The seventh and eighth arguments are uint and the ninth int. Passing a negative value
		/// for outputCache or windowAvailable would not compile without a cast.
		/// </summary>
		internal static void JoinMenu(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, uint outputCache, uint windowAvailable, int firstManager)
		{
			messageInitialized(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager);
		}
		internal static void AttachEditor(IntPtr rootUserData, IntPtr nodeCount, double lastCaption)
		{
			timerAvailable(rootUserData, nodeCount, lastCaption);
		}
		/// <summary>
		/// Accepts an EditorLayout.ActionList value instead of a handle and returns whatever IntPtr
		/// the native call yields.
		/// </summary>
		internal static IntPtr DisposeOptions(EditorLayout.ActionList rootUserData) => urlCount(rootUserData);
		internal static void ExtractCondition(IntPtr rootUserData)
		{
			firstLog(rootUserData);
		}
		/// <summary>
		/// Forwards alpha-first colour components to Builder, so nodeCount is the a component,
		/// followed by r, g and b.
		/// </summary>
		internal static void ProcessPath(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager)
		{
			namePosition(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		internal static void ViewSelection(IntPtr rootUserData, IntPtr nodeCount)
		{
			childLock(rootUserData, nodeCount);
		}
		/// <summary>
		/// The only wrapper whose first parameter is an int rather than an IntPtr; both ints go
		/// straight to WindowProvider.
		/// </summary>
		internal static IntPtr ListEmulator(int rootUserData, int nodeCount) => windowInstance(rootUserData, nodeCount);
		internal static void FindLine(IntPtr rootUserData)
		{
			parentColor(rootUserData);
		}
		internal static void SortRegistry(IntPtr rootUserData, double nodeCount, double lastCaption)
		{
			parentCategory(rootUserData, nodeCount, lastCaption);
		}
		internal static void PublishMenuItem(IntPtr rootUserData, double nodeCount, double lastCaption)
		{
			keywordsList(rootUserData, nodeCount, lastCaption);
		}
		internal static void OpenQueue(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable)
		{
			keywordsPosition(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
		}
		internal static void ChangeSolution(IntPtr rootUserData)
		{
			windowCache(rootUserData);
		}
		/// <summary>
		/// Both arrays are marked In and Out, and their lengths travel as lastCaption and
		/// previousManager. Native changes to either array are visible to the caller afterwards.
		/// </summary>
		internal static void IncreaseRegistry(IntPtr rootUserData, [In][Out] byte[] nodeCount, int lastCaption, [In][Out] double[] lastFilter, int previousManager)
		{
			pathCache(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		/// <summary>
		/// Forwards thirteen doubles and one int positionally. For example, nodeCount becomes
		/// xStep, lastCaption yStep, and lockSet the final argbFill.
		/// </summary>
		internal static IntPtr LoadPane(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable, double firstManager, double fontEnabled, double lockHeader, double lastLock, double categoryAvailable, double propStoreID, int lockSet) => firstLock(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager, fontEnabled, lockHeader, lastLock, categoryAvailable, propStoreID, lockSet);
		internal static void SplitDrive(IntPtr rootUserData)
		{
			variablePosition(rootUserData);
		}
		/// <summary>
		/// Passes an ActionList value and a double width to TemplateDictionary and returns its
		/// IntPtr.
		/// </summary>
		internal static IntPtr ExitCommand(EditorLayout.ActionList rootUserData, double nodeCount) => rootCaption(rootUserData, nodeCount);
		internal static void UpdateBookmark(IntPtr rootUserData)
		{
			cancelDisposed(rootUserData);
		}
		/// <summary>
		/// Alpha-first order again: nodeCount reaches the native side as a, then r, g and b.
		/// </summary>
		internal static void SaveAssembly(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager)
		{
			urlHeader(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		/// <summary>
		/// Forwards the dash array and its count as separate arguments. firstManager is the array
		/// and fontEnabled the count, followed by two ints and a final double.
		/// </summary>
		internal static void EnableProcess(IntPtr rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable, double[] firstManager, int fontEnabled, int lockHeader, int lastLock, double categoryAvailable)
		{
			rootPath(rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager, fontEnabled, lockHeader, lastLock, categoryAvailable);
		}
		internal static void PrintPane(IntPtr rootUserData, IntPtr nodeCount)
		{
			lastManager(rootUserData, nodeCount);
		}
		/// <summary>
		/// Takes four ints and no handle, returning the IntPtr from EmulatorResolver.
		/// </summary>
		internal static IntPtr FormatVector(int rootUserData, int nodeCount, int lastCaption, int lastFilter) => uriPosition(rootUserData, nodeCount, lastCaption, lastFilter);
		internal static IntPtr ViewEmulator(IntPtr rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager) => addressID(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		/// <summary>
		/// Same shape as FormatVector but bound to the separately resolved StreamStack entry.
		/// </summary>
		internal static IntPtr UnregisterTextFile(int rootUserData, int nodeCount, int lastCaption, int lastFilter) => lockToken(rootUserData, nodeCount, lastCaption, lastFilter);
		internal static IntPtr JoinTeltanex(IntPtr rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager) => previousCancel(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		internal static void EditTemplate(IntPtr rootUserData)
		{
			addressCollection(rootUserData);
		}
		internal static void ChangeRegistry(IntPtr rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager)
		{
			wrapperPosition(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
		}
		/// <summary>
		/// The buffer is marked In and Out, so the caller sees native writes in nodeCount once this
		/// returns.
		/// </summary>
		internal static void EnableFile(IntPtr rootUserData, [In][Out] byte[] nodeCount)
		{
			optionsPosition(rootUserData, nodeCount);
		}
		/// <summary>
		/// In-only counterpart of EnableFile: the array is sent to the native side, but changes are
		/// not promised to come back.
		/// </summary>
		internal static void ViewPath(IntPtr rootUserData, [In] byte[] nodeCount)
		{
			childSyncObject(rootUserData, nodeCount);
		}
		#endregion


	}
	#pragma warning restore IDE0049 // Simplify Names
	#pragma warning restore IDE1006 // Naming Styles

}
