/*
 * Exposes a native 2D drawing library to the rest of the assembly as internal static methods, each
 * forwarding its arguments unchanged, in order, to one unmanaged function. The static initializers
 * run top to bottom on first use of the class. The first LoadFunction call forces the lazy
 * libraryHandle, and then every delegate field is bound by passing that handle and a name from
 * ViewInvoker.NavigateActivity to AddinResolver.ReduceNetwork. Native objects (graphics contexts,
 * brushes, pens, paths, patterns, surfaces) pass through the wrappers as raw IntPtr handles that
 * the class never stores or frees. The nested NativeDelegates class fixes the Cdecl signatures
 * that govern how each argument is marshaled.
 */
using System;
using System.Runtime.InteropServices;
namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Holds only static state: one library handle and one bound delegate per native function.
    /// Touching any member runs every field initializer once, so all lookups happen together before
    /// the first wrapper call returns.
    /// </summary>
    internal class WindowSettings
    {
        private const string LibraryName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Must stay the first static field that LoadFunction depends on. C# runs static field
        /// initializers in textual order, so moving this below createGraphics would leave it null
        /// when LoadFunction reads .Value, and type initialization would throw. Lazy&lt;T&gt; built
        /// from a factory alone uses thread-safe execution-and-publication mode, so the factory
        /// runs at most once even if two threads start type initialization.
        /// </summary>
        private static readonly Lazy<IntPtr> libraryHandle =
                new Lazy<IntPtr>(() => AddinResolver.NavigateActivity<WindowSettings>(ViewInvoker.NavigateActivity(3882)));

        /// <summary>
        /// This first LoadFunction call is what forces libraryHandle.Value. Because every delegate
        /// is resolved eagerly here rather than on first call, one failed lookup anywhere in the
        /// list surfaces as a TypeInitializationException. After that, every later use of
        /// WindowSettings fails too, not just the wrapper for the function that was missing.
        /// </summary>
        private static NativeDelegates.CreateGraphicsProc createGraphics =
                LoadFunction<NativeDelegates.CreateGraphicsProc>(ViewInvoker.NavigateActivity(1589));

        private static NativeDelegates.SetMatrix1Proc setMatrix1 =
                LoadFunction<NativeDelegates.SetMatrix1Proc>(ViewInvoker.NavigateActivity(1622));

        private static NativeDelegates.SetMatrix2Proc setMatrix2 =
                LoadFunction<NativeDelegates.SetMatrix2Proc>(ViewInvoker.NavigateActivity(1679));

        /// <summary>
        /// Bound alongside createGraphics. Callers receive the graphics IntPtr from RegisterMemory
        /// and hand it back through PrintDialog; nothing here pairs them automatically.
        /// </summary>
        private static NativeDelegates.ReleaseGraphicsProc releaseGraphics =
                LoadFunction<NativeDelegates.ReleaseGraphicsProc>(ViewInvoker.NavigateActivity(1738));

        private static NativeDelegates.ClearGraphicsProc clearGraphics =
                LoadFunction<NativeDelegates.ClearGraphicsProc>(ViewInvoker.NavigateActivity(1773));

        /// <summary>
        /// SaveStateProc returns an int, and RegisterImage passes it back to the caller untouched.
        /// ConnectToolbox takes an int id in the same position through restoreState.
        /// </summary>
        private static NativeDelegates.SaveStateProc saveState =
                LoadFunction<NativeDelegates.SaveStateProc>(ViewInvoker.NavigateActivity(1804));

        private static NativeDelegates.RestoreStateProc restoreState =
                LoadFunction<NativeDelegates.RestoreStateProc>(ViewInvoker.NavigateActivity(1859));

        private static NativeDelegates.SetBlendModeProc setBlendMode =
                LoadFunction<NativeDelegates.SetBlendModeProc>(ViewInvoker.NavigateActivity(1920));

        private static NativeDelegates.SetMatrix3Proc setMatrix3 =
                LoadFunction<NativeDelegates.SetMatrix3Proc>(ViewInvoker.NavigateActivity(1965));

        /// <summary>
        /// getMatrix1 and getMatrix2 take ref doubles, so the caller's six variables are passed by
        /// address and the native side can write all six values back in one call.
        /// </summary>
        private static NativeDelegates.GetMatrix1Proc getMatrix1 =
                LoadFunction<NativeDelegates.GetMatrix1Proc>(ViewInvoker.NavigateActivity(2004));

        private static NativeDelegates.GetMatrix2Proc getMatrix2 =
                LoadFunction<NativeDelegates.GetMatrix2Proc>(ViewInvoker.NavigateActivity(2061));

        private static NativeDelegates.StrokePathProc strokePath =
                LoadFunction<NativeDelegates.StrokePathProc>(ViewInvoker.NavigateActivity(2100));

        private static NativeDelegates.FillPathProc fillPath =
                LoadFunction<NativeDelegates.FillPathProc>(ViewInvoker.NavigateActivity(2141));

        private static NativeDelegates.FillPatternProc fillPattern =
                LoadFunction<NativeDelegates.FillPatternProc>(ViewInvoker.NavigateActivity(2178));

        private static NativeDelegates.ClipPathProc clipPath =
                LoadFunction<NativeDelegates.ClipPathProc>(ViewInvoker.NavigateActivity(2237));

        private static NativeDelegates.ClipRectangleProc clipRectangle =
                LoadFunction<NativeDelegates.ClipRectangleProc>(ViewInvoker.NavigateActivity(2280));

        private static NativeDelegates.SetSoftMaskProc setSoftMask =
                LoadFunction<NativeDelegates.SetSoftMaskProc>(ViewInvoker.NavigateActivity(2333));

        private static NativeDelegates.GetClipBoundsProc getClipBounds =
                LoadFunction<NativeDelegates.GetClipBoundsProc>(ViewInvoker.NavigateActivity(2376));

        private static NativeDelegates.DrawSurfaceProc drawSurface =
                LoadFunction<NativeDelegates.DrawSurfaceProc>(ViewInvoker.NavigateActivity(2423));

        /// <summary>
        /// The array and pointer variants of each image-drawing function are resolved from the same
        /// NavigateActivity argument (2466 here, 2511, 2556, 2603, 2666 and 2725 below). Both
        /// delegates therefore bind the same native export. They differ only in the managed
        /// signature used to pass the pixel buffer.
        /// </summary>
        private static NativeDelegates.DrawImage1ArrayProc drawImage1Array =
                LoadFunction<NativeDelegates.DrawImage1ArrayProc>(ViewInvoker.NavigateActivity(2466));

        private static NativeDelegates.DrawImage1PointerProc drawImage1Pointer =
                LoadFunction<NativeDelegates.DrawImage1PointerProc>(ViewInvoker.NavigateActivity(2466));

        private static NativeDelegates.DrawImage2ArrayProc drawImage2Array =
                LoadFunction<NativeDelegates.DrawImage2ArrayProc>(ViewInvoker.NavigateActivity(2511));

        private static NativeDelegates.DrawImage2PointerProc drawImage2Pointer =
                LoadFunction<NativeDelegates.DrawImage2PointerProc>(ViewInvoker.NavigateActivity(2511));

        private static NativeDelegates.DrawImage3ArrayProc drawImage3Array =
                LoadFunction<NativeDelegates.DrawImage3ArrayProc>(ViewInvoker.NavigateActivity(2556));

        private static NativeDelegates.DrawImage3PointerProc drawImage3Pointer =
                LoadFunction<NativeDelegates.DrawImage3PointerProc>(ViewInvoker.NavigateActivity(2556));

        private static NativeDelegates.DrawImage4ArrayProc drawImage4Array =
                LoadFunction<NativeDelegates.DrawImage4ArrayProc>(ViewInvoker.NavigateActivity(2603));

        private static NativeDelegates.DrawImage4PointerProc drawImage4Pointer =
                LoadFunction<NativeDelegates.DrawImage4PointerProc>(ViewInvoker.NavigateActivity(2603));

        private static NativeDelegates.DrawImage5ArrayProc drawImage5Array =
                LoadFunction<NativeDelegates.DrawImage5ArrayProc>(ViewInvoker.NavigateActivity(2666));

        private static NativeDelegates.DrawImage5PointerProc drawImage5Pointer =
                LoadFunction<NativeDelegates.DrawImage5PointerProc>(ViewInvoker.NavigateActivity(2666));

        private static NativeDelegates.DrawImage6ArrayProc drawImage6Array =
                LoadFunction<NativeDelegates.DrawImage6ArrayProc>(ViewInvoker.NavigateActivity(2725));

        private static NativeDelegates.DrawImage6PointerProc drawImage6Pointer =
                LoadFunction<NativeDelegates.DrawImage6PointerProc>(ViewInvoker.NavigateActivity(2725));

        /// <summary>
        /// The palette-bits variant adds a palette array and a uint bits argument ahead of alpha.
        /// Its array and pointer forms again share one name, 2772, just as the plain palette pair
        /// shares 2849.
        /// </summary>
        private static NativeDelegates.DrawPaletteBitsImageArrayProc drawPaletteBitsImageArray =
                LoadFunction<NativeDelegates.DrawPaletteBitsImageArrayProc>(ViewInvoker.NavigateActivity(2772));

        private static NativeDelegates.DrawPaletteBitsImagePointerProc drawPaletteBitsImagePointer =
                LoadFunction<NativeDelegates.DrawPaletteBitsImagePointerProc>(ViewInvoker.NavigateActivity(2772));

        private static NativeDelegates.DrawPaletteImageArrayProc drawPaletteImageArray =
                LoadFunction<NativeDelegates.DrawPaletteImageArrayProc>(ViewInvoker.NavigateActivity(2849));

        private static NativeDelegates.DrawPaletteImagePointerProc drawPaletteImagePointer =
                LoadFunction<NativeDelegates.DrawPaletteImagePointerProc>(ViewInvoker.NavigateActivity(2849));

        /// <summary>
        /// The gradient colors are passed as uint values, unlike the brush and pen setters, which
        /// take separate double components.
        /// </summary>
        private static NativeDelegates.FillLinearGradientProc fillLinearGradient =
                LoadFunction<NativeDelegates.FillLinearGradientProc>(ViewInvoker.NavigateActivity(2922));

        private static NativeDelegates.PaintSurfaceProc paintSurface =
                LoadFunction<NativeDelegates.PaintSurfaceProc>(ViewInvoker.NavigateActivity(2979));

        private static NativeDelegates.CreateBrushProc createBrush =
                LoadFunction<NativeDelegates.CreateBrushProc>(ViewInvoker.NavigateActivity(3024));

        private static NativeDelegates.DestroyBrushProc destroyBrush =
                LoadFunction<NativeDelegates.DestroyBrushProc>(ViewInvoker.NavigateActivity(3051));

        private static NativeDelegates.SetBrushColorProc setBrushColor =
                LoadFunction<NativeDelegates.SetBrushColorProc>(ViewInvoker.NavigateActivity(3080));

        private static NativeDelegates.SetBrushPatternProc setBrushPattern =
                LoadFunction<NativeDelegates.SetBrushPatternProc>(ViewInvoker.NavigateActivity(3111));

        private static NativeDelegates.CreatePathProc createPath =
                LoadFunction<NativeDelegates.CreatePathProc>(ViewInvoker.NavigateActivity(3146));

        private static NativeDelegates.DestroyPathProc destroyPath =
                LoadFunction<NativeDelegates.DestroyPathProc>(ViewInvoker.NavigateActivity(3171));

        private static NativeDelegates.MoveToProc moveTo =
                LoadFunction<NativeDelegates.MoveToProc>(ViewInvoker.NavigateActivity(3198));

        private static NativeDelegates.LineToProc lineTo =
                LoadFunction<NativeDelegates.LineToProc>(ViewInvoker.NavigateActivity(3223));

        private static NativeDelegates.CurveToProc curveTo =
                LoadFunction<NativeDelegates.CurveToProc>(ViewInvoker.NavigateActivity(3248));

        private static NativeDelegates.ClosePathProc closePath =
                LoadFunction<NativeDelegates.ClosePathProc>(ViewInvoker.NavigateActivity(3275));

        private static NativeDelegates.SetPathDataProc setPathData =
                LoadFunction<NativeDelegates.SetPathDataProc>(ViewInvoker.NavigateActivity(3312));

        /// <summary>
        /// createTilingPattern carries the widest signature in the class, fourteen arguments, and
        /// every one is a value type, so nothing is pinned or copied back for it.
        /// </summary>
        private static NativeDelegates.CreateTilingPatternProc createTilingPattern =
                LoadFunction<NativeDelegates.CreateTilingPatternProc>(ViewInvoker.NavigateActivity(3339));

        private static NativeDelegates.DestroyPatternProc destroyPattern =
                LoadFunction<NativeDelegates.DestroyPatternProc>(ViewInvoker.NavigateActivity(3370));

        private static NativeDelegates.CreatePenProc createPen =
                LoadFunction<NativeDelegates.CreatePenProc>(ViewInvoker.NavigateActivity(3403));

        private static NativeDelegates.DestroyPenProc destroyPen =
                LoadFunction<NativeDelegates.DestroyPenProc>(ViewInvoker.NavigateActivity(3426));

        private static NativeDelegates.SetPenColorProc setPenColor =
                LoadFunction<NativeDelegates.SetPenColorProc>(ViewInvoker.NavigateActivity(3451));

        private static NativeDelegates.SetPenStyleProc setPenStyle =
                LoadFunction<NativeDelegates.SetPenStyleProc>(ViewInvoker.NavigateActivity(3478));

        private static NativeDelegates.SetPenPatternProc setPenPattern =
                LoadFunction<NativeDelegates.SetPenPatternProc>(ViewInvoker.NavigateActivity(3515));

        /// <summary>
        /// Two surface constructors (createSurface1 and createSurface2) and two view constructors
        /// (createSurfaceView1 and createSurfaceView2) share identical signatures. They are told
        /// apart only by the name each is bound to.
        /// </summary>
        private static NativeDelegates.CreateSurface1Proc createSurface1 =
                LoadFunction<NativeDelegates.CreateSurface1Proc>(ViewInvoker.NavigateActivity(3546));

        private static NativeDelegates.CreateSurfaceView1Proc createSurfaceView1 =
                LoadFunction<NativeDelegates.CreateSurfaceView1Proc>(ViewInvoker.NavigateActivity(3585));

        private static NativeDelegates.CreateSurface2Proc createSurface2 =
                LoadFunction<NativeDelegates.CreateSurface2Proc>(ViewInvoker.NavigateActivity(3646));

        private static NativeDelegates.CreateSurfaceView2Proc createSurfaceView2 =
                LoadFunction<NativeDelegates.CreateSurfaceView2Proc>(ViewInvoker.NavigateActivity(3685));

        private static NativeDelegates.DestroySurfaceProc destroySurface =
                LoadFunction<NativeDelegates.DestroySurfaceProc>(ViewInvoker.NavigateActivity(3738));

        private static NativeDelegates.ClearSurfaceRectProc clearSurfaceRect =
                LoadFunction<NativeDelegates.ClearSurfaceRectProc>(ViewInvoker.NavigateActivity(3771));

        /// <summary>
        /// readSurfacePixels and copySurfacePixels both take a surface and a single byte[]. No
        /// length travels with the array, so the buffer the caller supplies must already be large
        /// enough for whatever the native side writes.
        /// </summary>
        private static NativeDelegates.ReadSurfacePixelsProc readSurfacePixels =
                LoadFunction<NativeDelegates.ReadSurfacePixelsProc>(ViewInvoker.NavigateActivity(3808));

        private static NativeDelegates.CopySurfacePixelsProc copySurfacePixels =
                LoadFunction<NativeDelegates.CopySurfacePixelsProc>(ViewInvoker.NavigateActivity(3845));

        /// <summary>
        /// Every delegate field funnels through here. The library handle and the export name go to
        /// AddinResolver.ReduceNetwork, and its result is returned as the requested delegate type.
        /// The Delegate constraint keeps callers from asking for a non-delegate type at compile
        /// time.
        /// </summary>
        private static TFunction LoadFunction<TFunction>(string functionName)
                where TFunction : Delegate =>
            AddinResolver.ReduceNetwork<TFunction>(libraryHandle.Value, functionName);

        /// <summary>
        /// Returns the native graphics handle created for the given surface handle. An IntPtr.Zero
        /// surface is passed through as-is, with no check.
        /// </summary>
        internal static IntPtr RegisterMemory(IntPtr surface) =>
            createGraphics.Invoke(surface);

        /// <summary>
        /// The six doubles reach the native side in exactly the order m11, m12, m21, m22, tx, ty.
        /// For example, (1, 0, 0, 1, 10, 20) arrives as four values followed by 10 and 20 in the
        /// last two slots. Swapping any pair at a call site silently changes the result, since
        /// every argument shares the type double.
        /// </summary>
        internal static void DisposeTextFile(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) =>
            setMatrix1.Invoke(graphics, m11, m12, m21, m22, tx, ty);

        internal static void EnableComponent(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) =>
            setMatrix2.Invoke(graphics, m11, m12, m21, m22, tx, ty);

        internal static void PrintDialog(IntPtr graphics) =>
            releaseGraphics.Invoke(graphics);

        internal static void FreeWindow(IntPtr graphics, double r, double g, double b, double a) =>
            clearGraphics.Invoke(graphics, r, g, b, a);

        /// <summary>
        /// The int produced by the native call is handed straight back. The wrapper neither checks
        /// it nor remembers it.
        /// </summary>
        internal static int RegisterImage(IntPtr graphics, int id) =>
            saveState.Invoke(graphics, id);

        internal static void ConnectToolbox(IntPtr graphics, int id) =>
            restoreState.Invoke(graphics, id);

        internal static void QuoteToolbox(IntPtr graphics, int blendMode) =>
            setBlendMode.Invoke(graphics, blendMode);

        internal static void OpenOptions(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty) =>
            setMatrix3.Invoke(graphics, m11, m12, m21, m22, tx, ty);

        /// <summary>
        /// Because these are ref parameters rather than out, the caller must assign all six
        /// variables before the call. Their current values are passed in by address, and whatever
        /// the native function stores is visible in them afterwards.
        /// </summary>
        internal static void CloneSolution(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty) =>
            getMatrix1.Invoke(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);

        internal static void ConnectQueue(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty) =>
            getMatrix2.Invoke(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);

        internal static void CloseEditor(IntPtr graphics, IntPtr pen, IntPtr path) =>
            strokePath.Invoke(graphics, pen, path);

        /// <summary>
        /// fillMode and fullCover are forwarded as 32-bit ints here. ClearActivity passes its
        /// fillMode as a byte, so the same conceptual value has different widths in the two calls.
        /// </summary>
        internal static void InsertMemory(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover) =>
            fillPath.Invoke(graphics, brush, path, fillMode, fullCover);

        internal static void RegisterDrive(IntPtr graphics, IntPtr pattern, double alpha) =>
            fillPattern.Invoke(graphics, pattern, alpha);

        /// <summary>
        /// fillMode and isTextPath are declared as byte, so each crosses as a single unsigned 8-bit
        /// value. Values above 255 cannot be expressed at the call site without an explicit cast.
        /// </summary>
        internal static void ClearActivity(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath) =>
            clipPath.Invoke(graphics, path, pen, fillMode, isTextPath);

        /// <summary>
        /// Unlike the path and matrix calls, the clip rectangle uses integer coordinates. Any
        /// fractional positions must be rounded by the caller before this call.
        /// </summary>
        internal static void BuildBookmark(IntPtr graphics, int x1, int y1, int x2, int y2) =>
            clipRectangle.Invoke(graphics, x1, y1, x2, y2);

        internal static void RebuildBitmap(IntPtr graphics, IntPtr softMask) =>
            setSoftMask.Invoke(graphics, softMask);

        /// <summary>
        /// The four bounds come back through ref ints, so the caller passes initialized variables
        /// and reads the results from them after the call.
        /// </summary>
        internal static void SortAssistant(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2) =>
            getClipBounds.Invoke(graphics, ref x1, ref y1, ref x2, ref y2);

        internal static void LoadSelection(IntPtr graphics, IntPtr surface, int x, int y) =>
            drawSurface.Invoke(graphics, surface, x, y);

        /// <summary>
        /// The byte[] is marshaled for the duration of this call only. Since byte arrays are
        /// blittable, the runtime pins the array and passes its address, so the native side must
        /// not keep the pointer after returning. width, height and stride are forwarded as given,
        /// and stride is signed, so the native side receives a negative value unchanged if the
        /// caller passes one.
        /// </summary>
        internal static void QuoteTextFile(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) =>
            drawImage1Array.Invoke(graphics, imageData, width, height, stride, alpha);

        /// <summary>
        /// The pointer form passes imageData exactly as given, so the caller alone keeps that
        /// memory alive and unmoved until the call returns. No size accompanies it: width, height
        /// and stride are the only description of the buffer the native side receives.
        /// </summary>
        internal static void QuoteServer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) =>
            drawImage1Pointer.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void PrintOutline(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) =>
            drawImage2Array.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void RegisterProject(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) =>
            drawImage2Pointer.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void DisableClient(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) =>
            drawImage3Array.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void DeleteRegistry(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) =>
            drawImage3Pointer.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void LoadStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) =>
            drawImage4Array.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void FindOutline(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) =>
            drawImage4Pointer.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void AllocateActivity(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) =>
            drawImage5Array.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void BatchBuildControl(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) =>
            drawImage5Pointer.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void DetachTeltanex(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha) =>
            drawImage6Array.Invoke(graphics, imageData, width, height, stride, alpha);

        internal static void ReplacePane(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha) =>
            drawImage6Pointer.Invoke(graphics, imageData, width, height, stride, alpha);

        /// <summary>
        /// Both the pixel data and the palette are marshaled as [In] arrays, pinned for this call
        /// only. The bits value travels as a uint between palette and alpha.
        /// </summary>
        internal static void DisableFile(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha) =>
            drawPaletteBitsImageArray.Invoke(graphics, imageData, width, height, stride, palette, bits, alpha);

        /// <summary>
        /// This is a mixed form: pixels come through a raw pointer the caller must keep valid,
        /// while the palette is still a managed byte[] marshaled for the call.
        /// </summary>
        internal static void DeleteBitmap(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha) =>
            drawPaletteBitsImagePointer.Invoke(graphics, imageData, width, height, stride, palette, bits, alpha);

        internal static void ViewGroup(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha) =>
            drawPaletteImageArray.Invoke(graphics, imageData, width, height, stride, palette, alpha);

        internal static void PrintCondition(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha) =>
            drawPaletteImagePointer.Invoke(graphics, imageData, width, height, stride, palette, alpha);

        /// <summary>
        /// startColor and endColor are forwarded as uint and extend as int. No packing or unpacking
        /// of the color values happens here.
        /// </summary>
        internal static void RebuildBuilder(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend) =>
            fillLinearGradient.Invoke(graphics, x1, y1, x2, y2, startColor, endColor, extend);

        internal static void CheckControl(IntPtr graphics, IntPtr surface, double alpha) =>
            paintSurface.Invoke(graphics, surface, alpha);

        /// <summary>
        /// The DirectoryQueue.ImageConverter value is passed by value through the delegate, so its
        /// managed layout decides what the native function receives. The returned IntPtr is the
        /// caller's to release through UnregisterNetwork.
        /// </summary>
        internal static IntPtr CheckClient(DirectoryQueue.ImageConverter color) =>
            createBrush.Invoke(color);

        internal static void UnregisterNetwork(IntPtr brush) =>
            destroyBrush.Invoke(brush);

        /// <summary>
        /// The color components arrive here in the order a, r, g, b, while FreeWindow takes r, g,
        /// b, a. Argument order has to be matched per call.
        /// </summary>
        internal static void NavigateSelection(IntPtr brush, double a, double r, double g, double b) =>
            setBrushColor.Invoke(brush, a, r, g, b);

        internal static void TestPage(IntPtr brush, IntPtr pattern) =>
            setBrushPattern.Invoke(brush, pattern);

        /// <summary>
        /// The two counts are forwarded to the native path constructor as given. No arrays
        /// accompany them in this call.
        /// </summary>
        internal static IntPtr SearchPackage(int operatorCount, int operandCount) =>
            createPath.Invoke(operatorCount, operandCount);

        internal static void OrderAction(IntPtr path) =>
            destroyPath.Invoke(path);

        /// <summary>
        /// The path-building wrappers (SearchPage, CloneGroup, SelectToolbar, DetachProcess) all
        /// take the path handle first and nothing else of managed state, so they can be called in
        /// any sequence the native side accepts.
        /// </summary>
        internal static void SearchPage(IntPtr path, double x, double y) =>
            moveTo.Invoke(path, x, y);

        internal static void CloneGroup(IntPtr path, double x, double y) =>
            lineTo.Invoke(path, x, y);

        internal static void SelectToolbar(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3) =>
            curveTo.Invoke(path, x1, y1, x2, y2, x3, y3);

        internal static void DetachProcess(IntPtr path) =>
            closePath.Invoke(path);

        /// <summary>
        /// Both arrays are marshaled [In, Out], so any changes the native side makes to them are
        /// visible to the caller after return. The separate counts are the only length information
        /// sent, so callers must keep operatorCount and operandCount within the arrays' real
        /// lengths.
        /// </summary>
        internal static void UpdateWindow(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount) =>
            setPathData.Invoke(path, operators, operatorCount, operands, operandCount);

        /// <summary>
        /// All fourteen values are forwarded positionally. The six matrix arguments sit in the same
        /// m11, m12, m21, m22, tx, ty order used by the other matrix calls. argbFill is an int
        /// here, not a uint as in RebuildBuilder.
        /// </summary>
        internal static IntPtr CheckBookmark(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill) =>
            createTilingPattern.Invoke(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);

        internal static void ProcessDirectory(IntPtr pattern) =>
            destroyPattern.Invoke(pattern);

        /// <summary>
        /// As with CheckClient, the color value travels by value, and the returned pen handle is
        /// owned by the caller, which must later hand it to LoadOutline.
        /// </summary>
        internal static IntPtr PublishView(DirectoryQueue.ImageConverter color, double width) =>
            createPen.Invoke(color, width);

        internal static void LoadOutline(IntPtr pen) =>
            destroyPen.Invoke(pen);

        internal static void SavePlugin(IntPtr pen, double a, double r, double g, double b) =>
            setPenColor.Invoke(pen, a, r, g, b);

        /// <summary>
        /// dashPattern carries no explicit direction attribute, so it is marshaled in only, and
        /// dashPatternCount is the sole length the native side receives. For example, a two-element
        /// dash array must be passed with a count of 2.
        /// </summary>
        internal static void ListFile(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit) =>
            setPenStyle.Invoke(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);

        internal static void UnregisterLine(IntPtr pen, IntPtr pattern) =>
            setPenPattern.Invoke(pen, pattern);

        /// <summary>
        /// UncheckSymbol and DisconnectSelection build a new surface from four integer coordinates.
        /// UncheckControl and QuoteSymbol instead take an existing surface plus a rectangle.
        /// </summary>
        internal static IntPtr UncheckSymbol(int x1, int y1, int x2, int y2) =>
            createSurface1.Invoke(x1, y1, x2, y2);

        internal static IntPtr UncheckControl(IntPtr surface, int x1, int y1, int x2, int y2) =>
            createSurfaceView1.Invoke(surface, x1, y1, x2, y2);

        internal static IntPtr DisconnectSelection(int x1, int y1, int x2, int y2) =>
            createSurface2.Invoke(x1, y1, x2, y2);

        internal static IntPtr QuoteSymbol(IntPtr surface, int x1, int y1, int x2, int y2) =>
            createSurfaceView2.Invoke(surface, x1, y1, x2, y2);

        /// <summary>
        /// The surface handle is forwarded unchanged. Any handle produced by the surface or view
        /// constructors above is passed back through this same wrapper by callers.
        /// </summary>
        internal static void OpenActivity(IntPtr surface) =>
            destroySurface.Invoke(surface);

        internal static void BatchBuildImage(IntPtr surface, int x1, int y1, int x2, int y2) =>
            clearSurfaceRect.Invoke(surface, x1, y1, x2, y2);

        /// <summary>
        /// dest is marshaled [In, Out], so whatever the native function writes into it is visible
        /// in the caller's array after return. Its size must already fit the surface's pixel data,
        /// because no length is passed.
        /// </summary>
        internal static void HidePage(IntPtr surface, [In, Out] byte[] dest) =>
            readSurfacePixels.Invoke(surface, dest);

        internal static void ExitActivity(IntPtr surface, [In] byte[] dest) =>
            copySurfacePixels.Invoke(surface, dest);

        /// <summary>
        /// Declares the managed shape of each native export. Each delegate type has to match the
        /// native function's argument types and order exactly, because these signatures are all the
        /// runtime uses to marshal the call.
        /// </summary>
        private class NativeDelegates
        {
            /// <summary>
            /// Cdecl means the caller clears the arguments from the stack. On 32-bit processes, a
            /// mismatch with the export's real convention corrupts the stack, so every delegate
            /// here uses the same attribute.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateGraphicsProc(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetMatrix1Proc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetMatrix2Proc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReleaseGraphicsProc(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearGraphicsProc(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int SaveStateProc(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RestoreStateProc(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBlendModeProc(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetMatrix3Proc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// The ref doubles marshal as pointers to doubles, which is how the native getter
            /// writes six separate values back without a return value.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetMatrix1Proc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetMatrix2Proc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StrokePathProc(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPathProc(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPatternProc(IntPtr graphics, IntPtr pattern, double alpha);

            /// <summary>
            /// Declaring the last two parameters as byte makes each cross the boundary at 8-bit
            /// width rather than as a 32-bit int.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipPathProc(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipRectangleProc(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetSoftMaskProc(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetClipBoundsProc(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawSurfaceProc(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// The [In] attribute on the array limits marshaling to the inward direction. The
            /// matching Pointer delegate passes an IntPtr instead, so the same export can take
            /// either a managed array or unmanaged memory.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage1ArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage1PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage2ArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage2PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage3ArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage3PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage4ArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage4PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage5ArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage5PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage6ArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawImage6PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// Two arrays travel in one call here. Each is marshaled independently with [In] and is
            /// valid only until the native function returns.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteBitsImageArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteBitsImagePointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImageArrayProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImagePointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillLinearGradientProc(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaintSurfaceProc(IntPtr graphics, IntPtr surface, double alpha);

            /// <summary>
            /// The brush color is a struct passed by value rather than four doubles, in contrast to
            /// SetBrushColorProc below.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateBrushProc(DirectoryQueue.ImageConverter color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyBrushProc(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushColorProc(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushPatternProc(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePathProc(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPathProc(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MoveToProc(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineToProc(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CurveToProc(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClosePathProc(IntPtr path);

            /// <summary>
            /// Arrays declared [In, Out] are marshaled in both directions, which SetPathDataProc
            /// applies to both the operator bytes and the operand doubles.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPathDataProc(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateTilingPatternProc(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPatternProc(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePenProc(DirectoryQueue.ImageConverter color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPenProc(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenColorProc(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// Twelve parameters mix doubles, a double[] and ints. Their order here must line up
            /// exactly with the native export, since several neighbouring arguments share a type
            /// and a misordering would compile silently.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenStyleProc(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenPatternProc(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurface1Proc(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceView1Proc(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurface2Proc(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceView2Proc(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroySurfaceProc(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearSurfaceRectProc(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// The [In, Out] attribute on dest lets pixel data written by the native side flow back
            /// into the managed array.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReadSurfacePixelsProc(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CopySurfacePixelsProc(IntPtr surface, [In] byte[] dest);
        }
    }
}
