/*
 * Holds version strings as constants; queryHeader adds a fourth number.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class ProcessEditor
	{
		#region Fields
		const string version = "15.4.1";
		internal const string queryHeader = "15.4.1.0";
		internal const string currentCategory = "15.4.1";
		#endregion Fields
	}
}
