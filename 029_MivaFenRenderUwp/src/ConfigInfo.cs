/*
 * Declares the masked span-blending operations that the blender classes in this namespace
 * override. Each overload pair takes a destination buffer, a pixel count and a per-pixel byte
 * mask, plus either a source buffer or one packed colour. The method names split by destination
 * pixel layout, as the overrides show: packed int or 4-byte RGBA, 1-byte grey, 2-byte grey plus
 * alpha, and 3-byte RGB. Every base method throws NotSupportedException, except the colour
 * overload of FormatProject, which does nothing.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class ConfigInfo
    {
        /// <summary>
        /// In every overload, pixel i of the span reads mask[maskOffset + i], one mask byte per
        /// pixel whatever the pixel size. A subclass that does not override a layout makes calls
        /// for that layout throw here.
        /// </summary>
        internal virtual void ExitDatabase(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExitDatabase(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExitDatabase(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExitDatabase(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void FormatProject(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike its siblings this overload returns without touching destination, so a subclass
        /// that leaves it alone turns colour fills into RGB buffers into a silent no-op.
        /// </summary>
        internal virtual void FormatProject(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }
}
