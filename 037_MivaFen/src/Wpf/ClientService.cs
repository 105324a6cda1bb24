/*
 * Small numeric helpers with no shared state: a rounded 8-bit multiply, a linear range mapping and
 * an axis-aligned bounding box over a PdfPoint array.
 */
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	internal class ClientService
	{
        #region internal static int MultiplyNormalized(int paramLeft, int paramRight)

        /// <summary>
        /// Multiplies two 0..255 values and divides by 255 with rounding, using shifts instead of
        /// division. Example: 255*255+128 = 65153, 65153&gt;&gt;8 = 254, and (65153+254)&gt;&gt;8 =
        /// 255; 128 times 255 gives 128.
        /// </summary>
        internal static int MultiplyNormalized(int paramLeft, int paramRight)
		{
			int temp = paramLeft * paramRight + 128;
			
			return ((temp + (temp >> 8)) >> 8);
		}

		#endregion

		#region internal static double Interpolate(double value, double paramStart, double paramStop, double resultStart, double resultStop)

		/// <summary>
		/// Maps value linearly from [paramStart, paramStop] onto [resultStart, resultStop] without
		/// clamping. Example: 5 in [0, 10] mapped to [100, 200] gives 100 + 5*100/10 = 150. An
		/// empty parameter range returns resultStart instead of dividing by zero.
		/// </summary>
		internal static double Interpolate(double value, double paramStart, double paramStop, double resultStart, double resultStop)
		{
			if (paramStart == paramStop)
			{
				return resultStart;
			}

			if (resultStart == resultStop)
			{
				return resultStart;
			}

			return (resultStart + (value - paramStart) * (resultStop - resultStart) / (paramStop - paramStart));
		}

        #endregion

        #region internal static PdfVisualRectangle GetBoundingRectangle(PdfPoint[] realPoints)

        internal static PdfVisualRectangle GetBoundingRectangle(PdfPoint[] realPoints)
        {
            // Starting extremes are plus and minus 9.99999999E+8, so an empty array returns a
            // rectangle at the positive limit with negative width and height.
            double minX = 9.99999999E+8;
            double maxX = -9.99999999E+8;

            double minY = 9.99999999E+8;
            double maxY = -9.99999999E+8;

            for (int i = 0; i < realPoints.Length; i++)
            {
                if (realPoints[i].X < minX)
                {
                    minX = realPoints[i].X;
                }
                if (realPoints[i].X > maxX)
                {
                    maxX = realPoints[i].X;
                }
                if (realPoints[i].Y < minY)
                {
                    minY = realPoints[i].Y;
                }
                if (realPoints[i].Y > maxY)
                {
                    maxY = realPoints[i].Y;
                }
            }

            return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
        #endregion
    }
}
