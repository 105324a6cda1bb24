namespace MivaFen.Rendering
{

    /// <summary>
	/// Defines the visual quality of rendering when scaling images.
	/// </summary>
	public enum PdfRendererImageScalingMode
	{

        /// <summary>
        /// Nearest neighbour is the fastest method. It uses nearest neighbour pixel color as substitute to interpolated pixel color.
        /// It produces more "coarse" image.
        /// </summary>
        NearestNeighbour,


        /// <summary>
        /// Bilinear scaling uses four neigbour pixels to calculate interpolated color. It is faster then cubic, but produces more blury image.
        /// </summary>
        Bilinear,

        /// <summary>
        /// Bicubic scaling mode uses 16 surounding pixels to calculate interpolated. It provides highest visual image quality, but is slower
        /// then other modes.
        /// </summary>
        Bicubic
	}
}
