/*
 * Holds version strings as compile-time constants, one in four-part form and two in three-part
 * form.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class EmulatorLoader
    {
        internal const string managerAvailable = "14.0.0";
        internal const string pathCache = "14.0.0.0";
        private const string productVersion = "14.0.0";
    }
}
