/*
 * Exposes static methods that forward drawing, clipping, path, brush, pen, pattern and surface
 * operations to native functions through typed delegates. The static constructor first sets up a
 * lazily created IntPtr from StoreProvider.ShowSelection. It then fills every delegate field
 * through GetFunction, which passes that IntPtr and a string from ConfigLoader.ShowSelection to
 * StoreProvider.ViewConfig; the first such call forces the lazy value. Each internal method calls
 * exactly one delegate with its arguments unchanged and returns its result, if any, without
 * checks. IntPtr values returned by the Create methods are passed back into the other methods, and
 * this class stores none of them, so callers track and free them through the Destroy and Release
 * methods.
 */
using System;
using System.Runtime.InteropServices;
namespace Mivoza.Graphics.Win.Aurora
{
	internal class ResourceOptions
	{
		/// <summary>
		/// Created on the first read of Value, when its factory passes the string
		/// ConfigLoader.ShowSelection returns to StoreProvider.ShowSelection, typed with this
		/// class. Every GetFunction call reads Value, so the factory runs during the first delegate
		/// lookup in the static constructor. Lazy's default thread-safe mode means later reads
		/// reuse that same IntPtr and the factory does not run again.
		/// </summary>
		private static readonly Lazy<IntPtr> libraryHandle;
		/// <summary>
		/// One delegate field per native entry point. Each is assigned once in the static
		/// constructor and only read afterwards. The wrappers call them without a null test, so
		/// every field must hold a delegate before its wrapper is used.
		/// </summary>
		private static NativeFunctions.CreateGraphicsFunction createGraphics;
		private static NativeFunctions.SetTransformFunction setTransform;
		private static NativeFunctions.MultiplyTransformFunction multiplyTransform;
		private static NativeFunctions.ReleaseGraphicsFunction releaseGraphics;
		private static NativeFunctions.ClearFunction clear;
		private static NativeFunctions.SaveStateFunction saveState;
		private static NativeFunctions.RestoreStateFunction restoreState;
		private static NativeFunctions.SetBlendModeFunction setBlendMode;
		private static NativeFunctions.SetDeviceTransformFunction setDeviceTransform;
		private static NativeFunctions.GetTransformFunction getTransform;
		private static NativeFunctions.GetDeviceTransformFunction getDeviceTransform;
		private static NativeFunctions.StrokePathFunction strokePath;
		private static NativeFunctions.FillPathFunction fillPath;
		private static NativeFunctions.FillPatternFunction fillPattern;
		private static NativeFunctions.ClipPathFunction clipPath;
		private static NativeFunctions.ClipRectangleFunction clipRectangle;
		private static NativeFunctions.SetSoftMaskFunction setSoftMask;
		private static NativeFunctions.GetClipBoundsFunction getClipBounds;
		private static NativeFunctions.DrawSurfaceFunction drawSurface;
		private static NativeFunctions.DrawImage1ArrayFunction drawImage1Array;
		private static NativeFunctions.DrawImage1PointerFunction drawImage1Pointer;
		private static NativeFunctions.DrawImage2ArrayFunction drawImage2Array;
		private static NativeFunctions.DrawImage2PointerFunction drawImage2Pointer;
		private static NativeFunctions.DrawImage3ArrayFunction drawImage3Array;
		private static NativeFunctions.DrawImage3PointerFunction drawImage3Pointer;
		private static NativeFunctions.DrawImage4ArrayFunction drawImage4Array;
		private static NativeFunctions.DrawImage4PointerFunction drawImage4Pointer;
		private static NativeFunctions.DrawImage5ArrayFunction drawImage5Array;
		private static NativeFunctions.DrawImage5PointerFunction drawImage5Pointer;
		private static NativeFunctions.DrawImage6ArrayFunction drawImage6Array;
		private static NativeFunctions.DrawImage6PointerFunction drawImage6Pointer;
		private static NativeFunctions.DrawIndexedImageArrayFunction drawIndexedImageArray;
		private static NativeFunctions.DrawIndexedImagePointerFunction drawIndexedImagePointer;
		private static NativeFunctions.DrawPaletteImageArrayFunction drawPaletteImageArray;
		private static NativeFunctions.DrawPaletteImagePointerFunction drawPaletteImagePointer;
		private static NativeFunctions.FillLinearGradientFunction fillLinearGradient;
		private static NativeFunctions.PaintSurfaceFunction paintSurface;
		private static NativeFunctions.CreateSolidBrushFunction createSolidBrush;
		private static NativeFunctions.DestroyBrushFunction destroyBrush;
		private static NativeFunctions.SetBrushColorFunction setBrushColor;
		private static NativeFunctions.SetBrushPatternFunction setBrushPattern;
		private static NativeFunctions.CreatePathFunction createPath;
		private static NativeFunctions.DestroyPathFunction destroyPath;
		private static NativeFunctions.MoveToFunction moveTo;
		private static NativeFunctions.LineToFunction lineTo;
		private static NativeFunctions.CurveToFunction curveTo;
		private static NativeFunctions.ClosePathFunction closePath;
		private static NativeFunctions.GetPathDataFunction getPathData;
		private static NativeFunctions.CreateTilingPatternFunction createTilingPattern;
		private static NativeFunctions.DestroyPatternFunction destroyPattern;
		private static NativeFunctions.CreatePenFunction createPen;
		private static NativeFunctions.DestroyPenFunction destroyPen;
		private static NativeFunctions.SetPenColorFunction setPenColor;
		private static NativeFunctions.SetPenStyleFunction setPenStyle;
		private static NativeFunctions.SetPenPatternFunction setPenPattern;
		private static NativeFunctions.CreateSurfaceFunction createSurface;
		private static NativeFunctions.CreateSurfaceRegionFunction createSurfaceRegion;
		private static NativeFunctions.CreateMaskSurfaceFunction createMaskSurface;
		private static NativeFunctions.CreateMaskSurfaceRegionFunction createMaskSurfaceRegion;
		private static NativeFunctions.DestroySurfaceFunction destroySurface;
		private static NativeFunctions.ClearSurfaceRectangleFunction clearSurfaceRectangle;
		private static NativeFunctions.ReadSurfacePixelsFunction readSurfacePixels;
		private static NativeFunctions.WriteSurfacePixelsFunction writeSurfacePixels;

