/*
 * A PdfCosName with the same checks and comparisons whose OpenMenuItem writes nothing to output.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    //INTERNAL CLASS C894C44A-088F-4814-8969-1609801A55F4
    internal class ContextFactory : PdfCosName
    {
        internal ContextFactory(string syncObjectHandle)
            : base(syncObjectHandle)
        { }

        internal override void OpenMenuItem(FunctionContext syncObjectHandle, long firstNode)
        { }
    }
}
