namespace MivaFen.View
{
    /// <summary>
    /// Enumerates zoom fit modes for PdfCoreView control.
    /// </summary>
    public enum PdfZoomMode : int
    {
        /// <summary>
        /// Zoom defined by PdfCoreView.Zoom property.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// Zoom to page width.
        /// </summary>
        FitWidth = 1
    }
}