		/// <summary>
		/// Runs once, before the first use of any static member. libraryHandle must be assigned
		/// before the first GetFunction call, because GetFunction reads libraryHandle.Value; moving
		/// that line below any lookup would throw a NullReferenceException. Any exception raised
		/// here, including one from the lazy factory or from a lookup, makes the runtime throw
		/// TypeInitializationException on this and every later use of the class.
		/// </summary>
		static ResourceOptions()
		{
			libraryHandle = new Lazy<IntPtr>(() => StoreProvider.ShowSelection<ResourceOptions>(ConfigLoader.ShowSelection(3882)));
			// Each lookup pairs a delegate type with the string ConfigLoader.ShowSelection returns
			// for its number. If a delegate's signature does not match the native function it is
			// bound to, nothing here detects it, and the mismatch only shows when the matching
			// wrapper runs.
			createGraphics = GetFunction<NativeFunctions.CreateGraphicsFunction>(ConfigLoader.ShowSelection(1589));
			setTransform = GetFunction<NativeFunctions.SetTransformFunction>(ConfigLoader.ShowSelection(1622));
			multiplyTransform = GetFunction<NativeFunctions.MultiplyTransformFunction>(ConfigLoader.ShowSelection(1679));
			releaseGraphics = GetFunction<NativeFunctions.ReleaseGraphicsFunction>(ConfigLoader.ShowSelection(1738));
			clear = GetFunction<NativeFunctions.ClearFunction>(ConfigLoader.ShowSelection(1773));
			saveState = GetFunction<NativeFunctions.SaveStateFunction>(ConfigLoader.ShowSelection(1804));
			restoreState = GetFunction<NativeFunctions.RestoreStateFunction>(ConfigLoader.ShowSelection(1859));
			setBlendMode = GetFunction<NativeFunctions.SetBlendModeFunction>(ConfigLoader.ShowSelection(1920));
			setDeviceTransform = GetFunction<NativeFunctions.SetDeviceTransformFunction>(ConfigLoader.ShowSelection(1965));
			getTransform = GetFunction<NativeFunctions.GetTransformFunction>(ConfigLoader.ShowSelection(2004));
			getDeviceTransform = GetFunction<NativeFunctions.GetDeviceTransformFunction>(ConfigLoader.ShowSelection(2061));
			strokePath = GetFunction<NativeFunctions.StrokePathFunction>(ConfigLoader.ShowSelection(2100));
			fillPath = GetFunction<NativeFunctions.FillPathFunction>(ConfigLoader.ShowSelection(2141));
			fillPattern = GetFunction<NativeFunctions.FillPatternFunction>(ConfigLoader.ShowSelection(2178));
			clipPath = GetFunction<NativeFunctions.ClipPathFunction>(ConfigLoader.ShowSelection(2237));
			clipRectangle = GetFunction<NativeFunctions.ClipRectangleFunction>(ConfigLoader.ShowSelection(2280));
			setSoftMask = GetFunction<NativeFunctions.SetSoftMaskFunction>(ConfigLoader.ShowSelection(2333));
			getClipBounds = GetFunction<NativeFunctions.GetClipBoundsFunction>(ConfigLoader.ShowSelection(2376));
			drawSurface = GetFunction<NativeFunctions.DrawSurfaceFunction>(ConfigLoader.ShowSelection(2423));
			// Each Array/Pointer pair is looked up with the same selection argument. The two
			// delegates differ only in how imageData crosses the boundary: as a managed byte[]
			// marshaled by the runtime, or as a raw IntPtr passed as is.
			drawImage1Array = GetFunction<NativeFunctions.DrawImage1ArrayFunction>(ConfigLoader.ShowSelection(2466));
			drawImage1Pointer = GetFunction<NativeFunctions.DrawImage1PointerFunction>(ConfigLoader.ShowSelection(2466));
			drawImage2Array = GetFunction<NativeFunctions.DrawImage2ArrayFunction>(ConfigLoader.ShowSelection(2511));
			drawImage2Pointer = GetFunction<NativeFunctions.DrawImage2PointerFunction>(ConfigLoader.ShowSelection(2511));
			drawImage3Array = GetFunction<NativeFunctions.DrawImage3ArrayFunction>(ConfigLoader.ShowSelection(2556));
			drawImage3Pointer = GetFunction<NativeFunctions.DrawImage3PointerFunction>(ConfigLoader.ShowSelection(2556));
			drawImage4Array = GetFunction<NativeFunctions.DrawImage4ArrayFunction>(ConfigLoader.ShowSelection(2603));
			drawImage4Pointer = GetFunction<NativeFunctions.DrawImage4PointerFunction>(ConfigLoader.ShowSelection(2603));
			drawImage5Array = GetFunction<NativeFunctions.DrawImage5ArrayFunction>(ConfigLoader.ShowSelection(2666));
			drawImage5Pointer = GetFunction<NativeFunctions.DrawImage5PointerFunction>(ConfigLoader.ShowSelection(2666));
			drawImage6Array = GetFunction<NativeFunctions.DrawImage6ArrayFunction>(ConfigLoader.ShowSelection(2725));
			drawImage6Pointer = GetFunction<NativeFunctions.DrawImage6PointerFunction>(ConfigLoader.ShowSelection(2725));
			drawIndexedImageArray = GetFunction<NativeFunctions.DrawIndexedImageArrayFunction>(ConfigLoader.ShowSelection(2772));
			drawIndexedImagePointer = GetFunction<NativeFunctions.DrawIndexedImagePointerFunction>(ConfigLoader.ShowSelection(2772));
			drawPaletteImageArray = GetFunction<NativeFunctions.DrawPaletteImageArrayFunction>(ConfigLoader.ShowSelection(2849));
			drawPaletteImagePointer = GetFunction<NativeFunctions.DrawPaletteImagePointerFunction>(ConfigLoader.ShowSelection(2849));
			fillLinearGradient = GetFunction<NativeFunctions.FillLinearGradientFunction>(ConfigLoader.ShowSelection(2922));
			paintSurface = GetFunction<NativeFunctions.PaintSurfaceFunction>(ConfigLoader.ShowSelection(2979));
			createSolidBrush = GetFunction<NativeFunctions.CreateSolidBrushFunction>(ConfigLoader.ShowSelection(3024));
			destroyBrush = GetFunction<NativeFunctions.DestroyBrushFunction>(ConfigLoader.ShowSelection(3051));
			setBrushColor = GetFunction<NativeFunctions.SetBrushColorFunction>(ConfigLoader.ShowSelection(3080));
			setBrushPattern = GetFunction<NativeFunctions.SetBrushPatternFunction>(ConfigLoader.ShowSelection(3111));
			createPath = GetFunction<NativeFunctions.CreatePathFunction>(ConfigLoader.ShowSelection(3146));
			destroyPath = GetFunction<NativeFunctions.DestroyPathFunction>(ConfigLoader.ShowSelection(3171));
			moveTo = GetFunction<NativeFunctions.MoveToFunction>(ConfigLoader.ShowSelection(3198));
			lineTo = GetFunction<NativeFunctions.LineToFunction>(ConfigLoader.ShowSelection(3223));
			curveTo = GetFunction<NativeFunctions.CurveToFunction>(ConfigLoader.ShowSelection(3248));
			closePath = GetFunction<NativeFunctions.ClosePathFunction>(ConfigLoader.ShowSelection(3275));
			getPathData = GetFunction<NativeFunctions.GetPathDataFunction>(ConfigLoader.ShowSelection(3312));
			createTilingPattern = GetFunction<NativeFunctions.CreateTilingPatternFunction>(ConfigLoader.ShowSelection(3339));
			destroyPattern = GetFunction<NativeFunctions.DestroyPatternFunction>(ConfigLoader.ShowSelection(3370));
			createPen = GetFunction<NativeFunctions.CreatePenFunction>(ConfigLoader.ShowSelection(3403));
			destroyPen = GetFunction<NativeFunctions.DestroyPenFunction>(ConfigLoader.ShowSelection(3426));
			setPenColor = GetFunction<NativeFunctions.SetPenColorFunction>(ConfigLoader.ShowSelection(3451));
			setPenStyle = GetFunction<NativeFunctions.SetPenStyleFunction>(ConfigLoader.ShowSelection(3478));
			setPenPattern = GetFunction<NativeFunctions.SetPenPatternFunction>(ConfigLoader.ShowSelection(3515));
			createSurface = GetFunction<NativeFunctions.CreateSurfaceFunction>(ConfigLoader.ShowSelection(3546));
			createSurfaceRegion = GetFunction<NativeFunctions.CreateSurfaceRegionFunction>(ConfigLoader.ShowSelection(3585));
			createMaskSurface = GetFunction<NativeFunctions.CreateMaskSurfaceFunction>(ConfigLoader.ShowSelection(3646));
			createMaskSurfaceRegion = GetFunction<NativeFunctions.CreateMaskSurfaceRegionFunction>(ConfigLoader.ShowSelection(3685));
			destroySurface = GetFunction<NativeFunctions.DestroySurfaceFunction>(ConfigLoader.ShowSelection(3738));
			clearSurfaceRectangle = GetFunction<NativeFunctions.ClearSurfaceRectangleFunction>(ConfigLoader.ShowSelection(3771));
			readSurfacePixels = GetFunction<NativeFunctions.ReadSurfacePixelsFunction>(ConfigLoader.ShowSelection(3808));
			writeSurfacePixels = GetFunction<NativeFunctions.WriteSurfacePixelsFunction>(ConfigLoader.ShowSelection(3845));
		}

