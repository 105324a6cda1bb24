/*
 * Reusable chain of OutlineHelper nodes linked through syncObjectID. parentData is the head,
 * created with 32767, 32767, 0, 0, and messageInstance is the node handed out last. ShowDialog
 * moves to the next node, either refilling it and clearing activeVersion and urlDisposed or
 * allocating and linking a new one. ReduceQueue rewinds to the head so later calls reuse nodes,
 * while UnregisterProject starts a fresh chain.
 */
namespace MivaFen.Render.Mono
{
	internal class PaneTable
	{
		private OutlineHelper parentData;
		private OutlineHelper messageInstance;

		internal PaneTable()
		{
			UnregisterProject();
		}

		internal OutlineHelper ShowDialog(int parentData, int messageInstance, int childVariable, int rootWindow)
		{
			OutlineHelper outlineHelper = this.messageInstance.syncObjectID;
			if (outlineHelper == null)
			{
				outlineHelper = new OutlineHelper(parentData, messageInstance, childVariable, rootWindow);
				this.messageInstance.syncObjectID = outlineHelper;
			}
			else
			{
				outlineHelper.parentData = parentData;
				outlineHelper.messageInstance = messageInstance;
				outlineHelper.childVariable = childVariable;
				outlineHelper.rootWindow = rootWindow;
				outlineHelper.activeVersion = null;
				outlineHelper.urlDisposed = null;
			}
			this.messageInstance = this.messageInstance.syncObjectID;
			return outlineHelper;
		}

		internal void ReduceQueue()
		{
			messageInstance = parentData;
		}

		internal void UnregisterProject()
		{
			parentData = (messageInstance = new OutlineHelper(32767, 32767, 0, 0));
		}
	}
}
