/*
 * Lists alignment along one axis: Near, Center or Far, with Near as 0.
 */
namespace MivaFen.Graphics
{
	public enum PdfGraphicAlign
	{
		Near,
		Center,
		Far
	}
}