		/// <summary>
		/// Resolves one delegate by forcing libraryHandle and asking StoreProvider.ViewConfig for a
		/// TDelegate bound to that IntPtr and the given name. The Delegate constraint keeps
		/// non-delegate types out at compile time. Whatever ViewConfig returns or throws passes
		/// straight back to the static constructor.
		/// </summary>
		private static TDelegate GetFunction<TDelegate>(string name) where TDelegate : Delegate
		{
			return StoreProvider.ViewConfig<TDelegate>(libraryHandle.Value, name);
		}

		/// <summary>
		/// Takes a surface IntPtr and returns the native IntPtr unchanged. The graphics methods
		/// below take that value as their first argument, and ReleaseGraphics is the matching
		/// release call.
		/// </summary>
		internal static IntPtr CreateGraphics(IntPtr surface)
		{
			return createGraphics(surface);
		}

		/// <summary>
		/// Forwards six matrix values in m11, m12, m21, m22, tx, ty order. MultiplyTransform and
		/// SetDeviceTransform use the same order, and GetTransform and GetDeviceTransform return
		/// values through refs in that order too.
		/// </summary>
		internal static void SetTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			setTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Same argument layout as SetTransform; only the bound native function differs.
		/// </summary>
		internal static void MultiplyTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			multiplyTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Ends the use of a graphics IntPtr. The class stores no handles, so keeping track of
		/// which ones have been released is the caller's job.
		/// </summary>
		internal static void ReleaseGraphics(IntPtr graphics)
		{
			releaseGraphics(graphics);
		}

