/*
 * Conversions between CMYK and RGB, with one byte version and one 0..1 double version, plus an
 * RGB-to-CMYK split.
 */
namespace MivaFen.Graphics
{
	using System;
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfColorUtility
	{
		public PdfColorUtility()
		{
		}

		public static void ConvertCmykToRgb(byte[] cmyk, int cmykOffset, byte[] rgb, int rgbOffset)
		{
			// Inverts each ink so that 255 means no ink; the polynomial below works on these
			// inverted values.
			double c = 255 - cmyk[cmykOffset + 0];
			double m = 255 - cmyk[cmykOffset + 1];
			double y = 255 - cmyk[cmykOffset + 2];
			double k = 255 - cmyk[cmykOffset + 3];
			// Polynomial estimates of red, green and blue. With no ink (all bytes 0), red comes to
			// about 255.2 here.
			var val = 80 + 0.5882*c - 0.3529*m - 0.1373*y + 0.00185*c*m + 0.00046*y*c;
			var gal = 66 - 0.1961*c + 0.2745*m - 0.0627*y + 0.00215*c*m + 0.00008*y*c + 0.00062*y*m;
			var bal = 86 - 0.3255*c - 0.1569*m + 0.1647*y + 0.00046*c*m + 0.00123*y*c + 0.00215*y*m;
			// Scales by the inverted black, so full black ink (k = 0) gives 0, then adds 0.5 to
			// round; the clamps keep the values in 0..255.
			val = val*k/255 + 0.5;

			if (val > 255)
				val = 255;

			if (val < 0)
				val = 0;

			gal = gal*k/255 + 0.5;
			if (gal > 255)
				gal = 255;

			if (gal < 0)
				gal = 0;

			bal = bal*k/255 + 0.5;
			if (bal > 255)
				bal = 255;

			if (bal < 0)
				bal = 0;

			rgb[rgbOffset] = (byte) (val);
			rgb[rgbOffset + 1] = (byte) (gal);
			rgb[rgbOffset + 2] = (byte) (bal);
		}

		public static void ConvertCmykToRgb(double[] cmyk, int cmykOffset, ref double r, ref double g, ref double b)
		{
			// Complements of the inks. Each term below multiplies ink or complement for all four
			// channels to weight one corner of the CMYK cube by its RGB colour. Corners that are
			// not listed add nothing.
			double c = 1 - cmyk[cmykOffset + 0];
			double m = 1 - cmyk[cmykOffset + 1];
			double y = 1 - cmyk[cmykOffset + 2];
			double k = 1 - cmyk[cmykOffset + 3];
			// The no-ink corner is white; for example 0,0,0,0 gives r = g = b = 1.
			double v = c*m*y*k;
			r = g = b = v;
			// The black-only corner; 0,0,0,1 gives 0.1373, 0.1216, 0.1255.
			v = c*m*y*cmyk[cmykOffset + 3];
			r += 0.1373*v;
			g += 0.1216*v;
			b += 0.1255*v;
			v = c*m*cmyk[cmykOffset + 2]*k;
			r += v;
			g += 0.949*v;
			v = c*m*cmyk[cmykOffset + 2]*cmyk[cmykOffset + 3];
			r += 0.1098*v;
			g += 0.102*v;
			v = c*cmyk[cmykOffset + 1]*y*k;
			r += 0.9255*v;
			b += 0.549*v;
			v = c*cmyk[cmykOffset + 1]*y*cmyk[cmykOffset + 3];
			r += 0.1412*v;
			v = c*cmyk[cmykOffset + 1]*cmyk[cmykOffset + 2]*k;
			r += 0.9294*v;
			g += 0.1098*v;
			b += 0.1412*v;
			v = c*cmyk[cmykOffset + 1]*cmyk[cmykOffset + 2]*cmyk[cmykOffset + 3];
			r += 0.1333*v;
			v = cmyk[cmykOffset]*m*y*k;
			g += 0.6784*v;
			b += 0.9373*v;
			v = cmyk[cmykOffset]*m*y*cmyk[cmykOffset + 3];
			g += 0.0588*v;
			b += 0.1412*v;
			v = cmyk[cmykOffset]*m*cmyk[cmykOffset + 2]*k;
			g += 0.651*v;
			b += 0.3137*v;
			v = cmyk[cmykOffset]*m*cmyk[cmykOffset + 2]*cmyk[cmykOffset + 3];
			g += 0.0745*v;
			v = cmyk[cmykOffset]*cmyk[cmykOffset + 1]*y*k;
			r += 0.1804*v;
			g += 0.1922*v;
			b += 0.5725*v;
			v = cmyk[cmykOffset]*cmyk[cmykOffset + 1]*y*cmyk[cmykOffset + 3];
			b += 0.0078*v;
			v = cmyk[cmykOffset]*cmyk[cmykOffset + 1]*cmyk[cmykOffset + 2]*k;
			r += 0.2118*v;
			g += 0.2119*v;
			b += 0.2235*v;
		}

		/// <summary>
		/// Splits RGB into ink-like values: the fourth output is 1 minus the largest input, and
		/// each other output is rescaled by (1 - k).
		/// </summary>
		internal static void ConnectDatabase(double versionID, double lastData, double colorInitialized, out double reasonHeader, out double currentData, out double pathInstance, out double firstOptions)
		{
			// All-zero input would make 1 - k zero in the divisions below, so it returns 0,0,0,1
			// directly.
			if (versionID == 0 && lastData == 0 && colorInitialized == 0)
			{
				reasonHeader = currentData = pathInstance = 0;
				firstOptions = 1.0;
				return;
			}

			firstOptions = (1.0 - Math.Max(versionID, Math.Max(lastData, colorInitialized)));
			// For example 1, 0.5, 0 gives k = 0 and outputs 0, 0.5, 1.
			reasonHeader = (1 - versionID - firstOptions)/(1 - firstOptions);
			currentData = (1 - lastData - firstOptions)/(1 - firstOptions);
			pathInstance = (1 - colorInitialized - firstOptions)/(1 - firstOptions);
		}
	}
}
