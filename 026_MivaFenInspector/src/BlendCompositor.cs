using System;
using System.Drawing;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Base set of compositing operations. Each overload walks count pixels from the given start
    /// indices and writes its result back into the first buffer. No bounds are checked beyond the
    /// array's own. The caller must ensure every buffer holds count pixels from its start index, at
    /// the per-pixel stride of its layout.
    /// </summary>
    class BlendCompositor
    {
        #region New functions

        #region Blend

        /// <summary>
        /// Blend foreground over background color using their alpha channel values.
        /// </summary>
        internal virtual void BlendRgba(int[] c, int ci, int count, int[] f, int fi, byte[] a, int ai)
        {
            // The base throws, so every overload a caller uses must be overridden.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Blend foreground over background color using their alpha channel values.
        /// </summary>
        internal virtual void BlendRgba(int[] c, int ci, int count, int f, byte[] a, int ai)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Blend foreground over background color using their alpha channel values.
        /// </summary>
        internal virtual void BlendRgba(byte[] c, int ci, int count, byte[] f, int fi, byte[] a, int ai)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Blend foreground over background color using their alpha channel values.
        /// </summary>
        internal virtual void BlendRgba(byte[] c, int ci, int count, int f, byte[] a, int ai)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Func

        /// <summary>
        /// Blend a color buffer over a single-channel pixel buffer using an alpha buffer.
        /// </summary>
        /// <param name="p">Pixel buffer.</param>
        /// <param name="pi">Start index of buffer to use.</param>
        /// <param name="count">Count of pixels to process.</param>
        /// <param name="c">Color buffer.</param>
        /// <param name="ci">Starting index of the color buffer to use.</param>
        /// <param name="a">Alpha buffer.</param>
        /// <param name="ai">Starting index of the alpha buffer to use.</param>
        internal virtual void BlendGray(byte[] p, int pi, int count, byte[] c, int ci, byte[] a, int ai)
        {
            // Not supported unless a subclass overrides it. Callers get NotSupportedException
            // otherwise.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Blend a single color over a single-channel pixel buffer using an alpha buffer.
        /// </summary>
        /// <param name="p">Pixel buffer.</param>
        /// <param name="pi">Starting index of the pixel buffer to use.</param>
        /// <param name="count">Count of pixels to process.</param>
        /// <param name="t">Color to use.</param>
        /// <param name="a">Alpha buffer.</param>
        /// <param name="ai">Starting index of the alpha buffer to use.</param>
        internal virtual void BlendGray(byte[] p, int pi, int count, int t, byte[] a, int ai)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Func2

        /// <summary>
        /// Blend a color buffer over a pixel buffer with a value and an alpha channel using an alpha buffer.
        /// </summary>
        /// <param name="p">Pixel buffer.</param>
        /// <param name="pi">Start index of buffer to use.</param>
        /// <param name="count">Count of pixels to process.</param>
        /// <param name="c">Color buffer.</param>
        /// <param name="ci">Starting index of the color buffer to use.</param>
        /// <param name="a">Alpha buffer.</param>
        /// <param name="ai">Starting index of the alpha buffer to use.</param>
        internal virtual void BlendGrayAlpha(byte[] p, int pi, int count, byte[] c, int ci, byte[] a, int ai)
        {
            // A subclass overriding this must treat p as two bytes per pixel: value, then alpha.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Blend a single color over a pixel buffer with a value and an alpha channel using an alpha buffer.
        /// </summary>
        /// <param name="p">Pixel buffer.</param>
        /// <param name="pi">Starting index of the pixel buffer to use.</param>
        /// <param name="count">Count of pixels to process.</param>
        /// <param name="t">Foreground color.</param>
        /// <param name="a">Alpha buffer.</param>
        /// <param name="ai">Starting index of the alpha buffer to use.</param>
        internal virtual void BlendGrayAlpha(byte[] p, int pi, int count, int t, byte[] a, int ai)
        {
            // In the override, the last buffer acts as the per-pixel mask and t as a packed
            // colour.
            throw new NotSupportedException();
        }

        #endregion

        #region Func3

        /// <summary>
        /// Blend a color buffer over a three-channel pixel buffer using an alpha buffer.
        /// </summary>
        /// <param name="p">Pixel buffer.</param>
        /// <param name="pi">Start index of buffer to use.</param>
        /// <param name="count">Count of pixels to process.</param>
        /// <param name="c">Color buffer.</param>
        /// <param name="ci">Starting index of the color buffer to use.</param>
        /// <param name="a">Alpha buffer.</param>
        /// <param name="ai">Starting index of the alpha buffer to use.</param>
        internal virtual void BlendRgb(byte[] p, int pi, int count, byte[] c, int ci, byte[] a, int ai)
        {
            // The override writes three bytes per pixel and leaves the source buffer and mask
            // unchanged.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Blend a single color over a three-channel pixel buffer using an alpha buffer.
        /// </summary>
        /// <param name="p">Pixel buffer.</param>
        /// <param name="pi">Starting index of the pixel buffer to use.</param>
        /// <param name="count">Count of pixels to process.</param>
        /// <param name="t">Color to use.</param>
        /// <param name="a">Alpha buffer.</param>
        /// <param name="ai">Starting index of the alpha buffer to use.</param>
        internal virtual void BlendRgb(byte[] p, int pi, int count, int t, byte[] a, int ai)
        {
        }

        #endregion

        #endregion
    }
}
