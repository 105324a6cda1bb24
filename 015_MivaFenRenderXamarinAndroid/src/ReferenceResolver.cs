/*
 * Bundles three integer fields with no behaviour of its own.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ReferenceResolver
    {

        internal int fontCache, lastHandler, pathList;
    }

}
