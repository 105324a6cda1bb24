/*
 * Wraps exported cdecl functions of a native graphics library in managed delegates and exposes
 * each one through an internal static method. The static constructor fills every delegate field by
 * calling SplitCondition with a name string from ConditionInfo.ResolveXmlFile. SplitCondition
 * hands that name, together with the library handle held in the lazily created messageSet, to
 * DriveTable.EnableDrive. Each wrapper method then forwards its arguments, in the same order, to
 * one field and returns whatever the native function returns. Graphics contexts, surfaces, paths,
 * brushes, pens and patterns travel only as IntPtr handles that this code never reads or frees.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// All members are static, so resolution happens once, when the type is first used. An
	/// exception thrown while resolving leaves the whole type unusable, and later accesses raise
	/// TypeInitializationException.
	/// </summary>
	internal class SymbolResolver
	{
		/// <summary>
		/// Takes the pixels as a managed array marked [In], so the marshaller is asked only to pass
		/// the data to native code. The constructor binds it to the same export number as
		/// PluginDesigner, which takes a raw pointer instead, so one native function can be reached
		/// with either a managed array or an unmanaged buffer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void XmlFileOptions(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		/// <summary>
		/// Pointer form of ConditionStack, and both are resolved from the same export. A change to
		/// one parameter list must be mirrored in the other, or the native call will read its
		/// arguments from the wrong places.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void Activator(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		/// <summary>
		/// Passes an integer id alongside the context; AspectInfo has the same parameters but
		/// returns an int, and the two are bound to different exports.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssistantProvider(
			IntPtr graphics,
			int id);

		/// <summary>
		/// Image pointer plus a managed palette array; it shares its export with DatabaseSettings,
		/// which passes the image as a managed array instead.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void StoreEditor(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			[In] byte[] palette,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ToolboxSite(
			IntPtr brush);

		/// <summary>
		/// Colour components arrive here in a, r, g, b order, unlike PackageType, which takes r, g,
		/// b, a. All four are double, so swapped arguments are not caught at compile time.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ToolboxSet(
			IntPtr brush,
			double a,
			double r,
			double g,
			double b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DeviceSet(
			IntPtr pattern);

		/// <summary>
		/// The dash array is marshalled without a length, so dashPatternCount is the only bound the
		/// native side gets and must not exceed dashPattern.Length. lineCap and lineJoin are plain
		/// ints, and nothing on this side checks their range.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MethodFactory(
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
		/// The six matrix values are ref parameters, so the native function can write them back
		/// into the caller's variables. DatabaseHelper has the identical shape but is bound to
		/// another export.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void MethodScope(
			IntPtr graphics,
			ref double m11,
			ref double m12,
			ref double m21,
			ref double m22,
			ref double tx,
			ref double ty);

		/// <summary>
		/// Sends an affine matrix by value in m11, m12, m21, m22, tx, ty order; for example, 1, 0,
		/// 0, 1, 0, 0 is the identity and 1, 0, 0, 1, 10, 20 is a pure offset of 10 and 20.
		/// ConditionType and PartitionDesigner share this exact signature.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DriveType(
			IntPtr graphics,
			double m11,
			double m12,
			double m21,
			double m22,
			double tx,
			double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConditionType(
			IntPtr graphics,
			double m11,
			double m12,
			double m21,
			double m22,
			double tx,
			double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DatabaseDictionary(
			IntPtr graphics);

		/// <summary>
		/// Takes its colour as r, g, b, a, the reverse of the alpha-first order used by ToolboxSet,
		/// SymbolConverter and MethodFactory.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PackageType(
			IntPtr graphics,
			double r,
			double g,
			double b,
			double a
			);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate int AspectInfo(
			IntPtr graphics,
			int id);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConditionProvider(
			IntPtr graphics,
			int blendMode);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PartitionDesigner(
			IntPtr graphics,
			double m11,
			double m12,
			double m21,
			double m22,
			double tx,
			double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DatabaseHelper(
			IntPtr graphics,
			ref double m11,
			ref double m12,
			ref double m21,
			ref double m22,
			ref double tx,
			ref double ty);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AddinCollection(
			IntPtr graphics,
			IntPtr pen,
			IntPtr path);

		/// <summary>
		/// fillMode and fullCover are ints here, while DiskResolver passes its fillMode and flag as
		/// single bytes, so each delegate sends these values at its own declared width.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ServerOptions(
			IntPtr graphics,
			IntPtr brush,
			IntPtr path,
			int fillMode,
			int fullCover);

		/// <summary>
		/// Returns a native pointer obtained from a surface handle; this class does nothing further
		/// with the returned pointer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ActivatorEventArgs(
			IntPtr surface
			);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProjectAttribute(
			IntPtr graphics,
			IntPtr pattern,
			double alpha);

		/// <summary>
		/// fillMode and isTextPath are passed as bytes, so callers must narrow their values to the
		/// range 0 to 255. isTextPath is a byte rather than a bool, so no bool marshalling
		/// conversion applies.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DiskResolver(
			IntPtr graphics,
			IntPtr path,
			IntPtr pen,
			byte fillMode,
			byte isTextPath);

		/// <summary>
		/// Managed image and palette plus a bits count. It shares its export with AssistantManager,
		/// whose image is a pointer while the palette stays a managed array.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ComponentResolver(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			[In] byte[] palette,
			UInt32 bits,
			double alpha
			);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssistantManager(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			[In] byte[] palette,
			UInt32 bits,
			double alpha
			);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DatabaseSettings(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			[In] byte[] palette,
			double alpha);

		/// <summary>
		/// Four integer corners passed by value; DockingPaneEditor takes the same four as ref, so
		/// values can come back from native code.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void IconList(IntPtr graphics, int x1, int y1, int x2, int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void LineFactory(IntPtr brush, IntPtr pattern);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void FormTable(
			IntPtr graphics,
			IntPtr softMask);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DockingPaneEditor(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DockingPaneEventArgs(IntPtr graphics, IntPtr surface, int x, int y);

		/// <summary>
		/// One of eight array/pointer pairs that resolve a shared export: ContextManager and
		/// DatabaseTable, PartitionSettings and ContextStack, XmlFileOptions and PluginDesigner,
		/// BookmarkEditor and DialogCollection, DockingPaneAttribute and ConfigTree, ConditionStack
		/// and Activator, ComponentResolver and AssistantManager, and DatabaseSettings and
		/// StoreEditor.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ContextManager(IntPtr graphics, [In] byte[] imageData, UInt32 width, UInt32 height,
			int stride, double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DatabaseTable(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PartitionSettings(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ContextStack(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PluginDesigner(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void BookmarkEditor(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DialogCollection(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DockingPaneAttribute(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConfigTree(
			IntPtr graphics,
			IntPtr imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConditionStack(
			IntPtr graphics,
			[In] byte[] imageData,
			UInt32 width,
			UInt32 height,
			int stride,
			double alpha);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ContextEventArgs(
			IntPtr graphics,
			IntPtr surface,
			double alpha);

		/// <summary>
		/// Takes a ProcessToken.DeploymentEditor by value and returns a handle; ReferenceStack adds
		/// a width to the same argument.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr DialogEventArgs(
			ProcessToken.DeploymentEditor color);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ReferenceStack(
			ProcessToken.DeploymentEditor color,
			double width);

		/// <summary>
		/// Returns a handle from an operator count and an operand count, the same two parameter
		/// names that IconStream pairs with its arrays.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ConfigLoader(
			int operatorCount,
			int operandCount);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PartitionType(
			IntPtr path);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DeploymentContext(
			IntPtr path, double x, double y);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ActivityContext(
			IntPtr path, double x, double y);

		/// <summary>
		/// Three points as x, y pairs, all applied to one path handle.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ProcessQueue(
			IntPtr path,
			double x1,
			double y1,
			double x2,
			double y2,
			double x3,
			double y3);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void PackageHelper(
			IntPtr path
			);

		/// <summary>
		/// Both arrays are [In, Out], so the marshaller is asked to carry native changes back into
		/// them. operatorCount and operandCount tell the native side how many elements to touch and
		/// must stay within each array's length.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void IconStream(
			IntPtr path,
			[In, Out] byte[] operators,
			int operatorCount,
			[In, Out] double[] operands,
			int operandCount);

		/// <summary>
		/// Fourteen arguments: a bitmap handle, the x and y step, a bounding box given as
		/// lower-left then upper-right corner, a six-value matrix, and an ARGB fill packed into a
		/// 32-bit int. RebuildProcess forwards them by position, so argument order is the only
		/// thing that ties the names together.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr EmulatorContext(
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
			Int32 argbFill);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void SymbolConverter(IntPtr pen, double a, double r, double g, double b);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void FileConverter(IntPtr pen);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void DirectoryService(
			IntPtr pen,
			IntPtr pattern);

		/// <summary>
		/// Colours here are unsigned 32-bit values, unlike the int argbFill of EmulatorContext. A
		/// colour with its top bit set, such as 0xFF000000, is 4278190080 as a uint but would be
		/// -16777216 as an int.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void ConditionCollection(
			IntPtr graphics,
			double x1,
			double y1,
			double x2,
			double y2,
			uint startColor,
			uint endColor,
			int extend);

		/// <summary>
		/// ConditionSite and NodeSerializer take the same four ints and return a handle, and
		/// BitmapEditor and BitmapHelper add a surface in front; each of these is a separate
		/// export.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr ConditionSite(
			int x1,
			int y1,
			int x2,
			int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void AssemblyTable(
			IntPtr surface,
			int x1,
			int y1,
			int x2,
			int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr NodeSerializer(
			int x1,
			int y1,
			int x2,
			int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr BitmapEditor(
			IntPtr surface,
			int x1,
			int y1,
			int x2,
			int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate IntPtr BitmapHelper(
			IntPtr surface,
			int x1,
			int y1,
			int x2,
			int y2);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void GroupHelper(
			IntPtr surface);

		/// <summary>
		/// dest is [In, Out], so the marshaller is asked to return native writes into the array;
		/// EditorSettings declares its array [In] only.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void NetworkInvoker(
			IntPtr surface,
			[In, Out] byte[] dest);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		internal delegate void EditorSettings(
			IntPtr surface,
			[In] byte[] dest);

		private const string nextValues = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Library handle, produced by the factory set in the static constructor on the first read
		/// of Value. With the default Lazy thread-safety mode the factory runs at most once, and
		/// any exception it throws is cached and rethrown on every later read.
		/// </summary>
		private static readonly Lazy<IntPtr> messageSet;
		/// <summary>
		/// Each field from here on holds one resolved delegate, is written only in the static
		/// constructor and is called by exactly one wrapper method.
		/// </summary>
		private static ActivatorEventArgs lineCount;
		private static DriveType optionsToken;
		private static ConditionType nameInstance;
		private static DatabaseDictionary windowInstance;
		private static PackageType parentName;
		private static AspectInfo windowCache;
		private static AssistantProvider nextId;
		private static ConditionProvider lastValues;
		private static PartitionDesigner handlerSet;
		private static MethodScope fontPosition;
		private static DatabaseHelper nextContainer;
		private static AddinCollection childUri;
		private static ServerOptions handlerMap;
		private static ProjectAttribute captionHeader;
		private static DiskResolver timerInitialized;
		private static IconList variableCount;
		private static FormTable outputEnabled;
		private static DockingPaneEditor versionEnabled;
		private static DockingPaneEventArgs containerSet;
		private static ContextManager idDisposed;
		private static DatabaseTable wrapperCount;
		private static PartitionSettings propStore;
		private static ContextStack pathHandle;
		private static XmlFileOptions firstKeywords;
		private static PluginDesigner dataAvailable;
		private static BookmarkEditor filterToken;
		private static DialogCollection dataCache;
		private static DockingPaneAttribute generatorCount;
		private static ConfigTree addressDisposed;
		private static ConditionStack managerLength;
		private static Activator nextData;
		private static ComponentResolver rootId;
		private static AssistantManager lineID;
		private static DatabaseSettings addressList;
		private static StoreEditor syncObjectCache;
		private static ConditionCollection lastLine;
		private static ContextEventArgs lastUserData;
		private static DialogEventArgs messageMap;
		private static ToolboxSite valuesHandle;
		private static ToolboxSet addressSet;
		private static LineFactory addressInstance;
		private static ConfigLoader outputMap;
		private static PartitionType outputAvailable;
		private static DeploymentContext parentWindow;
		private static ActivityContext captionInitialized;
		private static ProcessQueue userDataSet;
		private static PackageHelper outputDisposed;
		private static IconStream namesSet;
		private static EmulatorContext firstCaption;
		private static DeviceSet messageAvailable;
		private static ReferenceStack timerMap;
		private static FileConverter rootCaption;
		private static SymbolConverter activeData;
		private static MethodFactory nodeInitialized;
		private static DirectoryService parentManager;
		private static ConditionSite childUserData;
		private static BitmapEditor uriDisposed;
		private static NodeSerializer valuesToken;
		private static BitmapHelper filterEnabled;
		private static GroupHelper wrapperEnabled;
		private static AssemblyTable idHandle;
		private static NetworkInvoker parentContainer;
		private static EditorSettings childPath;

		/// <summary>
		/// messageSet must be assigned first, because every SplitCondition call reads
		/// messageSet.Value; moving any resolution above it would dereference a null field. The
		/// resolutions do not depend on each other, so their order only decides which failure
		/// surfaces first.
		/// </summary>
		static SymbolResolver()
		{
			// Creating the Lazy loads nothing yet. The load runs inside the first SplitCondition
			// call just below, so a load failure appears while lineCount is being resolved.
			messageSet = new Lazy<IntPtr>(() =>
				DriveTable.ResolveXmlFile<SymbolResolver>(ConditionInfo.ResolveXmlFile(3882)));
			lineCount = SplitCondition<ActivatorEventArgs>(
				ConditionInfo.ResolveXmlFile(1589));
			optionsToken = SplitCondition<DriveType>(
				ConditionInfo.ResolveXmlFile(1622));
			nameInstance = SplitCondition<ConditionType>(
				ConditionInfo.ResolveXmlFile(1679));
			windowInstance = SplitCondition<DatabaseDictionary>(
				ConditionInfo.ResolveXmlFile(1738));
			parentName = SplitCondition<PackageType>(
				ConditionInfo.ResolveXmlFile(1773));
			windowCache = SplitCondition<AspectInfo>(
				ConditionInfo.ResolveXmlFile(1804));
			nextId = SplitCondition<AssistantProvider>(
				ConditionInfo.ResolveXmlFile(1859));
			lastValues = SplitCondition<ConditionProvider>(
				ConditionInfo.ResolveXmlFile(1920));
			handlerSet = SplitCondition<PartitionDesigner>(
				ConditionInfo.ResolveXmlFile(1965));
			fontPosition = SplitCondition<MethodScope>(
				ConditionInfo.ResolveXmlFile(2004));
			nextContainer = SplitCondition<DatabaseHelper>(
				ConditionInfo.ResolveXmlFile(2061));
			childUri = SplitCondition<AddinCollection>(
				ConditionInfo.ResolveXmlFile(2100));
			handlerMap = SplitCondition<ServerOptions>(
				ConditionInfo.ResolveXmlFile(2141));
			captionHeader = SplitCondition<ProjectAttribute>(
				ConditionInfo.ResolveXmlFile(2178));
			timerInitialized = SplitCondition<DiskResolver>(
				ConditionInfo.ResolveXmlFile(2237));
			variableCount = SplitCondition<IconList>(
				ConditionInfo.ResolveXmlFile(2280));
			outputEnabled = SplitCondition<FormTable>(
				ConditionInfo.ResolveXmlFile(2333));
			versionEnabled = SplitCondition<DockingPaneEditor>(
				ConditionInfo.ResolveXmlFile(2376));
			containerSet = SplitCondition<DockingPaneEventArgs>(
				ConditionInfo.ResolveXmlFile(2423));
			// The number 2466 also feeds wrapperCount on the next statement, so the same native
			// function is bound twice: once for a managed image array and once for a pointer.
			idDisposed = SplitCondition<ContextManager>(
				ConditionInfo.ResolveXmlFile(2466));
			wrapperCount = SplitCondition<DatabaseTable>(
				ConditionInfo.ResolveXmlFile(2466));
			propStore = SplitCondition<PartitionSettings>(
				ConditionInfo.ResolveXmlFile(2511));
			pathHandle = SplitCondition<ContextStack>(ConditionInfo.ResolveXmlFile(2511));
			firstKeywords = SplitCondition<XmlFileOptions>(
				ConditionInfo.ResolveXmlFile(2556));
			dataAvailable = SplitCondition<PluginDesigner>(
				ConditionInfo.ResolveXmlFile(2556));
			filterToken = SplitCondition<BookmarkEditor>(
				ConditionInfo.ResolveXmlFile(2603));
			dataCache = SplitCondition<DialogCollection>(
				ConditionInfo.ResolveXmlFile(2603));
			generatorCount = SplitCondition<DockingPaneAttribute>(
				ConditionInfo.ResolveXmlFile(2666));
			addressDisposed = SplitCondition<ConfigTree>(
				ConditionInfo.ResolveXmlFile(2666));
			managerLength = SplitCondition<ConditionStack>(
				ConditionInfo.ResolveXmlFile(2725));
			nextData = SplitCondition<Activator>(
				ConditionInfo.ResolveXmlFile(2725));
			rootId = SplitCondition<ComponentResolver>(
				ConditionInfo.ResolveXmlFile(2772));
			lineID = SplitCondition<AssistantManager>(
				ConditionInfo.ResolveXmlFile(2772));
			addressList = SplitCondition<DatabaseSettings>(
				ConditionInfo.ResolveXmlFile(2849));
			syncObjectCache = SplitCondition<StoreEditor>(
				ConditionInfo.ResolveXmlFile(2849));
			// From here on each export number is used only once; the shared numbers are limited to
			// the eight image pairs above.
			lastLine = SplitCondition<ConditionCollection>(
				ConditionInfo.ResolveXmlFile(2922));
			lastUserData = SplitCondition<ContextEventArgs>(
				ConditionInfo.ResolveXmlFile(2979));
			messageMap = SplitCondition<DialogEventArgs>(
				ConditionInfo.ResolveXmlFile(3024));
			valuesHandle = SplitCondition<ToolboxSite>(
				ConditionInfo.ResolveXmlFile(3051));
			addressSet = SplitCondition<ToolboxSet>(
				ConditionInfo.ResolveXmlFile(3080));
			addressInstance = SplitCondition<LineFactory>(
				ConditionInfo.ResolveXmlFile(3111));
			outputMap = SplitCondition<ConfigLoader>(ConditionInfo.ResolveXmlFile(3146));
			outputAvailable = SplitCondition<PartitionType>(ConditionInfo.ResolveXmlFile(3171));
			parentWindow = SplitCondition<DeploymentContext>(ConditionInfo.ResolveXmlFile(3198));
			captionInitialized = SplitCondition<ActivityContext>(ConditionInfo.ResolveXmlFile(3223));
			userDataSet = SplitCondition<ProcessQueue>(ConditionInfo.ResolveXmlFile(3248));
			outputDisposed = SplitCondition<PackageHelper>(ConditionInfo.ResolveXmlFile(3275));
			namesSet = SplitCondition<IconStream>(ConditionInfo.ResolveXmlFile(3312));
			firstCaption = SplitCondition<EmulatorContext>(
				ConditionInfo.ResolveXmlFile(3339));
			messageAvailable = SplitCondition<DeviceSet>(
				ConditionInfo.ResolveXmlFile(3370));
			timerMap = SplitCondition<ReferenceStack>(
				ConditionInfo.ResolveXmlFile(3403));
			rootCaption = SplitCondition<FileConverter>(
				ConditionInfo.ResolveXmlFile(3426));
			activeData = SplitCondition<SymbolConverter>(
				ConditionInfo.ResolveXmlFile(3451));
			nodeInitialized = SplitCondition<MethodFactory>(
				ConditionInfo.ResolveXmlFile(3478));
			parentManager = SplitCondition<DirectoryService>(
				ConditionInfo.ResolveXmlFile(3515));
			childUserData = SplitCondition<ConditionSite>(
				ConditionInfo.ResolveXmlFile(3546));
			uriDisposed = SplitCondition<BitmapEditor>(
				ConditionInfo.ResolveXmlFile(3585));
			valuesToken = SplitCondition<NodeSerializer>(
				ConditionInfo.ResolveXmlFile(3646));
			filterEnabled = SplitCondition<BitmapHelper>(
				ConditionInfo.ResolveXmlFile(3685));
			wrapperEnabled = SplitCondition<GroupHelper>(
				ConditionInfo.ResolveXmlFile(3738));
			idHandle = SplitCondition<AssemblyTable>(
				ConditionInfo.ResolveXmlFile(3771));
			parentContainer = SplitCondition<NetworkInvoker>(
				ConditionInfo.ResolveXmlFile(3808));
			childPath = SplitCondition<EditorSettings>(
				ConditionInfo.ResolveXmlFile(3845));
		}

		/// <summary>
		/// The parameter is a name string that shadows the field of the same name, which is why the
		/// body qualifies SymbolResolver.messageSet to reach the Lazy handle. The Delegate
		/// constraint limits TDelegate to delegate types, and the constructor only asks for the
		/// cdecl types declared above.
		/// </summary>
		private static TDelegate SplitCondition<TDelegate>(string messageSet)
			where TDelegate : Delegate
		{
			// Reading Value here triggers the library load on the first call; later calls reuse
			// the cached handle.
			return DriveTable.EnableDrive<TDelegate>(SymbolResolver.messageSet.Value, messageSet);
		}

		/// <summary>
		/// Forwards a surface handle and returns the native pointer as is.
		/// </summary>
		internal static IntPtr CheckSelection(IntPtr nextValues)
		{
			return SymbolResolver.lineCount(nextValues);
		}

		internal static void DisableConnection(IntPtr nextValues, double messageSet, double lineCount,
			double optionsToken, double nameInstance, double windowInstance, double parentName)
		{
			// The wrapper parameters shadow the field names, so the delegate has to be called
			// through the SymbolResolver prefix. The six doubles map in order to m11, m12, m21,
			// m22, tx and ty of DriveType.
			SymbolResolver.optionsToken(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance,
				parentName);
		}

		internal static void InsertNetwork(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance, double windowInstance, double parentName)
		{
			// Same matrix order as DisableConnection, but through ConditionType, a separately
			// resolved export.
			SymbolResolver.nameInstance(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance,
				parentName);
		}

		internal static void EnablePane(IntPtr nextValues)
		{
			SymbolResolver.windowInstance(nextValues);
		}

		internal static void RebuildDatabase(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance)
		{
			// Arguments map to r, g, b, a in that order; in OpenDisk the first double is alpha
			// instead.
			SymbolResolver.parentName(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static int AllocateTeltanex(IntPtr nextValues, int messageSet)
		{
			// The only wrapper that returns an int; the native value is passed back untouched.
			return SymbolResolver.windowCache(nextValues, messageSet);
		}

		internal static void DeleteDrive(IntPtr nextValues, int messageSet)
		{
			SymbolResolver.nextId(nextValues, messageSet);
		}

		internal static void Find(IntPtr nextValues, int messageSet)
		{
			SymbolResolver.lastValues(nextValues, messageSet);
		}

		internal static void CleanReference(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance, double windowInstance, double parentName)
		{
			SymbolResolver.handlerSet(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance,
				parentName);
		}

		/// <summary>
		/// ref passes the caller's variables themselves, so after the call they hold whatever the
		/// native function wrote. C# requires definite assignment for ref arguments, so callers
		/// must initialise them first.
		/// </summary>
		internal static void EnableForm(IntPtr nextValues, ref double messageSet, ref double lineCount,
			ref double optionsToken, ref double nameInstance, ref double windowInstance, ref double parentName)
		{
			SymbolResolver.fontPosition(nextValues, ref messageSet, ref lineCount, ref optionsToken, ref nameInstance,
				ref windowInstance, ref parentName);
		}

		/// <summary>
		/// Same ref contract as EnableForm, through a different export.
		/// </summary>
		internal static void AttachFile(IntPtr nextValues, ref double messageSet, ref double lineCount, ref double optionsToken,
			ref double nameInstance, ref double windowInstance, ref double parentName)
		{
			SymbolResolver.nextContainer(nextValues, ref messageSet, ref lineCount, ref optionsToken, ref nameInstance,
				ref windowInstance, ref parentName);
		}

		internal static void AllocateCondition(IntPtr nextValues, IntPtr messageSet, IntPtr lineCount)
		{
			SymbolResolver.childUri(nextValues, messageSet, lineCount);
		}

		/// <summary>
		/// Parameters map to graphics, brush, path, fillMode and fullCover.
		/// </summary>
		internal static void ToggleSelection(IntPtr nextValues, IntPtr messageSet, IntPtr lineCount, int optionsToken, int nameInstance)
		{
			SymbolResolver.handlerMap(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static void ReplaceAssistant(IntPtr nextValues, IntPtr messageSet, double lineCount)
		{
			SymbolResolver.captionHeader(nextValues, messageSet, lineCount);
		}

		/// <summary>
		/// The two byte arguments are fillMode and isTextPath, in that order, and callers must
		/// narrow any wider value before calling.
		/// </summary>
		internal static void CleanActivator(IntPtr nextValues, IntPtr messageSet, IntPtr lineCount,
			byte optionsToken, byte nameInstance)
		{
			SymbolResolver.timerInitialized(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static void AttachClient(IntPtr nextValues, int messageSet, int lineCount, int optionsToken, int nameInstance)
		{
			SymbolResolver.variableCount(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static void ReduceProject(IntPtr nextValues, IntPtr messageSet)
		{
			SymbolResolver.outputEnabled(nextValues, messageSet);
		}

		/// <summary>
		/// The four ref ints map to x1, y1, x2 and y2 and are written back as in EnableForm.
		/// </summary>
		internal static void EnableEditor(IntPtr nextValues, ref int messageSet, ref int lineCount, ref int optionsToken,
			ref int nameInstance)
		{
			SymbolResolver.versionEnabled(nextValues, ref messageSet, ref lineCount, ref optionsToken, ref nameInstance);
		}

		/// <summary>
		/// A graphics handle and a surface handle, followed by an x and y offset as ints.
		/// </summary>
		internal static void PrintPartition(IntPtr nextValues, IntPtr messageSet, int lineCount, int optionsToken)
		{
			SymbolResolver.containerSet(nextValues, messageSet, lineCount, optionsToken);
		}

		/// <summary>
		/// Managed-array form of the 2466 export; the parameters map to image data, width, height,
		/// stride and alpha. DeleteStub is its pointer twin, so the argument order of the two must
		/// stay the same.
		/// </summary>
		internal static void RemoveMenu(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount,
			UInt32 optionsToken, int nameInstance, double windowInstance)
		{
			SymbolResolver.idDisposed(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		/// <summary>
		/// Pointer form of RemoveMenu, for pixels that already live in unmanaged memory.
		/// </summary>
		internal static void DeleteStub(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount,
			UInt32 optionsToken, int nameInstance, double windowInstance)
		{
			SymbolResolver.wrapperCount(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void CleanBitmap(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, double windowInstance)
		{
			SymbolResolver.propStore(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void CheckConnection(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, double windowInstance)
		{
			SymbolResolver.pathHandle(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void RegisterTreeNode(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, double windowInstance)
		{
			SymbolResolver.firstKeywords(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void RemoveOutline(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount,
			UInt32 optionsToken, int nameInstance, double windowInstance)
		{
			SymbolResolver.dataAvailable(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void ShowSolution(IntPtr nextValues, [In] byte[] messageSet, uint lineCount, uint optionsToken,
			Int32 nameInstance, double windowInstance)
		{
			SymbolResolver.filterToken(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void RegisterQueue(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, double windowInstance)
		{
			SymbolResolver.dataCache(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void PrintProject(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount, UInt32 optionsToken,
			Int32 nameInstance, double windowInstance)
		{
			SymbolResolver.generatorCount(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void DisableDockingPane(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount,
			UInt32 optionsToken, int nameInstance, double windowInstance)
		{
			SymbolResolver.addressDisposed(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void CheckCommand(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, double windowInstance)
		{
			SymbolResolver.managerLength(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		internal static void EnableContext(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, double windowInstance)
		{
			SymbolResolver.nextData(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance);
		}

		/// <summary>
		/// Maps to image, width, height, stride, palette, bits and alpha. The palette is a managed
		/// array both here and in BatchBuildAssistant; only the image changes form.
		/// </summary>
		internal static void IncreaseMemory(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, [In] byte[] windowInstance, UInt32 parentName,
			double windowCache)
		{
			SymbolResolver.rootId(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance,
				parentName, windowCache);
		}

		internal static void BatchBuildAssistant(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, [In] byte[] windowInstance, UInt32 parentName,
			double windowCache)
		{
			SymbolResolver.lineID(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance,
				parentName, windowCache);
		}

		/// <summary>
		/// Passes both the image and the palette as managed arrays; RebuildOptions is the
		/// pointer-image form of the same export.
		/// </summary>
		internal static void ViewTreeNode(IntPtr nextValues, [In] byte[] messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, [In] byte[] windowInstance, double parentName)
		{
			SymbolResolver.addressList(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance, parentName);
		}

		internal static void RebuildOptions(IntPtr nextValues, IntPtr messageSet, UInt32 lineCount, UInt32 optionsToken,
			int nameInstance, [In] byte[] windowInstance, double parentName)
		{
			SymbolResolver.syncObjectCache(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance,
				parentName);
		}

		/// <summary>
		/// The doubles map to x1, y1, x2 and y2, the two UInt32 values to the start and end colour,
		/// and the Int32 to extend.
		/// </summary>
		internal static void UncheckDatabase(IntPtr nextValues, double messageSet, double lineCount, double optionsToken, double nameInstance, UInt32 windowInstance, UInt32 parentName,
			Int32 windowCache)
		{
			SymbolResolver.lastLine(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance, parentName,
				windowCache);
		}

		internal static void SelectAssistant(IntPtr nextValues, IntPtr messageSet, double lineCount)
		{
			SymbolResolver.lastUserData(nextValues, messageSet, lineCount);
		}

		/// <summary>
		/// Returns the handle produced from a ProcessToken.DeploymentEditor value; UpdateSymbol
		/// does the same with an extra width.
		/// </summary>
		internal static IntPtr ListTreeNode(ProcessToken.DeploymentEditor nextValues)
		{
			return SymbolResolver.messageMap(nextValues);
		}

		internal static void OrderOptions(IntPtr nextValues)
		{
			SymbolResolver.valuesHandle(nextValues);
		}

		/// <summary>
		/// The doubles map to a, r, g, b on a brush handle.
		/// </summary>
		internal static void OpenDisk(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance)
		{
			SymbolResolver.addressSet(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static void ShowProcess(IntPtr nextValues, IntPtr messageSet)
		{
			SymbolResolver.addressInstance(nextValues, messageSet);
		}

		/// <summary>
		/// Neither count is checked here, so negative values reach the native function as they are.
		/// </summary>
		internal static IntPtr DeployOptions(int nextValues, int messageSet)
		{
			return outputMap(nextValues, messageSet);
		}

		internal static void SplitProcess(IntPtr nextValues)
		{
			outputAvailable(nextValues);
		}

		internal static void UnregisterDatabase(IntPtr nextValues, double messageSet, double lineCount)
		{
			parentWindow(nextValues, messageSet, lineCount);
		}

		internal static void ExtractConfig(IntPtr nextValues, double messageSet, double lineCount)
		{
			captionInitialized(nextValues, messageSet, lineCount);
		}

		internal static void RebuildFile(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance, double windowInstance, double parentName)
		{
			userDataSet(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance, parentName);
		}

		internal static void NavigateMenu(IntPtr nextValues)
		{
			outputDisposed(nextValues);
		}

		/// <summary>
		/// The arrays and counts pass through as given. Because IconStream marks the arrays [In,
		/// Out], native edits are meant to show up in the same arrays afterwards.
		/// </summary>
		internal static void RebuildAddin(IntPtr nextValues, [In, Out] byte[] messageSet, Int32 lineCount,
			[In, Out] double[] optionsToken, Int32 nameInstance)
		{
			namesSet(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		/// <summary>
		/// The twelve doubles map in order to xStep, yStep, the bounding box llx, lly, urx and ury,
		/// and the matrix m11 through ty; childUri is the ARGB fill.
		/// </summary>
		internal static IntPtr RebuildProcess(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance, double windowInstance, double parentName,
			double windowCache, double nextId, double lastValues, double handlerSet, double fontPosition,
			double nextContainer, int childUri)
		{
			return SymbolResolver.firstCaption(nextValues, messageSet, lineCount, optionsToken, nameInstance,
				windowInstance, parentName, windowCache, nextId, lastValues, handlerSet, fontPosition, nextContainer,
				childUri);
		}

		internal static void DeployXmlFile(IntPtr nextValues)
		{
			SymbolResolver.messageAvailable(nextValues);
		}

		internal static IntPtr UpdateSymbol(ProcessToken.DeploymentEditor nextValues, double messageSet)
		{
			return SymbolResolver.timerMap(nextValues, messageSet);
		}

		internal static void ExtractAspect(IntPtr nextValues)
		{
			rootCaption(nextValues);
		}

		/// <summary>
		/// Sets a colour on a pen handle in a, r, g, b order.
		/// </summary>
		internal static void ConnectPath(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance)
		{
			activeData(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		/// <summary>
		/// The doubles before the array map to a, r, g, b, width and dash offset. windowCache is
		/// the dash array and nextId its count, followed by line cap, line join and miter limit;
		/// nextId must stay within windowCache.Length.
		/// </summary>
		internal static void ReplacePage(IntPtr nextValues, double messageSet, double lineCount, double optionsToken,
			double nameInstance, double windowInstance, double parentName, double[] windowCache,
			Int32 nextId, Int32 lastValues, Int32 handlerSet, double fontPosition)
		{
			nodeInitialized(nextValues, messageSet, lineCount, optionsToken, nameInstance, windowInstance, parentName,
				windowCache, nextId,
				lastValues, handlerSet, fontPosition);
		}

		internal static void SortMenu(IntPtr nextValues, IntPtr messageSet)
		{
			parentManager(nextValues, messageSet);
		}

		/// <summary>
		/// Creates a handle from four ints alone; BuildWindow has the same shape but uses a
		/// separate export.
		/// </summary>
		internal static IntPtr ResolveRegistry(int nextValues, int messageSet, int lineCount, int optionsToken)
		{
			return childUserData(nextValues, messageSet, lineCount, optionsToken);
		}

		/// <summary>
		/// ListEmulator and ReduceResource both take a surface plus four ints and return a handle,
		/// each through its own export.
		/// </summary>
		internal static IntPtr ListEmulator(IntPtr nextValues, int messageSet, int lineCount, int optionsToken,
			int nameInstance)
		{
			return SymbolResolver.uriDisposed(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static IntPtr BuildWindow(int nextValues, int messageSet, int lineCount, int optionsToken)
		{
			return valuesToken(nextValues, messageSet, lineCount, optionsToken);
		}

		internal static IntPtr ReduceResource(IntPtr nextValues, int messageSet, int lineCount, int optionsToken,
			int nameInstance)
		{
			return filterEnabled(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		internal static void HideAssistant(IntPtr nextValues)
		{
			SymbolResolver.wrapperEnabled(nextValues);
		}

		internal static void IncreaseProject(IntPtr nextValues, int messageSet, int lineCount, int optionsToken, int nameInstance)
		{
			SymbolResolver.idHandle(nextValues, messageSet, lineCount, optionsToken, nameInstance);
		}

		/// <summary>
		/// The delegate marks this array [In, Out], so changes made on the native side are asked to
		/// be carried back into messageSet.
		/// </summary>
		internal static void DeleteServer(IntPtr nextValues, [In, Out] byte[] messageSet)
		{
			SymbolResolver.parentContainer(nextValues, messageSet);
		}

		/// <summary>
		/// The delegate marks this array [In] only, so the marshaller is asked only to pass its
		/// contents to native code.
		/// </summary>
		internal static void ProcessTextFile(IntPtr nextValues, [In] byte[] messageSet)
		{
			SymbolResolver.childPath(nextValues, messageSet);
		}
	}
}
