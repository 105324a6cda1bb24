/*
 * Keeps the assembly and file version strings as constants; the file version reuses the short
 * form.
 */
namespace Mivoza.Graphics.Win.Skia {

    // Dummy class with file version
    internal class VersionInfo {
        private const string ShortVersion = "14.0.6";
        internal const string AssemblyVersion = "14.0.6.0";
        internal const string FileVersion = ShortVersion;
    }
}
