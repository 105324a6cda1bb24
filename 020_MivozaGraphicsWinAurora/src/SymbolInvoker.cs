/*
 * Binds a fixed set of cdecl native drawing entry points to managed delegates and exposes each one
 * through a one-line static wrapper that forwards its arguments unchanged and returns the native
 * result. When the class is first used, its static initializers resolve every delegate through
 * FindSelection, which reads a library handle held in a single shared Lazy. Control then runs from
 * a wrapper to the matching delegate field and into native code, with no checks or conversions in
 * between. The create calls return handles (graphics, brush, pen, path, pattern, surface) that
 * later calls take as IntPtr arguments. Callers must hand these handles back to the matching
 * delete wrapper, because nothing in this class frees them.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// .Net adapter for %Aurora defined exported functions.
    /// </summary>
    internal class SymbolInvoker
    {
        #region Declarations

        /// <summary>
        /// Holds only delegate types whose signatures must match the native exports exactly, since
        /// the marshaler builds each native call from these parameter lists. A wrong parameter
        /// type, count or order would pass garbage to native code rather than fail at compile time.
        /// </summary>
        private class NativeFunctions
        {
            /// <summary>
            /// Every delegate here is marked Cdecl, so the caller cleans the stack. If an export
            /// used a different convention, calls could corrupt the stack on 32-bit processes. This
            /// one takes a surface handle and two corner points and returns a new handle.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CopySurfaceFunc(IntPtr surface, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RestoreStateFunc(IntPtr graphics, int id);
            /// <summary>
            /// The byte array is marked In only, so it is marshaled toward native code. Blittable
            /// byte arrays are pinned for the duration of the call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WriteSurfaceFunc(IntPtr surface, [In] byte[] dest);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateGraphicsFunc(IntPtr surface);
            /// <summary>
            /// Each ref double is passed as a pointer, so native code can write the six components
            /// of a 2x3 affine matrix (m11, m12, m21, m22, tx, ty) back into the caller's
            /// variables.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetBaseTransformFunc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
            /// <summary>
            /// Has the same six-double shape as SetTransformFunc and SetBaseTransformFunc. Only the
            /// export it is bound to tells the three apart.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MultiplyTransformFunc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeletePenFunc(IntPtr pen);
            /// <summary>
            /// The six numbered image delegates each come in a Bytes and a Pointer form with
            /// otherwise identical parameters. The Bytes form passes a managed array that the
            /// marshaler pins for the call. The Pointer form passes raw memory that the caller must
            /// keep valid until the call returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage5BytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage2BytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage2PointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage6PointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBlendModeFunc(IntPtr graphics, int blendMode);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage3BytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeleteBrushFunc(IntPtr brush);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage1BytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            /// <summary>
            /// Operators and operands are marked In and Out, so changes made by native code are
            /// visible in the managed arrays afterwards. Only a pointer crosses the boundary, so
            /// the explicit counts are the only length information native code receives.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPathDataFunc(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MoveToFunc(IntPtr path, double x, double y);
            /// <summary>
            /// The color is passed by value as a SymbolSet.FileInvoker. Its layout must therefore
            /// match what the native side expects, field for field.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePenFunc(SymbolSet.FileInvoker color, double width);
            /// <summary>
            /// fillMode and fullCover are 32-bit ints here. ClipPathFunc below passes its fill mode
            /// as a single byte, so the two are not interchangeable.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPathFunc(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetTransformFunc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClosePathFunc(IntPtr path);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushPatternFunc(IntPtr brush, IntPtr pattern);
            /// <summary>
            /// Takes two independent arrays, the pixel data and a palette. Both are marshaled
            /// inward only, and neither carries a length beyond width, height and stride.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImageBytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CurveToFunc(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage1PointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetSoftMaskFunc(IntPtr graphics, IntPtr softMask);
            /// <summary>
            /// The four ref ints let native code write a clip rectangle back as two corner points.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetClipBoundsFunc(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeleteGraphicsFunc(IntPtr graphics);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StrokePathFunc(IntPtr graphics, IntPtr pen, IntPtr path);
            /// <summary>
            /// fillMode and isTextPath are bytes, so values above 255 cannot be represented. The
            /// extra pen handle goes alongside the path.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipPathFunc(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawSurfaceFunc(IntPtr graphics, IntPtr surface, int x, int y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeletePathFunc(IntPtr path);
            /// <summary>
            /// Differs from the palette image delegate only by the extra uint bits argument, which
            /// is passed through as given.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImageBytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
            /// <summary>
            /// dest is marked In and Out so that native code can fill the managed buffer and the
            /// caller can then read the result.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReadSurfaceFunc(IntPtr surface, [In, Out] byte[] dest);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineToFunc(IntPtr path, double x, double y);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImagePointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetTransformFunc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPatternFunc(IntPtr graphics, IntPtr pattern, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBaseTransformFunc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImagePointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
            /// <summary>
            /// The start and end colors travel as packed uint values. This differs from the brush
            /// and pen setters, which take four separate doubles.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillGradientFunc(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
            /// <summary>
            /// Takes only the expected operator and operand counts and returns a handle. Data
            /// arrives later through SetPathDataFunc or the MoveTo, LineTo, CurveTo and ClosePath
            /// calls.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePathFunc(int operatorCount, int operandCount);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage5PointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFunc(int x1, int y1, int x2, int y2);
            /// <summary>
            /// The channel order here is r, g, b, a. The brush and pen color setters below take a,
            /// r, g, b, so arguments must be reordered when moving between them.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearFunc(IntPtr graphics, double r, double g, double b, double a);
            /// <summary>
            /// The only state delegate that returns a value. RestoreStateFunc takes an int id of
            /// the same kind.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int SaveStateFunc(IntPtr graphics, int id);
            /// <summary>
            /// Alpha comes first here, followed by r, g, b.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushColorFunc(IntPtr brush, double a, double r, double g, double b);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenColorFunc(IntPtr pen, double a, double r, double g, double b);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenPatternFunc(IntPtr pen, IntPtr pattern);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeletePatternFunc(IntPtr pattern);
            /// <summary>
            /// Takes an existing surface plus two corner points and returns a separate handle of
            /// its own.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateChildSurfaceFunc(IntPtr surface, int x1, int y1, int x2, int y2);
            /// <summary>
            /// dashPattern has no direction attribute, so the default inward marshaling applies.
            /// Its count travels as a separate argument, and a count of zero passes a pointer with
            /// no elements to read.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenStyleFunc(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeleteSurfaceFunc(IntPtr surface);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage6BytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipRectangleFunc(IntPtr graphics, int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaintSurfaceFunc(IntPtr graphics, IntPtr surface, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearSurfaceFunc(IntPtr surface, int x1, int y1, int x2, int y2);
            /// <summary>
            /// Takes fourteen arguments: a bitmap handle, the x and y step, the bounding box as
            /// lower-left and upper-right corners, a full 2x3 matrix, and an int ARGB fill value,
            /// all in this exact order.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateTilingPatternFunc(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage3PointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
            /// <summary>
            /// Returns a brush handle built from the FileInvoker value. The handle stays valid
            /// until it is passed to DeleteBrushFunc.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateBrushFunc(SymbolSet.FileInvoker color);
            /// <summary>
            /// Has the same four-int corner signature as CreateSurfaceFunc but is bound to a
            /// separate export.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateMaskSurfaceFunc(int x1, int y1, int x2, int y2);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage4BytesFunc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage4PointerFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
        }

        #endregion

        #region Lazy fields

        private const string libraryName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Must stay declared before all the delegate fields. Static initializers run in textual
        /// order, and each delegate initializer reads libraryHandle.Value. If this field came
        /// later, it would still be null at that point and type initialization would fail. The
        /// factory runs once, when the first delegate initializer asks for the value, and later
        /// reads reuse the stored handle.
        /// </summary>
        private readonly static System.Lazy<IntPtr> libraryHandle = new System.Lazy<IntPtr>(() => BookmarkManager.RebuildFunction<SymbolInvoker>(OutlineInvoker.RebuildFunction(3882)));
        /// <summary>
        /// The first static initializer to call FindSelection, so the Lazy handle is produced here.
        /// Any exception thrown during these initializers becomes a TypeInitializationException on
        /// every later use of the class, which makes all wrappers unusable.
        /// </summary>
        private static NativeFunctions.CreateGraphicsFunc createGraphics = FindSelection<NativeFunctions.CreateGraphicsFunc>(OutlineInvoker.RebuildFunction(1589));
        private static NativeFunctions.SetTransformFunc setTransform = FindSelection<NativeFunctions.SetTransformFunc>(OutlineInvoker.RebuildFunction(1622));
        private static NativeFunctions.MultiplyTransformFunc multiplyTransform = FindSelection<NativeFunctions.MultiplyTransformFunc>(OutlineInvoker.RebuildFunction(1679));
        private static NativeFunctions.DeleteGraphicsFunc deleteGraphics = FindSelection<NativeFunctions.DeleteGraphicsFunc>(OutlineInvoker.RebuildFunction(1738));
        /// <summary>
        /// Bound once at type initialization. The wrapper below invokes this stored delegate
        /// directly without checking for null, so a null result here would only surface as a
        /// NullReferenceException when the wrapper is called.
        /// </summary>
        private static NativeFunctions.ClearFunc clear = FindSelection<NativeFunctions.ClearFunc>(OutlineInvoker.RebuildFunction(1773));
        private static NativeFunctions.SaveStateFunc saveState = FindSelection<NativeFunctions.SaveStateFunc>(OutlineInvoker.RebuildFunction(1804));
        private static NativeFunctions.RestoreStateFunc restoreState = FindSelection<NativeFunctions.RestoreStateFunc>(OutlineInvoker.RebuildFunction(1859));
        private static NativeFunctions.SetBlendModeFunc setBlendMode = FindSelection<NativeFunctions.SetBlendModeFunc>(OutlineInvoker.RebuildFunction(1920));
        private static NativeFunctions.SetBaseTransformFunc setBaseTransform = FindSelection<NativeFunctions.SetBaseTransformFunc>(OutlineInvoker.RebuildFunction(1965));
        private static NativeFunctions.GetTransformFunc getTransform = FindSelection<NativeFunctions.GetTransformFunc>(OutlineInvoker.RebuildFunction(2004));
        private static NativeFunctions.GetBaseTransformFunc getBaseTransform = FindSelection<NativeFunctions.GetBaseTransformFunc>(OutlineInvoker.RebuildFunction(2061));
        private static NativeFunctions.StrokePathFunc strokePath = FindSelection<NativeFunctions.StrokePathFunc>(OutlineInvoker.RebuildFunction(2100));
        private static NativeFunctions.FillPathFunc fillPath = FindSelection<NativeFunctions.FillPathFunc>(OutlineInvoker.RebuildFunction(2141));
        private static NativeFunctions.FillPatternFunc fillPattern = FindSelection<NativeFunctions.FillPatternFunc>(OutlineInvoker.RebuildFunction(2178));
        private static NativeFunctions.ClipPathFunc clipPath = FindSelection<NativeFunctions.ClipPathFunc>(OutlineInvoker.RebuildFunction(2237));
        private static NativeFunctions.ClipRectangleFunc clipRectangle = FindSelection<NativeFunctions.ClipRectangleFunc>(OutlineInvoker.RebuildFunction(2280));
        private static NativeFunctions.SetSoftMaskFunc setSoftMask = FindSelection<NativeFunctions.SetSoftMaskFunc>(OutlineInvoker.RebuildFunction(2333));
        private static NativeFunctions.GetClipBoundsFunc getClipBounds = FindSelection<NativeFunctions.GetClipBoundsFunc>(OutlineInvoker.RebuildFunction(2376));
        private static NativeFunctions.DrawSurfaceFunc drawSurface = FindSelection<NativeFunctions.DrawSurfaceFunc>(OutlineInvoker.RebuildFunction(2423));
        /// <summary>
        /// This field and drawImage1Pointer are given the same argument, so one lookup result is
        /// bound under both a byte-array signature and a pointer signature. The same pairing
        /// repeats for the numbered, indexed and palette image fields below.
        /// </summary>
        private static NativeFunctions.DrawImage1BytesFunc drawImage1Bytes = FindSelection<NativeFunctions.DrawImage1BytesFunc>(OutlineInvoker.RebuildFunction(2466));
        private static NativeFunctions.DrawImage1PointerFunc drawImage1Pointer = FindSelection<NativeFunctions.DrawImage1PointerFunc>(OutlineInvoker.RebuildFunction(2466));
        private static NativeFunctions.DrawImage2BytesFunc drawImage2Bytes = FindSelection<NativeFunctions.DrawImage2BytesFunc>(OutlineInvoker.RebuildFunction(2511));
        private static NativeFunctions.DrawImage2PointerFunc drawImage2Pointer = FindSelection<NativeFunctions.DrawImage2PointerFunc>(OutlineInvoker.RebuildFunction(2511));
        private static NativeFunctions.DrawImage3BytesFunc drawImage3Bytes = FindSelection<NativeFunctions.DrawImage3BytesFunc>(OutlineInvoker.RebuildFunction(2556));
        private static NativeFunctions.DrawImage3PointerFunc drawImage3Pointer = FindSelection<NativeFunctions.DrawImage3PointerFunc>(OutlineInvoker.RebuildFunction(2556));
        private static NativeFunctions.DrawImage4BytesFunc drawImage4Bytes = FindSelection<NativeFunctions.DrawImage4BytesFunc>(OutlineInvoker.RebuildFunction(2603));
        private static NativeFunctions.DrawImage4PointerFunc drawImage4Pointer = FindSelection<NativeFunctions.DrawImage4PointerFunc>(OutlineInvoker.RebuildFunction(2603));
        private static NativeFunctions.DrawImage5BytesFunc drawImage5Bytes = FindSelection<NativeFunctions.DrawImage5BytesFunc>(OutlineInvoker.RebuildFunction(2666));
        private static NativeFunctions.DrawImage5PointerFunc drawImage5Pointer = FindSelection<NativeFunctions.DrawImage5PointerFunc>(OutlineInvoker.RebuildFunction(2666));
        private static NativeFunctions.DrawImage6BytesFunc drawImage6Bytes = FindSelection<NativeFunctions.DrawImage6BytesFunc>(OutlineInvoker.RebuildFunction(2725));
        private static NativeFunctions.DrawImage6PointerFunc drawImage6Pointer = FindSelection<NativeFunctions.DrawImage6PointerFunc>(OutlineInvoker.RebuildFunction(2725));
        private static NativeFunctions.DrawIndexedImageBytesFunc drawIndexedImageBytes = FindSelection<NativeFunctions.DrawIndexedImageBytesFunc>(OutlineInvoker.RebuildFunction(2772));
        private static NativeFunctions.DrawIndexedImagePointerFunc drawIndexedImagePointer = FindSelection<NativeFunctions.DrawIndexedImagePointerFunc>(OutlineInvoker.RebuildFunction(2772));
        private static NativeFunctions.DrawPaletteImageBytesFunc drawPaletteImageBytes = FindSelection<NativeFunctions.DrawPaletteImageBytesFunc>(OutlineInvoker.RebuildFunction(2849));
        private static NativeFunctions.DrawPaletteImagePointerFunc drawPaletteImagePointer = FindSelection<NativeFunctions.DrawPaletteImagePointerFunc>(OutlineInvoker.RebuildFunction(2849));
        private static NativeFunctions.FillGradientFunc fillGradient = FindSelection<NativeFunctions.FillGradientFunc>(OutlineInvoker.RebuildFunction(2922));
        private static NativeFunctions.PaintSurfaceFunc paintSurface = FindSelection<NativeFunctions.PaintSurfaceFunc>(OutlineInvoker.RebuildFunction(2979));
        private static NativeFunctions.CreateBrushFunc createBrush = FindSelection<NativeFunctions.CreateBrushFunc>(OutlineInvoker.RebuildFunction(3024));
        private static NativeFunctions.DeleteBrushFunc deleteBrush = FindSelection<NativeFunctions.DeleteBrushFunc>(OutlineInvoker.RebuildFunction(3051));
        private static NativeFunctions.SetBrushColorFunc setBrushColor = FindSelection<NativeFunctions.SetBrushColorFunc>(OutlineInvoker.RebuildFunction(3080));
        private static NativeFunctions.SetBrushPatternFunc setBrushPattern = FindSelection<NativeFunctions.SetBrushPatternFunc>(OutlineInvoker.RebuildFunction(3111));
        private static NativeFunctions.CreatePathFunc createPath = FindSelection<NativeFunctions.CreatePathFunc>(OutlineInvoker.RebuildFunction(3146));
        private static NativeFunctions.DeletePathFunc deletePath = FindSelection<NativeFunctions.DeletePathFunc>(OutlineInvoker.RebuildFunction(3171));
        private static NativeFunctions.MoveToFunc moveTo = FindSelection<NativeFunctions.MoveToFunc>(OutlineInvoker.RebuildFunction(3198));
        private static NativeFunctions.LineToFunc lineTo = FindSelection<NativeFunctions.LineToFunc>(OutlineInvoker.RebuildFunction(3223));
        private static NativeFunctions.CurveToFunc curveTo = FindSelection<NativeFunctions.CurveToFunc>(OutlineInvoker.RebuildFunction(3248));
        private static NativeFunctions.ClosePathFunc closePath = FindSelection<NativeFunctions.ClosePathFunc>(OutlineInvoker.RebuildFunction(3275));
        /// <summary>
        /// Bound to the bulk path setter. The incremental moveTo, lineTo, curveTo and closePath
        /// fields above are the alternative way to build the same path handle.
        /// </summary>
        private static NativeFunctions.SetPathDataFunc setPathData = FindSelection<NativeFunctions.SetPathDataFunc>(OutlineInvoker.RebuildFunction(3312));
        private static NativeFunctions.CreateTilingPatternFunc createTilingPattern = FindSelection<NativeFunctions.CreateTilingPatternFunc>(OutlineInvoker.RebuildFunction(3339));
        private static NativeFunctions.DeletePatternFunc deletePattern = FindSelection<NativeFunctions.DeletePatternFunc>(OutlineInvoker.RebuildFunction(3370));
        private static NativeFunctions.CreatePenFunc createPen = FindSelection<NativeFunctions.CreatePenFunc>(OutlineInvoker.RebuildFunction(3403));
        private static NativeFunctions.DeletePenFunc deletePen = FindSelection<NativeFunctions.DeletePenFunc>(OutlineInvoker.RebuildFunction(3426));
        private static NativeFunctions.SetPenColorFunc setPenColor = FindSelection<NativeFunctions.SetPenColorFunc>(OutlineInvoker.RebuildFunction(3451));
        private static NativeFunctions.SetPenStyleFunc setPenStyle = FindSelection<NativeFunctions.SetPenStyleFunc>(OutlineInvoker.RebuildFunction(3478));
        private static NativeFunctions.SetPenPatternFunc setPenPattern = FindSelection<NativeFunctions.SetPenPatternFunc>(OutlineInvoker.RebuildFunction(3515));
        private static NativeFunctions.CreateSurfaceFunc createSurface = FindSelection<NativeFunctions.CreateSurfaceFunc>(OutlineInvoker.RebuildFunction(3546));
        private static NativeFunctions.CreateChildSurfaceFunc createChildSurface = FindSelection<NativeFunctions.CreateChildSurfaceFunc>(OutlineInvoker.RebuildFunction(3585));
        private static NativeFunctions.CreateMaskSurfaceFunc createMaskSurface = FindSelection<NativeFunctions.CreateMaskSurfaceFunc>(OutlineInvoker.RebuildFunction(3646));
        private static NativeFunctions.CopySurfaceFunc copySurface = FindSelection<NativeFunctions.CopySurfaceFunc>(OutlineInvoker.RebuildFunction(3685));
        private static NativeFunctions.DeleteSurfaceFunc deleteSurface = FindSelection<NativeFunctions.DeleteSurfaceFunc>(OutlineInvoker.RebuildFunction(3738));
        private static NativeFunctions.ClearSurfaceFunc clearSurface = FindSelection<NativeFunctions.ClearSurfaceFunc>(OutlineInvoker.RebuildFunction(3771));
        private static NativeFunctions.ReadSurfaceFunc readSurface = FindSelection<NativeFunctions.ReadSurfaceFunc>(OutlineInvoker.RebuildFunction(3808));
        /// <summary>
        /// Last of the delegate fields. Everything above is resolved before the first wrapper call
        /// can run.
        /// </summary>
        private static NativeFunctions.WriteSurfaceFunc writeSurface = FindSelection<NativeFunctions.WriteSurfaceFunc>(OutlineInvoker.RebuildFunction(3845));

        #endregion

        #region Wrappers

        /// <summary>
        /// Each wrapper below is a single call to its delegate field, so argument validation,
        /// ownership and error behavior all come from native code. This one returns a new graphics
        /// handle for the given surface.
        /// </summary>
        internal static IntPtr ViewDrive(System.IntPtr surface) { return createGraphics(surface); }
        /// <summary>
        /// Replaces the current transform, while ConnectResource combines the given matrix with it.
        /// With the identity transform in place, multiplying by a translation with tx 10 and ty 5
        /// behaves like setting that translation outright.
        /// </summary>
        internal static void ListActivity(System.IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) { setTransform(graphics, m11, m12, m21, m22, tx, ty); }
        internal static void ConnectResource(System.IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) { multiplyTransform(graphics, m11, m12, m21, m22, tx, ty); }
        /// <summary>
        /// The handle must not be used after this call. Nothing here prevents a second call with
        /// the same value.
        /// </summary>
        internal static void UncheckSolution(System.IntPtr graphics) { deleteGraphics(graphics); }
        /// <summary>
        /// Forwards r, g, b, a in that order, which is unlike LoadActivator and CloneResource,
        /// which take alpha first.
        /// </summary>
        internal static void UnregisterOptions(System.IntPtr graphics, double r, double g, double b, double a) { clear(graphics, r, g, b, a); }
        /// <summary>
        /// Returns whatever int the native state call produces. JoinActivity later passes an int id
        /// back to the restore export.
        /// </summary>
        internal static int OrderMenu(System.IntPtr graphics, int id) { return saveState(graphics, id); }
        internal static void JoinActivity(System.IntPtr graphics, int id) { restoreState(graphics, id); }
        /// <summary>
        /// The first argument is forwarded as the graphics handle of the blend-mode export,
        /// whatever its local name.
        /// </summary>
        internal static void CheckTreeNode(System.IntPtr surface, int blendMode) { setBlendMode(surface, blendMode); }
        internal static void ResolveImage(System.IntPtr surface, double m11, double m12, double m21, double m22, double tx, double ty) { setBaseTransform(surface, m11, m12, m21, m22, tx, ty); }
        /// <summary>
        /// The pen argument is forwarded as the graphics handle of the transform getter. The six
        /// ref values receive the matrix components.
        /// </summary>
        internal static void ConnectMenu(System.IntPtr pen, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty) { getTransform(pen, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty); }
        /// <summary>
        /// Reads the base transform, which is kept separately from the transform that ListActivity
        /// and ConnectResource change.
        /// </summary>
        internal static void RemoveMenuItem(System.IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty) { getBaseTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty); }
        /// <summary>
        /// The second argument, named imageData, is forwarded as the pen handle of the stroke
        /// export.
        /// </summary>
        internal static void FreeReference(System.IntPtr graphics, System.IntPtr imageData, System.IntPtr path) { strokePath(graphics, imageData, path); }
        /// <summary>
        /// The second argument is forwarded as the brush handle. fillMode and fullCover pass
        /// through unchanged as ints.
        /// </summary>
        internal static void SplitDirectory(System.IntPtr graphics, System.IntPtr imageData, System.IntPtr path, int fillMode, int fullCover) { fillPath(graphics, imageData, path, fillMode, fullCover); }
        /// <summary>
        /// Forwards pen as the graphics handle and path as the pattern handle, then draws the
        /// pattern with the given alpha.
        /// </summary>
        internal static void SplitMenuItem(System.IntPtr pen, System.IntPtr path, double alpha) { fillPattern(pen, path, alpha); }
        /// <summary>
        /// Forwards pen, path and image as the graphics, path and pen handles, in that order. The
        /// two byte flags pass through unchanged.
        /// </summary>
        internal static void AddActivity(System.IntPtr pen, System.IntPtr path, System.IntPtr image, byte fillMode, byte isTextPath) { clipPath(pen, path, image, fillMode, isTextPath); }
        internal static void CloseDisk(System.IntPtr graphics, int x1, int y1, int x2, int y2) { clipRectangle(graphics, x1, y1, x2, y2); }
        internal static void FreeToolbox(System.IntPtr graphics, System.IntPtr softMask) { setSoftMask(graphics, softMask); }
        /// <summary>
        /// The four ref ints come back holding the clip bounds as two corner points.
        /// </summary>
        internal static void OrderTextFile(System.IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2) { getClipBounds(graphics, ref x1, ref y1, ref x2, ref y2); }
        internal static void BatchBuildTextFile(System.IntPtr graphics, System.IntPtr surface, int x, int y) { drawSurface(graphics, surface, x, y); }
        /// <summary>
        /// The byte-array form pins imageData only for the duration of the call. After it returns,
        /// the array may be moved or collected.
        /// </summary>
        internal static void CheckVector(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) { drawImage1Bytes(graphics, imageData, width, height, stride, alpha); }
        /// <summary>
        /// The pointer form requires the memory behind imageData to stay valid and unmoved until
        /// native code returns.
        /// </summary>
        internal static void PrintNetwork(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha) { drawImage1Pointer(graphics, imageData, width, height, stride, alpha); }
        internal static void ReduceImage(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) { drawImage2Bytes(graphics, imageData, width, height, stride, alpha); }
        internal static void UncheckOutline(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha) { drawImage2Pointer(graphics, imageData, width, height, stride, alpha); }
        internal static void TestPlugin(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) { drawImage3Bytes(graphics, imageData, width, height, stride, alpha); }
        internal static void GenerateAssistant(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha) { drawImage3Pointer(graphics, imageData, width, height, stride, alpha); }
        internal static void UncheckProcess(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) { drawImage4Bytes(graphics, imageData, width, height, stride, alpha); }
        internal static void DisposeTemplate(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha) { drawImage4Pointer(graphics, imageData, width, height, stride, alpha); }
        internal static void DisposeIcon(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) { drawImage5Bytes(graphics, imageData, width, height, stride, alpha); }
        internal static void ConnectLine(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha) { drawImage5Pointer(graphics, imageData, width, height, stride, alpha); }
        internal static void AllocateTeltanex(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) { drawImage6Bytes(graphics, imageData, width, height, stride, alpha); }
        internal static void CheckClient(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, double alpha) { drawImage6Pointer(graphics, imageData, width, height, stride, alpha); }
        /// <summary>
        /// Passes the pixel array, the palette and bits straight through. Nothing checks that the
        /// palette size agrees with bits.
        /// </summary>
        internal static void SelectToolbar(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha) { drawIndexedImageBytes(graphics, imageData, width, height, stride, palette, bits, alpha); }
        internal static void JoinLine(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha) { drawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha); }
        /// <summary>
        /// Like SelectToolbar but with no bits argument. Both arrays are inward-only.
        /// </summary>
        internal static void OpenBookmark(System.IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha) { drawPaletteImageBytes(graphics, imageData, width, height, stride, palette, alpha); }
        internal static void PublishContext(System.IntPtr graphics, System.IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha) { drawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha); }
        /// <summary>
        /// x1, y1 and x2, y2 are the gradient's start and end points. The colors are packed uints,
        /// and extend is forwarded as given.
        /// </summary>
        internal static void UncheckAction(System.IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend) { fillGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend); }
        /// <summary>
        /// Draws the surface handle onto graphics with the given alpha, as opposed to
        /// BatchBuildTextFile, which places it at integer x and y.
        /// </summary>
        internal static void DisableFunction(System.IntPtr graphics, System.IntPtr surface, double alpha) { paintSurface(graphics, surface, alpha); }
        /// <summary>
        /// Returns a brush handle that the caller owns until it is passed to AttachGroup.
        /// </summary>
        internal static IntPtr UnregisterSelection(SymbolSet.FileInvoker color) { return createBrush(color); }
        /// <summary>
        /// The argument, named pen, is forwarded to the brush delete export.
        /// </summary>
        internal static void AttachGroup(System.IntPtr pen) { deleteBrush(pen); }
        /// <summary>
        /// The handle is forwarded as a brush, and the color is passed as a, r, g, b.
        /// </summary>
        internal static void LoadActivator(System.IntPtr pen, double a, double r, double g, double b) { setBrushColor(pen, a, r, g, b); }
        /// <summary>
        /// Forwards the first argument as the brush handle and the second as the pattern handle.
        /// </summary>
        internal static void GenerateBookmark(System.IntPtr pen, System.IntPtr pattern) { setBrushPattern(pen, pattern); }
        /// <summary>
        /// Allocates a path handle from the two counts. The handle must later be released with
        /// ExitStore.
        /// </summary>
        internal static IntPtr AttachAssistant(int operatorCount, int operandCount) { return createPath(operatorCount, operandCount); }
        internal static void ExitStore(IntPtr path) { deletePath(path); }
        /// <summary>
        /// EnableConnection, HideDirectory, DeleteComponent and ExitPane append to the same path
        /// handle in call order. A curve adds two control points and an end point.
        /// </summary>
        internal static void EnableConnection(IntPtr path, double x, double y) { moveTo(path, x, y); }
        internal static void HideDirectory(IntPtr path, double x, double y) { lineTo(path, x, y); }
        internal static void DeleteComponent(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3) { curveTo(path, x1, y1, x2, y2, x3, y3); }
        internal static void ExitPane(IntPtr path) { closePath(path); }
        /// <summary>
        /// The counts are forwarded exactly as given, and the arrays are neither measured nor
        /// checked against them. After the call, the arrays may hold whatever native code wrote
        /// into them.
        /// </summary>
        internal static void TestDevice(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount) { setPathData(path, operators, operatorCount, operands, operandCount); }
        /// <summary>
        /// Forwards all fourteen values in declaration order and returns a pattern handle, which is
        /// released through ReduceOptions.
        /// </summary>
        internal static IntPtr JoinDevice(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill) { return createTilingPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill); }
        /// <summary>
        /// The argument, named pen, is forwarded to the pattern delete export.
        /// </summary>
        internal static void ReduceOptions(IntPtr pen) { deletePattern(pen); }
        /// <summary>
        /// Returns a pen handle built from the color value and the width. The handle is released
        /// through GeneratePackage.
        /// </summary>
        internal static IntPtr SearchReference(SymbolSet.FileInvoker color, double width) { return createPen(color, width); }
        internal static void GeneratePackage(IntPtr pen) { deletePen(pen); }
        internal static void CloneResource(IntPtr pen, double a, double r, double g, double b) { setPenColor(pen, a, r, g, b); }
        /// <summary>
        /// The style call also carries alpha-first color and width, so it sets more than the dash
        /// pattern. dashPatternCount is the dash length native code sees.
        /// </summary>
        internal static void CheckActivator(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit) { setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit); }
        internal static void EditPage(IntPtr pen, IntPtr pattern) { setPenPattern(pen, pattern); }
        /// <summary>
        /// Creates a surface from two corner points, while ChangeDirectory uses the same four-int
        /// shape for the mask export.
        /// </summary>
        internal static IntPtr InsertDialog(int x1, int y1, int x2, int y2) { return createSurface(x1, y1, x2, y2); }
        /// <summary>
        /// Returns a new handle derived from an existing surface and a rectangle given as two
        /// corners.
        /// </summary>
        internal static IntPtr FindTreeNode(System.IntPtr surface, int x1, int y1, int x2, int y2) { return createChildSurface(surface, x1, y1, x2, y2); }
        internal static IntPtr ChangeDirectory(int x1, int y1, int x2, int y2) { return createMaskSurface(x1, y1, x2, y2); }
        /// <summary>
        /// Returns the handle produced by the copy export for the given rectangle of the source
        /// surface.
        /// </summary>
        internal static IntPtr BuildStore(System.IntPtr surface, int x1, int y1, int x2, int y2) { return copySurface(surface, x1, y1, x2, y2); }
        /// <summary>
        /// The surface handle must not be used after this call.
        /// </summary>
        internal static void SavePackage(System.IntPtr surface) { deleteSurface(surface); }
        internal static void UnregisterTextFile(System.IntPtr surface, int x1, int y1, int x2, int y2) { clearSurface(surface, x1, y1, x2, y2); }
        /// <summary>
        /// dest is filled by native code. Its required size comes from the surface, not from
        /// anything checked here.
        /// </summary>
        internal static void ChangeTemplate(System.IntPtr surface, [In, Out] byte[] dest) { readSurface(surface, dest); }
        /// <summary>
        /// The array argument, named palette, is forwarded as the data buffer of the surface write
        /// export.
        /// </summary>
        internal static void SelectVector(System.IntPtr surface, [In] byte[] palette) { writeSurface(surface, palette); }
        #endregion

        #region Methods

        /// <summary>
        /// Resolves one delegate by passing the shared library handle and a function name to
        /// BookmarkManager.ClearPath. Reading libraryHandle.Value here is what triggers the
        /// one-time Lazy factory.
        /// </summary>
        private static T FindSelection<T>(string functionName) where T : System.Delegate { return BookmarkManager.ClearPath<T>(libraryHandle.Value, functionName); }

        #endregion
    }
}
