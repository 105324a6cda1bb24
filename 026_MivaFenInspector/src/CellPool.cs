namespace MivaFen.Inspector
{
	internal class CellPool
	{
		internal CellPool()
		{
			this.Clear();
		}

		/// <summary>
		/// Hands out the next list node after the cursor, reusing an existing node when one is
		/// there. Reset links are cleared so stale chains from an earlier use cannot leak into the
		/// new one.
		/// </summary>
		internal Cell Enqueue(int x, int y, int cover, int area)
		{
			Cell cell = this.current.next;
			if (cell == null)
			{
				cell = new Cell(x, y, cover, area);
				this.current.next = cell;
			}
			else
			{
				cell.x = x;
				cell.y = y;
				cell.cover = cover;
				cell.area = area;
				cell.left = null;
				cell.right = null;
			}
			// The cursor always moves onto the returned node, so repeated calls build the list in
			// order.
			this.current = this.current.next;
			return cell;
		}

		/// <summary>
		/// Rewinds to the head so later Enqueue calls overwrite the nodes already allocated
		/// instead of allocating new ones.
		/// </summary>
		internal void Rewind()
		{
			this.current = this.first;
		}

		/// <summary>
		/// Discards the whole chain by creating a new head, unlike Rewind, which keeps the
		/// nodes for reuse.
		/// </summary>
		internal void Clear()
		{
			Cell head = new Cell(PaneManagerContextEditor.SaveLine(50325), PaneManagerContextEditor.SaveLine(50329), PaneManagerContextEditor.SaveLine(50333), PaneManagerContextEditor.SaveLine(50337));
			this.current = head;
			this.first = head;
		}

		private Cell first;

		private Cell current;
	}
}
