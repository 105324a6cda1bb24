using System;
using MivaFen.Core.Exceptions;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the ControlFactoryAddinService.
    /// </summary>
    internal class ControlFactoryAddinService : PdfException
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ControlFactoryAddinService"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        internal ControlFactoryAddinService(string message) : this(message, (Exception)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ControlFactoryAddinService"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        internal ControlFactoryAddinService(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
