/*
 * NoState is 0, and a separate None member is last at 7.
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
None,
}
}
