/*
 * Public data record with no methods; four uint arrays are preallocated with lengths 2, 512, 256
 * and 32, the same lengths as the int arrays in ControlTokenAspectDesigner, and the scalar fields
 * start at zero.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class ViewManagerAspectDesigner
    {
        public uint[] managerInstance = new uint[2];
        public uint firstContainer;
        public uint[] previousContainer = new uint[512];
        public uint[] handler = new uint[256];
        public uint[] lockAvailable = new uint[32];
        public uint activeAddress;
        public uint userDataDisposed;
        public uint currentNode;
        public uint addressSet;
        public uint queryHeader;
        public uint addressMap;
        public uint timer;
        public uint generatorCache;
        public int userDataID;
    }
}
