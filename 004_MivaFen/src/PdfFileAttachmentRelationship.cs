/*
 * Lists the ways a file attachment can relate to the PDF.
 */
namespace MivaFen
{
	public enum PdfFileAttachmentRelationship
	{
		Source,
		Data,
		Alternative,
		Supplement,
		Unspecified
	}
}
