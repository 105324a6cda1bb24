/*
 * Keeps a singly linked chain of DriveLoader nodes, linked through dataPosition after a sentinel
 * at (32767, 32767), and reuses it across passes. CloneStore rewinds to the sentinel, so later
 * SortTeltanex calls overwrite the existing nodes in order and allocate only past the end.
 * SearchQueue starts a fresh chain.
 */
namespace MivaFen.Render.Win
{
	class PluginTree
	{
		DriveLoader first;
		DriveLoader current;

		internal PluginTree ()
		{
			SearchQueue();
		}

		internal DriveLoader SortTeltanex (int x, int y, int dx, int dy)
		{
			DriveLoader node;
			node = this.current.dataPosition;
			if (node == null) {
				node = new DriveLoader(x, y, dx, dy);
				this.current.dataPosition = node;
			}
			else {
				node.reasonSet = x;
				node.wrapperSet = y;
				node.queryID = dx;
				node.containerHeader = dy;
				node.valuesSet = null;
				node.messageMap = null;
			}
			this.current = this.current.dataPosition;
			return node;
		}

		internal void CloneStore ()
		{
			current = first;
		}

		internal void SearchQueue ()
		{
			first = current = new DriveLoader(32767, 32767, 0, 0);
		}
	}

	class DriveLoader
	{
		internal int reasonSet;
		internal int wrapperSet;
		internal int queryID;
		internal int containerHeader;
		internal DriveLoader valuesSet;
		internal DriveLoader dataPosition;
		internal DriveLoader messageMap;

		internal DriveLoader (int x, int y, int dx, int dy)
		{
			this.reasonSet = x;
			this.wrapperSet = y;
			this.containerHeader = dy;
			this.queryID = dx;
		}

		internal void ProcessResource (int x, int y, int dx, int dy)
		{
			this.reasonSet = x;
			this.wrapperSet = y;
			this.containerHeader = dy;
			this.queryID = dx;
		}

		internal void DetachPane (int x, int y)
		{
			this.reasonSet = x;
			this.wrapperSet = y;
		}

		internal void ReplaceEmulator (int dx, int dy)
		{
			containerHeader = dy;
			queryID = dx;
		}

		internal void ReplaceMenuItem (int dx, int dy)
		{
			containerHeader += dy;
			queryID += dx;
		}
	}
}
