/*
 * Lists destination view fitting modes, with XYZ first at value 0.
 */
namespace MivaFen.Destinations
{   
	public enum PdfDestinationZoomMode
	{
		XYZ,
		Fit,
		FitH,
		FitV,
		FitR,
		FitB,
		FitBH,
		FitBV
	}
}
