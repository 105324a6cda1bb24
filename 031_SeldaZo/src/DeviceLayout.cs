/*
 * Derives two version constants from one shared value so they stay matched.
 */
namespace SeldaZo
{
    internal class DeviceLayout
    {
        const string shortVersion = "14.0.0";
        internal const string wrapperID = shortVersion + ".0";
        internal const string addressList = shortVersion;
    }
}
