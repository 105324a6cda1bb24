namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies image scaling mode used by renderer.
	/// </summary>
	public enum PdfRendererImageScalingMode
	{
		/// <summary>
		/// Nearest neighbour scaling.
		/// </summary>
		NearestNeighbour,
		/// <summary>
		/// Bilinear scaling.
		/// </summary>
		Bilinear,
		/// <summary>
		/// Bicubic scaling.
		/// </summary>
		Bicubic
	}
}
