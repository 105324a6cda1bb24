/*
 * Exposes a native 2-D drawing library to the rest of the assembly as a set of static methods. The
 * nested delegate types describe each native entry point with the cdecl calling convention. The
 * static constructor fills one static delegate field per entry, and every field is built through
 * BuildVector against a single lazily produced library handle. Each internal wrapper forwards its
 * arguments unchanged to one field. The wrappers do no validation, buffer sizing or handle
 * bookkeeping, so callers must pair creation and deletion calls and must size the arrays they
 * pass.
 */
using ColorValue = ProjectOptions.FormInvoker;

using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// All state is static and set once in the type initializer, so the class holds no per-instance
	/// data. Graphics, brush, pen, path, pattern and surface values travel as raw IntPtr handles
	/// that the wrappers neither track nor free.
	/// </summary>
	internal class MethodScope
	{
		/// <summary>
		/// Each delegate's signature must match its native export exactly, because marshalling
		/// follows these declarations. A wrong parameter type, count or order is not caught by the
		/// compiler and corrupts the native call.
		/// </summary>
		private class NativeDelegates
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateGraphicsProc(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int SaveStateProc(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeleteSurfaceProc(IntPtr surface);

			/// <summary>
			/// The Data and Pointer forms of a draw call differ only in imageData. A byte[]
			/// declared [In] is marshalled for the duration of the call, while an IntPtr is passed
			/// as is and must point to memory the caller keeps valid until the call returns.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage3DataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawAxialShadingProc(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			/// <summary>
			/// The color is passed by value as the ColorValue alias type, so its managed layout
			/// decides what native code receives. CreatePenProc takes the same alias.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSolidBrushProc(ColorValue color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawPaletteImageDataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBaseTransformProc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void LineToProc(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawSurfaceAlphaProc(IntPtr graphics, IntPtr surface, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBrushPatternProc(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage6PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetPenColorProc(IntPtr pen, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreatePenProc(ColorValue color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawIndexedImageDataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSurfaceProc(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeletePatternProc(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage1DataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClosePathProc(IntPtr path);

			/// <summary>
			/// The six ref doubles are read back from native code. C# requires ref arguments to be
			/// definitely assigned before the call, so callers must initialize them, for example to
			/// 0, even though the native side overwrites them.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetTransformProc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeleteBrushProc(IntPtr brush);

			/// <summary>
			/// dest is [In, Out], so bytes written by native code are visible in the caller's array
			/// after the call. The array length is not passed, so the caller must size it for the
			/// surface.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReadPixelsProc(IntPtr surface, [In]  [Out]  byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CurveToProc(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaintPatternProc(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetPenPatternProc(IntPtr pen, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawPaletteImagePointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSurfaceFromRegionProc(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage5PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage6DataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeletePathProc(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetTransformProc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBlendModeProc(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage3PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeleteGraphicsProc(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClearSurfaceRegionProc(IntPtr surface, int x1, int y1, int x2, int y2);

			/// <summary>
			/// The dash pattern array and its count are separate arguments, and nothing here checks
			/// that dashPatternCount fits dashPattern.Length. A null array reaches native code as a
			/// null pointer. Colour components come in a, r, g, b order, unlike ClearProc.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetPenStyleProc(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage4DataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage2PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WritePixelsProc(IntPtr surface, [In] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawIndexedImagePointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RestoreStateProc(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClipRectangleProc(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawSurfaceProc(IntPtr graphics, IntPtr surface, int x, int y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetClipBoundsProc(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSecondarySurfaceProc(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GetBaseTransformProc(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			/// <summary>
			/// Both buffers are [In, Out] and filled by native code. Their counts travel separately
			/// from the arrays, so the caller must pass counts that do not exceed the allocated
			/// lengths.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void CopyPathDataProc(IntPtr path, [In]  [Out]  byte[] operators, int operatorCount, [In]  [Out]  double[] operands, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage4PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FillPathProc(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage5DataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetBrushColorProc(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreatePathProc(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateSecondarySurfaceFromRegionProc(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StrokePathProc(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage2DataProc(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr CreateTilingPatternProc(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			/// <summary>
			/// ClearProc takes its colour in r, g, b, a order, while SetBrushColorProc and
			/// SetPenColorProc take a, r, g, b. Mixing the orders shifts every channel by one.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClearProc(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DrawImage1PointerProc(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConcatTransformProc(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SetSoftMaskProc(IntPtr graphics, IntPtr softMask);

			/// <summary>
			/// fillMode and isTextPath are declared as single bytes here, whereas FillPathProc
			/// passes fillMode and fullCover as int. The native widths differ, so the declared
			/// types must not be unified.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClipPathProc(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeletePenProc(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void MoveToProc(IntPtr path, double x, double y);
		}

		private const string LibraryName = "Mivoza.Graphics.Aurora";

		/// <summary>
		/// Lazy&lt;T&gt; built from a Func uses the thread-safe ExecutionAndPublication mode, so
		/// the factory runs at most once. If the factory throws, that exception is cached and
		/// rethrown on each later read of Value.
		/// </summary>
		private static readonly Lazy<IntPtr> libraryHandle;
		/// <summary>
		/// One field per native entry point. Each is assigned only in the static constructor and is
		/// kept for as long as the type is loaded. If BuildVector ever yields null for a field, the
		/// matching wrapper throws NullReferenceException when called.
		/// </summary>
		private static NativeDelegates.CreateGraphicsProc createGraphics;
		private static NativeDelegates.SetTransformProc setTransform;
		private static NativeDelegates.ConcatTransformProc concatTransform;
		private static NativeDelegates.DeleteGraphicsProc deleteGraphics;
		private static NativeDelegates.ClearProc clear;
		private static NativeDelegates.SaveStateProc saveState;
		private static NativeDelegates.RestoreStateProc restoreState;
		private static NativeDelegates.SetBlendModeProc setBlendMode;
		private static NativeDelegates.SetBaseTransformProc setBaseTransform;
		private static NativeDelegates.GetTransformProc getTransform;
		private static NativeDelegates.GetBaseTransformProc getBaseTransform;
		private static NativeDelegates.StrokePathProc strokePath;
		private static NativeDelegates.FillPathProc fillPath;
		private static NativeDelegates.PaintPatternProc paintPattern;
		private static NativeDelegates.ClipPathProc clipPath;
		private static NativeDelegates.ClipRectangleProc clipRectangle;
		private static NativeDelegates.SetSoftMaskProc setSoftMask;
		private static NativeDelegates.GetClipBoundsProc getClipBounds;
		private static NativeDelegates.DrawSurfaceProc drawSurface;
		private static NativeDelegates.DrawImage1DataProc drawImage1Data;
		private static NativeDelegates.DrawImage1PointerProc drawImage1Pointer;
		private static NativeDelegates.DrawImage2DataProc drawImage2Data;
		private static NativeDelegates.DrawImage2PointerProc drawImage2Pointer;
		private static NativeDelegates.DrawImage3DataProc drawImage3Data;
		private static NativeDelegates.DrawImage3PointerProc drawImage3Pointer;
		private static NativeDelegates.DrawImage4DataProc drawImage4Data;
		private static NativeDelegates.DrawImage4PointerProc drawImage4Pointer;
		private static NativeDelegates.DrawImage5DataProc drawImage5Data;
		private static NativeDelegates.DrawImage5PointerProc drawImage5Pointer;
		private static NativeDelegates.DrawImage6DataProc drawImage6Data;
		private static NativeDelegates.DrawImage6PointerProc drawImage6Pointer;
		private static NativeDelegates.DrawIndexedImageDataProc drawIndexedImageData;
		private static NativeDelegates.DrawIndexedImagePointerProc drawIndexedImagePointer;
		private static NativeDelegates.DrawPaletteImageDataProc drawPaletteImageData;
		private static NativeDelegates.DrawPaletteImagePointerProc drawPaletteImagePointer;
		private static NativeDelegates.DrawAxialShadingProc drawAxialShading;
		private static NativeDelegates.DrawSurfaceAlphaProc drawSurfaceAlpha;
		private static NativeDelegates.CreateSolidBrushProc createSolidBrush;
		private static NativeDelegates.DeleteBrushProc deleteBrush;
		private static NativeDelegates.SetBrushColorProc setBrushColor;
		private static NativeDelegates.SetBrushPatternProc setBrushPattern;
		private static NativeDelegates.CreatePathProc createPath;
		private static NativeDelegates.DeletePathProc deletePath;
		private static NativeDelegates.MoveToProc moveTo;
		private static NativeDelegates.LineToProc lineTo;
		private static NativeDelegates.CurveToProc curveTo;
		private static NativeDelegates.ClosePathProc closePath;
		private static NativeDelegates.CopyPathDataProc copyPathData;
		private static NativeDelegates.CreateTilingPatternProc createTilingPattern;
		private static NativeDelegates.DeletePatternProc deletePattern;
		private static NativeDelegates.CreatePenProc createPen;
		private static NativeDelegates.DeletePenProc deletePen;
		private static NativeDelegates.SetPenColorProc setPenColor;
		private static NativeDelegates.SetPenStyleProc setPenStyle;
		private static NativeDelegates.SetPenPatternProc setPenPattern;
		private static NativeDelegates.CreateSurfaceProc createSurface;
		private static NativeDelegates.CreateSurfaceFromRegionProc createSurfaceFromRegion;
		private static NativeDelegates.CreateSecondarySurfaceProc createSecondarySurface;
		private static NativeDelegates.CreateSecondarySurfaceFromRegionProc createSecondarySurfaceFromRegion;
		private static NativeDelegates.DeleteSurfaceProc deleteSurface;
		private static NativeDelegates.ClearSurfaceRegionProc clearSurfaceRegion;
		private static NativeDelegates.ReadPixelsProc readPixels;
		private static NativeDelegates.WritePixelsProc writePixels;

		/// <summary>
		/// The runtime runs this once, before the first use of any static member. If any
		/// BuildVector call throws, every later access to MethodScope fails with
		/// TypeInitializationException, so no wrapper can be used after a failed initialization.
		/// </summary>
		static MethodScope()
		{
			// This assignment must stay first. Every BuildVector call below reads
			// libraryHandle.Value, and if the field were still null, that read would throw during
			// type initialization.
			libraryHandle = new Lazy<IntPtr>(new Func<IntPtr>(() => Memory.FindBitmap<MethodScope>(DeploymentHelper.FindBitmap(3882))));

			// The first BuildVector call reads libraryHandle.Value and so runs the Lazy factory.
			// The handle is therefore produced eagerly inside the static constructor, and the
			// remaining calls reuse the cached value.
			createGraphics = BuildVector<NativeDelegates.CreateGraphicsProc>(DeploymentHelper.FindBitmap(1589));
			setTransform = BuildVector<NativeDelegates.SetTransformProc>(DeploymentHelper.FindBitmap(1622));
			concatTransform = BuildVector<NativeDelegates.ConcatTransformProc>(DeploymentHelper.FindBitmap(1679));
			deleteGraphics = BuildVector<NativeDelegates.DeleteGraphicsProc>(DeploymentHelper.FindBitmap(1738));
			clear = BuildVector<NativeDelegates.ClearProc>(DeploymentHelper.FindBitmap(1773));
			saveState = BuildVector<NativeDelegates.SaveStateProc>(DeploymentHelper.FindBitmap(1804));
			restoreState = BuildVector<NativeDelegates.RestoreStateProc>(DeploymentHelper.FindBitmap(1859));
			setBlendMode = BuildVector<NativeDelegates.SetBlendModeProc>(DeploymentHelper.FindBitmap(1920));
			setBaseTransform = BuildVector<NativeDelegates.SetBaseTransformProc>(DeploymentHelper.FindBitmap(1965));
			getTransform = BuildVector<NativeDelegates.GetTransformProc>(DeploymentHelper.FindBitmap(2004));
			getBaseTransform = BuildVector<NativeDelegates.GetBaseTransformProc>(DeploymentHelper.FindBitmap(2061));
			strokePath = BuildVector<NativeDelegates.StrokePathProc>(DeploymentHelper.FindBitmap(2100));
			fillPath = BuildVector<NativeDelegates.FillPathProc>(DeploymentHelper.FindBitmap(2141));
			paintPattern = BuildVector<NativeDelegates.PaintPatternProc>(DeploymentHelper.FindBitmap(2178));
			clipPath = BuildVector<NativeDelegates.ClipPathProc>(DeploymentHelper.FindBitmap(2237));
			clipRectangle = BuildVector<NativeDelegates.ClipRectangleProc>(DeploymentHelper.FindBitmap(2280));
			setSoftMask = BuildVector<NativeDelegates.SetSoftMaskProc>(DeploymentHelper.FindBitmap(2333));
			getClipBounds = BuildVector<NativeDelegates.GetClipBoundsProc>(DeploymentHelper.FindBitmap(2376));
			drawSurface = BuildVector<NativeDelegates.DrawSurfaceProc>(DeploymentHelper.FindBitmap(2423));
			// Each Data and Pointer field pair is built from the same DeploymentHelper.FindBitmap
			// argument. The two delegates in a pair differ only in whether imageData is marshalled
			// from a byte[] or passed as a raw IntPtr. The same pairing holds for the indexed and
			// palette image fields further down.
			drawImage1Data = BuildVector<NativeDelegates.DrawImage1DataProc>(DeploymentHelper.FindBitmap(2466));
			drawImage1Pointer = BuildVector<NativeDelegates.DrawImage1PointerProc>(DeploymentHelper.FindBitmap(2466));
			drawImage2Data = BuildVector<NativeDelegates.DrawImage2DataProc>(DeploymentHelper.FindBitmap(2511));
			drawImage2Pointer = BuildVector<NativeDelegates.DrawImage2PointerProc>(DeploymentHelper.FindBitmap(2511));
			drawImage3Data = BuildVector<NativeDelegates.DrawImage3DataProc>(DeploymentHelper.FindBitmap(2556));
			drawImage3Pointer = BuildVector<NativeDelegates.DrawImage3PointerProc>(DeploymentHelper.FindBitmap(2556));
			drawImage4Data = BuildVector<NativeDelegates.DrawImage4DataProc>(DeploymentHelper.FindBitmap(2603));
			drawImage4Pointer = BuildVector<NativeDelegates.DrawImage4PointerProc>(DeploymentHelper.FindBitmap(2603));
			drawImage5Data = BuildVector<NativeDelegates.DrawImage5DataProc>(DeploymentHelper.FindBitmap(2666));
			drawImage5Pointer = BuildVector<NativeDelegates.DrawImage5PointerProc>(DeploymentHelper.FindBitmap(2666));
			drawImage6Data = BuildVector<NativeDelegates.DrawImage6DataProc>(DeploymentHelper.FindBitmap(2725));
			drawImage6Pointer = BuildVector<NativeDelegates.DrawImage6PointerProc>(DeploymentHelper.FindBitmap(2725));
			drawIndexedImageData = BuildVector<NativeDelegates.DrawIndexedImageDataProc>(DeploymentHelper.FindBitmap(2772));
			drawIndexedImagePointer = BuildVector<NativeDelegates.DrawIndexedImagePointerProc>(DeploymentHelper.FindBitmap(2772));
			drawPaletteImageData = BuildVector<NativeDelegates.DrawPaletteImageDataProc>(DeploymentHelper.FindBitmap(2849));
			drawPaletteImagePointer = BuildVector<NativeDelegates.DrawPaletteImagePointerProc>(DeploymentHelper.FindBitmap(2849));
			drawAxialShading = BuildVector<NativeDelegates.DrawAxialShadingProc>(DeploymentHelper.FindBitmap(2922));
			drawSurfaceAlpha = BuildVector<NativeDelegates.DrawSurfaceAlphaProc>(DeploymentHelper.FindBitmap(2979));
			createSolidBrush = BuildVector<NativeDelegates.CreateSolidBrushProc>(DeploymentHelper.FindBitmap(3024));
			deleteBrush = BuildVector<NativeDelegates.DeleteBrushProc>(DeploymentHelper.FindBitmap(3051));
			setBrushColor = BuildVector<NativeDelegates.SetBrushColorProc>(DeploymentHelper.FindBitmap(3080));
			setBrushPattern = BuildVector<NativeDelegates.SetBrushPatternProc>(DeploymentHelper.FindBitmap(3111));
			createPath = BuildVector<NativeDelegates.CreatePathProc>(DeploymentHelper.FindBitmap(3146));
			deletePath = BuildVector<NativeDelegates.DeletePathProc>(DeploymentHelper.FindBitmap(3171));
			moveTo = BuildVector<NativeDelegates.MoveToProc>(DeploymentHelper.FindBitmap(3198));
			lineTo = BuildVector<NativeDelegates.LineToProc>(DeploymentHelper.FindBitmap(3223));
			curveTo = BuildVector<NativeDelegates.CurveToProc>(DeploymentHelper.FindBitmap(3248));
			closePath = BuildVector<NativeDelegates.ClosePathProc>(DeploymentHelper.FindBitmap(3275));
			copyPathData = BuildVector<NativeDelegates.CopyPathDataProc>(DeploymentHelper.FindBitmap(3312));
			createTilingPattern = BuildVector<NativeDelegates.CreateTilingPatternProc>(DeploymentHelper.FindBitmap(3339));
			deletePattern = BuildVector<NativeDelegates.DeletePatternProc>(DeploymentHelper.FindBitmap(3370));
			createPen = BuildVector<NativeDelegates.CreatePenProc>(DeploymentHelper.FindBitmap(3403));
			deletePen = BuildVector<NativeDelegates.DeletePenProc>(DeploymentHelper.FindBitmap(3426));
			setPenColor = BuildVector<NativeDelegates.SetPenColorProc>(DeploymentHelper.FindBitmap(3451));
			setPenStyle = BuildVector<NativeDelegates.SetPenStyleProc>(DeploymentHelper.FindBitmap(3478));
			setPenPattern = BuildVector<NativeDelegates.SetPenPatternProc>(DeploymentHelper.FindBitmap(3515));
			createSurface = BuildVector<NativeDelegates.CreateSurfaceProc>(DeploymentHelper.FindBitmap(3546));
			createSurfaceFromRegion = BuildVector<NativeDelegates.CreateSurfaceFromRegionProc>(DeploymentHelper.FindBitmap(3585));
			createSecondarySurface = BuildVector<NativeDelegates.CreateSecondarySurfaceProc>(DeploymentHelper.FindBitmap(3646));
			createSecondarySurfaceFromRegion = BuildVector<NativeDelegates.CreateSecondarySurfaceFromRegionProc>(DeploymentHelper.FindBitmap(3685));
			deleteSurface = BuildVector<NativeDelegates.DeleteSurfaceProc>(DeploymentHelper.FindBitmap(3738));
			clearSurfaceRegion = BuildVector<NativeDelegates.ClearSurfaceRegionProc>(DeploymentHelper.FindBitmap(3771));
			readPixels = BuildVector<NativeDelegates.ReadPixelsProc>(DeploymentHelper.FindBitmap(3808));
			writePixels = BuildVector<NativeDelegates.WritePixelsProc>(DeploymentHelper.FindBitmap(3845));
		}

		/// <summary>
		/// Passes the shared library handle and an entry name to Memory.ExitDialog and returns its
		/// result typed as TDelegate. The System.Delegate constraint restricts TDelegate to
		/// delegate types, such as those nested in NativeDelegates.
		/// </summary>
		private static TDelegate BuildVector<TDelegate>(string name) where TDelegate : System.Delegate
		{
			return Memory.ExitDialog<TDelegate>(libraryHandle.Value, name);
		}

		/// <summary>
		/// Returns the handle produced by the native graphics creator for the given surface. That
		/// handle is what every graphics-taking wrapper below expects, and SortAssistant releases
		/// it through deleteGraphics.
		/// </summary>
		internal static IntPtr ResolveMethod(IntPtr surface)
		{
			return createGraphics(surface);
		}

		/// <summary>
		/// Replaces the current transform through setTransform, whereas ExtractEmulator combines a
		/// matrix with it through concatTransform. The six values are the usual 2-D affine
		/// components, so (1, 0, 0, 1, 0, 0) is the identity.
		/// </summary>
		internal static void PrintImage(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			MethodScope.setTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Calling this with the identity (1, 0, 0, 1, 0, 0) combines a neutral matrix, whereas
		/// PrintImage with the same values overwrites whatever transform was set before.
		/// </summary>
		internal static void ExtractEmulator(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			MethodScope.concatTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void SortAssistant(IntPtr graphics)
		{
			MethodScope.deleteGraphics(graphics);
		}

		/// <summary>
		/// Takes the colour in r, g, b, a order to match ClearProc. Do not pass the a, r, g, b
		/// order used by LoadProject and ReduceActivator.
		/// </summary>
		internal static void DisconnectBookmark(IntPtr graphics, double r, double g, double b, double a)
		{
			MethodScope.clear(graphics, r, g, b, a);
		}

		/// <summary>
		/// Returns the int produced by native saveState for the given id. DisablePackage passes an
		/// id back to restoreState, so callers keep whatever value the pair needs between the two
		/// calls.
		/// </summary>
		internal static int UncheckGroup(IntPtr graphics, int id)
		{
			return MethodScope.saveState(graphics, id);
		}

		internal static void DisablePackage(IntPtr graphics, int id)
		{
			MethodScope.restoreState(graphics, id);
		}

		internal static void DeleteBookmark(IntPtr graphics, int blendMode)
		{
			MethodScope.setBlendMode(graphics, blendMode);
		}

		internal static void BuildView(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			MethodScope.setBaseTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// Reads the current transform into the six ref locals, and CloneStream reads the base
		/// transform in the same way. Both require initialized arguments because they use ref
		/// rather than out.
		/// </summary>
		internal static void DisposeSolution(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			MethodScope.getTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void CloneStream(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			MethodScope.getBaseTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void ClearTextFile(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			MethodScope.strokePath(graphics, pen, path);
		}

		/// <summary>
		/// fillMode and fullCover are forwarded as ints unchanged. The brush and path handles must
		/// come from CopyComponent or JoinFile and must not yet have been released.
		/// </summary>
		internal static void InsertStream(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			MethodScope.fillPath(graphics, brush, path, fillMode, fullCover);
		}

		internal static void AddTextFile(IntPtr graphics, IntPtr pattern, double alpha)
		{
			MethodScope.paintPattern(graphics, pattern, alpha);
		}

		/// <summary>
		/// Takes byte arguments, so callers holding int values need an explicit cast. An int above
		/// 255 cannot be passed without truncation by that cast.
		/// </summary>
		internal static void DeployTreeNode(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			MethodScope.clipPath(graphics, path, pen, fillMode, isTextPath);
		}

		internal static void CloseImage(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			MethodScope.clipRectangle(graphics, x1, y1, x2, y2);
		}

		internal static void DeployCommand(IntPtr graphics, IntPtr softMask)
		{
			MethodScope.setSoftMask(graphics, softMask);
		}

		/// <summary>
		/// Writes the clip bounds into the four ref ints. Like DisposeSolution, the caller must
		/// initialize them before the call.
		/// </summary>
		internal static void DetachOutline(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			MethodScope.getClipBounds(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		internal static void SortPane(IntPtr graphics, IntPtr surface, int x, int y)
		{
			MethodScope.drawSurface(graphics, surface, x, y);
		}

		/// <summary>
		/// Passes a managed byte array, which the marshaller hands to native code only for the
		/// duration of the call. FindAspect reaches the same entry name with a raw pointer instead.
		/// </summary>
		internal static void AttachActivity(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage1Data(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// The IntPtr is not pinned or checked here. The memory it points to must remain allocated
		/// and unmoved until this call returns, or native code reads freed data.
		/// </summary>
		internal static void FindAspect(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage1Pointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void SplitDatabase(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage2Data(graphics, imageData, width, height, stride, alpha);
		}

		internal static void HidePage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage2Pointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void BuildDialog(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage3Data(graphics, imageData, width, height, stride, alpha);
		}

		internal static void JoinControl(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage3Pointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void SearchBuilder(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage4Data(graphics, imageData, width, height, stride, alpha);
		}

		internal static void SplitTeltanex(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage4Pointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DisablePartition(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage5Data(graphics, imageData, width, height, stride, alpha);
		}

		internal static void RebuildNetwork(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage5Pointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void CloseForm(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage6Data(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DeployBookmark(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			MethodScope.drawImage6Pointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// Indexed variant: besides the pixels it forwards a palette array and a bits value.
		/// Neither the palette length nor bits is checked against the image, so the caller must
		/// supply a palette large enough for the indices.
		/// </summary>
		internal static void IncreaseQueue(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			MethodScope.drawIndexedImageData(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		internal static void SelectTextFile(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
		{
			MethodScope.drawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// Palette variant with no bits argument. Otherwise it is identical to IncreaseQueue,
		/// including the byte[] versus IntPtr split with GenerateAction.
		/// </summary>
		internal static void SplitMethod(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			MethodScope.drawPaletteImageData(graphics, imageData, width, height, stride, palette, alpha);
		}

		internal static void GenerateAction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
		{
			MethodScope.drawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// Start and end colours are passed as uint and extend as int, all unchanged. The wrapper
		/// does no colour conversion.
		/// </summary>
		internal static void DetachBookmark(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			MethodScope.drawAxialShading(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		internal static void ToggleAspect(IntPtr graphics, IntPtr surface, double alpha)
		{
			MethodScope.drawSurfaceAlpha(graphics, surface, alpha);
		}

		/// <summary>
		/// Returns a new brush handle from createSolidBrush. SortContext frees it through
		/// deleteBrush, and LoadProject and FindPane change its colour or pattern while it lives.
		/// </summary>
		internal static IntPtr CopyComponent(ColorValue color)
		{
			return MethodScope.createSolidBrush(color);
		}

		internal static void SortContext(IntPtr brush)
		{
			MethodScope.deleteBrush(brush);
		}

		/// <summary>
		/// Colour order here is a, r, g, b, matching ReduceActivator for pens but not
		/// DisconnectBookmark for clearing.
		/// </summary>
		internal static void LoadProject(IntPtr brush, double a, double r, double g, double b)
		{
			MethodScope.setBrushColor(brush, a, r, g, b);
		}

		internal static void FindPane(IntPtr brush, IntPtr pattern)
		{
			MethodScope.setBrushPattern(brush, pattern);
		}

		/// <summary>
		/// The two counts are forwarded to createPath. The returned handle is extended by
		/// EditSolution, AttachAssembly, CopyStub and BatchBuildToolbox, and released by
		/// ShowDomain.
		/// </summary>
		internal static IntPtr JoinFile(int operatorCount, int operandCount)
		{
			return MethodScope.createPath(operatorCount, operandCount);
		}

		internal static void ShowDomain(IntPtr path)
		{
			MethodScope.deletePath(path);
		}

		/// <summary>
		/// Path building is driven one segment per call, with each wrapper forwarding its
		/// coordinates unchanged. CopyStub takes three points, x1,y1 to x3,y3, while these take
		/// one.
		/// </summary>
		internal static void EditSolution(IntPtr path, double x, double y)
		{
			MethodScope.moveTo(path, x, y);
		}

		internal static void AttachAssembly(IntPtr path, double x, double y)
		{
			MethodScope.lineTo(path, x, y);
		}

		internal static void CopyStub(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
		{
			MethodScope.curveTo(path, x1, y1, x2, y2, x3, y3);
		}

		internal static void BatchBuildToolbox(IntPtr path)
		{
			MethodScope.closePath(path);
		}

		/// <summary>
		/// Copies path data into the caller's arrays. Sizing them consistently with operatorCount
		/// and operandCount is the caller's job, because neither the counts nor the arrays are
		/// checked here.
		/// </summary>
		internal static void SearchConnection(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount)
		{
			MethodScope.copyPathData(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// All fourteen values reach createTilingPattern in the declared order. The bounding box
		/// and the six matrix values sit next to each other, so a swapped argument still compiles.
		/// ProcessQueue releases the returned pattern.
		/// </summary>
		internal static IntPtr ExtractFile(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return MethodScope.createTilingPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		internal static void ProcessQueue(IntPtr pattern)
		{
			MethodScope.deletePattern(pattern);
		}

		/// <summary>
		/// Returns a pen handle built from a colour and width. ReplaceSymbol frees it, and
		/// ReduceActivator, ListXmlFile and ProcessTeltanex modify it.
		/// </summary>
		internal static IntPtr AttachSolution(ColorValue color, double width)
		{
			return MethodScope.createPen(color, width);
		}

		internal static void ReplaceSymbol(IntPtr pen)
		{
			MethodScope.deletePen(pen);
		}

		internal static void ReduceActivator(IntPtr pen, double a, double r, double g, double b)
		{
			MethodScope.setPenColor(pen, a, r, g, b);
		}

		/// <summary>
		/// Sets colour, width, dashes, caps, join and miter limit in one call. dashPatternCount is
		/// forwarded as given rather than derived from dashPattern.Length.
		/// </summary>
		internal static void ListXmlFile(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			MethodScope.setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		internal static void ProcessTeltanex(IntPtr pen, IntPtr pattern)
		{
			MethodScope.setPenPattern(pen, pattern);
		}

		/// <summary>
		/// Creates a surface from four int coordinates. SearchSolution, IncreaseOutline and
		/// FreeToolbar are the other three constructors, and CloneDisk is the single release call
		/// for them all.
		/// </summary>
		internal static IntPtr RemoveOptions(int x1, int y1, int x2, int y2)
		{
			return MethodScope.createSurface(x1, y1, x2, y2);
		}

		/// <summary>
		/// Takes an existing surface plus a region. The source surface must still be live, since it
		/// is passed to native code unchecked.
		/// </summary>
		internal static IntPtr SearchSolution(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return MethodScope.createSurfaceFromRegion(surface, x1, y1, x2, y2);
		}

		internal static IntPtr IncreaseOutline(int x1, int y1, int x2, int y2)
		{
			return MethodScope.createSecondarySurface(x1, y1, x2, y2);
		}

		internal static IntPtr FreeToolbar(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return MethodScope.createSecondarySurfaceFromRegion(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Releases a surface handle. Using the handle in any later call, such as SortPane or
		/// IncreaseControl, passes a released value to native code.
		/// </summary>
		internal static void CloneDisk(IntPtr surface)
		{
			MethodScope.deleteSurface(surface);
		}

		internal static void QuoteDeployment(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			MethodScope.clearSurfaceRegion(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// Native code fills dest in place, so the caller's array holds the pixels afterwards. The
		/// buffer size is the caller's responsibility.
		/// </summary>
		internal static void IncreaseControl(IntPtr surface, [In] [Out] byte[] dest)
		{
			MethodScope.readPixels(surface, dest);
		}

		/// <summary>
		/// The counterpart of IncreaseControl. The array is marshalled in only, and the parameter
		/// keeps the name dest even though data flows from it into the surface.
		/// </summary>
		internal static void SortPartition(IntPtr surface, [In] byte[] dest)
		{
			MethodScope.writePixels(surface, dest);
		}
	}
}
