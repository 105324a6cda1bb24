using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Win;

namespace MivaFen.View.Annotations
{
    /// <summary>
    /// Represents a Visual Polygon annotation object.
    /// </summary>
    public class PdfVisualPolygonAnnotation : PdfVisualPolylineAnnotation
    {
        /// <summary>
        /// Adds nothing of its own; all editing behaviour comes from the polyline wrapper.
        /// </summary>
        public PdfVisualPolygonAnnotation(PdfPolygonAnnotation annotation) : base(annotation)
        {
        }
    }
}
