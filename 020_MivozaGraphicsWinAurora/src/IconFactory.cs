/*
 * Binds a set of Cdecl exports from a native graphics library to static delegates and exposes each
 * one through a one-line internal static wrapper. The static constructor first sets up the library
 * handle, then resolves every export by a name that QueueStack.ListMethod returns for an integer
 * key, and this loads the handle at once. Callers work only with opaque IntPtr handles: the create
 * calls return surfaces, graphics contexts, brushes, pens, paths and patterns, later calls take
 * those handles as arguments, and the release calls take them back. No wrapper checks or converts
 * its arguments, so sizes, counts and handle lifetimes are the caller's job.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Bindings to the functions of the native graphics library.
    /// </summary>
    internal class IconFactory
    {
        /// <summary>
        /// Holds the delegate signatures for the native exports. Each is marked Cdecl, so the
        /// caller clears the arguments off the stack. Each parameter list must match its export
        /// exactly, because binding a function pointer to the wrong signature does not fail at bind
        /// time; it misreads arguments or corrupts the stack when called.
        /// </summary>
        private class Prototypes
        {
            /// <summary>
            /// Takes a surface handle and returns a new handle, which every graphics-taking
            /// delegate below expects as its first argument.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateGraphicsFunction(IntPtr surface);

            /// <summary>
            /// MatrixFunction1, MatrixFunction2 and MatrixFunction3 have identical signatures. They
            /// stay separate types only so that each field binds its own export, resolved with a
            /// different key in the static constructor.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MatrixFunction1(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

            /// <summary>
            /// This is the only graphics-context delegate that returns an Int32. The others return
            /// nothing, pass results back through ref parameters, or, in the case of
            /// CreateGraphicsFunction, return a handle.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate Int32 GraphicsIdQueryFunction(IntPtr graphics, Int32 id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MatrixFunction2(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsFunction(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsColorFunction(IntPtr graphics, Double r, Double g, Double b, Double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsIdFunction(IntPtr graphics, Int32 id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBlendModeFunction(IntPtr graphics, Int32 blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MatrixFunction3(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

            /// <summary>
            /// The ref Double parameters pass the addresses of the caller's variables, so the
            /// export can store six values back into them. C# requires each variable to be assigned
            /// before the call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MatrixQueryFunction1(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MatrixQueryFunction2(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StrokePathFunction(IntPtr graphics, IntPtr pen, IntPtr path);

            /// <summary>
            /// fillMode and fullCover are 32-bit here, while GraphicsPathFunction takes its
            /// fillMode as a single byte; each width must match its own export.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPathFunction(IntPtr graphics, IntPtr brush, IntPtr path, Int32 fillMode, Int32 fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsPatternFunction(IntPtr graphics, IntPtr pattern, Double alpha);

            /// <summary>
            /// The pen comes after the path here, the reverse of StrokePathFunction.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsPathFunction(IntPtr graphics, IntPtr path, IntPtr pen, Byte fillMode, Byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsRectangleFunction(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetSoftMaskFunction(IntPtr graphics, IntPtr softMask);

            /// <summary>
            /// Same corner layout as GraphicsRectangleFunction, but passed by ref, so the export
            /// can write the four integers back.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GraphicsRectangleQueryFunction(IntPtr graphics, ref Int32 x1, ref Int32 y1, ref Int32 x2, ref Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawSurfaceFunction(IntPtr graphics, IntPtr surface, Int32 x, Int32 y);

            /// <summary>
            /// [In] means the array is pinned or copied for the call only and never copied back.
            /// The export gets a bare pointer with no length, so width, height and stride must not
            /// describe more bytes than the array holds. For example, with a positive stride of 16
            /// and a height of 3, rows begin at byte offsets 0, 16 and 32.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImageFunction1(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            /// <summary>
            /// Same shape as DrawImageFunction1, but the IntPtr is passed without marshalling, so
            /// the caller must keep that memory valid and in place until the call returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImagePointerFunction1(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImageFunction2(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImagePointerFunction2(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImageFunction3(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImagePointerFunction3(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImageFunction4(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImagePointerFunction4(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImageFunction5(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImagePointerFunction5(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImageFunction6(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImagePointerFunction6(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha);

            /// <summary>
            /// The image data and a separate palette array are both passed as bare pointers. bits
            /// is forwarded as given, so the palette must be long enough for every index the image
            /// data can hold.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImageFunction(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImagePointerFunction(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha);

            /// <summary>
            /// Like DrawIndexedImageFunction but with no bits argument, so the export receives no
            /// element width alongside the palette.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImageFunction(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImagePointerFunction(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha);

            /// <summary>
            /// The corners are doubles, unlike the integer rectangles elsewhere, and the two
            /// colours are packed into UInt32 values.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillGradientFunction(IntPtr graphics, Double x1, Double y1, Double x2, Double y2, UInt32 startColor, UInt32 endColor, Int32 extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawSurfaceAlphaFunction(IntPtr graphics, IntPtr surface, Double alpha);

            /// <summary>
            /// The colour is passed in the StubCollection.DeploymentLayout form, so that type's
            /// layout must match what the export reads.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateBrushFunction(StubCollection.DeploymentLayout color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReleaseBrushFunction(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushColorFunction(IntPtr brush, Double a, Double r, Double g, Double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushPatternFunction(IntPtr brush, IntPtr pattern);

            /// <summary>
            /// The path is created from two counts only; no point data is passed at creation.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePathFunction(Int32 operatorCount, Int32 operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReleasePathFunction(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathPointFunction1(IntPtr path, Double x, Double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathPointFunction2(IntPtr path, Double x, Double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathCurveFunction(IntPtr path, Double x1, Double y1, Double x2, Double y2, Double x3, Double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathFunction(IntPtr path);

            /// <summary>
            /// [In] [Out] copies both arrays in and back out, so anything the export writes into
            /// operators or operands is visible to the caller afterwards.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathDataFunction(IntPtr path, [In] [Out] Byte[] operators, Int32 operatorCount, [In] [Out] Double[] operands, Int32 operandCount);

            /// <summary>
            /// Takes fourteen arguments in a fixed order: bitmap handle, x and y step, the four
            /// bounding-box values, six matrix components and an Int32 fill. Swapping any two
            /// doubles compiles without error.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePatternFunction(IntPtr patternBitmap, Double xStep, Double yStep, Double bboxLlx, Double bboxLly, Double bboxUrx, Double bboxUry, Double matrixM11, Double matrixM12, Double matrixM21, Double matrixM22, Double matrixTx, Double matrixTy, Int32 argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReleasePatternFunction(IntPtr pattern);

            /// <summary>
            /// Same colour type as CreateBrushFunction, plus a stroke width.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePenFunction(StubCollection.DeploymentLayout color, Double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReleasePenFunction(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenColorFunction(IntPtr pen, Double a, Double r, Double g, Double b);

            /// <summary>
            /// dashPattern carries no attributes, so as a blittable array it is passed as a bare
            /// pointer. dashPatternCount is the only length the export gets and must not exceed the
            /// array's length.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenStyleFunction(IntPtr pen, Double a, Double r, Double g, Double b, Double width, Double dashOffset, Double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, Double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenPatternFunction(IntPtr pen, IntPtr pattern);

            /// <summary>
            /// CreateSurfaceFunction1 and CreateSurfaceFunction2 share a signature, and so do the
            /// two CreateSurfaceFrom types. Each is bound to its own key.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFunction1(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFromFunction1(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFunction2(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFromFunction2(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReleaseSurfaceFunction(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SurfaceRectangleFunction(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            /// <summary>
            /// dest is copied back after the call. The export gets no length, so dest must already
            /// be large enough for the surface's data.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReadSurfaceDataFunction(IntPtr surface, [In] [Out] Byte[] dest);

            /// <summary>
            /// Although the parameter is named dest, it is marked [In] only, so the bytes go to the
            /// export and nothing is copied back.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WriteSurfaceDataFunction(IntPtr surface, [In] Byte[] dest);
        }

        #region Fields

        private const string LibraryName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Lazy with a factory runs that factory at most once, using its default thread-safe mode.
        /// The static constructor reads Value through GetFunction straight away, so in practice the
        /// handle is created while the type is being initialized.
        /// </summary>
        private static readonly Lazy<IntPtr> library;

        /// <summary>
        /// Each field is private and assigned only in the static constructor. After that, its
        /// wrapper only reads it.
        /// </summary>
        private static Prototypes.CreateGraphicsFunction createGraphics;
        private static Prototypes.MatrixFunction1 matrix1;
        private static Prototypes.MatrixFunction2 matrix2;
        private static Prototypes.GraphicsFunction graphicsFunction;
        private static Prototypes.GraphicsColorFunction graphicsColor;
        private static Prototypes.GraphicsIdQueryFunction graphicsIdQuery;
        private static Prototypes.GraphicsIdFunction graphicsId;
        private static Prototypes.SetBlendModeFunction setBlendMode;
        private static Prototypes.MatrixFunction3 matrix3;
        private static Prototypes.MatrixQueryFunction1 matrixQuery1;
        private static Prototypes.MatrixQueryFunction2 matrixQuery2;
        private static Prototypes.StrokePathFunction strokePath;
        private static Prototypes.FillPathFunction fillPath;
        private static Prototypes.GraphicsPatternFunction graphicsPattern;
        private static Prototypes.GraphicsPathFunction graphicsPath;
        private static Prototypes.GraphicsRectangleFunction graphicsRectangle;
        private static Prototypes.SetSoftMaskFunction setSoftMask;
        private static Prototypes.GraphicsRectangleQueryFunction graphicsRectangleQuery;
        private static Prototypes.DrawSurfaceFunction drawSurface;
        /// <summary>
        /// Each drawImageN / drawImagePointerN pair is resolved with the same key below: one field
        /// accepts a managed byte array and the other a raw pointer.
        /// </summary>
        private static Prototypes.DrawImageFunction1 drawImage1;
        private static Prototypes.DrawImagePointerFunction1 drawImagePointer1;
        private static Prototypes.DrawImageFunction2 drawImage2;
        private static Prototypes.DrawImagePointerFunction2 drawImagePointer2;
        private static Prototypes.DrawImageFunction3 drawImage3;
        private static Prototypes.DrawImagePointerFunction3 drawImagePointer3;
        private static Prototypes.DrawImageFunction4 drawImage4;
        private static Prototypes.DrawImagePointerFunction4 drawImagePointer4;
        private static Prototypes.DrawImageFunction5 drawImage5;
        private static Prototypes.DrawImagePointerFunction5 drawImagePointer5;
        private static Prototypes.DrawImageFunction6 drawImage6;
        private static Prototypes.DrawImagePointerFunction6 drawImagePointer6;
        private static Prototypes.DrawIndexedImageFunction drawIndexedImage;
        private static Prototypes.DrawIndexedImagePointerFunction drawIndexedImagePointer;
        private static Prototypes.DrawPaletteImageFunction drawPaletteImage;
        private static Prototypes.DrawPaletteImagePointerFunction drawPaletteImagePointer;
        private static Prototypes.FillGradientFunction fillGradient;
        private static Prototypes.DrawSurfaceAlphaFunction drawSurfaceAlpha;
        private static Prototypes.CreateBrushFunction createBrush;
        private static Prototypes.ReleaseBrushFunction releaseBrush;
        private static Prototypes.SetBrushColorFunction setBrushColor;
        private static Prototypes.SetBrushPatternFunction setBrushPattern;
        private static Prototypes.CreatePathFunction createPath;
        private static Prototypes.ReleasePathFunction releasePath;
        private static Prototypes.PathPointFunction1 pathPoint1;
        private static Prototypes.PathPointFunction2 pathPoint2;
        private static Prototypes.PathCurveFunction pathCurve;
        private static Prototypes.PathFunction pathFunction;
        private static Prototypes.PathDataFunction pathData;
        private static Prototypes.CreatePatternFunction createPattern;
        private static Prototypes.ReleasePatternFunction releasePattern;
        private static Prototypes.CreatePenFunction createPen;
        private static Prototypes.ReleasePenFunction releasePen;
        private static Prototypes.SetPenColorFunction setPenColor;
        private static Prototypes.SetPenStyleFunction setPenStyle;
        private static Prototypes.SetPenPatternFunction setPenPattern;
        private static Prototypes.CreateSurfaceFunction1 createSurface1;
        private static Prototypes.CreateSurfaceFromFunction1 createSurfaceFrom1;
        private static Prototypes.CreateSurfaceFunction2 createSurface2;
        private static Prototypes.CreateSurfaceFromFunction2 createSurfaceFrom2;
        private static Prototypes.ReleaseSurfaceFunction releaseSurface;
        private static Prototypes.SurfaceRectangleFunction surfaceRectangle;
        private static Prototypes.ReadSurfaceDataFunction readSurfaceData;
        private static Prototypes.WriteSurfaceDataFunction writeSurfaceData;
        #endregion

        /// <summary>
        /// library must be assigned before the first GetFunction call, because GetFunction reads
        /// library.Value. Moving any binding above this line would dereference a null field. An
        /// exception anywhere here becomes a TypeInitializationException, and the type then stays
        /// unusable.
        /// </summary>
        static IconFactory()
        {
            // The handle comes from PaneContext.ListMethod<IconFactory>, called with the string
            // QueueStack.ListMethod returns for its key. The factory runs only when Value is first
            // read.
            library = new Lazy<IntPtr>(() => PaneContext.ListMethod<IconFactory>((QueueStack.ListMethod(3882))));

            // This first lookup forces library.Value, which loads the handle. The lookups that
            // follow reuse the cached value.
            createGraphics = GetFunction<Prototypes.CreateGraphicsFunction>(QueueStack.ListMethod(1589));
            matrix1 = GetFunction<Prototypes.MatrixFunction1>(QueueStack.ListMethod(1622));
            matrix2 = GetFunction<Prototypes.MatrixFunction2>(QueueStack.ListMethod(1679));
            graphicsFunction = GetFunction<Prototypes.GraphicsFunction>(QueueStack.ListMethod(1738));
            graphicsColor = GetFunction<Prototypes.GraphicsColorFunction>(QueueStack.ListMethod(1773));
            graphicsIdQuery = GetFunction<Prototypes.GraphicsIdQueryFunction>(QueueStack.ListMethod(1804));
            graphicsId = GetFunction<Prototypes.GraphicsIdFunction>(QueueStack.ListMethod(1859));
            setBlendMode = GetFunction<Prototypes.SetBlendModeFunction>(QueueStack.ListMethod(1920));
            matrix3 = GetFunction<Prototypes.MatrixFunction3>(QueueStack.ListMethod(1965));
            matrixQuery1 = GetFunction<Prototypes.MatrixQueryFunction1>(QueueStack.ListMethod(2004));
            matrixQuery2 = GetFunction<Prototypes.MatrixQueryFunction2>(QueueStack.ListMethod(2061));
            strokePath = GetFunction<Prototypes.StrokePathFunction>(QueueStack.ListMethod(2100));
            fillPath = GetFunction<Prototypes.FillPathFunction>(QueueStack.ListMethod(2141));
            graphicsPattern = GetFunction<Prototypes.GraphicsPatternFunction>(QueueStack.ListMethod(2178));
            graphicsPath = GetFunction<Prototypes.GraphicsPathFunction>(QueueStack.ListMethod(2237));
            graphicsRectangle = GetFunction<Prototypes.GraphicsRectangleFunction>(QueueStack.ListMethod(2280));
            setSoftMask = GetFunction<Prototypes.SetSoftMaskFunction>(QueueStack.ListMethod(2333));
            graphicsRectangleQuery = GetFunction<Prototypes.GraphicsRectangleQueryFunction>(QueueStack.ListMethod(2376));
            drawSurface = GetFunction<Prototypes.DrawSurfaceFunction>(QueueStack.ListMethod(2423));
            // This line and the next pass the same key, giving the array form and the pointer form
            // of one draw call. The later pairs follow the same pattern.
            drawImage1 = GetFunction<Prototypes.DrawImageFunction1>(QueueStack.ListMethod(2466));
            drawImagePointer1 = GetFunction<Prototypes.DrawImagePointerFunction1>(QueueStack.ListMethod(2466));
            drawImage2 = GetFunction<Prototypes.DrawImageFunction2>(QueueStack.ListMethod(2511));
            drawImagePointer2 = GetFunction<Prototypes.DrawImagePointerFunction2>(QueueStack.ListMethod(2511));
            drawImage3 = GetFunction<Prototypes.DrawImageFunction3>(QueueStack.ListMethod(2556));
            drawImagePointer3 = GetFunction<Prototypes.DrawImagePointerFunction3>(QueueStack.ListMethod(2556));
            drawImage4 = GetFunction<Prototypes.DrawImageFunction4>(QueueStack.ListMethod(2603));
            drawImagePointer4 = GetFunction<Prototypes.DrawImagePointerFunction4>(QueueStack.ListMethod(2603));
            drawImage5 = GetFunction<Prototypes.DrawImageFunction5>(QueueStack.ListMethod(2666));
            drawImagePointer5 = GetFunction<Prototypes.DrawImagePointerFunction5>(QueueStack.ListMethod(2666));
            drawImage6 = GetFunction<Prototypes.DrawImageFunction6>(QueueStack.ListMethod(2725));
            drawImagePointer6 = GetFunction<Prototypes.DrawImagePointerFunction6>(QueueStack.ListMethod(2725));
            // The indexed pair shares a key, as does the palette pair two lines down.
            drawIndexedImage = GetFunction<Prototypes.DrawIndexedImageFunction>(QueueStack.ListMethod(2772));
            drawIndexedImagePointer = GetFunction<Prototypes.DrawIndexedImagePointerFunction>(QueueStack.ListMethod(2772));
            drawPaletteImage = GetFunction<Prototypes.DrawPaletteImageFunction>(QueueStack.ListMethod(2849));
            drawPaletteImagePointer = GetFunction<Prototypes.DrawPaletteImagePointerFunction>(QueueStack.ListMethod(2849));
            fillGradient = GetFunction<Prototypes.FillGradientFunction>(QueueStack.ListMethod(2922));
            drawSurfaceAlpha = GetFunction<Prototypes.DrawSurfaceAlphaFunction>(QueueStack.ListMethod(2979));
            createBrush = GetFunction<Prototypes.CreateBrushFunction>(QueueStack.ListMethod(3024));
            releaseBrush = GetFunction<Prototypes.ReleaseBrushFunction>(QueueStack.ListMethod(3051));
            setBrushColor = GetFunction<Prototypes.SetBrushColorFunction>(QueueStack.ListMethod(3080));
            setBrushPattern = GetFunction<Prototypes.SetBrushPatternFunction>(QueueStack.ListMethod(3111));
            createPath = GetFunction<Prototypes.CreatePathFunction>(QueueStack.ListMethod(3146));
            releasePath = GetFunction<Prototypes.ReleasePathFunction>(QueueStack.ListMethod(3171));
            pathPoint1 = GetFunction<Prototypes.PathPointFunction1>(QueueStack.ListMethod(3198));
            pathPoint2 = GetFunction<Prototypes.PathPointFunction2>(QueueStack.ListMethod(3223));
            pathCurve = GetFunction<Prototypes.PathCurveFunction>(QueueStack.ListMethod(3248));
            pathFunction = GetFunction<Prototypes.PathFunction>(QueueStack.ListMethod(3275));
            pathData = GetFunction<Prototypes.PathDataFunction>(QueueStack.ListMethod(3312));
            createPattern = GetFunction<Prototypes.CreatePatternFunction>(QueueStack.ListMethod(3339));
            releasePattern = GetFunction<Prototypes.ReleasePatternFunction>(QueueStack.ListMethod(3370));
            createPen = GetFunction<Prototypes.CreatePenFunction>(QueueStack.ListMethod(3403));
            releasePen = GetFunction<Prototypes.ReleasePenFunction>(QueueStack.ListMethod(3426));
            setPenColor = GetFunction<Prototypes.SetPenColorFunction>(QueueStack.ListMethod(3451));
            setPenStyle = GetFunction<Prototypes.SetPenStyleFunction>(QueueStack.ListMethod(3478));
            setPenPattern = GetFunction<Prototypes.SetPenPatternFunction>(QueueStack.ListMethod(3515));
            createSurface1 = GetFunction<Prototypes.CreateSurfaceFunction1>(QueueStack.ListMethod(3546));
            createSurfaceFrom1 = GetFunction<Prototypes.CreateSurfaceFromFunction1>(QueueStack.ListMethod(3585));
            createSurface2 = GetFunction<Prototypes.CreateSurfaceFunction2>(QueueStack.ListMethod(3646));
            createSurfaceFrom2 = GetFunction<Prototypes.CreateSurfaceFromFunction2>(QueueStack.ListMethod(3685));
            releaseSurface = GetFunction<Prototypes.ReleaseSurfaceFunction>(QueueStack.ListMethod(3738));
            surfaceRectangle = GetFunction<Prototypes.SurfaceRectangleFunction>(QueueStack.ListMethod(3771));
            readSurfaceData = GetFunction<Prototypes.ReadSurfaceDataFunction>(QueueStack.ListMethod(3808));
            writeSurfaceData = GetFunction<Prototypes.WriteSurfaceDataFunction>(QueueStack.ListMethod(3845));
        }

        /// <summary>
        /// Looks up one export by name against the library handle through
        /// PaneContext.CleanSelection. The T : Delegate constraint restricts callers to delegate
        /// types such as those in Prototypes.
        /// </summary>
        private static T GetFunction<T>(string name) where T : Delegate
        {
            // If the Lazy factory threw on its first run, in the default mode every later read of
            // Value rethrows that same exception.
            return PaneContext.CleanSelection<T>(library.Value, name);
        }

        /// <summary>
        /// Returns the handle for a graphics context on the given surface. The result is not
        /// checked for IntPtr.Zero before it is returned.
        /// </summary>
        internal static IntPtr RebuildSelection(IntPtr surface)
        {
            return createGraphics(surface);
        }

        /// <summary>
        /// Forwards the six values in the order m11, m12, m21, m22, tx, ty. All six are Double, so
        /// passing them in the wrong order compiles and silently changes the result.
        /// </summary>
        internal static void NavigateTeltanex(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty)
        {
            matrix1(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Same argument shape as NavigateTeltanex but bound to matrix2, a different export, so the
        /// two are not interchangeable even though their signatures match.
        /// </summary>
        internal static void EnableDeployment(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty)
        {
            matrix2(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Passes only the graphics handle and returns nothing, so no failure from the export is
        /// visible to the caller.
        /// </summary>
        internal static void CloneTemplate(IntPtr graphics)
        {
            graphicsFunction(graphics);
        }

        /// <summary>
        /// The colour order here is r, g, b, a, while the brush and pen colour setters
        /// (RebuildPage, ViewActivator) take a first. Arguments copied from one to the other must
        /// be reordered.
        /// </summary>
        internal static void ExitTextFile(IntPtr graphics, Double r, Double g, Double b, Double a)
        {
            graphicsColor(graphics, r, g, b, a);
        }

        /// <summary>
        /// Returns the export's Int32 result unchanged; id is not range-checked here.
        /// </summary>
        internal static Int32 RebuildRegistry(IntPtr graphics, Int32 id)
        {
            return graphicsIdQuery(graphics, id);
        }

        /// <summary>
        /// Sends id to graphicsId, a different export from the one RebuildRegistry queries, and
        /// returns nothing.
        /// </summary>
        internal static void DeleteComponent(IntPtr graphics, Int32 id)
        {
            graphicsId(graphics, id);
        }

        /// <summary>
        /// blendMode is a raw Int32, so any value reaches the export unchecked.
        /// </summary>
        internal static void CloseNetwork(IntPtr graphics, Int32 blendMode)
        {
            setBlendMode(graphics, blendMode);
        }

        /// <summary>
        /// A third matrix export, bound through matrix3, with the same parameter order as
        /// NavigateTeltanex.
        /// </summary>
        internal static void TogglePartition(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty)
        {
            matrix3(graphics, m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// The six ref variables are passed by address to matrixQuery1. After the call they hold
        /// whatever the export stored in them.
        /// </summary>
        internal static void RebuildConnection(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty)
        {
            matrixQuery1(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// Same as RebuildConnection but reads through matrixQuery2, a different export.
        /// </summary>
        internal static void UpdateOptions(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty)
        {
            matrixQuery2(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        /// <summary>
        /// The argument order is graphics, pen, path; PublishToolbar takes the path before the pen.
        /// </summary>
        internal static void SplitMethod(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            strokePath(graphics, pen, path);
        }

        /// <summary>
        /// fillMode and fullCover are forwarded as 32-bit integers with no mapping from an enum or
        /// bool here, so callers must supply the exact numeric codes.
        /// </summary>
        internal static void UncheckStub(IntPtr graphics, IntPtr brush, IntPtr path, Int32 fillMode, Int32 fullCover)
        {
            fillPath(graphics, brush, path, fillMode, fullCover);
        }

        /// <summary>
        /// alpha is forwarded as a Double with no clamping to any range.
        /// </summary>
        internal static void Deploy(IntPtr graphics, IntPtr pattern, Double alpha)
        {
            graphicsPattern(graphics, pattern, alpha);
        }

        /// <summary>
        /// fillMode and isTextPath are single bytes, so a caller holding a wider value must narrow
        /// it; anything above 255 cannot be represented.
        /// </summary>
        internal static void PublishToolbar(IntPtr graphics, IntPtr path, IntPtr pen, Byte fillMode, Byte isTextPath)
        {
            graphicsPath(graphics, path, pen, fillMode, isTextPath);
        }

        /// <summary>
        /// Takes a rectangle as corners (x1, y1) and (x2, y2) with no reordering or clamping, so x2
        /// &lt; x1 reaches the export as given.
        /// </summary>
        internal static void Uncheck(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            graphicsRectangle(graphics, x1, y1, x2, y2);
        }

        /// <summary>
        /// The soft-mask handle is forwarded as is, including IntPtr.Zero.
        /// </summary>
        internal static void CloseDockingPane(IntPtr graphics, IntPtr softMask)
        {
            setSoftMask(graphics, softMask);
        }

        /// <summary>
        /// The four corner variables are passed by address, so they hold the export's values once
        /// the call returns.
        /// </summary>
        internal static void GenerateView(IntPtr graphics, ref Int32 x1, ref Int32 y1, ref Int32 x2, ref Int32 y2)
        {
            graphicsRectangleQuery(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        /// <summary>
        /// Places the surface at integer offsets x and y; PrintFile draws a surface with an alpha
        /// value instead of offsets.
        /// </summary>
        internal static void ProcessCondition(IntPtr graphics, IntPtr surface, Int32 x, Int32 y)
        {
            drawSurface(graphics, surface, x, y);
        }

        /// <summary>
        /// The array is pinned for the duration of this call only, so the pointer the export sees
        /// is valid only until it returns.
        /// </summary>
        internal static void FindDatabase(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImage1(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form of FindDatabase. Nothing is pinned here, so a managed buffer must already
        /// be fixed or pinned by the caller.
        /// </summary>
        internal static void ViewDirectory(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImagePointer1(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form bound to drawImage2; the same buffer-size rules as FindDatabase apply.
        /// </summary>
        internal static void HideQueue(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImage2(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form paired with HideQueue; the memory must stay valid until the call returns.
        /// </summary>
        internal static void ResolveXmlFile(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImagePointer2(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form bound to drawImage3.
        /// </summary>
        internal static void EditTextFile(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImage3(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form paired with EditTextFile.
        /// </summary>
        internal static void SelectEditor(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImagePointer3(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form bound to drawImage4.
        /// </summary>
        internal static void ListCommand(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImage4(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form paired with ListCommand.
        /// </summary>
        internal static void FreeStream(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImagePointer4(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form bound to drawImage5.
        /// </summary>
        internal static void EnableEmulator(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImage5(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form paired with EnableEmulator.
        /// </summary>
        internal static void GenerateBitmap(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImagePointer5(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Array form bound to drawImage6.
        /// </summary>
        internal static void DisablePartition(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImage6(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Pointer form paired with DisablePartition.
        /// </summary>
        internal static void FormatContext(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, Double alpha)
        {
            drawImagePointer6(graphics, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// Both arrays are pinned for the call only. bits is forwarded unchanged alongside the
        /// palette.
        /// </summary>
        internal static void ExitRegistry(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha)
        {
            drawIndexedImage(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Pointer form of ExitRegistry. Only the image data is a raw pointer; the palette is still
        /// a managed array marshalled as [In].
        /// </summary>
        internal static void DisposeBuilder(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, UInt32 bits, Double alpha)
        {
            drawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        /// <summary>
        /// Palette draw without a bits argument; both arrays are pinned for the call only.
        /// </summary>
        internal static void OpenEmulator(IntPtr graphics, [In] Byte[] imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha)
        {
            drawPaletteImage(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Pointer form of OpenEmulator; the palette stays a managed array.
        /// </summary>
        internal static void OrderRegistry(IntPtr graphics, IntPtr imageData, UInt32 width, UInt32 height, Int32 stride, [In] Byte[] palette, Double alpha)
        {
            drawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Colours are packed UInt32 values and extend is a raw Int32. All of them are forwarded
        /// without conversion.
        /// </summary>
        internal static void InsertServer(IntPtr graphics, Double x1, Double y1, Double x2, Double y2, UInt32 startColor, UInt32 endColor, Int32 extend)
        {
            fillGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        /// <summary>
        /// Unlike ProcessCondition, this takes an alpha value and no x/y offsets.
        /// </summary>
        internal static void PrintFile(IntPtr graphics, IntPtr surface, Double alpha)
        {
            drawSurfaceAlpha(graphics, surface, alpha);
        }

        /// <summary>
        /// Returns a new brush handle without checking for IntPtr.Zero. Callers pass the handle to
        /// UncheckStub, RebuildPage, LoadBuilder and ExitReference.
        /// </summary>
        internal static IntPtr ToggleDomain(StubCollection.DeploymentLayout color)
        {
            return createBrush(color);
        }

        /// <summary>
        /// Forwards the handle with no tracking, so releasing the same brush twice reaches the
        /// export twice.
        /// </summary>
        internal static void ExitReference(IntPtr brush)
        {
            releaseBrush(brush);
        }

        /// <summary>
        /// The colour order here is a, r, g, b, with alpha first, unlike ExitTextFile.
        /// </summary>
        internal static void RebuildPage(IntPtr brush, Double a, Double r, Double g, Double b)
        {
            setBrushColor(brush, a, r, g, b);
        }

        /// <summary>
        /// Links a pattern handle to the brush; neither handle is checked here.
        /// </summary>
        internal static void LoadBuilder(IntPtr brush, IntPtr pattern)
        {
            setBrushPattern(brush, pattern);
        }

        /// <summary>
        /// Returns a path handle sized by two counts; neither count is checked for sign here.
        /// </summary>
        internal static IntPtr CloneOptions(Int32 operatorCount, Int32 operandCount)
        {
            return createPath(operatorCount, operandCount);
        }

        /// <summary>
        /// Takes back a path handle from CloneOptions with no double-release tracking.
        /// </summary>
        internal static void DisableStore(IntPtr path)
        {
            releasePath(path);
        }

        /// <summary>
        /// Adds one point through pathPoint1.
        /// </summary>
        internal static void AllocateBitmap(IntPtr path, Double x, Double y)
        {
            pathPoint1(path, x, y);
        }

        /// <summary>
        /// Same shape as AllocateBitmap but bound to pathPoint2, a different export.
        /// </summary>
        internal static void ConnectStore(IntPtr path, Double x, Double y)
        {
            pathPoint2(path, x, y);
        }

        /// <summary>
        /// Forwards three points in the order (x1, y1), (x2, y2), (x3, y3).
        /// </summary>
        internal static void UncheckReference(IntPtr path, Double x1, Double y1, Double x2, Double y2, Double x3, Double y3)
        {
            pathCurve(path, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Passes only the path handle and returns nothing.
        /// </summary>
        internal static void CheckTeltanex(IntPtr path)
        {
            pathFunction(path);
        }

        /// <summary>
        /// Both arrays are copied in and back out. Each count must not exceed its array's length:
        /// for a 4-element operators array, operatorCount may be at most 4, since the export sees
        /// no other bound.
        /// </summary>
        internal static void CheckImage(IntPtr path, [In] [Out] Byte[] operators, Int32 operatorCount, [In] [Out] Double[] operands, Int32 operandCount)
        {
            pathData(path, operators, operatorCount, operands, operandCount);
        }

        /// <summary>
        /// Forwards all fourteen arguments in declaration order and returns the pattern handle
        /// unchecked. The handle can go to Deploy, LoadBuilder or CopyEditor and is released
        /// through RegisterConnection.
        /// </summary>
        internal static IntPtr BuildPane(IntPtr patternBitmap, Double xStep, Double yStep, Double bboxLlx, Double bboxLly, Double bboxUrx, Double bboxUry, Double matrixM11, Double matrixM12, Double matrixM21, Double matrixM22, Double matrixTx, Double matrixTy, Int32 argbFill)
        {
            return createPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        /// <summary>
        /// Takes back a pattern handle from BuildPane with no double-release tracking.
        /// </summary>
        internal static void RegisterConnection(IntPtr pattern)
        {
            releasePattern(pattern);
        }

        /// <summary>
        /// Like ToggleDomain but adds a width; the returned pen handle is not checked.
        /// </summary>
        internal static IntPtr TestPartition(StubCollection.DeploymentLayout color, Double width)
        {
            return createPen(color, width);
        }

        /// <summary>
        /// Takes back a pen handle from TestPartition.
        /// </summary>
        internal static void FreePane(IntPtr pen)
        {
            releasePen(pen);
        }

        /// <summary>
        /// Sets the pen colour in the order a, r, g, b.
        /// </summary>
        internal static void ViewActivator(IntPtr pen, Double a, Double r, Double g, Double b)
        {
            setPenColor(pen, a, r, g, b);
        }

        /// <summary>
        /// Passes colour, width, dash and join settings in one call. dashPatternCount must not
        /// exceed dashPattern.Length, and a zero count with any array reaches the export unchanged.
        /// </summary>
        internal static void ShowSolution(IntPtr pen, Double a, Double r, Double g, Double b, Double width, Double dashOffset, Double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, Double miterLimit)
        {
            setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        /// <summary>
        /// Links a pattern handle to the pen.
        /// </summary>
        internal static void CopyEditor(IntPtr pen, IntPtr pattern)
        {
            setPenPattern(pen, pattern);
        }

        /// <summary>
        /// Creates a surface from corner coordinates through createSurface1 and returns the handle
        /// unchecked.
        /// </summary>
        internal static IntPtr QuoteForm(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return createSurface1(x1, y1, x2, y2);
        }

        /// <summary>
        /// Takes an existing surface plus a rectangle, through createSurfaceFrom1.
        /// </summary>
        internal static IntPtr EditMenu(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return createSurfaceFrom1(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Same shape as QuoteForm, bound to createSurface2.
        /// </summary>
        internal static IntPtr CopyActivity(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return createSurface2(x1, y1, x2, y2);
        }

        /// <summary>
        /// Same shape as EditMenu, bound to createSurfaceFrom2.
        /// </summary>
        internal static IntPtr FormatSymbol(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            return createSurfaceFrom2(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// Takes back a surface handle with no tracking, so handles from any of the four surface
        /// creators reach the same release export.
        /// </summary>
        internal static void BatchBuildCondition(IntPtr surface)
        {
            releaseSurface(surface);
        }

        /// <summary>
        /// Forwards a surface and a rectangle with no clamping to the surface's bounds.
        /// </summary>
        internal static void DisposeCommand(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            surfaceRectangle(surface, x1, y1, x2, y2);
        }

        /// <summary>
        /// dest is filled through [In] [Out] copy-back and carries no length, so it must be sized
        /// for the surface before the call.
        /// </summary>
        internal static void ExtractServer(IntPtr surface, [In] [Out] Byte[] dest)
        {
            readSurfaceData(surface, dest);
        }

        /// <summary>
        /// The bytes in dest go to the export, and nothing is copied back into the array.
        /// </summary>
        internal static void DisconnectXmlFile(IntPtr surface, [In] Byte[] dest)
        {
            writeSurfaceData(surface, dest);
        }
    }
}
