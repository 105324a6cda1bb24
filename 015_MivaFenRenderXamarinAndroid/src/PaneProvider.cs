/*
 * Holds three version strings as constants, two of them internal for use elsewhere in the
 * assembly.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Константи версії.
    /// </summary>
    internal class PaneProvider
    {
        private const string versionCache = "15.4.0";

        internal const string rootContainer = "15.4.0.0";

        internal const string containerCache = "15.4.0";
    }
}
