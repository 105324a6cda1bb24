/*
 * Lists form data export formats: FDF, XFDF and XML, with FDF first.
 */
namespace MivaFen.Forms
{
	public enum PdfFormDataFormat
	{
		FDF,
		XFDF,
		XML  
	}
}
