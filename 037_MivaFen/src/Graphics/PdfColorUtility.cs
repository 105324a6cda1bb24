/*
 * Converts CMYK colors to RGB and splits three components into four CMYK values, using only static
 * methods with no shared state. One overload works on bytes with a polynomial; the other blends
 * fixed RGB values with double weights. The order of calls does not matter.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    [EditorBrowsable( EditorBrowsableState.Never )]
    public class PdfColorUtility
    {
        public PdfColorUtility()
        {
        }

		/// <summary>
		/// Reads four bytes at cmykOffset and writes three bytes at rgbOffset; both arrays need
		/// room past their offsets or indexing throws.
		/// </summary>
		public static void ConvertCmykToRgb( byte[] cmyk, int cmykOffset, byte[] rgb, int rgbOffset )
		{
			// Each component is inverted, so an input of 0 becomes 255 before the polynomial uses
			// it.
			double c = 255 - cmyk[ cmykOffset ];
			double m = 255 - cmyk[ cmykOffset + 1 ];
			double y = 255 - cmyk[ cmykOffset + 2 ];
			double k = 255 - cmyk[ cmykOffset + 3 ];
			double r = 80 + 0.5882 * c - 0.3529 * m - 0.1373 * y +
					   0.00185 * c * m + 0.00046 * y * c;
			double g = 66 - 0.1961 * c + 0.2745 * m - 0.0627 * y +
					   0.00215 * c * m + 0.00008 * y * c + 0.00062 * y * m;
			double b = 86 - 0.3255 * c - 0.1569 * m + 0.1647 * y +
					   0.00046 * c * m + 0.00123 * y * c + 0.00215 * y * m;
			// Scaling by k/255 darkens by the black amount, and +0.5 rounds for the later byte
			// cast. With all inputs 0, r comes out near 255.7 and is clamped to 255. With black
			// input 255, k is 0, so r becomes 0.5, which is stored as 0.
			r = r * k / 255 + 0.5;
			if ( r > 255 )
			{
				r = 255;
			}

			if ( r < 0 )
			{
				r = 0;
			}

			g = g * k / 255 + 0.5;
			if ( g > 255 )
			{
				g = 255;
			}

			if ( g < 0 )
			{
				g = 0;
			}

			b = b * k / 255 + 0.5;
			if ( b > 255 )
			{
				b = 255;
			}

			if ( b < 0 )
			{
				b = 0;
			}

			// The casts truncate, which is safe because the clamps above keep every value in
			// 0..255.
			rgb[rgbOffset] = (byte) r;
			rgb[rgbOffset + 1] = (byte) g;
			rgb[rgbOffset + 2] = (byte) b;
		}

        /// <summary>
        /// Blends 16 corner colors, and each term t is a product of either x or 1-x for every
        /// component. The weights add up to 1 for inputs in 0..1. The results are not clamped, so
        /// inputs outside 0..1 can give values outside 0..1.
        /// </summary>
        public static void ConvertCmykToRgb( double[] cmyk, int cmykOffset, ref double r, ref double g, ref double b )
        {
            double c = 1 - cmyk[cmykOffset];
            double m = 1 - cmyk[cmykOffset + 1];
            double y = 1 - cmyk[cmykOffset + 2];
            double k = 1 - cmyk[cmykOffset + 3];

            // All inputs 0 make this weight 1 and every later weight 0, so the result is white
            // (1,1,1).
            double t = c * m * y * k;
            r = g = b = t;

            t = c * m * y * cmyk[cmykOffset + 3];
            r += 0.1373 * t;
            g += 0.1216 * t;
            b += 0.1255 * t;

            t = c * m * cmyk[cmykOffset + 2] * k;
            r += t;
            g += 0.9490 * t;

            t = c * m * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
            r += 0.1098 * t;
            g += 0.1020 * t;

            t = c * cmyk[cmykOffset + 1] * y * k;
            r += 0.9255 * t;
            b += 0.5490 * t;

            t = c * cmyk[cmykOffset + 1] * y * cmyk[cmykOffset + 3];
            r += 0.1412 * t;

            t = c * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * k;
            r += 0.9294 * t;
            g += 0.1098 * t;
            b += 0.1412 * t;

            t = c * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
            r += 0.1333 * t;

            t = cmyk[cmykOffset] * m * y * k;
            g += 0.6784 * t;
            b += 0.9373 * t;

            t = cmyk[cmykOffset] * m * y * cmyk[cmykOffset + 3];
            g += 0.0588 * t;
            b += 0.1412 * t;

            t = cmyk[cmykOffset] * m * cmyk[cmykOffset + 2] * k;
            g += 0.6510 * t;
            b += 0.3137 * t;

            t = cmyk[cmykOffset] * m * cmyk[cmykOffset + 2] * cmyk[cmykOffset + 3];
            g += 0.0745 * t;

            t = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * y * k;
            r += 0.1804 * t;
            g += 0.1922 * t;
            b += 0.5725 * t;

            t = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * y * cmyk[cmykOffset + 3];
            b += 0.0078 * t;

            // No term exists for all four components set to 1, so that corner adds nothing and
            // all-ones input gives (0,0,0).
            t = cmyk[cmykOffset] * cmyk[cmykOffset + 1] * cmyk[cmykOffset + 2] * k;
            r += 0.2118 * t;
            g += 0.2119 * t;
            b += 0.2235 * t;
        }

        /// <summary>
        /// Converts input CMY (floating point, [0..1]) to output CMYK (floating point [0..1]).
        /// </summary>
        /// <param name="c">Cyan.</param>
        /// <param name="m">Magenta.</param>
        /// <param name="y">Yellow.</param>
        /// <param name="cyan">Cyan.</param>
        /// <param name="magenta">Magenta.</param>
        /// <param name="yellow">Yellow.</param>
        /// <param name="black">Black.</param>
        internal static void ConnectTemplate(double c, double m, double y,
                out double cyan, out double magenta, out double yellow, out double black)
        {
            // With all three inputs 0, black would be 1 and the divisions below would be 0/0, so
            // this case is set directly.
            if (c == 0 && m == 0 && y == 0)
            {
                cyan = magenta = yellow = 0;
                black = 1;
            }
            else
            {
                // Example: c=0.5, m=0.25, y=0 gives black=0.5, cyan=0, magenta=0.5, yellow=1.
                black = 1 - System.Math.Max(c, System.Math.Max(m, y));
                cyan = (1 - c - black) / (1 - black);
                magenta = (1 - m - black) / (1 - black);
                yellow = (1 - y - black) / (1 - black);
            }
        }
    }
}
