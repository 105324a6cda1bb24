/*
 * A name object whose SplitAssembly passes the output's UpdateTreeNode and its value to
 * TemplateToken.EditComponent.
 */
using MivaFen.Core.Cos;


namespace MivaFen.Mono{
    internal class MemoryAttribute : PdfCosName{
        public MemoryAttribute(string name)
            : base(name){
        }

        internal override void SplitAssembly(AssistantScope output, long handle){
            TemplateToken.EditComponent(output.UpdateTreeNode, value);
        }
    }
}
