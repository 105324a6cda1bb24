/*
 * Holds three fixed version strings; the first is private to this class.
 */
namespace MivaFen.View.Xamarin.Android
{
    class AssemblyOptions
    {
        const string informationalVersion = "14.0.0";
        internal const string logSet = "14.0.0.0";
        internal const string activeLog = "14.0.0";
    }
}
