/*
 * Pools ActivatorAttribute nodes on a chain behind a sentinel head: ResolveSymbol reuses the node
 * after current or appends a new one, and CheckLine rewinds so nodes get overwritten.
 */
namespace MivaFen.Render.Uwp
{
	internal class PartitionSet
	{
		private ActivatorAttribute head;
		private ActivatorAttribute current;

		internal PartitionSet()
		{
			GenerateServer();
		}

		internal ActivatorAttribute ResolveSymbol(double x, double y, int flags)
		{
			ActivatorAttribute item = current.handler;
			if (item == null)
			{
				item = new ActivatorAttribute(x, y, flags);
				current.handler = item;
			}
			else
			{
				item.keywordsToken = x;
				item.idInitialized = y;
				item.pathAvailable = flags;
			}
			current = current.handler;
			return item;
		}

		internal void CheckLine()
		{
			current = head;
		}

		internal void GenerateServer()
		{
			head = current = new ActivatorAttribute(0d, 0d, 0);
		}
	}
}
