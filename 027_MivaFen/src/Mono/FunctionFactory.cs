/*
 * A PdfCosNumber that keeps its value and comparisons but writes nothing to output.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    //INTERNAL CLASS MivaFen.Mono.FunctionFactory
    internal class FunctionFactory : PdfCosNumber
    {
        internal FunctionFactory(double syncObjectHandle)
            : base(syncObjectHandle)
        { }

        internal override void OpenMenuItem(FunctionContext syncObjectHandle, long firstNode)
        { }
    }
}
