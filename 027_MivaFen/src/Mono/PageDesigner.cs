/*
 * Mutable node holding two ResourceList references, three integers, two AssemblyTree values, a
 * ProcessLayout array and a link to another PageDesigner through UpdateTreeNode, so instances can
 * be chained. The constructor wraps the given StreamScope in one new ResourceList and sets the
 * other fields to fixed starting values. After that, every property is a plain read/write
 * accessor.
 */
namespace MivaFen.Mono
{
    internal class PageDesigner
    {
        private PageDesigner activeUserData;
        private ResourceList generatorHandle;
        private ResourceList filterList;
        private int optionsToken;
        private int uriMap;
        private int rootVersion;
        private AssemblyTree syncObjectCount;
        private AssemblyTree lineCollection;
        private ProcessLayout[] lastVariable;
	
        internal PageDesigner(int activeUserData, StreamScope generatorHandle)
        {
            // One list object is shared: LoadPath and ListOutline start as the same reference, so
            // a change made through one is seen through the other until a setter replaces either.
            ResourceList weakSet = new ResourceList();
            weakSet.OpenPackage = generatorHandle;
            this.uriMap = activeUserData;
            // Copied from the scope's OpenIcon at construction; IncreaseCommand does not follow
            // later changes to the scope.
            this.rootVersion = generatorHandle.OpenIcon;
            this.generatorHandle = weakSet;
            this.filterList = weakSet;
            // Both AssemblyTree properties start at AssemblyTree.generatorHandle.
            this.syncObjectCount = AssemblyTree.generatorHandle;
            this.lineCollection = AssemblyTree.generatorHandle;
            // No buffer and no linked node yet; RemoveFunction stays at its default of 0.
            this.lastVariable = null;
            this.activeUserData = null;
        }

        /// <summary>
        /// Link to another instance; null ends a chain.
        /// </summary>
        internal PageDesigner UpdateTreeNode
        {
            get
            {
                return this.activeUserData;
            }
            set
            {
                this.activeUserData = value;
            }
        }

        internal ResourceList LoadPath
        {
            get
            {
                return this.generatorHandle;
            }
            set
            {
                this.generatorHandle = value;
            }
        }

        internal ResourceList ListOutline
        {
            get
            {
                return this.filterList;
            }
            set
            {
                this.filterList = value;
            }
        }

        internal int RemoveFunction
        {
            get
            {
                return this.optionsToken;
            }
            set
            {
                this.optionsToken = value;
            }
        }

        internal int ExtractTemplate
        {
            get
            {
                return this.uriMap;
            }
            set
            {
                this.uriMap = value;
            }
        }

        internal int IncreaseCommand
        {
            get
            {
                return this.rootVersion;
            }
            set
            {
                this.rootVersion = value;
            }
        }

        internal AssemblyTree ToggleAspect
        {
            get
            {
                return this.syncObjectCount;
            }
            set
            {
                this.syncObjectCount = value;
            }
        }

        internal AssemblyTree ReduceAssistant
        {
            get
            {
                return this.lineCollection;
            }
            set
            {
                this.lineCollection = value;
            }
        }

        internal ProcessLayout[] DisconnectDomain
        {
            get
            {
                return this.lastVariable;
            }
            set
            {
                this.lastVariable = value;
            }
        }
    }
}
