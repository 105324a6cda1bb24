/*
 * A point record with x, y and an int flag word; rootCaption links to the next record, which lets
 * PathLoader chain and reuse them.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivatorHelper
	{
		internal int lastManager;

		internal double fontAvailable;

		internal double captionMap;

		internal ActivatorHelper rootCaption;

		internal ActivatorHelper(double x, double y, int flags)
		{
			lastManager = flags;
			fontAvailable = x;
			captionMap = y;
		}
	}
}
