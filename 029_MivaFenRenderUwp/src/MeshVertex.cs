namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents the MeshVertex class.
    /// </summary>
    internal class MeshVertex
    {
        /// <summary>
        /// Initializes a new instance of the MeshVertex type class.
        /// </summary>
        public MeshVertex() { }

        /// <summary>
        /// One mesh vertex: the first two fields hold the transformed position, the last three the
        /// red, green and blue in 0..1.
        /// </summary>
        internal double x, y, r, g, b;
    }
}
