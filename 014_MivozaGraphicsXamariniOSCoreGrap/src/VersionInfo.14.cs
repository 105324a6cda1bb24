/*
 * Holds version constants. AssemblyVersion appends a fourth part to ShortVersion, and FileVersion
 * uses ShortVersion as it is.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class VersionInfo
    {
        private const string ShortVersion = "14.0.0";
        
        internal const string AssemblyVersion = ShortVersion + ".0";

        internal const string FileVersion = ShortVersion;
    }
}
