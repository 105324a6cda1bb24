/*
 * Blends source pixels into destination pixel buffers with the multiply blend, weighted per pixel
 * by a coverage mask, and writes the result back in place. The source is either a parallel pixel
 * array or one packed color. Each overload handles one destination layout: packed ARGB ints, RGBA
 * bytes, RGB bytes, a single gray byte, or gray-alpha byte pairs. Each pixel follows the same
 * path: it is skipped when its mask byte is 0. Otherwise the source alpha is scaled by the mask,
 * the channels are premultiplied and combined, and where the layout has an alpha byte the result
 * is divided by the new alpha through UnpremultiplyChannel. Layouts without an alpha byte treat
 * the destination as opaque and skip that division.
 */
namespace MivaFen.Render.Xamarin.iOS
{
		/// <summary>
		/// Keeps no fields of its own; every method works only on the arrays, offsets and color it
		/// is given.
		/// </summary>
		internal class AssemblyLayout : SolutionList
		{
			public AssemblyLayout()
			{
			}

			/// <summary>
			/// Converts a premultiplied channel back to straight color as value·255 / alpha.
			/// </summary>
			private static byte UnpremultiplyChannel(int value, int alpha)
			{
				// Adding alpha/2 before the integer division rounds to nearest: value 64 with
				// alpha 128 gives (16320 + 64) / 128 = 128. Callers pass the combined alpha, which
				// is at least 1 whenever the source alpha is nonzero, so this never divides by 0.
				int result = (value * 255 + alpha / 2) / alpha;
				// A value above alpha would give more than one byte, for example value 200 with
				// alpha 100 gives 510, so the result is clamped to 255.
				return (byte)(result > 255 ? 255 : result);
			}

