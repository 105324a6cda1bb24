/*
 * A PdfCosName that hands its stored value straight to NodeEditor.NavigateProcess, skipping the
 * ImageSettings.DeleteAddin step that the base writer uses.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class SymbolProvider : PdfCosName
    {
        public SymbolProvider(string nodeInitialized)
            : base(nodeInitialized)
        {
        }

        internal override void ExtractDockingPane(NodeInvoker nodeInitialized, long nextData)
        {
            NodeEditor.NavigateProcess(nodeInitialized.BatchBuildTreeNode, value);
        }
    }
}
