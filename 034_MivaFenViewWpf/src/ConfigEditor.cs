/*
 * Wraps a visual ink annotation in the SymbolHelper base; its SearchConfig override always returns
 * 0.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Annotations;

    internal class ConfigEditor : SymbolHelper
    {
        internal ConfigEditor(PdfVisualInkAnnotation previousName, ToolbarQueue nextLog)
            : base(previousName, nextLog)
        {
        }

        internal override int SearchConfig()
        {
            return 0;
        }
    }
}