		/// <summary>
		/// Colour components go in r, g, b, a order here, whereas SetBrushColor and SetPenColor
		/// take a, r, g, b. Because all four are doubles, copying a call between them without
		/// reordering compiles and silently changes the colour.
		/// </summary>
		internal static void Clear(IntPtr graphics, double r, double g, double b, double a)
		{
			clear(graphics, r, g, b, a);
		}

		/// <summary>
		/// Returns the native int result unchanged. RestoreState also takes an int id, and no
		/// mapping between saved and restored ids is kept in this class.
		/// </summary>
		internal static int SaveState(IntPtr graphics, int id)
		{
			return saveState(graphics, id);
		}

		internal static void RestoreState(IntPtr graphics, int id)
		{
			restoreState(graphics, id);
		}

		/// <summary>
		/// blendMode is an int passed straight through, with no range check in managed code.
		/// </summary>
		internal static void SetBlendMode(IntPtr graphics, int blendMode)
		{
			setBlendMode(graphics, blendMode);
		}

		/// <summary>
		/// Same six-value order as SetTransform.
		/// </summary>
		internal static void SetDeviceTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			setDeviceTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// The native function writes into the caller's six variables through the refs. Because
		/// they are ref rather than out, C# requires the caller to assign all six before the call.
		/// </summary>
		internal static void GetTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			getTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Same ref layout and rules as GetTransform.
		/// </summary>
		internal static void GetDeviceTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			getDeviceTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Takes graphics, pen and path in that order. FillPath puts a brush where the pen is and
		/// adds two int flags.
		/// </summary>
		internal static void StrokePath(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			strokePath(graphics, pen, path);
		}

