/*
 * Wraps a free text annotation for the Windows view; TestPartition gives 0 when the annotation is
 * locked and 255 otherwise.
 */
namespace MivaFen.View.Win
{
    using MivaFen.View.Annotations;

    internal class TeltanexProvider : FileStream
    {
        internal TeltanexProvider(PdfVisualFreeTextAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        protected override int TestPartition()
        {
            return previousContainer.Annotation.Locked ? 0 : 255;
        }
    }
}
