/*
 * Plain data record of three unsigned integers, a double and a byte array, with no methods.
 */
namespace MivaFen.Inspector
{

    internal class ActivatorSetContextEditor
    {

        public uint @lineAvailable;
        public uint @managerInitialized;
        public double @activeMessage;
        public byte[] @lastPropStore;
        public uint @childVariable;
    }
}
