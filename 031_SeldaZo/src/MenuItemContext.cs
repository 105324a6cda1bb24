/*
 * Declares the set of blend overloads that compositing variants override. Each method blends
 * valuesAvailable pixels into userDataAvailable from userDataInitialized onward. It takes either a
 * source buffer and offset plus a coverage array and offset, or one packed int color plus a
 * coverage array and offset. Most base bodies throw NotSupportedException, so a variant supports
 * only the forms it overrides.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Represents a graphics compositing algorithm.
    /// </summary>
    internal class MenuItemContext
    {
        /// <summary>
        /// The int[] forms treat each element as one packed ARGB pixel; the byte[] forms below work
        /// on interleaved bytes.
        /// </summary>
        internal virtual void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            throw new NotSupportedException();
        }

        internal virtual void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The overrides here treat the destination as one byte per pixel and the source as 2 bytes
        /// per pixel, a value followed by its alpha.
        /// </summary>
        internal virtual void CloneMenu(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            throw new NotSupportedException();
        }



        internal virtual void CloneMenu(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// In WindowList the destination here is 2 bytes per pixel, value then alpha.
        /// AspectResolver does not override this pair, so calling it on that variant throws.
        /// </summary>
        internal virtual void BatchBuild(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            throw new NotSupportedException();
        }

        internal virtual void BatchBuild(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike its siblings, this overload has an empty body. A variant that does not override
        /// it leaves the destination unchanged instead of throwing.
        /// </summary>
        internal virtual void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
        }
    }
}
