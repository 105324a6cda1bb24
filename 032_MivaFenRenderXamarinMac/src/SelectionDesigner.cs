/*
 * Holds the build's version strings.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class SelectionDesigner
    {
        // version
        const string version = "15.1.2";

        /// <summary>
        /// The version with a fourth ".0" part.
        /// </summary>
        internal const string nextSession = version + ".0";

        internal const string nextAddress = version;
    }
}
