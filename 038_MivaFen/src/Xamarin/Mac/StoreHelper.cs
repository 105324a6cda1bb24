/*
 * Holds an integer and a byte array, starting as zero and null.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class StoreHelper
    {
        internal int fontHeader;
        internal byte[] reasonPosition;
    }
}
