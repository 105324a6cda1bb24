/*
 * Sequential enum of six members, numbered 0 through 5.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DeviceTable
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
		optionsCollection,
		parentFilter,
	}
}
