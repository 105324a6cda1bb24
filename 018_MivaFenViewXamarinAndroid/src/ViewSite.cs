/*
 * Holds the product, assembly and file version strings as constants.
 */
namespace MivaFen.View.Xamarin.Android
{
	class ViewSite
	{
		private const string productVersion = "15.3.0";

		internal const string assemblyVersion = "15.3.0.0";

		internal const string fileVersion = "15.3.0";
	}
}
