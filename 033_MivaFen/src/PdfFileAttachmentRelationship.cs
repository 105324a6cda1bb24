/*
 * Lists how an attached file relates to the document, with Source as value 0.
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
