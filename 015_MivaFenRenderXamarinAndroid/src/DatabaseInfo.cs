/*
 * Hands out reusable cells from a chain linked through nodeCache: JoinImage returns the cell after
 * current, creating and appending one only when the chain ends, ReduceOutline rewinds to the head
 * so cells are reused, and ConnectServer starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DatabaseInfo
	{
		#region Fields
		private XmlFileInvoker first;

		private XmlFileInvoker current;
		#endregion

		internal DatabaseInfo()
		{
			ConnectServer();
		}


		internal XmlFileInvoker JoinImage(int x, int y, int cover, int area)
		{
			XmlFileInvoker cell = current.nodeCache;

			if (cell == null)
			{
				cell = new XmlFileInvoker(x, y, cover, area);

				current.nodeCache = cell;
			}
			else
			{
				cell.versionCache = x;
				cell.currentHandler = y;
				cell.activeTimer = cover;
				cell.optionsCount = area;
				cell.sessionSet = null;
				cell.lastWrapper = null;
			}

			current = current.nodeCache;

			return cell;
		}

		internal void ReduceOutline()
		{
			current = first;
		}

		internal void ConnectServer()
		{
			first = current = new XmlFileInvoker(32767, 32767, 0, 0);
		}
	}
}
