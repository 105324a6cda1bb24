/*
 * Wraps a rubber stamp annotation through Deployment. PublishDomain returns 0 when locked;
 * otherwise it returns 170 if SelectImage is set and 255 if not.
 */
namespace MivaFen.View.Wpf
{
    internal class NetworkList : Deployment
    {
        internal NetworkList(MivaFen.View.Annotations.PdfVisualRubberStampAnnotation annotation, FormManager manager) : base(annotation, manager)
        {
        }

        internal override int PublishDomain()
        {
            int alpha = 255;
            if (this.childFilter.SelectImage)
            {
                alpha = 170;
            }
            if (!this.childFilter.Annotation.Locked)
            {
                return alpha;
            }
            return 0;
        }
    }
}
