/*
 * Passes a text annotation and its owner to the base class, and overrides ViewDialog to return 0
 * unconditionally.
 */
namespace MivaFen.View.Win
{
    internal class BookmarkResolver: MenuInvoker
    {
        internal BookmarkResolver(MivaFen.View.Annotations.PdfVisualTextAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            return 0;
        }
    }
}
