/*
 * Declares the blend entry points as virtual methods that a subclass overrides for each pixel
 * layout. Calling a method the subclass does not override throws NotSupportedException. The
 * exception is the solid-colour OpenDomain overload, whose base body is empty and so leaves the
 * destination unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no state. All ten methods first take the destination array, its start offset and a
    /// pixel count. These are followed either by a source array, its offset, a coverage mask and
    /// the mask's offset, or by one packed colour, a mask and the mask's offset.
    /// </summary>
    internal class ViewQueue
    {
        #region ViewQueue methods

        internal virtual void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void FreePage(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void FreePage(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void UncheckAction(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void UncheckAction(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Empty body: without an override, this overload returns without writing firstTimer, while
        /// the other nine base methods throw.
        /// </summary>
        internal virtual void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
        }

        #endregion
    }
}
