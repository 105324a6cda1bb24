/*
 * Hands out reusable SelectionCollection entries linked through uriToken, starting after a
 * placeholder head. CleanDisk overwrites an existing next entry's currentNode, addressCache and
 * previousWrapper with x, y and code, or appends a new one, then advances.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class TeltanexStack
	{
		private SelectionCollection head;
		private SelectionCollection current;
		internal TeltanexStack()
		{
			this.UpdateMenuItem();
		}
		internal SelectionCollection CleanDisk(double x, double y, int code)
		{
			SelectionCollection selectionCollection = this.current.uriToken;
			if (selectionCollection == null)
			{
				selectionCollection = new SelectionCollection(x, y, code);
				this.current.uriToken = selectionCollection;
			}
			else
			{
				selectionCollection.currentNode = x;
				selectionCollection.addressCache = y;
				selectionCollection.previousWrapper = code;
			}
			this.current = this.current.uriToken;
			return selectionCollection;
		}
		/// <summary>
		/// After rewinding, later calls overwrite earlier entries in order.
		/// </summary>
		internal void TestSolution()
		{
			this.current = this.head;
		}
		internal void UpdateMenuItem()
		{
			this.head = (this.current = new SelectionCollection(0.0, 0.0, 0));
		}
	}
}
