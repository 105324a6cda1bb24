/*
 * Three named integer codes numbered 0 to 2 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    enum RegistryStream
	{
        uriCollection,
        containerCache,
        filterInitialized
    }
}
