/*
 * Keeps a reusable chain of DockingPaneContext nodes linked through propStoreCache, starting at a
 * head placed at 32767,32767 with zero size. LoadPlugin rewinds to the head. AttachForm then
 * refills the next existing node or appends a new one, so later passes reuse nodes. ListTreeNode
 * starts a new chain.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class XmlFileLoader
	{
		internal XmlFileLoader()
		{
			this.ListTreeNode();
		}

		internal DockingPaneContext AttachForm(int x, int y, int width, int height)
		{
			DockingPaneContext node = this.current.propStoreCache;
			if (node == null)
			{
				node = new DockingPaneContext(x, y, width, height);
				this.current.propStoreCache = node;
			}
			else
			{
				node.versionEnabled = x;
				node.colorEnabled = y;
				node.firstMessage = width;
				node.pathMap = height;
				// A reused node keeps its propStoreCache link to the rest of the chain, but its
				// other two links are cleared.
				node.rootValues = null;
				node.previousContainer = null;
			}
			this.current = this.current.propStoreCache;
			return node;
		}

		internal void LoadPlugin()
		{
			this.current = this.head;
		}

		internal void ListTreeNode()
		{
			this.head = (this.current = new DockingPaneContext(32767, 32767, 0, 0));
		}

		private DockingPaneContext head;

		private DockingPaneContext current;
	}
}
