namespace MivaFen
{
    /// <summary>
    /// Specifies page tab order.
    /// </summary>
    public enum PdfPageTabOrder
    {
        /// <summary>
        /// Row is 0, the default order.
        /// </summary>
        Row = 0,
        Column,
        Structure,
        Annotations,
        Widgets
    }
}
