/*
 * Keeps a reusable chain of AssemblyDictionary point nodes behind a zero head node, and reuses
 * existing nodes before allocating new ones.
 */
namespace MivaFen.Render.Win
{
	internal class StreamAttribute
	{
		private AssemblyDictionary head;

		private AssemblyDictionary current;

		internal StreamAttribute()
		{
			EnableDialog();
		}

		/// <summary>
		/// Overwrites the next node when one exists, keeping its link so the rest of the chain
		/// stays available, then advances current.
		/// </summary>
		internal AssemblyDictionary ListComponent(double x, double y, int kind)
		{
			AssemblyDictionary node = current.firstGenerator;
			if (node == null)
			{
				node = new AssemblyDictionary(x, y, kind);
				current.firstGenerator = node;
			}
			else
			{
				node.queryList = x;
				node.lastReason = y;
				node.filterInstance = kind;
			}
			current = current.firstGenerator;
			return node;
		}

		/// <summary>
		/// Rewinds so the existing nodes are filled again from the start.
		/// </summary>
		internal void UncheckDockingPane()
		{
			current = head;
		}

		/// <summary>
		/// Replaces the chain with a new zero head.
		/// </summary>
		internal void EnableDialog()
		{
			head = (current = new AssemblyDictionary(0.0, 0.0, 0));
		}
	}
}
