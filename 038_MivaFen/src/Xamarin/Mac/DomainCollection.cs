/*
 * Holds one 512-byte buffer that each instance allocates, zero-filled.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DomainCollection
    {
        internal byte[] fontHeader = new byte[512];
    }
}
