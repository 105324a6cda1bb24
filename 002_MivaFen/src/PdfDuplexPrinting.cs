namespace MivaFen
{
    /// <summary>
    /// Specifies the paper handling option to be used when printing the file.
    /// </summary>
    public enum PdfDuplexPrinting
    {
        /// <summary>
        /// None is 0 and differs from Simplex: it leaves the option unset.
        /// </summary>
        None = 0,
        Simplex,
        DuplexFlipShortEdge,
        DuplexFlipLongEdge,
    }
}
