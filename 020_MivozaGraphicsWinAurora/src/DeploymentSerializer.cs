/*
 * Binds a set of native cdecl renderer functions to managed delegates and exposes each one through
 * a one-line internal static wrapper. The nested SymbolResolver declares the delegate signatures.
 * Each static field resolves one function during type initialization: it passes a value from
 * ActivityQueue.AttachClient as the name to ChangeIcon, which looks the function up through
 * IconContext.HideSolution against a lazily created handle. The wrappers forward their arguments
 * unchanged to the matching field, so callers never touch the fields or the handle. The first
 * access to any member runs every lookup in declaration order, and the handle must exist before
 * them.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Holds only static members, so no instance is needed to call the wrappers. The type itself is
	/// passed as the type argument to IconContext.AttachClient when the native handle is created.
	/// </summary>
	class DeploymentSerializer
	{
		#region Structures and Enums

		/// <summary>
		/// Inside ChangeIcon and in every wrapper below, the name outputToken is redeclared as a
		/// type parameter or a first parameter, so those uses never refer to this constant.
		/// </summary>
		private const string outputToken = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Provides delegate types for the native renderer functions.
		/// </summary>
		private class SymbolResolver
		{
			/// <summary>
			/// Returns a native handle built from a pattern bitmap. The bounding box is given as
			/// lower-left (llx, lly) and upper-right (urx, ury) corners, the transform as m11, m12,
			/// m21, m22, tx, ty, and argbFill is packed into one int. Arguments are marshaled by
			/// position, so their order must match the native function exactly.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ActionFactory(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			/// <summary>
			/// Colour components arrive in r, g, b, a order, unlike ProjectList and WindowSettings,
			/// which put alpha first. For example, ReplaceActivator(g, 1, 0, 0, 0.5) sends red 1
			/// and alpha 0.5, while the same numbers through ListPackage send alpha 1 and blue 0.5.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActionInfo(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActionSet(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorOptions(IntPtr path);

			/// <summary>
			/// Width and height are declared uint and stride int, so callers holding int dimensions
			/// must cast them before calling the matching wrapper.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// The six doubles form a 2x3 affine matrix in m11, m12, m21, m22, tx, ty order, passed
			/// by value, so nothing is written back.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AddinStream(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// Unlike AddinStream, the six matrix elements are ref, so the native side can write
			/// them back into the caller's variables. C# requires each one to be assigned before
			/// the call even when only the output is wanted.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AspectList(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void AspectScope(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Takes a graphics handle and a soft mask handle, both as raw pointers.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapScope(IntPtr graphics, IntPtr softMask);

			/// <summary>
			/// Takes the pixels as an unmanaged pointer plus a palette array and a bit count.
			/// BookmarkEventArgs has the same layout but takes the pixels as a managed array, and
			/// both are resolved with the same AttachClient argument.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapSet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			/// <summary>
			/// Same as BitmapSet except that imageData is a byte[] marked [In], so the marshaler
			/// passes the array contents in without copying changes back.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			/// <summary>
			/// Passes a rectangle as two integer corners, (x1, y1) and (x2, y2), by value.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkInvoker(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkList(IntPtr path);

			/// <summary>
			/// Managed-array form of the ProcessService signature; both are resolved with the same
			/// AttachClient argument.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkOptions(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClientEventArgs(IntPtr pen, IntPtr pattern);

			/// <summary>
			/// Returns a native handle created from an operator count and an operand count, the
			/// same pair of counts that StoreAttribute takes alongside its arrays.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ClientStack(int operatorCount, int operandCount);

			/// <summary>
			/// The blend mode crosses as a plain int, so any managed enum must be cast before the
			/// call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CommandQueue(IntPtr graphics, int blendMode);

			/// <summary>
			/// All four corners are ref, so the native side writes the rectangle back into the
			/// caller's variables, which must be assigned beforehand.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionProvider(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionService(IntPtr pattern);

			/// <summary>
			/// Carries a palette like BitmapSet but no bit count, so palette interpretation is left
			/// to the native side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			/// <summary>
			/// fillMode and isTextPath are single bytes here, while ToolboxToken passes fillMode as
			/// an int, so values sent through this signature must fit in 0 to 255.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseTable(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			/// <summary>
			/// Takes two points, two colours packed as uint and an int extend flag, in that order.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Deployment(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// After the path handle come three points, (x1, y1), (x2, y2) and (x3, y3), as
			/// doubles.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneSerializer(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DockingPaneToken(IntPtr graphics, IntPtr surface, double alpha);

			/// <summary>
			/// Returns a pointer obtained from a surface handle; IncreaseSolution hands it back
			/// unchanged.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr DomainSerializer(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveCollection(IntPtr brush);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveDesigner(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EmulatorService(IntPtr surface, [In] byte[] dest);

			/// <summary>
			/// Takes a graphics handle, a surface handle and an integer position (x, y).
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void EmulatorStream(IntPtr graphics, IntPtr surface, int x, int y);

			/// <summary>
			/// Returns a handle from a surface plus a rectangle given as two integer corners.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr EmulatorTree(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FormLayout(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Same rectangle form as NetworkSite with no surface argument; both return a handle.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr IconTable(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void IconType(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ImageToken(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NetworkSet(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr NetworkSite(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsAttribute(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// The only signature here that returns an int; SplitDatabase passes that result
			/// straight back.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int OptionsDictionary(IntPtr graphics, int id);

			/// <summary>
			/// dest is [In, Out], so whatever the native side writes into the array is copied back
			/// to the managed array when the call returns.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PackageLoader(IntPtr surface, [In, Out] byte[] dest);

			/// <summary>
			/// Takes a PageFactory by value, so its managed layout decides what bytes the native
			/// function reads.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr PackageStream(Mivoza.Graphics.Win.Aurora.Database.PageFactory color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneEditor(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneQueue(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectInfo(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectList(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SelectionHelper(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SelectionLoader(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SelectionManager(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// Colour is in a, r, g, b order. dashPattern and dashPatternCount travel separately
			/// because the native side receives only a pointer to the array, so the count is the
			/// only length it sees.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Solution(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			/// <summary>
			/// Both arrays are [In, Out], so their contents go to native code and any changes come
			/// back. The counts are separate parameters because marshaled arrays carry no length.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StoreAttribute(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StreamLoader(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolQueue(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			/// <summary>
			/// Takes a pattern handle together with a double alpha.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolbarList(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Toolbox(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Unlike DatabaseTable, fillMode here is a full int and is followed by an int
			/// fullCover flag.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolboxToken(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			/// <summary>
			/// Same by-value matrix form as AddinStream and SelectionManager, bound to a different
			/// native function.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeStack(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void VectorStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			/// <summary>
			/// Takes a PageFactory and a width and returns a handle; SelectDevice passes that
			/// handle back unchanged.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ViewSettings(Mivoza.Graphics.Win.Aurora.Database.PageFactory color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowSettings(IntPtr pen, double a, double r, double g, double b);

			/// <summary>
			/// Takes a surface and a rectangle as two integer corners and returns nothing.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void XmlFileCollection(IntPtr surface, int x1, int y1, int x2, int y2);
		}

	    /// <summary>
	    /// Lazy delays creating the handle until ChangeIcon first reads Value, and its default
	    /// thread-safety mode runs the factory only once. This field must stay above the delegate
	    /// fields: static initializers run in textual order, and a later position would leave it
	    /// null when the first ChangeIcon call dereferences it.
	    /// </summary>
	    private static Lazy<IntPtr> managerServiceInstance = new Lazy<IntPtr>(() => IconContext.AttachClient<DeploymentSerializer>(ActivityQueue.AttachClient(3882)));

		/// <summary>
		/// The ChangeIcon call for this first field reads managerServiceInstance.Value and so
		/// creates the handle; every following field reuses it. An exception from any lookup here
		/// aborts the type initializer, and every later use of the class then throws
		/// TypeInitializationException.
		/// </summary>
		private static SymbolResolver.DomainSerializer valuesEnabled = ChangeIcon<SymbolResolver.DomainSerializer>(ActivityQueue.AttachClient(1589));
		private static SymbolResolver.TreeNodeStack rootUrl = ChangeIcon<SymbolResolver.TreeNodeStack>(ActivityQueue.AttachClient(1622));
		private static SymbolResolver.SelectionManager firstPath = ChangeIcon<SymbolResolver.SelectionManager>(ActivityQueue.AttachClient(1679));
		private static SymbolResolver.ActionSet variableCount = ChangeIcon<SymbolResolver.ActionSet>(ActivityQueue.AttachClient(1738));
		private static SymbolResolver.ActionInfo idSet = ChangeIcon<SymbolResolver.ActionInfo>(ActivityQueue.AttachClient(1773));
		private static SymbolResolver.OptionsDictionary captionID = ChangeIcon<SymbolResolver.OptionsDictionary>(ActivityQueue.AttachClient(1804));
		private static SymbolResolver.SelectionLoader syncObject = ChangeIcon<SymbolResolver.SelectionLoader>(ActivityQueue.AttachClient(1859));
		private static SymbolResolver.CommandQueue valuesInitialized = ChangeIcon<SymbolResolver.CommandQueue>(ActivityQueue.AttachClient(1920));
		private static SymbolResolver.AddinStream syncObjectCollection = ChangeIcon<SymbolResolver.AddinStream>(ActivityQueue.AttachClient(1965));
		private static SymbolResolver.SymbolQueue valuesCollection = ChangeIcon<SymbolResolver.SymbolQueue>(ActivityQueue.AttachClient(2004));
		private static SymbolResolver.AspectList nextFilter = ChangeIcon<SymbolResolver.AspectList>(ActivityQueue.AttachClient(2061));
		private static SymbolResolver.PaneEditor currentReason = ChangeIcon<SymbolResolver.PaneEditor>(ActivityQueue.AttachClient(2100));
		private static SymbolResolver.ToolboxToken userDataCount = ChangeIcon<SymbolResolver.ToolboxToken>(ActivityQueue.AttachClient(2141));
		private static SymbolResolver.ToolbarList parentName = ChangeIcon<SymbolResolver.ToolbarList>(ActivityQueue.AttachClient(2178));
		private static SymbolResolver.DatabaseTable childHandler = ChangeIcon<SymbolResolver.DatabaseTable>(ActivityQueue.AttachClient(2237));
		private static SymbolResolver.BookmarkInvoker activeNode = ChangeIcon<SymbolResolver.BookmarkInvoker>(ActivityQueue.AttachClient(2280));
		private static SymbolResolver.BitmapScope nameInstance = ChangeIcon<SymbolResolver.BitmapScope>(ActivityQueue.AttachClient(2333));
		private static SymbolResolver.ConditionProvider queryID = ChangeIcon<SymbolResolver.ConditionProvider>(ActivityQueue.AttachClient(2376));
		private static SymbolResolver.EmulatorStream idToken = ChangeIcon<SymbolResolver.EmulatorStream>(ActivityQueue.AttachClient(2423));
		private static SymbolResolver.OptionsAttribute managerDisposed = ChangeIcon<SymbolResolver.OptionsAttribute>(ActivityQueue.AttachClient(2466));
		/// <summary>
		/// Resolved with the same AttachClient argument, 2466, as managerDisposed. The two fields
		/// differ only in taking imageData as an IntPtr instead of a byte[].
		/// </summary>
		private static SymbolResolver.DeviceSettings captionDisposed = ChangeIcon<SymbolResolver.DeviceSettings>(ActivityQueue.AttachClient(2466));
		private static SymbolResolver.Toolbox containerSet = ChangeIcon<SymbolResolver.Toolbox>(ActivityQueue.AttachClient(2511));
		/// <summary>
		/// Pointer form paired with containerSet through the same argument, 2511.
		/// </summary>
		private static SymbolResolver.FormLayout categoryInstance = ChangeIcon<SymbolResolver.FormLayout>(ActivityQueue.AttachClient(2511));
		private static SymbolResolver.SelectionHelper previousVariable = ChangeIcon<SymbolResolver.SelectionHelper>(ActivityQueue.AttachClient(2556));
		/// <summary>
		/// Pointer form paired with previousVariable through the same argument, 2556.
		/// </summary>
		private static SymbolResolver.AddinFactory captionList = ChangeIcon<SymbolResolver.AddinFactory>(ActivityQueue.AttachClient(2556));
		private static SymbolResolver.BookmarkOptions childFont = ChangeIcon<SymbolResolver.BookmarkOptions>(ActivityQueue.AttachClient(2603));
		/// <summary>
		/// Pointer form paired with childFont through the same argument, 2603.
		/// </summary>
		private static SymbolResolver.ProcessService urlCollection = ChangeIcon<SymbolResolver.ProcessService>(ActivityQueue.AttachClient(2603));
		private static SymbolResolver.GroupType dataCache = ChangeIcon<SymbolResolver.GroupType>(ActivityQueue.AttachClient(2666));
		/// <summary>
		/// Pointer form paired with dataCache through the same argument, 2666.
		/// </summary>
		private static SymbolResolver.AspectScope containerList = ChangeIcon<SymbolResolver.AspectScope>(ActivityQueue.AttachClient(2666));
		private static SymbolResolver.ReferenceInfo optionsLength = ChangeIcon<SymbolResolver.ReferenceInfo>(ActivityQueue.AttachClient(2725));
		/// <summary>
		/// Pointer form paired with optionsLength through the same argument, 2725.
		/// </summary>
		private static SymbolResolver.DriveDesigner syncObjectDisposed = ChangeIcon<SymbolResolver.DriveDesigner>(ActivityQueue.AttachClient(2725));
		private static SymbolResolver.BookmarkEventArgs query = ChangeIcon<SymbolResolver.BookmarkEventArgs>(ActivityQueue.AttachClient(2772));
		/// <summary>
		/// Pointer form paired with query through the same argument, 2772; both also carry a
		/// palette array and a bit count.
		/// </summary>
		private static SymbolResolver.BitmapSet managerMap = ChangeIcon<SymbolResolver.BitmapSet>(ActivityQueue.AttachClient(2772));
		private static SymbolResolver.VectorStream windowCount = ChangeIcon<SymbolResolver.VectorStream>(ActivityQueue.AttachClient(2849));
		/// <summary>
		/// Pointer form paired with windowCount through the same argument, 2849; both carry a
		/// palette but no bit count.
		/// </summary>
		private static SymbolResolver.ConnectionContext nodePosition = ChangeIcon<SymbolResolver.ConnectionContext>(ActivityQueue.AttachClient(2849));
		private static SymbolResolver.Deployment lockPosition = ChangeIcon<SymbolResolver.Deployment>(ActivityQueue.AttachClient(2922));
		private static SymbolResolver.DockingPaneToken nameEnabled = ChangeIcon<SymbolResolver.DockingPaneToken>(ActivityQueue.AttachClient(2979));
		private static SymbolResolver.PackageStream nodeEnabled = ChangeIcon<SymbolResolver.PackageStream>(ActivityQueue.AttachClient(3024));
		private static SymbolResolver.DriveCollection rootUri = ChangeIcon<SymbolResolver.DriveCollection>(ActivityQueue.AttachClient(3051));
		private static SymbolResolver.ProjectList urlMap = ChangeIcon<SymbolResolver.ProjectList>(ActivityQueue.AttachClient(3080));
		private static SymbolResolver.PaneQueue generatorInitialized = ChangeIcon<SymbolResolver.PaneQueue>(ActivityQueue.AttachClient(3111));
		private static SymbolResolver.ClientStack cancelSet = ChangeIcon<SymbolResolver.ClientStack>(ActivityQueue.AttachClient(3146));
		private static SymbolResolver.BookmarkList activeSyncObject = ChangeIcon<SymbolResolver.BookmarkList>(ActivityQueue.AttachClient(3171));
		private static SymbolResolver.NetworkSet parentGenerator = ChangeIcon<SymbolResolver.NetworkSet>(ActivityQueue.AttachClient(3198));
		private static SymbolResolver.StreamLoader nameDisposed = ChangeIcon<SymbolResolver.StreamLoader>(ActivityQueue.AttachClient(3223));
		private static SymbolResolver.DockingPaneSerializer categoryEnabled = ChangeIcon<SymbolResolver.DockingPaneSerializer>(ActivityQueue.AttachClient(3248));
		private static SymbolResolver.ActivatorOptions uriInitialized = ChangeIcon<SymbolResolver.ActivatorOptions>(ActivityQueue.AttachClient(3275));
		private static SymbolResolver.StoreAttribute filterSet = ChangeIcon<SymbolResolver.StoreAttribute>(ActivityQueue.AttachClient(3312));
		private static SymbolResolver.ActionFactory firstGenerator = ChangeIcon<SymbolResolver.ActionFactory>(ActivityQueue.AttachClient(3339));
		private static SymbolResolver.ConditionService messagePosition = ChangeIcon<SymbolResolver.ConditionService>(ActivityQueue.AttachClient(3370));
		private static SymbolResolver.ViewSettings userDataMap = ChangeIcon<SymbolResolver.ViewSettings>(ActivityQueue.AttachClient(3403));
		private static SymbolResolver.IconType nextFont = ChangeIcon<SymbolResolver.IconType>(ActivityQueue.AttachClient(3426));
		private static SymbolResolver.WindowSettings rootTimer = ChangeIcon<SymbolResolver.WindowSettings>(ActivityQueue.AttachClient(3451));
		private static SymbolResolver.Solution parentOutput = ChangeIcon<SymbolResolver.Solution>(ActivityQueue.AttachClient(3478));
		private static SymbolResolver.ClientEventArgs rootMessage = ChangeIcon<SymbolResolver.ClientEventArgs>(ActivityQueue.AttachClient(3515));
		private static SymbolResolver.NetworkSite namesPosition = ChangeIcon<SymbolResolver.NetworkSite>(ActivityQueue.AttachClient(3546));
		private static SymbolResolver.EmulatorTree pathCollection = ChangeIcon<SymbolResolver.EmulatorTree>(ActivityQueue.AttachClient(3585));
		private static SymbolResolver.IconTable uri = ChangeIcon<SymbolResolver.IconTable>(ActivityQueue.AttachClient(3646));
		private static SymbolResolver.ImageToken idAvailable = ChangeIcon<SymbolResolver.ImageToken>(ActivityQueue.AttachClient(3685));
		private static SymbolResolver.ProjectInfo parentUrl = ChangeIcon<SymbolResolver.ProjectInfo>(ActivityQueue.AttachClient(3738));
		private static SymbolResolver.XmlFileCollection linePosition = ChangeIcon<SymbolResolver.XmlFileCollection>(ActivityQueue.AttachClient(3771));
		private static SymbolResolver.PackageLoader pathInitialized = ChangeIcon<SymbolResolver.PackageLoader>(ActivityQueue.AttachClient(3808));
		private static SymbolResolver.EmulatorService idHandle = ChangeIcon<SymbolResolver.EmulatorService>(ActivityQueue.AttachClient(3845));

	    /// <summary>
	    /// Resolves a native function by name as a delegate.
	    /// </summary>
	    /// <typeparam name="outputToken">The delegate type.</typeparam>
	    /// <param name="name">The function name.</param>
	    /// <returns>
	    /// The delegate bound to the native function.
	    /// </returns>
	    private static outputToken ChangeIcon<outputToken>(string name) where outputToken : Delegate
	    {
	        // Reads managerServiceInstance.Value on every call, and after the first call Lazy
	        // returns the cached handle. The Delegate constraint limits callers to delegate types,
	        // and the lookup itself happens in IconContext.HideSolution.
	        return IconContext.HideSolution<outputToken>(managerServiceInstance.Value, name);
	    }
	    #endregion
		#region Delegate

		/// <summary>
		/// Returns the pointer from valuesEnabled unchanged. No parameter here is named
		/// valuesEnabled, so the name binds to the static field.
		/// </summary>
		internal static IntPtr IncreaseSolution(IntPtr outputToken) => valuesEnabled(outputToken);

		/// <summary>
		/// The DeploymentSerializer prefix is required because a parameter named rootUrl hides the
		/// field. Without it the call would try to invoke a double and would not compile. The
		/// remaining arguments are the parameters, not the like-named fields.
		/// </summary>
		internal static void ViewPane(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, double variableCount, double idSet) => DeploymentSerializer.rootUrl(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet);

		/// <summary>
		/// Qualified for the same reason as ViewPane, because the parameter firstPath hides the
		/// field of that name.
		/// </summary>
		internal static void HideDevice(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, double variableCount, double idSet) => DeploymentSerializer.firstPath(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet);

		internal static void CheckForm(IntPtr outputToken) => variableCount(outputToken);

		/// <summary>
		/// Forwards in r, g, b, a order to idSet; see ActionInfo for how this differs from
		/// ListPackage.
		/// </summary>
		internal static void ReplaceActivator(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath) => idSet(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		/// <summary>
		/// Returns the native int result unchanged; no other wrapper here returns an int.
		/// </summary>
		internal static Int32 SplitDatabase(IntPtr outputToken, Int32 idInstance) => captionID(outputToken, idInstance);

		internal static void BatchBuildEditor(IntPtr outputToken, Int32 idInstance) => syncObject(outputToken, idInstance);

		internal static void OpenSelection(IntPtr outputToken, Int32 idInstance) => valuesInitialized(outputToken, idInstance);

		internal static void DisposeEditor(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, double variableCount, double idSet) => syncObjectCollection(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet);

		/// <summary>
		/// Passes the caller's six variables by reference, so the values the native call writes
		/// through valuesCollection land directly in them.
		/// </summary>
		internal static void DisposeEmulator(IntPtr outputToken, ref double idInstance, ref double valuesEnabled, ref double rootUrl, ref double firstPath, ref double variableCount, ref double idSet) => valuesCollection(outputToken, ref idInstance, ref valuesEnabled, ref rootUrl, ref firstPath, ref variableCount, ref idSet);

		/// <summary>
		/// Same ref shape as DisposeEmulator but routed through nextFilter, a separately resolved
		/// function.
		/// </summary>
		internal static void ViewResource(IntPtr outputToken, ref double idInstance, ref double valuesEnabled, ref double rootUrl, ref double firstPath, ref double variableCount, ref double idSet) => nextFilter(outputToken, ref idInstance, ref valuesEnabled, ref rootUrl, ref firstPath, ref variableCount, ref idSet);

		internal static void OpenConfig(IntPtr outputToken, IntPtr idInstance, IntPtr valuesEnabled) => currentReason(outputToken, idInstance, valuesEnabled);

		/// <summary>
		/// fillMode and fullCover go through as ints, unlike RegisterStore, which narrows both
		/// flags to bytes.
		/// </summary>
		internal static void ConnectPage(IntPtr outputToken, IntPtr idInstance, IntPtr valuesEnabled, Int32 rootUrl, Int32 firstPath) => userDataCount(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		internal static void UpdateTextFile(IntPtr outputToken, IntPtr idInstance, double valuesEnabled) => parentName(outputToken, idInstance, valuesEnabled);

		/// <summary>
		/// Both trailing flags are bytes, matching DatabaseTable.
		/// </summary>
		internal static void RegisterStore(IntPtr outputToken, IntPtr idInstance, IntPtr valuesEnabled, byte rootUrl, byte firstPath) => childHandler(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		internal static void InsertDeployment(IntPtr outputToken, Int32 idInstance, Int32 valuesEnabled, Int32 rootUrl, Int32 firstPath) => activeNode(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		internal static void CopyDialog(IntPtr outputToken, IntPtr idInstance) => nameInstance(outputToken, idInstance);

		/// <summary>
		/// The four corners are ref, so the caller reads the rectangle from its own variables after
		/// the call.
		/// </summary>
		internal static void ClearControl(IntPtr outputToken, ref Int32 idInstance, ref Int32 valuesEnabled, ref Int32 rootUrl, ref Int32 firstPath) => queryID(outputToken, ref idInstance, ref valuesEnabled, ref rootUrl, ref firstPath);

		internal static void RebuildDomain(IntPtr outputToken, IntPtr idInstance, Int32 valuesEnabled, Int32 rootUrl) => idToken(outputToken, idInstance, valuesEnabled, rootUrl);

		/// <summary>
		/// RegisterDeployment and OpenMenuItem reach functions resolved with the same argument. Use
		/// this one for a managed byte[] and OpenMenuItem for an unmanaged pointer; the following
		/// pairs up to OpenDevice split the same way.
		/// </summary>
		internal static void RegisterDeployment(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => managerDisposed(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void OpenMenuItem(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => captionDisposed(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void RemoveSelection(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => containerSet(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void ShowDisk(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => categoryInstance(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void FormatLine(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => previousVariable(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void ConnectFunction(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => captionList(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void EditPane(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => childFont(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void HideActivator(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => urlCollection(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void BatchBuildDisk(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => dataCache(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void PrintSymbol(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => containerList(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void ShowPlugin(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => optionsLength(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		internal static void DisableTemplate(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, double variableCount) => syncObjectDisposed(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount);

		/// <summary>
		/// The second array is the palette and idSet is the bit count, in BookmarkEventArgs order;
		/// DisposeAssistant is the pointer form.
		/// </summary>
		internal static void ListToolbox(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, [In] byte[] variableCount, UInt32 idSet, double captionID) => query(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet, captionID);

		internal static void DisposeAssistant(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, [In] byte[] variableCount, UInt32 idSet, double captionID) => managerMap(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet, captionID);

		/// <summary>
		/// Carries a palette but no bit count; OpenDevice is the pointer form.
		/// </summary>
		internal static void TestDeployment(IntPtr outputToken, [In] byte[] idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, [In] byte[] variableCount, double idSet) => windowCount(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet);

		internal static void OpenDevice(IntPtr outputToken, IntPtr idInstance, UInt32 valuesEnabled, UInt32 rootUrl, Int32 firstPath, [In] byte[] variableCount, double idSet) => nodePosition(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet);

		/// <summary>
		/// Forwards two points, two packed uint colours and the int extend flag to lockPosition in
		/// that order.
		/// </summary>
		internal static void Exit(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, UInt32 variableCount, UInt32 idSet, int captionID) => lockPosition(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet, captionID);

		internal static void ConnectToolbox(IntPtr outputToken, IntPtr idInstance, double valuesEnabled) => nameEnabled(outputToken, idInstance, valuesEnabled);

		/// <summary>
		/// Passes the PageFactory value to nodeEnabled and returns the resulting handle unchanged.
		/// </summary>
		internal static IntPtr BatchBuildWindow(Mivoza.Graphics.Win.Aurora.Database.PageFactory outputToken) => nodeEnabled(outputToken);

		internal static void ReplaceControl(IntPtr outputToken) => rootUri(outputToken);

		internal static void CleanWindow(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath) => urlMap(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		internal static void IncreaseDatabase(IntPtr outputToken, IntPtr idInstance) => generatorInitialized(outputToken, idInstance);

		/// <summary>
		/// Needs no existing handle; both counts are plain ints and the new handle is returned.
		/// </summary>
		internal static IntPtr ExtractVector(Int32 outputToken, Int32 idInstance)  => cancelSet(outputToken, idInstance);

		internal static void PrintConnection(IntPtr outputToken) => activeSyncObject(outputToken);

		internal static void SplitMenuItem(IntPtr outputToken, double idInstance, double valuesEnabled) => parentGenerator(outputToken, idInstance, valuesEnabled);

		internal static void ExitClient(IntPtr outputToken, double idInstance, double valuesEnabled) => nameDisposed(outputToken, idInstance, valuesEnabled);

		internal static void EnableStub(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, double variableCount, double idSet) => categoryEnabled(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet);

		internal static void UpdateOutline(IntPtr outputToken) => uriInitialized(outputToken);

		/// <summary>
		/// Both arrays are [In, Out], so changes the native side makes are visible in the caller's
		/// arrays after return. The two counts travel separately from the arrays.
		/// </summary>
		internal static void EditBuilder(IntPtr outputToken, [In, Out] byte[] idInstance, Int32 valuesEnabled, [In, Out] double[] rootUrl, Int32 firstPath) => filterSet(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		/// <summary>
		/// The later parameters reuse the names of static fields (captionID through currentReason)
		/// and hide them, so here those names are plain values; only firstGenerator refers to a
		/// field. The fourteen arguments map in order to ActionFactory: bitmap, two steps, four box
		/// values, six matrix values and argbFill.
		/// </summary>
		internal static IntPtr NavigatePackage(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, double variableCount, double idSet, double captionID, double syncObject, double valuesInitialized, double syncObjectCollection, double valuesCollection, double nextFilter, Int32 currentReason) => firstGenerator(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet, captionID, syncObject, valuesInitialized, syncObjectCollection, valuesCollection, nextFilter, currentReason);

		internal static void DisconnectFile(IntPtr outputToken) => messagePosition(outputToken);

		/// <summary>
		/// Passes the PageFactory value and a width, and returns the handle from userDataMap.
		/// </summary>
		internal static IntPtr SelectDevice(Mivoza.Graphics.Win.Aurora.Database.PageFactory outputToken, double idInstance) => userDataMap(outputToken, idInstance);

		internal static void FreeMenuItem(IntPtr outputToken) => nextFont(outputToken);

		/// <summary>
		/// Forwards colour in a, r, g, b order to rootTimer, unlike ReplaceActivator.
		/// </summary>
		internal static void ListPackage(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath) => rootTimer(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		/// <summary>
		/// Maps to Solution in order: pen, a, r, g, b, width, dash offset, then captionID as the
		/// dash array and syncObject as its count, followed by cap, join and miter limit. The
		/// parameter names hide the like-named fields.
		/// </summary>
		internal static void PublishCondition(IntPtr outputToken, double idInstance, double valuesEnabled, double rootUrl, double firstPath, double variableCount, double idSet, double[] captionID, Int32 syncObject, Int32 valuesInitialized, Int32 syncObjectCollection, double valuesCollection) => parentOutput(outputToken, idInstance, valuesEnabled, rootUrl, firstPath, variableCount, idSet, captionID, syncObject, valuesInitialized, syncObjectCollection, valuesCollection);

		internal static void Clean(IntPtr outputToken, IntPtr idInstance) => rootMessage(outputToken, idInstance);

		/// <summary>
		/// Same four-int rectangle as SplitConfig but routed to namesPosition; both return the new
		/// handle.
		/// </summary>
		internal static IntPtr IncreaseResource(Int32 outputToken, Int32 idInstance, Int32 valuesEnabled, Int32 rootUrl) => namesPosition(outputToken, idInstance, valuesEnabled, rootUrl);

		/// <summary>
		/// Takes a surface and two corners and returns the handle from pathCollection;
		/// QuoteCondition has the same shape with a different function.
		/// </summary>
		internal static IntPtr ToggleActivator(IntPtr outputToken, Int32 idInstance, Int32 valuesEnabled, Int32 rootUrl, Int32 firstPath) => pathCollection(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		internal static IntPtr SplitConfig(Int32 outputToken, Int32 idInstance, Int32 valuesEnabled, Int32 rootUrl) => uri(outputToken, idInstance, valuesEnabled, rootUrl);

		internal static IntPtr QuoteCondition(IntPtr outputToken, Int32 idInstance, Int32 valuesEnabled, Int32 rootUrl, Int32 firstPath) => idAvailable(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		internal static void RegisterDisk(IntPtr outputToken) => parentUrl(outputToken);

		/// <summary>
		/// Forwards a surface and rectangle to linePosition without returning anything.
		/// </summary>
		internal static void DeleteSolution(IntPtr outputToken, Int32 idInstance, Int32 valuesEnabled, Int32 rootUrl, Int32 firstPath) => linePosition(outputToken, idInstance, valuesEnabled, rootUrl, firstPath);

		/// <summary>
		/// The array is [In, Out], so data written by pathInitialized is copied back into the
		/// caller's array.
		/// </summary>
		internal static void ClosePartition(IntPtr outputToken, [In, Out] byte[ ] idInstance) => pathInitialized(outputToken, idInstance);

		internal static void EditStream(IntPtr outputToken, [In] byte[] idInstance) => idHandle(outputToken, idInstance);
		#endregion

	}
}
