/*
 * Holds version strings as constants, in three- and four-part forms.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class PackageLayout
    {
        const string fontHeader = "15.3.2";

        internal const string reasonPosition = "15.3.2.0";

        internal const string messageToken = "15.3.2";
    }
}
