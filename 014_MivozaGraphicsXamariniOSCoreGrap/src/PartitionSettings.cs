/*
 * Holds version strings as constants; only the two internal ones are visible outside.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class PartitionSettings
    {
        private const string productVersion = "15.2.1";
        internal const string syncObjectCollection = "15.2.1.0";
        internal const string urlCount = "15.2.1";
    }
}
