/*
 * A PdfCosName whose ExitDevice passes the context's HideCommand stream and the inherited value to
 * NodeService.ShowStub.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Wpf
{
    class BuilderInvoker : PdfCosName
    {
        public BuilderInvoker(string generator)
            : base(generator)
        {
        }

        internal override void ExitDevice(ActivatorAttribute generator, long currentManager)
        {
            NodeService.ShowStub(generator.HideCommand, value);
        }
    }
}
