/*
 * Read-only view over a list of PdfAException that only this assembly can construct.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Standards
{
    public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
    {
        internal PdfAExceptionCollection(List<PdfAException> list) : base(list)
        {
        }
    }
}
