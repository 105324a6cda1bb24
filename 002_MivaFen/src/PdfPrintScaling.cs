namespace MivaFen
{
    /// <summary>
    /// Specifies the page scaling option that shall be selected when the file is printed from a print dialog
    ///  </summary>
    public enum PdfPrintScaling
    {
        /// <summary>
        /// None (0) is the default, so scaling is off unless AppDefault is chosen.
        /// </summary>
        None = 0,
        AppDefault,
    }
}
