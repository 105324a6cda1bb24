/*
 * Links up to two ImageEventArgsAspectDesigner objects to an entry of each one's childId array.
 * userDataDisposed is paired with the index currentNode, and addressSet with the index
 * queryHeader. firstContainer and activeAddress look up those entries and return null when the
 * matching object is unset. The copy constructor lets a caller take a second view of the same
 * objects.
 */
namespace MivaFen.Inspector
{
    class DeploymentDictionaryAspectDesigner
    {
        public uint nl;
        public uint nm;
        public ImageEventArgsAspectDesigner userDataDisposed;
        public int currentNode;
        public ImageEventArgsAspectDesigner addressSet;
        public int queryHeader;
        public uint addressMap;

        public DeploymentDictionaryAspectDesigner()
        {
        }

        /// <summary>
        /// Copies every field. The two object fields copy references, so the copy and the source
        /// share the same ImageEventArgsAspectDesigner instances.
        /// </summary>
        public DeploymentDictionaryAspectDesigner(DeploymentDictionaryAspectDesigner other)
        {
            this.nl = other.nl;
            this.nm = other.nm;
            this.userDataDisposed = other.userDataDisposed;
            this.currentNode = other.currentNode;
            this.addressSet = other.addressSet;
            this.queryHeader = other.queryHeader;
            this.addressMap = other.addressMap;
        }

        public ToolbarManagerAspectDesigner firstContainer()
        {
            if (userDataDisposed == null) return null;
            return userDataDisposed.childId[currentNode];
        }

        public ToolbarManagerAspectDesigner activeAddress()
        {
            if (addressSet == null) return null;
            return addressSet.childId[queryHeader];
        }
    }
}
