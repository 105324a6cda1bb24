/*
 * Adapts an ink annotation and dialog settings to ConditionStream, and its GenerateXmlFile returns
 * 0 whatever the lock state.
 */
namespace MivaFen.View.Wpf
{
    internal class FileInvoker : ConditionStream
    {
        internal FileInvoker(MivaFen.View.Annotations.PdfVisualInkAnnotation activeCancel, DialogSettings optionsHandle)
            : base(activeCancel, optionsHandle)
        {

        }

        internal override int GenerateXmlFile()
        {
            return 0;
        }
    }
}
