/*
 * Wraps a polyline annotation in the ServerSettings base. AttachOptions is fixed at 0 whatever the
 * annotation's lock state.
 */
namespace MivaFen.View.Wpf
{
    using MivaFen.View.Annotations;
    internal class ResourceSite : ServerSettings
    {
        internal ResourceSite(PdfVisualPolylineAnnotation dataPosition, ConnectionEditor activeNode)
            : base((global::MivaFen.View.Annotations.PdfVisualAnnotation)dataPosition, activeNode) { }
        internal override int AttachOptions()
        {
            return 0;
        }
    }
}
