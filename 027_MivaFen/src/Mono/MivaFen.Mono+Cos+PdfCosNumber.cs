/*
 * A number object that overrides SplitAssembly with an empty body, so that call has no effect for
 * this type.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono{
    internal class EmulatorOptions : PdfCosNumber{
        internal EmulatorOptions(double number)
            : base(number){
        }

        internal override void SplitAssembly(AssistantScope output, long handle){
        }
    }
}
