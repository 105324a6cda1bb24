/*
 * Holds version strings in three-part and four-part form as constants.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ToolboxLoader
	{
		private const string			activeOptions = "15.4.0";
		internal const string			parentFilter = "15.4.0.0";
		internal const string			messageCount = "15.4.0";
	}
}
