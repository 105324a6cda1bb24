/*
 * A reusable singly linked list of IconScope points with a fixed head node. FindCondition steps
 * one node forward, overwriting the existing node or appending a new one. SaveQueue rewinds to the
 * head, so later calls overwrite nodes from the start instead of allocating.
 */
namespace SeldaZo
{
	internal class DockingPaneSite
	{
		private IconScope first;

		private IconScope current;

		internal DockingPaneSite()
		{
			InsertAspect();
		}

		internal IconScope FindCondition(double x, double y, int command)
		{
			IconScope iconScope = this.current.parentNames;
			if (iconScope == null)
			{
				iconScope = new IconScope(x, y, command);
				this.current.parentNames = iconScope;
			}
			else
			{
				iconScope.dataInitialized = x;
				iconScope.currentNames = y;
				iconScope.activeValues = command;
			}
			this.current = this.current.parentNames;
			return iconScope;
		}

		internal void SaveQueue()
		{
			current = first;
		}

		internal void InsertAspect()
		{
			first = (current = new IconScope(0, 0, 0));
		}
	}
}
