using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ProjectFactory
    {
        private const string mivaFenGraphicsAurora = "Mivoza.Graphics.Aurora";

        private static readonly Lazy<IntPtr> _libraryHandle = new Lazy<IntPtr>(() =>
        {
            return ResourceContext.ResolveFile<ProjectFactory>(ImageConverter.ResolveFile(3882));
        });

        private static _CreateGraphics_privfn _CreateGraphics;
        private static _SetTransform_privfn _SetTransform;
        private static _MultiplyTransform_privfn _MultiplyTransform;
        private static _DeleteGraphics_privfn _DeleteGraphics;
        private static _Clear_privfn _Clear;
        private static _SaveState_privfn _SaveState;
        private static _RestoreState_privfn _RestoreState;
        private static _SetBlendMode_privfn _SetBlendMode;
        private static _SetBaseTransform_privfn _SetBaseTransform;
        private static _GetTransform_privfn _GetTransform;
        private static _GetBaseTransform_privfn _GetBaseTransform;
        private static _StrokePath_privfn _StrokePath;
        private static _FillPath_privfn _FillPath;
        private static _FillWithPattern_privfn _FillWithPattern;
        private static _ClipPath_privfn _ClipPath;
        private static _ClipRectangle_privfn _ClipRectangle;
        private static _SetSoftMask_privfn _SetSoftMask;
        private static _GetClipBounds_privfn _GetClipBounds;
        private static _DrawSurface_privfn _DrawSurface;
        private static _DrawImageFormat1Bytes_privfn _DrawImageFormat1Bytes;
        private static _DrawImageFormat1Pointer_privfn _DrawImageFormat1Pointer;
        private static _DrawImageFormat2Bytes_privfn _DrawImageFormat2Bytes;
        private static _DrawImageFormat2Pointer_privfn _DrawImageFormat2Pointer;
        private static _DrawImageFormat3Bytes_privfn _DrawImageFormat3Bytes;
        private static _DrawImageFormat3Pointer_privfn _DrawImageFormat3Pointer;
        private static _DrawImageFormat4Bytes_privfn _DrawImageFormat4Bytes;
        private static _DrawImageFormat4Pointer_privfn _DrawImageFormat4Pointer;
        private static _DrawImageFormat5Bytes_privfn _DrawImageFormat5Bytes;
        private static _DrawImageFormat5Pointer_privfn _DrawImageFormat5Pointer;
        private static _DrawImageFormat6Bytes_privfn _DrawImageFormat6Bytes;
        private static _DrawImageFormat6Pointer_privfn _DrawImageFormat6Pointer;
        private static _DrawIndexedImageBytes_privfn _DrawIndexedImageBytes;
        private static _DrawIndexedImagePointer_privfn _DrawIndexedImagePointer;
        private static _DrawPaletteImageBytes_privfn _DrawPaletteImageBytes;
        private static _DrawPaletteImagePointer_privfn _DrawPaletteImagePointer;
        private static _FillLinearGradient_privfn _FillLinearGradient;
        private static _BlendSurface_privfn _BlendSurface;
        private static _CreateSolidBrush_privfn _CreateSolidBrush;
        private static _DeleteBrush_privfn _DeleteBrush;
        private static _SetBrushColor_privfn _SetBrushColor;
        private static _SetBrushPattern_privfn _SetBrushPattern;
        private static _CreatePath_privfn _CreatePath;
        private static _DeletePath_privfn _DeletePath;
        private static _MoveTo_privfn _MoveTo;
        private static _LineTo_privfn _LineTo;
        private static _CurveTo_privfn _CurveTo;
        private static _ClosePath_privfn _ClosePath;
        private static _SetPathData_privfn _SetPathData;
        private static _CreatePattern_privfn _CreatePattern;
        private static _DeletePattern_privfn _DeletePattern;
        private static _CreatePen_privfn _CreatePen;
        private static _DeletePen_privfn _DeletePen;
        private static _SetPenColor_privfn _SetPenColor;
        private static _SetPenStyle_privfn _SetPenStyle;
        private static _SetPenPattern_privfn _SetPenPattern;
        private static _CreateSurface_privfn _CreateSurface;
        private static _CreateChildSurface_privfn _CreateChildSurface;
        private static _CreateMaskSurface_privfn _CreateMaskSurface;
        private static _CreateChildMaskSurface_privfn _CreateChildMaskSurface;
        private static _DeleteSurface_privfn _DeleteSurface;
        private static _ClearSurface_privfn _ClearSurface;
        private static _ReadSurfacePixels_privfn _ReadSurfacePixels;
        private static _WriteSurfacePixels_privfn _WriteSurfacePixels;

        static ProjectFactory()
        {
            _CreateGraphics = GetProcedure<_CreateGraphics_privfn>(ImageConverter.ResolveFile(1589));
            _SetTransform = GetProcedure<_SetTransform_privfn>(ImageConverter.ResolveFile(1622));
            _MultiplyTransform = GetProcedure<_MultiplyTransform_privfn>(ImageConverter.ResolveFile(1679));
            _DeleteGraphics = GetProcedure<_DeleteGraphics_privfn>(ImageConverter.ResolveFile(1738));
            _Clear = GetProcedure<_Clear_privfn>(ImageConverter.ResolveFile(1773));
            _SaveState = GetProcedure<_SaveState_privfn>(ImageConverter.ResolveFile(1804));
            _RestoreState = GetProcedure<_RestoreState_privfn>(ImageConverter.ResolveFile(1859));
            _SetBlendMode = GetProcedure<_SetBlendMode_privfn>(ImageConverter.ResolveFile(1920));
            _SetBaseTransform = GetProcedure<_SetBaseTransform_privfn>(ImageConverter.ResolveFile(1965));
            _GetTransform = GetProcedure<_GetTransform_privfn>(ImageConverter.ResolveFile(2004));
            _GetBaseTransform = GetProcedure<_GetBaseTransform_privfn>(ImageConverter.ResolveFile(2061));
            _StrokePath = GetProcedure<_StrokePath_privfn>(ImageConverter.ResolveFile(2100));
            _FillPath = GetProcedure<_FillPath_privfn>(ImageConverter.ResolveFile(2141));
            _FillWithPattern = GetProcedure<_FillWithPattern_privfn>(ImageConverter.ResolveFile(2178));
            _ClipPath = GetProcedure<_ClipPath_privfn>(ImageConverter.ResolveFile(2237));
            _ClipRectangle = GetProcedure<_ClipRectangle_privfn>(ImageConverter.ResolveFile(2280));
            _SetSoftMask = GetProcedure<_SetSoftMask_privfn>(ImageConverter.ResolveFile(2333));
            _GetClipBounds = GetProcedure<_GetClipBounds_privfn>(ImageConverter.ResolveFile(2376));
            _DrawSurface = GetProcedure<_DrawSurface_privfn>(ImageConverter.ResolveFile(2423));
            _DrawImageFormat1Bytes = GetProcedure<_DrawImageFormat1Bytes_privfn>(ImageConverter.ResolveFile(2466));
            _DrawImageFormat1Pointer = GetProcedure<_DrawImageFormat1Pointer_privfn>(ImageConverter.ResolveFile(2466));
            _DrawImageFormat2Bytes = GetProcedure<_DrawImageFormat2Bytes_privfn>(ImageConverter.ResolveFile(2511));
            _DrawImageFormat2Pointer = GetProcedure<_DrawImageFormat2Pointer_privfn>(ImageConverter.ResolveFile(2511));
            _DrawImageFormat3Bytes = GetProcedure<_DrawImageFormat3Bytes_privfn>(ImageConverter.ResolveFile(2556));
            _DrawImageFormat3Pointer = GetProcedure<_DrawImageFormat3Pointer_privfn>(ImageConverter.ResolveFile(2556));
            _DrawImageFormat4Bytes = GetProcedure<_DrawImageFormat4Bytes_privfn>(ImageConverter.ResolveFile(2603));
            _DrawImageFormat4Pointer = GetProcedure<_DrawImageFormat4Pointer_privfn>(ImageConverter.ResolveFile(2603));
            _DrawImageFormat5Bytes = GetProcedure<_DrawImageFormat5Bytes_privfn>(ImageConverter.ResolveFile(2666));
            _DrawImageFormat5Pointer = GetProcedure<_DrawImageFormat5Pointer_privfn>(ImageConverter.ResolveFile(2666));
            _DrawImageFormat6Bytes = GetProcedure<_DrawImageFormat6Bytes_privfn>(ImageConverter.ResolveFile(2725));
            _DrawImageFormat6Pointer = GetProcedure<_DrawImageFormat6Pointer_privfn>(ImageConverter.ResolveFile(2725));
            _DrawIndexedImageBytes = GetProcedure<_DrawIndexedImageBytes_privfn>(ImageConverter.ResolveFile(2772));
            _DrawIndexedImagePointer = GetProcedure<_DrawIndexedImagePointer_privfn>(ImageConverter.ResolveFile(2772));
            _DrawPaletteImageBytes = GetProcedure<_DrawPaletteImageBytes_privfn>(ImageConverter.ResolveFile(2849));
            _DrawPaletteImagePointer = GetProcedure<_DrawPaletteImagePointer_privfn>(ImageConverter.ResolveFile(2849));
            _FillLinearGradient = GetProcedure<_FillLinearGradient_privfn>(ImageConverter.ResolveFile(2922));
            _BlendSurface = GetProcedure<_BlendSurface_privfn>(ImageConverter.ResolveFile(2979));
            _CreateSolidBrush = GetProcedure<_CreateSolidBrush_privfn>(ImageConverter.ResolveFile(3024));
            _DeleteBrush = GetProcedure<_DeleteBrush_privfn>(ImageConverter.ResolveFile(3051));
            _SetBrushColor = GetProcedure<_SetBrushColor_privfn>(ImageConverter.ResolveFile(3080));
            _SetBrushPattern = GetProcedure<_SetBrushPattern_privfn>(ImageConverter.ResolveFile(3111));
            _CreatePath = GetProcedure<_CreatePath_privfn>(ImageConverter.ResolveFile(3146));
            _DeletePath = GetProcedure<_DeletePath_privfn>(ImageConverter.ResolveFile(3171));
            _MoveTo = GetProcedure<_MoveTo_privfn>(ImageConverter.ResolveFile(3198));
            _LineTo = GetProcedure<_LineTo_privfn>(ImageConverter.ResolveFile(3223));
            _CurveTo = GetProcedure<_CurveTo_privfn>(ImageConverter.ResolveFile(3248));
            _ClosePath = GetProcedure<_ClosePath_privfn>(ImageConverter.ResolveFile(3275));
            _SetPathData = GetProcedure<_SetPathData_privfn>(ImageConverter.ResolveFile(3312));
            _CreatePattern = GetProcedure<_CreatePattern_privfn>(ImageConverter.ResolveFile(3339));
            _DeletePattern = GetProcedure<_DeletePattern_privfn>(ImageConverter.ResolveFile(3370));
            _CreatePen = GetProcedure<_CreatePen_privfn>(ImageConverter.ResolveFile(3403));
            _DeletePen = GetProcedure<_DeletePen_privfn>(ImageConverter.ResolveFile(3426));
            _SetPenColor = GetProcedure<_SetPenColor_privfn>(ImageConverter.ResolveFile(3451));
            _SetPenStyle = GetProcedure<_SetPenStyle_privfn>(ImageConverter.ResolveFile(3478));
            _SetPenPattern = GetProcedure<_SetPenPattern_privfn>(ImageConverter.ResolveFile(3515));
            _CreateSurface = GetProcedure<_CreateSurface_privfn>(ImageConverter.ResolveFile(3546));
            _CreateChildSurface = GetProcedure<_CreateChildSurface_privfn>(ImageConverter.ResolveFile(3585));
            _CreateMaskSurface = GetProcedure<_CreateMaskSurface_privfn>(ImageConverter.ResolveFile(3646));
            _CreateChildMaskSurface = GetProcedure<_CreateChildMaskSurface_privfn>(ImageConverter.ResolveFile(3685));
            _DeleteSurface = GetProcedure<_DeleteSurface_privfn>(ImageConverter.ResolveFile(3738));
            _ClearSurface = GetProcedure<_ClearSurface_privfn>(ImageConverter.ResolveFile(3771));
            _ReadSurfacePixels = GetProcedure<_ReadSurfacePixels_privfn>(ImageConverter.ResolveFile(3808));
            _WriteSurfacePixels = GetProcedure<_WriteSurfacePixels_privfn>(ImageConverter.ResolveFile(3845));
        }

        private static T GetProcedure<T>(string fName) where T : Delegate
        {
            return ResourceContext.ViewGroup<T>(_libraryHandle.Value, fName);
        }

        internal static IntPtr CreateGraphics(IntPtr surface)
        {
            return _CreateGraphics(surface);
        }

        internal static void SetTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            _SetTransform(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void MultiplyTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            _MultiplyTransform(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void DeleteGraphics(IntPtr graphics)
        {
            _DeleteGraphics(graphics);
        }

        internal static void Clear(IntPtr graphics, double r, double g, double b, double a)
        {
            _Clear(graphics, r, g, b, a);
        }

        internal static int SaveState(IntPtr graphics, int id)
        {
            return _SaveState(graphics, id);
        }

        internal static void RestoreState(IntPtr graphics, int id)
        {
            _RestoreState(graphics, id);
        }

        internal static void SetBlendMode(IntPtr graphics, int blendMode)
        {
            _SetBlendMode(graphics, blendMode);
        }

        internal static void SetBaseTransform(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty)
        {
            _SetBaseTransform(graphics, m11, m12, m21, m22, tx, ty);
        }

        internal static void GetTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            _GetTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void GetBaseTransform(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty)
        {
            _GetBaseTransform(graphics, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
        }

        internal static void StrokePath(IntPtr graphics, IntPtr pen, IntPtr path)
        {
            _StrokePath(graphics, pen, path);
        }

        internal static void FillPath(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover)
        {
            _FillPath(graphics, brush, path, fillMode, fullCover);
        }

        internal static void FillWithPattern(IntPtr graphics, IntPtr pattern, double alpha)
        {
            _FillWithPattern(graphics, pattern, alpha);
        }

        internal static void ClipPath(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath)
        {
            _ClipPath(graphics, path, pen, fillMode, isTextPath);
        }

        internal static void ClipRectangle(IntPtr graphics, int x1, int y1, int x2, int y2)
        {
            _ClipRectangle(graphics, x1, y1, x2, y2);
        }

        internal static void SetSoftMask(IntPtr graphics, IntPtr softMask)
        {
            _SetSoftMask(graphics, softMask);
        }

        internal static void GetClipBounds(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            _GetClipBounds(graphics, ref x1, ref y1, ref x2, ref y2);
        }

        internal static void DrawSurface(IntPtr graphics, IntPtr surface, int x, int y)
        {
            _DrawSurface(graphics, surface, x, y);
        }

        internal static void DrawImageFormat1(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat1Bytes(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat1(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat1Pointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat2(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat2Bytes(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat2(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat2Pointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat3(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat3Bytes(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat3(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat3Pointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat4(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat4Bytes(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat4(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat4Pointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat5(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat5Bytes(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat5(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat5Pointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat6(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat6Bytes(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawImageFormat6(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            _DrawImageFormat6Pointer(graphics, imageData, width, height, stride, alpha);
        }

        internal static void DrawIndexedImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            _DrawIndexedImageBytes(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        internal static void DrawIndexedImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha)
        {
            _DrawIndexedImagePointer(graphics, imageData, width, height, stride, palette, bits, alpha);
        }

        internal static void DrawPaletteImage(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            _DrawPaletteImageBytes(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void DrawPaletteImage(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha)
        {
            _DrawPaletteImagePointer(graphics, imageData, width, height, stride, palette, alpha);
        }

        internal static void FillLinearGradient(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend)
        {
            _FillLinearGradient(graphics, x1, y1, x2, y2, startColor, endColor, extend);
        }

        internal static void BlendSurface(IntPtr graphics, IntPtr surface, double alpha)
        {
            _BlendSurface(graphics, surface, alpha);
        }

        internal static IntPtr CreateSolidBrush(PathList.PaneLayout color)
        {
            return _CreateSolidBrush(color);
        }

        internal static void DeleteBrush(IntPtr brush)
        {
            _DeleteBrush(brush);
        }

        internal static void SetBrushColor(IntPtr brush, double a, double r, double g, double b)
        {
            _SetBrushColor(brush, a, r, g, b);
        }

        internal static void SetBrushPattern(IntPtr brush, IntPtr pattern)
        {
            _SetBrushPattern(brush, pattern);
        }

        internal static IntPtr CreatePath(int operatorCount, int operandCount)
        {
            return _CreatePath(operatorCount, operandCount);
        }

        internal static void DeletePath(IntPtr path)
        {
            _DeletePath(path);
        }

        internal static void MoveTo(IntPtr path, double x, double y)
        {
            _MoveTo(path, x, y);
        }

        internal static void LineTo(IntPtr path, double x, double y)
        {
            _LineTo(path, x, y);
        }

        internal static void CurveTo(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            _CurveTo(path, x1, y1, x2, y2, x3, y3);
        }

        internal static void ClosePath(IntPtr path)
        {
            _ClosePath(path);
        }

        internal static void SetPathData(IntPtr path, [In] [Out] byte[] operators, int operatorCount, [In] [Out] double[] operands, int operandCount)
        {
            _SetPathData(path, operators, operatorCount, operands, operandCount);
        }

        internal static IntPtr CreatePattern(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            return _CreatePattern(patternBitmap, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);
        }

        internal static void DeletePattern(IntPtr pattern)
        {
            _DeletePattern(pattern);
        }

        internal static IntPtr CreatePen(PathList.PaneLayout color, double width)
        {
            return _CreatePen(color, width);
        }

        internal static void DeletePen(IntPtr pen)
        {
            _DeletePen(pen);
        }

        internal static void SetPenColor(IntPtr pen, double a, double r, double g, double b)
        {
            _SetPenColor(pen, a, r, g, b);
        }

        internal static void SetPenStyle(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit)
        {
            _SetPenStyle(pen, a, r, g, b, width, dashOffset, dashPattern, dashPatternCount, lineCap, lineJoin, miterLimit);
        }

        internal static void SetPenPattern(IntPtr pen, IntPtr pattern)
        {
            _SetPenPattern(pen, pattern);
        }

        internal static IntPtr CreateSurface(int x1, int y1, int x2, int y2)
        {
            return _CreateSurface(x1, y1, x2, y2);
        }

        internal static IntPtr CreateChildSurface(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return _CreateChildSurface(surface, x1, y1, x2, y2);
        }

        internal static IntPtr CreateMaskSurface(int x1, int y1, int x2, int y2)
        {
            return _CreateMaskSurface(x1, y1, x2, y2);
        }

        internal static IntPtr CreateChildMaskSurface(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            return _CreateChildMaskSurface(surface, x1, y1, x2, y2);
        }

        internal static void DeleteSurface(IntPtr surface)
        {
            _DeleteSurface(surface);
        }

        internal static void ClearSurface(IntPtr surface, int x1, int y1, int x2, int y2)
        {
            _ClearSurface(surface, x1, y1, x2, y2);
        }

        internal static void ReadSurfacePixels(IntPtr surface, [In] [Out] byte[] dest)
        {
            _ReadSurfacePixels(surface, dest);
        }

        internal static void WriteSurfacePixels(IntPtr surface, [In] byte[] dest)
        {
            _WriteSurfacePixels(surface, dest);
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreateGraphics_privfn(IntPtr surface);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetTransform_privfn(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _MultiplyTransform_privfn(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DeleteGraphics_privfn(IntPtr graphics);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _Clear_privfn(IntPtr graphics, double r, double g, double b, double a);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int _SaveState_privfn(IntPtr graphics, int id);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _RestoreState_privfn(IntPtr graphics, int id);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetBlendMode_privfn(IntPtr graphics, int blendMode);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetBaseTransform_privfn(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _GetTransform_privfn(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _GetBaseTransform_privfn(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _StrokePath_privfn(IntPtr graphics, IntPtr pen, IntPtr path);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _FillPath_privfn(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _FillWithPattern_privfn(IntPtr graphics, IntPtr pattern, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _ClipPath_privfn(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _ClipRectangle_privfn(IntPtr graphics, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetSoftMask_privfn(IntPtr graphics, IntPtr softMask);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _GetClipBounds_privfn(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawSurface_privfn(IntPtr graphics, IntPtr surface, int x, int y);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat1Bytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat1Pointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat2Bytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat2Pointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat3Bytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat3Pointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat4Bytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat4Pointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat5Bytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat5Pointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat6Bytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawImageFormat6Pointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawIndexedImageBytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawIndexedImagePointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawPaletteImageBytes_privfn(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DrawPaletteImagePointer_privfn(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _FillLinearGradient_privfn(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _BlendSurface_privfn(IntPtr graphics, IntPtr surface, double alpha);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreateSolidBrush_privfn(PathList.PaneLayout color);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DeleteBrush_privfn(IntPtr brush);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetBrushColor_privfn(IntPtr brush, double a, double r, double g, double b);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetBrushPattern_privfn(IntPtr brush, IntPtr pattern);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreatePath_privfn(int operatorCount, int operandCount);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DeletePath_privfn(IntPtr path);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _MoveTo_privfn(IntPtr path, double x, double y);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _LineTo_privfn(IntPtr path, double x, double y);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _CurveTo_privfn(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _ClosePath_privfn(IntPtr path);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetPathData_privfn(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreatePattern_privfn(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DeletePattern_privfn(IntPtr pattern);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreatePen_privfn(PathList.PaneLayout color, double width);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DeletePen_privfn(IntPtr pen);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetPenColor_privfn(IntPtr pen, double a, double r, double g, double b);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetPenStyle_privfn(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _SetPenPattern_privfn(IntPtr pen, IntPtr pattern);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreateSurface_privfn(int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreateChildSurface_privfn(IntPtr surface, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreateMaskSurface_privfn(int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr _CreateChildMaskSurface_privfn(IntPtr surface, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _DeleteSurface_privfn(IntPtr surface);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _ClearSurface_privfn(IntPtr surface, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _ReadSurfacePixels_privfn(IntPtr surface, [In, Out] byte[] dest);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void _WriteSurfacePixels_privfn(IntPtr surface, [In] byte[] dest);
    }
}
