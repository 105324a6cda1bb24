using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a polygon annotation.
    /// </summary>
    public class PdfPolygonAnnotation : PdfPolylineAnnotation
    {
        /// <summary>
        /// Creates a new instance of <see cref="PdfPolygonAnnotation"/>.
        /// </summary>
        public PdfPolygonAnnotation()
        {
            Dictionary[PdfNames.Subtype] = PdfNames.Polygon;
            // A placeholder 1x1 rectangle keeps Rect present before any vertices exist.
            Dictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // The default outline colour is an RGB triple, where 1, 0, 0 gives red.
            Dictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            // The annotation type is set explicitly because the base polyline constructor would
            // leave it as a polyline.
            this.annotationType = PdfAnnotationType.Polygon;
            UnregisterAddin(true);
        }

        /// <summary>
        /// Internal Constructor
        /// </summary>
        /// <param name="dict">The <see cref="PdfCosDictionary"/> for <see cref="PdfAnnotation"/>.</param>
        internal PdfPolygonAnnotation(PdfCosDictionary dict) : base(dict)
        {
            // The dictionary passed in is loaded as is, so no subtype, rectangle or colour
            // defaults are applied here.
            this.annotationType = PdfAnnotationType.Polygon;
        }

        #region XFDF

        /// <summary>
        /// Called from XML document builder.
        /// </summary>
        /// <param name="xtw">An <see cref="XmlWriter"/> to write element to.</param>
        /// <returns><see langword="true" /> if start element was written to <see cref="XmlWriter"/>, otherwise <see langword="false" />.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // The XFDF element name is "polygon", which replaces the polyline element name
            // inherited from the base class.
            xtw.WriteStartElement("polygon");
            return true;
        }
        #endregion
    }
}
