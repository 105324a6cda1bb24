/*
 * Holds version strings as constants only; instances carry no state.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class DeviceAttribute
    {
        private const string ShortVersion = "15.3.1";

        internal const string colorHeader = "15.3.1.0";

        internal const string propStoreAvailable = "15.3.1";


        public DeviceAttribute()
        {
        }
    }
}
