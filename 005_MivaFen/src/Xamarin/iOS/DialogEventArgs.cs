/*
 * Sequential enum of four members, numbered 0 through 3.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DialogEventArgs
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
	}
}
