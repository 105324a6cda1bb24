namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Horizontal span of a scanline.
    /// </summary>
    internal class ContextFactory
    {
        internal int managerCache;

        internal int uriCache;

        internal int handlerInitialized;
    }
}
