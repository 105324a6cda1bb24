/*
 * Polygon annotation that reuses all polyline behaviour and changes only the subtype, the
 * annotation type and the XFDF element name.
 */
using System.Collections.Generic;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	public class PdfPolygonAnnotation : PdfPolylineAnnotation
	{
	    #region Constructors

		public PdfPolygonAnnotation()
		{
			this.Dictionary[PdfNames.Subtype] = PdfNames.Polygon;
			// New polygons start with a 1×1 rectangle at the origin and a red colour.
			this.Dictionary[PdfNames.Rect] = new PdfCosArray(new double[]{0,0,1,1});
			this.Dictionary[PdfNames.C] = new PdfCosArray(new double[]{1,0,0});

			this.annotationType = PdfAnnotationType.Polygon;

            this.Invalidate(true);
		}

        internal PdfPolygonAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            this.annotationType = PdfAnnotationType.Polygon;
        }

        /// <summary>
        /// Overrides the element name so XFDF output uses "polygon" instead of the polyline name.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("polygon");
            return true;
        }
	    
		#endregion
	
    }
}
