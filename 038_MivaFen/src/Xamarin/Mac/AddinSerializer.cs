/*
 * Holds four zero-filled arrays: three of 17 elements and one of 256 integers.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class AddinSerializer
    {
        internal int[] messageCache = new int[17];

        internal short[] fontList = new short[17];

        internal short[] containerCount = new short[17];

        internal int[] currentAddress = new int[256];

        public AddinSerializer()
        {
        }
    }
}
