namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown attempt to making a call that is not valid for the object's current state.
    /// </summary>
    public class PdfInvalidStateException : PdfException
    {
        /// <summary>
        /// Unlike its siblings, this type has no inner-exception overload and calls the base
        /// directly.
        /// </summary>
        internal PdfInvalidStateException(string message) : base(message)
        {
        }
    }
}