			/// <summary>
			/// Blends count packed ARGB source pixels into count packed ARGB destination pixels
			/// from the given offsets; mask holds one coverage byte per pixel. A pixel whose mask
			/// byte, or whose scaled source alpha, is 0 is left untouched.
			/// </summary>
			internal override void CloseForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Alpha sits in bits 24 to 31, followed by red, green and blue in the
						// lower bytes.
						byte srcA = (byte)(source[sourceOffset + i] >> 24 & 255);
						byte srcR = (byte)(source[sourceOffset + i] >> 16 & 255);
						byte srcG = (byte)(source[sourceOffset + i] >> 8 & 255);
						byte srcB = (byte)(source[sourceOffset + i] & 255);
						// A partial mask scales the source alpha, and (a·m + 255) >> 8
						// approximates a·m / 255. For example, alpha 255 with mask 128 gives
						// (32640 + 255) >> 8 = 128. A mask of 255 leaves alpha unchanged, so full
						// coverage skips this multiply.
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						// A source alpha that ends at 0 would change nothing, so the destination
						// pixel is neither read nor written.
						if (srcA != 0)
						{
							// Premultiplies the straight source channels by the scaled alpha with
							// the same (x + 255) >> 8 rounding. Full alpha keeps a channel
							// unchanged, since 255·255 + 255 = 65280 and 65280 >> 8 = 255.
							byte srcPr = (byte)((int)srcR * (int)srcA + 255 >> 8);
							byte srcPg = (byte)((int)srcG * (int)srcA + 255 >> 8);
							byte srcPb = (byte)((int)srcB * (int)srcA + 255 >> 8);
							byte dstA = (byte)(destination[destinationOffset + i] >> 24 & 255);
							byte dstR = (byte)(destination[destinationOffset + i] >> 16 & 255);
							byte dstG = (byte)(destination[destinationOffset + i] >> 8 & 255);
							byte dstB = (byte)(destination[destinationOffset + i] & 255);
							// A fully transparent destination has nothing to multiply with, so the
							// else branch copies the straight source channels and the scaled
							// source alpha.
							if (dstA != 0)
							{
								byte dstPr = (byte)((int)dstR * (int)dstA + 255 >> 8);
								byte dstPg = (byte)((int)dstG * (int)dstA + 255 >> 8);
								byte dstPb = (byte)((int)dstB * (int)dstA + 255 >> 8);
								// One minus each alpha, in 0 to 255 scale, weights the terms where
								// only one side covers the pixel.
								byte srcInv = (byte)(255 - srcA);
								byte dstInv = (byte)(255 - dstA);
								// Sp * Dp + Sp * (1 - Da) + Dp * (1 - Sa) on premultiplied values,
								// which is the multiply blend. The channels are divided by the new
								// alpha before they are written back.
								dstR = (byte)((int)srcPr * (int)dstPr + (int)srcPr * (int)dstInv + (int)dstPr * (int)srcInv + 255 >> 8);
								dstG = (byte)((int)srcPg * (int)dstPg + (int)srcPg * (int)dstInv + (int)dstPg * (int)srcInv + 255 >> 8);
								dstB = (byte)((int)srcPb * (int)dstPb + (int)srcPb * (int)dstInv + (int)dstPb * (int)srcInv + 255 >> 8);
								// The new alpha is Sa + Da − Sa·Da/255. With both inputs nonzero
								// it is at least the larger of the two, so UnpremultiplyChannel
								// never receives 0.
								dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
								// Worked example with opaque red 128 over opaque red 128: both
								// premultiplied channels stay 128 and both inverse alphas are 0.
								// (16384 + 255) >> 8 gives 64, alpha stays 255, and (64·255 + 127)
								// / 255 gives 64, so the channel halves as a multiply should.
								dstR = UnpremultiplyChannel(dstR, dstA);
								dstG = UnpremultiplyChannel(dstG, dstA);
								dstB = UnpremultiplyChannel(dstB, dstA);
							}
							else
							{
								dstR = srcR;
								dstG = srcG;
								dstB = srcB;
								dstA = srcA;
							}
							// Repacks the straight channels as ARGB, the same layout read at the
							// top of the loop.
							destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
						}
					}
				}
			}

			/// <summary>
			/// Applies the same blend as the array overload, but with one packed ARGB color as the
			/// source, so its straight channels are unpacked once outside the loop.
			/// </summary>
			internal override void CloseForm(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{
				byte srcR = (byte)(color >> 16 & 255);
				byte srcG = (byte)(color >> 8 & 255);
				byte srcB = (byte)(color & 255);
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Alpha is reread from color for every pixel because the mask scaling
						// below overwrites srcA.
						byte srcA = (byte)(color >> 24 & 255);
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPr = (byte)((int)srcR * (int)srcA + 255 >> 8);
							byte srcPg = (byte)((int)srcG * (int)srcA + 255 >> 8);
							byte srcPb = (byte)((int)srcB * (int)srcA + 255 >> 8);
							byte dstA = (byte)(destination[destinationOffset + i] >> 24 & 255);
							byte dstR = (byte)(destination[destinationOffset + i] >> 16 & 255);
							byte dstG = (byte)(destination[destinationOffset + i] >> 8 & 255);
							byte dstB = (byte)(destination[destinationOffset + i] & 255);
							if (dstA != 0)
							{
								byte dstPr = (byte)((int)dstR * (int)dstA + 255 >> 8);
								byte dstPg = (byte)((int)dstG * (int)dstA + 255 >> 8);
								byte dstPb = (byte)((int)dstB * (int)dstA + 255 >> 8);
								byte srcInv = (byte)(255 - srcA);
								byte dstInv = (byte)(255 - dstA);
								dstR = (byte)((int)srcPr * (int)dstPr + (int)srcPr * (int)dstInv + (int)dstPr * (int)srcInv + 255 >> 8);
								dstG = (byte)((int)srcPg * (int)dstPg + (int)srcPg * (int)dstInv + (int)dstPg * (int)srcInv + 255 >> 8);
								dstB = (byte)((int)srcPb * (int)dstPb + (int)srcPb * (int)dstInv + (int)dstPb * (int)srcInv + 255 >> 8);
								dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
								dstR = UnpremultiplyChannel(dstR, dstA);
								dstG = UnpremultiplyChannel(dstG, dstA);
								dstB = UnpremultiplyChannel(dstB, dstA);
							}
							else
							{
								dstR = srcR;
								dstG = srcG;
								dstB = srcB;
								dstA = srcA;
							}
							destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
						}
					}
				}
			}

			/// <summary>
			/// Both destination and source hold 4 bytes per pixel in R, G, B, A order, so pixel i
			/// starts at offset + 4·i, while the mask still has one byte per pixel.
			/// </summary>
			internal override void CloseForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcR = source[sourceOffset + 4 * i];
						byte srcG = source[sourceOffset + 4 * i + 1];
						byte srcB = source[sourceOffset + 4 * i + 2];
						byte srcA = source[sourceOffset + 4 * i + 3];
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPr = (byte)((int)srcR * (int)srcA + 255 >> 8);
							byte srcPg = (byte)((int)srcG * (int)srcA + 255 >> 8);
							byte srcPb = (byte)((int)srcB * (int)srcA + 255 >> 8);
							byte dstR = destination[destinationOffset + 4 * i];
							byte dstG = destination[destinationOffset + 4 * i + 1];
							byte dstB = destination[destinationOffset + 4 * i + 2];
							byte dstA = destination[destinationOffset + 4 * i + 3];
							if (dstA != 0)
							{
								byte dstPr = (byte)((int)dstR * (int)dstA + 255 >> 8);
								byte dstPg = (byte)((int)dstG * (int)dstA + 255 >> 8);
								byte dstPb = (byte)((int)dstB * (int)dstA + 255 >> 8);
								byte srcInv = (byte)(255 - srcA);
								byte dstInv = (byte)(255 - dstA);
								dstR = (byte)((int)srcPr * (int)dstPr + (int)srcPr * (int)dstInv + (int)dstPr * (int)srcInv + 255 >> 8);
								dstG = (byte)((int)srcPg * (int)dstPg + (int)srcPg * (int)dstInv + (int)dstPg * (int)srcInv + 255 >> 8);
								dstB = (byte)((int)srcPb * (int)dstPb + (int)srcPb * (int)dstInv + (int)dstPb * (int)srcInv + 255 >> 8);
								dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
								dstR = UnpremultiplyChannel(dstR, dstA);
								dstG = UnpremultiplyChannel(dstG, dstA);
								dstB = UnpremultiplyChannel(dstB, dstA);
							}
							else
							{
								dstR = srcR;
								dstG = srcG;
								dstB = srcB;
								dstA = srcA;
							}
							destination[destinationOffset + 4 * i] = dstR;
							destination[destinationOffset + 4 * i + 1] = dstG;
							destination[destinationOffset + 4 * i + 2] = dstB;
							destination[destinationOffset + 4 * i + 3] = dstA;
						}
					}
				}
			}

			/// <summary>
			/// Blends a solid color into an RGBA byte buffer. The color is still read as packed
			/// ARGB even though the destination bytes run R, G, B, A.
			/// </summary>
			internal override void CloseForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{
				byte srcR = (byte)(color >> 16 & 255);
				byte srcG = (byte)(color >> 8 & 255);
				byte srcB = (byte)(color & 255);
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcA = (byte)(color >> 24 & 255);
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPr = (byte)((int)srcR * (int)srcA + 255 >> 8);
							byte srcPg = (byte)((int)srcG * (int)srcA + 255 >> 8);
							byte srcPb = (byte)((int)srcB * (int)srcA + 255 >> 8);
							byte dstR = destination[destinationOffset + 4 * i];
							byte dstG = destination[destinationOffset + 4 * i + 1];
							byte dstB = destination[destinationOffset + 4 * i + 2];
							byte dstA = destination[destinationOffset + 4 * i + 3];
							if (dstA != 0)
							{
								byte dstPr = (byte)((int)dstR * (int)dstA + 255 >> 8);
								byte dstPg = (byte)((int)dstG * (int)dstA + 255 >> 8);
								byte dstPb = (byte)((int)dstB * (int)dstA + 255 >> 8);
								byte srcInv = (byte)(255 - srcA);
								byte dstInv = (byte)(255 - dstA);
								dstR = (byte)((int)srcPr * (int)dstPr + (int)srcPr * (int)dstInv + (int)dstPr * (int)srcInv + 255 >> 8);
								dstG = (byte)((int)srcPg * (int)dstPg + (int)srcPg * (int)dstInv + (int)dstPg * (int)srcInv + 255 >> 8);
								dstB = (byte)((int)srcPb * (int)dstPb + (int)srcPb * (int)dstInv + (int)dstPb * (int)srcInv + 255 >> 8);
								dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
								dstR = UnpremultiplyChannel(dstR, dstA);
								dstG = UnpremultiplyChannel(dstG, dstA);
								dstB = UnpremultiplyChannel(dstB, dstA);
							}
							else
							{
								dstR = srcR;
								dstG = srcG;
								dstB = srcB;
								dstA = srcA;
							}
							destination[destinationOffset + 4 * i] = dstR;
							destination[destinationOffset + 4 * i + 1] = dstG;
							destination[destinationOffset + 4 * i + 2] = dstB;
							destination[destinationOffset + 4 * i + 3] = dstA;
						}
					}
				}
			}

			/// <summary>
			/// The destination has 3 bytes per pixel (R, G, B) and no alpha, so it is treated as
			/// opaque. dstA is fixed at 255, and its premultiplied channels equal the stored ones.
			/// </summary>
			internal override void NavigateFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
				byte dstA = 255;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcR = source[sourceOffset + 4 * i];
						byte srcG = source[sourceOffset + 4 * i + 1];
						byte srcB = source[sourceOffset + 4 * i + 2];
						byte srcA = source[sourceOffset + 4 * i + 3];
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPr = (byte)((int)srcR * (int)srcA + 255 >> 8);
							byte srcPg = (byte)((int)srcG * (int)srcA + 255 >> 8);
							byte srcPb = (byte)((int)srcB * (int)srcA + 255 >> 8);
							byte dstR = destination[destinationOffset + 3 * i];
							byte dstG = destination[destinationOffset + 3 * i + 1];
							byte dstB = destination[destinationOffset + 3 * i + 2];
							byte dstPr = dstR;
							byte dstPg = dstG;
							byte dstPb = dstB;
							byte srcInv = (byte)(255 - srcA);
							// dstInv is 0 here, so the term weighted by the destination inverse
							// drops out and only Sp·Dp + Dp·(1 − Sa) remains. Alpha stays 255, so
							// there is no unpremultiply step and no alpha byte is written.
							byte dstInv = (byte)(255 - dstA);
							dstR = (byte)((int)srcPr * (int)dstPr + (int)srcPr * (int)dstInv + (int)dstPr * (int)srcInv + 255 >> 8);
							dstG = (byte)((int)srcPg * (int)dstPg + (int)srcPg * (int)dstInv + (int)dstPg * (int)srcInv + 255 >> 8);
							dstB = (byte)((int)srcPb * (int)dstPb + (int)srcPb * (int)dstInv + (int)dstPb * (int)srcInv + 255 >> 8);
							destination[destinationOffset + 3 * i] = dstR;
							destination[destinationOffset + 3 * i + 1] = dstG;
							destination[destinationOffset + 3 * i + 2] = dstB;
						}
					}
				}
			}

			/// <summary>
			/// Blends a solid packed ARGB color into the same opaque RGB layout.
			/// </summary>
			internal override void NavigateFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{
				byte dstA = 255;
				byte srcR = (byte)(color >> 16 & 255);
				byte srcG = (byte)(color >> 8 & 255);
				byte srcB = (byte)(color & 255);
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcA = (byte)(color >> 24 & 255);
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPr = (byte)((int)srcR * (int)srcA + 255 >> 8);
							byte srcPg = (byte)((int)srcG * (int)srcA + 255 >> 8);
							byte srcPb = (byte)((int)srcB * (int)srcA + 255 >> 8);
							byte dstR = destination[destinationOffset + 3 * i];
							byte dstG = destination[destinationOffset + 3 * i + 1];
							byte dstB = destination[destinationOffset + 3 * i + 2];
							byte dstPr = dstR;
							byte dstPg = dstG;
							byte dstPb = dstB;
							byte srcInv = (byte)(255 - srcA);
							byte dstInv = (byte)(255 - dstA);
							dstR = (byte)((int)srcPr * (int)dstPr + (int)srcPr * (int)dstInv + (int)dstPr * (int)srcInv + 255 >> 8);
							dstG = (byte)((int)srcPg * (int)dstPg + (int)srcPg * (int)dstInv + (int)dstPg * (int)srcInv + 255 >> 8);
							dstB = (byte)((int)srcPb * (int)dstPb + (int)srcPb * (int)dstInv + (int)dstPb * (int)srcInv + 255 >> 8);
							destination[destinationOffset + 3 * i] = dstR;
							destination[destinationOffset + 3 * i + 1] = dstG;
							destination[destinationOffset + 3 * i + 2] = dstB;
						}
					}
				}
			}

			/// <summary>
			/// The destination holds one gray byte per pixel and is treated as opaque, like the RGB
			/// case. The source holds gray-alpha pairs at 2·i and 2·i + 1.
			/// </summary>
			internal override void CloseMemory(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
				byte dstA = 255;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcGray = source[sourceOffset + 2 * i];
						byte srcA = source[sourceOffset + 2 * i + 1];
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPgray = (byte)((int)srcGray * (int)srcA + 255 >> 8);
							byte dstGray = destination[destinationOffset + i];
							byte dstPgray = dstGray;
							byte srcInv = (byte)(255 - srcA);
							byte dstInv = (byte)(255 - dstA);
							// Example with gray 200 at alpha 255 over gray 100: srcPgray stays
							// 200, both inverse alphas are 0, and (20000 + 255) >> 8 gives 79.
							dstGray = (byte)((int)srcPgray * (int)dstPgray + (int)srcPgray * (int)dstInv + (int)dstPgray * (int)srcInv + 255 >> 8);
							destination[destinationOffset + i] = dstGray;
						}
					}
				}
			}

			/// <summary>
			/// In this variant the low byte of color is the gray level and the next byte is its
			/// alpha, unlike the ARGB layout read by the color overloads above.
			/// </summary>
			internal override void CloseMemory(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{
				byte dstA = 255;
				byte srcGray = (byte)(color & 255);
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcA = (byte)(color >> 8 & 255);
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPgray = (byte)((int)srcGray * (int)srcA + 255 >> 8);
							byte dstGray = destination[destinationOffset + i];
							byte dstPgray = dstGray;
							byte srcInv = (byte)(255 - srcA);
							byte dstInv = (byte)(255 - dstA);
							dstGray = (byte)((int)srcPgray * (int)dstPgray + (int)srcPgray * (int)dstInv + (int)dstPgray * (int)srcInv + 255 >> 8);
							destination[destinationOffset + i] = dstGray;
						}
					}
				}
			}

			/// <summary>
			/// The destination holds gray-alpha pairs, so unlike the opaque layouts both the gray
			/// and the alpha are blended and written back.
			/// </summary>
			internal override void RegisterAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcGray = source[sourceOffset + 2 * i];
						byte srcA = source[sourceOffset + 2 * i + 1];
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPgray = (byte)((int)srcGray * (int)srcA + 255 >> 8);
							byte dstGray = destination[destinationOffset + 2 * i];
							byte dstA = destination[destinationOffset + 2 * i + 1];
							// The destination gray is premultiplied by its own alpha before the
							// blend.
							byte dstPgray = (byte)((int)dstGray * (int)dstA + 255 >> 8);
							byte srcInv = (byte)(255 - srcA);
							byte dstInv = (byte)(255 - dstA);
							// There is no separate branch for a transparent destination. With dstA
							// 0, dstPgray and the alpha product are 0, so the result reduces to
							// the source. For example, gray 200 at alpha 128 over alpha 0 gives
							// srcPgray 100, blended gray (25500 + 255) >> 8 = 100 and alpha 128,
							// and unpremultiplying gives (25500 + 64) / 128 = 199.
							dstGray = (byte)((int)srcPgray * (int)dstPgray + (int)srcPgray * (int)dstInv + (int)dstPgray * (int)srcInv + 255 >> 8);
							dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
							dstGray = UnpremultiplyChannel(dstGray, dstA);
							destination[destinationOffset + 2 * i] = dstGray;
							destination[destinationOffset + 2 * i + 1] = dstA;
						}
					}
				}
			}

			/// <summary>
			/// Blends a solid color into gray-alpha pairs; color again carries the gray level in
			/// its low byte and the alpha in the next byte.
			/// </summary>
			internal override void RegisterAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{
				byte srcGray = (byte)(color & 255);
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						byte srcA = (byte)(color >> 8 & 255);
						if (mask[maskOffset + i] < 255)
						{
							srcA = (byte)((int)srcA * (int)mask[maskOffset + i] + 255 >> 8);
						}
						if (srcA != 0)
						{
							byte srcPgray = (byte)((int)srcGray * (int)srcA + 255 >> 8);
							byte dstGray = destination[destinationOffset + 2 * i];
							byte dstA = destination[destinationOffset + 2 * i + 1];
							byte dstPgray = (byte)((int)dstGray * (int)dstA + 255 >> 8);
							byte srcInv = (byte)(255 - srcA);
							byte dstInv = (byte)(255 - dstA);
							dstGray = (byte)((int)srcPgray * (int)dstPgray + (int)srcPgray * (int)dstInv + (int)dstPgray * (int)srcInv + 255 >> 8);
							dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
							dstGray = UnpremultiplyChannel(dstGray, dstA);
							destination[destinationOffset + 2 * i] = dstGray;
							destination[destinationOffset + 2 * i + 1] = dstA;
						}
					}
				}
			}
		}
}
