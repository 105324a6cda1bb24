namespace MivaFen
{
    /// <summary>
    /// Indicate one of supported PDF output intent types.
    /// </summary>
    public enum PdfOutputIntentType
    {
        /// <summary>
        /// Indicate PDF/X output intent type.
        /// </summary>
        PdfX = 0,
        /// <summary>
        /// Indicate PDF/A-1 output inten type.
        /// </summary>
        PdfA1 = 1,
        /// <summary>
        /// Indicate unknown output intent type.
        /// </summary>
        Unknown = 2
    }
}
