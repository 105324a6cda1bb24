/*
 * Binds a visual polyline annotation to the XmlFileSerializer base, and its UnregisterProcess
 * returns 0 whatever the lock state.
 */
using MivaFen.View.Annotations;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class ToolboxSite : XmlFileSerializer
    {
        internal ToolboxSite(PdfVisualPolylineAnnotation visualAnnotation, DeviceDesigner doc)
            : base(visualAnnotation, doc)
        {
        }

        protected override int UnregisterProcess()
        {
            return 0;
        }
    }
}
