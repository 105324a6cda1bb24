/*
 * Defines the drawing operations of a render surface as virtual methods with empty bodies, so a
 * plain RenderSurface accepts every call and draws nothing. NativeRenderSurface overrides them to
 * forward to native code. Code that holds a RenderSurface reference reaches the native versions
 * through these virtuals, Dispose included.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class RenderSurface
    {
        /// <summary>
        /// Holds an arbitrary object for callers; no method in this class reads or writes it.
        /// </summary>
        internal object Tag;

        internal RenderSurface()
        {
        }

        /// <summary>
        /// The class does not implement IDisposable; this empty body is a hook that
        /// NativeRenderSurface overrides to release its handle.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void SetMatrix(double a, double b, double c, double d, double e, double f)
        {
        }

        internal virtual void ConcatMatrix(double a, double b, double c, double d, double e, double f)
        {
        }

        internal virtual void ClipRectangle(double left, double top, double right, double bottom)
        {
        }

        internal virtual void SetBlendMode(int mode)
        {
        }

        internal virtual void BeginGroup(int flags)
        {
        }

        internal virtual void EndGroup(int flags)
        {
        }

        internal virtual void SetPatternMatrix(double a, double b, double c, double d, double e, double f)
        {
        }

        internal virtual PdfMatrix GetMatrix()
        {
            // Returns a default-constructed PdfMatrix, not one read from any surface;
            // GetPatternMatrix does the same.
            return new PdfMatrix();
        }

        internal virtual PdfMatrix GetPatternMatrix()
        {
            return new PdfMatrix();
        }

        internal virtual void StrokePath(NativePen pen, NativePath path)
        {
        }

        internal virtual void FillPath(NativeBrush brush, NativePath path, int fillRule, int flags)
        {
        }

        internal virtual void FillShading(NativeShading shading, double opacity)
        {
        }

        internal virtual void ClipPath(NativePath path, NativePen pen, byte fillRule, byte flags)
        {
        }

        internal virtual void SetClipBox(int x, int y, int width, int height)
        {
        }

        internal virtual void SetMask(NativeBitmap mask)
        {
        }

        internal virtual void GetClipBox(ref int x, ref int y, ref int width, ref int height)
        {
            // Only width and height are set, to 0; x and y keep whatever the caller passed in, so
            // the empty box comes back at the caller's own origin.
            width = 0;
            height = 0;
        }

        internal virtual void BlitBitmap(NativeBitmap bitmap, int x, int y)
        {
        }

        internal virtual void DrawImage(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawImage(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawMask(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawMask(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawAlphaImage(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawStencil(byte[] data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawStencil(IntPtr data, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void DrawImageWithSoftMask(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
        }

        internal virtual void DrawImageWithSoftMask(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
        }

        internal virtual void DrawImageWithColorKey(byte[] data, uint width, uint height, int stride, byte[] colorKey, double opacity)
        {
        }

        internal virtual void DrawImageWithColorKey(IntPtr data, uint width, uint height, int stride, byte[] colorKey, double opacity)
        {
        }

        /// <summary>
        /// A no-op here; the native override packs both colours with NativeColor.ToUInt32.
        /// </summary>
        internal virtual void FillGradientRectangle(double left, double top, double right, double bottom, NativeColor startColor, NativeColor endColor, bool vertical)
        {
        }

        internal virtual void DrawBitmap(NativeBitmap bitmap, double opacity)
        {
        }
    }
}
