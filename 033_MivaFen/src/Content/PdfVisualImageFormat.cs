/*
 * Lists stored image data formats: raw, JPEG or JPEG 2000, with Raw first.
 */
namespace MivaFen.Content
{
	public enum PdfVisualImageFormat
	{
		Raw,
		Jpeg,
		Jpeg2000
	}
}
