/*
 * Lists text annotation states; NoState is 0 and the separate None member is 7.
 */
namespace MivaFen.Annotations
{	
	public enum PdfTextAnnotationState
	{
		NoState,
		Marked,
		Unmarked,
		Accepted,
		Rejected,
		Cancelled,
		Completed,
		None
	}
}