		/// <summary>
		/// fillMode and fullCover are ints here, while ClipPath takes its fill mode as a byte. The
		/// same fill-mode value therefore has to be narrowed when it is passed to ClipPath.
		/// </summary>
		internal static void FillPath(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			fillPath(graphics, brush, path, fillMode, fullCover);
		}

		/// <summary>
		/// alpha is a double passed through without clamping.
		/// </summary>
		internal static void FillPattern(IntPtr graphics, IntPtr pattern, double alpha)
		{
			fillPattern(graphics, pattern, alpha);
		}

		/// <summary>
		/// The path comes before the pen here, which is the reverse of StrokePath. Both flags are
		/// bytes, so callers holding an int or a bool must convert before calling.
		/// </summary>
		internal static void ClipPath(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			clipPath(graphics, path, pen, fillMode, isTextPath);
		}

		/// <summary>
		/// Integer corners in x1, y1, x2, y2 order. GetClipBounds reports bounds in the same
		/// four-value order.
		/// </summary>
		internal static void ClipRectangle(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			clipRectangle(graphics, x1, y1, x2, y2);
		}

		/// <summary>
		/// softMask is passed through as is; the class keeps no reference to it.
		/// </summary>
		internal static void SetSoftMask(IntPtr graphics, IntPtr softMask)
		{
			setSoftMask(graphics, softMask);
		}

