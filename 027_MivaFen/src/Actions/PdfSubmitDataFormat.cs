/*
 * Lists the encodings a submit-form action can send its data in.
 */
namespace MivaFen.Actions
{
	public enum PdfSubmitDataFormat
	{
		HTML = 0,
		FDF = 1,
		XFDF = 2,
		Pdf = 3
	}
}
