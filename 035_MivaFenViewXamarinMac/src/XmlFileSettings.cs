/*
 * Holds version strings; the split literal is folded into one compile-time constant.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class XmlFileSettings
	{
		private const string shortVersion = "15.3.2";

		internal const string reasonPosition = "15" + ".3." +
		"2" + ".0";

		internal const string messageToken = "15.3.2";
	}
}
