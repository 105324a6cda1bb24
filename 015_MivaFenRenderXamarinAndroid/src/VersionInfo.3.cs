/*
 * Holds the assembly and file version strings as constants.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class VersionInfo
    {
        private const string Version = "15.1.1";
        internal const string AssemblyVersion = "15.1.1.0";
        internal const string FileVersion = "15.1.1";
    }
}
