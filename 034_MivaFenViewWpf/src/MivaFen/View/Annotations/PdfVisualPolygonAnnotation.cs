/*
 * Polygon wrapper with no members of its own; all behaviour comes from the polyline base class.
 */
using MivaFen.Annotations;
namespace MivaFen.View.Annotations
{
    public class PdfVisualPolygonAnnotation : PdfVisualPolylineAnnotation
    {
        public PdfVisualPolygonAnnotation(PdfPolygonAnnotation annotation) : base(annotation)
        {
        }
    }
}
