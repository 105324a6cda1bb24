using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    /// A closed polyline: everything except the XFDF element name and the annotation type is
    /// inherited from PdfPolylineAnnotation.
    /// </summary>
    public class PdfPolygonAnnotation : PdfPolylineAnnotation
    {
        #region PdfPolygonAnnotation() -> constructor

        /// <overloads>
        /// Initializes a new instance of the PdfPolygonAnnotation class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the PdfPolygonAnnotation class. 
        /// </summary>
        public PdfPolygonAnnotation()
        {
            //set type
            m_dictionary[PdfNames.Subtype] = PdfNames.Polygon;
            // New annotations get a 1x1 rectangle at the origin and a red colour (RGB 1, 0, 0), so
            // they have a rect and colour before any vertices are set.
            m_dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            m_dictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            annotationType = PdfAnnotationType.Polygon;
            // The appearance stream is switched on after the subtype, rect and colour are written,
            // so it sees these values.
            ToggleStream(true);
        }

        #endregion // PdfPolygonAnnotation() -> constructor

        #region PdfPolygonAnnotation(PdfCosDictionary annot) -> constructor

        /// <overloads>
        /// Initializes a new instance of the PdfPolygonAnnotation class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the PdfPolygonAnnotation class. 
        /// </summary>
        /// <param name="annot">The annotation dictionary.</param>
        internal PdfPolygonAnnotation(PdfCosDictionary annot)
            : base(annot)
        {
            // The subtype already comes from the existing dictionary, so only the managed type is
            // set here.
            annotationType = PdfAnnotationType.Polygon;
        }

        #endregion // PdfPolygonAnnotation(PdfCosDictionary annot) -> constructor

        #region WriteXFDFStartElement(XmlWriter xtw)

        /// <summary>
        /// Returning true means the start element was written by this override.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polygon");
            return true;
        }

        #endregion // WriteXFDFStartElement(XmlWriter xtw)
    }
}
