/*
 * Plain holder of nine unsigned integer fields with no behavior; any meaning comes from the code
 * that reads and writes them.
 */
namespace MivaFen.Inspector
{
    internal class MemoryInfoAspectDesigner
    {
        
        public uint firstContainer;
        
        public uint activeAddress;
        
        public uint userDataDisposed;
        
        public uint currentNode;
        
        public uint addressSet;
        
        public uint queryHeader;
        
        public uint addressMap;
        
        public uint timer;
        
        public uint managerInstance;
        
        public MemoryInfoAspectDesigner()
        {
        }
    }
}
