/*
 * Binds managed code to a native 2D drawing library. A lazily resolved library handle feeds
 * GetFunction, which turns each looked-up export into a typed Cdecl delegate kept in a static
 * field, and a thin internal static method forwards its arguments unchanged to that delegate.
 * Every delegate field is filled by a static initializer, so all exports are looked up together
 * the first time the class is touched rather than one at a time on demand. Callers work only with
 * raw IntPtr handles for graphics contexts, surfaces, brushes, pens, paths and patterns, and the
 * class keeps no record of them. Image drawing comes in pairs, one taking a managed byte array and
 * one a raw pointer, bound through the same lookup argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Everything here is static and there is no instance state. The shared state is the lazily
    /// loaded library handle and the delegate fields, and nothing in this class reassigns the
    /// delegate fields after the type initializer sets them.
    /// </summary>
    internal class LineService
    {
        private const string AuroraNativeGraphicsFile = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Lazy with its default thread-safety mode runs the factory at most once, even under
        /// concurrent access, and caches the handle for every later GetFunction call. Static field
        /// initializers run in textual order, so this field must stay above the delegate fields: if
        /// it were moved below them, it would still be null when the first delegate initializer
        /// calls GetFunction.
        /// </summary>
        private static readonly Lazy<IntPtr> AuroraNativeGraphics = new Lazy<IntPtr>(() => AddinList.JoinLine<LineService>(SolutionToken.JoinLine(3882)));

        /// <summary>
        /// Resolves one export from the loaded library into a delegate of type T through
        /// AddinList.CloneStore. Reading Value here is what triggers the library load on the first
        /// call. T's parameter list and its calling-convention attribute decide how arguments are
        /// marshaled, so each delegate type must match its native export exactly; a mismatch is not
        /// caught at compile time.
        /// </summary>
        private static T GetFunction<T>(string name) where T : Delegate
        {
            return AddinList.CloneStore<T>(AuroraNativeGraphics.Value, name);
        }

        /// <summary>
        /// The attribute makes the marshaller call through the cdecl convention; an export built
        /// with a different convention would leave the stack unbalanced after the call. The same
        /// pattern of attribute, delegate type and static field repeats for every native entry
        /// point below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreateGraphicsDelegate(IntPtr surface);

        /// <summary>
        /// Each field's lookup argument to SolutionToken.JoinLine is the only thing that differs
        /// between lookups, so it must stay paired with the right delegate type. If any initializer
        /// throws, the whole type initializer fails, and every later use of LineService throws
        /// TypeInitializationException instead of retrying.
        /// </summary>
        private static AuroraCreateGraphicsDelegate auroraCreateGraphics =
            GetFunction<AuroraCreateGraphicsDelegate>(SolutionToken.JoinLine(1589));

        /// <summary>
        /// SetTransform, ApplyTransform and SetBitmapTransform share one shape: six doubles in the
        /// fixed order m11, m12, m21, m22, tx, ty. Because all six have the same type, swapping two
        /// compiles cleanly but passes a different matrix.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetTransformDelegate(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        private static AuroraSetTransformDelegate auroraSetTransform =
            GetFunction<AuroraSetTransformDelegate>(SolutionToken.JoinLine(1622));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraApplyTransformDelegate(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        private static AuroraApplyTransformDelegate auroraApplyTransform =
            GetFunction<AuroraApplyTransformDelegate>(SolutionToken.JoinLine(1679));

        /// <summary>
        /// Takes only the graphics handle, so it carries no matrix values of its own, unlike the
        /// two transform setters above.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraResetTransformDelegate(IntPtr graphics);

        private static AuroraResetTransformDelegate auroraResetTransform =
            GetFunction<AuroraResetTransformDelegate>(SolutionToken.JoinLine(1738));

        /// <summary>
        /// Clear takes its color components as r, g, b, a, whereas SetBrushColor and SetPenColor
        /// take a, r, g, b. All are doubles, so mixing up the two orders compiles and silently
        /// produces a different color.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraClearDelegate(IntPtr graphics, double r, double g, double b, double a);

        private static AuroraClearDelegate auroraClear =
            GetFunction<AuroraClearDelegate>(SolutionToken.JoinLine(1773));

        /// <summary>
        /// This is the only setter among the graphics-state calls that returns a value; the native
        /// int comes straight back through SetAntiAliasMode unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int AuroraSetAntiAliasModeDelegate(IntPtr graphics, int id);

        private static AuroraSetAntiAliasModeDelegate auroraSetAntiAliasMode =
            GetFunction<AuroraSetAntiAliasModeDelegate>(SolutionToken.JoinLine(1804));

        /// <summary>
        /// The id values for interpolation quality and compositing mode are plain ints. Nothing
        /// here validates or maps them, so their meaning is whatever the native side assigns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetInterpolationQualityDelegate(IntPtr graphics, int id);

        private static AuroraSetInterpolationQualityDelegate auroraSetInterpolationQuality =
            GetFunction<AuroraSetInterpolationQualityDelegate>(SolutionToken.JoinLine(1859));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetCompositingModeDelegate(IntPtr graphics, int blendMode);

        private static AuroraSetCompositingModeDelegate auroraSetCompositingMode =
            GetFunction<AuroraSetCompositingModeDelegate>(SolutionToken.JoinLine(1920));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetBitmapTransformDelegate(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        private static AuroraSetBitmapTransformDelegate auroraSetBitmapTransform =
            GetFunction<AuroraSetBitmapTransformDelegate>(SolutionToken.JoinLine(1965));

        /// <summary>
        /// The ref parameters are marshaled as pointers to the caller's doubles, so native code can
        /// write the current matrix into them. Because ref is two-way, whatever the caller's
        /// variables held beforehand is also visible to native code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraGetTransformDelegate(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        private static AuroraGetTransformDelegate auroraGetTransform =
            GetFunction<AuroraGetTransformDelegate>(SolutionToken.JoinLine(2004));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraGetBitmapTransformDelegate(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        private static AuroraGetBitmapTransformDelegate auroraGetBitmapTransform =
            GetFunction<AuroraGetBitmapTransformDelegate>(SolutionToken.JoinLine(2061));

        /// <summary>
        /// DrawPath takes pen before path, while FillStrokePath below takes path before pen. Both
        /// are IntPtr, so a swapped pair compiles without complaint.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawPathDelegate(IntPtr graphics, IntPtr pen, IntPtr path);

        private static AuroraDrawPathDelegate auroraDrawPath =
            GetFunction<AuroraDrawPathDelegate>(SolutionToken.JoinLine(2100));

        /// <summary>
        /// fillMode and fullCover cross as 32-bit ints here, while the similar flags of
        /// FillStrokePath are declared as bytes. Each delegate must keep its own widths, because
        /// the marshaller sizes arguments from this declaration.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraFillPathDelegate(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

        private static AuroraFillPathDelegate auroraFillPath =
            GetFunction<AuroraFillPathDelegate>(SolutionToken.JoinLine(2141));

        /// <summary>
        /// The pattern is passed as an IntPtr with a double alpha; the pattern handle comes from
        /// CreatePattern further down.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawPatternDelegate(IntPtr graphics, IntPtr pattern, double alpha);

        private static AuroraDrawPatternDelegate auroraDrawPattern =
            GetFunction<AuroraDrawPatternDelegate>(SolutionToken.JoinLine(2178));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraFillStrokePathDelegate(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

        private static AuroraFillStrokePathDelegate auroraFillStrokePath =
            GetFunction<AuroraFillStrokePathDelegate>(SolutionToken.JoinLine(2237));

        /// <summary>
        /// The clip rectangle is given as two integer corners, x1, y1 and x2, y2, in that argument
        /// order. GetClipRectangle returns the same four values through refs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetClipRectangleDelegate(IntPtr graphics, int x1, int y1, int x2, int y2);

        private static AuroraSetClipRectangleDelegate auroraSetClipRectangle =
            GetFunction<AuroraSetClipRectangleDelegate>(SolutionToken.JoinLine(2280));

        /// <summary>
        /// The soft mask is passed as an opaque IntPtr; the class has CreateMaskSurface and
        /// CreateMaskSubSurface, which return handles of this kind.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetSoftMaskDelegate(IntPtr graphics, IntPtr softMask);

        private static AuroraSetSoftMaskDelegate auroraSetSoftMask =
            GetFunction<AuroraSetSoftMaskDelegate>(SolutionToken.JoinLine(2333));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraGetClipRectangleDelegate(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

        private static AuroraGetClipRectangleDelegate auroraGetClipRectangle =
            GetFunction<AuroraGetClipRectangleDelegate>(SolutionToken.JoinLine(2376));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawSurfaceDelegate(IntPtr graphics, IntPtr surface, int x, int y);

        private static AuroraDrawSurfaceDelegate auroraDrawSurface =
            GetFunction<AuroraDrawSurfaceDelegate>(SolutionToken.JoinLine(2423));

        /// <summary>
        /// With [In] on a blittable byte[], the marshaller pins the array and passes a pointer to
        /// its first element, but only for the duration of this one call. The array's length is not
        /// sent; width, height and stride are the only size information native code receives.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawRgbImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawRgbImageDelegate auroraDrawRgbImage =
            GetFunction<AuroraDrawRgbImageDelegate>(SolutionToken.JoinLine(2466));

        /// <summary>
        /// Resolved with the same lookup argument as the array variant above, so both delegates
        /// bind the same export under two managed signatures. Here the caller supplies the pointer
        /// and must keep that memory valid for the whole call, since nothing pins or checks it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawRgbImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawRgbImagePointerDelegate auroraDrawRgbImagePointer =
            GetFunction<AuroraDrawRgbImagePointerDelegate>(SolutionToken.JoinLine(2466));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawBgrImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawBgrImageDelegate auroraDrawBgrImage =
            GetFunction<AuroraDrawBgrImageDelegate>(SolutionToken.JoinLine(2511));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawBgrImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawBgrImagePointerDelegate auroraDrawBgrImagePointer =
            GetFunction<AuroraDrawBgrImagePointerDelegate>(SolutionToken.JoinLine(2511));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawRgbaImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawRgbaImageDelegate auroraDrawRgbaImage =
            GetFunction<AuroraDrawRgbaImageDelegate>(SolutionToken.JoinLine(2556));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawRgbaImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawRgbaImagePointerDelegate auroraDrawRgbaImagePointer =
            GetFunction<AuroraDrawRgbaImagePointerDelegate>(SolutionToken.JoinLine(2556));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawBgraImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawBgraImageDelegate auroraDrawBgraImage =
            GetFunction<AuroraDrawBgraImageDelegate>(SolutionToken.JoinLine(2603));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawBgraImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawBgraImagePointerDelegate auroraDrawBgraImagePointer =
            GetFunction<AuroraDrawBgraImagePointerDelegate>(SolutionToken.JoinLine(2603));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawGrayImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawGrayImageDelegate auroraDrawGrayImage =
            GetFunction<AuroraDrawGrayImageDelegate>(SolutionToken.JoinLine(2666));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawGrayImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawGrayImagePointerDelegate auroraDrawGrayImagePointer =
            GetFunction<AuroraDrawGrayImagePointerDelegate>(SolutionToken.JoinLine(2666));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawCmykImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawCmykImageDelegate auroraDrawCmykImage =
            GetFunction<AuroraDrawCmykImageDelegate>(SolutionToken.JoinLine(2725));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawCmykImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        private static AuroraDrawCmykImagePointerDelegate auroraDrawCmykImagePointer =
            GetFunction<AuroraDrawCmykImagePointerDelegate>(SolutionToken.JoinLine(2725));

        /// <summary>
        /// Indexed images carry an extra palette array and a bits value between stride and alpha.
        /// The palette is always a managed array, even in the pointer variant, so only the pixel
        /// data can be supplied as raw memory.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawIndexedImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        private static AuroraDrawIndexedImageDelegate auroraDrawIndexedImage =
            GetFunction<AuroraDrawIndexedImageDelegate>(SolutionToken.JoinLine(2772));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawIndexedImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        private static AuroraDrawIndexedImagePointerDelegate auroraDrawIndexedImagePointer =
            GetFunction<AuroraDrawIndexedImagePointerDelegate>(SolutionToken.JoinLine(2772));

        /// <summary>
        /// Same shape as the indexed variant but without the bits argument; the two share no lookup
        /// argument, so they bind different exports.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawPaletteImageDelegate(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        private static AuroraDrawPaletteImageDelegate auroraDrawPaletteImage =
            GetFunction<AuroraDrawPaletteImageDelegate>(SolutionToken.JoinLine(2849));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraDrawPaletteImagePointerDelegate(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        private static AuroraDrawPaletteImagePointerDelegate auroraDrawPaletteImagePointer =
            GetFunction<AuroraDrawPaletteImagePointerDelegate>(SolutionToken.JoinLine(2849));

        /// <summary>
        /// Start and end colors cross as packed uint values rather than separate components, and
        /// extend is a plain int flag passed through unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraFillLinearGradientDelegate(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

        private static AuroraFillLinearGradientDelegate auroraFillLinearGradient =
            GetFunction<AuroraFillLinearGradientDelegate>(SolutionToken.JoinLine(2922));

        /// <summary>
        /// Takes a surface handle, as DrawSurface does, but with a double alpha instead of integer
        /// x, y offsets.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraBlendSurfaceDelegate(IntPtr graphics, IntPtr surface, double alpha);

        private static AuroraBlendSurfaceDelegate auroraBlendSurface =
            GetFunction<AuroraBlendSurfaceDelegate>(SolutionToken.JoinLine(2979));

        /// <summary>
        /// The color crosses by value as a ToolbarFactory.DeploymentConverter, not as separate
        /// doubles, so its marshaled layout must match what the export expects. CreatePen below
        /// uses the same type.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreateSolidBrushDelegate(ToolbarFactory.DeploymentConverter color);

        private static AuroraCreateSolidBrushDelegate auroraCreateSolidBrush =
            GetFunction<AuroraCreateSolidBrushDelegate>(SolutionToken.JoinLine(3024));

        /// <summary>
        /// Release functions take just the handle. Nothing in this class records which handles are
        /// live, so a handle released twice or never released is not detected here.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraReleaseBrushDelegate(IntPtr brush);

        private static AuroraReleaseBrushDelegate auroraReleaseBrush =
            GetFunction<AuroraReleaseBrushDelegate>(SolutionToken.JoinLine(3051));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetBrushColorDelegate(IntPtr brush, double a, double r, double g, double b);

        private static AuroraSetBrushColorDelegate auroraSetBrushColor =
            GetFunction<AuroraSetBrushColorDelegate>(SolutionToken.JoinLine(3080));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetBrushPatternDelegate(IntPtr brush, IntPtr pattern);

        private static AuroraSetBrushPatternDelegate auroraSetBrushPattern =
            GetFunction<AuroraSetBrushPatternDelegate>(SolutionToken.JoinLine(3111));

        /// <summary>
        /// Takes operator and operand counts up front; SetPathData later passes counts of the same
        /// two kinds alongside the arrays.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreatePathDelegate(int operatorCount, int operandCount);

        private static AuroraCreatePathDelegate auroraCreatePath =
            GetFunction<AuroraCreatePathDelegate>(SolutionToken.JoinLine(3146));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraReleasePathDelegate(IntPtr path);

        private static AuroraReleasePathDelegate auroraReleasePath =
            GetFunction<AuroraReleasePathDelegate>(SolutionToken.JoinLine(3171));

        /// <summary>
        /// MoveTo, LineTo, CubicBezierTo and CloseFigure each take the path handle first and append
        /// to it through native code. CubicBezierTo's six doubles are three x, y pairs in order.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraMoveToDelegate(IntPtr path, double x, double y);

        private static AuroraMoveToDelegate auroraMoveTo =
            GetFunction<AuroraMoveToDelegate>(SolutionToken.JoinLine(3198));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraLineToDelegate(IntPtr path, double x, double y);

        private static AuroraLineToDelegate auroraLineTo =
            GetFunction<AuroraLineToDelegate>(SolutionToken.JoinLine(3223));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraCubicBezierToDelegate(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

        private static AuroraCubicBezierToDelegate auroraCubicBezierTo =
            GetFunction<AuroraCubicBezierToDelegate>(SolutionToken.JoinLine(3248));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraCloseFigureDelegate(IntPtr path);

        private static AuroraCloseFigureDelegate auroraCloseFigure =
            GetFunction<AuroraCloseFigureDelegate>(SolutionToken.JoinLine(3275));

        /// <summary>
        /// [In][Out] on blittable arrays means they are pinned for the call, so native writes land
        /// directly in the caller's arrays. Only pointers cross, without lengths, so operatorCount
        /// and operandCount must not exceed the arrays' real sizes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetPathDataDelegate(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);

        private static AuroraSetPathDataDelegate auroraSetPathData =
            GetFunction<AuroraSetPathDataDelegate>(SolutionToken.JoinLine(3312));

        /// <summary>
        /// Fourteen positional arguments: the bitmap handle, two step values, four bounding-box
        /// values, six matrix values in m11, m12, m21, m22, tx, ty order, and an int fill. Most are
        /// doubles, so a shifted argument still compiles.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreatePatternDelegate(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

        private static AuroraCreatePatternDelegate auroraCreatePattern =
            GetFunction<AuroraCreatePatternDelegate>(SolutionToken.JoinLine(3339));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraReleasePatternDelegate(IntPtr pattern);

        private static AuroraReleasePatternDelegate auroraReleasePattern =
            GetFunction<AuroraReleasePatternDelegate>(SolutionToken.JoinLine(3370));

        /// <summary>
        /// Like CreateSolidBrush, this takes a by-value DeploymentConverter color, here followed by
        /// a width.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreatePenDelegate(ToolbarFactory.DeploymentConverter color, double width);

        private static AuroraCreatePenDelegate auroraCreatePen =
            GetFunction<AuroraCreatePenDelegate>(SolutionToken.JoinLine(3403));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraReleasePenDelegate(IntPtr pen);

        private static AuroraReleasePenDelegate auroraReleasePen =
            GetFunction<AuroraReleasePenDelegate>(SolutionToken.JoinLine(3426));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetPenColorDelegate(IntPtr pen, double a, double r, double g, double b);

        private static AuroraSetPenColorDelegate auroraSetPenColor =
            GetFunction<AuroraSetPenColorDelegate>(SolutionToken.JoinLine(3451));

        /// <summary>
        /// dashPattern has no explicit attribute, so it is marshaled in only. dashPatternCount is
        /// what tells native code how many entries to read; it must not exceed dashPattern.Length,
        /// because the array's own length is not passed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraUpdatePenDelegate(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

        private static AuroraUpdatePenDelegate auroraUpdatePen =
            GetFunction<AuroraUpdatePenDelegate>(SolutionToken.JoinLine(3478));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraSetPenPatternDelegate(IntPtr pen, IntPtr pattern);

        private static AuroraSetPenPatternDelegate auroraSetPenPattern =
            GetFunction<AuroraSetPenPatternDelegate>(SolutionToken.JoinLine(3515));

        /// <summary>
        /// Surfaces are created from two integer corners. The sub-surface variants additionally
        /// take the parent surface handle first.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreateSurfaceDelegate(int x1, int y1, int x2, int y2);

        private static AuroraCreateSurfaceDelegate auroraCreateSurface =
            GetFunction<AuroraCreateSurfaceDelegate>(SolutionToken.JoinLine(3546));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreateSubSurfaceDelegate(IntPtr surface, int x1, int y1, int x2, int y2);

        private static AuroraCreateSubSurfaceDelegate auroraCreateSubSurface =
            GetFunction<AuroraCreateSubSurfaceDelegate>(SolutionToken.JoinLine(3585));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreateMaskSurfaceDelegate(int x1, int y1, int x2, int y2);

        private static AuroraCreateMaskSurfaceDelegate auroraCreateMaskSurface =
            GetFunction<AuroraCreateMaskSurfaceDelegate>(SolutionToken.JoinLine(3646));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr AuroraCreateMaskSubSurfaceDelegate(IntPtr surface, int x1, int y1, int x2, int y2);

        private static AuroraCreateMaskSubSurfaceDelegate auroraCreateMaskSubSurface =
            GetFunction<AuroraCreateMaskSubSurfaceDelegate>(SolutionToken.JoinLine(3685));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraReleaseSurfaceDelegate(IntPtr surface);

        private static AuroraReleaseSurfaceDelegate auroraReleaseSurface =
            GetFunction<AuroraReleaseSurfaceDelegate>(SolutionToken.JoinLine(3738));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraClearSurfaceDelegate(IntPtr surface, int x1, int y1, int x2, int y2);

        private static AuroraClearSurfaceDelegate auroraClearSurface =
            GetFunction<AuroraClearSurfaceDelegate>(SolutionToken.JoinLine(3771));

        /// <summary>
        /// CopySurfacePixels marks dest [In][Out], while CopySurfaceMask marks it [In] only. Either
        /// way only a pointer crosses, so dest must already be large enough for what native code
        /// writes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraCopySurfacePixelsDelegate(IntPtr surface, [In][Out] byte[] dest);

        private static AuroraCopySurfacePixelsDelegate auroraCopySurfacePixels =
            GetFunction<AuroraCopySurfacePixelsDelegate>(SolutionToken.JoinLine(3808));

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void AuroraCopySurfaceMaskDelegate(IntPtr surface, [In] byte[] dest);

        private static AuroraCopySurfaceMaskDelegate auroraCopySurfaceMask =
            GetFunction<AuroraCopySurfaceMaskDelegate>(SolutionToken.JoinLine(3845));

        /// <summary>
        /// Wraps a surface handle in a graphics context handle. Every graphics-level call below
        /// takes the returned IntPtr as its first argument.
        /// </summary>
        internal static IntPtr CreateGraphics(IntPtr surface)
        {
            return auroraCreateGraphics(surface);
        }

        /// <summary>
        /// This method, ApplyTransform and SetBitmapTransform forward the six matrix values in the
        /// same order they were received, with no checking for a degenerate matrix.
        /// </summary>
        internal static void SetTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            auroraSetTransform(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void ApplyTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            auroraApplyTransform(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Forwards only the handle. What state results is decided entirely by native code.
        /// </summary>
        internal static void ResetTransform(IntPtr graphics)
        {
            auroraResetTransform(graphics);
        }

        /// <summary>
        /// Remember the r, g, b, a order here. For example, Clear(g, 1, 0, 0, 1) puts 1 in r and a,
        /// whereas SetBrushColor(b, 1, 0, 0, 1) puts 1 in a and b.
        /// </summary>
        internal static void Clear(IntPtr graphics, double r, double g, double b, double a)
        {
            auroraClear(graphics, r, g, b, a);
        }

        /// <summary>
        /// Returns the native int unchanged, so callers read any status or previous value from it
        /// directly.
        /// </summary>
        internal static int SetAntiAliasMode(IntPtr graphics, int id)
        {
            return auroraSetAntiAliasMode(graphics, id);
        }

        internal static void SetInterpolationQuality(IntPtr graphics, int id)
        {
            auroraSetInterpolationQuality(graphics, id);
        }

        internal static void SetCompositingMode(IntPtr graphics, int blendMode)
        {
            auroraSetCompositingMode(graphics, blendMode);
        }

        internal static void SetBitmapTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            auroraSetBitmapTransform(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Declare the six locals, pass them by ref, and read them after the call; for example, six
        /// doubles initialised to 0 hold whatever native code wrote once this returns.
        /// </summary>
        internal static void GetTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            auroraGetTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void GetBitmapTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            auroraGetBitmapTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void DrawPath(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            auroraDrawPath(graphics, pen, path);
        }

        /// <summary>
        /// The int fillMode and fullCover are forwarded without range checks.
        /// </summary>
        internal static void FillPath(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            auroraFillPath(graphics, brush, path, fillMode, fullCover);
        }

        internal static void DrawPattern(IntPtr graphics, IntPtr pattern, double alpha)
        {
            auroraDrawPattern(graphics, pattern, alpha);
        }

        /// <summary>
        /// Note the argument order path, then pen, and the byte-sized flags, which differ from
        /// FillPath's int flags.
        /// </summary>
        internal static void FillStrokePath(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            auroraFillStrokePath(graphics, path, pen, fillMode, isTextPath);
        }

        internal static void SetClipRectangle(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            auroraSetClipRectangle(graphics, x1, y1, x2, y2);
        }

        internal static void SetSoftMask(IntPtr graphics, IntPtr softMask)
        {
            auroraSetSoftMask(graphics, softMask);
        }

        /// <summary>
        /// Mirrors SetClipRectangle: the four refs receive the corners in x1, y1, x2, y2 order.
        /// </summary>
        internal static void GetClipRectangle(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            auroraGetClipRectangle(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        internal static void DrawSurface(IntPtr graphics, IntPtr surface, int x, int y)
        {
            auroraDrawSurface(graphics, surface, x, y);
        }

        /// <summary>
        /// Overload resolution picks the array or pointer delegate from the static type of
        /// imageData: a byte[] argument selects this method, and an IntPtr selects the next one.
        /// The same rule applies to every image pair that follows.
        /// </summary>
        internal static void DrawRgbImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawRgbImage(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawRgbImagePointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawBgrImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawBgrImage(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawBgrImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawBgrImagePointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbaImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawRgbaImage(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbaImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawRgbaImagePointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawBgraImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawBgraImage(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawBgraImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawBgraImagePointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawGrayImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawGrayImage(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawGrayImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawGrayImagePointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawCmykImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawCmykImage(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawCmykImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            auroraDrawCmykImagePointer(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// bits travels as a uint between palette and alpha; it is not compared here with the
        /// palette length or stride.
        /// </summary>
        internal static void DrawIndexedImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            auroraDrawIndexedImage(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        internal static void DrawIndexedImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            auroraDrawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// The pointer overload after this method still requires a managed palette array.
        /// </summary>
        internal static void DrawPaletteImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            auroraDrawPaletteImage(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void DrawPaletteImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            auroraDrawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Colors are forwarded as packed uints exactly as received; no component unpacking happens
        /// in managed code.
        /// </summary>
        internal static void FillLinearGradient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            auroraFillLinearGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        internal static void BlendSurface(IntPtr graphics, IntPtr surface, double alpha)
        {
            auroraBlendSurface(graphics, surface, alpha);
        }

        /// <summary>
        /// The returned handle is not tracked here. The caller holds it and must eventually pass it
        /// to ReleaseBrush, the matching entry in this class.
        /// </summary>
        internal static IntPtr CreateSolidBrush(ToolbarFactory.DeploymentConverter color)
        {
            return auroraCreateSolidBrush(color);
        }

        internal static void ReleaseBrush(IntPtr brush)
        {
            auroraReleaseBrush(brush);
        }

        internal static void SetBrushColor(IntPtr brush, double a, double r, double g, double b)
        {
            auroraSetBrushColor(brush, a, r, g, b);
        }

        /// <summary>
        /// Attaches a pattern handle from CreatePattern to the brush; the two handles remain
        /// separate, each with its own release call.
        /// </summary>
        internal static void SetBrushPattern(IntPtr brush, IntPtr pattern)
        {
            auroraSetBrushPattern(brush, pattern);
        }

        /// <summary>
        /// Returns the native path handle; fill it with MoveTo and the other path calls, or with
        /// SetPathData, then pass it to DrawPath, FillPath or FillStrokePath.
        /// </summary>
        internal static IntPtr CreatePath(int operatorCount, int operandCount)
        {
            return auroraCreatePath(operatorCount, operandCount);
        }

        internal static void ReleasePath(IntPtr path)
        {
            auroraReleasePath(path);
        }

        internal static void MoveTo(IntPtr path, double x, double y)
        {
            auroraMoveTo(path, x, y);
        }

        internal static void LineTo(IntPtr path, double x, double y)
        {
            auroraLineTo(path, x, y);
        }

        internal static void CubicBezierTo(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            auroraCubicBezierTo(path, x1, y1, x2, y2, x3, y3);
        }

        internal static void CloseFigure(IntPtr path)
        {
            auroraCloseFigure(path);
        }

        /// <summary>
        /// The arrays are passed by reference to pinned memory, so any native writes appear in
        /// operators and operands after the call.
        /// </summary>
        internal static void SetPathData(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount)
        {
            auroraSetPathData(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// Returns the native pattern handle for DrawPattern, SetBrushPattern or SetPenPattern;
        /// ReleasePattern is the matching release call.
        /// </summary>
        internal static IntPtr CreatePattern(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return auroraCreatePattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        internal static void ReleasePattern(IntPtr pattern)
        {
            auroraReleasePattern(pattern);
        }

        internal static IntPtr CreatePen(ToolbarFactory.DeploymentConverter color, double width)
        {
            return auroraCreatePen(color, width);
        }

        internal static void ReleasePen(IntPtr pen)
        {
            auroraReleasePen(pen);
        }

        internal static void SetPenColor(IntPtr pen, double a, double r, double g, double b)
        {
            auroraSetPenColor(pen, a, r, g, b);
        }

        /// <summary>
        /// Replaces several pen properties in one call. The color here is in a, r, g, b order, then
        /// width, dash settings, cap and join as ints, and the miter limit last.
        /// </summary>
        internal static void UpdatePen(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            auroraUpdatePen(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        internal static void SetPenPattern(IntPtr pen, IntPtr pattern)
        {
            auroraSetPenPattern(pen, pattern);
        }

        /// <summary>
        /// The returned surface handle feeds CreateGraphics, DrawSurface, BlendSurface and the copy
        /// calls; ReleaseSurface is its counterpart.
        /// </summary>
        internal static IntPtr CreateSurface(int x1, int y1, int x2, int y2)
        {
            return auroraCreateSurface(x1, y1, x2, y2);
        }

        internal static IntPtr CreateSubSurface(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return auroraCreateSubSurface(surface, x1, y1, x2, y2);
        }

        internal static IntPtr CreateMaskSurface(int x1, int y1, int x2, int y2)
        {
            return auroraCreateMaskSurface(x1, y1, x2, y2);
        }

        /// <summary>
        /// Takes a parent surface handle plus the same corner parameters as the standalone mask
        /// creator.
        /// </summary>
        internal static IntPtr CreateMaskSubSurface(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return auroraCreateMaskSubSurface(surface, x1, y1, x2, y2);
        }

        internal static void ReleaseSurface(IntPtr surface)
        {
            auroraReleaseSurface(surface);
        }

        /// <summary>
        /// The rectangle is forwarded as given, with no clamping to the surface's bounds in managed
        /// code.
        /// </summary>
        internal static void ClearSurface(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            auroraClearSurface(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// dest must be sized by the caller before the call; the marshaller passes only its
        /// address.
        /// </summary>
        internal static void CopySurfacePixels(IntPtr surface, [In][Out] byte[] dest)
        {
            auroraCopySurfacePixels(surface, dest);
        }

        /// <summary>
        /// dest is declared [In] here, unlike CopySurfacePixels. As a blittable byte[] it is still
        /// pinned in place for the call.
        /// </summary>
        internal static void CopySurfaceMask(IntPtr surface, [In] byte[] dest)
        {
            auroraCopySurfaceMask(surface, dest);
        }
    }
}
