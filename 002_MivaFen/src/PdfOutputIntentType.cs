namespace MivaFen
{
    /// <summary>
    /// Specifies the type of output intent.
    /// </summary>
    public enum PdfOutputIntentType
    {
        PdfX = 0,
        PdfA1,
        /// <summary>
        /// Unknown comes last, after the defined types, rather than being 0.
        /// </summary>
        Unknown,
    }
}
