/*
 * Holds the assembly, file and informational version strings as compile-time constants.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using MivaFen.Graphics;

    internal class ProductVersion
    {
        internal const string AssemblyVersion = "14.1.0.0";
        private const string FileVersion = "14.1.0";
        internal const string InformationalVersion = "14.1.0";
    }
}
