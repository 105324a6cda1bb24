/*
 * Wraps a file attachment annotation for the Windows view; TestPartition always returns 0
 * regardless of the annotation's lock state.
 */
namespace MivaFen.View.Win
{
    using MivaFen.View.Annotations;

    internal class PaneType : FileStream
    {
        internal PaneType(PdfVisualFileAttachmentAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        protected override int TestPartition()
        {
            return 0;
        }
    }
}
