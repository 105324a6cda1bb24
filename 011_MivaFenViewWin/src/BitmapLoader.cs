/*
 * Passes a file-attachment annotation and its owner to the base class, and overrides ViewDialog to
 * always return 0.
 */
namespace MivaFen.View.Win
{
    internal class BitmapLoader: MenuInvoker
    {
        internal BitmapLoader(MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            return 0;
        }
    }
}
