using System;
using MivaFen.Core.Exceptions;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the DomainDictionaryAddinService.
    /// </summary>
    internal class DomainDictionaryAddinService : PdfException
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DomainDictionaryAddinService"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        internal DomainDictionaryAddinService(string message) : this(message, (Exception)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DomainDictionaryAddinService"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        internal DomainDictionaryAddinService(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
