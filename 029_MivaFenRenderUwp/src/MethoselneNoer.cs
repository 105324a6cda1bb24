/*
 * Keeps a reusable linked chain of AspectSite nodes after a fixed head, with a cursor at the last
 * node handed out.
 */
namespace MivaFen.Render.Uwp
{
	internal class MethoselneNoer
	{
		private AspectSite versionID;

		private AspectSite lastData;

		internal MethoselneNoer()
		{
			CloseConnection();
		}

		internal AspectSite EnableClient(double x, double y, int kind)
		{
			// Overwrites the next existing node or appends a new one, then moves the cursor to it.
			AspectSite node = lastData.pathInstance;
			if (node == null)
			{
				node = new AspectSite(x, y, kind);
				lastData.pathInstance = node;
			}
			else
			{
				node.lastData = x;
				node.colorInitialized = y;
				node.currentData = kind;
			}
			lastData = lastData.pathInstance;
			return node;
		}

		/// <summary>
		/// Rewinding lets later calls reuse nodes.
		/// </summary>
		internal void ToggleView()
		{
			lastData = versionID;
		}

		internal void CloseConnection()
		{
			versionID = lastData = new AspectSite(0.0, 0.0, 0);
		}
	}
}
