namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One coverage cell: timer is the column, nextContainer the row, valuesMap the cover and
    /// captionEnabled the area. windowLength links cells in creation order and containerID links
    /// cells sorted within a row.
    /// </summary>
    internal class ComponentLayout
    {
        internal int timer;
        internal int nextContainer;
        internal int valuesMap;
        internal int captionEnabled;
        internal ComponentLayout containerID;
        internal ComponentLayout cancelMap;
        internal ComponentLayout windowLength;

        internal ComponentLayout(int x, int y, int cover, int area)
        {
            this.timer = x;
            this.nextContainer = y;
            this.captionEnabled = area;
            this.valuesMap = cover;
        }

        internal void InsertAssembly(int x, int y, int cover, int area)
        {
            this.timer = x;
            this.nextContainer = y;
            this.captionEnabled = area;
            this.valuesMap = cover;
        }

        internal void FreePane(int x, int y)
        {
            this.timer = x;
            this.nextContainer = y;
        }

        internal void ReduceCommand(int cover, int area)
        {
            captionEnabled = area;
            valuesMap = cover;
        }

        /// <summary>
        /// Accumulates, since several edge pieces can land in the same cell.
        /// </summary>
        internal void SearchMenuItem(int cover, int area)
        {
            captionEnabled += area;
            valuesMap += cover;
        }
    }
}
