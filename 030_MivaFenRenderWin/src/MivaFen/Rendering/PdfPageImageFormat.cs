namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents image formats supported by MivaFen render engine.
	/// </summary>
	public enum PdfPageImageFormat
	{
		/// <summary>
		/// Gets or sets value indicating that pdf pages are rendered as tiff images using no compression.
		/// </summary>
		Tiff,
		/// <summary>
		/// Gets or sets value indicating that pdf pages are rendered as tiff images using zip image compression.
		/// </summary>
		TiffZipCompressed,
		/// <summary>
		/// Gets or sets value indicating that pdf pages are rendered as tiff images using LZW image compression.
		/// </summary>
		TiffLzwCompressed,
		/// <summary>
		/// Gets or sets value indicating that pdf pages are rendered as png images.
		/// </summary>
		Png,
		/// <summary>
		/// Gets or sets value indicating that pdf pages are rendered as raw bitmaps.
		/// </summary>
		Raw
	}
}
