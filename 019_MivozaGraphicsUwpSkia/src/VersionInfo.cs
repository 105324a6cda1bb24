/*
 * Holds constant version strings for this assembly.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class VersionInfo
    {
				private const string ProductVersion = "14.0.1";
				internal const string AssemblyVersion = "14.0.1.0";
				internal const string FileVersion = "14.0.1";
    }
}
