/*
 * Declares the overload set of blend operations that AspectFactory and PaneCollection override. It
 * covers packed ARGB and RGBA byte blends under a mask, gray, gray plus alpha, and RGBA onto RGB.
 * Each comes in a per-pixel-source form and a single-color form. Each default body except the
 * single-color join throws NotSupportedException, so a subclass that does not override a format
 * fails when that format is requested.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Base class for blend functions.
    /// </summary>
    internal class StubLoader
    {
        #region -. Alpha mask functions .-

        #region -. Packed ARGB and RGBA bytes .-

        /// <summary>
        /// Per-pixel-source overloads take a destination array and offset, a pixel count, a source
        /// array and offset, then a mask array and offset. The single-color overloads take a packed
        /// color in place of the source span, followed by a mask array and offset.
        /// </summary>
        internal virtual void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            throw new NotSupportedException();
        }

        internal virtual void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region -. Gray .-

        internal virtual void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region -. Gray + Alpha .-

        internal virtual void ExtractWindow(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            throw new NotSupportedException();
        }

        internal virtual void ExtractWindow(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            throw new NotSupportedException();
        }

        #endregion

        #endregion

        #region -. RGB + Alpha (Join) functions .-

        internal virtual void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This default has an empty body, so on a subclass without an override it returns and
        /// leaves the destination unchanged.
        /// </summary>
        internal virtual void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {

        }

        #endregion // Join
    }
}
