/*
 * Holds a zero-filled 512-byte buffer, activeMessage, for each instance.
 */
namespace MivaFen.Win
{
    internal class ActivityFactory
    {
        internal byte[] activeMessage = new byte[512];
    }
}
