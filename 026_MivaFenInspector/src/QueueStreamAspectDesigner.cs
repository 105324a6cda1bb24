/*
 * Data holder whose fields default to zero, null or false, except addressSet and queryHeader,
 * which are set from HideSolution when each instance is created. lastColor (1) and managerLength
 * (2) are fixed constants shared by every instance.
 */
namespace MivaFen.Inspector
{
    internal class QueueStreamAspectDesigner
    {
        
        public uint firstContainer;
        
        public uint activeAddress;
        
        public string userDataDisposed;
        
        public string currentNode;
        
        public uint addressMap;
        
        public uint timer;
        
        public uint managerInstance;
        
        public uint previousContainer;
        
        public bool generatorCache;
        
        public uint userDataID;
        
        public uint handler;
        
        public uint lockAvailable;
        
        public const uint lastColor = 1u;
        
        public const uint managerLength = 2u;
        
        public int addressSet = PaneScopeAspectDesigner.HideSolution(2692594);
        
        public int queryHeader = PaneScopeAspectDesigner.HideSolution(2692598);
        
        public QueueStreamAspectDesigner()
        {
        }
    }
}
