/*
 * Four named integer codes numbered 0 to 3 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    enum ContextSite
	{
        uriCollection,
        containerCache,
        filterInitialized,
        nextVersion
    }
}
