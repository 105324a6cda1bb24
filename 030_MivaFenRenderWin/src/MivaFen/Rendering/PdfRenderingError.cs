namespace MivaFen.Rendering
{
    /// <summary>
    /// Defines PDF rendering error.
    /// </summary>
    public class PdfRenderingError
    {
        /// <summary>
        /// Only the library creates errors; callers receive them and read them.
        /// </summary>
        internal PdfRenderingError(int pageNumber, PdfRenderingErrorType type, string message)
        {
            // All three values are fixed here because every setter is private.
            this.PageNumber = pageNumber;
            this.ErrorType = type;
            // The message may be null if the caller passed none.
            this.Message = message;
        }

        /// <summary>
        /// Gets rendered page number.
        /// </summary>
        public int PageNumber { get; private set; }

        /// <summary>
        /// Gets rendering error type.
        /// </summary>
        public PdfRenderingErrorType ErrorType { get; private set; }

        /// <summary>
        /// Gets rendering error message.
        /// </summary>
        public string Message { get; private set; }
    }
}
