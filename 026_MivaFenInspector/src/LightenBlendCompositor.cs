/*
 * Blends pixels in place into dst with a lighten rule. For each pixel, the source alpha is scaled
 * by one mask byte, and the colour channels of both sides are premultiplied by their alphas. Each
 * channel then becomes (max(src·da, dst·sa) + src·(255−da) + dst·(255−sa) + 127) >> 8, and alpha
 * where kept becomes the union of both. Overloads cover packed ints, 4-byte BGRA rows, 4-byte rows
 * treated as opaque, one-byte gray and two-byte gray-alpha. Each layout takes either a source row
 * or a single packed colour.
 */
using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Every override reads the mask with one byte per pixel at maskOffset + i, whatever the pixel
	/// stride of src and dst, and leaves dst untouched where a pixel is skipped.
	/// </summary>
	internal class LightenBlendCompositor : BlendCompositor
	{
		/// <summary>
		/// Packed 32-bit form. Source and destination hold alpha in bits 24-31, then three 8-bit
		/// channels down to bit 0. The row runs over count pixels, starting at the given
		/// offsets.
		/// </summary>
		internal override void BlendRgba (int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// A mask byte of 0 skips the pixel. Because a byte cannot be negative, <= 0 only
				// matches 0.
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte a = (byte)((src[srcOffset + i] >> 24) & 0xff);
				byte r = (byte)((src[srcOffset + i] >> 16) & 0xff);
				byte g = (byte)((src[srcOffset + i] >> 8) & 0xff);
				byte b = (byte)((src[srcOffset + i]) & 0xff);

				// A mask of 255 keeps the source alpha exact. Other values scale it: a=200 with
				// mask=128 gives (25600+127)>>8 = 100.
				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				// Alpha can round down to zero, e.g. a=1 with mask=100 gives (100+127)>>8 = 0. The
				// pixel is then skipped because it would not change dst.
				if (a == 0)
				{
					continue;
				}

				// Premultiplies the source colour by the effective alpha. pa, pr and pg hold red,
				// green and blue in that order; r=200 with a=128 gives 100.
				byte pa = (byte)((r * a + 127) >> 8);
				byte pr = (byte)((g * a + 127) >> 8);
				byte pg = (byte)((b * a + 127) >> 8);

				byte da = (byte)((dst[dstOffset + i] >> 24) & 0xff);
				byte dr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
				byte dg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
				byte db = (byte)((dst[dstOffset + i]) & 0xff);

				// Premultiplies the destination colour by its own alpha. ida, idr and idg hold
				// red, green and blue.
				byte ida = (byte)((dr * da + 127) >> 8);
				byte idr = (byte)((dg * da + 127) >> 8);
				byte idg = (byte)((db * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				// Trace with src r=200, a=128 (pa=100) and dst dr=80, da=255 (ida=80): max(25500,
				// 10240) + 100·0 + 80·127 = 35660, and (35660+127)>>8 = 139.
				dr = (byte)((Math.Max(pa * da, ida * a) + pa * recipa + ida * recip + 127) >> 8);
				dg = (byte)((Math.Max(pr * da, idr * a) + pr * recipa + idr * recip + 127) >> 8);
				db = (byte)((Math.Max(pg * da, idg * a) + pg * recipa + idg * recip + 127) >> 8);
				// This is the alpha union. For a=128 and da=128 it gives 128 + 128 -
				// ((16384+127)>>8 = 64) = 192. For a=255 and da=255 it gives 256, so it is capped
				// at 255.
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				// Each field is at most 255, so the shifted values never overlap and the additions
				// act like ORs.
				dst[dstOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
			}
		}

		/// <summary>
		/// Blends a single packed colour with the same layout as the source ints. The colour
		/// channels are unpacked once, before the loop.
		/// </summary>
		internal override void BlendRgba (int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte pm = (byte)((color >> 16) & 0xff);
			byte pr = (byte)((color >> 8) & 0xff);
			byte pg = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				// Alpha is read again on every pixel so that the mask scaling of one pixel does
				// not carry over to the next.
				byte a = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((pm * a + 127) >> 8);
				byte pr1 = (byte)((pr * a + 127) >> 8);
				byte pg1 = (byte)((pg * a + 127) >> 8);

				byte da = (byte)((dst[dstOffset + i] >> 24) & 0xff);
				byte dr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
				byte dg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
				byte db = (byte)((dst[dstOffset + i]) & 0xff);

				byte ida = (byte)((dr * da + 127) >> 8);
				byte idr = (byte)((dg * da + 127) >> 8);
				byte idg = (byte)((db * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				dr = (byte)((Math.Max(pa * da, ida * a) + pa * recipa + ida * recip + 127) >> 8);
				dg = (byte)((Math.Max(pr1 * da, idr * a) + pr1 * recipa + idr * recip + 127) >> 8);
				db = (byte)((Math.Max(pg1 * da, idg * a) + pg1 * recipa + idg * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				dst[dstOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
			}
		}

		/// <summary>
		/// Both arrays hold 4 bytes per pixel in B, G, R, A order, with offsets counted in bytes.
		/// The mask still advances one byte per pixel.
		/// </summary>
		internal override void BlendRgba (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte b = src[srcOffset + 4 * i];
				byte g = src[srcOffset + 4 * i + 1];
				byte r = src[srcOffset + 4 * i + 2];
				byte a = src[srcOffset + 4 * i + 3];

				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb = (byte)((b * a + 127) >> 8);
				byte pg = (byte)((g * a + 127) >> 8);
				byte pr = (byte)((r * a + 127) >> 8);

				byte db = dst[dstOffset + 4 * i];
				byte dg = dst[dstOffset + 4 * i + 1];
				byte dr = dst[dstOffset + 4 * i + 2];
				byte da = dst[dstOffset + 4 * i + 3];

				byte idb = (byte)((db * da + 127) >> 8);
				byte idg = (byte)((dg * da + 127) >> 8);
				byte idr = (byte)((dr * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				// Applies the same lighten formula per channel. The results go back into the slots
				// they were read from.
				db = (byte)((Math.Max(pb * da, idb * a) + pb * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg * da, idg * a) + pg * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr * da, idr * a) + pr * recipa + idr * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				dst[dstOffset + 4 * i] = db;
				dst[dstOffset + 4 * i + 1] = dg;
				dst[dstOffset + 4 * i + 2] = dr;
				dst[dstOffset + 4 * i + 3] = da;
			}
		}

		/// <summary>
		/// Bits 16–23 of colour feed byte 0 (blue) and bits 0–7 feed byte 2 (red).
		/// </summary>
		internal override void BlendRgba (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte pb = (byte)((color >> 16) & 0xff);
			byte pg = (byte)((color >> 8) & 0xff);
			byte pr = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte a = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb1 = (byte)((pb * a + 127) >> 8);
				byte pg1 = (byte)((pg * a + 127) >> 8);
				byte pr1 = (byte)((pr * a + 127) >> 8);

				byte db = dst[dstOffset + 4 * i];
				byte dg = dst[dstOffset + 4 * i + 1];
				byte dr = dst[dstOffset + 4 * i + 2];
				byte da = dst[dstOffset + 4 * i + 3];

				byte idb = (byte)((db * da + 127) >> 8);
				byte idg = (byte)((dg * da + 127) >> 8);
				byte idr = (byte)((dr * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb1 * da, idb * a) + pb1 * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg1 * da, idg * a) + pg1 * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr1 * da, idr * a) + pr1 * recipa + idr * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				dst[dstOffset + 4 * i] = db;
				dst[dstOffset + 4 * i + 1] = dg;
				dst[dstOffset + 4 * i + 2] = dr;
				dst[dstOffset + 4 * i + 3] = da;
			}
		}

		/// <summary>
		/// Treats the destination as fully opaque: isrc stands in for the destination alpha, and
		/// byte 3 of dst is neither read nor written.
		/// </summary>
		internal override void BlendRgb (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte isrc = 255;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte pb1 = src[srcOffset + 4 * i];
				byte pg1 = src[srcOffset + 4 * i + 1];
				byte pr1 = src[srcOffset + 4 * i + 2];
				byte a = src[srcOffset + 4 * i + 3];

				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb = (byte)((pb1 * a + 127) >> 8);
				byte pg = (byte)((pg1 * a + 127) >> 8);
				byte pr = (byte)((pr1 * a + 127) >> 8);

				byte db = dst[dstOffset + 4 * i];
				byte dg = dst[dstOffset + 4 * i + 1];
				byte dr = dst[dstOffset + 4 * i + 2];

				byte idb = (byte)((db * isrc + 127) >> 8);
				byte idg = (byte)((dg * isrc + 127) >> 8);
				byte idr = (byte)((dr * isrc + 127) >> 8);
				// recipa is 0, so the source-only term drops out. With pb=100, a=128 and db=80
				// (idb=80), this gives (25500 + 80·127 + 127)>>8 = 139.
				byte recipa = (byte)(255 - isrc);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb * isrc, idb * a) + pb * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg * isrc, idg * a) + pg * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr * isrc, idr * a) + pr * recipa + idr * recip + 127) >> 8);

				dst[dstOffset + 4 * i] = db;
				dst[dstOffset + 4 * i + 1] = dg;
				dst[dstOffset + 4 * i + 2] = dr;
			}
		}

		/// <summary>
		/// Blends a packed colour over an opaque 4-byte destination. Bits 16–23 go to byte 0 and
		/// bits 0–7 to byte 2.
		/// </summary>
		internal override void BlendRgb (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte isrc = 255;

			byte pm = (byte)((color >> 16) & 0xff);
			byte pr = (byte)((color >> 8) & 0xff);
			byte pg = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				// Reset on each pixel because the mask rescales it.
				byte a = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb = (byte)((pm * a + 127) >> 8);
				byte pg1 = (byte)((pr * a + 127) >> 8);
				byte pr1 = (byte)((pg * a + 127) >> 8);

				byte db = dst[dstOffset + 4 * i];
				byte dg = dst[dstOffset + 4 * i + 1];
				byte dr = dst[dstOffset + 4 * i + 2];

				byte idb = (byte)((db * isrc + 127) >> 8);
				byte idg = (byte)((dg * isrc + 127) >> 8);
				byte idr = (byte)((dr * isrc + 127) >> 8);
				byte recipa = (byte)(255 - isrc);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb * isrc, idb * a) + pb * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg1 * isrc, idg * a) + pg1 * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr1 * isrc, idr * a) + pr1 * recipa + idr * recip + 127) >> 8);

				dst[dstOffset + 4 * i] = db;
				dst[dstOffset + 4 * i + 1] = dg;
				dst[dstOffset + 4 * i + 2] = dr;
			}
		}

		/// <summary>
		/// Takes byte 0 of each 4-byte source pixel as the value and byte 3 as its alpha, and
		/// writes one byte per pixel into dst.
		/// </summary>
		internal override void BlendGray (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte isrc = 255;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte pm = src[srcOffset + 4 * i];
				byte a = src[srcOffset + 4 * i + 3];

				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((pm * a + 127) >> 8);

				byte m = dst[dstOffset + i];
				byte ima = (byte)((m * isrc + 127) >> 8);
				// ida is 0 because isrc is 255, so only the max term and the destination term
				// remain.
				byte ida = (byte)(255 - isrc);
				byte recipa = (byte)(255 - a);

				m = (byte)((Math.Max(pa * isrc, ima * a) + pa * ida + ima * recipa + 127) >> 8);
				dst[dstOffset + i] = m;
			}
		}

		/// <summary>
		/// In this overload the low byte of colour is the gray value and the top byte acts as
		/// alpha, scaled by the mask.
		/// </summary>
		internal override void BlendGray (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte isrc = 255;
			byte a = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte pm = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 255)
				{
					pm = (byte)((pm * mask[maskOffset + i] + 127) >> 8);
				}

				// The pixel is skipped once the scaled alpha rounds to zero.
				if (pm == 0)
				{
					continue;
				}

				byte pa = (byte)((a * pm + 127) >> 8);

				byte m = dst[dstOffset + i];
				byte ima = (byte)((m * isrc + 127) >> 8);
				byte ida = (byte)(255 - isrc);
				byte recipa = (byte)(255 - pm);

				m = (byte)((Math.Max(pa * isrc, ima * pm) + pa * ida + ima * recipa + 127) >> 8);
				dst[dstOffset + i] = m;
			}
		}

		/// <summary>
		/// Both arrays hold two bytes per pixel, the value and then its alpha. The destination
		/// alpha takes part in the blend here, unlike the opaque gray overloads.
		/// </summary>
		internal override void BlendGrayAlpha (byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte pm = src[srcOffset + 2 * i];
				byte a = src[srcOffset + 2 * i + 1];

				if (mask[maskOffset + i] < 255)
				{
					a = (byte)((a * mask[maskOffset + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((pm * a + 127) >> 8);

				byte m = dst[dstOffset + 2 * i];
				byte da = dst[dstOffset + 2 * i + 1];

				byte im = (byte)((m * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				m = (byte)((Math.Max(pa * da, im * a) + pa * recipa + im * recip + 127) >> 8);
				// The alpha union keeps the result at least as opaque as either input: a=128 with
				// da=128 gives 192.
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				dst[dstOffset + 2 * i] = m;
				dst[dstOffset + 2 * i + 1] = da;
			}
		}

		/// <summary>
		/// Takes the gray value from the low byte of colour and the alpha from the top byte, as the
		/// other gray colour overload does.
		/// </summary>
		internal override void BlendGrayAlpha (byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a = (byte)(color & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] <= 0)
				{
					continue;
				}

				byte pm = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 255)
				{
					pm = (byte)((pm * mask[maskOffset + i] + 127) >> 8);
				}

				if (pm == 0)
				{
					continue;
				}

				byte pa = (byte)((a * pm + 127) >> 8);

				byte m = dst[dstOffset + 2 * i];
				byte da = dst[dstOffset + 2 * i + 1];

				byte im = (byte)((m * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - pm);

				m = (byte)((Math.Max(pa * da, im * pm) + pa * recipa + im * recip + 127) >> 8);
				// The union uses the mask-scaled alpha pm, since pm plays the alpha role in this
				// overload.
				da = (byte)Math.Min(255, pm + da - ((pm * da + 127) >> 8));

				dst[dstOffset + 2 * i] = m;
				dst[dstOffset + 2 * i + 1] = da;
			}
		}
	}
}
