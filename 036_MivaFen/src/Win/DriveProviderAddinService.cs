using System;
using MivaFen.Core.Exceptions;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the DriveProviderAddinService.
    /// </summary>
    internal class DriveProviderAddinService : PdfException
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DriveProviderAddinService"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        internal DriveProviderAddinService(string message) : this(message, (Exception)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DriveProviderAddinService"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        internal DriveProviderAddinService(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
