namespace MivaFen.Rendering
{
    /// <summary>
    /// Immutable after construction; only code in this assembly can create one.
    /// </summary>
    public class PdfRenderingError
    {
        private int _internal_pageactivity;

        private PdfRenderingErrorType _internal_error;

        private string _internal_message;

        /// <summary>
        /// The page number, type and message are stored as given, with no range or null checks.
        /// </summary>
        internal PdfRenderingError(int pageActivity, PdfRenderingErrorType error, string message)
        {
            _internal_pageactivity = pageActivity;
            _internal_error = error;
            _internal_message = message;
        }

        /// <summary>
        /// Gets number of the page where error was occurred.
        /// </summary>
        public int PageNumber
        {
            get
            {
                return _internal_pageactivity;
            }
        }

        /// <summary>
        /// Gets error type that was occurred.
        /// </summary>
        public PdfRenderingErrorType ErrorType
        {
            get
            {
                return _internal_error;
            }
        }

        /// <summary>
        /// Gets error message.
        /// </summary>
        public string Message
        {
            get
            {
                return _internal_message;
            }
        }
    }
}
