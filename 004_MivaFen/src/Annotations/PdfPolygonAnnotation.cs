using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Class representing the polygon annotation.
	/// </summary>
	public class PdfPolygonAnnotation : PdfPolylineAnnotation
	{
		/// <summary>
		/// Constructor used for new polygon annotation.
		/// </summary>
		public PdfPolygonAnnotation()
		{
			GenerateTreeNode[PdfNames.Subtype] = PdfNames.Polygon;
			// Placeholder one-unit rectangle, so a new polygon has a Rect from the start.
			GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
			// Three components are read as RGB, making the default colour red.
			GenerateTreeNode[PdfNames.C] = new PdfCosArray(new double[] { 1.0, 0.0, 0.0 });
			annotationType = PdfAnnotationType.Polygon;
			this.PublishPartition(true);
		}

		internal PdfPolygonAnnotation(PdfCosDictionary dictionary) : base(dictionary)
		{
			// Subtype comes from the loaded dictionary. Only the enum is set here.
			annotationType = PdfAnnotationType.Polygon;
		}

		#region Protected methods

		/// <summary>
		/// Method for overriding by subclasses used to write start element used by this annotation type.
		/// </summary>
		/// <param name="xtw">reference to XmlTextWriter object.</param>
		/// <returns>true if polygon element, false if polyline element.</returns>
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(FunctionResolver.OpenNode(83822));
			return true;
		}

		#endregion
	}
}
