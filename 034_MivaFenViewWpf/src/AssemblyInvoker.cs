/*
 * Wraps a visual file attachment annotation and a ToolbarQueue in the SymbolHelper base; its
 * SearchConfig override always returns 0.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using MivaFen.View.Annotations;

    internal class AssemblyInvoker : SymbolHelper
    {
        internal AssemblyInvoker(PdfVisualFileAttachmentAnnotation previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            return 0;
        }
    }
}
