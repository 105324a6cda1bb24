/*
 * Version strings for the assembly, kept as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class VersionInfo
	{
		const string ProductVersion = "15.1.1";
		
		internal const string AssemblyVersion = "15.1.1.0";
		
		internal const string FileVersion = "15.1.1";
	}
}
