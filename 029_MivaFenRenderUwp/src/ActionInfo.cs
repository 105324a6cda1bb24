/*
 * Blends source pixels, or one solid colour, into a destination row, using a per-pixel coverage
 * mask and a soft-light style blend. Each overload walks count pixels and leaves a pixel untouched
 * when its mask byte is zero or its mask-scaled source alpha is zero. Colour channels are scaled
 * to 0..1 with the mask folded in, then passed through a three-case formula picked by comparing
 * source and destination values, then rounded back to bytes. Alpha is merged separately in integer
 * arithmetic. The int overloads take packed ARGB words, the byte overloads take 4-byte RGBA, and
 * CloseLine writes into 3-byte RGB with an opaque destination assumed.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Has no fields; every value comes from the arguments, so one instance can serve any number of
	/// rows.
	/// </summary>
	internal class ActionInfo : SelectionFactory
	{
		/// <summary>
		/// Source and destination are packed ARGB ints (alpha in bits 24-31, blue in bits 0-7),
		/// read at sourceOffset+i and destinationOffset+i, and mask holds one coverage byte per
		/// pixel. The caller must make sure all three arrays hold count entries past their offsets.
		/// </summary>
		internal override void SplitBuilder(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					byte srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					byte srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					byte srcB = (byte)((source[sourceOffset + i] >> 0) & 0xff);
					// Dividing by 65025 (255*255) scales the channel and the mask to 0..1
					// together. For example, srcR 255 with mask 255 gives 1.0, and with mask 128
					// gives about 0.502.
					double drgR = (srcR * mask[maskOffset + i]) / 65025.0;
					double drgG = (srcG * mask[maskOffset + i]) / 65025.0;
					double drgB = (srcB * mask[maskOffset + i]) / 65025.0;
					double drgA = (srcA * mask[maskOffset + i]) / 65025.0;
					// A fully transparent scaled source leaves the destination pixel as it is.
					if (drgA > 0)
					{
						byte destA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						byte destR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						byte destG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						byte destB = (byte)((destination[destinationOffset + i] >> 0) & 0xff);
						double dr = destR / 255.0;
						double dg = destG / 255.0;
						double db = destB / 255.0;
						// A zero destination alpha is treated as 1/255, so the dr/da and db/da
						// ratios below never divide by zero.
						double da = (destA != 0 ? destA : 1) / 255.0;
						// This integer scaling of srcA feeds only the alpha merge at the end,
						// because drgA was already computed from the unscaled byte. For example,
						// srcA 200 with mask 128 gives (25600+255)>>8 = 100. At mask 255 the alpha
						// is kept as is.
						if (mask[maskOffset + i] < 255)
							srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
						// This is a three-case blend per channel. When the source is below half
						// its alpha, the first case is used. Otherwise the destination ratio
						// chooses between a (3 - 8x) term when 8*dr <= da and a square-root term
						// above that. For example, drgR 0.2 with drgA 0.5 takes the first case,
						// since 0.4 < 0.5. Each case also adds drgR*(1-da) and dr*(1-drgA) for the
						// parts covered by only one side.
						if (2 * drgR < drgA)
							dr = dr * (drgA + (1 - dr / da) * (2 * drgR - drgA)) + drgR * (1 - da) + dr * (1 - drgA);
						else if (8 * dr <= da)
							dr = dr * (drgA + (1 - dr / da) * (2 * drgR - drgA) * (3 - 8 * dr / da)) + drgR * (1 - da) + dr * (1 - drgA);
						else
							dr = dr * drgA + (Math.Sqrt(dr / da) * da - dr) * (2 * drgR - drgA) + drgR * (1 - da) + dr * (1 - drgA);
						if (2 * drgG < drgA)
							dg = dg * (drgA + (1 - dg / da) * (2 * drgG - drgA)) + drgG * (1 - da) + dg * (1 - drgA);
						else if (8 * dg <= da)
							dg = dg * (drgA + (1 - dg / da) * (2 * drgG - drgA) * (3 - 8 * dg / da)) + drgG * (1 - da) + dg * (1 - drgA);
						else
							dg = dg * drgA + (Math.Sqrt(dg / da) * da - dg) * (2 * drgG - drgA) + drgG * (1 - da) + dg * (1 - drgA);
						if (2 * drgB < drgA)
							db = db * (drgA + (1 - db / da) * (2 * drgB - drgA)) + drgB * (1 - da) + db * (1 - drgA);
						else if (8 * db <= da)
							db = db * (drgA + (1 - db / da) * (2 * drgB - drgA) * (3 - 8 * db / da)) + drgB * (1 - da) + db * (1 - drgA);
						else
							db = db * drgA + (Math.Sqrt(db / da) * da - db) * (2 * drgB - drgA) + drgB * (1 - da) + db * (1 - drgA);
						// Adding 0.5 before the byte cast rounds to the nearest value instead of
						// truncating.
						destR = (byte)(dr * 255 + 0.5);
						destG = (byte)(dg * 255 + 0.5);
						destB = (byte)(db * 255 + 0.5);
						// Computes the alpha union a+b-a*b in 0..255, with (x+255)>>8 standing in
						// for /255; + binds tighter than >>, so the sum is shifted. For example,
						// srcA 255 with destA 128 gives 383 - (32895>>8 = 128) = 255.
						destA = (byte)(srcA + destA - (srcA * destA + 255 >> 8));
						destination[destinationOffset + i] = (destA << 24) | (destR << 16) | (destG << 8) | (destB);
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but one packed ARGB colour is the source for every pixel. The colour is
		/// unpacked once outside the loop, and only the mask varies per pixel.
		/// </summary>
		internal override void SplitBuilder(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte colorA = (byte)((color >> 24) & 0xff);
			byte colorR = (byte)((color >> 16) & 0xff);
			byte colorG = (byte)((color >> 8) & 0xff);
			byte colorB = (byte)((color >> 0) & 0xff);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					double cr = (colorR * mask[maskOffset + i]) / 65025.0;
					double cg = (colorG * mask[maskOffset + i]) / 65025.0;
					double cb = (colorB * mask[maskOffset + i]) / 65025.0;
					double ca = (colorA * mask[maskOffset + i]) / 65025.0;
					if (ca > 0)
					{
						byte sA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						byte sR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						byte sG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						byte sB = (byte)((destination[destinationOffset + i] >> 0) & 0xff);
						double dr = sR / 255.0;
						double dg = sG / 255.0;
						double db = sB / 255.0;
						double da = (sA != 0 ? sA : 1) / 255.0;
						// pixelA is a per-pixel copy, so the mask scaling below never alters
						// colorA for the pixels that follow.
						byte pixelA = colorA;
						if (mask[maskOffset + i] < 255)
							pixelA = (byte)((colorA * mask[maskOffset + i] + 255) >> 8);
						if (2 * cr < ca)
							dr = dr * (ca + (1 - dr / da) * (2 * cr - ca)) + cr * (1 - da) + dr * (1 - ca);
						else if (8 * dr <= da)
							dr = dr * (ca + (1 - dr / da) * (2 * cr - ca) * (3 - 8 * dr / da)) + cr * (1 - da) + dr * (1 - ca);
						else
							dr = dr * ca + (Math.Sqrt(dr / da) * da - dr) * (2 * cr - ca) + cr * (1 - da) + dr * (1 - ca);
						if (2 * cg < ca)
							dg = dg * (ca + (1 - dg / da) * (2 * cg - ca)) + cg * (1 - da) + dg * (1 - ca);
						else if (8 * dg <= da)
							dg = dg * (ca + (1 - dg / da) * (2 * cg - ca) * (3 - 8 * dg / da)) + cg * (1 - da) + dg * (1 - ca);
						else
							dg = dg * ca + (Math.Sqrt(dg / da) * da - dg) * (2 * cg - ca) + cg * (1 - da) + dg * (1 - ca);
						if (2 * cb < ca)
							db = db * (ca + (1 - db / da) * (2 * cb - ca)) + cb * (1 - da) + db * (1 - ca);
						else if (8 * db <= da)
							db = db * (ca + (1 - db / da) * (2 * cb - ca) * (3 - 8 * db / da)) + cb * (1 - da) + db * (1 - ca);
						else
							db = db * ca + (Math.Sqrt(db / da) * da - db) * (2 * cb - ca) + cb * (1 - da) + db * (1 - ca);
						sR = (byte)(dr * 255 + 0.5);
						sG = (byte)(dg * 255 + 0.5);
						sB = (byte)(db * 255 + 0.5);
						sA = (byte)(pixelA + sA - (pixelA * sA + 255 >> 8));
						destination[destinationOffset + i] = (sA << 24) | (sR << 16) | (sG << 8) | (sB);
					}
				}
			}
		}

		/// <summary>
		/// Byte rows use 4 bytes per pixel in R, G, B, A order, so pixel i starts at offset + 4*i,
		/// while the mask still advances one byte per pixel.
		/// </summary>
		internal override void SplitBuilder(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte srcR = (byte)(source[sourceOffset + 4 * i + 0]);
					byte srcG = (byte)(source[sourceOffset + 4 * i + 1]);
					byte srcB = (byte)(source[sourceOffset + 4 * i + 2]);
					byte srcA = (byte)(source[sourceOffset + 4 * i + 3]);
					double drgR = (srcR * mask[maskOffset + i]) / 65025.0;
					double drgG = (srcG * mask[maskOffset + i]) / 65025.0;
					double drgB = (srcB * mask[maskOffset + i]) / 65025.0;
					double drgA = (srcA * mask[maskOffset + i]) / 65025.0;
					if (drgA > 0)
					{
						byte destR = (byte)(destination[destinationOffset + 4 * i + 0]);
						byte destG = (byte)(destination[destinationOffset + 4 * i + 1]);
						byte destB = (byte)(destination[destinationOffset + 4 * i + 2]);
						byte destA = (byte)(destination[destinationOffset + 4 * i + 3]);
						double dr = destR / 255.0;
						double dg = destG / 255.0;
						double db = destB / 255.0;
						double da = (destA != 0 ? destA : 1) / 255.0;
						if (mask[maskOffset + i] < 255)
							srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
						if (2 * drgR < drgA)
							dr = dr * (drgA + (1 - dr / da) * (2 * drgR - drgA)) + drgR * (1 - da) + dr * (1 - drgA);
						else if (8 * dr <= da)
							dr = dr * (drgA + (1 - dr / da) * (2 * drgR - drgA) * (3 - 8 * dr / da)) + drgR * (1 - da) + dr * (1 - drgA);
						else
							dr = dr * drgA + (Math.Sqrt(dr / da) * da - dr) * (2 * drgR - drgA) + drgR * (1 - da) + dr * (1 - drgA);
						if (2 * drgG < drgA)
							dg = dg * (drgA + (1 - dg / da) * (2 * drgG - drgA)) + drgG * (1 - da) + dg * (1 - drgA);
						else if (8 * dg <= da)
							dg = dg * (drgA + (1 - dg / da) * (2 * drgG - drgA) * (3 - 8 * dg / da)) + drgG * (1 - da) + dg * (1 - drgA);
						else
							dg = dg * drgA + (Math.Sqrt(dg / da) * da - dg) * (2 * drgG - drgA) + drgG * (1 - da) + dg * (1 - drgA);
						if (2 * drgB < drgA)
							db = db * (drgA + (1 - db / da) * (2 * drgB - drgA)) + drgB * (1 - da) + db * (1 - drgA);
						else if (8 * db <= da)
							db = db * (drgA + (1 - db / da) * (2 * drgB - drgA) * (3 - 8 * db / da)) + drgB * (1 - da) + db * (1 - drgA);
						else
							db = db * drgA + (Math.Sqrt(db / da) * da - db) * (2 * drgB - drgA) + drgB * (1 - da) + db * (1 - drgA);
						destR = (byte)(dr * 255 + 0.5);
						destG = (byte)(dg * 255 + 0.5);
						destB = (byte)(db * 255 + 0.5);
						destA = (byte)(srcA + destA - (srcA * destA + 255 >> 8));
						destination[destinationOffset + 4 * i + 0] = destR;
						destination[destinationOffset + 4 * i + 1] = destG;
						destination[destinationOffset + 4 * i + 2] = destB;
						destination[destinationOffset + 4 * i + 3] = destA;
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour variant for 4-byte RGBA rows; the colour argument is still a packed ARGB
		/// int.
		/// </summary>
		internal override void SplitBuilder(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte colorA = (byte)((color >> 24) & 0xff);
			byte colorR = (byte)((color >> 16) & 0xff);
			byte colorG = (byte)((color >> 8) & 0xff);
			byte colorB = (byte)((color >> 0) & 0xff);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					double cr = (colorR * mask[maskOffset + i]) / 65025.0;
					double cg = (colorG * mask[maskOffset + i]) / 65025.0;
					double cb = (colorB * mask[maskOffset + i]) / 65025.0;
					double ca = (colorA * mask[maskOffset + i]) / 65025.0;
					if (ca > 0)
					{
						byte sR = (byte)(destination[destinationOffset + 4 * i + 0]);
						byte sG = (byte)(destination[destinationOffset + 4 * i + 1]);
						byte sB = (byte)(destination[destinationOffset + 4 * i + 2]);
						byte sA = (byte)(destination[destinationOffset + 4 * i + 3]);
						double dr = sR / 255.0;
						double dg = sG / 255.0;
						double db = sB / 255.0;
						double da = (sA != 0 ? sA : 1) / 255.0;
						byte pixelA = colorA;
						if (mask[maskOffset + i] < 255)
							pixelA = (byte)((colorA * mask[maskOffset + i] + 255) >> 8);
						if (2 * cr < ca)
							dr = dr * (ca + (1 - dr / da) * (2 * cr - ca)) + cr * (1 - da) + dr * (1 - ca);
						else if (8 * dr <= da)
							dr = dr * (ca + (1 - dr / da) * (2 * cr - ca) * (3 - 8 * dr / da)) + cr * (1 - da) + dr * (1 - ca);
						else
							dr = dr * ca + (Math.Sqrt(dr / da) * da - dr) * (2 * cr - ca) + cr * (1 - da) + dr * (1 - ca);
						if (2 * cg < ca)
							dg = dg * (ca + (1 - dg / da) * (2 * cg - ca)) + cg * (1 - da) + dg * (1 - ca);
						else if (8 * dg <= da)
							dg = dg * (ca + (1 - dg / da) * (2 * cg - ca) * (3 - 8 * dg / da)) + cg * (1 - da) + dg * (1 - ca);
						else
							dg = dg * ca + (Math.Sqrt(dg / da) * da - dg) * (2 * cg - ca) + cg * (1 - da) + dg * (1 - ca);
						if (2 * cb < ca)
							db = db * (ca + (1 - db / da) * (2 * cb - ca)) + cb * (1 - da) + db * (1 - ca);
						else if (8 * db <= da)
							db = db * (ca + (1 - db / da) * (2 * cb - ca) * (3 - 8 * db / da)) + cb * (1 - da) + db * (1 - ca);
						else
							db = db * ca + (Math.Sqrt(db / da) * da - db) * (2 * cb - ca) + cb * (1 - da) + db * (1 - ca);
						sR = (byte)(dr * 255 + 0.5);
						sG = (byte)(dg * 255 + 0.5);
						sB = (byte)(db * 255 + 0.5);
						sA = (byte)(pixelA + sA - ((pixelA * sA + 255) >> 8));
						destination[destinationOffset + 4 * i + 0] = sR;
						destination[destinationOffset + 4 * i + 1] = sG;
						destination[destinationOffset + 4 * i + 2] = sB;
						destination[destinationOffset + 4 * i + 3] = sA;
					}
				}
			}
		}
		/// <summary>
		/// The source is 4-byte RGBA, but the destination is 3-byte RGB at offset + 3*i with no
		/// alpha channel.
		/// </summary>
		internal override void CloseLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte srcR = (byte)(source[sourceOffset + 4 * i + 0]);
					byte srcG = (byte)(source[sourceOffset + 4 * i + 1]);
					byte srcB = (byte)(source[sourceOffset + 4 * i + 2]);
					byte srcA = (byte)(source[sourceOffset + 4 * i + 3]);
					double drgR = (srcR * mask[maskOffset + i]) / 65025.0;
					double drgG = (srcG * mask[maskOffset + i]) / 65025.0;
					double drgB = (srcB * mask[maskOffset + i]) / 65025.0;
					double drgA = (srcA * mask[maskOffset + i]) / 65025.0;
					if (drgA > 0)
					{
						byte destR = (byte)(destination[destinationOffset + 3 * i + 0]);
						byte destG = (byte)(destination[destinationOffset + 3 * i + 1]);
						byte destB = (byte)(destination[destinationOffset + 3 * i + 2]);
						// The destination is taken as opaque, so da is 1 and the drgR*(1-da) terms
						// vanish. No alpha is merged, and the source alpha is never mask-scaled
						// here.
						byte destA = 255;
						double dr = destR / 255.0;
						double dg = destG / 255.0;
						double db = destB / 255.0;
						double da = (destA != 0 ? destA : 1) / 255.0;
						if (2 * drgR < drgA)
							dr = dr * (drgA + (1 - dr / da) * (2 * drgR - drgA)) + drgR * (1 - da) + dr * (1 - drgA);
						else if (8 * dr <= da)
							dr = dr * (drgA + (1 - dr / da) * (2 * drgR - drgA) * (3 - 8 * dr / da)) + drgR * (1 - da) + dr * (1 - drgA);
						else
							dr = dr * drgA + (Math.Sqrt(dr / da) * da - dr) * (2 * drgR - drgA) + drgR * (1 - da) + dr * (1 - drgA);
						if (2 * drgG < drgA)
							dg = dg * (drgA + (1 - dg / da) * (2 * drgG - drgA)) + drgG * (1 - da) + dg * (1 - drgA);
						else if (8 * dg <= da)
							dg = dg * (drgA + (1 - dg / da) * (2 * drgG - drgA) * (3 - 8 * dg / da)) + drgG * (1 - da) + dg * (1 - drgA);
						else
							dg = dg * drgA + (Math.Sqrt(dg / da) * da - dg) * (2 * drgG - drgA) + drgG * (1 - da) + dg * (1 - drgA);
						if (2 * drgB < drgA)
							db = db * (drgA + (1 - db / da) * (2 * drgB - drgA)) + drgB * (1 - da) + db * (1 - drgA);
						else if (8 * db <= da)
							db = db * (drgA + (1 - db / da) * (2 * drgB - drgA) * (3 - 8 * db / da)) + drgB * (1 - da) + db * (1 - drgA);
						else
							db = db * drgA + (Math.Sqrt(db / da) * da - db) * (2 * drgB - drgA) + drgB * (1 - da) + db * (1 - drgA);
						destR = (byte)(dr * 255 + 0.5);
						destG = (byte)(dg * 255 + 0.5);
						destB = (byte)(db * 255 + 0.5);
						// Only the three colour bytes are written back.
						destination[destinationOffset + 3 * i + 0] = destR;
						destination[destinationOffset + 3 * i + 1] = destG;
						destination[destinationOffset + 3 * i + 2] = destB;
					}
				}
			}
		}
	}
}
