namespace MivaFen
{
    /// <summary>
    /// Specifies the page layout to be used when the document is opened.
    /// </summary>
    public enum PdfPageLayout
    {
        /// <summary>
        /// SinglePage is 0, the default layout.
        /// </summary>
        SinglePage = 0,
        OneColumn,
        TwoColumnLeft,
        TwoColumnRight,
        TwoPageLeft,
        TwoPageRight,
    }
}
