/*
 * Composites a source onto destination pixels by keeping, per colour channel, the lighter of two
 * alpha-weighted values and adding the parts of each pixel that the other does not cover. The
 * source is either a per-pixel buffer or one packed colour. Each overload handles one pixel
 * layout: packed ARGB ints, 4-byte R,G,B,A, 3-byte opaque RGB, 1-byte opaque gray, or 2-byte gray
 * plus alpha. Every method walks count pixels from the given offsets, reading one mask byte per
 * pixel. A zero mask byte, or a source alpha that the mask scales to zero, leaves that destination
 * pixel unchanged. The methods hold no fields and share only the per-pixel arithmetic.
 */
using System;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Lighten blending of a source onto the destination pixels.
	/// </summary>
	internal class ActionLoader : ViewCollection
	{

		public ActionLoader()
		{
		}

		/// <summary>
		/// Blends packed int pixels onto packed int pixels, with alpha in bits 24-31, red 16-23,
		/// green 8-15 and blue 0-7. dst and src need count entries past their positions and mask
		/// needs count bytes past maskPos. No length is checked beyond the array bounds checks.
		/// </summary>
		internal override void AttachEditor(int[] dst, int dstPos, int count, int[] src, int srcPos, byte[] mask, int maskPos)
		{
			byte sa, sr, sg, sb; // source
			byte srp, sgp, sbp; // source, premultiplied
			byte da, dr, dg, db; // destination
			byte drp, dgp, dbp; // destination, premultiplied

			// Inside unchecked, the (byte) narrowings keep the low 8 bits instead of throwing when
			// the project builds with overflow checking on.
			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					// A zero mask byte means the pixel is outside the painted area, so neither
					// array is read for it.
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((src[srcPos + i] >> 24) & 0xff);
					sr = (byte)((src[srcPos + i] >> 16) & 0xff);
					sg = (byte)((src[srcPos + i] >> 8) & 0xff);
					sb = (byte)(src[srcPos + i] & 0xff);

					// The mask scales only the alpha here, because the colour channels are
					// premultiplied by this scaled alpha just below. For example, sa 255 with mask
					// 128 gives (32640 + 255) >> 8 = 128.
					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					// A fully transparent source cannot change the destination, so the write is
					// skipped. The destination alpha also stays as it was.
					if (sa == 0)
						continue; // check next pixel

					// Premultiplies by alpha with the divide-by-255 approximation (x + 255) >> 8.
					// For example, sr 200 and sa 128 give (25600 + 255) >> 8 = 100.
					srp = (byte)((sr * sa + 0xff) >> 8);
					sgp = (byte)((sg * sa + 0xff) >> 8);
					sbp = (byte)((sb * sa + 0xff) >> 8);

					da = (byte)((dst[dstPos + i] >> 24) & 0xff);
					dr = (byte)((dst[dstPos + i] >> 16) & 0xff);
					dg = (byte)((dst[dstPos + i] >> 8) & 0xff);
					db = (byte)(dst[dstPos + i] & 0xff);

					// The destination colour is weighted by its own alpha, so the two sides can be
					// compared in the same terms.
					drp = (byte)((dr * da + 0xff) >> 8);
					dgp = (byte)((dg * da + 0xff) >> 8);
					dbp = (byte)((db * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					// The shared term max(srp*da, drp*sa) keeps the lighter channel where both
					// pixels overlap. srp*invDa and drp*invSa add each side's uncovered part. For
					// example, both opaque with sr 200 and dr 100 gives (max(51000, 25500) + 255)
					// >> 8 = 200.
					dr = (byte)((Math.Max(srp * da, drp * sa) + srp * invDa + drp * invSa + 0xff) >> 8);
					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					db = (byte)((Math.Max(sbp * da, dbp * sa) + sbp * invDa + dbp * invSa + 0xff) >> 8);
					// The resulting alpha is sa + da - sa*da/255, the coverage of either pixel.
					// For example, sa 128 and da 128 give 256 - 64 = 192.
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					// A da of 128 or more makes the packed int negative. That is expected, because
					// the alpha occupies the sign bit.
					dst[dstPos + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
				}// for i
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour as the source for every pixel. Red, green and
		/// blue are unpacked once before the loop.
		/// </summary>
		internal override void AttachEditor(int[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			byte sa; // source alpha
			byte srp, sgp, sbp; // source, premultiplied
			byte da, dr, dg, db; // destination
			byte drp, dgp, dbp; // destination, premultiplied

			byte sr = (byte)((color >> 16) & 0xff);
			byte sg = (byte)((color >> 8) & 0xff);
			byte sb = (byte)(color & 0xff);

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					// Alpha is reloaded each pixel because the mask scaling below overwrites sa.
					sa = (byte)((color >> 24) & 0xff);

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					srp = (byte)((sr * sa + 0xff) >> 8);
					sgp = (byte)((sg * sa + 0xff) >> 8);
					sbp = (byte)((sb * sa + 0xff) >> 8);

					da = (byte)((dst[dstPos + i] >> 24) & 0xff);
					dr = (byte)((dst[dstPos + i] >> 16) & 0xff);
					dg = (byte)((dst[dstPos + i] >> 8) & 0xff);
					db = (byte)(dst[dstPos + i] & 0xff);

					drp = (byte)((dr * da + 0xff) >> 8);
					dgp = (byte)((dg * da + 0xff) >> 8);
					dbp = (byte)((db * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dr = (byte)((Math.Max(srp * da, drp * sa) + srp * invDa + drp * invSa + 0xff) >> 8);
					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					db = (byte)((Math.Max(sbp * da, dbp * sa) + sbp * invDa + dbp * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
				}// for i
			}
		}

		/// <summary>
		/// Byte-array variant with 4 bytes per pixel in R,G,B,A order for both source and
		/// destination, so both offsets advance by 4*i. Note that this differs from the int layout,
		/// where alpha is the high byte.
		/// </summary>
		internal override void AttachEditor(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			byte sa, sr, sg, sb; // source
			byte srp, sgp, sbp; // source, premultiplied
			byte da, dr, dg, db; // destination
			byte drp, dgp, dbp; // destination, premultiplied

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sr = src[srcPos + 4 * i];
					sg = src[srcPos + 4 * i + 1];
					sb = src[srcPos + 4 * i + 2];
					sa = src[srcPos + 4 * i + 3];

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					srp = (byte)((sr * sa + 0xff) >> 8);
					sgp = (byte)((sg * sa + 0xff) >> 8);
					sbp = (byte)((sb * sa + 0xff) >> 8);

					dr = dst[dstPos + 4 * i];
					dg = dst[dstPos + 4 * i + 1];
					db = dst[dstPos + 4 * i + 2];
					da = dst[dstPos + 4 * i + 3];

					drp = (byte)((dr * da + 0xff) >> 8);
					dgp = (byte)((dg * da + 0xff) >> 8);
					dbp = (byte)((db * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dr = (byte)((Math.Max(srp * da, drp * sa) + srp * invDa + drp * invSa + 0xff) >> 8);
					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					db = (byte)((Math.Max(sbp * da, dbp * sa) + sbp * invDa + dbp * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + 4 * i] = dr;
					dst[dstPos + 4 * i + 1] = dg;
					dst[dstPos + 4 * i + 2] = db;
					dst[dstPos + 4 * i + 3] = da;
				}// for i
			}
		}

		/// <summary>
		/// A single packed ARGB colour blended onto 4-byte R,G,B,A destination pixels. The
		/// destination alpha is updated as in the other 4-channel variants.
		/// </summary>
		internal override void AttachEditor(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			byte sa; // source alpha
			byte srp, sgp, sbp; // source, premultiplied
			byte da, dr, dg, db; // destination
			byte drp, dgp, dbp; // destination, premultiplied

			byte sr = (byte)((color >> 16) & 0xff);
			byte sg = (byte)((color >> 8) & 0xff);
			byte sb = (byte)(color & 0xff);

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 24) & 0xff);

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					srp = (byte)((sr * sa + 0xff) >> 8);
					sgp = (byte)((sg * sa + 0xff) >> 8);
					sbp = (byte)((sb * sa + 0xff) >> 8);

					dr = dst[dstPos + 4 * i];
					dg = dst[dstPos + 4 * i + 1];
					db = dst[dstPos + 4 * i + 2];
					da = dst[dstPos + 4 * i + 3];

					drp = (byte)((dr * da + 0xff) >> 8);
					dgp = (byte)((dg * da + 0xff) >> 8);
					dbp = (byte)((db * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dr = (byte)((Math.Max(srp * da, drp * sa) + srp * invDa + drp * invSa + 0xff) >> 8);
					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					db = (byte)((Math.Max(sbp * da, dbp * sa) + sbp * invDa + dbp * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + 4 * i] = dr;
					dst[dstPos + 4 * i + 1] = dg;
					dst[dstPos + 4 * i + 2] = db;
					dst[dstPos + 4 * i + 3] = da;
				}// for i
			}
		}

		/// <summary>
		/// Blends 4-byte R,G,B,A source pixels onto 3-byte RGB destination pixels that are treated
		/// as fully opaque. The offsets therefore advance by 4*i and 3*i, and no alpha is written
		/// back.
		/// </summary>
		internal override void CloneStore(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sr, sg, sb; // source
			byte srp, sgp, sbp; // source, premultiplied
			byte dr, dg, db; // destination
			byte drp, dgp, dbp; // destination, premultiplied

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sr = src[srcPos + 4 * i];
					sg = src[srcPos + 4 * i + 1];
					sb = src[srcPos + 4 * i + 2];
					sa = src[srcPos + 4 * i + 3];

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					srp = (byte)((sr * sa + 0xff) >> 8);
					sgp = (byte)((sg * sa + 0xff) >> 8);
					sbp = (byte)((sb * sa + 0xff) >> 8);

					dr = dst[dstPos + 3 * i];
					dg = dst[dstPos + 3 * i + 1];
					db = dst[dstPos + 3 * i + 2];

					// With da fixed at 255, (d*255 + 255) >> 8 equals d for every byte value, so
					// drp is just dr. For example, d 100 gives 25755 >> 8 = 100.
					drp = (byte)((dr * da + 0xff) >> 8);
					dgp = (byte)((dg * da + 0xff) >> 8);
					dbp = (byte)((db * da + 0xff) >> 8);

					// invDa is 0, so the srp*invDa terms below vanish. Each channel becomes
					// (max(srp*255, dr*sa) + dr*(255 - sa) + 255) >> 8.
					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dr = (byte)((Math.Max(srp * da, drp * sa) + srp * invDa + drp * invSa + 0xff) >> 8);
					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					db = (byte)((Math.Max(sbp * da, dbp * sa) + sbp * invDa + dbp * invSa + 0xff) >> 8);

					dst[dstPos + 3 * i] = dr;
					dst[dstPos + 3 * i + 1] = dg;
					dst[dstPos + 3 * i + 2] = db;
				}// for i
			}
		}

		/// <summary>
		/// A single packed ARGB colour blended onto opaque 3-byte RGB destination pixels. The
		/// colour's red, green and blue are unpacked once and its alpha per pixel.
		/// </summary>
		internal override void CloneStore(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa; // source alpha
			byte srp, sgp, sbp; // source, premultiplied
			byte dr, dg, db; // destination
			byte drp, dgp, dbp; // destination, premultiplied

			byte sr = (byte)((color >> 16) & 0xff);
			byte sg = (byte)((color >> 8) & 0xff);
			byte sb = (byte)(color & 0xff);

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 24) & 0xff);

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					srp = (byte)((sr * sa + 0xff) >> 8);
					sgp = (byte)((sg * sa + 0xff) >> 8);
					sbp = (byte)((sb * sa + 0xff) >> 8);

					dr = dst[dstPos + 3 * i];
					dg = dst[dstPos + 3 * i + 1];
					db = dst[dstPos + 3 * i + 2];

					drp = (byte)((dr * da + 0xff) >> 8);
					dgp = (byte)((dg * da + 0xff) >> 8);
					dbp = (byte)((db * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dr = (byte)((Math.Max(srp * da, drp * sa) + srp * invDa + drp * invSa + 0xff) >> 8);
					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					db = (byte)((Math.Max(sbp * da, dbp * sa) + sbp * invDa + dbp * invSa + 0xff) >> 8);

					dst[dstPos + 3 * i] = dr;
					dst[dstPos + 3 * i + 1] = dg;
					dst[dstPos + 3 * i + 2] = db;
				}// for i
			}
		}

		/// <summary>
		/// Blends 2-byte gray-then-alpha source pixels onto 1-byte opaque gray destination pixels,
		/// so the source offset advances by 2*i and the destination by i.
		/// </summary>
		internal override void JoinLine(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sg, sgp; // source alpha, gray and premultiplied gray
			byte dg, dgp; // destination gray and premultiplied gray

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sg = src[srcPos + 2 * i];
					sa = src[srcPos + 2 * i + 1];

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					sgp = (byte)((sg * sa + 0xff) >> 8);
					dg = dst[dstPos + i];
					dgp = (byte)((dg * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);

					dst[dstPos + i] = dg;
				}// for i
			}
		}

		/// <summary>
		/// The gray colour is taken from the low byte and its alpha from bits 8-15. Any higher bits
		/// of color are ignored.
		/// </summary>
		internal override void JoinLine(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sgp; // source alpha and premultiplied gray
			byte dg, dgp; // destination gray and premultiplied gray

			byte sg = (byte)(color & 0xff);

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 8) & 0xff);

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					sgp = (byte)((sg * sa + 0xff) >> 8);
					dg = dst[dstPos + i];
					dgp = (byte)((dg * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);

					dst[dstPos + i] = dg;
				}// for i
			}
		}

		/// <summary>
		/// Gray with alpha on both sides, 2 bytes per pixel in gray-then-alpha order. Unlike the
		/// opaque gray variant, the destination alpha is read, used as a weight and written back as
		/// the union coverage.
		/// </summary>
		internal override void SortTeltanex(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			byte sa, sg, sgp; // source alpha, gray and premultiplied gray
			byte da, dg, dgp; // destination alpha, gray and premultiplied gray

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sg = src[srcPos + 2 * i];
					sa = src[srcPos + 2 * i + 1];

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					sgp = (byte)((sg * sa + 0xff) >> 8);
					dg = dst[dstPos + 2 * i];
					da = dst[dstPos + 2 * i + 1];
					dgp = (byte)((dg * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + 2 * i] = dg;
					dst[dstPos + 2 * i + 1] = da;
				}// for i
			}
		}

		/// <summary>
		/// Single gray colour, with gray in the low byte and alpha in bits 8-15, blended onto
		/// 2-byte gray-and-alpha destination pixels.
		/// </summary>
		internal override void SortTeltanex(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			byte sa, sgp; // source alpha and premultiplied gray
			byte da, dg, dgp; // destination alpha, gray and premultiplied gray

			byte sg = (byte)(color & 0xff);

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 8) & 0xff);

					if (mask[maskPos + i] < 0xff)
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
					if (sa == 0)
						continue; // check next pixel

					sgp = (byte)((sg * sa + 0xff) >> 8);
					dg = dst[dstPos + 2 * i];
					da = dst[dstPos + 2 * i + 1];
					dgp = (byte)((dg * da + 0xff) >> 8);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);

					dg = (byte)((Math.Max(sgp * da, dgp * sa) + sgp * invDa + dgp * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + 2 * i] = dg;
					dst[dstPos + 2 * i + 1] = da;
				}// for i
			}
		}
	} // class
}
