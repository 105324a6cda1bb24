using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a polygon annotation that displays a closed polygon on the page.
    /// Such polygons may have any number of vertices connected by straight lines.
    /// </summary>
    public class PdfPolygonAnnotation : PdfPolylineAnnotation
    {
        /// <summary>
        /// Initializes new instance of PdfPolygonAnnotation class.
        /// </summary>
        public PdfPolygonAnnotation() : base()
        {
            CosDictionary[PdfNames.Subtype] = PdfNames.Polygon;
            // A placeholder 1 by 1 rectangle at the origin, so a new annotation has a rectangle
            // before any vertices are set.
            CosDictionary[PdfNames.Rect] = new MivaFen.Core.Cos.PdfCosArray(new double[] { 0, 0, 1, 1 });
            // RGB components 1, 0, 0 give the default red colour.
            CosDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            annotationType = PdfAnnotationType.Polygon;
            // A new annotation is flagged as changed so it is written and drawn even if nothing
            // else is set.
            Modified = true;
            VisualModified = true;
        }

        /// <summary>
        /// The subtype, rectangle and colour from the wrapped dictionary are left as they are; only
        /// the type enum is set.
        /// </summary>
        internal PdfPolygonAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
        {
            annotationType = PdfAnnotationType.Polygon;
        }

        /// <summary>
        /// Writes XFDF annotation start element.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(Consts._20);
            // Returning true reports that an element was opened.
            return true;
        }
    }
}
