/*
 * Lists how an attached file relates to the document, with Unspecified last.
 */
namespace MivaFen
{
	public enum PdfFileAttachmentRelationship
	{
		Source = 0,
		Data = 1,
		Alternative = 2,
		Supplement = 3,
		Unspecified = 4
	}
}
