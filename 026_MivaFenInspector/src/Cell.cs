namespace MivaFen.Inspector
{
	/// <summary>
	/// One coverage cell: x is the column, y the row, then its cover and area, plus links (left
	/// within a sorted row, next in the pool, right in creation order). Cells are reused by
	/// CellPool, so their fields must be reset on reuse.
	/// </summary>
	internal class Cell
	{
		internal Cell(int x, int y, int cover, int area)
		{
			this.x = x;
			this.y = y;
			this.area = area;
			this.cover = cover;
		}

		/// <summary>
		/// The argument order is x, y, then cover before area.
		/// </summary>
		internal void Rebuild(int x, int y, int cover, int area)
		{
			this.x = x;
			this.y = y;
			this.area = area;
			this.cover = cover;
		}

		internal void SetPosition(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		internal void Set(int cover, int area)
		{
			this.area = area;
			this.cover = cover;
		}

		/// <summary>
		/// Adds to the cover and area in place, since several edge pieces can land in the same
		/// cell.
		/// </summary>
		internal void Change(int cover, int area)
		{
			this.area += area;
			this.cover += cover;
		}

		internal int x;

		internal int y;

		internal int cover;

		internal int area;

		internal Cell left;

		internal Cell next;

		internal Cell right;
	}
}
