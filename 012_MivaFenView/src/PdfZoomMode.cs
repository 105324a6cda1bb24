/*
 * Zoom choices: a custom factor, or fitting the page width.
 */
namespace MivaFen.View 
{
	public enum PdfZoomMode
	{
		Custom,		
		FitWidth,
	}
}