		/// <summary>
		/// As with GetTransform, the four refs must be assigned before the call and receive the
		/// values the native side writes.
		/// </summary>
		internal static void GetClipBounds(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			getClipBounds(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		/// <summary>
		/// x and y are integer offsets. PaintSurface takes an alpha instead of a position.
		/// </summary>
		internal static void DrawSurface(IntPtr graphics, IntPtr surface, int x, int y)
		{
			drawSurface(graphics, surface, x, y);
		}

		/// <summary>
		/// Array overload: the [In] attribute marshals imageData toward native code only, so native
		/// writes to it are not guaranteed to reach the caller. Nothing here checks the array
		/// against width, height and stride. The caller must size it for that layout: for example,
		/// height 4 with stride 40 spans 160 bytes.
		/// </summary>
		internal static void DrawImage1(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage1Array(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Pointer overload: imageData is an unmanaged address passed as is. No copy or pinning
		/// happens here, so the memory behind it must stay valid for the whole call.
		/// </summary>
		internal static void DrawImage1(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage1Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Same parameters and marshaling as DrawImage1; only the bound native function differs.
		/// </summary>
		internal static void DrawImage2(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage2Array(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Pointer form, with the same memory rule as the DrawImage1 pointer overload.
		/// </summary>
		internal static void DrawImage2(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage2Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Same parameters and marshaling as DrawImage1, bound to a different native function.
		/// </summary>
		internal static void DrawImage3(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage3Array(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Pointer form; the caller keeps imageData valid during the call.
		/// </summary>
		internal static void DrawImage3(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage3Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Same layout as DrawImage1, with a different bound function.
		/// </summary>
		internal static void DrawImage4(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage4Array(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Pointer form of DrawImage4.
		/// </summary>
		internal static void DrawImage4(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage4Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Same layout as DrawImage1, with a different bound function.
		/// </summary>
		internal static void DrawImage5(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage5Array(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Pointer form of DrawImage5.
		/// </summary>
		internal static void DrawImage5(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage5Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Same layout as DrawImage1, with a different bound function.
		/// </summary>
		internal static void DrawImage6(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage6Array(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Pointer form of DrawImage6.
		/// </summary>
		internal static void DrawImage6(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawImage6Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Adds a palette array and a bits value to the DrawImage parameters. In both overloads the
		/// palette is marshaled as a managed [In] byte[], and only imageData switches between
		/// byte[] and IntPtr. No check here ties the palette length to bits.
		/// </summary>
		internal static void DrawIndexedImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			drawIndexedImageArray(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Pointer form. The palette is still a managed array, while imageData must stay valid for
		/// the duration of the call.
		/// </summary>
		internal static void DrawIndexedImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			drawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Like DrawIndexedImage, but without a bits argument.
		/// </summary>
		internal static void DrawPaletteImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			drawPaletteImageArray(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// Pointer form of DrawPaletteImage, with the palette still passed as a managed array.
		/// </summary>
		internal static void DrawPaletteImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			drawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// startColor and endColor are each one uint, unlike the four doubles Clear takes. extend
		/// is an int passed through as is.
		/// </summary>
		internal static void FillLinearGradient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			fillLinearGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		/// <summary>
		/// Takes a surface IntPtr and an alpha. DrawSurface takes a position instead.
		/// </summary>
		internal static void PaintSurface(IntPtr graphics, IntPtr surface, double alpha)
		{
			paintSurface(graphics, surface, alpha);
		}

		/// <summary>
		/// Returns the native IntPtr unchanged. The colour is passed as a
		/// MemoryOptions.PackageTable, in the form the delegate declares. The result is what
		/// FillPath, SetBrushColor, SetBrushPattern and DestroyBrush take as brush.
		/// </summary>
		internal static IntPtr CreateSolidBrush(MemoryOptions.PackageTable color)
		{
			return createSolidBrush(color);
		}

		/// <summary>
		/// Takes a brush IntPtr. As with the other Destroy methods, nothing in this class clears or
		/// tracks it.
		/// </summary>
		internal static void DestroyBrush(IntPtr brush)
		{
			destroyBrush(brush);
		}

		/// <summary>
		/// Components go in a, r, g, b order, unlike Clear's r, g, b, a.
		/// </summary>
		internal static void SetBrushColor(IntPtr brush, double a, double r, double g, double b)
		{
			setBrushColor(brush, a, r, g, b);
		}

		/// <summary>
		/// Attaches a pattern IntPtr to a brush. This class records no link between the two.
		/// </summary>
		internal static void SetBrushPattern(IntPtr brush, IntPtr pattern)
		{
			setBrushPattern(brush, pattern);
		}

		/// <summary>
		/// Both counts go to native code unchanged. GetPathData later takes counts of the same
		/// kind, together with the arrays it fills.
		/// </summary>
		internal static IntPtr CreatePath(int operatorCount, int operandCount)
		{
			return createPath(operatorCount, operandCount);
		}

		/// <summary>
		/// Takes a path IntPtr; nothing here tracks it afterwards.
		/// </summary>
		internal static void DestroyPath(IntPtr path)
		{
			destroyPath(path);
		}

		/// <summary>
		/// MoveTo, LineTo, CurveTo and ClosePath each take the path IntPtr first, followed by any
		/// coordinates as doubles.
		/// </summary>
		internal static void MoveTo(IntPtr path, double x, double y)
		{
			moveTo(path, x, y);
		}

		internal static void LineTo(IntPtr path, double x, double y)
		{
			lineTo(path, x, y);
		}

		/// <summary>
		/// Three points given as x, y pairs, in the order x1,y1 then x2,y2 then x3,y3.
		/// </summary>
		internal static void CurveTo(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			curveTo(path, x1, y1, x2, y2, x3, y3);
		}

		internal static void ClosePath(IntPtr path)
		{
			closePath(path);
		}

		/// <summary>
		/// Both arrays are marked [In][Out], so their contents go to native code and what it writes
		/// is copied back to the caller. The counts travel separately, and nothing compares them
		/// with the array lengths. Callers must allocate at least that many elements: for example,
		/// operatorCount 5 needs a byte[5] or larger.
		/// </summary>
		internal static void GetPathData(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount)
		{
			getPathData(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// Fourteen arguments in a fixed order: the bitmap IntPtr, the x and y steps, the bounding
		/// box as lower-left then upper-right corner, six matrix values in SetTransform's order,
		/// then argbFill as one int. Twelve doubles sit side by side, so a shifted argument still
		/// compiles.
		/// </summary>
		internal static IntPtr CreateTilingPattern(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return createTilingPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		/// <summary>
		/// Takes a pattern IntPtr. No brush or pen link is tracked here.
		/// </summary>
		internal static void DestroyPattern(IntPtr pattern)
		{
			destroyPattern(pattern);
		}

		/// <summary>
		/// Like CreateSolidBrush, with an added width. The returned IntPtr is what StrokePath,
		/// ClipPath and the SetPen methods take as pen.
		/// </summary>
		internal static IntPtr CreatePen(MemoryOptions.PackageTable color, double width)
		{
			return createPen(color, width);
		}

		/// <summary>
		/// Takes a pen IntPtr, with no tracking in this class.
		/// </summary>
		internal static void DestroyPen(IntPtr pen)
		{
			destroyPen(pen);
		}

		/// <summary>
		/// Components go in a, r, g, b order, like SetBrushColor.
		/// </summary>
		internal static void SetPenColor(IntPtr pen, double a, double r, double g, double b)
		{
			setPenColor(pen, a, r, g, b);
		}

		/// <summary>
		/// Sets colour (a, r, g, b), width, dash offset, dash array and its count, cap, join and
		/// miter limit in a single call. dashPatternCount is passed apart from dashPattern and is
		/// not checked against its length here, so it must not exceed the array's length.
		/// </summary>
		internal static void SetPenStyle(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		/// <summary>
		/// Attaches a pattern IntPtr to a pen, the counterpart of SetBrushPattern.
		/// </summary>
		internal static void SetPenPattern(IntPtr pen, IntPtr pattern)
		{
			setPenPattern(pen, pattern);
		}

		/// <summary>
		/// Returns a native IntPtr for an integer rectangle given as x1, y1, x2, y2. The Region
		/// variants take an existing surface IntPtr first.
		/// </summary>
		internal static IntPtr CreateSurface(int x1, int y1, int x2, int y2)
		{
			return createSurface(x1, y1, x2, y2);
		}

		/// <summary>
		/// Same rectangle order as CreateSurface, preceded by the source surface.
		/// </summary>
		internal static IntPtr CreateSurfaceRegion(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return createSurfaceRegion(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Same rectangle order as CreateSurface, but bound to a different native function.
		/// </summary>
		internal static IntPtr CreateMaskSurface(int x1, int y1, int x2, int y2)
		{
			return createMaskSurface(x1, y1, x2, y2);
		}

		/// <summary>
		/// Takes a surface, then the same rectangle order.
		/// </summary>
		internal static IntPtr CreateMaskSurfaceRegion(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return createMaskSurfaceRegion(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Takes a surface IntPtr. Nothing here clears or tracks it afterwards.
		/// </summary>
		internal static void DestroySurface(IntPtr surface)
		{
			destroySurface(surface);
		}

		/// <summary>
		/// Integer rectangle in x1, y1, x2, y2 order, applied to a surface rather than to a
		/// graphics IntPtr.
		/// </summary>
		internal static void ClearSurfaceRectangle(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			clearSurfaceRectangle(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// dest is [In][Out], so bytes written by native code come back in the caller's array. No
		/// length is passed, so the array must already have the size the surface's pixels need.
		/// </summary>
		internal static void ReadSurfacePixels(IntPtr surface, [In][Out] byte[] dest)
		{
			readSurfacePixels(surface, dest);
		}

		/// <summary>
		/// Only [In]: the buffer's contents travel to native code. The parameter keeps the name
		/// dest even though data flows out of it.
		/// </summary>
		internal static void WriteSurfacePixels(IntPtr surface, [In] byte[] dest)
		{
			writeSurfacePixels(surface, dest);
		}

		/// <summary>
		/// Holds the delegate types, one for each native signature used above. Every one carries
		/// UnmanagedFunctionPointer with Cdecl, which tells the marshaler that the bound function
		/// uses the cdecl calling convention. Changing a parameter type here changes how that
		/// argument is marshaled for the matching wrapper.
		/// </summary>
		private class NativeFunctions
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSolidBrushFunction(MemoryOptions.PackageTable color);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreatePathFunction(int operatorCount, int operandCount);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBrushColorFunction(IntPtr brush, double a, double r, double g, double b);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetPenStyleFunction(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FillPatternFunction(IntPtr graphics, IntPtr pattern, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawIndexedImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClearSurfaceRectangleFunction(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineToFunction(IntPtr path, double x, double y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DestroyPathFunction(IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StrokePathFunction(IntPtr graphics, IntPtr pen, IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage1ArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage5PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DestroySurfaceFunction(IntPtr surface);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int SaveStateFunction(IntPtr graphics, int id);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBrushPatternFunction(IntPtr brush, IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MoveToFunction(IntPtr path, double x, double y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawIndexedImageArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage4ArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSurfaceFunction(int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DestroyPenFunction(IntPtr pen);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateMaskSurfaceRegionFunction(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateMaskSurfaceFunction(int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReadSurfacePixelsFunction(IntPtr surface, [In][Out] byte[] dest);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawPaletteImageArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetClipBoundsFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage2PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage3PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CurveToFunction(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage1PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReleaseGraphicsFunction(IntPtr graphics);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClearFunction(IntPtr graphics, double r, double g, double b, double a);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage4PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreatePenFunction(MemoryOptions.PackageTable color, double width);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FillLinearGradientFunction(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage5ArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaintSurfaceFunction(IntPtr graphics, IntPtr surface, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage6PointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DestroyBrushFunction(IntPtr brush);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetPenPatternFunction(IntPtr pen, IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetPathDataFunction(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WriteSurfacePixelsFunction(IntPtr surface, [In] byte[] dest);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSurfaceRegionFunction(IntPtr surface, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FillPathFunction(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetDeviceTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClipPathFunction(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage3ArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateTilingPatternFunction(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClipRectangleFunction(IntPtr graphics, int x1, int y1, int x2, int y2);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MultiplyTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage2ArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RestoreStateFunction(IntPtr graphics, int id);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DestroyPatternFunction(IntPtr pattern);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetSoftMaskFunction(IntPtr graphics, IntPtr softMask);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawPaletteImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetPenColorFunction(IntPtr pen, double a, double r, double g, double b);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetDeviceTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage6ArrayFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBlendModeFunction(IntPtr graphics, int blendMode);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClosePathFunction(IntPtr path);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawSurfaceFunction(IntPtr graphics, IntPtr surface, int x, int y);
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateGraphicsFunction(IntPtr surface);
		}
	}
}
