/*
 * Holds three version string constants, two of them visible across the assembly.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class MemoryResolver
    {
        private const string productVersion = "15.3.3";
        internal const string currentHandler = "15.3.3.0";
        internal const string activeTimer = "15.3.3";
    }
}
