/*
 * Declares the virtual blend entry points that masked compositing code calls, each with one
 * overload that reads a source pixel array and one that applies a single packed color. Every
 * method here throws NotSupportedException except the color overload of OpenDrive, whose body is
 * empty, so a subclass must override each operation it supports. All overloads share one parameter
 * shape: a destination array and offset, a pixel count, the source (array plus offset, or a
 * color), and a mask array plus offset holding one coverage byte per pixel.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class IconFactory
    {
        public IconFactory()
        {
        }
        internal virtual void ReplaceSelection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReplaceSelection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReplaceSelection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReplaceSelection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void RegisterOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void RegisterOutline(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void PrintTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void PrintTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void OpenDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// When not overridden, this overload returns without touching destination instead of
        /// throwing like the others.
        /// </summary>
        internal virtual void OpenDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }
}
