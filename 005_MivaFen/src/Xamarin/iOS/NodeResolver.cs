/*
 * Declares three single-bit flag constants and handlerCollection, which combines all three into
 * the mask 7.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class NodeResolver
    {
        internal const int keywordsAvailable = 1;

        internal const int lastUserData = 1 << 1;

        internal const int namesCount = 1 << 2;

        internal const int handlerCollection = keywordsAvailable | lastUserData | namesCount;
    }
}
