using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class AuroraNative
    {
        private const string LibraryName = "Mivoza.Graphics.Aurora";

        private static readonly Lazy<IntPtr> library;
        private static NativeDelegates.CreateGraphicsFunction createGraphics;
        private static NativeDelegates.SetTransformFunction setTransform;
        private static NativeDelegates.MultiplyTransformFunction multiplyTransform;
        private static NativeDelegates.DestroyGraphicsFunction destroyGraphics;
        private static NativeDelegates.ClearFunction clear;
        private static NativeDelegates.SaveStateFunction saveState;
        private static NativeDelegates.RestoreStateFunction restoreState;
        private static NativeDelegates.SetBlendModeFunction setBlendMode;
        private static NativeDelegates.SetBaseTransformFunction setBaseTransform;
        private static NativeDelegates.GetTransformFunction getTransform;
        private static NativeDelegates.GetBaseTransformFunction getBaseTransform;
        private static NativeDelegates.StrokePathFunction strokePath;
        private static NativeDelegates.FillPathFunction fillPath;
        private static NativeDelegates.FillPatternFunction fillPattern;
        private static NativeDelegates.ClipPathFunction clipPath;
        private static NativeDelegates.ClipRectangleFunction clipRectangle;
        private static NativeDelegates.SetSoftMaskFunction setSoftMask;
        private static NativeDelegates.GetClipBoundsFunction getClipBounds;
        private static NativeDelegates.DrawSurfaceFunction drawSurface;
        private static NativeDelegates.DrawGrayImageFunction drawGrayImage;
        private static NativeDelegates.DrawGrayImagePointerFunction drawGrayImagePointer;
        private static NativeDelegates.DrawRgbImageFunction drawRgbImage;
        private static NativeDelegates.DrawRgbImagePointerFunction drawRgbImagePointer;
        private static NativeDelegates.DrawArgbImageFunction drawArgbImage;
        private static NativeDelegates.DrawArgbImagePointerFunction drawArgbImagePointer;
        private static NativeDelegates.DrawRgbaImageFunction drawRgbaImage;
        private static NativeDelegates.DrawRgbaImagePointerFunction drawRgbaImagePointer;
        private static NativeDelegates.DrawCmykImageFunction drawCmykImage;
        private static NativeDelegates.DrawCmykImagePointerFunction drawCmykImagePointer;
        private static NativeDelegates.DrawBgraImageFunction drawBgraImage;
        private static NativeDelegates.DrawBgraImagePointerFunction drawBgraImagePointer;
        private static NativeDelegates.DrawIndexedImageFunction drawIndexedImage;
        private static NativeDelegates.DrawIndexedImagePointerFunction drawIndexedImagePointer;
        private static NativeDelegates.DrawPaletteImageFunction drawPaletteImage;
        private static NativeDelegates.DrawPaletteImagePointerFunction drawPaletteImagePointer;
        private static NativeDelegates.FillAxialGradientFunction fillAxialGradient;
        private static NativeDelegates.CompositeSurfaceFunction compositeSurface;
        private static NativeDelegates.CreateSolidBrushFunction createSolidBrush;
        private static NativeDelegates.DestroyBrushFunction destroyBrush;
        private static NativeDelegates.SetBrushColorFunction setBrushColor;
        private static NativeDelegates.SetBrushPatternFunction setBrushPattern;
        private static NativeDelegates.CreatePathFunction createPath;
        private static NativeDelegates.DestroyPathFunction destroyPath;
        private static NativeDelegates.MoveToFunction moveTo;
        private static NativeDelegates.LineToFunction lineTo;
        private static NativeDelegates.CurveToFunction curveTo;
        private static NativeDelegates.ClosePathFunction closePath;
        private static NativeDelegates.CopyPathDataFunction copyPathData;
        private static NativeDelegates.CreateTilingPatternFunction createTilingPattern;
        private static NativeDelegates.DestroyPatternFunction destroyPattern;
        private static NativeDelegates.CreatePenFunction createPen;
        private static NativeDelegates.DestroyPenFunction destroyPen;
        private static NativeDelegates.SetPenColorFunction setPenColor;
        private static NativeDelegates.SetPenStyleFunction setPenStyle;
        private static NativeDelegates.SetPenPatternFunction setPenPattern;
        private static NativeDelegates.CreateSurfaceFunction createSurface;
        private static NativeDelegates.CreateSurfaceGraphicsFunction createSurfaceGraphics;
        private static NativeDelegates.CreateMaskSurfaceFunction createMaskSurface;
        private static NativeDelegates.CreateMaskGraphicsFunction createMaskGraphics;
        private static NativeDelegates.DestroySurfaceFunction destroySurface;
        private static NativeDelegates.ClearSurfaceRectangleFunction clearSurfaceRectangle;
        private static NativeDelegates.ReadSurfaceDataFunction readSurfaceData;
        private static NativeDelegates.WriteSurfaceDataFunction writeSurfaceData;

        static AuroraNative()
        {
            library = new Lazy<IntPtr>(() => WindowLayout.EnableEmulator<AuroraNative>(ClientEventArgs.EnableEmulator(3882)));
            createGraphics = GetFunction<NativeDelegates.CreateGraphicsFunction>(ClientEventArgs.EnableEmulator(1589));
            setTransform = GetFunction<NativeDelegates.SetTransformFunction>(ClientEventArgs.EnableEmulator(1622));
            multiplyTransform = GetFunction<NativeDelegates.MultiplyTransformFunction>(ClientEventArgs.EnableEmulator(1679));
            destroyGraphics = GetFunction<NativeDelegates.DestroyGraphicsFunction>(ClientEventArgs.EnableEmulator(1738));
            clear = GetFunction<NativeDelegates.ClearFunction>(ClientEventArgs.EnableEmulator(1773));
            saveState = GetFunction<NativeDelegates.SaveStateFunction>(ClientEventArgs.EnableEmulator(1804));
            restoreState = GetFunction<NativeDelegates.RestoreStateFunction>(ClientEventArgs.EnableEmulator(1859));
            setBlendMode = GetFunction<NativeDelegates.SetBlendModeFunction>(ClientEventArgs.EnableEmulator(1920));
            setBaseTransform = GetFunction<NativeDelegates.SetBaseTransformFunction>(ClientEventArgs.EnableEmulator(1965));
            getTransform = GetFunction<NativeDelegates.GetTransformFunction>(ClientEventArgs.EnableEmulator(2004));
            getBaseTransform = GetFunction<NativeDelegates.GetBaseTransformFunction>(ClientEventArgs.EnableEmulator(2061));
            strokePath = GetFunction<NativeDelegates.StrokePathFunction>(ClientEventArgs.EnableEmulator(2100));
            fillPath = GetFunction<NativeDelegates.FillPathFunction>(ClientEventArgs.EnableEmulator(2141));
            fillPattern = GetFunction<NativeDelegates.FillPatternFunction>(ClientEventArgs.EnableEmulator(2178));
            clipPath = GetFunction<NativeDelegates.ClipPathFunction>(ClientEventArgs.EnableEmulator(2237));
            clipRectangle = GetFunction<NativeDelegates.ClipRectangleFunction>(ClientEventArgs.EnableEmulator(2280));
            setSoftMask = GetFunction<NativeDelegates.SetSoftMaskFunction>(ClientEventArgs.EnableEmulator(2333));
            getClipBounds = GetFunction<NativeDelegates.GetClipBoundsFunction>(ClientEventArgs.EnableEmulator(2376));
            drawSurface = GetFunction<NativeDelegates.DrawSurfaceFunction>(ClientEventArgs.EnableEmulator(2423));
            drawGrayImage = GetFunction<NativeDelegates.DrawGrayImageFunction>(ClientEventArgs.EnableEmulator(2466));
            drawGrayImagePointer = GetFunction<NativeDelegates.DrawGrayImagePointerFunction>(ClientEventArgs.EnableEmulator(2466));
            drawRgbImage = GetFunction<NativeDelegates.DrawRgbImageFunction>(ClientEventArgs.EnableEmulator(2511));
            drawRgbImagePointer = GetFunction<NativeDelegates.DrawRgbImagePointerFunction>(ClientEventArgs.EnableEmulator(2511));
            drawArgbImage = GetFunction<NativeDelegates.DrawArgbImageFunction>(ClientEventArgs.EnableEmulator(2556));
            drawArgbImagePointer = GetFunction<NativeDelegates.DrawArgbImagePointerFunction>(ClientEventArgs.EnableEmulator(2556));
            drawRgbaImage = GetFunction<NativeDelegates.DrawRgbaImageFunction>(ClientEventArgs.EnableEmulator(2603));
            drawRgbaImagePointer = GetFunction<NativeDelegates.DrawRgbaImagePointerFunction>(ClientEventArgs.EnableEmulator(2603));
            drawCmykImage = GetFunction<NativeDelegates.DrawCmykImageFunction>(ClientEventArgs.EnableEmulator(2666));
            drawCmykImagePointer = GetFunction<NativeDelegates.DrawCmykImagePointerFunction>(ClientEventArgs.EnableEmulator(2666));
            drawBgraImage = GetFunction<NativeDelegates.DrawBgraImageFunction>(ClientEventArgs.EnableEmulator(2725));
            drawBgraImagePointer = GetFunction<NativeDelegates.DrawBgraImagePointerFunction>(ClientEventArgs.EnableEmulator(2725));
            drawIndexedImage = GetFunction<NativeDelegates.DrawIndexedImageFunction>(ClientEventArgs.EnableEmulator(2772));
            drawIndexedImagePointer = GetFunction<NativeDelegates.DrawIndexedImagePointerFunction>(ClientEventArgs.EnableEmulator(2772));
            drawPaletteImage = GetFunction<NativeDelegates.DrawPaletteImageFunction>(ClientEventArgs.EnableEmulator(2849));
            drawPaletteImagePointer = GetFunction<NativeDelegates.DrawPaletteImagePointerFunction>(ClientEventArgs.EnableEmulator(2849));
            fillAxialGradient = GetFunction<NativeDelegates.FillAxialGradientFunction>(ClientEventArgs.EnableEmulator(2922));
            compositeSurface = GetFunction<NativeDelegates.CompositeSurfaceFunction>(ClientEventArgs.EnableEmulator(2979));
            createSolidBrush = GetFunction<NativeDelegates.CreateSolidBrushFunction>(ClientEventArgs.EnableEmulator(3024));
            destroyBrush = GetFunction<NativeDelegates.DestroyBrushFunction>(ClientEventArgs.EnableEmulator(3051));
            setBrushColor = GetFunction<NativeDelegates.SetBrushColorFunction>(ClientEventArgs.EnableEmulator(3080));
            setBrushPattern = GetFunction<NativeDelegates.SetBrushPatternFunction>(ClientEventArgs.EnableEmulator(3111));
            createPath = GetFunction<NativeDelegates.CreatePathFunction>(ClientEventArgs.EnableEmulator(3146));
            destroyPath = GetFunction<NativeDelegates.DestroyPathFunction>(ClientEventArgs.EnableEmulator(3171));
            moveTo = GetFunction<NativeDelegates.MoveToFunction>(ClientEventArgs.EnableEmulator(3198));
            lineTo = GetFunction<NativeDelegates.LineToFunction>(ClientEventArgs.EnableEmulator(3223));
            curveTo = GetFunction<NativeDelegates.CurveToFunction>(ClientEventArgs.EnableEmulator(3248));
            closePath = GetFunction<NativeDelegates.ClosePathFunction>(ClientEventArgs.EnableEmulator(3275));
            copyPathData = GetFunction<NativeDelegates.CopyPathDataFunction>(ClientEventArgs.EnableEmulator(3312));
            createTilingPattern = GetFunction<NativeDelegates.CreateTilingPatternFunction>(ClientEventArgs.EnableEmulator(3339));
            destroyPattern = GetFunction<NativeDelegates.DestroyPatternFunction>(ClientEventArgs.EnableEmulator(3370));
            createPen = GetFunction<NativeDelegates.CreatePenFunction>(ClientEventArgs.EnableEmulator(3403));
            destroyPen = GetFunction<NativeDelegates.DestroyPenFunction>(ClientEventArgs.EnableEmulator(3426));
            setPenColor = GetFunction<NativeDelegates.SetPenColorFunction>(ClientEventArgs.EnableEmulator(3451));
            setPenStyle = GetFunction<NativeDelegates.SetPenStyleFunction>(ClientEventArgs.EnableEmulator(3478));
            setPenPattern = GetFunction<NativeDelegates.SetPenPatternFunction>(ClientEventArgs.EnableEmulator(3515));
            createSurface = GetFunction<NativeDelegates.CreateSurfaceFunction>(ClientEventArgs.EnableEmulator(3546));
            createSurfaceGraphics = GetFunction<NativeDelegates.CreateSurfaceGraphicsFunction>(ClientEventArgs.EnableEmulator(3585));
            createMaskSurface = GetFunction<NativeDelegates.CreateMaskSurfaceFunction>(ClientEventArgs.EnableEmulator(3646));
            createMaskGraphics = GetFunction<NativeDelegates.CreateMaskGraphicsFunction>(ClientEventArgs.EnableEmulator(3685));
            destroySurface = GetFunction<NativeDelegates.DestroySurfaceFunction>(ClientEventArgs.EnableEmulator(3738));
            clearSurfaceRectangle = GetFunction<NativeDelegates.ClearSurfaceRectangleFunction>(ClientEventArgs.EnableEmulator(3771));
            readSurfaceData = GetFunction<NativeDelegates.ReadSurfaceDataFunction>(ClientEventArgs.EnableEmulator(3808));
            writeSurfaceData = GetFunction<NativeDelegates.WriteSurfaceDataFunction>(ClientEventArgs.EnableEmulator(3845));
        }

        public AuroraNative()
        {
        }

        private static T GetFunction<T>(string name) where T : Delegate
        {
            return WindowLayout.SelectFunction<T>(library.Value, name);
        }

        internal static IntPtr CreateGraphics(IntPtr surface)
        {
            return createGraphics.Invoke(surface);
        }

        internal static void SetTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            setTransform.Invoke(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void MultiplyTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            multiplyTransform.Invoke(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void DestroyGraphics(IntPtr graphics)
        {
            destroyGraphics.Invoke(graphics);
        }

        internal static void Clear(IntPtr graphics, double r, double g, double b, double a)
        {
            clear.Invoke(graphics, r, g, b, a);
        }

        internal static int SaveState(IntPtr graphics, int id)
        {
            return saveState.Invoke(graphics, id);
        }

        internal static void RestoreState(IntPtr graphics, int id)
        {
            restoreState.Invoke(graphics, id);
        }

        internal static void SetBlendMode(IntPtr graphics, int blendMode)
        {
            setBlendMode.Invoke(graphics, blendMode);
        }

        internal static void SetBaseTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            setBaseTransform.Invoke(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void GetTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            getTransform.Invoke(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void GetBaseTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            getBaseTransform.Invoke(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void StrokePath(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            strokePath.Invoke(graphics, pen, path);
        }

        internal static void FillPath(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            fillPath.Invoke(graphics, brush, path, fillMode, fullCover);
        }

        internal static void FillPattern(IntPtr graphics, IntPtr pattern, double alpha)
        {
            fillPattern.Invoke(graphics, pattern, alpha);
        }

        internal static void ClipPath(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            clipPath.Invoke(graphics, path, pen, fillMode, isTextPath);
        }

        internal static void ClipRectangle(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            clipRectangle.Invoke(graphics, x1, y1, x2, y2);
        }

        internal static void SetSoftMask(IntPtr graphics, IntPtr softMask)
        {
            setSoftMask.Invoke(graphics, softMask);
        }

        internal static void GetClipBounds(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            getClipBounds.Invoke(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        internal static void DrawSurface(IntPtr graphics, IntPtr surface, int x, int y)
        {
            drawSurface.Invoke(graphics, surface, x, y);
        }

        internal static void DrawGrayImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            drawGrayImage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawGrayImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            drawGrayImagePointer.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            drawRgbImage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            drawRgbImagePointer.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawArgbImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            drawArgbImage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawArgbImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            drawArgbImagePointer.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbaImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            drawRgbaImage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawRgbaImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            drawRgbaImagePointer.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawCmykImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            drawCmykImage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawCmykImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            drawCmykImagePointer.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawBgraImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            drawBgraImage.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawBgraImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            drawBgraImagePointer.Invoke(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawIndexedImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            drawIndexedImage.Invoke(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        internal static void DrawIndexedImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            drawIndexedImagePointer.Invoke(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        internal static void DrawPaletteImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            drawPaletteImage.Invoke(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void DrawPaletteImagePointer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            drawPaletteImagePointer.Invoke(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void FillAxialGradient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            fillAxialGradient.Invoke(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        internal static void CompositeSurface(IntPtr graphics, IntPtr surface, double alpha)
        {
            compositeSurface.Invoke(graphics, surface, alpha);
        }

        internal static IntPtr CreateSolidBrush(ViewType.DirectoryStream color)
        {
            return createSolidBrush.Invoke(color);
        }

        internal static void DestroyBrush(IntPtr brush)
        {
            destroyBrush.Invoke(brush);
        }

        internal static void SetBrushColor(IntPtr brush, double a, double r, double g, double b)
        {
            setBrushColor.Invoke(brush, a, r, g, b);
        }

        internal static void SetBrushPattern(IntPtr brush, IntPtr pattern)
        {
            setBrushPattern.Invoke(brush, pattern);
        }

        internal static IntPtr CreatePath(int operatorCount, int operandCount)
        {
            return createPath.Invoke(operatorCount, operandCount);
        }

        internal static void DestroyPath(IntPtr path)
        {
            destroyPath.Invoke(path);
        }

        internal static void MoveTo(IntPtr path, double x, double y)
        {
            moveTo.Invoke(path, x, y);
        }

        internal static void LineTo(IntPtr path, double x, double y)
        {
            lineTo.Invoke(path, x, y);
        }

        internal static void CurveTo(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            curveTo.Invoke(path, x1, y1, x2, y2, x3, y3);
        }

        internal static void ClosePath(IntPtr path)
        {
            closePath.Invoke(path);
        }

        internal static void CopyPathData(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount)
        {
            copyPathData.Invoke(path, operators, operatorCount, operands, operandCount);
        }

        internal static IntPtr CreateTilingPattern(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return createTilingPattern.Invoke(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        internal static void DestroyPattern(IntPtr pattern)
        {
            destroyPattern.Invoke(pattern);
        }

        internal static IntPtr CreatePen(ViewType.DirectoryStream color, double width)
        {
            return createPen.Invoke(color, width);
        }

        internal static void DestroyPen(IntPtr pen)
        {
            destroyPen.Invoke(pen);
        }

        internal static void SetPenColor(IntPtr pen, double a, double r, double g, double b)
        {
            setPenColor.Invoke(pen, a, r, g, b);
        }

        internal static void SetPenStyle(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            setPenStyle.Invoke(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        internal static void SetPenPattern(IntPtr pen, IntPtr pattern)
        {
            setPenPattern.Invoke(pen, pattern);
        }

        internal static IntPtr CreateSurface(int x1, int y1, int x2, int y2)
        {
            return createSurface.Invoke(x1, y1, x2, y2);
        }

        internal static IntPtr CreateSurfaceGraphics(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return createSurfaceGraphics.Invoke(surface, x1, y1, x2, y2);
        }

        internal static IntPtr CreateMaskSurface(int x1, int y1, int x2, int y2)
        {
            return createMaskSurface.Invoke(x1, y1, x2, y2);
        }

        internal static IntPtr CreateMaskGraphics(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return createMaskGraphics.Invoke(surface, x1, y1, x2, y2);
        }

        internal static void DestroySurface(IntPtr surface)
        {
            destroySurface.Invoke(surface);
        }

        internal static void ClearSurfaceRectangle(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            clearSurfaceRectangle.Invoke(surface, x1, y1, x2, y2);
        }

        internal static void ReadSurfaceData(IntPtr surface, [In, Out] byte[] dest)
        {
            readSurfaceData.Invoke(surface, dest);
        }

        internal static void WriteSurfaceData(IntPtr surface, [In] byte[] dest)
        {
            writeSurfaceData.Invoke(surface, dest);
        }

        private class NativeDelegates
        {
            public NativeDelegates()
            {
            }

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateGraphicsFunction(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MultiplyTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyGraphicsFunction(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearFunction(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int SaveStateFunction(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RestoreStateFunction(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBlendModeFunction(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBaseTransformFunction(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetBaseTransformFunction(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StrokePathFunction(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPathFunction(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillPatternFunction(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipPathFunction(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClipRectangleFunction(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetSoftMaskFunction(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GetClipBoundsFunction(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawSurfaceFunction(IntPtr graphics, IntPtr surface, int x, int y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawGrayImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawGrayImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawRgbImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawRgbImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawArgbImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawArgbImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawRgbaImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawRgbaImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawCmykImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawCmykImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawBgraImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawBgraImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawIndexedImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImageFunction(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DrawPaletteImagePointerFunction(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FillAxialGradientFunction(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CompositeSurfaceFunction(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSolidBrushFunction(ViewType.DirectoryStream color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyBrushFunction(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushColorFunction(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetBrushPatternFunction(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePathFunction(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPathFunction(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MoveToFunction(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineToFunction(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CurveToFunction(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClosePathFunction(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CopyPathDataFunction(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateTilingPatternFunction(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPatternFunction(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreatePenFunction(ViewType.DirectoryStream color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroyPenFunction(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenColorFunction(IntPtr pen, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenStyleFunction(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SetPenPatternFunction(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceFunction(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateSurfaceGraphicsFunction(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateMaskSurfaceFunction(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CreateMaskGraphicsFunction(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DestroySurfaceFunction(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClearSurfaceRectangleFunction(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReadSurfaceDataFunction(IntPtr surface, [In, Out] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WriteSurfaceDataFunction(IntPtr surface, [In] byte[] dest);
        }
    }
}
