/*
 * Version numbers as compile-time constants, copied into any code that references them.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	internal class VersionInfo
	{
		internal const string AssemblyVersion = "13.2.0.0";
		private const string ShortVersion = "13.2.0";
		internal const string ProductVersion = "13.2.0";
	}
}
