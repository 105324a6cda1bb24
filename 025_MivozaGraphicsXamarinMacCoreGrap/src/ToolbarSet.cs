/*
 * Holds version number strings as constants, one in four-part form.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ToolbarSet
	{
		const string version = "13.0.1";

		internal const string containerCache = "13.0.1.0";
		internal const string outputAvailable = "13.0.1";
	}
}
