/*
 * Reuses a linked chain of BookmarkSettings nodes behind a dummy head. ChangeAssistant fills the
 * node after the cursor, DisconnectPage rewinds so the next calls overwrite existing nodes, and
 * ListVector starts a new empty chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class ConnectionStack
	{
		private BookmarkSettings head;
		private BookmarkSettings current;

		internal ConnectionStack()
		{
			ListVector();
		}

		internal BookmarkSettings ChangeAssistant(double x, double y, int type)
		{
			BookmarkSettings pathLast = current.nextColor;

			if (pathLast == null)
			{
				pathLast = new BookmarkSettings(x, y, type);
				current.nextColor = pathLast;
			}
			else
			{
				// A node already past the cursor is overwritten in place, not reallocated.
				pathLast.lastUserData = x;
				pathLast.lockHeader = y;
				pathLast.previousQuery = type;
			}

			current = current.nextColor;
			return pathLast;
		}

		internal void DisconnectPage()
		{
			current = head;
		}

		internal void ListVector()
		{
			head = current = new BookmarkSettings(0, 0, 0);
		}
	}
}
