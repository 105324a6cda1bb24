/*
 * A PdfCosNumber whose writing step does nothing, so its value takes part in matching but is never
 * passed to NodeEditor by it.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class TreeNodeOptions : PdfCosNumber
    {
        internal TreeNodeOptions(double nodeInitialized)
            : base(nodeInitialized)
        {
        }

        internal override void ExtractDockingPane(NodeInvoker nodeInitialized, long nextData)
        {
        }
    }
}
