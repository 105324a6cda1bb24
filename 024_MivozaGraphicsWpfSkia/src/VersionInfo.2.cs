/*
 * Holds the short, assembly and file version numbers as string constants.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class VersionInfo
    {
        private const string ShortVersion = "15.2.1";

        internal const string AssemblyVersion = "15.2.1.0";

        internal const string FileVersion = "15.2.1";
    }
}
