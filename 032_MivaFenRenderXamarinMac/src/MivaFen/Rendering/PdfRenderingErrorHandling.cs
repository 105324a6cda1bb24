namespace MivaFen.Rendering
{
    /// <summary>
    /// Specifies rendering error handling.
    /// </summary>
    public enum PdfRenderingErrorHandling
    {
        /// <summary>
        /// Throws exception for fatal errors and when an object's value type cannot be converted. Ignores errors when parsing page contents and errors that are placeholders. Soft mask objects causing errors are ignored.
        /// </summary>
        ThrowException = 0,

        /// <summary>
        /// Throws exception for any error.
        /// </summary>
        ThrowExceptionForAnyErrors = 1,

        /// <summary>
        /// Ignores errors that occur while parsing the contents of a page.
        /// </summary>
        IgnorePageContentErrors = 2,

        /// <summary>
        /// Ignores all errors.
        /// </summary>
        IgnoreAllErrors = 3,

        /// <summary>
        /// Ignores errors that occur while parsing the contents of a page but continue rendering of an incomplete image.
        /// </summary>
        IgnorePageContentErrorsAndContinue = 4,

        /// <summary>
        /// Ignores all errors but continue rendering of an incomplete image.
        /// </summary>
        IgnoreAllErrorsAndContinue = 5
    }
}
