/*
 * Wraps a square annotation through Deployment; PublishDomain reports 255 while the annotation is
 * unlocked and 0 once locked.
 */
namespace MivaFen.View.Wpf
{
    internal class WindowService : Deployment
    {
        internal WindowService(MivaFen.View.Annotations.PdfVisualSquareAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        internal override int PublishDomain()
        {
            if (!this.childFilter.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
