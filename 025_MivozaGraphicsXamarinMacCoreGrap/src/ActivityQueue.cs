/*
 * Declares three constant strings: two visible across the assembly, one private to this class.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ActivityQueue
    {
        internal const string lineCollection = "13.2.0.0";
        private const string informationalVersion = "13.2.0";
        internal const string messageList = "13.2.0";
    }
}
