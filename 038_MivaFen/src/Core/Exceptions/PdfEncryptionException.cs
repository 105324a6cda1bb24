using System;

namespace MivaFen.Core.Exceptions
{
    /// <summary>
    /// Represents an exception that is thrown during an encryption of data. The exception provides an information about the encryption error.
    /// </summary>
    public class PdfEncryptionException : PdfException
    {
        /// <summary>
        /// Chains to the two-argument constructor with a null inner exception, so all construction
        /// goes through one path.
        /// </summary>
        internal PdfEncryptionException(string message) : this(message, null)
        {
        }

        internal PdfEncryptionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
