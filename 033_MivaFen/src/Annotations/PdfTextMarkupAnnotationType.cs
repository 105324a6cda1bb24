/*
 * Lists the four text markup kinds, with Highlight as value 0.
 */
namespace MivaFen.Annotations
{   
	public enum PdfTextMarkupAnnotationType
	{
		Highlight,
		Underline,
		Squiggly,
		StrikeOut
	}
}
