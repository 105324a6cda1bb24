/*
 * A name object whose NavigateReference is empty, so writing it produces no output.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class ReferenceConverter : PdfCosName
    {
        internal ReferenceConverter(string name)
            : base(name)
        {
        }

        internal override void NavigateReference(SymbolInfo context, long number)
        {
        }
    }
}
