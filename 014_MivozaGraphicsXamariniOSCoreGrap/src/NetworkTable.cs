/*
 * Holds version strings for the library as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class NetworkTable
	{
		private const string productVersion = "15.3.1";
		internal const string firstColor = "15.3.1.0";
		internal const string generatorList = "15.3.1";
	}
}
