/*
 * Holds version-like string constants, with the private shortVersion aliasing nextAddress.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class BitmapInvoker
    {
        internal const string nextSession = "15.1.2.0";
        internal const string nextAddress = "15.1.2";

        private const string shortVersion = nextAddress;
    }
}
