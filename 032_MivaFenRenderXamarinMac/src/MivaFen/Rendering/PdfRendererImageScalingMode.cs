namespace MivaFen.Rendering
{
    /// <summary>
    /// Specifies image scaling mode.
    /// </summary>
    public enum PdfRendererImageScalingMode
    {
        /// <summary>
        /// Nearest neighbour.
        /// </summary>
        NearestNeighbour = 0,

        /// <summary>
        /// Bilinear.
        /// </summary>
        Bilinear = 1,

        /// <summary>
        /// Bicubic.
        /// </summary>
        Bicubic = 2,
    }
}
