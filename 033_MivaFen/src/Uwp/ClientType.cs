/*
 * Holds one 512-byte buffer, allocated with every instance.
 */
namespace MivaFen.Uwp
{
    class ClientType
    {
        internal byte[] versionID = new byte[512];
    }
}
