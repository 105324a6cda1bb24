/*
 * Wraps one 512-byte buffer, allocated zero-filled when constructed.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class LineSet
    {
        internal byte[] messageCache = new byte[512];

        public LineSet()
        {
        }
    }
}
