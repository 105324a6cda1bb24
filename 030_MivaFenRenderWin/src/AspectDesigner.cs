/*
 * Declares the span-compositing entry points shared by the renderer's blenders. Each method takes
 * a destination pixel array with an offset, a pixel count, either a per-pixel source array with
 * its offset or one packed int color, and a coverage byte array with one byte per pixel. Every
 * method here is virtual and throws NotSupportedException, except the int-color CleanSelection
 * overload, which returns without doing anything. Derived classes override the overloads for the
 * pixel layouts they support.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class AspectDesigner
    {
        public AspectDesigner()
        {
        }

        /// <summary>
        /// Each name has an array-source overload and a single-color overload. AllocateAssistant
        /// has a second such pair for int[] destinations.
        /// </summary>
        internal virtual void AllocateAssistant(int[] pixels, int pixelOffset, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateAssistant(int[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateAssistant(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void AllocateAssistant(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ListMethod(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void ListMethod(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisconnectToolbar(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisconnectToolbar(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        internal virtual void CleanSelection(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the others, this overload does nothing on the base class, so a subclass that does
        /// not override it draws nothing instead of failing.
        /// </summary>
        internal virtual void CleanSelection(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
        }
    }
}
