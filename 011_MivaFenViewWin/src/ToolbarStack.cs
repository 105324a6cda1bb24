/*
 * Binds a FunctionProvider to a PdfDocumentView and adds no behaviour.
 */
namespace MivaFen.View.Win
{
    internal class ToolbarStack : FunctionProvider
    {
        internal ToolbarStack(PdfDocumentView dataSet)
            : base(dataSet)
        {

        }

    }
}
