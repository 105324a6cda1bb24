/*
 * Small static numeric helpers: a rounded product of two 8-bit values scaled back to 0 to 255, a
 * linear mapping between two ranges, and the bounding rectangle of a set of points. None of them
 * keeps state.
 */
namespace MivaFen.Wpf
{
    using MivaFen.Graphics;

    internal class SelectionList
    {
		#region Constructor

		public SelectionList()
		{
		}

        #endregion

        #region Methods

        /// <summary>
        /// Computes value1*value2/255 with rounding and no division. For 128 and 128: 16384 + 128 =
        /// 16512, then (16512 + 64) &gt;&gt; 8 = 64. For 255 and 255 the result is 255.
        /// </summary>
        internal static int ConnectTemplate(int value1, int value2)
        {
            int product = ((value1 * value2) + 0x80);

            return (product + (product >> 8)) >> 8;
        }

        /// <summary>
        /// Maps x from the range x0..x1 onto y0..y1; for example, x = 5 in 0..10 mapped to 0..100
        /// gives 50. An x outside the range extrapolates, and a zero-width source range returns y0
        /// instead of dividing by zero.
        /// </summary>
        internal static double BatchBuildMethod(double x, double x0, double x1, double y0, double y1)
        {
            if (x0 == x1)
            {
                return y0;
            }
            else if (y0 == y1)
            {
                return y0;
            }
            else
            {
                return y0 + (((x - x0) * (y1 - y0)) / (x1 - x0));
            }
        }

        /// <summary>
        /// Returns the minimum X and Y, with the spans as width and height: the points (1,5) and
        /// (4,2) give 1, 2, 3, 3. An empty array keeps the starting bounds, which gives a negative
        /// width and height.
        /// </summary>
        internal static PdfVisualRectangle GenerateIcon(PdfPoint[] points)
        {
            double xMin = 999999999;
            double xMax = -999999999;
            double yMin = 999999999;
            double yMax = -999999999;

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < xMin)
                {
                    xMin = points[i].X;
                }

                if (points[i].X > xMax)
                {
                    xMax = points[i].X;
                }

                if (points[i].Y < yMin)
                {
                    yMin = points[i].Y;
                }

                if (points[i].Y > yMax)
                {
                    yMax = points[i].Y;
                }
            }

            return new PdfVisualRectangle(xMin, yMin, (xMax - xMin), (yMax - yMin));
        }

		#endregion
	}
}
