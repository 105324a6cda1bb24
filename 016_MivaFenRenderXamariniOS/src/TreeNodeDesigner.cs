/*
 * Builds a chain of DockingPaneStack nodes after a head node holding zeros, with
 * syncObjectCollection as the cursor. LoadConfig rewinds the cursor, so later AttachDevice calls
 * refill the existing nodes in order instead of allocating new ones. OrderPage starts a fresh
 * chain.
 */
using MivaFen.Functions;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TreeNodeDesigner
	{
		private DockingPaneStack wrapperHeader;

		private DockingPaneStack syncObjectCollection;

		internal TreeNodeDesigner()
		{
			OrderPage();
		}

		internal DockingPaneStack AttachDevice(double wrapperHeader, double syncObjectCollection, int urlCount)
		{
			DockingPaneStack p = this.syncObjectCollection.childPath;

			if (p == null)
			{
				p = new DockingPaneStack(wrapperHeader, syncObjectCollection, urlCount);
				this.syncObjectCollection.childPath = p;
			}

			else
			{
				p.syncObjectCollection = wrapperHeader;
				p.urlCount = syncObjectCollection;
				p.address = urlCount;
			}

			this.syncObjectCollection = this.syncObjectCollection.childPath;

			return (p);
		}

		internal void LoadConfig()
		{
			syncObjectCollection = wrapperHeader;
		}

		internal void OrderPage()
		{
			wrapperHeader = syncObjectCollection = new DockingPaneStack(0, 0, 0);
		}
	}
}
