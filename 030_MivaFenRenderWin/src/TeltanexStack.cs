/*
 * Composites source pixels onto a destination row with the soft-light blend equation in
 * premultiplied form, weighted per pixel by an 8-bit coverage mask. Four NavigateMemory overrides
 * cover packed ARGB int rows and 4-byte R, G, B, A byte rows, each taking either a per-pixel
 * source array or one constant color. Each pixel goes through the same steps: skip it on zero
 * coverage or zero scaled source alpha, scale the source channels by coverage into 0..1, pick one
 * of three formulas per color channel, round back to bytes and merge the alphas with an integer
 * union. The destination array is updated in place, and nothing is kept between calls.
 */
using System;
using MivaFen.Graphics;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
	internal class TeltanexStack : SolutionLoader
	{
		public TeltanexStack()
		{
		}


		#region Internal Methods

		/// <summary>
		/// Blends count packed ARGB pixels from source, starting at sourceOffset, into destination,
		/// starting at destinationOffset; mask[maskOffset + x] gives the coverage of pixel x, and
		/// all three arrays must hold count entries past their offsets.
		/// </summary>
		internal override void NavigateMemory(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int x = 0; x < count; x++)
			{
				// Coverage 0 leaves the destination pixel untouched, so a fully masked pixel costs
				// only the mask read.
				byte coverage = mask[maskOffset + x];
				if (coverage != 0)
				{
					int sourcePixel = source[sourceOffset + x];
					// Alpha sits in the top byte and blue in the lowest; the & 255 after the shift
					// removes the sign bits that the arithmetic shift copies in for alpha 128 or
					// more.
					byte sourceAlpha = (byte)(sourcePixel >> 24 & 255);
					byte sourceRed = (byte)(sourcePixel >> 16 & 255);
					byte sourceGreen = (byte)(sourcePixel >> 8 & 255);
					byte sourceBlue = (byte)(sourcePixel & 255);
					// Dividing by 65025 (255 * 255) turns the product of an 8-bit channel and
					// 8-bit coverage into 0..1 in one step, e.g. red 255 at coverage 128 gives
					// 32640 / 65025 ≈ 0.502. The channels are scaled by coverage only, then used
					// as the Sca values of the blend.
					double srcRed = sourceRed * coverage / 65025.0;
					double srcGreen = sourceGreen * coverage / 65025.0;
					double srcBlue = sourceBlue * coverage / 65025.0;
					double srcAlpha = sourceAlpha * coverage / 65025.0;
					// A source whose scaled alpha is 0 adds nothing to color or alpha, so the
					// pixel is left as it is.
					if (srcAlpha > 0.0)
					{
						int destinationPixel = destination[destinationOffset + x];
						byte alpha = (byte)(destinationPixel >> 24 & 255);
						byte red = (byte)(destinationPixel >> 16 & 255);
						byte green = (byte)(destinationPixel >> 8 & 255);
						byte blue = (byte)(destinationPixel & 255);
						// Destination channels are used as stored, and the formulas below divide
						// them by dstAlpha to get the straight color, so they are treated as
						// already multiplied by destination alpha.
						double dstRed = red / 255.0;
						double dstGreen = green / 255.0;
						double dstBlue = blue / 255.0;
						int alphaValue;
						// A transparent destination is treated as alpha 1/255 so the Dca / Da
						// terms never divide by zero; the alpha merge still uses the original
						// byte, which stays 0.
						if (alpha == 0)
						{
							alphaValue = 1;
						}
						else
						{
							alphaValue = alpha;
						}
						double dstAlpha = alphaValue / 255.0;
						// The byte sourceAlpha only feeds the final alpha merge; (a * c + 255) >>
						// 8 approximates a * c / 255 in integers, e.g. 255 at coverage 128 gives
						// 32895 >> 8 = 128.
						if (coverage < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * coverage + 255) >> 8);
						}
						// Each channel picks one of three branches: a source channel below half
						// its alpha takes the first formula; otherwise a dark destination (8 * Dca
						// <= Da) takes the second and a lighter one the square-root third. All
						// three add Sca * (1 - Da) + Dca * (1 - Sa) for the areas where only one
						// layer is present.
						if (2.0 * srcRed < srcAlpha)
						{
							// For example, opaque black over opaque grey 128 has Sca 0, Sa 1, Dca
							// ≈ 0.50196 and Da 1, which gives 0.50196 * (1 - 0.50196) ≈ 0.252.
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else if (8.0 * dstRed <= dstAlpha)
						{
							// Reached when 2 * Sca >= Sa and the destination channel is at most
							// one eighth of Da, which keeps Dca / Da in 0..0.125 inside the (3 - 8
							// * Dca / Da) factor.
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha) * (3.0 - 8.0 * dstRed / dstAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else
						{
							// Math.Sqrt(Dca / Da) * Da is the square root of the straight
							// destination color, rescaled by Da; opaque white over opaque grey 128
							// gives 0.50196 + (0.70849 - 0.50196) * 1 ≈ 0.7085.
							dstRed = dstRed * srcAlpha + (Math.Sqrt(dstRed / dstAlpha) * dstAlpha - dstRed) * (2.0 * srcRed - srcAlpha) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						// Green and blue make the same branch choice on their own values, so one
						// pixel can use different branches in different channels.
						if (2.0 * srcGreen < srcAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else if (8.0 * dstGreen <= dstAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha) * (3.0 - 8.0 * dstGreen / dstAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else
						{
							dstGreen = dstGreen * srcAlpha + (Math.Sqrt(dstGreen / dstAlpha) * dstAlpha - dstGreen) * (2.0 * srcGreen - srcAlpha) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						if (2.0 * srcBlue < srcAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else if (8.0 * dstBlue <= dstAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha) * (3.0 - 8.0 * dstBlue / dstAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else
						{
							dstBlue = dstBlue * srcAlpha + (Math.Sqrt(dstBlue / dstAlpha) * dstAlpha - dstBlue) * (2.0 * srcBlue - srcAlpha) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						// Adding 0.5 before the truncating cast rounds to nearest: 0.252 * 255 ≈
						// 64.25 is stored as 64, and 0.7085 * 255 ≈ 180.67 as 181.
						red = (byte)(dstRed * 255.0 + 0.5);
						green = (byte)(dstGreen * 255.0 + 0.5);
						blue = (byte)(dstBlue * 255.0 + 0.5);
						// This is the integer form of Sa + Da - Sa * Da; a scaled source alpha of
						// 128 over destination alpha 128 gives 256 - ((16384 + 255) >> 8) = 256 -
						// 64 = 192.
						alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));
						// The shifted bytes never overlap, so the additions act as bitwise ORs;
						// alpha 128 or more yields a negative int, just as the pixel was read.
						destination[destinationOffset + x] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Runs the same per-pixel blend as the array overload, but every pixel's source is one
		/// packed ARGB color, so its channels are unpacked once before the loop.
		/// </summary>
		internal override void NavigateMemory(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte colorAlpha = (byte)(color >> 24 & 255);
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			for (int x = 0; x < count; x++)
			{
				byte coverage = mask[maskOffset + x];
				if (coverage != 0)
				{
					// Only the coverage changes per pixel, so these values are recomputed inside
					// the loop; color alpha 255 at coverage 64 gives 16320 / 65025 ≈ 0.251.
					double srcRed = colorRed * coverage / 65025.0;
					double srcGreen = colorGreen * coverage / 65025.0;
					double srcBlue = colorBlue * coverage / 65025.0;
					double srcAlpha = colorAlpha * coverage / 65025.0;
					if (srcAlpha > 0.0)
					{
						int destinationPixel = destination[destinationOffset + x];
						byte alpha = (byte)(destinationPixel >> 24 & 255);
						byte red = (byte)(destinationPixel >> 16 & 255);
						byte green = (byte)(destinationPixel >> 8 & 255);
						byte blue = (byte)(destinationPixel & 255);
						double dstRed = red / 255.0;
						double dstGreen = green / 255.0;
						double dstBlue = blue / 255.0;
						int alphaValue;
						if (alpha == 0)
						{
							alphaValue = 1;
						}
						else
						{
							alphaValue = alpha;
						}
						double dstAlpha = alphaValue / 255.0;
						// Reset from colorAlpha for every pixel so that one pixel's coverage
						// scaling does not carry over to the next.
						byte sourceAlpha = colorAlpha;
						if (coverage < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * coverage + 255) >> 8);
						}
						if (2.0 * srcRed < srcAlpha)
						{
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else if (8.0 * dstRed <= dstAlpha)
						{
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha) * (3.0 - 8.0 * dstRed / dstAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else
						{
							dstRed = dstRed * srcAlpha + (Math.Sqrt(dstRed / dstAlpha) * dstAlpha - dstRed) * (2.0 * srcRed - srcAlpha) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						if (2.0 * srcGreen < srcAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else if (8.0 * dstGreen <= dstAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha) * (3.0 - 8.0 * dstGreen / dstAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else
						{
							dstGreen = dstGreen * srcAlpha + (Math.Sqrt(dstGreen / dstAlpha) * dstAlpha - dstGreen) * (2.0 * srcGreen - srcAlpha) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						if (2.0 * srcBlue < srcAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else if (8.0 * dstBlue <= dstAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha) * (3.0 - 8.0 * dstBlue / dstAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else
						{
							dstBlue = dstBlue * srcAlpha + (Math.Sqrt(dstBlue / dstAlpha) * dstAlpha - dstBlue) * (2.0 * srcBlue - srcAlpha) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						red = (byte)(dstRed * 255.0 + 0.5);
						green = (byte)(dstGreen * 255.0 + 0.5);
						blue = (byte)(dstBlue * 255.0 + 0.5);
						// With full coverage and color alpha 255, this union gives 255 for any
						// destination alpha, because (255 * d + 255) >> 8 equals d for d in
						// 0..255.
						alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));
						destination[destinationOffset + x] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form of the first overload: each pixel takes 4 bytes in R, G, B, A order at
		/// offset + 4 * x in both source and destination, while the mask still moves one byte per
		/// pixel.
		/// </summary>
		internal override void NavigateMemory(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int x = 0; x < count; x++)
			{
				byte coverage = mask[maskOffset + x];
				if (coverage != 0)
				{
					// Channel order comes from byte position alone, with no shifting, and alpha is
					// the fourth byte of each pixel.
					byte sourceRed = source[sourceOffset + 4 * x];
					byte sourceGreen = source[sourceOffset + 4 * x + 1];
					byte sourceBlue = source[sourceOffset + 4 * x + 2];
					byte sourceAlpha = source[sourceOffset + 4 * x + 3];
					double srcRed = sourceRed * coverage / 65025.0;
					double srcGreen = sourceGreen * coverage / 65025.0;
					double srcBlue = sourceBlue * coverage / 65025.0;
					double srcAlpha = sourceAlpha * coverage / 65025.0;
					if (srcAlpha > 0.0)
					{
						// The destination is read with the same 4 * x stride, so destinationOffset
						// and sourceOffset are byte offsets, not pixel indexes.
						byte red = destination[destinationOffset + 4 * x];
						byte green = destination[destinationOffset + 4 * x + 1];
						byte blue = destination[destinationOffset + 4 * x + 2];
						byte alpha = destination[destinationOffset + 4 * x + 3];
						double dstRed = red / 255.0;
						double dstGreen = green / 255.0;
						double dstBlue = blue / 255.0;
						int alphaValue;
						if (alpha == 0)
						{
							alphaValue = 1;
						}
						else
						{
							alphaValue = alpha;
						}
						double dstAlpha = alphaValue / 255.0;
						if (coverage < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * coverage + 255) >> 8);
						}
						if (2.0 * srcRed < srcAlpha)
						{
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else if (8.0 * dstRed <= dstAlpha)
						{
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha) * (3.0 - 8.0 * dstRed / dstAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else
						{
							dstRed = dstRed * srcAlpha + (Math.Sqrt(dstRed / dstAlpha) * dstAlpha - dstRed) * (2.0 * srcRed - srcAlpha) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						if (2.0 * srcGreen < srcAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else if (8.0 * dstGreen <= dstAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha) * (3.0 - 8.0 * dstGreen / dstAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else
						{
							dstGreen = dstGreen * srcAlpha + (Math.Sqrt(dstGreen / dstAlpha) * dstAlpha - dstGreen) * (2.0 * srcGreen - srcAlpha) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						if (2.0 * srcBlue < srcAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else if (8.0 * dstBlue <= dstAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha) * (3.0 - 8.0 * dstBlue / dstAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else
						{
							dstBlue = dstBlue * srcAlpha + (Math.Sqrt(dstBlue / dstAlpha) * dstAlpha - dstBlue) * (2.0 * srcBlue - srcAlpha) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						// Rounding and the alpha merge are the same as in the int overloads; only
						// the storage layout differs.
						red = (byte)(dstRed * 255.0 + 0.5);
						green = (byte)(dstGreen * 255.0 + 0.5);
						blue = (byte)(dstBlue * 255.0 + 0.5);
						alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));
						// Written back byte by byte in the order read, so the destination row
						// keeps its R, G, B, A layout.
						destination[destinationOffset + 4 * x] = red;
						destination[destinationOffset + 4 * x + 1] = green;
						destination[destinationOffset + 4 * x + 2] = blue;
						destination[destinationOffset + 4 * x + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Constant-color blend for byte rows: the color argument is packed ARGB and split by
		/// shifts, while the row itself is stored as separate R, G, B, A bytes.
		/// </summary>
		internal override void NavigateMemory(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte colorAlpha = (byte)(color >> 24 & 255);
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			for (int x = 0; x < count; x++)
			{
				byte coverage = mask[maskOffset + x];
				if (coverage != 0)
				{
					double srcRed = colorRed * coverage / 65025.0;
					double srcGreen = colorGreen * coverage / 65025.0;
					double srcBlue = colorBlue * coverage / 65025.0;
					double srcAlpha = colorAlpha * coverage / 65025.0;
					// Color alpha 0 makes srcAlpha 0 for every pixel, so the whole span stays
					// unchanged whatever the mask holds.
					if (srcAlpha > 0.0)
					{
						byte red = destination[destinationOffset + 4 * x];
						byte green = destination[destinationOffset + 4 * x + 1];
						byte blue = destination[destinationOffset + 4 * x + 2];
						byte alpha = destination[destinationOffset + 4 * x + 3];
						double dstRed = red / 255.0;
						double dstGreen = green / 255.0;
						double dstBlue = blue / 255.0;
						int alphaValue;
						if (alpha == 0)
						{
							alphaValue = 1;
						}
						else
						{
							alphaValue = alpha;
						}
						double dstAlpha = alphaValue / 255.0;
						// A per-pixel copy of the color alpha, rescaled by coverage just below and
						// used only for the final merge.
						byte sourceAlpha = colorAlpha;
						if (coverage < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * coverage + 255) >> 8);
						}
						if (2.0 * srcRed < srcAlpha)
						{
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else if (8.0 * dstRed <= dstAlpha)
						{
							dstRed = dstRed * (srcAlpha + (1.0 - dstRed / dstAlpha) * (2.0 * srcRed - srcAlpha) * (3.0 - 8.0 * dstRed / dstAlpha)) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						else
						{
							dstRed = dstRed * srcAlpha + (Math.Sqrt(dstRed / dstAlpha) * dstAlpha - dstRed) * (2.0 * srcRed - srcAlpha) + srcRed * (1.0 - dstAlpha) + dstRed * (1.0 - srcAlpha);
						}
						if (2.0 * srcGreen < srcAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else if (8.0 * dstGreen <= dstAlpha)
						{
							dstGreen = dstGreen * (srcAlpha + (1.0 - dstGreen / dstAlpha) * (2.0 * srcGreen - srcAlpha) * (3.0 - 8.0 * dstGreen / dstAlpha)) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						else
						{
							dstGreen = dstGreen * srcAlpha + (Math.Sqrt(dstGreen / dstAlpha) * dstAlpha - dstGreen) * (2.0 * srcGreen - srcAlpha) + srcGreen * (1.0 - dstAlpha) + dstGreen * (1.0 - srcAlpha);
						}
						if (2.0 * srcBlue < srcAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else if (8.0 * dstBlue <= dstAlpha)
						{
							dstBlue = dstBlue * (srcAlpha + (1.0 - dstBlue / dstAlpha) * (2.0 * srcBlue - srcAlpha) * (3.0 - 8.0 * dstBlue / dstAlpha)) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						else
						{
							dstBlue = dstBlue * srcAlpha + (Math.Sqrt(dstBlue / dstAlpha) * dstAlpha - dstBlue) * (2.0 * srcBlue - srcAlpha) + srcBlue * (1.0 - dstAlpha) + dstBlue * (1.0 - srcAlpha);
						}
						red = (byte)(dstRed * 255.0 + 0.5);
						green = (byte)(dstGreen * 255.0 + 0.5);
						blue = (byte)(dstBlue * 255.0 + 0.5);
						// Color alpha 255 at coverage 128 gives sourceAlpha 128; over destination
						// alpha 0 the stored alpha is 128 + 0 - (255 >> 8) = 128.
						alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));
						// Stored as R, G, B, A bytes, although the input color arrived as packed
						// ARGB.
						destination[destinationOffset + 4 * x] = red;
						destination[destinationOffset + 4 * x + 1] = green;
						destination[destinationOffset + 4 * x + 2] = blue;
						destination[destinationOffset + 4 * x + 3] = alpha;
					}
				}
			}
		}

		#endregion Internal Methods

	}
}
