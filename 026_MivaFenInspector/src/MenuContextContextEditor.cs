/*
 * Plain data record of three unsigned integers and a double, with no methods.
 */
namespace MivaFen.Inspector
{

    internal class MenuContextContextEditor
    {

        public uint @lineAvailable;
        public double @managerInitialized;
        public uint @activeMessage;
        public uint @lastPropStore;
    }
}
