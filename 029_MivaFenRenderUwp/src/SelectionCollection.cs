namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Pool of coverage cells kept as a singly linked chain from a sentinel head; CleanActivator
	/// rewinds without freeing, so nodes are reused on the next pass.
	/// </summary>
	internal class SelectionCollection
	{
		/// <summary>
		/// Head node.
		/// </summary>
		private MethodAttribute head;

		/// <summary>
		/// Tail node.
		/// </summary>
		private MethodAttribute tail;

		/// <summary>
		/// Creates the list.
		/// </summary>
		internal SelectionCollection()
		{
			ChangeConfig();
		}

		/// <summary>
		/// Adds a cell to the list, reusing an already allocated node when available.
		/// </summary>
		/// <param name="x">Cell x-coordinate.</param>
		/// <param name="y">Cell y-coordinate.</param>
		/// <param name="cover">Cell cover.</param>
		/// <param name="area">Cell area.</param>
		internal MethodAttribute BuildStub(int x, int y, int cover, int area)
		{
			// The node after the tail is reused if it was allocated in an earlier pass; a new node
			// is appended only when the chain runs out.
			MethodAttribute cell = this.tail.uriList;

			if (cell == null)
			{
				cell = new MethodAttribute(x, y, cover, area);
				this.tail.uriList = cell;
			}
			else
			{
				cell.captionPosition = x;
				cell.syncObject = y;
				cell.nextTimer = cover;
				cell.wrapperCache = area;

				// Reused nodes keep stale links from the last pass, so both links are cleared
				// before the cell is handed out.
				cell.filterCache = null;
				cell.activeQuery = null;
			}

			this.tail = this.tail.uriList;

			return cell;
		}

		/// <summary>
		/// Resets the list.
		/// </summary>
		internal void CleanActivator()
		{
			// Only the tail moves back to head; every node stays allocated for reuse.
			tail = head;
		}

		/// <summary>
		/// Initialize the list.
		/// </summary>
		internal void ChangeConfig()
		{
			// The head is a sentinel at 32767, 32767 with zero cover and area and is never
			// returned by BuildStub.
			head = tail = new MethodAttribute(32767, 32767, 0, 0);
		}
	}

	/// <summary>
	/// Coverage cell of a scan line.
	/// </summary>
	internal class MethodAttribute
	{
		/// <summary>
		/// Cell x-coordinate.
		/// </summary>
		internal int captionPosition;

		/// <summary>
		/// Cell y-coordinate.
		/// </summary>
		internal int syncObject;

		/// <summary>
		/// Cell cover.
		/// </summary>
		internal int nextTimer;

		/// <summary>
		/// Cell area.
		/// </summary>
		internal int wrapperCache;

		/// <summary>
		/// Next cell in the scan line.
		/// </summary>
		internal MethodAttribute filterCache;

		/// <summary>
		/// Pointer to next node in list.
		/// </summary>
		internal MethodAttribute uriList;

		/// <summary>
		/// Pointer to prev node in list.
		/// </summary>
		internal MethodAttribute activeQuery;

		/// <summary>
		/// Create a new cell.
		/// </summary>
		/// <param name="x">Cell x-coordinate.</param>
		/// <param name="y">Cell y-coordinate.</param>
		/// <param name="cover">Cell cover.</param>
		/// <param name="area">Cell area.</param>
		internal MethodAttribute(int x, int y, int cover, int area)
		{
			this.captionPosition = x;
			this.syncObject = y;
			this.wrapperCache = area;
			this.nextTimer = cover;
		}

		internal void ConnectEditor(int x, int y, int cover, int area)
		{
			this.captionPosition = x;
			this.syncObject = y;
			this.wrapperCache = area;
			this.nextTimer = cover;
		}

		internal void PublishFunction(int x, int y)
		{
			this.captionPosition = x;
			this.syncObject = y;
		}

		internal void ProcessXmlFile(int cover, int area)
		{
			wrapperCache = area;
			nextTimer = cover;
		}

		internal void CleanStub(int cover, int area)
		{
			// Cells merged at the same position add their cover and area rather than replace them.
			wrapperCache += area;
			nextTimer += cover;
		}
	}
}
