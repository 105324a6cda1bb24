/*
 * Span record: uriCount is start x, pathToken is the pixel count, filterLength is the buffer
 * offset.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class Addin
    {
        internal int uriCount;
        internal int pathToken;
        internal int filterLength;
    }
}
