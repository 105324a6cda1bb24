/*
 * Blends a source into a row of destination pixels with the exclusion blend in its
 * premultiplied-alpha form, under a per-pixel coverage mask. The four UncheckDisk overrides share
 * one loop. A zero mask byte, or a zero source alpha after masking, leaves the pixel untouched,
 * and a mask below 255 scales every source channel by about m/256. They differ only in storage
 * (packed ARGB ints or four bytes per pixel in R, G, B, A order) and in whether the source is an
 * array or one packed colour.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ViewType : DeploymentSet
	{
		public ViewType():base()
		{
		}

		/// <summary>
		/// The destination locals are named one channel along: r1 holds the top byte, used as the
		/// destination alpha, and g1, b1 and a1 hold the next three bytes. The results are packed
		/// back into the same places.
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
						// Mask scaling rounds by adding 255 before the shift; for example, 200
						// with mask 128 gives 100.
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
						// r3 is the destination's remaining transparency (255 minus its alpha),
						// and a3 is the source's.
						byte r3 = (byte)(255 - r1);
						byte a3 = (byte)(255 - a2);
						// Each colour is Cs*Ad + Cd*As - 2*Cs*Cd + Cs*(255-Ad) + Cd*(255-As),
						// divided by 256 with rounding up. For example, opaque 255 over opaque 100
						// gives (65025 + 25500 - 51000 + 255) >> 8 = 155, which is 255 - 100.
						g1 = (byte)((int)(r2 * r1 + g1 * a2 - 2 * r2 * g1 + r2 * r3 + g1 * a3 + 255) >> 8);
						b1 = (byte)((int)(g2 * r1 + b1 * a2 - 2 * g2 * b1 + g2 * r3 + b1 * a3 + 255) >> 8);
						a1 = (byte)((int)(b2 * r1 + a1 * a2 - 2 * b2 * a1 + b2 * r3 + a1 * a3 + 255) >> 8);
						// Alpha combines as As + Ad - As*Ad/255; for example, 128 and 128 give
						// 192.
						r1 = (byte)((int)(a2 + r1 - ((a2 * r1 + 255) >> 8)));
						dest[destInc + i] = (int)((r1 << 24) + (g1 << 16) + (b1 << 8) + a1);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Works like the array overload, but the one packed colour is unpacked and masked again
		/// for each pixel.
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
						byte r3 = (byte)(255 - r1);
						byte a3 = (byte)(255 - a2);
						g1 = (byte)((int)(r2 * r1 + g1 * a2 - 2 * r2 * g1 + r2 * r3 + g1 * a3 + 255) >> 8);
						b1 = (byte)((int)(g2 * r1 + b1 * a2 - 2 * g2 * b1 + g2 * r3 + b1 * a3 + 255) >> 8);
						a1 = (byte)((int)(b2 * r1 + a1 * a2 - 2 * b2 * a1 + b2 * r3 + a1 * a3 + 255) >> 8);
						r1 = (byte)((int)(a2 + r1 - ((a2 * r1 + 255) >> 8)));
						dest[destInc + i] = (int)((r1 << 24) + (g1 << 16) + (b1 << 8) + a1);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Source and destination are four bytes per pixel in R, G, B, A order, so srcInc and
		/// destInc count bytes while maskInc counts pixels.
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
						// With byte storage the destination alpha is its own byte a, so r3 is 255
						// - a.
						byte r3 = (byte)(255 - a);
						byte a3 = (byte)(255 - a2);
						r = (byte)((int)(r2 * a + r * a2 - 2 * r2 * r + r2 * r3 + r * a3 + 255) >> 8);
						g = (byte)((int)(g2 * a + g * a2 - 2 * g2 * g + g2 * r3 + g * a3 + 255) >> 8);
						b = (byte)((int)(b2 * a + b * a2 - 2 * b2 * b + b2 * r3 + b * a3 + 255) >> 8);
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
						byte r3 = (byte)(255 - a);
						byte a3 = (byte)(255 - a2);
						r = (byte)((int)(r2 * a + r * a2 - 2 * r2 * r + r2 * r3 + r * a3 + 255) >> 8);
						g = (byte)((int)(g2 * a + g * a2 - 2 * g2 * g + g2 * r3 + g * a3 + 255) >> 8);
						b = (byte)((int)(b2 * a + b * a2 - 2 * b2 * b + b2 * r3 + b * a3 + 255) >> 8);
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
