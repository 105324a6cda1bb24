using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents annotation appearance object.
	/// </summary>
	public class PdfAnnotationAppearance : PdfFormXObject
	{
		/// <summary>
		/// Creates new instance of the PdfAnnotationAppearance class.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		public PdfAnnotationAppearance(double width, double height)
			: base(width, height)
		{
		}

		/// <summary>
		/// Creates new instance of the PdfAnnotationAppearance class.
		/// </summary>
		internal PdfAnnotationAppearance(PdfCosStream dictionary)
			: base(dictionary)
		{ }

		/// <summary>
		/// Gets or sets annotation appearance rotation.
		/// </summary>
		internal virtual int SortWindow
		{
			get
			{
				// The getter always reports 0; the rotation lives only in the Matrix written by
				// the setter.
				return 0;
			}
			set
			{
				// The matrix maps the bounding box back to the origin after rotating it, so the
				// appearance stays inside the annotation rectangle whatever the rotation.
				PdfCosArray bbox = this.ContentStreamContainer[PdfNames.BBox] as PdfCosArray;
				double[] boundingBox = bbox.SelectDialog();
				double[] matrix = null;
				// Only multiples of 90 in the range -270 to 270 are handled; any other value
				// leaves the matrix null.
				switch (value)
				{
					case 0:
						matrix = new double[] { 1, 0, 0, 1, -boundingBox[0], -boundingBox[1] };
						break;
					case 90:
					case -270:
						matrix = new double[] { 0, 1, -1, 0, boundingBox[3], -boundingBox[0] };
						break;
					case 180:
					case -180:
						// For 180 degrees a box 0,0,100,50 gives the matrix -1 0 0 -1 100 50,
						// which turns it in place.
						matrix = new double[] { -1, 0, 0, -1, boundingBox[2], boundingBox[3] };
						break;
					case 270:
					case -90:
						matrix = new double[] { 0, -1, 1, 0, -boundingBox[1], boundingBox[2] };
						break;
				}
				this.ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(matrix);
			}
		}
	}
}
