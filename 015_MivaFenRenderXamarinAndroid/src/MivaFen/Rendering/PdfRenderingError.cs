/*
 * Carries one rendering failure as an immutable record of page number, error type and message. The
 * constructor is internal, so instances come only from this assembly and every value is fixed when
 * the error is created.
 */
namespace MivaFen.Rendering
{
    public class PdfRenderingError
    {
        private int pageNumber;

        private PdfRenderingErrorType errorType;

        private string message;

        internal PdfRenderingError(int pageNumber, PdfRenderingErrorType errorType, string message)
        {
            this.pageNumber = pageNumber;
            this.errorType = errorType;
            this.message = message;
        }

        public int PageNumber 
        {
            get { return this.pageNumber; }
        }

        public PdfRenderingErrorType ErrorType
        {
            get { return this.errorType; }
        }

        public string Message
        {
            get { return this.message; }
        }
    }
}
