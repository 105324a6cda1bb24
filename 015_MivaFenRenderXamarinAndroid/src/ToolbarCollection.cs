namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Scroll position with zoom.
    /// </summary>
    internal class ToolbarCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarCollection"/> class.
        /// </summary>
        /// <param name="x">X.</param>
        /// <param name="y">Y.</param>
        /// <param name="zoom">Zoom</param>
        internal ToolbarCollection(ushort x, ushort y, ushort zoom)
        {
            // Stores the horizontal scroll position.
            ListAspect = x;

            ReplacePartition = y;

            // Stores the zoom value as an unsigned 16-bit number.
            LoadIcon = zoom;
        }

        /// <summary>
        /// ScrollTo X
        /// </summary>
        internal ushort ListAspect { get; set; }

        /// <summary>
        /// ScrollTo Y
        /// </summary>
        internal ushort ReplacePartition { get; set; }

        /// <summary>
        /// ScrollTo zoom
        /// </summary>
        internal ushort LoadIcon { get; set; }
    }
}
