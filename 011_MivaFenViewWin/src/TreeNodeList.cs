/*
 * Wraps a rubber-stamp annotation. ViewDialog returns 0 for a locked annotation; otherwise it
 * returns an alpha of 170 when CopySymbol is set and 255 when it is not.
 */
namespace MivaFen.View.Win
{
    internal class TreeNodeList: MenuInvoker
    {
        internal TreeNodeList(MivaFen.View.Annotations.PdfVisualRubberStampAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            int alpha = 255;
            if (previousGenerator.CopySymbol)
            {
                alpha = 170;
            }
            if (!previousGenerator.Annotation.Locked)
            {
                return alpha;
            }
            return 0;
        }
    }
}
