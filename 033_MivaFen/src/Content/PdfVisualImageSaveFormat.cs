/*
 * Lists image save formats, including two compressed TIFF variants; Tiff is value 0.
 */
namespace MivaFen.Content
{
	public enum PdfVisualImageSaveFormat
	{
		Tiff,
		TiffZipCompressed,
		TiffLzwCompressed,
		Png,
		Native,
		Raw
	}
}
