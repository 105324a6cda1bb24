/*
 * Wraps a circle annotation in the ServerSettings base. AttachOptions returns 255 while the
 * annotation is unlocked and 0 once Locked is set, the same rule the line annotation uses.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Annotations;
    internal class WindowOptions : ServerSettings
    {
        internal WindowOptions(global::MivaFen.View.Annotations.PdfVisualCircleAnnotation axisParameters, ConnectionEditor activeNode)
            : base((global::MivaFen.View.Annotations.PdfVisualAnnotation)axisParameters, activeNode) { }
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
