/*
 * Holds one 512-byte array, allocated fresh for every instance.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class DiskToken
    {
        internal byte[] sessionCount = new byte[512];
    }
}
