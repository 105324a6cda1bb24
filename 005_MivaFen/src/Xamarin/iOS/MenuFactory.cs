/*
 * Holds three string constants and an empty constructor, with no other behavior.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class MenuFactory
	{
		private const string shortVersion = "15.4.0";
		internal const string nextData = "15.4.0.0";
		internal const string childId = "15.4.0";

		public MenuFactory()
		{
		}
	}
}
