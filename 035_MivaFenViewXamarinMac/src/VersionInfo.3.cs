/*
 * Holds version string constants; AssemblyVersion appends ".0" to ProductVersion.
 */
namespace MivaFen.View.Xamarin.Mac
{
	class VersionInfo
	{
        const string ProductVersion = "15.2.0";
        internal const string AssemblyVersion = ProductVersion + ".0";
        internal const string FileVersion = "15.2.0";
	}
}
