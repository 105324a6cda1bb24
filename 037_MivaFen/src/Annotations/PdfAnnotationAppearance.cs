/*
 * Holds an annotation appearance as a form XObject whose rotation property always reads 0. Setting
 * it to a multiple of 90 degrees writes a Matrix that turns the BBox and shifts it back so it
 * starts at the origin.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	public class PdfAnnotationAppearance : PdfFormXObject
	{
		public PdfAnnotationAppearance(double width, double height) : base(width, height)
		{

		}

		internal PdfAnnotationAppearance(PdfCosStream stream) : base(stream)
		{

		}

		internal virtual int ViewTeltanex
		{
			get
			{
				return 0;
			}
			set
			{
				var bbox = (this.ContentStreamContainer[PdfNames.BBox] as PdfCosArray).CloneView();
				double[] matrix = null;
				// For a BBox of [0 0 w h] and a value of 90, the matrix maps (0,0) to (h,0) and
				// (w,h) to (0,w).
				switch (value)
				{
					case -270:
					case 90:
						matrix = new double[] { 0.0, 1.0, -1, 0.0, bbox[3], -bbox[0] };
						break;
					case -180:
					case 180:
						matrix = new double[] { -1.0, 0.0, 0.0, -1, bbox[2], bbox[3] };
						break;
					case -90:
					case 270:
						matrix = new double[] { 0.0, -1.0, 1.0, 0.0, -bbox[1], bbox[2] };
						break;
					case 0:
						matrix = new double[] { 1.0, 0.0, 0.0, 1.0, -bbox[0], -bbox[1] };
						break;
				}

				this.ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(matrix);
			}
		}
	}
}
