/*
 * Holds the assembly's version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class NetworkSettings
	{
		internal const string versionSet = "15.4.1";
		internal const string colorHeader = "15.4.1.0";
		private const string versionName = "15.4." + "1";
	}
}
