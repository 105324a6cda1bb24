/*
 * Base class for span compositors. Each operation blends bufferSize pixels of bitmapData, starting
 * at offset l, with a source color weighted by a per-pixel coverage byte taken from alphas.
 * Operations come in pairs. One form reads a source color per pixel from an array at index1, with
 * coverage at index2. The other uses one packed color, with coverage at index. Every default body
 * except the single-color ProcessToolbar throws NotSupportedException, so a caller needs a
 * subclass that overrides the form and pixel layout it uses.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ConnectionTree
    {
        public ConnectionTree()
        {
        }

        /// <summary>
        /// Packed-int destination, one int per pixel, with one packed source color per pixel read
        /// from colors at index1.
        /// </summary>
        internal virtual void CopyBitmap(int[] bitmapData, int l, int bufferSize, int[] colors, int index1,
            byte[] alphas, int index2)
        {
            throw new NotSupportedException();
        }

        internal virtual void CopyBitmap(int[] bitmapData, int l, int bufferSize, int color, byte[] alphas, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Byte-array form of CopyBitmap, which both subclasses in this document read as four bytes
        /// per pixel.
        /// </summary>
        internal virtual void CopyBitmap(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            throw new NotSupportedException();
        }

        internal virtual void CopyBitmap(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas, int index)
        {
            throw new NotSupportedException();
        }

        internal virtual void UnregisterIcon(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            throw new NotSupportedException();
        }

        internal virtual void UnregisterIcon(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            throw new NotSupportedException();
        }

        internal virtual void ReduceTeltanex(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            throw new NotSupportedException();
        }

        internal virtual void ReduceTeltanex(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            throw new NotSupportedException();
        }

        internal virtual void ProcessToolbar(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            throw new NotSupportedException();
        }
        internal virtual void ProcessToolbar(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas, int index)
        {
        }
    }
}
