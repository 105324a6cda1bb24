/*
 * Holds three version-string constants; two are internal, one is private.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ActivityInfo
    {
        internal const string managerHeader = "14.0.6.0";
        private const string fileVersion = "14.0.6";
        internal const string nodeAvailable = "14.0.6";
    }
}
