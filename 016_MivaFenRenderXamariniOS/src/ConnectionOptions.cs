/*
 * Reusable chain of ActivityContext nodes behind a fixed tail head: SavePartition steps the cursor
 * forward, rewriting an existing node or appending a new one, DeployResource rewinds the cursor so
 * the nodes are reused, and ClearClient starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConnectionOptions
	{
		private ActivityContext tail;
		private ActivityContext mixedResults;


		internal ConnectionOptions()
		{
			this.ClearClient();
		}

		internal ActivityContext SavePartition(double x, double y, int u)
		{
			ActivityContext next = this.mixedResults.DeltaModified;
			if (next == null)
			{
				next = new ActivityContext(x, y, u);
				this.mixedResults.DeltaModified = next;
			}
			else
			{
				next.x = x;
				next.y = y;
				next.u = u;
			}

			this.mixedResults = this.mixedResults.DeltaModified;

			return next;
		}
		internal void DeployResource()
		{
			this.mixedResults = this.tail;
		}
		internal void ClearClient()
		{
			this.mixedResults = this.tail = new ActivityContext(0.0, 0.0, 0);
		}
	}
}
