/*
 * Builds NodeTree converters over the three ComponentQueue arrays of a TemplateTable and runs them
 * through the base matchers. ListPage goes through NavigateLine and AddOutline goes through
 * ExitActivity. Both pass count SplitConnection.Length - 1 with start 1, and use the identity
 * index arrays from DeployDatabase as position lists. The protected overrides hand the base class
 * a fresh NodeTree per array on each call.
 */
namespace MivaFen.Mono
{
    class PaneProvider : RegistryDictionary
    {
        private TemplateTable nodeInstance;

        internal PaneProvider(TemplateTable syncObjectHandle)
        { nodeInstance = syncObjectHandle; }

        public override bool ListPage(WindowSet syncObjectHandle)
        {
            // kernel wraps SplitConnection; its DeployDatabase is the identity list 0..Length-1,
            // e.g. {0,1,2} for three elements.
            RegistryDictionary.NodeTree kernel = new RegistryDictionary.NodeTree(nodeInstance.SplitConnection);
            MethodCollection outputList = new MethodCollection(new RegistryDictionary.NodeTree(nodeInstance.DeletePackage), null, kernel, null, new RegistryDictionary.NodeTree(nodeInstance.RebuildNode), null);

            // If the WindowSet's UncheckNode flag is set, the base NavigateLine proceeds only when
            // DeletePackage and RebuildNode are both empty. Otherwise it always proceeds.
            return NavigateLine(syncObjectHandle, nodeInstance.SplitConnection.Length - 1, kernel.DeployDatabase, 1, nodeInstance.DeletePackage.Length, nodeInstance.RebuildNode.Length, nodeInstance.AddView, outputList);
        }

        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {
            // Only the AddOutline path tests the item against the TemplateTable's own
            // GenerateStore first.
            if (!nodeInstance.GenerateStore(syncObjectHandle.CloneReference.IncreasePackage().ResolveActivity))
                return false;

            RegistryDictionary.NodeTree col = new RegistryDictionary.NodeTree(nodeInstance.SplitConnection);
            RegistryDictionary.NodeTree row = new RegistryDictionary.NodeTree(nodeInstance.DeletePackage);
            RegistryDictionary.NodeTree Line = new RegistryDictionary.NodeTree(nodeInstance.RebuildNode);
            // Slot order is DeletePackage, SplitConnection, RebuildNode, the same order ListPage
            // uses.
            MethodCollection outputList = new MethodCollection(row, null, col, null, Line, null);

            // The DeletePackage and RebuildNode lists are passed with their lengths, so every
            // element of those arrays is examined.
            return ExitActivity(syncObjectHandle, nodeInstance.SplitConnection.Length - 1, col.DeployDatabase, 1, row.DeployDatabase, nodeInstance.DeletePackage.Length, Line.DeployDatabase, nodeInstance.RebuildNode.Length, nodeInstance.AddView, outputList);
        }

        /// <summary>
        /// Every call builds a new NodeTree, so a new index array is allocated each time.
        /// </summary>
        protected override VectorService.VectorConverter DisconnectFile()
        {
            return new RegistryDictionary.NodeTree(nodeInstance.SplitConnection);
        }

        protected override VectorService.VectorConverter DisposeMethod()
        {
            return new RegistryDictionary.NodeTree(nodeInstance.RebuildNode);
        }

        protected override VectorService.VectorConverter SelectTreeNode()
        {
            return new RegistryDictionary.NodeTree(nodeInstance.DeletePackage);
        }
    }
}
