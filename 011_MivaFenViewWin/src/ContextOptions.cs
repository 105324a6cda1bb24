/*
 * Binds a visual ink annotation to the XmlFileSerializer base, and its UnregisterProcess returns 0
 * whatever the lock state.
 */
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ContextOptions : XmlFileSerializer
    {
        internal ContextOptions(PdfVisualInkAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            return 0;
        }
    }
}
