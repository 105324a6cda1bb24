/*
 * Pool of ContextManager nodes chained through their pathCache field behind a head node.
 * SortActivator hands out the next node, reusing and resetting an existing one when there is one.
 * ViewPath rewinds to the head so later calls reuse the chain. DisableBuilder discards the chain.
 */
namespace MivaFen.Render.Mono
{
	internal class MenuItemStack
	{
		private ContextManager head;

		private ContextManager current;

		internal MenuItemStack()
		{
			DisableBuilder();
		}

		internal ContextManager SortActivator(int x1, int y1, int x2, int y2)
		{
			ContextManager contextManager;
			if ((contextManager = current.pathCache) == null)
			{
				contextManager = new ContextManager(x1, y1, x2, y2);
				current.pathCache = contextManager;
			}
			else
			{
				contextManager.categoryList = x1;
				contextManager.parentValues = y1;
				contextManager.nodeCache = x2;
				contextManager.variableID = y2;
				contextManager.syncObjectEnabled = null;
				contextManager.childAddress = null;
			}
			current = current.pathCache;
			return contextManager;
		}

		internal void ViewPath()
		{
			current = head;
		}

		internal void DisableBuilder()
		{
			head = (current = new ContextManager(32767, 32767, 0, 0));
		}
	}
}
