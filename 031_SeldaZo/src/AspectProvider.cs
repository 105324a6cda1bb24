/*
 * Blends a run of source pixels into a destination with the difference rule. Each colour channel
 * becomes source plus destination minus twice the smaller of source×destination-alpha and
 * destination×source-alpha, and alpha combines as source-over. The four QuoteAction overloads
 * repeat one per-pixel routine and differ only in storage: packed ARGB ints or RGBA byte quads for
 * the destination, and a per-pixel source array or one ARGB colour for the source. A per-pixel
 * coverage byte gates and scales the source, and results overwrite the destination in place.
 */
using System;

namespace SeldaZo
{
    /// <include file='SeldaZo.xml' path='docs/class[@name="ColorManipulationPdfCanvasSurface"]/*'/>
    internal class AspectProvider : PackageStream
	{
		public AspectProvider()
		{
		}
		/// <summary>
		/// Destination starts at logPosition[managerInitialized], source at firstWindow[lockMap]
		/// and coverage at generatorDisposed[nextPath], each advancing one element per pixel for
		/// pathHeader pixels; a pathHeader of 0 or less changes nothing.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed[nextPath + i] != 0)
				{
					// Packed layout: alpha in bits 24–31, red 16–23, green 8–15, blue 0–7.
					fA = (byte)((firstWindow[lockMap + i] >> 24) & 0xFF); //a
					fR = (byte)((firstWindow[lockMap + i] >> 16) & 0xFF); //r
					fG = (byte)((firstWindow[lockMap + i] >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow[lockMap + i] & 0xFF);         //b

					// (x*c + 255) >> 8 approximates x*c/255: 128 at coverage 128 gives
					// (16384+255)>>8 = 64, and 0 stays 0. Colour is scaled along with alpha
					// because the formula below treats colour as premultiplied by alpha.
					if (generatorDisposed[nextPath + i] < 255)
					{
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}
					
					// Coverage here is at least 1, so any alpha of at least 1 stays at least
					// (1+255)>>8 = 1 after scaling; the test skips only source pixels that were
					// already fully transparent.
					if (fA != 0)
					{
						a = (byte)((logPosition[managerInitialized + i] >> 24) & 0xFF); //a
						r = (byte)((logPosition[managerInitialized + i] >> 16) & 0xFF); //r
						g = (byte)((logPosition[managerInitialized + i] >> 8) & 0xFF);  //g
						b = (byte)(logPosition[managerInitialized + i] & 0xFF);         //b

						//using System.Linq on UWP adds 6 MB of unwanted assembly. Applying custom rule.
						r = (byte)(fR + r - ((2 * System.Math.Min(fR * a, r * fA) + 0xFF) >> 0x08));
						// For two opaque pixels each channel line gives the absolute difference:
						// red 200 over 100 gives min(51000, 25500) = 25500, (51000+255)>>8 = 200,
						// so 200+100−200 = 100; red 50 over 200 gives 250 − ((25500+255)>>8) =
						// 150.
						g = (byte)(fG + g - ((2 * System.Math.Min(fG * a, g * fA) + 0xFF) >> 0x08));
						b = (byte)(fB + b - ((2 * System.Math.Min(fB * a, b * fA) + 0xFF) >> 0x08));
						// Source-over alpha, fA + a − fA*a/255: two alphas of 128 give
						// 128+128−((16384+255)>>8) = 192, and two of 255 stay 255.
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						// The shifted fields don't overlap, so the sum equals a bitwise OR; an
						// alpha of 128 or more lands in the sign bit, giving a negative int with
						// the intended bits.
						logPosition[managerInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}
		/// <summary>
		/// Same blend with one packed ARGB colour, firstWindow, as the source for every pixel, and
		/// coverage read from lockMap[generatorDisposed + i].
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					// Unpacked again for each pixel because the coverage step overwrites these
					// with scaled values, and the next pixel must start from the unscaled colour.
					fA = (byte)((firstWindow >> 24) & 0xFF); //a
					fR = (byte)((firstWindow >> 16) & 0xFF); //r
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow & 0xFF);         //b

					if (lockMap[generatorDisposed + i] < 255)
					{
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						a = (byte)((logPosition[managerInitialized + i] >> 24) & 0xFF); //a
						r = (byte)((logPosition[managerInitialized + i] >> 16) & 0xFF); //r
						g = (byte)((logPosition[managerInitialized + i] >> 8) & 0xFF);  //g
						b = (byte)(logPosition[managerInitialized + i] & 0xFF);         //b

						//using System.Linq on UWP adds 6 MB of unwanted assembly. Applying custom rule.
						r = (byte)(fR + r - ((2 * System.Math.Min(fR * a, r * fA) + 0xFF) >> 0x08));
						g = (byte)(fG + g - ((2 * System.Math.Min(fG * a, g * fA) + 0xFF) >> 0x08));
						b = (byte)(fB + b - ((2 * System.Math.Min(fB * a, b * fA) + 0xFF) >> 0x08));
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
					}
				}
			}
		}
		/// <summary>
		/// Byte form: source and destination hold four bytes per pixel in R, G, B, A order, so
		/// pixel i sits at offset + 4*i, while coverage still advances one byte per pixel.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed[nextPath + i] != 0)
				{
					fR = firstWindow[lockMap + (4 * i)];     //r
					fG = firstWindow[lockMap + (4 * i) + 1]; //g
					fB = firstWindow[lockMap + (4 * i) + 2]; //b
					fA = firstWindow[lockMap + (4 * i) + 3]; //a

					if (generatorDisposed[nextPath + i] < 255)
					{
						fR = (byte)(((fR * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * generatorDisposed[nextPath + i]) + 0xFF) >> 0x08);
					}
					
					if (fA != 0)
					{
						r = logPosition[managerInitialized + (4 * i)];     //r
						g = logPosition[managerInitialized + (4 * i) + 1]; //g
						b = logPosition[managerInitialized + (4 * i) + 2]; //b
						a = logPosition[managerInitialized + (4 * i) + 3]; //a

						//using System.Linq on UWP adds 6 MB of unwanted assembly. Applying custom rule.
						r = (byte)(fR + r - ((2 * System.Math.Min(fR * a, r * fA) + 0xFF) >> 0x08));
						g = (byte)(fG + g - ((2 * System.Math.Min(fG * a, g * fA) + 0xFF) >> 0x08));
						b = (byte)(fB + b - ((2 * System.Math.Min(fB * a, b * fA) + 0xFF) >> 0x08));
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + (4 * i)] = r;
						logPosition[managerInitialized + (4 * i) + 1] = g;
						logPosition[managerInitialized + (4 * i) + 2] = b;
						logPosition[managerInitialized + (4 * i) + 3] = a;
					}
				}
			}
		}
		/// <summary>
		/// Byte destination with one packed ARGB source colour; the colour is read from int bit
		/// fields but results are stored as R, G, B, A bytes.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
		{
			byte a, r, g, b;
			byte fA, fR, fG, fB;
			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap[generatorDisposed + i] != 0)
				{
					fA = (byte)((firstWindow >> 24) & 0xFF); //a
					fR = (byte)((firstWindow >> 16) & 0xFF); //r
					fG = (byte)((firstWindow >> 8) & 0xFF);  //g
					fB = (byte)(firstWindow & 0xFF);         //b

					if (lockMap[generatorDisposed + i] < 255)
					{
						fR = (byte)(((fR * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fG = (byte)(((fG * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fB = (byte)(((fB * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
						fA = (byte)(((fA * lockMap[generatorDisposed + i]) + 0xFF) >> 0x08);
					}

					if (fA != 0)
					{
						r = logPosition[managerInitialized + (4 * i)];     //r
						g = logPosition[managerInitialized + (4 * i) + 1]; //g
						b = logPosition[managerInitialized + (4 * i) + 2]; //b
						a = logPosition[managerInitialized + (4 * i) + 3]; //a

						//using System.Linq on UWP adds 6 MB of unwanted assembly. Applying custom rule.
						r = (byte)(fR + r - ((2 * System.Math.Min(fR * a, r * fA) + 0xFF) >> 0x08));
						g = (byte)(fG + g - ((2 * System.Math.Min(fG * a, g * fA) + 0xFF) >> 0x08));
						b = (byte)(fB + b - ((2 * System.Math.Min(fB * a, b * fA) + 0xFF) >> 0x08));
						a = (byte)(fA + a - ((fA * a + 0xFF) >> 0x08));

						logPosition[managerInitialized + (4 * i)] = r;
						logPosition[managerInitialized + (4 * i) + 1] = g;
						logPosition[managerInitialized + (4 * i) + 2] = b;
						logPosition[managerInitialized + (4 * i) + 3] = a;
					}
				}
			}
		}
	}
}
