/*
 * Assembly and file version strings, kept as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class VersionInfo
	{
		private const string productVersion = "15.1.1";
		internal const string AssemblyVersion = "15.1.1.0";
		internal const string FileVersion = "15.1.1";
	}
}
