/*
 * Composites a source onto destination pixels with a per-channel rule chosen by comparing twice
 * the source channel with the source alpha. Darker source channels take a scaled product with the
 * destination; lighter ones take a screen-like term built from the differences to each alpha. Both
 * rules add each side's uncovered part. The overloads cover the same five pixel layouts as the
 * other blend in this namespace: packed ARGB ints, 4-byte R,G,B,A, opaque 3-byte RGB, opaque
 * 1-byte gray and 2-byte gray plus alpha. Each overload takes either a source buffer or one packed
 * colour. A zero mask byte or zero scaled source alpha leaves a pixel untouched.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Hard light blending of a source onto the destination pixels.
	/// </summary>
	internal class QueueCollection : ViewCollection
	{

		public QueueCollection()
		{
		}

		/// <summary>
		/// Packed int pixels on both sides, with alpha in the top byte. Buffers need count entries
		/// past their positions and mask needs count bytes past maskPos.
		/// </summary>
		internal override void AttachEditor(int[] dst, int dstPos, int count, int[] src, int srcPos, byte[] mask, int maskPos)
		{
			byte sa, sr, sg, sb; // source
			byte da, dr, dg, db; // destination

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((src[srcPos + i] >> 24) & 0xff);
					sr = (byte)((src[srcPos + i] >> 16) & 0xff);
					sg = (byte)((src[srcPos + i] >> 8) & 0xff);
					sb = (byte)(src[srcPos + i] & 0xff);

					// The mask scales the colour channels as well as alpha, because the blend
					// below uses the source channels as they stand against sa, with no separate
					// premultiply step. For example, sr 200 with mask 128 becomes (25600 + 255) >>
					// 8 = 100.
					if (mask[maskPos + i] < 0xff)
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sr = (byte)((sr * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
						sb = (byte)((sb * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					da = (byte)((dst[dstPos + i] >> 24) & 0xff);
					dr = (byte)((dst[dstPos + i] >> 16) & 0xff);
					dg = (byte)((dst[dstPos + i] >> 8) & 0xff);
					db = (byte)(dst[dstPos + i] & 0xff);

					// Destination channels are used directly against da, without premultiplying
					// first.
					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					// sa*da is the full-intensity product. It is the starting point that the
					// second branch subtracts the scaled differences from.
					int alpha = sa * da;

					// With 2*sr < sa the channel is 2*sr*dr plus the uncovered parts, so both
					// opaque with sr 100 and dr 200 gives 40000 >> 8 = 156. Otherwise it is sa*da
					// - 2*(da-dr)*(sa-sr) plus those parts, so sr 200 and dr 100 give (65025 -
					// 17050 + 255) >> 8 = 188. Only the second operand of the conditional includes
					// the + 0xff before the shift.
					dr = (byte)(((2 * sr < sa) ? (2 * sr * dr + sr * invDa + dr * invSa) :
						alpha - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xff) >> 8);
					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);
					db = (byte)(((2 * sb < sa) ? (2 * sb * db + sb * invDa + db * invSa) :
						alpha - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xff) >> 8);
					// The new alpha is the union coverage sa + da - sa*da/255.
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
				}// for i
			}
		}

		/// <summary>
		/// A single packed ARGB colour blended onto packed int pixels. The colour is unpacked every
		/// pixel because the mask scaling overwrites all four source values.
		/// </summary>
		internal override void AttachEditor(int[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			byte sa, sr, sg, sb; // source
			byte da, dr, dg, db; // destination

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 24) & 0xff);
					sr = (byte)((color >> 16) & 0xff);
					sg = (byte)((color >> 8) & 0xff);
					sb = (byte)(color & 0xff);

					if (mask[maskPos + i] < 0xff)
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sr = (byte)((sr * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
						sb = (byte)((sb * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					da = (byte)((dst[dstPos + i] >> 24) & 0xff);
					dr = (byte)((dst[dstPos + i] >> 16) & 0xff);
					dg = (byte)((dst[dstPos + i] >> 8) & 0xff);
					db = (byte)(dst[dstPos + i] & 0xff);

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dr = (byte)(((2 * sr < sa) ? (2 * sr * dr + sr * invDa + dr * invSa) :
						alpha - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xff) >> 8);
					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);
					db = (byte)(((2 * sb < sa) ? (2 * sb * db + sb * invDa + db * invSa) :
						alpha - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
				}// for i
			}
		}

		/// <summary>
		/// Byte-array variant with 4 bytes per pixel in R,G,B,A order for source and destination,
		/// stepping both offsets by 4*i.
		/// </summary>
		internal override void AttachEditor(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			byte sa, sr, sg, sb; // source
			byte da, dr, dg, db; // destination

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
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sr = (byte)((sr * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
						sb = (byte)((sb * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					dr = dst[dstPos + 4 * i];
					dg = dst[dstPos + 4 * i + 1];
					db = dst[dstPos + 4 * i + 2];
					da = dst[dstPos + 4 * i + 3];

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dr = (byte)(((2 * sr < sa) ? (2 * sr * dr + sr * invDa + dr * invSa) :
						alpha - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xff) >> 8);
					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);
					db = (byte)(((2 * sb < sa) ? (2 * sb * db + sb * invDa + db * invSa) :
						alpha - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + 4 * i] = dr;
					dst[dstPos + 4 * i + 1] = dg;
					dst[dstPos + 4 * i + 2] = db;
					dst[dstPos + 4 * i + 3] = da;
				}// for i
			}
		}

		/// <summary>
		/// A single packed ARGB colour blended onto 4-byte R,G,B,A destination pixels, with the
		/// destination alpha updated.
		/// </summary>
		internal override void AttachEditor(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			byte sa, sr, sg, sb; // source
			byte da, dr, dg, db; // destination

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 24) & 0xff);
					sr = (byte)((color >> 16) & 0xff);
					sg = (byte)((color >> 8) & 0xff);
					sb = (byte)(color & 0xff);

					if (mask[maskPos + i] < 0xff)
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sr = (byte)((sr * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
						sb = (byte)((sb * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					dr = dst[dstPos + 4 * i];
					dg = dst[dstPos + 4 * i + 1];
					db = dst[dstPos + 4 * i + 2];
					da = dst[dstPos + 4 * i + 3];

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dr = (byte)(((2 * sr < sa) ? (2 * sr * dr + sr * invDa + dr * invSa) :
						alpha - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xff) >> 8);
					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);
					db = (byte)(((2 * sb < sa) ? (2 * sb * db + sb * invDa + db * invSa) :
						alpha - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xff) >> 8);
					da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

					dst[dstPos + 4 * i] = dr;
					dst[dstPos + 4 * i + 1] = dg;
					dst[dstPos + 4 * i + 2] = db;
					dst[dstPos + 4 * i + 3] = da;
				}// for i
			}
		}

		/// <summary>
		/// Blends 4-byte R,G,B,A source pixels onto opaque 3-byte RGB pixels. With da fixed at 255,
		/// invDa is 0 and alpha is sa*255. The destination's uncovered term vanishes and only the
		/// source-side remainder dr*invSa stays, and no alpha is stored.
		/// </summary>
		internal override void CloneStore(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sr, sg, sb; // source
			byte dr, dg, db; // destination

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
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sr = (byte)((sr * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
						sb = (byte)((sb * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					dr = dst[dstPos + 3 * i];
					dg = dst[dstPos + 3 * i + 1];
					db = dst[dstPos + 3 * i + 2];

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dr = (byte)(((2 * sr < sa) ? (2 * sr * dr + sr * invDa + dr * invSa) :
						alpha - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xff) >> 8);
					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);
					db = (byte)(((2 * sb < sa) ? (2 * sb * db + sb * invDa + db * invSa) :
						alpha - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xff) >> 8);

					dst[dstPos + 3 * i] = dr;
					dst[dstPos + 3 * i + 1] = dg;
					dst[dstPos + 3 * i + 2] = db;
				}// for i
			}
		}

		/// <summary>
		/// A single packed ARGB colour blended onto opaque 3-byte RGB destination pixels.
		/// </summary>
		internal override void CloneStore(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sr, sg, sb; // source
			byte dr, dg, db; // destination

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 24) & 0xff);
					sr = (byte)((color >> 16) & 0xff);
					sg = (byte)((color >> 8) & 0xff);
					sb = (byte)(color & 0xff);

					if (mask[maskPos + i] < 0xff)
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sr = (byte)((sr * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
						sb = (byte)((sb * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					dr = dst[dstPos + 3 * i];
					dg = dst[dstPos + 3 * i + 1];
					db = dst[dstPos + 3 * i + 2];

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dr = (byte)(((2 * sr < sa) ? (2 * sr * dr + sr * invDa + dr * invSa) :
						alpha - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 0xff) >> 8);
					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);
					db = (byte)(((2 * sb < sa) ? (2 * sb * db + sb * invDa + db * invSa) :
						alpha - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 0xff) >> 8);

					dst[dstPos + 3 * i] = dr;
					dst[dstPos + 3 * i + 1] = dg;
					dst[dstPos + 3 * i + 2] = db;
				}// for i
			}
		}

		/// <summary>
		/// Blends 2-byte gray-then-alpha source pixels onto 1-byte opaque gray pixels. The mask
		/// scales the gray along with the alpha, as in the colour variants.
		/// </summary>
		internal override void JoinLine(byte[] dst, int dstPos, int count, byte[] src, int srcPos, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sg; // source alpha and gray
			byte dg; // destination gray

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sg = src[srcPos + 2 * i];
					sa = src[srcPos + 2 * i + 1];

					if (mask[maskPos + i] < 0xff)
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					dg = dst[dstPos + i];

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);

					dst[dstPos + i] = dg;
				}// for i
			}
		}

		/// <summary>
		/// The gray colour comes from the low byte and its alpha from bits 8-15 of color. Both are
		/// reloaded each pixel because the mask scaling overwrites them.
		/// </summary>
		internal override void JoinLine(byte[] dst, int dstPos, int count, int color, byte[] mask, int maskPos)
		{
			const byte da = 0xff; // destination is opaque
			byte sa, sg; // source alpha and gray
			byte dg; // destination gray

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (0 == mask[maskPos + i])
						continue; // check next pixel

					sa = (byte)((color >> 8) & 0xff);
					sg = (byte)(color & 0xff);

					if (mask[maskPos + i] < 0xff)
					{
						sa = (byte)((sa * mask[maskPos + i] + 0xff) >> 8);
						sg = (byte)((sg * mask[maskPos + i] + 0xff) >> 8);
					}
					if (sa == 0)
						continue; // check next pixel

					dg = dst[dstPos + i];

					byte invDa = (byte)(0xff - da);
					byte invSa = (byte)(0xff - sa);
					int alpha = sa * da;

					dg = (byte)(((2 * sg < sa) ? (2 * sg * dg + sg * invDa + dg * invSa) :
						alpha - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 0xff) >> 8);

					dst[dstPos + i] = dg;
				}// for i
			}
		}
	} // class
}
