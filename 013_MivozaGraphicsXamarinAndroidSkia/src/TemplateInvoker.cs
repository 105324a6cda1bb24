/*
 * Holds one decoded mesh vertex. StreamTable fills versionCache and currentHandler with x and y,
 * and activeTimer, optionsCount and sessionSet with red, green and blue in the range 0..1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class TemplateInvoker
	{
		internal double versionCache = 0;

		internal double currentHandler = 0;

		internal double activeTimer = 0;

		internal double optionsCount = 0;

		internal double sessionSet = 0;
	}
}
