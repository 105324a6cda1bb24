/*
 * State for one node in a chain linked through SelectTreeNode: an id, a value copied from a
 * DriveResolver, two ConditionEditor references, two DriveDictionary states and a RegistryFactory
 * array, each behind a read-write property.
 */
namespace MivaFen.Mono {
    internal class ToolbarTree
    {
        private ToolbarTree syncObjectHandle = null;
        private ConditionEditor firstNode;
        private ConditionEditor nodeInstance;
        private int handlerID;
        private int nodeID;
        private int lastCaption;
        /// <summary>
        /// Both DriveDictionary states start as DriveDictionary.firstNode. The RegistryFactory
        /// array stays null until set through DisableDevice.
        /// </summary>
        private DriveDictionary optionsLength = DriveDictionary.firstNode;
        private DriveDictionary outputList = DriveDictionary.firstNode;
        private RegistryFactory[] nodePosition = null;

        /// <summary>
        /// Creates one ConditionEditor wrapping rootNode and stores it in both editor fields, so
        /// UncheckNode and DeleteNode start as the same object. CloneTextFile starts at 0, and
        /// ResolveActivity takes rootNode.CloneReference only here.
        /// </summary>
        internal ToolbarTree(int nodeID, DriveResolver rootNode)
        {
            var contentMatrix = new ConditionEditor();
            contentMatrix.DeployDatabase = rootNode;
            this.nodeID = nodeID;
            this.lastCaption = rootNode.CloneReference;
            this.firstNode = contentMatrix;
            this.nodeInstance = contentMatrix;
        }

        internal ToolbarTree SelectTreeNode
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

        internal ConditionEditor UncheckNode
		{
			get { return firstNode; }
			set { firstNode = value; }
		}

        internal ConditionEditor DeleteNode
		{
			get { return nodeInstance; }
			set { nodeInstance = value; }
		}

        internal int CloneTextFile
		{
			get { return handlerID; }
			set { handlerID = value; }
		}

        internal int ReplaceGroup
		{
			get { return nodeID; }
			set { nodeID = value; }
		}

        internal int ResolveActivity
		{
			get { return lastCaption; }
			set { lastCaption = value; }
		}

        internal DriveDictionary UncheckGroup
		{
			get { return optionsLength; }
			set { optionsLength = value; }
		}

        internal DriveDictionary FindPlugin
		{
			get { return outputList; }
			set { outputList = value; }
		}

        internal RegistryFactory[] DisableDevice
		{
			get { return nodePosition; }
			set { nodePosition = value; }
		}
	}
}
