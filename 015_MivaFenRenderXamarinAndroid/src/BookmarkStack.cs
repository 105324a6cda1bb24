/*
 * Hands out reusable NodeTable entries from a linked list whose head is a placeholder node that
 * CleanDisk never returns. CleanDisk reuses or appends the node after current, TestSolution
 * rewinds, and UpdateMenuItem starts a new list.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class BookmarkStack
	{
		private NodeTable head;
		private NodeTable current;
		internal BookmarkStack()
		{
			this.UpdateMenuItem();
		}
		/// <summary>
		/// After a rewind, a returned node is overwritten by a later call, so callers must not hold
		/// nodes across TestSolution.
		/// </summary>
		internal NodeTable CleanDisk(double x, double y, int code)
		{
			NodeTable nodeTable = this.current.captionEnabled;
			if (nodeTable == null)
			{
				nodeTable = new NodeTable(x, y, code);
				this.current.captionEnabled = nodeTable;
			}
			else
			{
				nodeTable.userDataList = x;
				nodeTable.currentNode = y;
				nodeTable.addressCache = code;
			}
			this.current = this.current.captionEnabled;
			return nodeTable;
		}
		internal void TestSolution()
		{
			this.current = this.head;
		}
		internal void UpdateMenuItem()
		{
			this.head = (this.current = new NodeTable(0.0, 0.0, 0));
		}
	}
}
