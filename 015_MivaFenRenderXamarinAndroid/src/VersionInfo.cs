/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class VersionInfo
    {
        private const string ProductVersion = "15.3.2";

        internal const string AssemblyVersion = "15.3.2.0";

        internal const string FileVersion = "15.3.2";
    }
}
