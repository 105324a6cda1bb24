/*
 * Subclass of CommandEventArgs that adds no members, so it behaves as its base.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ViewService : CommandEventArgs
	{
	}
}
