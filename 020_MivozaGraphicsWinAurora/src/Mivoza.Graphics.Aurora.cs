/*
 * Binds a native drawing library's exported functions to managed delegates and exposes each one as
 * an internal static method. The library handle is loaded lazily through
 * PartitionLoader.UpdateGroup<AuroraNative>, and every static delegate field is filled in the type
 * initializer by GetFunction, which passes that handle and an entry name from
 * XmlFileToken.UpdateGroup to PartitionLoader.CheckStub. The internal methods forward their
 * arguments unchanged and add no checks, so handles, counts and arrays reach the native side
 * exactly as callers give them. Graphics contexts, surfaces, paths, brushes, pens and patterns
 * come back as bare IntPtr values that callers pass from call to call; nothing here tracks or
 * frees them.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// A static-only holder. The first access to any member runs the type initializer, which loads
    /// the library and resolves every entry point at once, not one at a time as each method is
    /// first called.
    /// </summary>
    internal class AuroraNative
    {
        private const string LibraryName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Must stay above the delegate fields: static initializers run in textual order, and
        /// GetFunction reads libraryHandle.Value. If this line moved below them, the field would
        /// still be null when the first GetFunction ran, and the type initializer would throw a
        /// NullReferenceException. Lazy&lt;T&gt; in its default mode runs the factory once even
        /// under concurrent access. Because the fields below force .Value during type
        /// initialization, the laziness only delays loading until the class is first touched.
        /// </summary>
        private static readonly Lazy<IntPtr> libraryHandle = new Lazy<IntPtr>(() => PartitionLoader.UpdateGroup<AuroraNative>(XmlFileToken.UpdateGroup(3882)));
        /// <summary>
        /// One delegate per native entry point, resolved eagerly. Any exception thrown here by
        /// XmlFileToken.UpdateGroup or CheckStub escapes the type initializer. Every later use of
        /// any AuroraNative member then throws TypeInitializationException, and the class stays
        /// unusable for the rest of the process.
        /// </summary>
        private static Delegates.CreateGraphicsFunction createGraphics = GetFunction<Delegates.CreateGraphicsFunction>(XmlFileToken.UpdateGroup(1589));
        private static Delegates.SetTransformFunction setTransform = GetFunction<Delegates.SetTransformFunction>(XmlFileToken.UpdateGroup(1622));
        private static Delegates.MultiplyTransformFunction multiplyTransform = GetFunction<Delegates.MultiplyTransformFunction>(XmlFileToken.UpdateGroup(1679));
        private static Delegates.DestroyGraphicsFunction destroyGraphics = GetFunction<Delegates.DestroyGraphicsFunction>(XmlFileToken.UpdateGroup(1738));
        private static Delegates.ClearGraphicsFunction clearGraphics = GetFunction<Delegates.ClearGraphicsFunction>(XmlFileToken.UpdateGroup(1773));
        private static Delegates.SaveStateFunction saveState = GetFunction<Delegates.SaveStateFunction>(XmlFileToken.UpdateGroup(1804));
        private static Delegates.RestoreStateFunction restoreState = GetFunction<Delegates.RestoreStateFunction>(XmlFileToken.UpdateGroup(1859));
        private static Delegates.SetBlendModeFunction setBlendMode = GetFunction<Delegates.SetBlendModeFunction>(XmlFileToken.UpdateGroup(1920));
        private static Delegates.ApplyTransformFunction applyTransform = GetFunction<Delegates.ApplyTransformFunction>(XmlFileToken.UpdateGroup(1965));
        private static Delegates.GetTransformFunction getTransform = GetFunction<Delegates.GetTransformFunction>(XmlFileToken.UpdateGroup(2004));
        private static Delegates.GetDeviceTransformFunction getDeviceTransform = GetFunction<Delegates.GetDeviceTransformFunction>(XmlFileToken.UpdateGroup(2061));
        private static Delegates.StrokePathFunction strokePath = GetFunction<Delegates.StrokePathFunction>(XmlFileToken.UpdateGroup(2100));
        private static Delegates.FillPathFunction fillPath = GetFunction<Delegates.FillPathFunction>(XmlFileToken.UpdateGroup(2141));
        private static Delegates.PaintPatternFunction paintPattern = GetFunction<Delegates.PaintPatternFunction>(XmlFileToken.UpdateGroup(2178));
        private static Delegates.ClipPathFunction clipPath = GetFunction<Delegates.ClipPathFunction>(XmlFileToken.UpdateGroup(2237));
        private static Delegates.ClipRectangleFunction clipRectangle = GetFunction<Delegates.ClipRectangleFunction>(XmlFileToken.UpdateGroup(2280));
        private static Delegates.SetSoftMaskFunction setSoftMask = GetFunction<Delegates.SetSoftMaskFunction>(XmlFileToken.UpdateGroup(2333));
        private static Delegates.GetClipBoundsFunction getClipBounds = GetFunction<Delegates.GetClipBoundsFunction>(XmlFileToken.UpdateGroup(2376));
        private static Delegates.DrawSurfaceFunction drawSurface = GetFunction<Delegates.DrawSurfaceFunction>(XmlFileToken.UpdateGroup(2423));
        /// <summary>
        /// Each Bytes field and its Pointer partner pass the same argument to
        /// XmlFileToken.UpdateGroup, so both bind to the same entry name. They differ only in how
        /// imageData is marshaled, a managed array versus a raw address. The same pairing holds for
        /// DrawImage2 through DrawImage6 and for the indexed and palette fields.
        /// </summary>
        private static Delegates.DrawImage1BytesFunction drawImage1Bytes = GetFunction<Delegates.DrawImage1BytesFunction>(XmlFileToken.UpdateGroup(2466));
        private static Delegates.DrawImage1PointerFunction drawImage1Pointer = GetFunction<Delegates.DrawImage1PointerFunction>(XmlFileToken.UpdateGroup(2466));
        private static Delegates.DrawImage2BytesFunction drawImage2Bytes = GetFunction<Delegates.DrawImage2BytesFunction>(XmlFileToken.UpdateGroup(2511));
        private static Delegates.DrawImage2PointerFunction drawImage2Pointer = GetFunction<Delegates.DrawImage2PointerFunction>(XmlFileToken.UpdateGroup(2511));
        private static Delegates.DrawImage3BytesFunction drawImage3Bytes = GetFunction<Delegates.DrawImage3BytesFunction>(XmlFileToken.UpdateGroup(2556));
        private static Delegates.DrawImage3PointerFunction drawImage3Pointer = GetFunction<Delegates.DrawImage3PointerFunction>(XmlFileToken.UpdateGroup(2556));
        private static Delegates.DrawImage4BytesFunction drawImage4Bytes = GetFunction<Delegates.DrawImage4BytesFunction>(XmlFileToken.UpdateGroup(2603));
        private static Delegates.DrawImage4PointerFunction drawImage4Pointer = GetFunction<Delegates.DrawImage4PointerFunction>(XmlFileToken.UpdateGroup(2603));
        private static Delegates.DrawImage5BytesFunction drawImage5Bytes = GetFunction<Delegates.DrawImage5BytesFunction>(XmlFileToken.UpdateGroup(2666));
        private static Delegates.DrawImage5PointerFunction drawImage5Pointer = GetFunction<Delegates.DrawImage5PointerFunction>(XmlFileToken.UpdateGroup(2666));
        private static Delegates.DrawImage6BytesFunction drawImage6Bytes = GetFunction<Delegates.DrawImage6BytesFunction>(XmlFileToken.UpdateGroup(2725));
        private static Delegates.DrawImage6PointerFunction drawImage6Pointer = GetFunction<Delegates.DrawImage6PointerFunction>(XmlFileToken.UpdateGroup(2725));
        private static Delegates.DrawIndexedImageBytesFunction drawIndexedImageBytes = GetFunction<Delegates.DrawIndexedImageBytesFunction>(XmlFileToken.UpdateGroup(2772));
        private static Delegates.DrawIndexedImagePointerFunction drawIndexedImagePointer = GetFunction<Delegates.DrawIndexedImagePointerFunction>(XmlFileToken.UpdateGroup(2772));
        private static Delegates.DrawPaletteImageBytesFunction drawPaletteImageBytes = GetFunction<Delegates.DrawPaletteImageBytesFunction>(XmlFileToken.UpdateGroup(2849));
        private static Delegates.DrawPaletteImagePointerFunction drawPaletteImagePointer = GetFunction<Delegates.DrawPaletteImagePointerFunction>(XmlFileToken.UpdateGroup(2849));
        private static Delegates.FillAxialGradientFunction fillAxialGradient = GetFunction<Delegates.FillAxialGradientFunction>(XmlFileToken.UpdateGroup(2922));
        private static Delegates.CompositeSurfaceFunction compositeSurface = GetFunction<Delegates.CompositeSurfaceFunction>(XmlFileToken.UpdateGroup(2979));
        private static Delegates.CreateSolidBrushFunction createSolidBrush = GetFunction<Delegates.CreateSolidBrushFunction>(XmlFileToken.UpdateGroup(3024));
        private static Delegates.DestroyBrushFunction destroyBrush = GetFunction<Delegates.DestroyBrushFunction>(XmlFileToken.UpdateGroup(3051));
        private static Delegates.SetBrushColorFunction setBrushColor = GetFunction<Delegates.SetBrushColorFunction>(XmlFileToken.UpdateGroup(3080));
        private static Delegates.SetBrushPatternFunction setBrushPattern = GetFunction<Delegates.SetBrushPatternFunction>(XmlFileToken.UpdateGroup(3111));
        private static Delegates.CreatePathFunction createPath = GetFunction<Delegates.CreatePathFunction>(XmlFileToken.UpdateGroup(3146));
        private static Delegates.DestroyPathFunction destroyPath = GetFunction<Delegates.DestroyPathFunction>(XmlFileToken.UpdateGroup(3171));
        private static Delegates.MoveToFunction moveTo = GetFunction<Delegates.MoveToFunction>(XmlFileToken.UpdateGroup(3198));
        private static Delegates.LineToFunction lineTo = GetFunction<Delegates.LineToFunction>(XmlFileToken.UpdateGroup(3223));
        private static Delegates.CurveToFunction curveTo = GetFunction<Delegates.CurveToFunction>(XmlFileToken.UpdateGroup(3248));
        private static Delegates.ClosePathFunction closePath = GetFunction<Delegates.ClosePathFunction>(XmlFileToken.UpdateGroup(3275));
        private static Delegates.AppendPathDataFunction appendPathData = GetFunction<Delegates.AppendPathDataFunction>(XmlFileToken.UpdateGroup(3312));
        private static Delegates.CreateTilingPatternFunction createTilingPattern = GetFunction<Delegates.CreateTilingPatternFunction>(XmlFileToken.UpdateGroup(3339));
        private static Delegates.DestroyPatternFunction destroyPattern = GetFunction<Delegates.DestroyPatternFunction>(XmlFileToken.UpdateGroup(3370));
        private static Delegates.CreatePenFunction createPen = GetFunction<Delegates.CreatePenFunction>(XmlFileToken.UpdateGroup(3403));
        private static Delegates.DestroyPenFunction destroyPen = GetFunction<Delegates.DestroyPenFunction>(XmlFileToken.UpdateGroup(3426));
        private static Delegates.SetPenColorFunction setPenColor = GetFunction<Delegates.SetPenColorFunction>(XmlFileToken.UpdateGroup(3451));
        private static Delegates.SetPenStyleFunction setPenStyle = GetFunction<Delegates.SetPenStyleFunction>(XmlFileToken.UpdateGroup(3478));
        private static Delegates.SetPenPatternFunction setPenPattern = GetFunction<Delegates.SetPenPatternFunction>(XmlFileToken.UpdateGroup(3515));
        private static Delegates.CreateSurfaceFunction createSurface = GetFunction<Delegates.CreateSurfaceFunction>(XmlFileToken.UpdateGroup(3546));
        private static Delegates.CreateSurfaceRegionFunction createSurfaceRegion = GetFunction<Delegates.CreateSurfaceRegionFunction>(XmlFileToken.UpdateGroup(3585));
        private static Delegates.CreateMaskSurfaceFunction createMaskSurface = GetFunction<Delegates.CreateMaskSurfaceFunction>(XmlFileToken.UpdateGroup(3646));
        private static Delegates.CreateMaskSurfaceRegionFunction createMaskSurfaceRegion = GetFunction<Delegates.CreateMaskSurfaceRegionFunction>(XmlFileToken.UpdateGroup(3685));
        private static Delegates.DestroySurfaceFunction destroySurface = GetFunction<Delegates.DestroySurfaceFunction>(XmlFileToken.UpdateGroup(3738));
        private static Delegates.ClearSurfaceRectangleFunction clearSurfaceRectangle = GetFunction<Delegates.ClearSurfaceRectangleFunction>(XmlFileToken.UpdateGroup(3771));
        private static Delegates.ReadSurfaceFunction readSurface = GetFunction<Delegates.ReadSurfaceFunction>(XmlFileToken.UpdateGroup(3808));
        private static Delegates.WriteSurfaceFunction writeSurface = GetFunction<Delegates.WriteSurfaceFunction>(XmlFileToken.UpdateGroup(3845));

        /// <summary>
        /// The T : class constraint admits delegate types. Reading libraryHandle.Value here is what
        /// triggers the library load on the first call. It is called only from the field
        /// initializers above, so it runs entirely inside the type initializer.
        /// </summary>
        private static T GetFunction<T>(string name) where T : class
        {
            return PartitionLoader.CheckStub<T>(libraryHandle.Value, name);
        }

        /// <summary>
        /// Takes a surface handle and returns the native result unchanged. An IntPtr.Zero is
        /// neither rejected going in nor detected coming out.
        /// </summary>
        internal static IntPtr CreateGraphics(IntPtr surface) => createGraphics(surface);

        /// <summary>
        /// SetTransform, MultiplyTransform and ApplyTransform share one signature, so calling the
        /// wrong one still compiles. All transform calls here use the order m11, m12, m21, m22, tx,
        /// ty. All six are doubles, so a swapped pair is not caught by the compiler.
        /// </summary>
        internal static void SetTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) => setTransform(graphics, m11, m12, m21, m22, tx, ty);

        internal static void MultiplyTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) => multiplyTransform(graphics, m11, m12, m21, m22, tx, ty);

        /// <summary>
        /// The IntPtr is passed by value, so the caller's variable still holds the same value after
        /// this returns.
        /// </summary>
        internal static void DestroyGraphics(IntPtr graphics) => destroyGraphics(graphics);

        /// <summary>
        /// Color channels go in r, g, b, a order here but in a, r, g, b order in SetBrushColor and
        /// SetPenColor. All are doubles, so mixing the orders compiles silently.
        /// </summary>
        internal static void ClearGraphics(IntPtr graphics, double r, double g, double b, double a) => clearGraphics(graphics, r, g, b, a);

        /// <summary>
        /// The int result is returned as the native side gives it. RestoreState takes an int id of
        /// the same type. Neither wrapper records or matches ids, so keeping saves and restores
        /// paired is left to the caller.
        /// </summary>
        internal static int SaveState(IntPtr graphics, int id) => saveState(graphics, id);

        internal static void RestoreState(IntPtr graphics, int id) => restoreState(graphics, id);

        internal static void SetBlendMode(IntPtr graphics, int blendMode) => setBlendMode(graphics, blendMode);

        internal static void ApplyTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) => applyTransform(graphics, m11, m12, m21, m22, tx, ty);

        /// <summary>
        /// The six components come back through ref parameters that the native call writes into. C#
        /// requires each ref argument to be definitely assigned before the call, so callers
        /// initialize them, for example to 0, first. GetDeviceTransform below has the identical
        /// shape.
        /// </summary>
        internal static void GetTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty) => getTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);

        internal static void GetDeviceTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty) => getDeviceTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);

        /// <summary>
        /// The argument order here is graphics, pen, path, while ClipPath takes graphics, path,
        /// pen. All are IntPtr, so a swapped pen and path compiles.
        /// </summary>
        internal static void StrokePath(IntPtr graphics, IntPtr pen, IntPtr path) => strokePath(graphics, pen, path);

        /// <summary>
        /// fillMode and fullCover travel as 32-bit ints here, while ClipPath sends its fillMode and
        /// isTextPath as single bytes. Each width follows its own delegate and must match that
        /// export.
        /// </summary>
        internal static void FillPath(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover) => fillPath(graphics, brush, path, fillMode, fullCover);

        /// <summary>
        /// alpha is forwarded as given. No clamping or range check happens on the managed side,
        /// here or in the image and CompositeSurface calls.
        /// </summary>
        internal static void PaintPattern(IntPtr graphics, IntPtr pattern, double alpha) => paintPattern(graphics, pattern, alpha);

        internal static void ClipPath(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath) => clipPath(graphics, path, pen, fillMode, isTextPath);

        /// <summary>
        /// Coordinates are ints here, unlike the double path coordinates. A caller converting from
        /// double needs an explicit cast, which truncates toward zero, so 2.9 becomes 2 and -2.9
        /// becomes -2.
        /// </summary>
        internal static void ClipRectangle(IntPtr graphics, int x1, int y1, int x2, int y2) => clipRectangle(graphics, x1, y1, x2, y2);

        internal static void SetSoftMask(IntPtr graphics, IntPtr softMask) => setSoftMask(graphics, softMask);

        /// <summary>
        /// The four ints are written back through ref, so they must be assigned before the call, as
        /// with GetTransform.
        /// </summary>
        internal static void GetClipBounds(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2) => getClipBounds(graphics, ref x1, ref y1, ref x2, ref y2);

        /// <summary>
        /// Places a whole surface at integer offsets x and y, with no alpha argument.
        /// CompositeSurface is the call that takes an alpha.
        /// </summary>
        internal static void DrawSurface(IntPtr graphics, IntPtr surface, int x, int y) => drawSurface(graphics, surface, x, y);

        /// <summary>
        /// Overloads are chosen by the argument's static type. A byte[] binds here, and an IntPtr
        /// binds to the next overload. A literal null also binds here, because null converts to
        /// byte[] but not to the IntPtr struct. The [In] on this wrapper has no marshaling effect;
        /// the attribute on the matching delegate is what the interop marshaler reads.
        /// </summary>
        internal static void DrawImage1(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) => drawImage1Bytes(graphics, imageData, width, height, stride, alpha);

        /// <summary>
        /// The raw address crosses as is. The caller must keep the memory valid and unmoved until
        /// the call returns, and only width, height and stride describe its extent.
        /// </summary>
        internal static void DrawImage1(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) => drawImage1Pointer(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage2(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) => drawImage2Bytes(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage2(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) => drawImage2Pointer(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage3(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) => drawImage3Bytes(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage3(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) => drawImage3Pointer(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage4(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) => drawImage4Bytes(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage4(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) => drawImage4Pointer(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage5(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) => drawImage5Bytes(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage5(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) => drawImage5Pointer(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage6(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) => drawImage6Bytes(graphics, imageData, width, height, stride, alpha);

        internal static void DrawImage6(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) => drawImage6Pointer(graphics, imageData, width, height, stride, alpha);

        /// <summary>
        /// Even in the pointer overload, palette is always a managed byte[]. Only a pointer to its
        /// first element crosses the boundary, not its length, so the palette must hold at least as
        /// many bytes as the native side reads.
        /// </summary>
        internal static void DrawIndexedImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha) => drawIndexedImageBytes(graphics, imageData, width, height, stride, palette, bits, alpha);

        internal static void DrawIndexedImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha) => drawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);

        /// <summary>
        /// Same shape as DrawIndexedImage but without the bits argument. Both overloads still take
        /// the palette as a managed array.
        /// </summary>
        internal static void DrawPaletteImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha) => drawPaletteImageBytes(graphics, imageData, width, height, stride, palette, alpha);

        internal static void DrawPaletteImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha) => drawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);

        /// <summary>
        /// The endpoints are doubles, while the two colors travel as uint values and extend as an
        /// int. All are forwarded untouched.
        /// </summary>
        internal static void FillAxialGradient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend) => fillAxialGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);

        internal static void CompositeSurface(IntPtr graphics, IntPtr surface, double alpha) => compositeSurface(graphics, surface, alpha);

        /// <summary>
        /// The color arrives as a DriveDictionary.MethodLoader, the same type CreatePen takes. Its
        /// marshaled form is set by the delegate declaration and must match the export.
        /// </summary>
        internal static IntPtr CreateSolidBrush(DriveDictionary.MethodLoader color) => createSolidBrush(color);

        internal static void DestroyBrush(IntPtr brush) => destroyBrush(brush);

        /// <summary>
        /// Alpha comes first here, the same order as SetPenColor but the reverse of ClearGraphics.
        /// </summary>
        internal static void SetBrushColor(IntPtr brush, double a, double r, double g, double b) => setBrushColor(brush, a, r, g, b);

        internal static void SetBrushPattern(IntPtr brush, IntPtr pattern) => setBrushPattern(brush, pattern);

        /// <summary>
        /// The two counts go straight to the native side, and the returned handle is not recorded.
        /// Pairing it with a later DestroyPath call is left to the caller.
        /// </summary>
        internal static IntPtr CreatePath(int operatorCount, int operandCount) => createPath(operatorCount, operandCount);

        internal static void DestroyPath(IntPtr path) => destroyPath(path);

        internal static void MoveTo(IntPtr path, double x, double y) => moveTo(path, x, y);

        internal static void LineTo(IntPtr path, double x, double y) => lineTo(path, x, y);

        /// <summary>
        /// Takes three x, y pairs as six positional doubles, so the pair order is fixed by position
        /// alone.
        /// </summary>
        internal static void CurveTo(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3) => curveTo(path, x1, y1, x2, y2, x3, y3);

        internal static void ClosePath(IntPtr path) => closePath(path);

        /// <summary>
        /// Only pointers to the arrays cross the boundary. operatorCount and operandCount should
        /// therefore not exceed the arrays' lengths. [In, Out] asks the marshaler to carry any
        /// native changes back into both arrays after the call.
        /// </summary>
        internal static void AppendPathData(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount) => appendPathData(path, operators, operatorCount, operands, operandCount);

        /// <summary>
        /// Fourteen positional parameters, twelve of them consecutive doubles: two steps, four box
        /// values and six matrix values. A transposed pair compiles, so callers must match this
        /// order exactly.
        /// </summary>
        internal static IntPtr CreateTilingPattern(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill) => createTilingPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);

        internal static void DestroyPattern(IntPtr pattern) => destroyPattern(pattern);

        /// <summary>
        /// Takes the same color type as CreateSolidBrush plus a double width. The returned handle
        /// is untracked, like every Create result here.
        /// </summary>
        internal static IntPtr CreatePen(DriveDictionary.MethodLoader color, double width) => createPen(color, width);

        internal static void DestroyPen(IntPtr pen) => destroyPen(pen);

        internal static void SetPenColor(IntPtr pen, double a, double r, double g, double b) => setPenColor(pen, a, r, g, b);

        /// <summary>
        /// dashPattern has no [In] or [Out]; a plain array parameter defaults to in-only
        /// marshaling. Its length is not sent, so dashPatternCount carries it. For dashes {3, 2},
        /// the count is 2. This call also carries its own a, r, g, b color.
        /// </summary>
        internal static void SetPenStyle(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit) => setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);

        internal static void SetPenPattern(IntPtr pen, IntPtr pattern) => setPenPattern(pen, pattern);

        /// <summary>
        /// CreateMaskSurface has the identical int signature, so the two can be swapped without a
        /// compile error.
        /// </summary>
        internal static IntPtr CreateSurface(int x1, int y1, int x2, int y2) => createSurface(x1, y1, x2, y2);

        /// <summary>
        /// Takes an existing surface plus four ints and returns a new handle. The wrapper does not
        /// relate the lifetime of the new handle to that of the surface passed in.
        /// </summary>
        internal static IntPtr CreateSurfaceRegion(IntPtr surface, int x1, int y1, int x2, int y2) => createSurfaceRegion(surface, x1, y1, x2, y2);

        internal static IntPtr CreateMaskSurface(int x1, int y1, int x2, int y2) => createMaskSurface(x1, y1, x2, y2);

        internal static IntPtr CreateMaskSurfaceRegion(IntPtr surface, int x1, int y1, int x2, int y2) => createMaskSurfaceRegion(surface, x1, y1, x2, y2);

        internal static void DestroySurface(IntPtr surface) => destroySurface(surface);

        /// <summary>
        /// Uses the same four-int coordinate shape as CreateSurface and ClipRectangle.
        /// </summary>
        internal static void ClearSurfaceRectangle(IntPtr surface, int x1, int y1, int x2, int y2) => clearSurfaceRectangle(surface, x1, y1, x2, y2);

        /// <summary>
        /// The caller allocates dest, and its length is not sent. [In, Out] makes the marshaler
        /// copy the native writes back into the managed array.
        /// </summary>
        internal static void ReadSurface(IntPtr surface, [In, Out] byte[] dest) => readSurface(surface, dest);

        /// <summary>
        /// Despite the parameter name dest, the array is marked [In], so data flows only from the
        /// managed array to the native side.
        /// </summary>
        internal static void WriteSurface(IntPtr surface, [In] byte[] dest) => writeSurface(surface, dest);

        /// <summary>
        /// Signatures for every entry point, in an order unrelated to the field list above. The
        /// marshaler reads these declarations, not the wrapper methods, so parameter types, widths,
        /// attributes and order must match each native export exactly.
        /// </summary>
        private class Delegates
        {
            /// <summary>
            /// Every delegate here uses Cdecl, under which the caller cleans up the stack. A
            /// signature that disagrees with the export unbalances the stack on each call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MoveToFunction(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceRegionFunction(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage5PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateTilingPatternFunction(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            /// <summary>
            /// fillMode and isTextPath are one-byte values, narrower than the int fillMode in
            /// FillPathFunction.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipPathFunction(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushColorFunction(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage1PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// Both arrays are in-only, and neither length crosses the boundary; the sizes come
            /// from width, height, stride and the palette contents.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImageBytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage2BytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawSurfaceFunction(IntPtr graphics, IntPtr surface, int x, int y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateMaskSurfaceFunction(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenColorFunction(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// Each ref double marshals as a pointer to a double, which the native function fills
            /// in place.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetDeviceTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            /// <summary>
            /// The parameter type DriveDictionary.MethodLoader decides how the color is laid out
            /// for the native call.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSolidBrushFunction(DriveDictionary.MethodLoader color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MultiplyTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFunction(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StrokePathFunction(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClosePathFunction(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroySurfaceFunction(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage6BytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyBrushFunction(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImageBytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CompositeSurfaceFunction(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenPatternFunction(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage1BytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage3BytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RestoreStateFunction(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPathFunction(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ApplyTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPenFunction(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage2PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPatternFunction(IntPtr pattern);

            /// <summary>
            /// Each ref int marshals as a pointer to an int that the native side writes.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetClipBoundsFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CurveToFunction(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage4PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// The only delegate here that takes an int and returns one. The wrapper passes the
            /// result through untouched.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int SaveStateFunction(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateMaskSurfaceRegionFunction(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetSoftMaskFunction(IntPtr graphics, IntPtr softMask);

            /// <summary>
            /// Both arrays are in-and-out, so native edits to operators or operands are copied back
            /// when the call returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppendPathDataFunction(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaintPatternFunction(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePenFunction(DriveDictionary.MethodLoader color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearGraphicsFunction(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipRectangleFunction(IntPtr graphics, int x1, int y1, int x2, int y2);

            /// <summary>
            /// The double[] carries no direction attribute and therefore uses the default in-only
            /// marshaling.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenStyleFunction(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage4BytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillAxialGradientFunction(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBlendModeFunction(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyGraphicsFunction(IntPtr graphics);

            /// <summary>
            /// Returns a native handle as IntPtr. A failure is reported only through whatever value
            /// comes back.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateGraphicsFunction(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearSurfaceRectangleFunction(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage6PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage5BytesFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// The array is in-only; no native changes are expected back through it.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WriteSurfaceFunction(IntPtr surface, [In] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePathFunction(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineToFunction(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushPatternFunction(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage3PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPathFunction(IntPtr path);

            /// <summary>
            /// The only surface call whose array is marked both [In] and [Out], so data the native
            /// side writes reaches the caller's array.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReadSurfaceFunction(IntPtr surface, [In, Out] byte[] dest);
        }
    }
}
