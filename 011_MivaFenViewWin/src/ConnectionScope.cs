/*
 * Wraps a link annotation. ViewDialog gives 255 for an unlocked annotation and 0 for a locked one.
 */
namespace MivaFen.View.Win
{
    internal class ConnectionScope: MenuInvoker
    {
        internal ConnectionScope(MivaFen.View.Annotations.PdfVisualLinkAnnotation annotation, VectorSet owner): base(annotation, owner)
        {
        }
        
        protected override int ViewDialog()
        {
            if (!previousGenerator.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
