/*
 * Adapts a form field widget to the shared ServerSettings base. AttachOptions returns 255 while
 * the widget's annotation is unlocked and 0 once it is locked.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Forms;
    internal class AspectQueue : ServerSettings
    {
        internal AspectQueue(PdfVisualFieldWidget axisParameters, ConnectionEditor activeNode)
            : base((global::MivaFen.View.Annotations.PdfVisualAnnotation)axisParameters, activeNode)
        {
        }
        internal override int AttachOptions()
        {
            if (!this.windowSet.Annotation.Locked)
            {
                return 255;
            }
            return 0;
        }
    }
}
