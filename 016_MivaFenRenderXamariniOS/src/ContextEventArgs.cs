/*
 * Holds a string, a StreamOptions and a PdfBlendMode; the default constructor sets Normal, and the
 * copy constructor builds a new StreamOptions from the source and copies the blend mode.
 */
namespace MivaFen.Render.Xamarin.iOS {
    internal class ContextEventArgs
    {
        internal string managerCache;

        internal StreamOptions uriCache;

        internal MivaFen.Graphics.PdfBlendMode handlerInitialized;

        internal ContextEventArgs() => handlerInitialized = MivaFen.Graphics.PdfBlendMode.Normal;

        internal ContextEventArgs(ContextEventArgs managerCache) {
            uriCache = new StreamOptions(managerCache.uriCache);
            handlerInitialized = managerCache.handlerInitialized;
        }
    }
}
