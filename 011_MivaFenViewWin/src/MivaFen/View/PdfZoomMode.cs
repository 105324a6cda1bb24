namespace MivaFen.View
{
    /// <summary>
    /// The zoom mode used by the PDF viewer.
    /// </summary>
    public enum PdfZoomMode
    {
        /// <summary>
        /// Custom zoom. Use default zoom factor defined by <see cref="PdfViewer.Zoom"/> property.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// Fit page width. This zoom mode calculates the zoom factor 
        /// according to the width of a page and the current width of the viewer.
        /// </summary>
        FitWidth = 1
    }
}
