/*
 * Lists how an attached file relates to the document that holds it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen
{
	public enum PdfFileAttachmentRelationship
	{
		Source,
		Data,
		Alternative,
		Supplement,
		Unspecified,
	}
}
