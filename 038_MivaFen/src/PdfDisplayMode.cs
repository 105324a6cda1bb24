/*
 * Lists the initial viewer modes, such as outlines, thumbnails or full screen.
 */
namespace MivaFen
{
	public enum PdfDisplayMode
	{
		UseNone,
		UseOutlines,
		UseThumbs,
		FullScreen,
		UseOC,
		UseAttachments,
	}
}
