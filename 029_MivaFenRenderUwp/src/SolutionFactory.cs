/*
 * Blends spans of pixels onto a destination buffer under an 8-bit coverage mask, using the
 * soft-light formula from W3C Compositing and Blending Level 1, and overrides the four
 * RebuildCondition variants of TemplateDictionary. Sources come either per pixel or as one solid
 * color; destinations are either packed ARGB ints or RGBA byte quadruples. Each pixel is unpacked,
 * scaled by its mask value, blended per channel in doubles, rounded back to bytes and written in
 * place. The class holds no fields, so calls share no state and can come in any order.
 */
namespace MivaFen.Render.Uwp
{
	using System;

	// Premultiplied blending and painting operations.
	internal class SolutionFactory : TemplateDictionary
	{
		public SolutionFactory() : base()
		{
		}

		/// <summary>
		/// Blends count packed ARGB source ints onto count packed ARGB destination ints; only
		/// destination changes, and mask supplies one coverage byte per pixel.
		/// </summary>
		internal override void RebuildCondition(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte a, r, g, b;
			byte sa, sr, sg, sb;
			double nsa, nsr, nsg, nsb;
			double  da, dr, dg, db;
			int s, d;

			for (i = 0; i < count; i++)
			{
				// Zero coverage leaves the destination pixel untouched.
				if (mask[maskOffset + i] == 0) continue;
				s = source[sourceOffset + i];
				sa = (byte)((s >> 24) & 0xff);
				sr = (byte)((s >> 16) & 0xff);
				sg = (byte)((s >> 8) & 0xff);
				sb = (byte)(s & 0xff);

				//apply source mask
				double k = mask[maskOffset + i];
				// Dividing by 65025 (255 * 255) turns both the channel and the mask into fractions
				// at once; for example sr = 255 with mask 128 gives about 0.502.
				nsr = sr * k / 65025;
				nsg = sg * k / 65025;
				nsb = sb * k / 65025;
				nsa = sa * k / 65025;

				// A fully transparent source adds nothing, so the pixel is skipped before the
				// destination is read.
				if (nsa <= 0) continue;

				// The destination layout is alpha in the top byte, then red, green and blue.
				d = destination[destinationOffset + i];
				a = (byte)((d >> 24) & 0xff);
				r = (byte)((d >> 16) & 0xff);
				g = (byte)((d >> 8) & 0xff);
				b = (byte)(d & 0xff);

				//convert to doubles
				dr = r/255.0d;
				dg = g/255.0d;
				db = b/255.0d;
				// A zero destination alpha is read as 1.0 so the dr / da terms in the blend never
				// divide by zero.
				da = (a == 0 ? 1 : a)/255.0d;

				if (mask[maskOffset + i] < 255)
				{
					// The masked byte alpha, roughly sa * mask / 255 (sa 200 with mask 128 gives
					// 100), is used only in the alpha result; the color blend already used nsa.
					sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
				}

				//W3C Compositing and Blending Level 1
				if (2 * nsr < nsa)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa)) + nsr * (1 - da) + dr * (1 - nsa);
				else if (8 * dr <= da)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa) * (3 - (8 * dr / da))) + nsr * (1 - da) + dr * (1 - nsa);
				else
					dr = dr * nsa + (Math.Sqrt(dr / da) * da - dr) * (2 * nsr - nsa) + nsr * (1 - da) + dr * (1 - nsa);

				// Green and blue follow the same three soft-light branches as red: a dark source
				// (2 * channel < alpha) uses the first, a light source over a dark backdrop (8 *
				// backdrop <= da) uses the second, and otherwise the square-root term applies.
				if (2 * nsg < nsa)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa)) + nsg * (1 - da) + dg * (1 - nsa);
				else if (8 * dg <= da)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa) * (3 - (8 * dg / da))) + nsg * (1 - da) + dg * (1 - nsa);
				else
					dg = dg * nsa + (Math.Sqrt(dg / da) * da - dg) * (2 * nsg - nsa) + nsg * (1 - da) + dg * (1 - nsa);

				if (2 * nsb < nsa)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa)) + nsb * (1 - da) + db * (1 - nsa);
				else if (8 * db <= da)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa) * (3 - (8 * db / da))) + nsb * (1 - da) + db * (1 - nsa);
				else
					db = db * nsa + (Math.Sqrt(db / da) * da - db) * (2 * nsb - nsa) + nsb * (1 - da) + db * (1 - nsa);

				//convert to bytes
				r = (byte)(dr * 255.0 + 0.5);
				g = (byte)(dg * 255.0 + 0.5);
				b = (byte)(db * 255.0 + 0.5);
				// Alpha is a source-over union, sa + a - sa * a / 255 in integer form; sa 128 over
				// a 128 gives 192, and 255 over 255 stays 255, so the byte cast cannot wrap.
				a = (byte)(sa + a - ((sa * a + 255) >> 8));
				// Packs back into the same ARGB order the pixel was read in.
				destination[destinationOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Same blend as the per-pixel ARGB overload, but every pixel takes the one packed ARGB
		/// color.
		/// </summary>
		internal override void RebuildCondition(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			int i;
			byte a, r, g, b;
			byte sa, sr, sg, sb, ma;
			double nsa, nsr, nsg, nsb;
			double  da, dr, dg, db;
			int d;

			// The color is unpacked once before the loop and reused for every pixel.
			sa = (byte)((color >> 24) & 0xff);
			sr = (byte)((color >> 16) & 0xff);
			sg = (byte)((color >> 8) & 0xff);
			sb = (byte)(color & 0xff);

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0) continue;

				//apply source mask
				double k = mask[maskOffset + i];
				nsr = sr * k / 65025;
				nsg = sg * k / 65025;
				nsb = sb * k / 65025;
				nsa = sa * k / 65025;

				if (nsa <= 0) continue;

				d = destination[destinationOffset + i];
				a = (byte)((d >> 24) & 0xff);
				r = (byte)((d >> 16) & 0xff);
				g = (byte)((d >> 8) & 0xff);
				b = (byte)(d & 0xff);

				//convert to doubles
				dr = r/255.0d;
				dg = g/255.0d;
				db = b/255.0d;
				da = (a == 0 ? 1 : a)/255.0d;

				// Masked alpha goes into ma rather than sa because sa is shared by all iterations;
				// overwriting it would compound the mask from pixel to pixel.
				ma = sa;
				if (mask[maskOffset + i] < 255)
				{
					ma = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
				}

				//W3C Compositing and Blending Level 1
				if (2 * nsr < nsa)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa)) + nsr * (1 - da) + dr * (1 - nsa);
				else if (8 * dr <= da)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa) * (3 - (8 * dr / da))) + nsr * (1 - da) + dr * (1 - nsa);
				else
					dr = dr * nsa + (Math.Sqrt(dr / da) * da - dr) * (2 * nsr - nsa) + nsr * (1 - da) + dr * (1 - nsa);

				if (2 * nsg < nsa)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa)) + nsg * (1 - da) + dg * (1 - nsa);
				else if (8 * dg <= da)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa) * (3 - (8 * dg / da))) + nsg * (1 - da) + dg * (1 - nsa);
				else
					dg = dg * nsa + (Math.Sqrt(dg / da) * da - dg) * (2 * nsg - nsa) + nsg * (1 - da) + dg * (1 - nsa);

				if (2 * nsb < nsa)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa)) + nsb * (1 - da) + db * (1 - nsa);
				else if (8 * db <= da)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa) * (3 - (8 * db / da))) + nsb * (1 - da) + db * (1 - nsa);
				else
					db = db * nsa + (Math.Sqrt(db / da) * da - db) * (2 * nsb - nsa) + nsb * (1 - da) + db * (1 - nsa);

				//convert to bytes
				r = (byte)(dr * 255.0 + 0.5);
				g = (byte)(dg * 255.0 + 0.5);
				b = (byte)(db * 255.0 + 0.5);
				// Same source-over alpha union as the other overloads, using the per-pixel masked
				// alpha.
				a = (byte)(ma + a - ((ma * a + 255) >> 8));
				destination[destinationOffset + i] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Byte-buffer form of the per-pixel overload: each pixel is four bytes, so pixel i starts
		/// at offset + 4 * i in both source and destination, while the mask still advances one byte
		/// per pixel.
		/// </summary>
		internal override void RebuildCondition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			int i;
			byte a, r, g, b;
			byte sa, sr, sg, sb;
			double nsa, nsr, nsg, nsb;
			double  da, dr, dg, db;

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0) continue;
				// Byte pixels are stored red, green, blue, alpha, unlike the ARGB order of the int
				// overloads.
				sr = source[sourceOffset + 4 * i];
				sg = source[sourceOffset + 4 * i + 1];
				sb = source[sourceOffset + 4 * i + 2];
				sa = source[sourceOffset + 4 * i + 3];

				//apply source mask
				double k = mask[maskOffset + i];
				nsr = sr * k / 65025;
				nsg = sg * k / 65025;
				nsb = sb * k / 65025;
				nsa = sa * k / 65025;

				if (nsa <= 0) continue;

				// The destination uses the same RGBA byte order as the source.
				r = destination[destinationOffset + 4 * i];
				g = destination[destinationOffset + 4 * i + 1];
				b = destination[destinationOffset + 4 * i + 2];
				a = destination[destinationOffset + 4 * i + 3];

				//convert to doubles
				dr = r/255.0d;
				dg = g/255.0d;
				db = b/255.0d;
				da = (a == 0 ? 1 : a)/255.0d;

				if (mask[maskOffset + i] < 255)
				{
					// Masking sa here touches only the alpha written below; sa is reloaded from
					// the source each iteration, so it does not compound.
					sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
				}

				//W3C Compositing and Blending Level 1
				if (2 * nsr < nsa)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa)) + nsr * (1 - da) + dr * (1 - nsa);
				else if (8 * dr <= da)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa) * (3 - (8 * dr / da))) + nsr * (1 - da) + dr * (1 - nsa);
				else
					dr = dr * nsa + (Math.Sqrt(dr / da) * da - dr) * (2 * nsr - nsa) + nsr * (1 - da) + dr * (1 - nsa);

				if (2 * nsg < nsa)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa)) + nsg * (1 - da) + dg * (1 - nsa);
				else if (8 * dg <= da)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa) * (3 - (8 * dg / da))) + nsg * (1 - da) + dg * (1 - nsa);
				else
					dg = dg * nsa + (Math.Sqrt(dg / da) * da - dg) * (2 * nsg - nsa) + nsg * (1 - da) + dg * (1 - nsa);

				if (2 * nsb < nsa)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa)) + nsb * (1 - da) + db * (1 - nsa);
				else if (8 * db <= da)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa) * (3 - (8 * db / da))) + nsb * (1 - da) + db * (1 - nsa);
				else
					db = db * nsa + (Math.Sqrt(db / da) * da - db) * (2 * nsb - nsa) + nsb * (1 - da) + db * (1 - nsa);

				//convert to bytes
				r = (byte)(dr * 255.0 + 0.5);
				g = (byte)(dg * 255.0 + 0.5);
				b = (byte)(db * 255.0 + 0.5);
				a = (byte)(sa + a - ((sa * a + 255) >> 8));
				// The four channels go back to the slots they were read from.
				destination[destinationOffset + 4 * i] = r;
				destination[destinationOffset + 4 * i + 1] = g;
				destination[destinationOffset + 4 * i + 2] = b;
				destination[destinationOffset + 4 * i + 3] = a;
			}
		}

		/// <summary>
		/// Solid-color form for RGBA byte destinations: the color is packed ARGB, but each pixel is
		/// read and written as four RGBA bytes.
		/// </summary>
		internal override void RebuildCondition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			int i;
			byte a, r, g, b;
			byte sa, sr, sg, sb, ma;
			double nsa, nsr, nsg, nsb;
			double  da, dr, dg, db;

			sa = (byte)((color >> 24) & 0xff);
			sr = (byte)((color >> 16) & 0xff);
			sg = (byte)((color >> 8) & 0xff);
			// The packed color is split in ARGB order even though the destination bytes are RGBA.
			sb = (byte)((color >> 0) & 0xff);

			for (i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0) continue;

				//apply source mask
				double k = mask[maskOffset + i];
				nsr = sr * k / 65025;
				nsg = sg * k / 65025;
				nsb = sb * k / 65025;
				nsa = sa * k / 65025;

				if (nsa <= 0) continue;

				r = destination[destinationOffset + 4 * i];
				g = destination[destinationOffset + 4 * i + 1];
				b = destination[destinationOffset + 4 * i + 2];
				a = destination[destinationOffset + 4 * i + 3];

				//convert to doubles
				dr = r/255.0d;
				dg = g/255.0d;
				db = b/255.0d;
				da = (a == 0 ? 1 : a)/255.0d;

				ma = sa;
				if (mask[maskOffset + i] < 255)
				{
					// As in the int solid-color overload, ma keeps the shared sa unchanged across
					// iterations.
					ma = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
				}

				//W3C Compositing and Blending Level 1
				if (2 * nsr < nsa)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa)) + nsr * (1 - da) + dr * (1 - nsa);
				else if (8 * dr <= da)
					dr = dr * (nsa + (1 - dr / da) * (2 * nsr - nsa) * (3 - (8 * dr / da))) + nsr * (1 - da) + dr * (1 - nsa);
				else
					dr = dr * nsa + (Math.Sqrt(dr / da) * da - dr) * (2 * nsr - nsa) + nsr * (1 - da) + dr * (1 - nsa);

				if (2 * nsg < nsa)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa)) + nsg * (1 - da) + dg * (1 - nsa);
				else if (8 * dg <= da)
					dg = dg * (nsa + (1 - dg / da) * (2 * nsg - nsa) * (3 - (8 * dg / da))) + nsg * (1 - da) + dg * (1 - nsa);
				else
					dg = dg * nsa + (Math.Sqrt(dg / da) * da - dg) * (2 * nsg - nsa) + nsg * (1 - da) + dg * (1 - nsa);

				if (2 * nsb < nsa)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa)) + nsb * (1 - da) + db * (1 - nsa);
				else if (8 * db <= da)
					db = db * (nsa + (1 - db / da) * (2 * nsb - nsa) * (3 - (8 * db / da))) + nsb * (1 - da) + db * (1 - nsa);
				else
					db = db * nsa + (Math.Sqrt(db / da) * da - db) * (2 * nsb - nsa) + nsb * (1 - da) + db * (1 - nsa);

				//convert to bytes
				r = (byte)(dr * 255.0 + 0.5);
				g = (byte)(dg * 255.0 + 0.5);
				b = (byte)(db * 255.0 + 0.5);
				// Alpha is combined with ma, then all four bytes are written back in RGBA order.
				a = (byte)(ma + a - ((ma * a + 255) >> 8));
				destination[destinationOffset + 4 * i] = r;
				destination[destinationOffset + 4 * i + 1] = g;
				destination[destinationOffset + 4 * i + 2] = b;
				destination[destinationOffset + 4 * i + 3] = a;
			}
		}


	}
}
