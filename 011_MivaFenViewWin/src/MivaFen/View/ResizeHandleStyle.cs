namespace MivaFen.View
{
    /// <summary>
    /// Defines styles used to draw resize handle.
    /// </summary>
    public enum ResizeHandleStyle
    {
        /// <summary>
        /// Round.
        /// </summary>
        Round = 0,

        /// <summary>
        /// Square.
        /// </summary>
        Square = 1,
        /// <summary>
        /// Diamond
        /// </summary>
        Diamond = 2
    }
}
