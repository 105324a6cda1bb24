/*
 * Lists link annotation highlight styles, with None as value 0 and the default.
 */
namespace MivaFen.Annotations
{
	public enum PdfLinkAnnotationHighlightStyle
	{
		None,
		Invert,
		Outline,
		Push
	}
}
