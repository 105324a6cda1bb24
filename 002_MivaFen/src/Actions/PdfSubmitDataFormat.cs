namespace MivaFen.Actions
{
    /// <summary>
    /// Specifies the method used to submit interactive form data to the URL.
    /// </summary>
    public enum PdfSubmitDataFormat
    {
        /// <summary>
        /// HTML is 0, so it is the default submission format.
        /// </summary>
        HTML = 0,
        FDF,
        XFDF,
        Pdf,
    }
}
