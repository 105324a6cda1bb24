/*
 * Record of eleven unsigned fields, an int array and a ushort, with a method that overwrites every
 * field of this instance from another instance.
 */
namespace MivaFen.Inspector
{
    internal class ReferenceResolverAspectDesigner
    {
        
        public uint firstValue;
        
        public uint activeAddress;
        
        public uint userDataDisposed;
        
        public uint currentNode;
        
        public uint addressSet;
        
        public uint queryHeader;
        
        public uint addressMap;
        
        public uint timer;
        
        public uint managerInstance;
        
        public uint previousContainer;
        
        public uint generatorCache;
        
        public int[] userDataID;
        
        public ushort handler;
        
        public ReferenceResolverAspectDesigner()
        {
        }
        
        /// <summary>
        /// Copies all thirteen fields from the argument, which must not be null or a
        /// NullReferenceException is thrown. userDataID is copied as a reference, so both instances
        /// then share one array, and a later element change through either one shows in the other.
        /// Passing the instance itself leaves it unchanged.
        /// </summary>
        public void firstContainer(ReferenceResolverAspectDesigner firstContainer)
        {
            this.firstValue = firstContainer.firstValue;
            this.activeAddress = firstContainer.activeAddress;
            this.userDataDisposed = firstContainer.userDataDisposed;
            this.currentNode = firstContainer.currentNode;
            this.addressSet = firstContainer.addressSet;
            this.queryHeader = firstContainer.queryHeader;
            this.addressMap = firstContainer.addressMap;
            this.timer = firstContainer.timer;
            this.managerInstance = firstContainer.managerInstance;
            this.previousContainer = firstContainer.previousContainer;
            this.generatorCache = firstContainer.generatorCache;
            this.userDataID = firstContainer.userDataID;
            this.handler = firstContainer.handler;
        }
    }
}
