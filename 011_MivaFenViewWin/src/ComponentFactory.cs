/*
 * Wraps a circle annotation. ViewDialog returns 255 while the annotation is unlocked and 0 once it
 * is locked.
 */
namespace MivaFen.View.Win
{
    internal class ComponentFactory: MenuInvoker
    {
        internal ComponentFactory(MivaFen.View.Annotations.PdfVisualCircleAnnotation annotation, VectorSet owner): base(annotation, owner)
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
