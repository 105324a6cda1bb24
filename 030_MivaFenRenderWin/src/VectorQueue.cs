/*
 * Builds a linked chain of AddinSite nodes after a (0,0,0) head and reuses nodes across passes:
 * ExitDialog rewinds to the head, and SortDrive starts a new chain.
 */
namespace MivaFen.Render.Win
{
	class VectorQueue
	{
		AddinSite _first;
		AddinSite _current;
		internal VectorQueue()
		{
			SortDrive();
		}


		internal AddinSite ConnectConnection(double x, double y, int kind)
		{
			// If a next node already exists, its fields are overwritten, so nodes kept after a
			// rewind are reused.
			AddinSite wrapper = _current.wrapperDisposed;
			if (wrapper == null)
			{
				wrapper = new AddinSite(x, y, kind);
				_current.wrapperDisposed = wrapper;
			}
			else
			{
				wrapper.captionLength = x;
				wrapper.previousUrl = y;
				wrapper.childCancel = kind;
			}
			this._current = this._current.wrapperDisposed;
			return wrapper;
		}

		internal void ExitDialog()
		{
			_current = _first;
		}

		internal void SortDrive()
		{
			_first = _current = new AddinSite(0, 0, 0);
		}
	}
}
