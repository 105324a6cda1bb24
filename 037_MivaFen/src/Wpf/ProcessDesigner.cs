/*
 * A name object whose NavigateReference override writes its value through
 * SolutionOptions.SearchEditor.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class ProcessDesigner : PdfCosName
    {
        public ProcessDesigner(string name)
            : base(name)
        {
        }

        internal override void NavigateReference(SymbolInfo context, long number)
        {
            SolutionOptions.SearchEditor(context.SelectControl, value);
        }
    }
}
