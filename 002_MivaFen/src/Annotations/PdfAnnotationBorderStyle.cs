/*
 * Lists annotation border styles, with Solid first and therefore the default value 0.
 */
namespace MivaFen.Annotations
{   
    public enum PdfAnnotationBorderStyle
	{
		Solid,
		Dashed,
		Beveled,
		Inset,
		Underline
	}
}
