/*
 * Holds three constant version-style strings, two of them visible across the assembly.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class DeviceSerializer
	{
		private const string shortVersion = "15.3.3";

		internal const string currentHandler = "15.3.3.0";

		internal const string activeTimer = "15.3.3";
	}
}
