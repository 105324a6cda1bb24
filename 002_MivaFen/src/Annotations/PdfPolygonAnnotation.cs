using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF Polygon annotation. Polygon annotations (PDF 1.5) display closed polygons on the page. 
	/// Such polygons may have any number of vertices connected by straight lines.
	/// </summary>
	public class PdfPolygonAnnotation : PdfPolylineAnnotation
	{
		/// <summary>
		/// Create new instance of the PDF Polygon annotation.
		/// </summary>
		public PdfPolygonAnnotation()
		{
			// Subtype must be /Polygon
			CosAnnotation[PdfNames.Subtype] = PdfNames.Polygon;

			// default [0, 0, 1, 1]
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(0.0, 0.0, 1.0, 1.0);

			// Sets '/C [1 0 0]' - RGB red
			CosAnnotation[PdfNames.C] = new PdfCosArray(1.0, 0.0, 0.0);

			// Set abstract annotation type
			annotationType = PdfAnnotationType.Polygon;

			// Regenerate appearance
			GenerateAppearance();
		}

		/// <summary>
		/// Loaded polygons keep their stored /C and appearance; only the annotation type is set.
		/// </summary>
		internal PdfPolygonAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			// Set abstract annotation type
			annotationType = PdfAnnotationType.Polygon;
		}
	}
}
