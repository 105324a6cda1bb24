namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One coverage cell: x is the column, y the row, then its cover and
    /// area. right links cells in creation order and left links
    /// cells sorted within a row.
    /// </summary>
    internal class Cell
    {
        internal int x;
        internal int y;
        internal int cover;
        internal int area;
        internal Cell left;
        internal Cell next;
        internal Cell right;

        internal Cell(int x, int y, int cover, int area)
        {
            this.x = x;
            this.y = y;
            this.area = area;
            this.cover = cover;
        }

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
        /// Accumulates, since several edge pieces can land in the same cell.
        /// </summary>
        internal void Change(int cover, int area)
        {
            this.area += area;
            this.cover += cover;
        }
    }
}
