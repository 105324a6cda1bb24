/*
 * Values 0 through 4, with parentFilter aliasing optionsCollection, so ToString of 4 may return
 * either name.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum MethodResolver
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
		optionsCollection,
		parentFilter = optionsCollection,
	}
}
