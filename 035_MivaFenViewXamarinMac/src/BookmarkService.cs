/*
 * Carries the assembly's version strings as constants; nothing else is defined.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class BookmarkService
	{

		internal const string uriLength = "14.0.3.0";

		internal const string rootVersion = "14.0.3";

		private const string shortVersion = "14.0.3";

		public BookmarkService()
		{
		}
	}
}
