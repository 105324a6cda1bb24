/*
 * Pools BookmarkEditor points on a chain behind a sentinel head that is never returned.
 * ResolveSymbol overwrites the next node or appends one, CheckLine rewinds for reuse, and
 * GenerateServer starts a fresh chain. Three calls fill nodes a, b and c; after CheckLine the next
 * call returns a, overwritten.
 */
namespace MivaFen.Render.Uwp
{
	internal class ProjectSet
	{
		private BookmarkEditor head;
		private BookmarkEditor current;

		internal ProjectSet()
		{
			GenerateServer();
		}

		internal BookmarkEditor ResolveSymbol(double x, double y, int flags)
		{
			BookmarkEditor point = current.handler;
			if (point == null)
			{
				point = new BookmarkEditor(x, y, flags);
				current.handler = point;
			}
			else
			{
				point.idInitialized = x;
				point.pathAvailable = y;
				point.keywordsToken = flags;
			}
			current = current.handler;
			return point;
		}

		internal void CheckLine()
		{
			current = head;
		}

		internal void GenerateServer()
		{
			head = current = new BookmarkEditor(0d, 0d, 0);
		}
	}

	internal class BookmarkEditor
	{
		internal int keywordsToken;
		internal double idInitialized;
		internal double pathAvailable;
		internal BookmarkEditor handler;

		internal BookmarkEditor(double x, double y, int flags)
		{
			this.keywordsToken = flags;
			this.idInitialized = x;
			this.pathAvailable = y;
		}
	}
}
