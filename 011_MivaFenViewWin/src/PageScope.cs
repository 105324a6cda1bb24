namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents a point with integer coordinates.
    /// </summary>
	internal struct PageScope
	{
        private int x;
        private int y;

		/// <summary>
		/// Chaining to this() zeroes both fields first, so the struct is fully assigned before the
		/// property setters run.
		/// </summary>
		internal PageScope(int x, int y)
			: this()
		{
            X = x;
            Y = y;
		}

        /// <summary>
        /// Gets or sets x coordinate.
        /// </summary>
		internal int X
		{
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Gets or sets y coordinate.
        /// </summary>
		internal int Y
		{
            get { return y; }
            set { y = value; }
        }
    }
}
