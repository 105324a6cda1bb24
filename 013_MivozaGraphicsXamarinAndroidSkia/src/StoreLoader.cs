/*
 * Holds three string constants; internal pathList has the same text as private fontCache.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class StoreLoader
	{
		private const string fontCache = "10.2.1";

		internal const string lastHandler = "10.2.1.1";

		internal const string pathList = "10.2.1";
	}
}
