/*
 * Names two values: nodeInitialized is 0 and nextData is 1.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ConnectionSite
	{
		nodeInitialized,
		nextData
	}
}
