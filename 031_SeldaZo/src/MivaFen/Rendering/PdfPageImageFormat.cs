namespace MivaFen.Rendering
{

    /// <summary>
    /// Format of encoded page image.
    /// </summary>
	public enum PdfPageImageFormat
	{
        /// <summary>
        /// Tiff network format with no compression.
        /// </summary>
        Tiff,
        /// <summary>
        /// Compressed tiff images using Zip algorithm.
        /// </summary>
        TiffZipCompressed,
        /// <summary>
        /// Compressed tiff images using LZW algorithm.
        /// </summary>
        TiffLzwCompressed,
        /// <summary>
        /// Png - Portable Network Graphics format.
        /// </summary>
        Png,
        /// <summary>
        /// Raw data will be returned.
        /// </summary>
        Raw
	}
}
