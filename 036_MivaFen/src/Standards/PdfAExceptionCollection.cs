using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Standards
{
    /// <summary>
    /// Represents the collection of <see cref="PdfAException"/> objects.
    /// </summary>
    public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
    {
        /// <summary>
        /// Exposes the list read-only, so callers can enumerate the errors but not add or remove
        /// any.
        /// </summary>
        internal PdfAExceptionCollection(List<PdfAException> exceptions)
            : base(exceptions)
        {
        }
    }
}
