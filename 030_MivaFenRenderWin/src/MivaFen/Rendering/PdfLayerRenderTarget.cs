namespace MivaFen.Rendering
{
	/// <summary>
	/// Specifies render target.
	/// </summary>
	public enum PdfLayerRenderTarget
	{
		/// <summary>
		/// Render all content.
		/// </summary>
		AllContent,
		/// <summary>
		/// Render view content.
		/// </summary>
		View,
		/// <summary>
		/// Render print content.
		/// </summary>
		Print,
		/// <summary>
		/// Render export content.
		/// </summary>
		Export
	}
}
