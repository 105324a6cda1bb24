using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    ///     Represents polygon annotation.
    /// </summary>
    public class PdfPolygonAnnotation : PdfPolylineAnnotation
    {
        /// <summary>
        ///     Instantiates new instance of the <see cref="PdfPolygonAnnotation"/>.
        /// </summary>
        public PdfPolygonAnnotation()
            : base()
        {
            // Set after the base constructor so this subtype replaces the value the base sets.
            _cosDictionary[PdfNames.Subtype] = PdfNames.Polygon;
            // A unit rectangle gives the new annotation a non-empty placeholder area.
            _cosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // The default colour is given as three components, red 1, green 0, blue 0.
            _cosDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });
            annotationType = PdfAnnotationType.Polygon;
            // Called after the subtype and colour change so no appearance built for the base
            // settings is kept.
            ReleaseCachedAppearanceStreams(true);
        }

        #region initialisation

        /// <summary>
        ///     Instantiates new instance of the <see cref="PdfPolygonAnnotation"/> with supplied dictionary.
        /// </summary>
        /// <param name="annotationDictionary">Annotation dictionary.</param>
        internal PdfPolygonAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Polygon;
        }

        /// <summary>
        ///     Writes the start element of the annotation in to XFDF - XML format.
        /// </summary>
        /// <param name="xtw">XmlWriter to write to.</param>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polygon");
            // Returning true reports that the start element was written.
            return true;
        }
        #endregion
    }
}
