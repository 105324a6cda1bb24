/*
 * A PdfCosName whose writing step does nothing; validation and matching still come from the base.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class ActionLayout : PdfCosName
    {
        internal ActionLayout(string nodeInitialized)
            : base(nodeInitialized)
        {
        }

        internal override void ExtractDockingPane(NodeInvoker nodeInitialized, long nextData)
        {
        }
    }
}
