/*
 * Holds the assembly's product, assembly and file version strings as compile-time constants; the
 * class itself carries no state.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class AssemblyVersionInfo
    {
        private const string ProductVersion = "13.2.4";
        internal const string AssemblyVersion = "13.2.4.0";
        internal const string FileVersion = "13.2.4";

        public AssemblyVersionInfo()
        {
        }
    }
}
