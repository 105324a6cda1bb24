/*
 * Lists which panel or mode a viewer shows when the document opens.
 */
namespace MivaFen
{
	public enum PdfDisplayMode
	{
		UseNone = 0,
		UseOutlines = 1,
		UseThumbs = 2,
		FullScreen = 3,
		UseOC = 4,
		UseAttachments = 5
	}
}
