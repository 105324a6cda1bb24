/*
 * Declares the ten blending entry points, grouped by buffer layout and by whether the source is a
 * buffer or one packed int. Each takes the destination with a start index and pixel count, then
 * the source, then a byte mask with its own start. Nine base versions throw NotSupportedException.
 * BuilderOptions and ConfigStream both override all ten.
 */
using System;

namespace MivaFen.Render.Win
{
    class StoreInfo
    {
        internal virtual void CleanFunction(int[] input, int currentIndex, int count, int[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void CleanFunction(int[] input, int currentIndex, int count, int singlePixel, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void CleanFunction(byte[] input, int currentIndex, int count, byte[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void CleanFunction(byte[] input, int currentIndex, int count, int singlePixel, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void GenerateActivity(byte[] input, int currentIndex, int count, byte[] aChannel, int aChannelOffset, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void GenerateActivity(byte[] input, int currentIndex, int count, int aChannel, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void HideConnection(byte[] input, int currentIndex, int count, byte[] alphaChannel, int offset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void HideConnection(byte[] input, int currentIndex, int count, int alphaChannelValue, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        internal virtual void CloseView(byte[] input, int currentIndex, int count, byte[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This base version returns without doing anything, so a subclass that does not override
        /// it leaves the destination unchanged instead of throwing.
        /// </summary>
        internal virtual void CloseView(byte[] input, int currentIndex, int count, int singlePixel, byte[] mask, int offset)
        {
        }
    }
}
