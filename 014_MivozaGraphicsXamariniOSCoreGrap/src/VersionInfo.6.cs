/*
 * Version strings held as compile-time constants; only ProductVersion is private.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class VersionInfo
	{
		const string ProductVersion = "15.0.0";
		internal const string AssemblyVersion = "15.0.0.0";
		internal const string FileVersion = "15.0.0";
	}
}
