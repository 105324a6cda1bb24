/*
 * Binds a visual link annotation to the XmlFileSerializer base.
 */
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class FileResolver : XmlFileSerializer
    {
        internal FileResolver(PdfVisualLinkAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            // The code is 255 while the link is unlocked and 0 once it is locked.
            if (!nextNames.Annotation.Locked)
            {
                return 255;
            }

            return 0;
        }
    }
}
