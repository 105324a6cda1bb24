/*
 * Lists document opening modes: plain, outlines, thumbnails, full screen, optional content or
 * attachments.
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
        UseAttachments
    }
}
