/*
 * Data holder with seven unsigned fields. managerInstance starts as null, while timer is created
 * eagerly, so it is never null on a new instance.
 */
namespace MivaFen.Inspector
{
    internal class NodeFactoryAspectDesigner
    {
        
        public uint firstContainer;
        
        public uint activeAddress;
        
        public uint userDataDisposed;
        
        public uint currentNode;
        
        public uint addressSet;
        
        public uint queryHeader;
        
        public uint addressMap;
        
        public XmlFileContextAspectDesigner[] managerInstance;
        
        public XmlFileContextAspectDesigner timer = new XmlFileContextAspectDesigner();
        
        public NodeFactoryAspectDesigner()
        {
        }
    }
}
