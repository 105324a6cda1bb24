/*
 * Keeps a reusable chain of ActivityProvider vertices behind a sentinel at (0, 0) with command 0.
 * BatchBuild appends after current and overwrites an existing next node instead of allocating one.
 * SortOutline rewinds so the next build overwrites from the start, while FindView starts an empty
 * chain.
 */
namespace SeldaZo
{
	internal class EditorDesigner
	{
		private ActivityProvider first;
		private ActivityProvider current;
		internal EditorDesigner()
		{
			this.FindView();
		}

		internal ActivityProvider BatchBuild(double x, double y, int command)
		{
			ActivityProvider vertex = this.current.activePath;
			if (vertex == null)
			{
				vertex = new ActivityProvider(x, y, command);
				this.current.activePath = vertex;
			}
			else
			{
				vertex.userDataInitialized = x;
				vertex.valuesAvailable = y;
				vertex.timerDisposed = command;
			}

			this.current = this.current.activePath;
			return vertex;
		}

		internal void SortOutline()
		{
			this.current = this.first;
		}

		internal void FindView()
		{
			this.current = this.first = new ActivityProvider(0, 0, 0);
		}
	}
}
