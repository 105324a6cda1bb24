/*
 * Holds this assembly's version and product version numbers as compile-time string constants.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class VersionInfo
    {
        public VersionInfo()
        {
        }
        private const string ShortVersion = "13.2.2";
        internal const string AssemblyVersion = "13.2.2.0";
        internal const string ProductVersion = "13.2.2";
    }
}
