/*
 * Declares three version strings and nothing else.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuLoader
	{
		private const string productVersion = "15.1.2";
		internal const string valuesID = "15.1.2.0";
		internal const string userDataHandle = "15.1.2";
	}
}
