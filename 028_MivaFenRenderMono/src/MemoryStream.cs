/*
 * Reuses a chain of ComponentTable nodes behind a zero head. SortActivator steps to the next node,
 * creating it only when absent and otherwise overwriting it. ViewPath rewinds to the head for
 * refilling without allocation, and DisableBuilder starts a fresh chain.
 */
namespace MivaFen.Render.Mono
{
	internal class MemoryStream
	{
		private ComponentTable head;

		private ComponentTable current;

		internal MemoryStream()
		{
			DisableBuilder();
		}

		internal ComponentTable SortActivator(double x, double y, int flags)
		{
			ComponentTable componentTable = current.pathCache;
			if (componentTable == null)
			{
				componentTable = new ComponentTable(x, y, flags);
				current.pathCache = componentTable;
			}
			else
			{
				componentTable.parentValues = x;
				componentTable.nodeCache = y;
				componentTable.syncObjectEnabled = flags;
			}
			current = current.pathCache;
			return componentTable;
		}

		internal void ViewPath()
		{
			current = head;
		}

		internal void DisableBuilder()
		{
			current = (head = new ComponentTable(0.0, 0.0, 0));
		}
	}
}
