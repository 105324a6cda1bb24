namespace MivaFen.View.Content
{
    /// <summary>
    /// Specifies the desired range to search text in.
    /// </summary>
    public enum PdfVisualSearchRange
    {
        /// <summary>
        /// Search only current page.
        /// </summary>
        CurrentPage,
        /// <summary>
        /// Search only visible pages.
        /// </summary>
        VisiblePages,
        /// <summary>
        /// Search all pages.
        /// </summary>
        AllPages,
    }
}
