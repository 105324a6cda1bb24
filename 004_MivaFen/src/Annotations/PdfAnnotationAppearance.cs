/*
 * Wraps a form XObject stream used as an annotation appearance. The FreeSelection getter always
 * returns 0. Its setter takes a rotation in degrees and writes a Matrix built from the stream's
 * BBox.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	public class PdfAnnotationAppearance : PdfFormXObject
	{
		public PdfAnnotationAppearance(double width, double height)
		: base(width, height)
		{
		}

		internal PdfAnnotationAppearance(PdfCosStream versionCache)
		: base(versionCache)
		{
		}

		internal virtual int FreeSelection
		{
            get
            {
                return 0;
            }

			set
			{
				double[] arr = (ContentStreamContainer[PdfNames.BBox] as PdfCosArray).DeleteBuilder();
				double[] m = null;

				// For example, BBox 0 0 100 50 at 90 gives [0 1 -1 0 50 0], which maps the rotated
				// box back to x 0..50 and y 0..100.
				switch (value)
				{
					case 0:
						m = new double[] { 1, 0, 0, 1, -arr[0], -arr[1] };
						break;
					case 90:
					case -270:
						m = new double[] { 0, 1, -1, 0, arr[3], -arr[0] };
						break;
					case 180:
					case -180:
						m = new double[] { -1, 0, 0, -1, arr[2], arr[3] };
						break;
					case 270:
					case -90:
						m = new double[] { 0, -1, 1, 0, -arr[1], arr[2] };
						break;
				}

				ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(m);
			}
		}
	}
}
