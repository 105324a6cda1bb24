/*
 * Hands out reusable ComponentLoader nodes from a chain linked through rootValues. EnableControl
 * reuses the next node and resets its fields, or appends a new node when the chain ends.
 * ConnectStub rewinds to the first node so that later calls overwrite earlier nodes instead of
 * allocating.
 */
namespace SeldaZo
{
	internal class ActivatorManager
	{
		private ComponentLoader firstNode;
		private ComponentLoader currentNode;

		internal ActivatorManager()
		{
			ViewIcon();
		}

		internal ComponentLoader EnableControl(int x, int y, int cover, int area)
		{
			ComponentLoader thisNode = currentNode.rootValues;

			if (thisNode == null)
			{
				thisNode = new ComponentLoader(x, y, cover, area);
				currentNode.rootValues = thisNode;
			}
			else
			{
				thisNode.previousName = x;
				thisNode.nextLog = y;
				thisNode.versionList = cover;
				thisNode.lockAvailable = area;
				thisNode.lockInstance = null;
				thisNode.outputLength = null;
			}

			currentNode = currentNode.rootValues;

			return thisNode;
		}

		internal void ConnectStub()
		{
			currentNode = firstNode;
		}

		internal void ViewIcon()
		{
			// Replaces the whole chain with one fresh head node, which drops every pooled node.
			firstNode = currentNode = new ComponentLoader(0x7FFF, 0x7FFF, 0x00, 0x00);
		}
	}
}
