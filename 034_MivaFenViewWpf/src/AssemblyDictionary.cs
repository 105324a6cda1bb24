/*
 * Wraps an ink annotation in the shared ServerSettings base. AttachOptions returns 0 whatever the
 * annotation's locked state.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Annotations;
    internal class AssemblyDictionary : ServerSettings
    {
        internal AssemblyDictionary(PdfVisualInkAnnotation dataPosition, ConnectionEditor activeNode)
            : base((global::MivaFen.View.Annotations.PdfVisualAnnotation)dataPosition, activeNode) { }
        internal override int AttachOptions()
        {
            return 0;
        }
    }
}
