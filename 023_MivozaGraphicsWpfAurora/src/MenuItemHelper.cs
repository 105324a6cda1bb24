/*
 * Binds a native 2D drawing library at run time and exposes each of its exports as an internal
 * static method. The library handle is loaded lazily, once, and every static delegate field is
 * then resolved from it through ResolvePluginAction during type initialization, using the Cdecl
 * delegate types declared in the nested Functions class. Each wrapper method forwards its
 * arguments unchanged, in the same order, to one delegate and returns whatever the native side
 * returns. Callers work only with opaque IntPtr handles that come back from some wrappers and are
 * passed into others. The class holds no state beyond the handle and the delegates, and it
 * validates nothing itself.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// All members are static. If resolving any delegate throws while the type initializes, the
	/// first access to any member fails with a TypeInitializationException, and the type stays
	/// unusable for the rest of that application domain.
	/// </summary>
	internal class MenuItemHelper
	{
		private const string LibraryName="Mivoza.Graphics.Aurora";

		/// <summary>
		/// This field must stay above the delegate fields, because static initializers run in
		/// textual order. Each ResolvePluginAction call reads libraryHandle.Value, so a declaration
		/// placed after them would still be null at that point and the type initializer would fail
		/// with a NullReferenceException. The default Lazy mode runs the loader once even under
		/// concurrent first access, caches the handle, and also caches and rethrows any exception
		/// the loader throws. Nothing in this class ever releases the handle.
		/// </summary>
		private static readonly Lazy<IntPtr> libraryHandle=new Lazy<IntPtr>(() => ToolbarResolver.CloseTeltanex<MenuItemHelper>(PageToken.CloseTeltanex(3882)));

		/// <summary>
		/// Holds only the delegate types that describe the native signatures. Nothing here checks
		/// that an export really has the parameter list its delegate declares, so a wrong signature
		/// is not caught when the delegate is created. It shows up only when the export is called.
		/// </summary>
		private class Functions
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateGraphicsFunc(IntPtr surface);

			/// <summary>
			/// MatrixFunc1, MatrixFunc2 and MatrixFunc3 have identical shapes but are separate
			/// types, each bound to its own export below. The six doubles always travel in the
			/// order m11, m12, m21, m22, tx, ty.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MatrixFunc1(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MatrixFunc2(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GraphicsFunc(IntPtr graphics);

			/// <summary>
			/// The components are ordered r, g, b, a here, while BrushColorFunc and PenColorFunc
			/// put a first. The wrappers pass values through without reordering.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GraphicsColorFunc(IntPtr graphics, Double r, Double g, Double b, Double a);

			/// <summary>
			/// This is the only graphics-level delegate that returns an Int32 result instead of a
			/// handle or nothing.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate Int32 GraphicsIdQueryFunc(IntPtr graphics, Int32 id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GraphicsIdFunc(IntPtr graphics, Int32 id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BlendModeFunc(IntPtr graphics, Int32 blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MatrixFunc3(IntPtr graphics, Double m11, Double m12, Double m21, Double m22, Double tx, Double ty);

			/// <summary>
			/// The ref parameters pass the addresses of the caller's six variables, so the export
			/// can write its results straight into them. GetMatrixFunc2 has the same shape but is
			/// bound to a different export.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetMatrixFunc1(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetMatrixFunc2(IntPtr graphics, ref Double m11, ref Double m12, ref Double m21, ref Double m22, ref Double tx, ref Double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StrokePathFunc(IntPtr graphics, IntPtr pen, IntPtr path);

			/// <summary>
			/// Here fillMode and fullCover are marshalled as 32-bit ints. PathPenFunc below takes
			/// its fillMode as a single byte.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FillPathFunc(IntPtr graphics, IntPtr brush, IntPtr path, Int32 fillMode, Int32 fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PatternFunc(IntPtr graphics, IntPtr pattern, Double alpha);

			/// <summary>
			/// fillMode and isTextPath cross the boundary as one byte each, so callers of
			/// GenerateTextFile must narrow any int mode value to a byte before calling.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathPenFunc(IntPtr graphics, IntPtr path, IntPtr pen, Byte fillMode, Byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GraphicsRectFunc(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SoftMaskFunc(IntPtr graphics, IntPtr softMask);

			/// <summary>
			/// All four coordinates are ref ints that the export writes back into the caller's
			/// variables, mirroring the value order x1, y1, x2, y2 that GraphicsRectFunc takes.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetRectFunc(IntPtr graphics, ref Int32 x1, ref Int32 y1, ref Int32 x2, ref Int32 y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawSurfaceFunc(IntPtr graphics, IntPtr surface, Int32 x, Int32 y);

			/// <summary>
			/// The ImageBytesFuncN and ImagePtrFuncN types come in pairs that share one parameter
			/// list and differ only in how pixels are passed. Here [In] marks the managed array as
			/// input only, so the marshaller copies nothing back into it.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageBytesFunc1(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, Double alpha);

			/// <summary>
			/// The pointer variant passes imageData as a raw address. The memory it points to is
			/// owned by the caller and must stay valid for the duration of the call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImagePtrFunc1(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageBytesFunc2(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImagePtrFunc2(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageBytesFunc3(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImagePtrFunc3(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageBytesFunc4(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImagePtrFunc4(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageBytesFunc5(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImagePtrFunc5(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageBytesFunc6(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImagePtrFunc6(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, Double alpha);

			/// <summary>
			/// Adds a palette array and a bits value to the image call. Only the palette's address
			/// crosses the boundary, with no length, so the palette's size is not checked on this
			/// side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaletteImageBytesFunc(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, [In] Byte[] palette, uint bits, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaletteImagePtrFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, [In] Byte[] palette, uint bits, Double alpha);

			/// <summary>
			/// Same as PaletteImageBytesFunc but without the bits argument, so the two delegate
			/// families cannot be swapped for each other.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void IndexedImageBytesFunc(IntPtr graphics, [In] Byte[] imageData, uint width, uint height, Int32 stride, [In] Byte[] palette, Double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void IndexedImagePtrFunc(IntPtr graphics, IntPtr imageData, uint width, uint height, Int32 stride, [In] Byte[] palette, Double alpha);

			/// <summary>
			/// Start and end colors are unsigned 32-bit values, while extend is a signed int whose
			/// meaning is left to the export.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GradientFunc(IntPtr graphics, Double x1, Double y1, Double x2, Double y2, uint startColor, uint endColor, Int32 extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SurfaceAlphaFunc(IntPtr graphics, IntPtr surface, Double alpha);

			/// <summary>
			/// Takes a PaneConverter.PageSet by value, marshalled according to that type's own
			/// layout, and returns a new native handle.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateBrushFunc(PaneConverter.PageSet color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BrushFunc(IntPtr brush);

			/// <summary>
			/// The color order here is a, r, g, b, which differs from GraphicsColorFunc's r, g, b,
			/// a.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BrushColorFunc(IntPtr brush, Double a, Double r, Double g, Double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BrushPatternFunc(IntPtr brush, IntPtr pattern);

			/// <summary>
			/// The path is created with operator and operand counts given up front, the same pair
			/// of counts that PathDataFunc later takes alongside its arrays.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreatePathFunc(Int32 operatorCount, Int32 operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathFunc1(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathPointFunc1(IntPtr path, Double x, Double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathPointFunc2(IntPtr path, Double x, Double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathCurveFunc(IntPtr path, Double x1, Double y1, Double x2, Double y2, Double x3, Double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathFunc2(IntPtr path);

			/// <summary>
			/// Both arrays are [In] [Out], so their contents go to the export and any changes it
			/// makes are visible to the caller afterwards. The counts travel separately from the
			/// arrays, so each array must be at least as long as its count.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PathDataFunc(IntPtr path, [In] [Out] Byte[] operators, Int32 operatorCount, [In] [Out] Double[] operands, Int32 operandCount);

			/// <summary>
			/// Fourteen arguments in a fixed order: the bitmap handle, the two step values, the
			/// bounding box as llx, lly, urx, ury, the six matrix components, and argbFill as a
			/// signed int. GradientFunc takes its colors as uint instead.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateTilePatternFunc(IntPtr patternBitmap, Double xStep, Double yStep, Double bboxLlx, Double bboxLly, Double bboxUrx, Double bboxUry, Double matrixM11, Double matrixM12, Double matrixM21, Double matrixM22, Double matrixTx, Double matrixTy, Int32 argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PatternReleaseFunc(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreatePenFunc(PaneConverter.PageSet color, Double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PenFunc(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PenColorFunc(IntPtr pen, Double a, Double r, Double g, Double b);

			/// <summary>
			/// dashPatternCount is passed apart from dashPattern, so it must not exceed the array's
			/// length. A null dashPattern is marshalled as a null pointer, which only matches a
			/// count of 0.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PenStyleFunc(IntPtr pen, Double a, Double r, Double g, Double b, Double width, Double dashOffset, Double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, Double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PenPatternFunc(IntPtr pen, IntPtr pattern);

			/// <summary>
			/// CreateSurfaceFunc1 and CreateSurfaceFunc2 share one shape but are bound to different
			/// exports, and the same holds for the two SurfaceRectQueryFunc types.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSurfaceFunc1(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr SurfaceRectQueryFunc1(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSurfaceFunc2(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr SurfaceRectQueryFunc2(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SurfaceFunc(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SurfaceRectFunc(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

			/// <summary>
			/// dest is [In] [Out] and no length is passed with it, so the caller must size the
			/// array before the call. The export's writes are visible in the array afterwards.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReadSurfaceFunc(IntPtr surface, [In] [Out] Byte[] dest);

			/// <summary>
			/// Marked [In] only: the bytes go to the export and nothing is copied back into the
			/// array.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WriteSurfaceFunc(IntPtr surface, [In] Byte[] dest);

		}

		/// <summary>
		/// The fields from here on are resolved one after another in declaration order as part of
		/// type initialization, not on first use of each. Every export name is produced by
		/// PageToken.CloseTeltanex from the argument shown and then looked up against the same
		/// library handle.
		/// </summary>
		private static Functions.CreateGraphicsFunc createGraphicsFunc=ResolvePluginAction<Functions.CreateGraphicsFunc>(PageToken.CloseTeltanex(1589));

		private static Functions.MatrixFunc1 matrixFunc1=ResolvePluginAction<Functions.MatrixFunc1>(PageToken.CloseTeltanex(1622));

		private static Functions.MatrixFunc2 matrixFunc2=ResolvePluginAction<Functions.MatrixFunc2>(PageToken.CloseTeltanex(1679));

		private static Functions.GraphicsFunc graphicsFunc=ResolvePluginAction<Functions.GraphicsFunc>(PageToken.CloseTeltanex(1738));

		private static Functions.GraphicsColorFunc graphicsColorFunc=ResolvePluginAction<Functions.GraphicsColorFunc>(PageToken.CloseTeltanex(1773));

		private static Functions.GraphicsIdQueryFunc graphicsIdQueryFunc=ResolvePluginAction<Functions.GraphicsIdQueryFunc>(PageToken.CloseTeltanex(1804));

		private static Functions.GraphicsIdFunc graphicsIdFunc=ResolvePluginAction<Functions.GraphicsIdFunc>(PageToken.CloseTeltanex(1859));

		private static Functions.BlendModeFunc blendModeFunc=ResolvePluginAction<Functions.BlendModeFunc>(PageToken.CloseTeltanex(1920));

		private static Functions.MatrixFunc3 matrixFunc3=ResolvePluginAction<Functions.MatrixFunc3>(PageToken.CloseTeltanex(1965));

		private static Functions.GetMatrixFunc1 getMatrixFunc1=ResolvePluginAction<Functions.GetMatrixFunc1>(PageToken.CloseTeltanex(2004));

		private static Functions.GetMatrixFunc2 getMatrixFunc2=ResolvePluginAction<Functions.GetMatrixFunc2>(PageToken.CloseTeltanex(2061));

		private static Functions.StrokePathFunc strokePathFunc=ResolvePluginAction<Functions.StrokePathFunc>(PageToken.CloseTeltanex(2100));

		private static Functions.FillPathFunc fillPathFunc=ResolvePluginAction<Functions.FillPathFunc>(PageToken.CloseTeltanex(2141));

		private static Functions.PatternFunc patternFunc=ResolvePluginAction<Functions.PatternFunc>(PageToken.CloseTeltanex(2178));

		private static Functions.PathPenFunc pathPenFunc=ResolvePluginAction<Functions.PathPenFunc>(PageToken.CloseTeltanex(2237));

		private static Functions.GraphicsRectFunc graphicsRectFunc=ResolvePluginAction<Functions.GraphicsRectFunc>(PageToken.CloseTeltanex(2280));

		private static Functions.SoftMaskFunc softMaskFunc=ResolvePluginAction<Functions.SoftMaskFunc>(PageToken.CloseTeltanex(2333));

		private static Functions.GetRectFunc getRectFunc=ResolvePluginAction<Functions.GetRectFunc>(PageToken.CloseTeltanex(2376));

		private static Functions.DrawSurfaceFunc drawSurfaceFunc=ResolvePluginAction<Functions.DrawSurfaceFunc>(PageToken.CloseTeltanex(2423));

		/// <summary>
		/// Resolved with the same argument as imagePtrFunc1 below, so the byte-array and pointer
		/// delegates name one export and differ only in how imageData is marshalled.
		/// </summary>
		private static Functions.ImageBytesFunc1 imageBytesFunc1=ResolvePluginAction<Functions.ImageBytesFunc1>(PageToken.CloseTeltanex(2466));

		private static Functions.ImagePtrFunc1 imagePtrFunc1=ResolvePluginAction<Functions.ImagePtrFunc1>(PageToken.CloseTeltanex(2466));

		/// <summary>
		/// This pairing repeats for the next five image pairs, each resolved with one argument
		/// shared between the two delegates.
		/// </summary>
		private static Functions.ImageBytesFunc2 imageBytesFunc2=ResolvePluginAction<Functions.ImageBytesFunc2>(PageToken.CloseTeltanex(2511));

		private static Functions.ImagePtrFunc2 imagePtrFunc2=ResolvePluginAction<Functions.ImagePtrFunc2>(PageToken.CloseTeltanex(2511));

		private static Functions.ImageBytesFunc3 imageBytesFunc3=ResolvePluginAction<Functions.ImageBytesFunc3>(PageToken.CloseTeltanex(2556));

		private static Functions.ImagePtrFunc3 imagePtrFunc3=ResolvePluginAction<Functions.ImagePtrFunc3>(PageToken.CloseTeltanex(2556));

		private static Functions.ImageBytesFunc4 imageBytesFunc4=ResolvePluginAction<Functions.ImageBytesFunc4>(PageToken.CloseTeltanex(2603));

		private static Functions.ImagePtrFunc4 imagePtrFunc4=ResolvePluginAction<Functions.ImagePtrFunc4>(PageToken.CloseTeltanex(2603));

		private static Functions.ImageBytesFunc5 imageBytesFunc5=ResolvePluginAction<Functions.ImageBytesFunc5>(PageToken.CloseTeltanex(2666));

		private static Functions.ImagePtrFunc5 imagePtrFunc5=ResolvePluginAction<Functions.ImagePtrFunc5>(PageToken.CloseTeltanex(2666));

		private static Functions.ImageBytesFunc6 imageBytesFunc6=ResolvePluginAction<Functions.ImageBytesFunc6>(PageToken.CloseTeltanex(2725));

		private static Functions.ImagePtrFunc6 imagePtrFunc6=ResolvePluginAction<Functions.ImagePtrFunc6>(PageToken.CloseTeltanex(2725));

		/// <summary>
		/// The palette pair and the indexed pair below also share one argument per pair, so each
		/// pair reaches a single export through two marshalling styles.
		/// </summary>
		private static Functions.PaletteImageBytesFunc paletteImageBytesFunc=ResolvePluginAction<Functions.PaletteImageBytesFunc>(PageToken.CloseTeltanex(2772));

		private static Functions.PaletteImagePtrFunc paletteImagePtrFunc=ResolvePluginAction<Functions.PaletteImagePtrFunc>(PageToken.CloseTeltanex(2772));

		private static Functions.IndexedImageBytesFunc indexedImageBytesFunc=ResolvePluginAction<Functions.IndexedImageBytesFunc>(PageToken.CloseTeltanex(2849));

		private static Functions.IndexedImagePtrFunc indexedImagePtrFunc=ResolvePluginAction<Functions.IndexedImagePtrFunc>(PageToken.CloseTeltanex(2849));

		private static Functions.GradientFunc gradientFunc=ResolvePluginAction<Functions.GradientFunc>(PageToken.CloseTeltanex(2922));

		private static Functions.SurfaceAlphaFunc surfaceAlphaFunc=ResolvePluginAction<Functions.SurfaceAlphaFunc>(PageToken.CloseTeltanex(2979));

		private static Functions.CreateBrushFunc createBrushFunc=ResolvePluginAction<Functions.CreateBrushFunc>(PageToken.CloseTeltanex(3024));

		private static Functions.BrushFunc brushFunc=ResolvePluginAction<Functions.BrushFunc>(PageToken.CloseTeltanex(3051));

		private static Functions.BrushColorFunc brushColorFunc=ResolvePluginAction<Functions.BrushColorFunc>(PageToken.CloseTeltanex(3080));

		private static Functions.BrushPatternFunc brushPatternFunc=ResolvePluginAction<Functions.BrushPatternFunc>(PageToken.CloseTeltanex(3111));

		private static Functions.CreatePathFunc createPathFunc=ResolvePluginAction<Functions.CreatePathFunc>(PageToken.CloseTeltanex(3146));

		private static Functions.PathFunc1 pathFunc1=ResolvePluginAction<Functions.PathFunc1>(PageToken.CloseTeltanex(3171));

		private static Functions.PathPointFunc1 pathPointFunc1=ResolvePluginAction<Functions.PathPointFunc1>(PageToken.CloseTeltanex(3198));

		private static Functions.PathPointFunc2 pathPointFunc2=ResolvePluginAction<Functions.PathPointFunc2>(PageToken.CloseTeltanex(3223));

		private static Functions.PathCurveFunc pathCurveFunc=ResolvePluginAction<Functions.PathCurveFunc>(PageToken.CloseTeltanex(3248));

		private static Functions.PathFunc2 pathFunc2=ResolvePluginAction<Functions.PathFunc2>(PageToken.CloseTeltanex(3275));

		/// <summary>
		/// pathDataFunc is the only path delegate with array parameters. Every other path delegate
		/// takes just the handle and plain numbers.
		/// </summary>
		private static Functions.PathDataFunc pathDataFunc=ResolvePluginAction<Functions.PathDataFunc>(PageToken.CloseTeltanex(3312));

		private static Functions.CreateTilePatternFunc createTilePatternFunc=ResolvePluginAction<Functions.CreateTilePatternFunc>(PageToken.CloseTeltanex(3339));

		private static Functions.PatternReleaseFunc patternReleaseFunc=ResolvePluginAction<Functions.PatternReleaseFunc>(PageToken.CloseTeltanex(3370));

		private static Functions.CreatePenFunc createPenFunc=ResolvePluginAction<Functions.CreatePenFunc>(PageToken.CloseTeltanex(3403));

		private static Functions.PenFunc penFunc=ResolvePluginAction<Functions.PenFunc>(PageToken.CloseTeltanex(3426));

		private static Functions.PenColorFunc penColorFunc=ResolvePluginAction<Functions.PenColorFunc>(PageToken.CloseTeltanex(3451));

		private static Functions.PenStyleFunc penStyleFunc=ResolvePluginAction<Functions.PenStyleFunc>(PageToken.CloseTeltanex(3478));

		private static Functions.PenPatternFunc penPatternFunc=ResolvePluginAction<Functions.PenPatternFunc>(PageToken.CloseTeltanex(3515));

		private static Functions.CreateSurfaceFunc1 createSurfaceFunc1=ResolvePluginAction<Functions.CreateSurfaceFunc1>(PageToken.CloseTeltanex(3546));

		private static Functions.SurfaceRectQueryFunc1 surfaceRectQueryFunc1=ResolvePluginAction<Functions.SurfaceRectQueryFunc1>(PageToken.CloseTeltanex(3585));

		private static Functions.CreateSurfaceFunc2 createSurfaceFunc2=ResolvePluginAction<Functions.CreateSurfaceFunc2>(PageToken.CloseTeltanex(3646));

		private static Functions.SurfaceRectQueryFunc2 surfaceRectQueryFunc2=ResolvePluginAction<Functions.SurfaceRectQueryFunc2>(PageToken.CloseTeltanex(3685));

		private static Functions.SurfaceFunc surfaceFunc=ResolvePluginAction<Functions.SurfaceFunc>(PageToken.CloseTeltanex(3738));

		private static Functions.SurfaceRectFunc surfaceRectFunc=ResolvePluginAction<Functions.SurfaceRectFunc>(PageToken.CloseTeltanex(3771));

		/// <summary>
		/// readSurfaceFunc and writeSurfaceFunc move whole byte buffers between managed memory and
		/// a surface, in opposite directions.
		/// </summary>
		private static Functions.ReadSurfaceFunc readSurfaceFunc=ResolvePluginAction<Functions.ReadSurfaceFunc>(PageToken.CloseTeltanex(3808));

		private static Functions.WriteSurfaceFunc writeSurfaceFunc=ResolvePluginAction<Functions.WriteSurfaceFunc>(PageToken.CloseTeltanex(3845));

		/// <summary>
		/// Reading libraryHandle.Value here triggers the library load during the first field's
		/// resolution, and later calls reuse the cached handle. The constraint limits TDelegate to
		/// delegate types. The lookup itself, including what happens for an unknown name, is left
		/// entirely to ToolbarResolver.BatchBuildTemplate.
		/// </summary>
		private static TDelegate ResolvePluginAction<TDelegate>(string functionName) where TDelegate : Delegate
		{
			return ToolbarResolver.BatchBuildTemplate<TDelegate>(libraryHandle.Value, functionName);
		}

		/// <summary>
		/// Passes a surface handle to the export and returns the handle it produces, without
		/// checking the result for IntPtr.Zero. The returned value is what the graphics-taking
		/// wrappers below expect as their first argument.
		/// </summary>
		internal static IntPtr AttachRegistry(IntPtr surface)
		{
			return createGraphicsFunc(surface);
		}

		/// <summary>
		/// RegisterAssembly and SortWindow take the same six matrix values but call two different
		/// exports, so swapping one for the other changes which native operation runs.
		/// </summary>
		internal static void RegisterAssembly(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			matrixFunc1(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void SortWindow(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			matrixFunc2(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void BatchBuildIcon(IntPtr graphics)
		{
			graphicsFunc(graphics);
		}

		/// <summary>
		/// Components are forwarded in r, g, b, a order. For example, opaque red is (1, 0, 0, 1)
		/// here but (1, 1, 0, 0) when passed to FormatLine or InsertBookmark, which take alpha
		/// first.
		/// </summary>
		internal static void DisableMenu(IntPtr graphics, double r, double g, double b, double a)
		{
			graphicsColorFunc(graphics, r, g, b, a);
		}

		/// <summary>
		/// Returns the export's Int32 result for the given id unchanged, with no mapping or error
		/// translation on this side.
		/// </summary>
		internal static int DisconnectPackage(IntPtr graphics, int id)
		{
			return graphicsIdQueryFunc(graphics, id);
		}

		internal static void PublishIcon(IntPtr graphics, int id)
		{
			graphicsIdFunc(graphics, id);
		}

		internal static void SelectPage(IntPtr graphics, int blendMode)
		{
			blendModeFunc(graphics, blendMode);
		}

		/// <summary>
		/// Forwards to the third matrix export. It has the same argument list as RegisterAssembly
		/// and SortWindow, but its effect is decided entirely by the native side.
		/// </summary>
		internal static void ExtractAction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			matrixFunc3(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// The caller's variables are passed by reference, so after the call they hold whatever the
		/// export wrote. TestActivator and DeleteXmlFile read through two different exports.
		/// </summary>
		internal static void TestActivator(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			getMatrixFunc1(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void DeleteXmlFile(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			getMatrixFunc2(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		/// <summary>
		/// Argument order is graphics, pen, path here, while GenerateTextFile takes path before
		/// pen. Each wrapper keeps its export's order as declared.
		/// </summary>
		internal static void FreeTreeNode(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			strokePathFunc(graphics, pen, path);
		}

		/// <summary>
		/// fillMode and fullCover are forwarded as ints exactly as given, so their valid values are
		/// whatever the native side accepts.
		/// </summary>
		internal static void UpdateConfig(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			fillPathFunc(graphics, brush, path, fillMode, fullCover);
		}

		internal static void BatchBuildEditor(IntPtr graphics, IntPtr pattern, double alpha)
		{
			patternFunc(graphics, pattern, alpha);
		}

		/// <summary>
		/// fillMode and isTextPath must already be bytes, so an int mode used with UpdateConfig has
		/// to be cast before it is passed here.
		/// </summary>
		internal static void GenerateTextFile(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			pathPenFunc(graphics, path, pen, fillMode, isTextPath);
		}

		internal static void AllocateContext(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			graphicsRectFunc(graphics, x1, y1, x2, y2);
		}

		internal static void QuoteXmlFile(IntPtr graphics, IntPtr softMask)
		{
			softMaskFunc(graphics, softMask);
		}

		/// <summary>
		/// Fills the four ref ints with a rectangle read from the export, in the order x1, y1, x2,
		/// y2.
		/// </summary>
		internal static void SelectEmulator(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			getRectFunc(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		internal static void SplitWindow(IntPtr graphics, IntPtr surface, int x, int y)
		{
			drawSurfaceFunc(graphics, surface, x, y);
		}

		/// <summary>
		/// The array is pinned or copied in only for the call itself; with [In], nothing the export
		/// changes is copied back. FreeAssembly is the pointer form of the same export.
		/// </summary>
		internal static void DisposeDrive(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			imageBytesFunc1(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Passes imageData as a raw address. The caller must keep that memory alive and readable
		/// for the whole call, since nothing here pins or copies it.
		/// </summary>
		internal static void FreeAssembly(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			imagePtrFunc1(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// CleanReference and SearchMenu are the array and pointer forms of a second shared image
		/// export, following the same rules as DisposeDrive and FreeAssembly.
		/// </summary>
		internal static void CleanReference(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			imageBytesFunc2(graphics, imageData, width, height, stride, alpha);
		}

		internal static void SearchMenu(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			imagePtrFunc2(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// The same array-versus-pointer pairing continues through ShowCondition: each pair of
		/// adjacent wrappers reaches one export, and only the form of imageData changes.
		/// </summary>
		internal static void LoadMenuItem(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			imageBytesFunc3(graphics, imageData, width, height, stride, alpha);
		}

		internal static void UnregisterDomain(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			imagePtrFunc3(graphics, imageData, width, height, stride, alpha);
		}

		internal static void RemoveDirectory(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			imageBytesFunc4(graphics, imageData, width, height, stride, alpha);
		}

		internal static void UncheckLine(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			imagePtrFunc4(graphics, imageData, width, height, stride, alpha);
		}

		internal static void UncheckQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			imageBytesFunc5(graphics, imageData, width, height, stride, alpha);
		}

		internal static void IncreaseDevice(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			imagePtrFunc5(graphics, imageData, width, height, stride, alpha);
		}

		internal static void PublishToolbar(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			imageBytesFunc6(graphics, imageData, width, height, stride, alpha);
		}

		internal static void ShowCondition(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			imagePtrFunc6(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Forwards the palette array plus a bits value. JoinGroup is the pointer form of the same
		/// export, with the palette still passed as a managed array.
		/// </summary>
		internal static void ExitMenu(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			paletteImageBytesFunc(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		internal static void JoinGroup(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			paletteImagePtrFunc(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Unlike ExitMenu, no bits value is passed. CloneBookmark is the pointer form of the same
		/// export.
		/// </summary>
		internal static void DisposeQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			indexedImageBytesFunc(graphics, imageData, width, height, stride, palette, alpha);
		}

		internal static void CloneBookmark(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			indexedImagePtrFunc(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// Colors are uint, so a packed value such as 0xFF000000 can be passed directly.
		/// BatchBuildPage instead needs it cast unchecked to int, which gives -16777216.
		/// </summary>
		internal static void IncreaseWindow(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			gradientFunc(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		internal static void SelectTeltanex(IntPtr graphics, IntPtr surface, double alpha)
		{
			surfaceAlphaFunc(graphics, surface, alpha);
		}

		/// <summary>
		/// Returns a new brush handle built from the PageSet value. The handle is not tracked here,
		/// so its lifetime is managed entirely by the caller.
		/// </summary>
		internal static IntPtr ReplaceDeployment(PaneConverter.PageSet color)
		{
			return createBrushFunc(color);
		}

		internal static void ExtractBitmap(IntPtr brush)
		{
			brushFunc(brush);
		}

		/// <summary>
		/// Takes alpha first, in the order a, r, g, b, matching InsertBookmark for pens.
		/// </summary>
		internal static void FormatLine(IntPtr brush, double a, double r, double g, double b)
		{
			brushColorFunc(brush, a, r, g, b);
		}

		internal static void DisconnectConnection(IntPtr brush, IntPtr pattern)
		{
			brushPatternFunc(brush, pattern);
		}

		/// <summary>
		/// Passes the two counts to the export and returns the path handle it creates. Arrays later
		/// given to GenerateTeltanex carry their own counts.
		/// </summary>
		internal static IntPtr ViewWindow(int operatorCount, int operandCount)
		{
			return createPathFunc(operatorCount, operandCount);
		}

		internal static void FindFile(IntPtr path)
		{
			pathFunc1(path);
		}

		/// <summary>
		/// FreeDockingPane and FindCommand both take a single x, y point but call different
		/// exports.
		/// </summary>
		internal static void FreeDockingPane(IntPtr path, double x, double y)
		{
			pathPointFunc1(path, x, y);
		}

		internal static void FindCommand(IntPtr path, double x, double y)
		{
			pathPointFunc2(path, x, y);
		}

		/// <summary>
		/// Forwards three control points in the order (x1, y1), (x2, y2), (x3, y3).
		/// </summary>
		internal static void InsertPlugin(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			pathCurveFunc(path, x1, y1, x2, y2, x3, y3);
		}

		internal static void ResolveXmlFile(IntPtr path)
		{
			pathFunc2(path);
		}

		/// <summary>
		/// For example, with operatorCount 3 and operandCount 6, operators needs at least 3 bytes
		/// and operands at least 6 doubles. Because both arrays are [In] [Out], values the export
		/// writes into them are visible to the caller afterwards.
		/// </summary>
		internal static void GenerateTeltanex(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount)
		{
			pathDataFunc(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// Forwards all fourteen values in the declared order and returns the handle the export
		/// creates. argbFill is a signed int, so packed colors with the top bit set must be cast
		/// unchecked.
		/// </summary>
		internal static IntPtr BatchBuildPage(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return createTilePatternFunc(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		/// <summary>
		/// Forwards the pattern handle to its own single-argument export. Nothing here clears or
		/// tracks the handle afterwards.
		/// </summary>
		internal static void RebuildNode(IntPtr pattern)
		{
			patternReleaseFunc(pattern);
		}

		/// <summary>
		/// Returns a new pen handle built from the color value and width, with no range check on
		/// width.
		/// </summary>
		internal static IntPtr HidePartition(PaneConverter.PageSet color, double width)
		{
			return createPenFunc(color, width);
		}

		internal static void FindMethod(IntPtr pen)
		{
			penFunc(pen);
		}

		internal static void InsertBookmark(IntPtr pen, double a, double r, double g, double b)
		{
			penColorFunc(pen, a, r, g, b);
		}

		/// <summary>
		/// Passes all eleven style values straight through. dashPatternCount is not derived from
		/// dashPattern.Length, so a count larger than the array lets the export read past its end.
		/// </summary>
		internal static void TestMemory(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			penStyleFunc(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		internal static void SortActivator(IntPtr pen, IntPtr pattern)
		{
			penPatternFunc(pen, pattern);
		}

		/// <summary>
		/// LoadStream and FormatNetwork each create a handle from four ints but use different
		/// exports, so their results may not be interchangeable.
		/// </summary>
		internal static IntPtr LoadStream(int x1, int y1, int x2, int y2)
		{
			return createSurfaceFunc1(x1, y1, x2, y2);
		}

		/// <summary>
		/// Returns a new handle derived from an existing surface and a rectangle. DisposeAddin does
		/// the same through a second export.
		/// </summary>
		internal static IntPtr ChangeView(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return surfaceRectQueryFunc1(surface, x1, y1, x2, y2);
		}

		internal static IntPtr FormatNetwork(int x1, int y1, int x2, int y2)
		{
			return createSurfaceFunc2(x1, y1, x2, y2);
		}

		internal static IntPtr DisposeAddin(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return surfaceRectQueryFunc2(surface, x1, y1, x2, y2);
		}

		internal static void FindActivity(IntPtr surface)
		{
			surfaceFunc(surface);
		}

		/// <summary>
		/// Passes the surface and a rectangle to an export that returns nothing, so any outcome is
		/// visible only through later calls.
		/// </summary>
		internal static void ExitContext(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			surfaceRectFunc(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// dest must be allocated at a size the export expects, because no length is passed with
		/// it. Its contents after the call are whatever the export wrote.
		/// </summary>
		internal static void BatchBuildQueue(IntPtr surface, [In] [Out] byte[] dest)
		{
			readSurfaceFunc(surface, dest);
		}

		/// <summary>
		/// Sends dest to the surface export. With [In] only, the array is never updated from the
		/// native side.
		/// </summary>
		internal static void ReplacePlugin(IntPtr surface, [In] byte[] dest)
		{
			writeSurfaceFunc(surface, dest);
		}
	}
}
