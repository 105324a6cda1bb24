/*
 * Keeps a reusable singly linked chain of point nodes. SaveLine overwrites the node after current,
 * or appends a new one, and then advances current. After RebuildAddin moves current back to head,
 * later calls refill the existing nodes instead of allocating new ones.
 */
namespace MivaFen.Inspector
{
	internal class ActionStream
	{
		private SelectionResolver head;

		private SelectionResolver current;

		internal ActionStream()
		{
			ReplaceComponent();
		}

		internal SelectionResolver SaveLine(double x, double y, int flags)
		{
			SelectionResolver selectionResolver = current.lastPropStore;
			if (selectionResolver == null)
			{
				selectionResolver = new SelectionResolver(x, y, flags);
				current.lastPropStore = selectionResolver;
			}
			else
			{
				selectionResolver.managerInitialized = x;
				selectionResolver.activeMessage = y;
				selectionResolver.lineAvailable = flags;
			}
			current = current.lastPropStore;
			return selectionResolver;
		}

		internal void RebuildAddin()
		{
			current = head;
		}

		internal void ReplaceComponent()
		{
			// Starts a fresh chain; SaveLine never hands out the head node, because it always
			// moves past current first.
			head = current = new SelectionResolver(PaneManagerContextEditor.AttachDrive(52953), PaneManagerContextEditor.AttachDrive(52961), PaneManagerContextEditor.SaveLine(52969));
		}
	}
}
