/*
 * Holds this view wrapper's version strings as compile-time internal constants.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class VersionInfo
    {
        private const string PlatformWrapperVersion = "15.1.1";
        internal const string WrapperVersion = "15.1.1.0";
        internal const string FileVersion = "15.1.1";
    }
}
