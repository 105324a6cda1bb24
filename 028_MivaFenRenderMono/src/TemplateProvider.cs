/*
 * A coverage cell holds its position in syncObjectHandle and firstNode, its cover in nodeInstance
 * and its area in handlerID. It has three links: nodeID for the row list, lastCaption for the pool
 * chain and optionsLength for the list of filled cells.
 */
namespace MivaFen.Render.Mono
{
	internal class TemplateProvider
	{
		internal int syncObjectHandle;
		internal int firstNode;
		internal int nodeInstance;
		internal int handlerID;
		internal TemplateProvider nodeID;
		internal TemplateProvider lastCaption;
		internal TemplateProvider optionsLength;

		internal TemplateProvider(int x, int y, int cover, int area)
		{
			this.syncObjectHandle = x;
			this.firstNode = y;
			this.handlerID = area;
			this.nodeInstance = cover;
		}

		internal void DisconnectFile(int x, int y, int cover, int area)
		{
			this.syncObjectHandle = x;
			this.firstNode = y;
			this.handlerID = area;
			this.nodeInstance = cover;
		}

		internal void DisposeMethod(int x, int y)
		{
			this.syncObjectHandle = x;
			this.firstNode = y;
		}

		internal void SelectTreeNode(int cover, int area)
		{
			handlerID = area;
			nodeInstance = cover;
		}

		internal void UncheckNode(int cover, int area)
		{
			// Adds to the totals, unlike SelectTreeNode, which replaces them.
			handlerID += area;
			nodeInstance += cover;
		}
	}
}
