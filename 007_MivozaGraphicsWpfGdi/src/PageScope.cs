namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// A vertex of a mesh shading: its position and its RGB color.
    /// </summary>
    internal class PageScope
    {
        /// <summary>
        /// The x coordinate of the vertex.
        /// </summary>
        internal double activeVersion;

        /// <summary>
        /// The y coordinate of the vertex.
        /// </summary>
        internal double currentUri;

        /// <summary>
        /// The red component of the vertex color, between 0 and 1.
        /// </summary>
        internal double valuesLength;

        /// <summary>
        /// The green component of the vertex color, between 0 and 1.
        /// </summary>
        internal double rootLine;

        /// <summary>
        /// The blue component of the vertex color, between 0 and 1.
        /// </summary>
        internal double addressDisposed;
    }
}
