namespace MivaFen
{
    /// <summary>
    /// Specifies the document navigation view.
    /// </summary>
    public enum PdfDisplayMode
    {
        /// <summary>
        /// UseNone is 0, so a default-initialized value shows no navigation panel.
        /// </summary>
        UseNone = 0,
        UseOutlines,
        UseThumbs,
        FullScreen,
        UseOC,
        UseAttachments,
    }
}
