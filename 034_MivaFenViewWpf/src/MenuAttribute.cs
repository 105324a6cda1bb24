/*
 * Wraps a file attachment annotation in the ServerSettings base. AttachOptions is fixed at 0
 * whatever the annotation's lock state.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Annotations;
    internal class MenuAttribute : ServerSettings
    {
        internal MenuAttribute(PdfVisualFileAttachmentAnnotation axisParameters, ConnectionEditor activeNode)
            : base((global::MivaFen.View.Annotations.PdfVisualAnnotation)axisParameters, activeNode) { }
        internal override int AttachOptions()
        {
            return 0;
        }
    }
}
