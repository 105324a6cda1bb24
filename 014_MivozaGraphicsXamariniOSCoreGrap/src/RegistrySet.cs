/*
 * Three string constants, one private and two internal; the internal ones differ by an extra
 * trailing component.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class RegistrySet
    {
        private const string sessionCount = "15.3.3";
        internal const string activePath = "15.3.3.0";
        internal const string filterInitialized = "15.3.3";

        public RegistrySet()
        {
        }
    }
}
