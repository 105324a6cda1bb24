/*
 * Wraps a circle annotation for the Windows view, overriding only TestPartition, which gives 0
 * when the underlying annotation is locked and 255 otherwise.
 */
namespace MivaFen.View.Win
{
    using MivaFen.View.Annotations;

    internal class BookmarkSerializer : FileStream
    {
        internal BookmarkSerializer(PdfVisualCircleAnnotation visualAnnotation, ToolboxAttribute viewWin)
            : base(visualAnnotation, viewWin)
        {
        }

        #region Overrides

        protected override int TestPartition()
        {
            return previousContainer.Annotation.Locked ? 0 : 255;
        }

        #endregion
    }
}
