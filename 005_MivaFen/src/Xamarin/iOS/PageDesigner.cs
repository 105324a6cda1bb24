/*
 * Per-resolver state from OptionsContext.DetachOptions: a bit mask and optional WindowSettings.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class PageDesigner
	{
		internal int activeValues;

		internal WindowSettings urlDisposed;
	}
}
