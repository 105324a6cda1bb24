using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Base routine set. Every operation throws NotSupportedException unless a subclass overrides
    /// it, except the solid-fill 3-byte BlendRgb, which silently does nothing.
    /// </summary>
    internal class BlendCompositor
    {

        internal virtual void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendGrayAlpha(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendGrayAlpha(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This overload is a no-op in the base class rather than throwing, so callers of an
        /// unsupported mode draw nothing here.
        /// </summary>
        internal virtual void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }
}
