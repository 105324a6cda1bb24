/*
 * Makes a polyline annotation with the Polygon subtype and a "polygon" XFDF element. Setting the
 * Polygon type before CleanContext(true) makes the generated appearance close its path with h.
 */
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfPolygonAnnotation : PdfPolylineAnnotation
    {
        public PdfPolygonAnnotation()
        {
            this.UpdateQueue[PdfNames.Subtype] = PdfNames.Polygon;
            this.UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			});
            this.UpdateQueue[PdfNames.C] = new PdfCosArray(new double[]
			{
				1.0,
				0.0,
				0.0
			});
            this.annotationType = PdfAnnotationType.Polygon;
            this.CleanContext(true);
        }

        /// <summary>
        /// A loaded dictionary keeps its own entries; only the type is marked Polygon, so
        /// appearance generation closes the path.
        /// </summary>
        internal PdfPolygonAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Polygon;
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polygon");
            return true;
        }
    }
}
