/*
 * Holds three string constants; only sessionEnabled and activeAddress are visible outside the
 * class.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ResourceEventArgs
	{
		private const string productVersion = "15.2.0";
		internal const string sessionEnabled = "15.2.0.0";
		internal const string activeAddress = "15.2.0";
	}
}
