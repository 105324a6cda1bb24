/*
 * Wraps a text annotation for the Windows view; its TestPartition override always returns 0,
 * whatever the annotation's state.
 */
namespace MivaFen.View.Win
{
    using MivaFen.View.Annotations;

    internal class BuilderProvider : FileStream
    {
        internal BuilderProvider(PdfVisualTextAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        protected override int TestPartition()
        {
            return 0;
        }
    }
}
