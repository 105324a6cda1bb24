/*
 * Plain data record holding a byte array, a signed integer and an unsigned integer.
 */
namespace MivaFen.Inspector
{

    internal class DiskScopeContextEditor
    {

        public byte[] @lineAvailable;
        public int @managerInitialized;
        public uint @activeMessage;
    }
}
