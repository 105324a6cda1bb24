/*
 * Output formats for a rendered page image. Tiff is 0 and so is the default.
 */
namespace MivaFen.Rendering
{
	public enum PdfPageImageFormat
	{
		Tiff,
		TiffZipCompressed,
		TiffLzwCompressed,
		Png,
		Raw
	}
}
