/*
 * Keeps a reusable singly linked chain of ActivatorResolver nodes behind a fixed head node, so
 * that rebuilding a list allocates only when it grows past its previous length.
 */
namespace MivaFen.Render.Win
{
	internal class ImageSet
	{
		private ActivatorResolver head;

		private ActivatorResolver current;

		internal ImageSet()
		{
			EnableDialog();
		}

		/// <summary>
		/// Reuses the node after current when one exists, overwriting its four values and clearing
		/// both references, then advances current to it.
		/// </summary>
		internal ActivatorResolver ListComponent(int first, int second, int third, int fourth)
		{
			ActivatorResolver node = current.previousUrl;
			if (node == null)
			{
				node = new ActivatorResolver(first, second, third, fourth);
				current.previousUrl = node;
			}
			else
			{
				node.filterInstance = first;
				node.queryList = second;
				node.lastReason = third;
				node.firstGenerator = fourth;
				node.currentWrapper = null;
				node.containerInstance = null;
			}
			current = current.previousUrl;
			return node;
		}

		/// <summary>
		/// Rewinds to the head so later ListComponent calls overwrite the existing nodes.
		/// </summary>
		internal void UncheckDockingPane()
		{
			current = head;
		}

		/// <summary>
		/// Discards the whole chain by starting a new head.
		/// </summary>
		internal void EnableDialog()
		{
			head = (current = new ActivatorResolver(32767, 32767, 0, 0));
		}
	}
}
