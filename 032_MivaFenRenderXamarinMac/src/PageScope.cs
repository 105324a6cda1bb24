/*
 * Three named integer values, 0 to 2.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum PageScope
	{
		versionMap = 0,
		uriLength = 1,
		rootVersion = 2
	}
}
