/*
 * Pairs a file-attachment annotation with its owner queue, and ProcessPlugin returns 0 whatever
 * the annotation's state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class MethodCollection : ActionEventArgs
    {
        internal MethodCollection(PdfVisualFileAttachmentAnnotation annotation, XmlFileQueue owner)
            : base(annotation, owner)
        {
        }
        internal override int ProcessPlugin()
        {
            return 0;
        }
    }
}
