/*
 * Linked-list node for one range: AddOutline is its start and ListPage its end, both set by the
 * constructor. DeployDatabase links to the next range in PluginSerializer's list.
 */
namespace MivaFen.Mono {
	internal class VectorTree
	{
		private VectorTree syncObjectHandle = null;
		private int firstNode;
		private int nodeInstance;

		internal VectorTree(int firstNode, int nodeInstance)
		{ 
			this.firstNode = firstNode;
			this.nodeInstance = nodeInstance;
		}

		internal VectorTree DeployDatabase
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		internal int AddOutline
		{
			get { return firstNode; }
			set { firstNode = value; }
		}

		internal int ListPage
		{
			get { return nodeInstance; }
			set { nodeInstance = value; }
		}
	}
}
