/*
 * Adapts a file attachment annotation and dialog settings to ConditionStream, and its
 * GenerateXmlFile returns 0 without reading the annotation's lock.
 */
namespace MivaFen.View.Wpf
{
    internal class ReferenceProvider : ConditionStream
    {
        internal ReferenceProvider(MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation activeCancel, DialogSettings optionsHandle)
            : base(activeCancel, optionsHandle)
        {

        }

        internal override int GenerateXmlFile()
        {
            return 0;
        }
    }
}
