/*
 * Binds a visual circle annotation to the XmlFileSerializer base.
 */
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ControlList : XmlFileSerializer
    {
        internal ControlList(PdfVisualCircleAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            // The code is 255 for an unlocked annotation and 0 for a locked one.
            if (!nextNames.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
