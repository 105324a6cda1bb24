/*
 * Binds the exported functions of a native drawing library to managed delegates and exposes each
 * one through an internal static wrapper that takes the same arguments. A lazily created module
 * handle feeds GetFunction, and every delegate field initializer calls GetFunction with a name
 * built by WindowProvider.BatchBuildMethod, so the whole table is bound the first time
 * AuroraNative is touched. The wrappers add no validation, locking or error checking of their own.
 * Graphics contexts, surfaces, brushes, pens, paths and patterns travel as raw IntPtr handles.
 * Callers obtain these from the Create calls and hand them back to the matching Destroy calls.
 */
#pragma warning disable 0162
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Every member is static and there is no instance state. The shared state is the module handle
	/// plus the delegate fields, which are set during type initialization and never assigned
	/// anywhere else in the class, so after initialization the wrappers only read them.
	/// </summary>
	class AuroraNative
	{
        const string LibraryName = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// The handle returned by Load is the single value that every later binding depends on. If
        /// Load throws, Lazy&lt;T&gt; in its default mode caches that exception. Because the first
        /// read happens inside the type initializer, the failure reaches callers as a
        /// TypeInitializationException and not as the original exception type.
        /// </summary>
        static readonly Lazy<IntPtr> library = new Lazy<IntPtr>(() =>
		{
			// The module handle is resolved lazily and only once. Lazy<T> in its default mode also
			// makes the first concurrent access wait for a single load. Every GetFunction call
			// below reads library.Value, so the textual order of these initializers does not
			// matter for the handle.
			return LibraryLoader.Load<AuroraNative>(WindowProvider.BatchBuildMethod(3882));
		});

		/// <summary>
		/// All entry points are bound in the static initializer. If any one of them cannot be
		/// resolved, the first touch of AuroraNative fails with a TypeInitializationException, and
		/// every later touch fails the same way. No call is ever made with a half-bound table.
		/// </summary>
		static NativeDelegates.CreateGraphicsFunction createGraphics = GetFunction<NativeDelegates.CreateGraphicsFunction>(WindowProvider.BatchBuildMethod(1589));

		/// <summary>
		/// All six-double transform entries in this file, setters and getters alike, keep the order
		/// m11, m12, m21, m22, tx, ty. A wrapper that reordered them would still compile, because
		/// every argument is a double.
		/// </summary>
		static NativeDelegates.SetPageTransformFunction setPageTransform = GetFunction<NativeDelegates.SetPageTransformFunction>(WindowProvider.BatchBuildMethod(1622));

		/// <summary>
		/// The page, view and plain transforms are set through three separate entries. This table
		/// has getters only for the page transform and the plain transform; there is none for the
		/// view transform.
		/// </summary>
		static NativeDelegates.SetViewTransformFunction setViewTransform = GetFunction<NativeDelegates.SetViewTransformFunction>(WindowProvider.BatchBuildMethod(1679));

		static NativeDelegates.DestroyGraphicsFunction destroyGraphics = GetFunction<NativeDelegates.DestroyGraphicsFunction>(WindowProvider.BatchBuildMethod(1738));

		/// <summary>
		/// Clear takes its color as r, g, b, a. The brush and pen color setters below take a, r, g,
		/// b instead. Copying arguments from one call to the other in the same order would swap
		/// alpha with a color channel, and nothing would flag it at compile time.
		/// </summary>
		static NativeDelegates.ClearFunction clear = GetFunction<NativeDelegates.ClearFunction>(WindowProvider.BatchBuildMethod(1773));

		/// <summary>
		/// saveState returns an int and restoreState accepts an int id. These wrappers store
		/// neither value, so matching a restore to an earlier save is left entirely to the caller.
		/// </summary>
		static NativeDelegates.SaveStateFunction saveState = GetFunction<NativeDelegates.SaveStateFunction>(WindowProvider.BatchBuildMethod(1804));

		static NativeDelegates.RestoreStateFunction restoreState = GetFunction<NativeDelegates.RestoreStateFunction>(WindowProvider.BatchBuildMethod(1859));

		/// <summary>
		/// The blend mode crosses as a raw int. No enum for it is declared in this file, so the
		/// meaning of each value is set by the native entry alone.
		/// </summary>
		static NativeDelegates.SetBlendModeFunction setBlendMode = GetFunction<NativeDelegates.SetBlendModeFunction>(WindowProvider.BatchBuildMethod(1920));

		static NativeDelegates.SetTransformFunction setTransform = GetFunction<NativeDelegates.SetTransformFunction>(WindowProvider.BatchBuildMethod(1965));

		/// <summary>
		/// The getters fill caller variables through ref parameters. C# requires each one to be
		/// definitely assigned before the call, even though the native side supplies the values.
		/// </summary>
		static NativeDelegates.GetPageTransformFunction getPageTransform = GetFunction<NativeDelegates.GetPageTransformFunction>(WindowProvider.BatchBuildMethod(2004));

		static NativeDelegates.GetTransformFunction getTransform = GetFunction<NativeDelegates.GetTransformFunction>(WindowProvider.BatchBuildMethod(2061));

		/// <summary>
		/// strokePath takes the pen before the path, while clipPath takes the path before the pen.
		/// Both arguments are IntPtr, so a swapped order compiles and only misbehaves at run time.
		/// </summary>
		static NativeDelegates.StrokePathFunction strokePath = GetFunction<NativeDelegates.StrokePathFunction>(WindowProvider.BatchBuildMethod(2100));

		/// <summary>
		/// fillPath takes a brush handle where strokePath takes a pen handle. The delegate types do
		/// not tell handle kinds apart, so passing a pen here would not be caught.
		/// </summary>
		static NativeDelegates.FillPathFunction fillPath = GetFunction<NativeDelegates.FillPathFunction>(WindowProvider.BatchBuildMethod(2141));

		/// <summary>
		/// The pattern argument is an IntPtr, the same type createTilingPattern returns. The alpha
		/// value travels as a separate double and is not folded into the pattern.
		/// </summary>
		static NativeDelegates.FillPatternFunction fillPattern = GetFunction<NativeDelegates.FillPatternFunction>(WindowProvider.BatchBuildMethod(2178));

		static NativeDelegates.ClipPathFunction clipPath = GetFunction<NativeDelegates.ClipPathFunction>(WindowProvider.BatchBuildMethod(2237));

		/// <summary>
		/// The clip rectangle takes integer corners, whereas the path and gradient calls take
		/// double coordinates. Fractional positions therefore have to be rounded by the caller
		/// before this call.
		/// </summary>
		static NativeDelegates.ClipRectangleFunction clipRectangle = GetFunction<NativeDelegates.ClipRectangleFunction>(WindowProvider.BatchBuildMethod(2280));

		static NativeDelegates.SetSoftMaskFunction setSoftMask = GetFunction<NativeDelegates.SetSoftMaskFunction>(WindowProvider.BatchBuildMethod(2333));

		/// <summary>
		/// getClipBounds writes four ints back through ref parameters, in the same x1, y1, x2, y2
		/// order that clipRectangle accepts.
		/// </summary>
		static NativeDelegates.GetClipBoundsFunction getClipBounds = GetFunction<NativeDelegates.GetClipBoundsFunction>(WindowProvider.BatchBuildMethod(2376));

		/// <summary>
		/// drawSurface places the surface at integer x, y with no alpha argument. compositeSurface
		/// takes an alpha instead of a position.
		/// </summary>
		static NativeDelegates.DrawSurfaceFunction drawSurface = GetFunction<NativeDelegates.DrawSurfaceFunction>(WindowProvider.BatchBuildMethod(2423));

		/// <summary>
		/// This entry name is the same one passed for drawBgrImagePointer below. The byte[] and IntPtr
		/// delegates are two managed views of one native function, so their parameter lists must
		/// stay identical apart from the pixel argument.
		/// </summary>
		static NativeDelegates.DrawBgrImageFunction drawBgrImage = GetFunction<NativeDelegates.DrawBgrImageFunction>(WindowProvider.BatchBuildMethod(2466));

		/// <summary>
		/// BatchBuildMethod(2466) is evaluated once for each of the two fields, and each field gets
		/// its own GetFunction call, so the two delegates are bound independently from the same
		/// name.
		/// </summary>
		static NativeDelegates.DrawBgrImagePointerFunction drawBgrImagePointer = GetFunction<NativeDelegates.DrawBgrImagePointerFunction>(WindowProvider.BatchBuildMethod(2466));

		/// <summary>
		/// This field shares its entry name with drawRgbImagePointer. The same pairing of a byte[] form
		/// and an IntPtr form repeats for each pair of fields with an equal argument down to
		/// drawPaletteImagePointer.
		/// </summary>
		static NativeDelegates.DrawRgbImageFunction drawRgbImage = GetFunction<NativeDelegates.DrawRgbImageFunction>(WindowProvider.BatchBuildMethod(2511));

		static NativeDelegates.DrawRgbImagePointerFunction drawRgbImagePointer = GetFunction<NativeDelegates.DrawRgbImagePointerFunction>(WindowProvider.BatchBuildMethod(2511));

		/// <summary>
		/// drawArgbImage and drawRgbaImage have identical managed signatures but are bound to
		/// different names. Choosing the wrong wrapper compiles and reaches a different native
		/// entry.
		/// </summary>
		static NativeDelegates.DrawArgbImageFunction drawArgbImage = GetFunction<NativeDelegates.DrawArgbImageFunction>(WindowProvider.BatchBuildMethod(2556));

		static NativeDelegates.DrawArgbImagePointerFunction drawArgbImagePointer = GetFunction<NativeDelegates.DrawArgbImagePointerFunction>(WindowProvider.BatchBuildMethod(2556));

		static NativeDelegates.DrawRgbaImageFunction drawRgbaImage = GetFunction<NativeDelegates.DrawRgbaImageFunction>(WindowProvider.BatchBuildMethod(2603));

		static NativeDelegates.DrawRgbaImagePointerFunction drawRgbaImagePointer = GetFunction<NativeDelegates.DrawRgbaImagePointerFunction>(WindowProvider.BatchBuildMethod(2603));

		/// <summary>
		/// The CMYK pair uses the same six-argument shape as the RGB-family pairs, so only the
		/// choice of wrapper tells the native side which pixel layout the bytes follow.
		/// </summary>
		static NativeDelegates.DrawCmykImageFunction drawCmykImage = GetFunction<NativeDelegates.DrawCmykImageFunction>(WindowProvider.BatchBuildMethod(2666));

		static NativeDelegates.DrawCmykImagePointerFunction drawCmykImagePointer = GetFunction<NativeDelegates.DrawCmykImagePointerFunction>(WindowProvider.BatchBuildMethod(2666));

		static NativeDelegates.DrawBgraImageFunction drawBgraImage = GetFunction<NativeDelegates.DrawBgraImageFunction>(WindowProvider.BatchBuildMethod(2725));

		static NativeDelegates.DrawBgraImagePointerFunction drawBgraImagePointer = GetFunction<NativeDelegates.DrawBgraImagePointerFunction>(WindowProvider.BatchBuildMethod(2725));

		/// <summary>
		/// This field is paired with drawIndexedImagePointer on one entry name. These two take a palette plus a
		/// bits value, while drawPaletteImage and drawPaletteImagePointer take a palette without one, so
		/// the two pairs are not interchangeable.
		/// </summary>
		static NativeDelegates.DrawIndexedImageFunction drawIndexedImage = GetFunction<NativeDelegates.DrawIndexedImageFunction>(WindowProvider.BatchBuildMethod(2772));

		/// <summary>
		/// In the pointer form only the pixel data becomes an IntPtr. The palette is still a
		/// managed byte[] marshalled with [In], as it is in drawIndexedImage.
		/// </summary>
		static NativeDelegates.DrawIndexedImagePointerFunction drawIndexedImagePointer = GetFunction<NativeDelegates.DrawIndexedImagePointerFunction>(WindowProvider.BatchBuildMethod(2772));

		/// <summary>
		/// drawPaletteImage has no bits argument, so its alpha is the seventh argument rather than
		/// the eighth. That positional difference is why this pair cannot stand in for the indexed
		/// pair.
		/// </summary>
		static NativeDelegates.DrawPaletteImageFunction drawPaletteImage = GetFunction<NativeDelegates.DrawPaletteImageFunction>(WindowProvider.BatchBuildMethod(2849));

		static NativeDelegates.DrawPaletteImagePointerFunction drawPaletteImagePointer = GetFunction<NativeDelegates.DrawPaletteImagePointerFunction>(WindowProvider.BatchBuildMethod(2849));

		/// <summary>
		/// The gradient end colors travel as packed uint values. This file uses other color forms
		/// as well: four doubles for brushes and pens, an AuroraColor.Channels struct for creation,
		/// and an int argbFill for tiling patterns. Each call needs its own form.
		/// </summary>
		static NativeDelegates.FillAxialGradientFunction fillAxialGradient = GetFunction<NativeDelegates.FillAxialGradientFunction>(WindowProvider.BatchBuildMethod(2922));

		/// <summary>
		/// compositeSurface takes only an alpha and no position. Where the surface lands is
		/// therefore up to the native entry and the current graphics state, not to any argument
		/// here.
		/// </summary>
		static NativeDelegates.CompositeSurfaceFunction compositeSurface = GetFunction<NativeDelegates.CompositeSurfaceFunction>(WindowProvider.BatchBuildMethod(2979));

		/// <summary>
		/// createSolidBrush returns a new brush handle. This class never releases it; destroyBrush
		/// is the matching entry in this table.
		/// </summary>
		static NativeDelegates.CreateSolidBrushFunction createSolidBrush = GetFunction<NativeDelegates.CreateSolidBrushFunction>(WindowProvider.BatchBuildMethod(3024));

		static NativeDelegates.DestroyBrushFunction destroyBrush = GetFunction<NativeDelegates.DestroyBrushFunction>(WindowProvider.BatchBuildMethod(3051));

		/// <summary>
		/// setBrushColor takes alpha first, in the order a, r, g, b. It changes an existing brush
		/// handle instead of creating a new one.
		/// </summary>
		static NativeDelegates.SetBrushColorFunction setBrushColor = GetFunction<NativeDelegates.SetBrushColorFunction>(WindowProvider.BatchBuildMethod(3080));

		/// <summary>
		/// setBrushPattern attaches a pattern handle to a brush. Nothing here records that pairing,
		/// so any constraints on the lifetime of one relative to the other are not checked on the
		/// managed side.
		/// </summary>
		static NativeDelegates.SetBrushPatternFunction setBrushPattern = GetFunction<NativeDelegates.SetBrushPatternFunction>(WindowProvider.BatchBuildMethod(3111));

		/// <summary>
		/// createPath receives two capacities up front. The path-building entries that follow then
		/// append to the handle it returns.
		/// </summary>
		static NativeDelegates.CreatePathFunction createPath = GetFunction<NativeDelegates.CreatePathFunction>(WindowProvider.BatchBuildMethod(3146));

		static NativeDelegates.DestroyPathFunction destroyPath = GetFunction<NativeDelegates.DestroyPathFunction>(WindowProvider.BatchBuildMethod(3171));

		static NativeDelegates.MoveToFunction moveTo = GetFunction<NativeDelegates.MoveToFunction>(WindowProvider.BatchBuildMethod(3198));

		static NativeDelegates.LineToFunction lineTo = GetFunction<NativeDelegates.LineToFunction>(WindowProvider.BatchBuildMethod(3223));

		static NativeDelegates.CurveToFunction curveTo = GetFunction<NativeDelegates.CurveToFunction>(WindowProvider.BatchBuildMethod(3248));

		static NativeDelegates.ClosePathFunction closePath = GetFunction<NativeDelegates.ClosePathFunction>(WindowProvider.BatchBuildMethod(3275));

		/// <summary>
		/// copyPathData fills caller arrays with the operators and operands of a path handle, using
		/// the same two counts that createPath took.
		/// </summary>
		static NativeDelegates.CopyPathDataFunction copyPathData = GetFunction<NativeDelegates.CopyPathDataFunction>(WindowProvider.BatchBuildMethod(3312));

		/// <summary>
		/// createTilingPattern takes a bitmap handle and thirteen scalar values and returns a
		/// pattern handle. destroyPattern is its matching release entry.
		/// </summary>
		static NativeDelegates.CreateTilingPatternFunction createTilingPattern = GetFunction<NativeDelegates.CreateTilingPatternFunction>(WindowProvider.BatchBuildMethod(3339));

		static NativeDelegates.DestroyPatternFunction destroyPattern = GetFunction<NativeDelegates.DestroyPatternFunction>(WindowProvider.BatchBuildMethod(3370));

		/// <summary>
		/// createPen takes its color as a struct plus a width. setPenColor and setPenStyle change
		/// the pen later with four separate doubles.
		/// </summary>
		static NativeDelegates.CreatePenFunction createPen = GetFunction<NativeDelegates.CreatePenFunction>(WindowProvider.BatchBuildMethod(3403));

		static NativeDelegates.DestroyPenFunction destroyPen = GetFunction<NativeDelegates.DestroyPenFunction>(WindowProvider.BatchBuildMethod(3426));

		static NativeDelegates.SetPenColorFunction setPenColor = GetFunction<NativeDelegates.SetPenColorFunction>(WindowProvider.BatchBuildMethod(3451));

		/// <summary>
		/// setPenStyle sends color, width, dash, cap, join and miter limit in one call, so it
		/// overlaps setPenColor. A caller using it must pass the current color again, or the color
		/// changes as well.
		/// </summary>
		static NativeDelegates.SetPenStyleFunction setPenStyle = GetFunction<NativeDelegates.SetPenStyleFunction>(WindowProvider.BatchBuildMethod(3478));

		static NativeDelegates.SetPenPatternFunction setPenPattern = GetFunction<NativeDelegates.SetPenPatternFunction>(WindowProvider.BatchBuildMethod(3515));

		/// <summary>
		/// Four surface constructors are bound here. Two take only a rectangle; the other two also
		/// take a source surface handle. All of them return a handle that destroySurface is meant
		/// to receive.
		/// </summary>
		static NativeDelegates.CreateSurfaceFunction createSurface = GetFunction<NativeDelegates.CreateSurfaceFunction>(WindowProvider.BatchBuildMethod(3546));

		static NativeDelegates.CreateSurfaceFromPixelsFunction createSurfaceFromPixels = GetFunction<NativeDelegates.CreateSurfaceFromPixelsFunction>(WindowProvider.BatchBuildMethod(3585));

		static NativeDelegates.CreateMaskSurfaceFunction createMaskSurface = GetFunction<NativeDelegates.CreateMaskSurfaceFunction>(WindowProvider.BatchBuildMethod(3646));

		/// <summary>
		/// createSubSurface takes a parent surface handle plus a rectangle. Whether the result
		/// shares pixels with the parent is not visible from this binding.
		/// </summary>
		static NativeDelegates.CreateSubSurfaceFunction createSubSurface = GetFunction<NativeDelegates.CreateSubSurfaceFunction>(WindowProvider.BatchBuildMethod(3685));

		static NativeDelegates.DestroySurfaceFunction destroySurface = GetFunction<NativeDelegates.DestroySurfaceFunction>(WindowProvider.BatchBuildMethod(3738));

		static NativeDelegates.ClearSurfaceRectangleFunction clearSurfaceRectangle = GetFunction<NativeDelegates.ClearSurfaceRectangleFunction>(WindowProvider.BatchBuildMethod(3771));

		/// <summary>
		/// The read and write entries take a surface handle and a byte array, with no length
		/// argument. Only the array itself tells the size.
		/// </summary>
		static NativeDelegates.ReadSurfaceDataFunction readSurfaceData = GetFunction<NativeDelegates.ReadSurfaceDataFunction>(WindowProvider.BatchBuildMethod(3808));

		static NativeDelegates.WriteSurfaceDataFunction writeSurfaceData = GetFunction<NativeDelegates.WriteSurfaceDataFunction>(WindowProvider.BatchBuildMethod(3845));

        /// <summary>
        /// The first delegate field initializer that runs reads library.Value here, and that read
        /// is what loads the module. Every later call reuses the cached handle.
        /// </summary>
        static TDelegate GetFunction<TDelegate>(string name) where TDelegate : Delegate
		{
			return LibraryLoader.GetFunction<TDelegate>(library.Value, name);
		}
        /// <summary>
        /// Every delegate declares CallingConvention.Cdecl, so the caller cleans up the stack after
        /// each call. If this convention differed from the one an export uses, the stack would be
        /// corrupted on 32-bit x86.
        /// </summary>
        static class NativeDelegates
        {
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateGraphicsFunction(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetPageTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetViewTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DestroyGraphicsFunction(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ClearFunction(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate int SaveStateFunction(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void RestoreStateFunction(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetBlendModeFunction(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// A ref double is marshalled as a pointer to the caller's variable. The native entry
			/// writes the value directly, with no copy step to reorder.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void GetPageTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void GetTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void StrokePathFunction(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void FillPathFunction(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void FillPatternFunction(IntPtr graphics, IntPtr pattern, double alpha);

			/// <summary>
			/// fillMode and isTextPath are marshalled as single bytes here. FillPathFunction passes
			/// its fill mode as an int, so the two are not interchangeable.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ClipPathFunction(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			/// <summary>
			/// The clip rectangle is given as two corners in int. No width or height form appears
			/// anywhere in this file.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ClipRectangleFunction(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetSoftMaskFunction(IntPtr graphics, IntPtr softMask);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void GetClipBoundsFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawSurfaceFunction(IntPtr graphics, IntPtr surface, int x, int y);

			/// <summary>
			/// A byte[] is blittable, so the marshaler pins it for the duration of the call instead
			/// of copying it. The pointer the native side receives is valid only until the call
			/// returns.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawBgrImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// The IntPtr form passes the address through unmarshalled. The caller alone decides
			/// where the pixels live.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawBgrImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawRgbImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawRgbImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawArgbImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawArgbImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawRgbaImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawRgbaImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawCmykImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawCmykImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawBgraImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawBgraImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// The palette is a separate managed array with its own [In] pinning. The native entry
			/// receives two array addresses in a single call.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawIndexedImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawIndexedImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawPaletteImageFunction(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DrawPaletteImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha);

			/// <summary>
			/// The extend argument is a raw int; no enum for it exists in this file. The two colors
			/// are uint, while tiling patterns receive their argbFill as a signed int.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void FillAxialGradientFunction(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void CompositeSurfaceFunction(IntPtr graphics, IntPtr surface, double alpha);

			/// <summary>
			/// AuroraColor.Channels is passed by value. Its managed layout must match
			/// the native struct the export expects.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateSolidBrushFunction(AuroraColor.Channels color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DestroyBrushFunction(IntPtr brush);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetBrushColorFunction(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetBrushPatternFunction(IntPtr brush, IntPtr pattern);

			/// <summary>
			/// Both capacities are signed ints. Nothing here rejects zero or negative counts before
			/// they reach the native side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreatePathFunction(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DestroyPathFunction(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void MoveToFunction(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void LineToFunction(IntPtr path, double x, double y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void CurveToFunction(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ClosePathFunction(IntPtr path);

			/// <summary>
			/// With [In, Out] on blittable arrays the marshaler pins them, so whatever the native
			/// side writes is visible in the caller's arrays after the call returns.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void CopyPathDataFunction(IntPtr path, [In, Out]byte[] operators, int operatorCount, [In, Out]double[] operands, int operandCount);

			/// <summary>
			/// The bounding box takes four doubles after the two step values, and the six matrix
			/// values follow in the same m11 to ty order that the transform entries use.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateTilingPatternFunction(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DestroyPatternFunction(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreatePenFunction(AuroraColor.Channels color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DestroyPenFunction(IntPtr pen);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetPenColorFunction(IntPtr pen, double a, double r, double g, double b);

			/// <summary>
			/// dashPattern has no marshalling attribute, so it uses the default for arrays and is
			/// passed inward only. Any native writes to it are not promised back to the caller.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetPenStyleFunction(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void SetPenPatternFunction(IntPtr pen, IntPtr pattern);

			/// <summary>
			/// A surface rectangle is given as two int corners. createMaskSurface takes the same
			/// four values.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateSurfaceFunction(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateSurfaceFromPixelsFunction(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateMaskSurfaceFunction(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate IntPtr CreateSubSurfaceFunction(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void DestroySurfaceFunction(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ClearSurfaceRectangleFunction(IntPtr surface, int x1, int y1, int x2, int y2);

			/// <summary>
			/// Only the array's address reaches the native side. How many bytes it writes is not
			/// stated by this call, so the caller has to size dest from what it knows about the
			/// surface.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void ReadSurfaceDataFunction(IntPtr surface, [In, Out]byte[] dest);

			/// <summary>
			/// dest is marked only [In] here. Unlike ReadSurfaceDataFunction, whatever the native side writes is
			/// not guaranteed to be copied back into the managed array.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void WriteSurfaceDataFunction(IntPtr surface, [In]byte[] dest);
		}
		
		/// <summary>
		/// The returned graphics handle is the first argument of every drawing, clipping, transform
		/// and state wrapper below. The surface it is created from should outlive it.
		/// </summary>
		internal static IntPtr CreateGraphics(IntPtr surface)
		{
			return createGraphics(surface);
		}

		internal static void SetPageTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			AuroraNative.setPageTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		internal static void SetViewTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			AuroraNative.setViewTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// The graphics handle is released here. The wrapper does not clear the caller's copy, so
		/// any later use of the same IntPtr goes to the native side unchanged.
		/// </summary>
		internal static void DestroyGraphics(IntPtr graphics)
		{
			destroyGraphics(graphics);
		}

		internal static void Clear(IntPtr graphics, double r, double g, double b, double a)
		{
			clear(graphics, r, g, b, a);
		}

		/// <summary>
		/// The returned int is handed back unchanged and is not checked here.
		/// </summary>
		internal static int SaveState(IntPtr graphics, int id)
		{
			return saveState(graphics, id);
		}

		internal static void RestoreState(IntPtr graphics, int id)
		{
			restoreState(graphics, id);
		}

		internal static void SetBlendMode(IntPtr graphics, int blendMode)
		{
			setBlendMode(graphics, blendMode);
		}

		internal static void SetTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
		{
			setTransform(graphics, m11, m12, m21, m22, tx, ty);
		}

		/// <summary>
		/// The getter writes through the caller's ref variables, so their earlier values are
		/// replaced, not added to.
		/// </summary>
		internal static void GetPageTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			getPageTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void GetTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
		{
			getTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
		}

		internal static void StrokePath(IntPtr graphics, IntPtr pen, IntPtr path)
		{
			strokePath(graphics, pen, path);
		}

		internal static void FillPath(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
		{
			fillPath(graphics, brush, path, fillMode, fullCover);
		}

		internal static void FillPattern(IntPtr graphics, IntPtr pattern, double alpha)
		{
			fillPattern(graphics, pattern, alpha);
		}

		/// <summary>
		/// ClipPath takes bytes, so a caller holding int values, such as the fillMode given to
		/// FillPath, has to narrow them first, and values above 255 cannot be represented.
		/// </summary>
		internal static void ClipPath(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
		{
			clipPath(graphics, path, pen, fillMode, isTextPath);
		}

		internal static void ClipRectangle(IntPtr graphics, int x1, int y1, int x2, int y2)
		{
			clipRectangle(graphics, x1, y1, x2, y2);
		}

		internal static void SetSoftMask(IntPtr graphics, IntPtr softMask)
		{
			setSoftMask(graphics, softMask);
		}

		/// <summary>
		/// The four ref ints are written by the native side, and the caller reads the clip bounds
		/// from its own variables after the call.
		/// </summary>
		internal static void GetClipBounds(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
		{
			getClipBounds(graphics, ref x1, ref y1, ref x2, ref y2);
		}

		internal static void DrawSurface(IntPtr graphics, IntPtr surface, int x, int y)
		{
			drawSurface(graphics, surface, x, y);
		}

		/// <summary>
		/// imageData is a managed pixel array. It must hold at least stride * height
		/// bytes, that is stride times height.
		/// </summary>
		internal static void DrawBgrImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawBgrImage(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// The IntPtr counterpart of DrawBgrImage goes to the same native entry. The caller keeps
		/// the memory pinned or unmanaged for the duration of the call.
		/// </summary>
		internal static void DrawBgrImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawBgrImagePointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// width and height are unsigned but stride is a signed int. A negative stride therefore
		/// passes through unchanged, and the native entry alone decides what it means.
		/// </summary>
		internal static void DrawRgbImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawRgbImage(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawRgbImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawRgbImagePointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawArgbImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawArgbImage(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawArgbImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawArgbImagePointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawRgbaImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawRgbaImage(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawRgbaImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawRgbaImagePointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawCmykImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawCmykImage(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawCmykImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawCmykImagePointer(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawBgraImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, double alpha)
		{
			drawBgraImage(graphics, imageData, width, height, stride, alpha);
		}

		internal static void DrawBgraImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
		{
			drawBgraImagePointer(graphics, imageData, width, height, stride, alpha);
		}

		/// <summary>
		/// The palette and its bits value are passed through
		/// to the paired native entry shared with DrawIndexedImagePointer.
		/// </summary>
		internal static void DrawIndexedImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha)
		{
			drawIndexedImage(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		/// <summary>
		/// The caller pins or owns the pixel memory, while the palette array is still pinned by the
		/// marshaler for the duration of the call.
		/// </summary>
		internal static void DrawIndexedImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, uint bits, double alpha)
		{
			drawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
		}

		internal static void DrawPaletteImage(IntPtr graphics, [In]byte[] imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha)
		{
			drawPaletteImage(graphics, imageData, width, height, stride, palette, alpha);
		}

		internal static void DrawPaletteImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In]byte[] palette, double alpha)
		{
			drawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
		}

		/// <summary>
		/// The gradient runs from point (x1, y1) to point (x2, y2) as given, and no endpoint order
		/// is enforced here.
		/// </summary>
		internal static void FillAxialGradient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
		{
			fillAxialGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);
		}

		internal static void CompositeSurface(IntPtr graphics, IntPtr surface, double alpha)
		{
			compositeSurface(graphics, surface, alpha);
		}

		/// <summary>
		/// The Channels struct is copied into the call by value, so changing the caller's struct
		/// afterwards does not affect the brush that was created.
		/// </summary>
		internal static IntPtr CreateSolidBrush(AuroraColor.Channels color)
		{
			return createSolidBrush(color);
		}

		internal static void DestroyBrush(IntPtr brush)
		{
			destroyBrush(brush);
		}

		/// <summary>
		/// The order is a, r, g, b, unlike Clear, which takes r, g, b, a.
		/// </summary>
		internal static void SetBrushColor(IntPtr brush, double a, double r, double g, double b)
		{
			setBrushColor(brush, a, r, g, b);
		}

		internal static void SetBrushPattern(IntPtr brush, IntPtr pattern)
		{
			setBrushPattern(brush, pattern);
		}

		/// <summary>
		/// The returned path handle is used by MoveTo, LineTo, CurveTo, ClosePath, CopyPathData,
		/// the fill, stroke and clip calls, and DestroyPath.
		/// </summary>
		internal static IntPtr CreatePath(int operatorCount, int operandCount)
		{
			return createPath(operatorCount, operandCount);
		}

		internal static void DestroyPath(IntPtr path)
		{
			destroyPath(path);
		}

		internal static void MoveTo(IntPtr path, double x, double y)
		{
			moveTo(path, x, y);
		}

		internal static void LineTo(IntPtr path, double x, double y)
		{
			lineTo(path, x, y);
		}

		/// <summary>
		/// MoveTo and LineTo each pass two doubles, CurveTo passes six and ClosePath passes none. A
		/// sequence of MoveTo, LineTo, CurveTo and ClosePath is therefore four calls carrying 2 + 2
		/// + 6 = 10 doubles.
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
		/// The arrays are updated in place by the native call. operatorCount and operandCount are the
		/// usable lengths and must be no greater than the arrays' sizes.
		/// </summary>
		internal static void CopyPathData(IntPtr path, [In, Out]byte[] operators, int operatorCount, [In, Out]double[] operands, int operandCount)
		{
			copyPathData(path, operators, operatorCount, operands, operandCount);
		}

		/// <summary>
		/// All fourteen arguments are forwarded positionally. The order here must match
		/// createTilingPattern exactly, because every value except the pointer and the trailing int is a
		/// double, and the compiler cannot catch a swap.
		/// </summary>
		internal static IntPtr CreateTilingPattern(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
		{
			return createTilingPattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
		}

		internal static void DestroyPattern(IntPtr pattern)
		{
			destroyPattern(pattern);
		}

		/// <summary>
		/// The width is a plain double here. SetPenStyle sets the width again, along with the rest
		/// of the style.
		/// </summary>
		internal static IntPtr CreatePen(AuroraColor.Channels color, double width)
		{
			return createPen(color, width);
		}

		internal static void DestroyPen(IntPtr pen)
		{
			destroyPen(pen);
		}

		internal static void SetPenColor(IntPtr pen, double a, double r, double g, double b)
		{
			setPenColor(pen, a, r, g, b);
		}

		/// <summary>
		/// dashPattern is the dash array and dashPatternCount its count. The count must not exceed
		/// the array length.
		/// </summary>
		internal static void SetPenStyle(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
		{
			// All twelve arguments are forwarded in position order. Nine of them are doubles, so a
			// reordering here would compile without complaint.
			setPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
		}

		internal static void SetPenPattern(IntPtr pen, IntPtr pattern)
		{
			setPenPattern(pen, pattern);
		}

		/// <summary>
		/// The returned handle is released through DestroySurface. No other wrapper in this class
		/// releases it.
		/// </summary>
		internal static IntPtr CreateSurface(int x1, int y1, int x2, int y2)
		{
			return createSurface(x1, y1, x2, y2);
		}

		internal static IntPtr CreateSurfaceFromPixels(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return createSurfaceFromPixels(surface, x1, y1, x2, y2);
		}

		internal static IntPtr CreateMaskSurface(int x1, int y1, int x2, int y2)
		{
			return createMaskSurface(x1, y1, x2, y2);
		}

		/// <summary>
		/// CreateSubSurface takes a parent handle plus a rectangle, in the same argument shape as
		/// CreateSurfaceFromPixels. The two differ only in which native entry they call.
		/// </summary>
		internal static IntPtr CreateSubSurface(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			return createSubSurface(surface, x1, y1, x2, y2);
		}

		internal static void DestroySurface(IntPtr surface)
		{
			destroySurface(surface);
		}

		internal static void ClearSurfaceRectangle(IntPtr surface, int x1, int y1, int x2, int y2)
		{
			clearSurfaceRectangle(surface, x1, y1, x2, y2);
		}

		/// <summary>
		/// After the call the caller's array holds whatever the native entry wrote, because the
		/// [In, Out] pinning makes those writes visible.
		/// </summary>
		internal static void ReadSurfaceData(IntPtr surface, [In, Out]byte[] dest)
		{
			readSurfaceData(surface, dest);
		}

		/// <summary>
		/// The array goes in pinned, and the native side reads the surface bytes from it.
		/// </summary>
		internal static void WriteSurfaceData(IntPtr surface, [In]byte[] dest)
		{
			writeSurfaceData(surface, dest);
		}
	}
}
