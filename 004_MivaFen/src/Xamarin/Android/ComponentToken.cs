/*
 * Interface with two bool-returning members, one taking a Bookmark, the other an OutlineSite.
 */
namespace MivaFen.Xamarin.Android
{
    internal interface ComponentToken
    {
        bool QuoteSolution(Bookmark versionCache);
        bool ExtractDisk(OutlineSite versionCache);
    }
}
