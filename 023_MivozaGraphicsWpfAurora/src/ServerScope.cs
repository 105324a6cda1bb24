/*
 * Binds entry points of a native drawing library to managed delegates, and gives each delegate an
 * internal static method that passes its arguments through unchanged. The static fields are
 * initialized in declaration order. libraryHandle comes first, and every delegate field after it
 * calls GetFunction, which reads libraryHandle.Value and then resolves one entry point from a
 * string that TextFileContext.CloneMenu returns. Native objects move between calls as IntPtr
 * values: the delegates that return IntPtr produce values that callers later pass as the graphics,
 * brush, path, pattern, pen or surface arguments of the others. The only state is the library
 * handle and the bound delegates, and no wrapper checks its input before calling native code.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ServerScope
    {
        private const string NativeLibraryName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Every delegate type below is marked Cdecl, so the runtime invokes the bound native
        /// pointer with that calling convention. Each delegate's parameter types, widths and order
        /// must match its native export exactly, because the compiler cannot compare a delegate
        /// with the native function it is bound to.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreateGraphicsFunc(IntPtr surface);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsMatrixFunc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsMatrixFunc2(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsAction(IntPtr graphics);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsColorFunc(IntPtr graphics, double r, double g, double b, double a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int GraphicsIdQueryFunc(IntPtr graphics, int id);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsIdFunc(IntPtr graphics, int id);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetBlendModeFunc(IntPtr graphics, int blendMode);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsMatrixFunc3(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GetMatrixFunc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GetMatrixFunc2(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void StrokePathFunc(IntPtr graphics, IntPtr pen, IntPtr path);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void FillPathFunc(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PaintPatternFunc(IntPtr graphics, IntPtr pattern, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsPathFunc(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GraphicsRectFunc(IntPtr graphics, int x1, int y1, int x2, int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetSoftMaskFunc(IntPtr graphics, IntPtr softMask);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GetRectFunc(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void DrawSurfaceFunc(IntPtr graphics, IntPtr surface, int x, int y);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImageArrayFunc1(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImagePointerFunc1(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImageArrayFunc2(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImagePointerFunc2(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImageArrayFunc3(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImagePointerFunc3(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImageArrayFunc4(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImagePointerFunc4(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImageArrayFunc5(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImagePointerFunc5(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImageArrayFunc6(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ImagePointerFunc6(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void IndexedImageArrayFunc(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, [In] Byte[] palette, uint bits, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void IndexedImagePointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] Byte[] palette, uint bits, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PaletteImageArrayFunc(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, int stride, [In] Byte[] palette, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PaletteImagePointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] Byte[] palette, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void GradientFunc(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void DrawSurfaceAlphaFunc(IntPtr graphics, IntPtr surface, double alpha);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreateBrushFunc(OutlineSite.CommandResolver color);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BrushAction(IntPtr brush);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetBrushColorFunc(IntPtr brush, double a, double r, double g, double b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetBrushPatternFunc(IntPtr brush, IntPtr pattern);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreatePathFunc(int operatorCount, int operandCount);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PathAction(IntPtr path);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PathPointFunc(IntPtr path, double x, double y);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PathPointFunc2(IntPtr path, double x, double y);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PathCurveFunc(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PathAction2(IntPtr path);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PathDataFunc(IntPtr path, [In][Out] Byte[] operators, int operatorCount, [In][Out] Double[] operands, int operandCount);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreatePatternFunc(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PatternAction(IntPtr pattern);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreatePenFunc(OutlineSite.CommandResolver color, double width);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void PenAction(IntPtr pen);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetPenColorFunc(IntPtr pen, double a, double r, double g, double b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetPenStyleFunc(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, Double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SetPenPatternFunc(IntPtr pen, IntPtr pattern);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreateSurfaceFunc(int x1, int y1, int x2, int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr SurfaceRectQueryFunc(IntPtr surface, int x1, int y1, int x2, int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr CreateSurfaceFunc2(int x1, int y1, int x2, int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate IntPtr SurfaceRectQueryFunc2(IntPtr surface, int x1, int y1, int x2, int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SurfaceAction(IntPtr surface);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SurfaceRectFunc(IntPtr surface, int x1, int y1, int x2, int y2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ReadSurfaceFunc(IntPtr surface, [In][Out] Byte[] dest);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WriteSurfaceFunc(IntPtr surface, [In] Byte[] dest);

        /// <summary>
        /// This field must stay above every delegate field, because static initializers run in the
        /// order they are written and each one below reads libraryHandle.Value. Lazy runs its
        /// factory once and caches the result. With the default thread-safety mode it also caches
        /// an exception thrown by the factory and rethrows it on every later access.
        /// </summary>
        private static readonly Lazy<IntPtr> libraryHandle = new Lazy<IntPtr>(() => AssistantSet.CloneMenu<ServerScope>(TextFileContext.CloneMenu(3882)));
        /// <summary>
        /// Each delegate field from here on is resolved once, during type initialization. If any
        /// lookup throws, the runtime reports a TypeInitializationException, and every later use of
        /// ServerScope fails in the same way.
        /// </summary>
        private static readonly CreateGraphicsFunc createGraphics = GetFunction<CreateGraphicsFunc>(TextFileContext.CloneMenu(1589));
        private static readonly GraphicsMatrixFunc graphicsMatrix = GetFunction<GraphicsMatrixFunc>(TextFileContext.CloneMenu(1622));
        private static readonly GraphicsMatrixFunc2 graphicsMatrix2 = GetFunction<GraphicsMatrixFunc2>(TextFileContext.CloneMenu(1679));
        private static readonly GraphicsAction graphicsAction = GetFunction<GraphicsAction>(TextFileContext.CloneMenu(1738));
        private static readonly GraphicsColorFunc graphicsColor = GetFunction<GraphicsColorFunc>(TextFileContext.CloneMenu(1773));
        private static readonly GraphicsIdQueryFunc graphicsIdQuery = GetFunction<GraphicsIdQueryFunc>(TextFileContext.CloneMenu(1804));
        private static readonly GraphicsIdFunc graphicsId = GetFunction<GraphicsIdFunc>(TextFileContext.CloneMenu(1859));
        private static readonly SetBlendModeFunc setBlendMode = GetFunction<SetBlendModeFunc>(TextFileContext.CloneMenu(1920));
        private static readonly GraphicsMatrixFunc3 graphicsMatrix3 = GetFunction<GraphicsMatrixFunc3>(TextFileContext.CloneMenu(1965));
        private static readonly GetMatrixFunc getMatrix = GetFunction<GetMatrixFunc>(TextFileContext.CloneMenu(2004));
        private static readonly GetMatrixFunc2 getMatrix2 = GetFunction<GetMatrixFunc2>(TextFileContext.CloneMenu(2061));
        private static readonly StrokePathFunc strokePath = GetFunction<StrokePathFunc>(TextFileContext.CloneMenu(2100));
        private static readonly FillPathFunc fillPath = GetFunction<FillPathFunc>(TextFileContext.CloneMenu(2141));
        private static readonly PaintPatternFunc paintPattern = GetFunction<PaintPatternFunc>(TextFileContext.CloneMenu(2178));
        private static readonly GraphicsPathFunc graphicsPath = GetFunction<GraphicsPathFunc>(TextFileContext.CloneMenu(2237));
        private static readonly GraphicsRectFunc graphicsRect = GetFunction<GraphicsRectFunc>(TextFileContext.CloneMenu(2280));
        private static readonly SetSoftMaskFunc setSoftMask = GetFunction<SetSoftMaskFunc>(TextFileContext.CloneMenu(2333));
        private static readonly GetRectFunc getRect = GetFunction<GetRectFunc>(TextFileContext.CloneMenu(2376));
        private static readonly DrawSurfaceFunc drawSurface = GetFunction<DrawSurfaceFunc>(TextFileContext.CloneMenu(2423));
        /// <summary>
        /// imageArray1 and imagePointer1 are built from the same CloneMenu argument. They differ
        /// only in whether the image reaches native code as a marshaled byte array or as a raw
        /// pointer.
        /// </summary>
        private static readonly ImageArrayFunc1 imageArray1 = GetFunction<ImageArrayFunc1>(TextFileContext.CloneMenu(2466));
        private static readonly ImagePointerFunc1 imagePointer1 = GetFunction<ImagePointerFunc1>(TextFileContext.CloneMenu(2466));
        private static readonly ImageArrayFunc2 imageArray2 = GetFunction<ImageArrayFunc2>(TextFileContext.CloneMenu(2511));
        private static readonly ImagePointerFunc2 imagePointer2 = GetFunction<ImagePointerFunc2>(TextFileContext.CloneMenu(2511));
        private static readonly ImageArrayFunc3 imageArray3 = GetFunction<ImageArrayFunc3>(TextFileContext.CloneMenu(2556));
        private static readonly ImagePointerFunc3 imagePointer3 = GetFunction<ImagePointerFunc3>(TextFileContext.CloneMenu(2556));
        private static readonly ImageArrayFunc4 imageArray4 = GetFunction<ImageArrayFunc4>(TextFileContext.CloneMenu(2603));
        private static readonly ImagePointerFunc4 imagePointer4 = GetFunction<ImagePointerFunc4>(TextFileContext.CloneMenu(2603));
        private static readonly ImageArrayFunc5 imageArray5 = GetFunction<ImageArrayFunc5>(TextFileContext.CloneMenu(2666));
        private static readonly ImagePointerFunc5 imagePointer5 = GetFunction<ImagePointerFunc5>(TextFileContext.CloneMenu(2666));
        private static readonly ImageArrayFunc6 imageArray6 = GetFunction<ImageArrayFunc6>(TextFileContext.CloneMenu(2725));
        private static readonly ImagePointerFunc6 imagePointer6 = GetFunction<ImagePointerFunc6>(TextFileContext.CloneMenu(2725));
        /// <summary>
        /// The indexed array/pointer pair also shares one CloneMenu argument, as do the palette
        /// pair and each numbered image pair.
        /// </summary>
        private static readonly IndexedImageArrayFunc indexedImageArray = GetFunction<IndexedImageArrayFunc>(TextFileContext.CloneMenu(2772));
        private static readonly IndexedImagePointerFunc indexedImagePointer = GetFunction<IndexedImagePointerFunc>(TextFileContext.CloneMenu(2772));
        private static readonly PaletteImageArrayFunc paletteImageArray = GetFunction<PaletteImageArrayFunc>(TextFileContext.CloneMenu(2849));
        private static readonly PaletteImagePointerFunc paletteImagePointer = GetFunction<PaletteImagePointerFunc>(TextFileContext.CloneMenu(2849));
        private static readonly GradientFunc gradient = GetFunction<GradientFunc>(TextFileContext.CloneMenu(2922));
        private static readonly DrawSurfaceAlphaFunc drawSurfaceAlpha = GetFunction<DrawSurfaceAlphaFunc>(TextFileContext.CloneMenu(2979));
        private static readonly CreateBrushFunc createBrush = GetFunction<CreateBrushFunc>(TextFileContext.CloneMenu(3024));
        private static readonly BrushAction brushAction = GetFunction<BrushAction>(TextFileContext.CloneMenu(3051));
        private static readonly SetBrushColorFunc setBrushColor = GetFunction<SetBrushColorFunc>(TextFileContext.CloneMenu(3080));
        private static readonly SetBrushPatternFunc setBrushPattern = GetFunction<SetBrushPatternFunc>(TextFileContext.CloneMenu(3111));
        private static readonly CreatePathFunc createPath = GetFunction<CreatePathFunc>(TextFileContext.CloneMenu(3146));
        private static readonly PathAction pathAction = GetFunction<PathAction>(TextFileContext.CloneMenu(3171));
        private static readonly PathPointFunc pathPoint = GetFunction<PathPointFunc>(TextFileContext.CloneMenu(3198));
        private static readonly PathPointFunc2 pathPoint2 = GetFunction<PathPointFunc2>(TextFileContext.CloneMenu(3223));
        private static readonly PathCurveFunc pathCurve = GetFunction<PathCurveFunc>(TextFileContext.CloneMenu(3248));
        private static readonly PathAction2 pathAction2 = GetFunction<PathAction2>(TextFileContext.CloneMenu(3275));
        private static readonly PathDataFunc pathData = GetFunction<PathDataFunc>(TextFileContext.CloneMenu(3312));
        private static readonly CreatePatternFunc createPattern = GetFunction<CreatePatternFunc>(TextFileContext.CloneMenu(3339));
        private static readonly PatternAction patternAction = GetFunction<PatternAction>(TextFileContext.CloneMenu(3370));
        private static readonly CreatePenFunc createPen = GetFunction<CreatePenFunc>(TextFileContext.CloneMenu(3403));
        private static readonly PenAction penAction = GetFunction<PenAction>(TextFileContext.CloneMenu(3426));
        private static readonly SetPenColorFunc setPenColor = GetFunction<SetPenColorFunc>(TextFileContext.CloneMenu(3451));
        private static readonly SetPenStyleFunc setPenStyle = GetFunction<SetPenStyleFunc>(TextFileContext.CloneMenu(3478));
        private static readonly SetPenPatternFunc setPenPattern = GetFunction<SetPenPatternFunc>(TextFileContext.CloneMenu(3515));
        /// <summary>
        /// createSurface and createSurface2 have the same signature but are bound from different
        /// arguments, as are surfaceRectQuery and surfaceRectQuery2.
        /// </summary>
        private static readonly CreateSurfaceFunc createSurface = GetFunction<CreateSurfaceFunc>(TextFileContext.CloneMenu(3546));
        private static readonly SurfaceRectQueryFunc surfaceRectQuery = GetFunction<SurfaceRectQueryFunc>(TextFileContext.CloneMenu(3585));
        private static readonly CreateSurfaceFunc2 createSurface2 = GetFunction<CreateSurfaceFunc2>(TextFileContext.CloneMenu(3646));
        private static readonly SurfaceRectQueryFunc2 surfaceRectQuery2 = GetFunction<SurfaceRectQueryFunc2>(TextFileContext.CloneMenu(3685));
        private static readonly SurfaceAction surfaceAction = GetFunction<SurfaceAction>(TextFileContext.CloneMenu(3738));
        private static readonly SurfaceRectFunc surfaceRect = GetFunction<SurfaceRectFunc>(TextFileContext.CloneMenu(3771));
        private static readonly ReadSurfaceFunc readSurface = GetFunction<ReadSurfaceFunc>(TextFileContext.CloneMenu(3808));
        private static readonly WriteSurfaceFunc writeSurface = GetFunction<WriteSurfaceFunc>(TextFileContext.CloneMenu(3845));

        /// <summary>
        /// The first call forces libraryHandle's factory to run; later calls reuse the cached
        /// handle. The lookup itself and what happens when a name is not found are left to
        /// AssistantSet.SortOutline.
        /// </summary>
        private static TDelegate GetFunction<TDelegate>(String functionName) where TDelegate : Delegate
        {
            return AssistantSet.SortOutline<TDelegate>(libraryHandle.Value, functionName);
        }
        /// <summary>
        /// Returns the handle that createGraphics produces for the given surface handle. By
        /// parameter name, this is the value the other graphics wrappers take as their first
        /// argument.
        /// </summary>
        internal static IntPtr TestDockingPane(IntPtr surface)
        {
            return createGraphics(surface);
        }
        /// <summary>
        /// This wrapper and the other matrix wrappers pass all six doubles through in m11, m12,
        /// m21, m22, tx, ty order, so callers must supply them in that order.
        /// </summary>
        internal static void AddEmulator(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty)
        {
            graphicsMatrix(graphics, m11, m12, m21, m22, tx, ty);
        }
        internal static void FreeForm(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty)
        {
            graphicsMatrix2(graphics, m11, m12, m21, m22, tx, ty);
        }
        internal static void NavigateForm(IntPtr graphics)
        {
            graphicsAction(graphics);
        }
        /// <summary>
        /// Callers pass r, g, b, a here; EnableDatabase and DisconnectMethod put alpha first.
        /// </summary>
        internal static void TestConnection(IntPtr graphics, Double r, Double g, Double b, Double a)
        {
            graphicsColor(graphics, r, g, b, a);
        }
        /// <summary>
        /// Returns whatever int the native function gives for the id; no value is interpreted or
        /// checked here.
        /// </summary>
        internal static Int32 ListSymbol(IntPtr graphics, Int32 id)
        {
            return graphicsIdQuery(graphics, id);
        }
        internal static void UnregisterImage(IntPtr graphics, Int32 id)
        {
            graphicsId(graphics, id);
        }
        internal static void FreeNode(IntPtr graphics, Int32 blendMode)
        {
            setBlendMode(graphics, blendMode);
        }
        internal static void RemoveEmulator(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty)
        {
            graphicsMatrix3(graphics, m11, m12, m21, m22, tx, ty);
        }
        /// <summary>
        /// Because the arguments are ref, the caller's six variables hold the native results after
        /// the call. The same holds for ShowAssistant and EnableClient.
        /// </summary>
        internal static void ChangeToolbar(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty)
        {
            getMatrix(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }
        internal static void ShowAssistant(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty)
        {
            getMatrix2(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }
        internal static void FindSolution(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            strokePath(graphics, pen, path);
        }
        /// <summary>
        /// fillMode and fullCover go through as ints; CopyPartition passes its fill mode as a byte
        /// instead.
        /// </summary>
        internal static void DeleteMethod(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            fillPath(graphics, brush, path, fillMode, fullCover);
        }
        internal static void UncheckFile(IntPtr graphics, IntPtr pattern, Double alpha)
        {
            paintPattern(graphics, pattern, alpha);
        }
        /// <summary>
        /// Note the argument order: path comes before pen, whereas FindSolution passes pen before
        /// path.
        /// </summary>
        internal static void CopyPartition(IntPtr graphics, IntPtr path, IntPtr pen, Byte fillMode, Byte isTextPath)
        {
            graphicsPath(graphics, path, pen, fillMode, isTextPath);
        }
        internal static void ReplaceEmulator(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            graphicsRect(graphics, x1, y1, x2, y2);
        }
        internal static void CleanXmlFile(IntPtr graphics, IntPtr softMask)
        {
            setSoftMask(graphics, softMask);
        }
        internal static void EnableClient(IntPtr graphics, ref Int32 x1, ref Int32 y1, ref Int32 x2, ref Int32 y2)
        {
            getRect(graphics, ref x1, ref y1, ref x2, ref y2);
        }
        internal static void PublishStub(IntPtr graphics, IntPtr surface, Int32 x, Int32 y)
        {
            drawSurface(graphics, surface, x, y);
        }
        /// <summary>
        /// The array overload: imageData must cover stride times height bytes, and it is marshaled
        /// in only. The other numbered byte-array wrappers have the same requirement.
        /// </summary>
        internal static void DeleteOutline(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imageArray1(graphics, imageData, width, height, stride, alpha);
        }
        /// <summary>
        /// The pointer overload: no length goes with imageData, so the memory it points to must
        /// remain valid and large enough until the call returns. The same applies to the other
        /// IntPtr image wrappers.
        /// </summary>
        internal static void ListPackage(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imagePointer1(graphics, imageData, width, height, stride, alpha);
        }
        internal static void ToggleConnection(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imageArray2(graphics, imageData, width, height, stride, alpha);
        }
        internal static void QuoteContext(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imagePointer2(graphics, imageData, width, height, stride, alpha);
        }
        internal static void AllocateTemplate(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imageArray3(graphics, imageData, width, height, stride, alpha);
        }
        internal static void ClearTextFile(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imagePointer3(graphics, imageData, width, height, stride, alpha);
        }
        internal static void ProcessPath(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imageArray4(graphics, imageData, width, height, stride, alpha);
        }
        internal static void CloseRegistry(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imagePointer4(graphics, imageData, width, height, stride, alpha);
        }
        internal static void RegisterStream(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imageArray5(graphics, imageData, width, height, stride, alpha);
        }
        internal static void BuildDirectory(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imagePointer5(graphics, imageData, width, height, stride, alpha);
        }
        internal static void EnableReference(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imageArray6(graphics, imageData, width, height, stride, alpha);
        }
        internal static void NavigateStub(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            imagePointer6(graphics, imageData, width, height, stride, alpha);
        }
        /// <summary>
        /// The palette array is passed without a length, together with bits. Both arrays must be
        /// large enough for what the native side reads.
        /// </summary>
        internal static void DisposeConfig(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha)
        {
            indexedImageArray(graphics, imageData, width, height, stride, palette, bits, alpha);
        }
        internal static void HideDevice(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha)
        {
            indexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
        }
        internal static void OrderComponent(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha)
        {
            paletteImageArray(graphics, imageData, width, height, stride, palette, alpha);
        }
        internal static void AddDomain(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha)
        {
            paletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
        }
        /// <summary>
        /// The two colours are passed as packed uint values, unchanged.
        /// </summary>
        internal static void ClearCommand(IntPtr graphics, Double x1, Double y1, Double x2, Double y2, UInt32 startColor, UInt32 endColor, Int32 extend)
        {
            gradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }
        internal static void ListView(IntPtr graphics, IntPtr surface, Double alpha)
        {
            drawSurfaceAlpha(graphics, surface, alpha);
        }
        /// <summary>
        /// The returned IntPtr is a brush handle; by parameter name, PublishQueue, EnableDatabase,
        /// ExtractMenu and DeleteMethod take it back.
        /// </summary>
        internal static IntPtr CheckConnection(OutlineSite.CommandResolver color)
        {
            return createBrush(color);
        }
        internal static void PublishQueue(IntPtr brush)
        {
            brushAction(brush);
        }
        internal static void EnableDatabase(IntPtr brush, Double a, Double r, Double g, Double b)
        {
            setBrushColor(brush, a, r, g, b);
        }
        internal static void ExtractMenu(IntPtr brush, IntPtr pattern)
        {
            setBrushPattern(brush, pattern);
        }
        /// <summary>
        /// The counts passed here share their names with the counts that UnregisterToolbar later
        /// sends along with its arrays.
        /// </summary>
        internal static IntPtr ReduceStub(Int32 operatorCount, Int32 operandCount)
        {
            return createPath(operatorCount, operandCount);
        }
        internal static void ConnectGroup(IntPtr path)
        {
            pathAction(path);
        }
        internal static void EnableDirectory(IntPtr path, Double x, Double y)
        {
            pathPoint(path, x, y);
        }
        internal static void DisposePackage(IntPtr path, Double x, Double y)
        {
            pathPoint2(path, x, y);
        }
        internal static void FreeActivator(IntPtr path, Double x1, Double y1, Double x2, Double y2, Double x3, Double y3)
        {
            pathCurve(path, x1, y1, x2, y2, x3, y3);
        }
        internal static void DeleteAddin(IntPtr path)
        {
            pathAction2(path);
        }
        /// <summary>
        /// Because both arrays are in/out, the native side can fill them and the caller sees the
        /// results afterwards. The counts must not exceed the array lengths.
        /// </summary>
        internal static void UnregisterToolbar(IntPtr path, [In][Out] Byte[] operators, Int32 operatorCount, [In][Out] Double[] operands, Int32 operandCount)
        {
            pathData(path, operators, operatorCount, operands, operandCount);
        }
        /// <summary>
        /// The returned pattern handle is what ExtractMenu, GeneratePane and UncheckFile take, by
        /// parameter name.
        /// </summary>
        internal static IntPtr UpdateSymbol(IntPtr patternBitmap, Double xStep, Double yStep, Double bboxLlx, Double bboxLly, Double bboxUrx, Double bboxUry, Double matrixM11, Double matrixM12, Double matrixM21, Double matrixM22, Double matrixTx, Double matrixTy, Int32 argbFill)
        {
            return createPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }
        internal static void ReplaceBookmark(IntPtr pattern)
        {
            patternAction(pattern);
        }
        /// <summary>
        /// The returned IntPtr is a pen handle, which FindSolution, CopyPartition, UncheckNetwork,
        /// DisconnectMethod, FormatStream and GeneratePane take by parameter name.
        /// </summary>
        internal static IntPtr UncheckConfig(OutlineSite.CommandResolver color, Double width)
        {
            return createPen(color, width);
        }
        internal static void UncheckNetwork(IntPtr pen)
        {
            penAction(pen);
        }
        internal static void DisconnectMethod(IntPtr pen, Double a, Double r, Double g, Double b)
        {
            setPenColor(pen, a, r, g, b);
        }
        /// <summary>
        /// dashPattern goes to native code as a pointer without a length, so dashPatternCount must
        /// not be larger than dashPattern.Length. The colour, dash, cap, join and miter values are
        /// all passed through unchanged.
        /// </summary>
        internal static void FormatStream(IntPtr pen, Double a, Double r, Double g, Double b, Double width, Double dashOffset, Double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, Double miterLimit)
        {
            setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }
        internal static void GeneratePane(IntPtr pen, IntPtr pattern)
        {
            setPenPattern(pen, pattern);
        }
        /// <summary>
        /// Returns a surface handle built from the four ints, which TestDockingPane, PublishStub,
        /// ListView and the surface wrappers below take back.
        /// </summary>
        internal static IntPtr ShowClient(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return createSurface(x1, y1, x2, y2);
        }
        internal static IntPtr PublishIcon(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return surfaceRectQuery(surface, x1, y1, x2, y2);
        }
        internal static IntPtr ClearIcon(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return createSurface2(x1, y1, x2, y2);
        }
        internal static IntPtr EditConfig(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return surfaceRectQuery2(surface, x1, y1, x2, y2);
        }
        internal static void ReplaceOptions(IntPtr surface)
        {
            surfaceAction(surface);
        }
        internal static void InsertDockingPane(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            surfaceRect(surface, x1, y1, x2, y2);
        }
        /// <summary>
        /// dest is marshaled both ways, so the array holds the native surface data after the call.
        /// The caller has to size it for the surface.
        /// </summary>
        internal static void BuildSolution(IntPtr surface, [In][Out] Byte[] dest)
        {
            readSurface(surface, dest);
        }
        /// <summary>
        /// dest is only marshaled toward native code; changes the native side makes to the
        /// marshaled data are not copied back.
        /// </summary>
        internal static void SplitMenu(IntPtr surface, [In] Byte[] dest)
        {
            writeSurface(surface, dest);
        }
    }
}
