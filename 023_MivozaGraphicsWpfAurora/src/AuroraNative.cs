#pragma warning disable 0162
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	class AuroraNative
	{
        const string LibraryName = "Mivoza.Graphics.Aurora";

        static readonly Lazy<IntPtr> library = new Lazy<IntPtr>(() =>
		{
			// The module handle is resolved lazily and only once. Lazy<T> in its default mode also
			// makes the first concurrent access wait for a single load. Every GetFunction call
			// below reads library.Value, so the textual order of these initializers does not
			// matter for the handle.
			return AssistantSet.CloneMenu<AuroraNative>(WindowProvider.BatchBuildMethod(3882));
		});

		/// <summary>
		/// All entry points are bound in the static initializer. If any one of them cannot be
		/// resolved, the first touch of AuroraNative fails with a TypeInitializationException, and
		/// every later touch fails the same way. No call is ever made with a half-bound table.
		/// </summary>
		static NativeDelegates.DiskDesigner uriMap = GetFunction<NativeDelegates.DiskDesigner>(WindowProvider.BatchBuildMethod(1589));

		static NativeDelegates.PaneLayout reasonHeader = GetFunction<NativeDelegates.PaneLayout>(WindowProvider.BatchBuildMethod(1622));

		static NativeDelegates.DialogProvider messageToken = GetFunction<NativeDelegates.DialogProvider>(WindowProvider.BatchBuildMethod(1679));

		static NativeDelegates.TemplateLoader firstVersion = GetFunction<NativeDelegates.TemplateLoader>(WindowProvider.BatchBuildMethod(1738));

		static NativeDelegates.ConfigEditor outputInstance = GetFunction<NativeDelegates.ConfigEditor>(WindowProvider.BatchBuildMethod(1773));

		static NativeDelegates.FormSerializer variableInstance = GetFunction<NativeDelegates.FormSerializer>(WindowProvider.BatchBuildMethod(1804));

		static NativeDelegates.TreeNodeResolver currentLine = GetFunction<NativeDelegates.TreeNodeResolver>(WindowProvider.BatchBuildMethod(1859));

		static NativeDelegates.DialogToken rootLog = GetFunction<NativeDelegates.DialogToken>(WindowProvider.BatchBuildMethod(1920));

		static NativeDelegates.PackageSerializer lastOutput = GetFunction<NativeDelegates.PackageSerializer>(WindowProvider.BatchBuildMethod(1965));

		static NativeDelegates.IconCollection rootUserData = GetFunction<NativeDelegates.IconCollection>(WindowProvider.BatchBuildMethod(2004));

		static NativeDelegates.NetworkCollection urlList = GetFunction<NativeDelegates.NetworkCollection>(WindowProvider.BatchBuildMethod(2061));

		static NativeDelegates.LineTable urlHeader = GetFunction<NativeDelegates.LineTable>(WindowProvider.BatchBuildMethod(2100));

		static NativeDelegates.DialogCollection uriHeader = GetFunction<NativeDelegates.DialogCollection>(WindowProvider.BatchBuildMethod(2141));

		static NativeDelegates.TextFileSerializer rootGenerator = GetFunction<NativeDelegates.TextFileSerializer>(WindowProvider.BatchBuildMethod(2178));

		static NativeDelegates.ActivatorSerializer firstPath = GetFunction<NativeDelegates.ActivatorSerializer>(WindowProvider.BatchBuildMethod(2237));

		static NativeDelegates.LineTree namesMap = GetFunction<NativeDelegates.LineTree>(WindowProvider.BatchBuildMethod(2280));

		static NativeDelegates.FileList sessionDisposed = GetFunction<NativeDelegates.FileList>(WindowProvider.BatchBuildMethod(2333));

		static NativeDelegates.DatabaseList logCollection = GetFunction<NativeDelegates.DatabaseList>(WindowProvider.BatchBuildMethod(2376));

		static NativeDelegates.ActionQueue userDataHeader = GetFunction<NativeDelegates.ActionQueue>(WindowProvider.BatchBuildMethod(2423));

		/// <summary>
		/// This entry name is the same one passed for childLock below. The byte[] and IntPtr
		/// delegates are two managed views of one native function, so their parameter lists must
		/// stay identical apart from the pixel argument.
		/// </summary>
		static NativeDelegates.ImageAttribute childHandler = GetFunction<NativeDelegates.ImageAttribute>(WindowProvider.BatchBuildMethod(2466));

		static NativeDelegates.CommandManager childLock = GetFunction<NativeDelegates.CommandManager>(WindowProvider.BatchBuildMethod(2466));

		/// <summary>
		/// This field shares its entry name with currentKeywords. The same pairing of a byte[] form
		/// and an IntPtr form repeats for each pair of fields with an equal argument down to
		/// generatorPosition.
		/// </summary>
		static NativeDelegates.ToolboxLayout windowHandle = GetFunction<NativeDelegates.ToolboxLayout>(WindowProvider.BatchBuildMethod(2511));

		static NativeDelegates.StoreStream currentKeywords = GetFunction<NativeDelegates.StoreStream>(WindowProvider.BatchBuildMethod(2511));

		static NativeDelegates.ActivatorHelper nameSet = GetFunction<NativeDelegates.ActivatorHelper>(WindowProvider.BatchBuildMethod(2556));

		static NativeDelegates.ToolbarResolver userDataCollection = GetFunction<NativeDelegates.ToolbarResolver>(WindowProvider.BatchBuildMethod(2556));

		static NativeDelegates.QueueProvider filterDisposed = GetFunction<NativeDelegates.QueueProvider>(WindowProvider.BatchBuildMethod(2603));

		static NativeDelegates.MemoryFactory childCategory = GetFunction<NativeDelegates.MemoryFactory>(WindowProvider.BatchBuildMethod(2603));

		static NativeDelegates.WindowList rootKeywords = GetFunction<NativeDelegates.WindowList>(WindowProvider.BatchBuildMethod(2666));

		static NativeDelegates.BuilderContext activeLine = GetFunction<NativeDelegates.BuilderContext>(WindowProvider.BatchBuildMethod(2666));

		static NativeDelegates.SelectionTree propStoreMap = GetFunction<NativeDelegates.SelectionTree>(WindowProvider.BatchBuildMethod(2725));

		static NativeDelegates.OutlineSettings rootSession = GetFunction<NativeDelegates.OutlineSettings>(WindowProvider.BatchBuildMethod(2725));

		/// <summary>
		/// This field is paired with session on one entry name. These two take a palette plus a
		/// bits value, while managerPosition and generatorPosition take a palette without one, so
		/// the two pairs are not interchangeable.
		/// </summary>
		static NativeDelegates.NodeDesigner nameDisposed = GetFunction<NativeDelegates.NodeDesigner>(WindowProvider.BatchBuildMethod(2772));

		static NativeDelegates.SolutionManager session = GetFunction<NativeDelegates.SolutionManager>(WindowProvider.BatchBuildMethod(2772));

		static NativeDelegates.DialogLayout managerPosition = GetFunction<NativeDelegates.DialogLayout>(WindowProvider.BatchBuildMethod(2849));

		static NativeDelegates.ReferenceStream generatorPosition = GetFunction<NativeDelegates.ReferenceStream>(WindowProvider.BatchBuildMethod(2849));

		static NativeDelegates.DirectoryInfo dataPosition = GetFunction<NativeDelegates.DirectoryInfo>(WindowProvider.BatchBuildMethod(2922));

		static NativeDelegates.NetworkManager firstSession = GetFunction<NativeDelegates.NetworkManager>(WindowProvider.BatchBuildMethod(2979));

		static NativeDelegates.ActivatorEditor firstFilter = GetFunction<NativeDelegates.ActivatorEditor>(WindowProvider.BatchBuildMethod(3024));

		static NativeDelegates.MethodStack keywordsDisposed = GetFunction<NativeDelegates.MethodStack>(WindowProvider.BatchBuildMethod(3051));

		static NativeDelegates.MethodResolver childMessage = GetFunction<NativeDelegates.MethodResolver>(WindowProvider.BatchBuildMethod(3080));

		static NativeDelegates.ControlAttribute containerMap = GetFunction<NativeDelegates.ControlAttribute>(WindowProvider.BatchBuildMethod(3111));

		static NativeDelegates.TemplateTree lockList = GetFunction<NativeDelegates.TemplateTree>(WindowProvider.BatchBuildMethod(3146));

		static NativeDelegates.FunctionLoader propStoreLength = GetFunction<NativeDelegates.FunctionLoader>(WindowProvider.BatchBuildMethod(3171));

		static NativeDelegates.RegistryOptions parentKeywords = GetFunction<NativeDelegates.RegistryOptions>(WindowProvider.BatchBuildMethod(3198));

		static NativeDelegates.ReferenceDesigner nodeHeader = GetFunction<NativeDelegates.ReferenceDesigner>(WindowProvider.BatchBuildMethod(3223));

		static NativeDelegates.QueueSerializer childColor = GetFunction<NativeDelegates.QueueSerializer>(WindowProvider.BatchBuildMethod(3248));

		static NativeDelegates.StoreProvider lastKeywords = GetFunction<NativeDelegates.StoreProvider>(WindowProvider.BatchBuildMethod(3275));

		static NativeDelegates.PathFactory syncObjectMap = GetFunction<NativeDelegates.PathFactory>(WindowProvider.BatchBuildMethod(3312));

		static NativeDelegates.SymbolDictionary optionsCache = GetFunction<NativeDelegates.SymbolDictionary>(WindowProvider.BatchBuildMethod(3339));

		static NativeDelegates.DirectoryAttribute rootManager = GetFunction<NativeDelegates.DirectoryAttribute>(WindowProvider.BatchBuildMethod(3370));

		static NativeDelegates.EmulatorTree parentLock = GetFunction<NativeDelegates.EmulatorTree>(WindowProvider.BatchBuildMethod(3403));

		static NativeDelegates.AddinLayout queryCollection = GetFunction<NativeDelegates.AddinLayout>(WindowProvider.BatchBuildMethod(3426));

		static NativeDelegates.PluginHelper urlMap = GetFunction<NativeDelegates.PluginHelper>(WindowProvider.BatchBuildMethod(3451));

		static NativeDelegates.OptionsProvider generatorLength = GetFunction<NativeDelegates.OptionsProvider>(WindowProvider.BatchBuildMethod(3478));

		static NativeDelegates.ComponentToken rootValues = GetFunction<NativeDelegates.ComponentToken>(WindowProvider.BatchBuildMethod(3515));

		static NativeDelegates.QueueAttribute currentUri = GetFunction<NativeDelegates.QueueAttribute>(WindowProvider.BatchBuildMethod(3546));

		static NativeDelegates.DriveEditor activeColor = GetFunction<NativeDelegates.DriveEditor>(WindowProvider.BatchBuildMethod(3585));

		static NativeDelegates.ResourceEditor activeSession = GetFunction<NativeDelegates.ResourceEditor>(WindowProvider.BatchBuildMethod(3646));

		static NativeDelegates.TextFileSet cancelList = GetFunction<NativeDelegates.TextFileSet>(WindowProvider.BatchBuildMethod(3685));

		static NativeDelegates.ToolboxService firstId = GetFunction<NativeDelegates.ToolboxService>(WindowProvider.BatchBuildMethod(3738));

		static NativeDelegates.FormSite windowInitialized = GetFunction<NativeDelegates.FormSite>(WindowProvider.BatchBuildMethod(3771));

		static NativeDelegates.LineToken rootCancel = GetFunction<NativeDelegates.LineToken>(WindowProvider.BatchBuildMethod(3808));

		static NativeDelegates.OptionsAttribute activeVersion = GetFunction<NativeDelegates.OptionsAttribute>(WindowProvider.BatchBuildMethod(3845));

        /// <summary>
        /// This binds a named export to a delegate type. The delegate's signature and its Cdecl
        /// convention must match the native export exactly. A mismatch is not detected here and
        /// shows up only as a corrupted stack or bad values at call time.
        /// </summary>
        static TDelegate GetFunction<TDelegate>(string name) where TDelegate : Delegate
		{
			return AssistantSet.SortOutline<TDelegate>(library.Value, name);
		}
        /// <summary>
        /// Each delegate declares the managed shape of one native export. Parameter types, their
        /// order and their widths (int vs byte vs uint vs double) are part of the binary contract.
        /// Change them only together with the native side.
        /// </summary>
        static class NativeDelegates
        {
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr DiskDesigner(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void PaneLayout(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DialogProvider(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void TemplateLoader(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ConfigEditor(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate int FormSerializer(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void TreeNodeResolver(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DialogToken(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void PackageSerializer(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// The six ref doubles are passed by address, so the native side can write results back
			/// into the caller's variables. Whatever values the caller had there are overwritten or
			/// read according to the native code.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void IconCollection(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void NetworkCollection(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void LineTable(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DialogCollection(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void TextFileSerializer(IntPtr graphics, IntPtr pattern, double alpha);

			/// <summary>
			/// fillMode and isTextPath are marshalled as single bytes here. DialogCollection passes
			/// its fill mode as an int, so the two are not interchangeable.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ActivatorSerializer(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void LineTree(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void FileList(IntPtr graphics, IntPtr softMask);

			/// <summary>
			/// The four ref ints receive values written by the native side through their addresses.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DatabaseList(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ActionQueue(IntPtr graphics, IntPtr surface, int x, int y);

			/// <summary>
			/// A byte[] marked [In] is marshalled for input only, and changes made on the native
			/// side are not copied back. The array must hold at least stride * height bytes. For
			/// example, a stride of 400 and a height of 50 need 20000 bytes.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ImageAttribute(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// With the IntPtr form the caller owns the pixel memory. It must stay valid and must
			/// not move until the call returns.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void CommandManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ToolboxLayout(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void StoreStream(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ActivatorHelper(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ToolbarResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void QueueProvider(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void MemoryFactory(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void WindowList(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void BuilderContext(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SelectionTree(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void OutlineSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// palette is input-only. bits is passed through unchanged, and the palette size must
			/// agree with it as the native side expects.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void NodeDesigner(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SolutionManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DialogLayout(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ReferenceStream(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha);

			/// <summary>
			/// The colours travel as uint and extend as int. Keep these widths, because swapping
			/// them for double or long would shift every following argument.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DirectoryInfo(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void NetworkManager(IntPtr graphics, IntPtr surface, double alpha);

			/// <summary>
			/// IconDictionary.ComponentContext is passed by value. Its managed layout must match
			/// the native struct the export expects.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr ActivatorEditor(IconDictionary.ComponentContext color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void MethodStack(IntPtr brush);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void MethodResolver(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ControlAttribute(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr TemplateTree(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void FunctionLoader(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void RegistryOptions(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ReferenceDesigner(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void QueueSerializer(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void StoreProvider(IntPtr path);

			/// <summary>
			/// operators and operands are [In, Out], so the native side can fill them and the
			/// results are copied back. operatorCount and operandCount must not exceed the array
			/// lengths, or the native side reads or writes past the buffers.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void PathFactory(IntPtr path, [In, Out]byte[] operators, int operatorCount, [In, Out]double[] operands, int operandCount);

			/// <summary>
			/// There are fourteen arguments in a fixed order: the pattern bitmap, the x and y
			/// steps, a bounding box as llx/lly/urx/ury, the six matrix terms in m11, m12, m21,
			/// m22, tx, ty order, and argbFill as an int. Reordering any of them silently scrambles
			/// the pattern.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr SymbolDictionary(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DirectoryAttribute(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr EmulatorTree(IconDictionary.ComponentContext color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void AddinLayout(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void PluginHelper(IntPtr pen, double a, double r, double g, double b);

			/// <summary>
			/// dashPatternCount must not exceed dashPattern.Length. A null array with a count of 0
			/// reaches the native side as a null pointer.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void OptionsProvider(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ComponentToken(IntPtr pen, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr QueueAttribute(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr DriveEditor(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr ResourceEditor(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr TextFileSet(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ToolboxService(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void FormSite(IntPtr surface, int x1, int y1, int x2, int y2);

			/// <summary>
			/// dest is [In, Out], so the bytes written by the native side come back into the array.
			/// It must be large enough for the requested surface contents.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void LineToken(IntPtr surface, [In, Out]byte[] dest);

			/// <summary>
			/// dest is marked only [In] here. Unlike LineToken, whatever the native side writes is
			/// not guaranteed to be copied back into the managed array.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void OptionsAttribute(IntPtr surface, [In]byte[] dest);
		}
		
		/// <summary>
		/// The wrappers below forward their arguments unchanged, with no checks. Every precondition
		/// of the native call therefore lies with the caller.
		/// </summary>
		internal static IntPtr OrderView(IntPtr handlerHeader)
		{
			return uriMap(handlerHeader);
		}

		/// <summary>
		/// The parameters here are named like the static fields and shadow them. The qualifier
		/// AuroraNative. is what makes reasonHeader refer to the delegate and not to the double
		/// parameter. Dropping it would not compile.
		/// </summary>
		internal static void AddQueue(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, double firstVersion, double outputInstance)
		{
			AuroraNative.reasonHeader(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance);
		}

		/// <summary>
		/// The parameter messageToken shadows the field of the same name, so the field must be
		/// reached through AuroraNative.messageToken.
		/// </summary>
		internal static void ShowNode(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, double firstVersion, double outputInstance)
		{
			AuroraNative.messageToken(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance);
		}

		internal static void DetachIcon(IntPtr handlerHeader)
		{
			firstVersion(handlerHeader);
		}

		internal static void RemoveContext(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken)
		{
			outputInstance(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static int BuildActivator(IntPtr handlerHeader, int timerID)
		{
			return variableInstance(handlerHeader, timerID);
		}

		internal static void HideVector(IntPtr handlerHeader, int timerID)
		{
			currentLine(handlerHeader, timerID);
		}

		internal static void BuildMethod(IntPtr handlerHeader, int timerID)
		{
			rootLog(handlerHeader, timerID);
		}

		internal static void ViewProcess(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, double firstVersion, double outputInstance)
		{
			lastOutput(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance);
		}

		internal static void JoinActivator(IntPtr handlerHeader, ref double timerID, ref double uriMap, ref double reasonHeader, ref double messageToken, ref double firstVersion, ref double outputInstance)
		{
			rootUserData(handlerHeader, ref timerID, ref uriMap, ref reasonHeader, ref messageToken, ref firstVersion, ref outputInstance);
		}

		internal static void AddAddin(IntPtr handlerHeader, ref double timerID, ref double uriMap, ref double reasonHeader, ref double messageToken, ref double firstVersion, ref double outputInstance)
		{
			urlList(handlerHeader, ref timerID, ref uriMap, ref reasonHeader, ref messageToken, ref firstVersion, ref outputInstance);
		}

		internal static void SplitPartition(IntPtr handlerHeader, IntPtr timerID, IntPtr uriMap)
		{
			urlHeader(handlerHeader, timerID, uriMap);
		}

		internal static void FindMenuItem(IntPtr handlerHeader, IntPtr timerID, IntPtr uriMap, int reasonHeader, int messageToken)
		{
			uriHeader(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static void ShowOptions(IntPtr handlerHeader, IntPtr timerID, double uriMap)
		{
			rootGenerator(handlerHeader, timerID, uriMap);
		}

		internal static void DisableDrive(IntPtr handlerHeader, IntPtr timerID, IntPtr uriMap, byte reasonHeader, byte messageToken)
		{
			firstPath(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static void SearchTextFile(IntPtr handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
		{
			namesMap(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static void JoinImage(IntPtr handlerHeader, IntPtr timerID)
		{
			sessionDisposed(handlerHeader, timerID);
		}

		internal static void AttachProject(IntPtr handlerHeader, ref int timerID, ref int uriMap, ref int reasonHeader, ref int messageToken)
		{
			logCollection(handlerHeader, ref timerID, ref uriMap, ref reasonHeader, ref messageToken);
		}

		internal static void DetachPackage(IntPtr handlerHeader, IntPtr timerID, int uriMap, int reasonHeader)
		{
			userDataHeader(handlerHeader, timerID, uriMap, reasonHeader);
		}

		/// <summary>
		/// library is a managed pixel array. It must hold at least messageToken * reasonHeader
		/// bytes, that is stride times height.
		/// </summary>
		internal static void PrintAspect(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			childHandler(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		/// <summary>
		/// The IntPtr counterpart of PrintAspect goes to the same native entry. The caller keeps
		/// the memory pinned or unmanaged for the duration of the call.
		/// </summary>
		internal static void BuildTeltanex(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			childLock(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void CloseStub(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			windowHandle(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void SearchForm(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			currentKeywords(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void UnregisterFile(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			nameSet(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void InsertDomain(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			userDataCollection(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void SearchConnection(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			filterDisposed(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void AllocateQueue(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			childCategory(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void SelectEditor(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			rootKeywords(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void GenerateQueue(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			activeLine(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void ProcessEmulator(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			propStoreMap(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		internal static void CleanConfig(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, double firstVersion)
		{
			rootSession(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion);
		}

		/// <summary>
		/// firstVersion is the palette and outputInstance its bits value. Both are passed through
		/// to the paired native entry shared with DisableXmlFile.
		/// </summary>
		internal static void DisconnectWindow(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, [In]byte[] firstVersion, uint outputInstance, double variableInstance)
		{
			nameDisposed(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance, variableInstance);
		}

		internal static void DisableXmlFile(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, [In]byte[] firstVersion, uint outputInstance, double variableInstance)
		{
			session(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance, variableInstance);
		}

		internal static void RebuildConnection(IntPtr handlerHeader, [In]byte[] timerID, uint uriMap, uint reasonHeader, int messageToken, [In]byte[] firstVersion, double outputInstance)
		{
			managerPosition(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance);
		}

		internal static void GeneratePlugin(IntPtr handlerHeader, IntPtr timerID, uint uriMap, uint reasonHeader, int messageToken, [In]byte[] firstVersion, double outputInstance)
		{
			generatorPosition(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance);
		}

		internal static void ViewContext(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, uint firstVersion, uint outputInstance, int variableInstance)
		{
			dataPosition(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance, variableInstance);
		}

		internal static void GenerateAction(IntPtr handlerHeader, IntPtr timerID, double uriMap)
		{
			firstSession(handlerHeader, timerID, uriMap);
		}

		internal static IntPtr IncreaseContext(IconDictionary.ComponentContext handlerHeader)
		{
			return firstFilter(handlerHeader);
		}

		internal static void DisconnectMemory(IntPtr handlerHeader)
		{
			keywordsDisposed(handlerHeader);
		}

		internal static void DeployPlugin(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken)
		{
			childMessage(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static void ToggleConnection(IntPtr handlerHeader, IntPtr timerID)
		{
			containerMap(handlerHeader, timerID);
		}

		internal static IntPtr OpenFile(int handlerHeader, int timerID)
		{
			return lockList(handlerHeader, timerID);
		}

		internal static void ViewConnection(IntPtr handlerHeader)
		{
			propStoreLength(handlerHeader);
		}

		internal static void AddAssembly(IntPtr handlerHeader, double timerID, double uriMap)
		{
			parentKeywords(handlerHeader, timerID, uriMap);
		}

		internal static void ToggleBookmark(IntPtr handlerHeader, double timerID, double uriMap)
		{
			nodeHeader(handlerHeader, timerID, uriMap);
		}

		internal static void UncheckProcess(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, double firstVersion, double outputInstance)
		{
			childColor(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance);
		}

		internal static void PublishDisk(IntPtr handlerHeader)
		{
			lastKeywords(handlerHeader);
		}

		/// <summary>
		/// The arrays are updated in place by the native call. uriMap and messageToken are the
		/// usable lengths and must be no greater than the arrays' sizes.
		/// </summary>
		internal static void CopyDisk(IntPtr handlerHeader, [In, Out]byte[] timerID, int uriMap, [In, Out]double[] reasonHeader, int messageToken)
		{
			syncObjectMap(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		/// <summary>
		/// All fourteen arguments are forwarded positionally. The order here must match
		/// optionsCache exactly, because every value except the pointer and the trailing int is a
		/// double, and the compiler cannot catch a swap.
		/// </summary>
		internal static IntPtr SelectDrive(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, double firstVersion, double outputInstance, double variableInstance, double currentLine, double rootLog, double lastOutput, double rootUserData, double urlList, int urlHeader)
		{
			return optionsCache(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance, variableInstance, currentLine, rootLog, lastOutput, rootUserData, urlList, urlHeader);
		}

		internal static void AllocateBuilder(IntPtr handlerHeader)
		{
			rootManager(handlerHeader);
		}

		internal static IntPtr EditPane(IconDictionary.ComponentContext handlerHeader, double timerID)
		{
			return parentLock(handlerHeader, timerID);
		}

		internal static void DisposeCondition(IntPtr handlerHeader)
		{
			queryCollection(handlerHeader);
		}

		internal static void SaveBookmark(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken)
		{
			urlMap(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		/// <summary>
		/// variableInstance is the dash array and currentLine its count. The count must not exceed
		/// the array length.
		/// </summary>
		internal static void DeleteTextFile(IntPtr handlerHeader, double timerID, double uriMap, double reasonHeader, double messageToken, double firstVersion, double outputInstance, double[] variableInstance, int currentLine, int rootLog, int lastOutput, double rootUserData)
		{
			generatorLength(handlerHeader, timerID, uriMap, reasonHeader, messageToken, firstVersion, outputInstance, variableInstance, currentLine, rootLog, lastOutput, rootUserData);
		}

		internal static void EditIcon(IntPtr handlerHeader, IntPtr timerID)
		{
			rootValues(handlerHeader, timerID);
		}

		internal static IntPtr ToggleForm(int handlerHeader, int timerID, int uriMap, int reasonHeader)
		{
			return currentUri(handlerHeader, timerID, uriMap, reasonHeader);
		}

		internal static IntPtr LoadTreeNode(IntPtr handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
		{
			return activeColor(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static IntPtr HideSolution(int handlerHeader, int timerID, int uriMap, int reasonHeader)
		{
			return activeSession(handlerHeader, timerID, uriMap, reasonHeader);
		}

		internal static IntPtr UncheckNode(IntPtr handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
		{
			return cancelList(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		internal static void CheckPane(IntPtr handlerHeader)
		{
			firstId(handlerHeader);
		}

		internal static void CloneDisk(IntPtr handlerHeader, int timerID, int uriMap, int reasonHeader, int messageToken)
		{
			windowInitialized(handlerHeader, timerID, uriMap, reasonHeader, messageToken);
		}

		/// <summary>
		/// The array is filled by the native side and copied back. It must be sized for the whole
		/// surface region read.
		/// </summary>
		internal static void OpenAssembly(IntPtr handlerHeader, [In, Out]byte[] timerID)
		{
			rootCancel(handlerHeader, timerID);
		}

		/// <summary>
		/// The buffer is passed as input only. Native writes are not guaranteed to appear in it
		/// afterwards.
		/// </summary>
		internal static void EditDirectory(IntPtr handlerHeader, [In]byte[] timerID)
		{
			activeVersion(handlerHeader, timerID);
		}
	}
}
