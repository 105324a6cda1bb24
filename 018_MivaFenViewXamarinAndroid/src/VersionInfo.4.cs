/*
 * Holds product, assembly and file version strings as compile-time constants.
 */
namespace MivaFen.View.Xamarin.Android {

    internal class VersionInfo {

        private const string ProductVersion = "13.2.3";
        internal const string AssemblyVersion = "13.2.3.0";
        internal const string FileVersion = "13.2.3";

    }
}
