/*
 * Blends a source into a row of destination pixels with the difference blend in its
 * premultiplied-alpha form, under a per-pixel coverage mask. The four UncheckDisk overrides of
 * DeploymentSet share one loop over count pixels. A mask byte of 0 leaves the pixel alone, and a
 * mask below 255 scales all four source channels. A source alpha of 0 after scaling also leaves
 * the pixel alone. The overloads differ only in storage: packed ints or four bytes per pixel, and
 * a source array or one packed colour.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
	internal class IconResolver : DeploymentSet
	{
		public IconResolver():base()
		{
		}

		/// <summary>
		/// Source ints are unpacked with alpha in the top byte, then red, green and blue. The
		/// destination locals are named one channel along: r1 holds the top byte and is used as the
		/// destination alpha, while g1, b1 and a1 hold the next three bytes. The result is packed
		/// back into the same positions. destInc, srcInc and maskInc are element offsets.
		/// </summary>
		internal override void UncheckDisk(int[] dest, int destInc, int count, int[] src, int srcInc, byte[] mask, int maskInc)
		{
			byte r2;
			byte g2;
			byte b2;
			byte a2;
			int i = 0;
			while (i < count)
			{
				if (mask[maskInc + i] != 0)
				{
					a2 = (byte)(src[srcInc + i] >> 24 & 255);
					r2 = (byte)(src[srcInc + i] >> 16 & 255);
					g2 = (byte)(src[srcInc + i] >> 8 & 255);
					b2 = (byte)(src[srcInc + i] & 255);
					if (mask[maskInc + i] < byte.MaxValue)
					{
						// Scales by the mask as c*m/256, rounded up by adding 255 first; for
						// example, 200 with mask 128 gives (25600+255)>>8 = 100.
						r2 = (byte)((int)(r2 * mask[maskInc + i] + 255) >> 8);
						g2 = (byte)((int)(g2 * mask[maskInc + i] + 255) >> 8);
						b2 = (byte)((int)(b2 * mask[maskInc + i] + 255) >> 8);
						a2 = (byte)((int)(a2 * mask[maskInc + i] + 255) >> 8);
					}
					// A fully transparent source after masking changes nothing, so the pixel is
					// skipped.
					if (a2 != 0)
					{
						byte r1 = (byte)(dest[destInc + i] >> 24 & 255);
						byte g1 = (byte)(dest[destInc + i] >> 16 & 255);
						byte b1 = (byte)(dest[destInc + i] >> 8 & 255);
						byte a1 = (byte)(dest[destInc + i] & 255);
						// Each colour is Cs + Cd - 2*min(Cs*Ad, Cd*As)/255. For example, opaque
						// 200 over opaque 100 gives 200 + 100 - 200 = 100, the absolute
						// difference.
						g1 = (byte)((int)(r2 + g1 - ((2 * Math.Min(r2 * r1, g1 * a2) + 255) >> 8)));
						b1 = (byte)((int)(g2 + b1 - ((2 * Math.Min(g2 * r1, b1 * a2) + 255) >> 8)));
						a1 = (byte)((int)(b2 + a1 - ((2 * Math.Min(b2 * r1, a1 * a2) + 255) >> 8)));
						// Alpha combines as As + Ad - As*Ad/255; for example, 128 and 128 give 256
						// - 64 = 192.
						r1 = (byte)((int)(a2 + r1 - ((a2 * r1 + 255) >> 8)));
						dest[destInc + i] = (int)((r1 << 24) + (g1 << 16) + (b1 << 8) + a1);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Works like the array overload, but the one packed colour src is unpacked and masked
		/// again for every pixel.
		/// </summary>
		internal override void UncheckDisk(int[] dest, int destInc, int count, int src, byte[] mask, int maskInc)
		{
			byte r2;
			byte g2;
			byte b2;
			byte a2;
			int i = 0;
			while (i < count)
			{
				if (mask[maskInc + i] != 0)
				{
					a2 = (byte)(src >> 24 & 255);
					r2 = (byte)(src >> 16 & 255);
					g2 = (byte)(src >> 8 & 255);
					b2 = (byte)(src & 255);
					if (mask[maskInc + i] < byte.MaxValue)
					{
						r2 = (byte)((int)(r2 * mask[maskInc + i] + 255) >> 8);
						g2 = (byte)((int)(g2 * mask[maskInc + i] + 255) >> 8);
						b2 = (byte)((int)(b2 * mask[maskInc + i] + 255) >> 8);
						a2 = (byte)((int)(a2 * mask[maskInc + i] + 255) >> 8);
					}
					if (a2 != 0)
					{
						byte r1 = (byte)(dest[destInc + i] >> 24 & 255);
						byte g1 = (byte)(dest[destInc + i] >> 16 & 255);
						byte b1 = (byte)(dest[destInc + i] >> 8 & 255);
						byte a1 = (byte)(dest[destInc + i] & 255);
						g1 = (byte)((int)(r2 + g1 - ((2 * Math.Min(r2 * r1, g1 * a2) + 255) >> 8)));
						b1 = (byte)((int)(g2 + b1 - ((2 * Math.Min(g2 * r1, b1 * a2) + 255) >> 8)));
						a1 = (byte)((int)(b2 + a1 - ((2 * Math.Min(b2 * r1, a1 * a2) + 255) >> 8)));
						r1 = (byte)((int)(a2 + r1 - ((a2 * r1 + 255) >> 8)));
						dest[destInc + i] = (int)((r1 << 24) + (g1 << 16) + (b1 << 8) + a1);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Both arrays hold four bytes per pixel in R, G, B, A order, so srcInc and destInc are
		/// byte offsets while maskInc still counts pixels.
		/// </summary>
		internal override void UncheckDisk(byte[] dest, int destInc, int count, byte[] src, int srcInc, byte[] mask, int maskInc)
		{
			byte r2;
			byte g2;
			byte b2;
			byte a2;
			int i = 0;
			while (i < count)
			{
				if (mask[maskInc + i] != 0)
				{
					r2 = src[srcInc + 4 * i];
					g2 = src[srcInc + 4 * i + 1];
					b2 = src[srcInc + 4 * i + 2];
					a2 = src[srcInc + 4 * i + 3];
					if (mask[maskInc + i] < byte.MaxValue)
					{
						r2 = (byte)((int)(r2 * mask[maskInc + i] + 255) >> 8);
						g2 = (byte)((int)(g2 * mask[maskInc + i] + 255) >> 8);
						b2 = (byte)((int)(b2 * mask[maskInc + i] + 255) >> 8);
						a2 = (byte)((int)(a2 * mask[maskInc + i] + 255) >> 8);
					}
					if (a2 != 0)
					{
						byte r = dest[destInc + 4 * i];
						byte g = dest[destInc + 4 * i + 1];
						byte b = dest[destInc + 4 * i + 2];
						byte a = dest[destInc + 4 * i + 3];
						// Here the destination alpha is its own byte a, so the formula applies
						// directly with no shifted names.
						r = (byte)((int)(r2 + r - ((2 * Math.Min(r2 * a, r * a2) + 255) >> 8)));
						g = (byte)((int)(g2 + g - ((2 * Math.Min(g2 * a, g * a2) + 255) >> 8)));
						b = (byte)((int)(b2 + b - ((2 * Math.Min(b2 * a, b * a2) + 255) >> 8)));
						a = (byte)((int)(a2 + a - ((a2 * a + 255) >> 8)));
						dest[destInc + 4 * i] = r;
						dest[destInc + 4 * i + 1] = g;
						dest[destInc + 4 * i + 2] = b;
						dest[destInc + 4 * i + 3] = a;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Takes a single packed colour, unpacked alpha first, and blends it into a
		/// four-byte-per-pixel destination.
		/// </summary>
		internal override void UncheckDisk(byte[] dest, int destInc, int count, int src, byte[] mask, int maskInc)
		{
			byte r2;
			byte g2;
			byte b2;
			byte a2;
			int i = 0;
			while (i < count)
			{
				if (mask[maskInc + i] != 0)
				{
					a2 = (byte)(src >> 24 & 255);
					r2 = (byte)(src >> 16 & 255);
					g2 = (byte)(src >> 8 & 255);
					b2 = (byte)(src & 255);
					if (mask[maskInc + i] < byte.MaxValue)
					{
						r2 = (byte)((int)(r2 * mask[maskInc + i] + 255) >> 8);
						g2 = (byte)((int)(g2 * mask[maskInc + i] + 255) >> 8);
						b2 = (byte)((int)(b2 * mask[maskInc + i] + 255) >> 8);
						a2 = (byte)((int)(a2 * mask[maskInc + i] + 255) >> 8);
					}
					if (a2 != 0)
					{
						byte r = dest[destInc + 4 * i];
						byte g = dest[destInc + 4 * i + 1];
						byte b = dest[destInc + 4 * i + 2];
						byte a = dest[destInc + 4 * i + 3];
						r = (byte)((int)(r2 + r - ((2 * Math.Min(r2 * a, r * a2) + 255) >> 8)));
						g = (byte)((int)(g2 + g - ((2 * Math.Min(g2 * a, g * a2) + 255) >> 8)));
						b = (byte)((int)(b2 + b - ((2 * Math.Min(b2 * a, b * a2) + 255) >> 8)));
						a = (byte)((int)(a2 + a - ((a2 * a + 255) >> 8)));
						dest[destInc + 4 * i] = r;
						dest[destInc + 4 * i + 1] = g;
						dest[destInc + 4 * i + 2] = b;
						dest[destInc + 4 * i + 3] = a;
					}
				}
				i++;
			}
		}
	}
}
