/*
 * Composites a span of pixels onto a destination buffer through a per-pixel coverage mask, for
 * packed ARGB ints, four-byte RGBA, three-byte opaque RGB and one-byte opaque gray layouts. Each
 * overload walks count pixels from the given offsets and skips pixels whose mask byte is 0. Where
 * the mask is below 255 it scales the source alpha, and it then blends each colour channel with a
 * two-branch formula picked per channel by comparing twice the destination channel with
 * destination alpha. Overloads taking an int color blend one fixed colour instead of a source
 * span, and all arithmetic stays in 0–255 fixed point, using (a * b + 255) >> 8 to approximate a *
 * b / 255.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Overrides the DeploymentScope span methods and holds no fields, so each call depends only on
	/// the arrays and values passed in.
	/// </summary>
	internal class ComponentOptions : DeploymentScope
	{
		public ComponentOptions()
		{
		}

		/// <summary>
		/// Source and destination are packed ints with alpha in bits 24–31, red in 16–23, green in
		/// 8–15 and blue in 0–7; source, destination and mask all advance by the same index, so
		/// each needs count entries past its offset.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				// A mask byte of 0 leaves the destination pixel untouched and reads no source or
				// destination data; 255 leaves the source alpha as it is.
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(source[sourceOffset + index] >> 24 & 255);
					srcR = (byte)(source[sourceOffset + index] >> 16 & 255);
					srcG = (byte)(source[sourceOffset + index] >> 8 & 255);
					srcB = (byte)(source[sourceOffset + index] & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						// Partial coverage scales alpha only; e.g. srcA 200 under mask 128 gives
						// (25600 + 255) >> 8 = 100, about half the coverage.
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					// A fully transparent source could not change the pixel, so it is skipped
					// without reading the destination.
					if (srcA != 0)
					{
						// Source channels are premultiplied by the mask-adjusted alpha; e.g. red
						// 255 at alpha 100 gives (25500 + 255) >> 8 = 100.
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstA = (byte)(destination[(destinationOffset + index)] >> 24 & 255);
						dstR = (byte)(destination[(destinationOffset + index)] >> 16 & 255);
						dstG = (byte)(destination[(destinationOffset + index)] >> 8 & 255);
						dstB = (byte)(destination[(destinationOffset + index)] & 255);
						// Destination channels are premultiplied by destination alpha for the
						// formula, while the branch test below uses the stored, unpremultiplied
						// channel.
						dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
						dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
						dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
						// The inverse alphas weight the part of each layer that the other layer
						// leaves uncovered.
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						// When 2 * dstR < dstA the sum is 2·S·D + S·(255 − Da) + D·(255 − Sa);
						// otherwise it is the expanded form of Sa·Da − 2(Da − D)(Sa − S) + S·(255
						// − Da) + D·(255 − Sa), with +255 added only in that second branch. With
						// both opaque, dstR 0 takes the first branch and gives 0 whatever the
						// source, while dstR 255 with srcRp 255 gives 130050 + 130050 − 130050 −
						// 65025 + 255 = 65280, >> 8 = 255.
						dstR = (byte)(((2 * dstR < dstA ? 2 * (int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA : (int)srcRp * (255 + (int)dstA) + (int)dstRp * (255 + (int)srcA) - 2 * (int)dstRp * (int)srcRp - (int)dstA * (int)srcA + 255)) >> 8);
						dstG = (byte)(((2 * dstG < dstA ? 2 * (int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA : (int)srcGp * (255 + (int)dstA) + (int)dstGp * (255 + (int)srcA) - 2 * (int)dstGp * (int)srcGp - (int)dstA * (int)srcA + 255)) >> 8);
						dstB = (byte)(((2 * dstB < dstA ? 2 * (int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA : (int)srcBp * (255 + (int)dstA) + (int)dstBp * (255 + (int)srcA) - 2 * (int)dstBp * (int)srcBp - (int)dstA * (int)srcA + 255)) >> 8);
						// Result alpha is the union Sa + Da − Sa·Da/255; e.g. 128 and 128 give 128
						// + 128 − 64 = 192.
						dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						// Channels are repacked in the same ARGB bit layout they were read from.
						destination[(destinationOffset + index)] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the span overload, but every covered pixel uses the single ARGB colour,
		/// unpacked again on each pixel because srcA is overwritten by the mask scaling.
		/// </summary>
		internal override void BatchBuildMenu(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 24 & 255);
					srcR = (byte)(color >> 16 & 255);
					srcG = (byte)(color >> 8 & 255);
					srcB = (byte)(color & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						// Coverage below 255 scales only the colour's alpha; the colour channels
						// are then premultiplied by that scaled alpha.
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstA = (byte)(destination[(destinationOffset + index)] >> 24 & 255);
						dstR = (byte)(destination[(destinationOffset + index)] >> 16 & 255);
						dstG = (byte)(destination[(destinationOffset + index)] >> 8 & 255);
						dstB = (byte)(destination[(destinationOffset + index)] & 255);
						dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
						dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
						dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						dstR = (byte)(((2 * dstR < dstA ? 2 * (int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA : (int)srcRp * (255 + (int)dstA) + (int)dstRp * (255 + (int)srcA) - 2 * (int)dstRp * (int)srcRp - (int)dstA * (int)srcA + 255)) >> 8);
						dstG = (byte)(((2 * dstG < dstA ? 2 * (int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA : (int)srcGp * (255 + (int)dstA) + (int)dstGp * (255 + (int)srcA) - 2 * (int)dstGp * (int)srcGp - (int)dstA * (int)srcA + 255)) >> 8);
						dstB = (byte)(((2 * dstB < dstA ? 2 * (int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA : (int)srcBp * (255 + (int)dstA) + (int)dstBp * (255 + (int)srcA) - 2 * (int)dstBp * (int)srcBp - (int)dstA * (int)srcA + 255)) >> 8);
						dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						destination[(destinationOffset + index)] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array variant: each pixel takes four bytes in R, G, B, A order at offset + 4 *
		/// index, while the mask still advances one byte per pixel, so the two offsets are byte
		/// positions in arrays of different strides.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcR = source[sourceOffset + 4 * index];
					srcG = source[sourceOffset + 4 * index + 1];
					srcB = source[sourceOffset + 4 * index + 2];
					srcA = source[sourceOffset + 4 * index + 3];
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstR = destination[(destinationOffset + 4 * index)];
						dstG = destination[(destinationOffset + 4 * index + 1)];
						dstB = destination[(destinationOffset + 4 * index + 2)];
						dstA = destination[(destinationOffset + 4 * index + 3)];
						dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
						dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
						dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						dstR = (byte)(((2 * dstR < dstA ? 2 * (int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA : (int)srcRp * (255 + (int)dstA) + (int)dstRp * (255 + (int)srcA) - 2 * (int)dstRp * (int)srcRp - (int)dstA * (int)srcA + 255)) >> 8);
						dstG = (byte)(((2 * dstG < dstA ? 2 * (int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA : (int)srcGp * (255 + (int)dstA) + (int)dstGp * (255 + (int)srcA) - 2 * (int)dstGp * (int)srcGp - (int)dstA * (int)srcA + 255)) >> 8);
						dstB = (byte)(((2 * dstB < dstA ? 2 * (int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA : (int)srcBp * (255 + (int)dstA) + (int)dstBp * (255 + (int)srcA) - 2 * (int)dstBp * (int)srcBp - (int)dstA * (int)srcA + 255)) >> 8);
						dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						// The blended channels and the union alpha go back into the same four
						// bytes they were read from.
						destination[(destinationOffset + 4 * index)] = dstR;
						destination[(destinationOffset + 4 * index + 1)] = dstG;
						destination[(destinationOffset + 4 * index + 2)] = dstB;
						destination[(destinationOffset + 4 * index + 3)] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Fixed-colour version of the RGBA byte overload; color still arrives packed as ARGB in an
		/// int and is split into bytes before being blended into the R, G, B, A byte layout.
		/// </summary>
		internal override void BatchBuildMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA;
			byte dstR;
			byte dstG;
			byte dstB;
			byte dstRp;
			byte dstGp;
			byte dstBp;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcRp;
			byte srcGp;
			byte srcBp;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 24 & 255);
					srcR = (byte)(color >> 16 & 255);
					srcG = (byte)(color >> 8 & 255);
					srcB = (byte)(color & 255);
					if (mask[(maskOffset + index)] < 255)
					{
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						srcRp = (byte)((int)srcR * (int)srcA + 255 >> 8);
						srcGp = (byte)((int)srcG * (int)srcA + 255 >> 8);
						srcBp = (byte)((int)srcB * (int)srcA + 255 >> 8);
						dstR = destination[(destinationOffset + 4 * index)];
						dstG = destination[(destinationOffset + 4 * index + 1)];
						dstB = destination[(destinationOffset + 4 * index + 2)];
						dstA = destination[(destinationOffset + 4 * index + 3)];
						dstRp = (byte)((int)dstR * (int)dstA + 255 >> 8);
						dstGp = (byte)((int)dstG * (int)dstA + 255 >> 8);
						dstBp = (byte)((int)dstB * (int)dstA + 255 >> 8);
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						dstR = (byte)(((2 * dstR < dstA ? 2 * (int)srcRp * (int)dstRp + (int)srcRp * (int)dstInvA + (int)dstRp * (int)srcInvA : (int)srcRp * (255 + (int)dstA) + (int)dstRp * (255 + (int)srcA) - 2 * (int)dstRp * (int)srcRp - (int)dstA * (int)srcA + 255)) >> 8);
						dstG = (byte)(((2 * dstG < dstA ? 2 * (int)srcGp * (int)dstGp + (int)srcGp * (int)dstInvA + (int)dstGp * (int)srcInvA : (int)srcGp * (255 + (int)dstA) + (int)dstGp * (255 + (int)srcA) - 2 * (int)dstGp * (int)srcGp - (int)dstA * (int)srcA + 255)) >> 8);
						dstB = (byte)(((2 * dstB < dstA ? 2 * (int)srcBp * (int)dstBp + (int)srcBp * (int)dstInvA + (int)dstBp * (int)srcInvA : (int)srcBp * (255 + (int)dstA) + (int)dstBp * (255 + (int)srcA) - 2 * (int)dstBp * (int)srcBp - (int)dstA * (int)srcA + 255)) >> 8);
						dstA = (byte)((int)srcA + (int)dstA - ((int)srcA * (int)dstA + 255 >> 8));
						destination[(destinationOffset + 4 * index)] = dstR;
						destination[(destinationOffset + 4 * index + 1)] = dstG;
						destination[(destinationOffset + 4 * index + 2)] = dstB;
						destination[(destinationOffset + 4 * index + 3)] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte destination. Here the mask scales all source channels, not just alpha,
		/// after the colour channels are premultiplied by the source alpha.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The destination stores no alpha and is treated as opaque: dstInvA below is always 0,
			// which removes every S·(255 − Da) term, and alphaProduct is srcA·255.
			byte dstA = 255;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcR = source[sourceOffset + 4 * index];
					srcG = source[sourceOffset + 4 * index + 1];
					srcB = source[sourceOffset + 4 * index + 2];
					srcA = source[sourceOffset + 4 * index + 3];
					// Example: red 200 at alpha 128 premultiplies to (25600 + 255) >> 8 = 100; a
					// mask of 128 then takes it to (12800 + 255) >> 8 = 50 and alpha to (16384 +
					// 255) >> 8 = 64.
					srcR = (byte)((int)srcR * (int)srcA + 255 >> 8);
					srcG = (byte)((int)srcG * (int)srcA + 255 >> 8);
					srcB = (byte)((int)srcB * (int)srcA + 255 >> 8);
					if (mask[(maskOffset + index)] < 255)
					{
						srcR = (byte)((int)srcR * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcG = (byte)((int)srcG * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcB = (byte)((int)srcB * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					// Skipping zero alpha leaves the three destination bytes as they were.
					if (srcA != 0)
					{
						// Destination pixels are three bytes apart in R, G, B order, while source
						// pixels are four bytes apart.
						dstR = destination[(destinationOffset + 3 * index)];
						dstG = destination[(destinationOffset + 3 * index + 1)];
						dstB = destination[(destinationOffset + 3 * index + 2)];
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						int alphaProduct = (int)srcA * (int)dstA;
						// With Da at 255, the stored destination channel already equals its
						// premultiplied value; 2 * dstR < 255 picks the branch, and the second
						// branch spells out Sa·Da − 2(Da − D)(Sa − S) with alphaProduct. Example:
						// opaque source red 255 over dstR 200 takes it and gives 65025 − 2·55·0 +
						// 0 + 0 + 255 = 65280, >> 8 = 255.
						dstR = (byte)(((2 * dstR < dstA ? 2 * (int)srcR * (int)dstR + (int)srcR * (int)dstInvA + (int)dstR * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstR)) * (int)((int)(srcA - srcR)) + (int)srcR * (int)dstInvA + (int)dstR * (int)srcInvA + 255)) >> 8);
						dstG = (byte)(((2 * dstG < dstA ? 2 * (int)srcG * (int)dstG + (int)srcG * (int)dstInvA + (int)dstG * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstG)) * (int)((int)(srcA - srcG)) + (int)srcG * (int)dstInvA + (int)dstG * (int)srcInvA + 255)) >> 8);
						dstB = (byte)(((2 * dstB < dstA ? 2 * (int)srcB * (int)dstB + (int)srcB * (int)dstInvA + (int)dstB * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstB)) * (int)((int)(srcA - srcB)) + (int)srcB * (int)dstInvA + (int)dstB * (int)srcInvA + 255)) >> 8);
						// Only colour is written; this layout has no alpha byte to update.
						destination[(destinationOffset + 3 * index)] = dstR;
						destination[(destinationOffset + 3 * index + 1)] = dstG;
						destination[(destinationOffset + 3 * index + 2)] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same opaque RGB blend with one ARGB colour for every covered pixel; the colour is
		/// unpacked and premultiplied inside the loop because the mask step overwrites its
		/// channels.
		/// </summary>
		internal override void DisposeAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstR;
			byte dstG;
			byte dstB;
			byte srcA;
			byte srcR;
			byte srcG;
			byte srcB;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 24 & 255);
					srcR = (byte)(color >> 16 & 255);
					srcG = (byte)(color >> 8 & 255);
					srcB = (byte)(color & 255);
					srcR = (byte)((int)srcR * (int)srcA + 255 >> 8);
					srcG = (byte)((int)srcG * (int)srcA + 255 >> 8);
					srcB = (byte)((int)srcB * (int)srcA + 255 >> 8);
					if (mask[(maskOffset + index)] < 255)
					{
						srcR = (byte)((int)srcR * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcG = (byte)((int)srcG * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcB = (byte)((int)srcB * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						dstR = destination[(destinationOffset + 3 * index)];
						dstG = destination[(destinationOffset + 3 * index + 1)];
						dstB = destination[(destinationOffset + 3 * index + 2)];
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						int alphaProduct = (int)srcA * (int)dstA;
						dstR = (byte)(((2 * dstR < dstA ? 2 * (int)srcR * (int)dstR + (int)srcR * (int)dstInvA + (int)dstR * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstR)) * (int)((int)(srcA - srcR)) + (int)srcR * (int)dstInvA + (int)dstR * (int)srcInvA + 255)) >> 8);
						dstG = (byte)(((2 * dstG < dstA ? 2 * (int)srcG * (int)dstG + (int)srcG * (int)dstInvA + (int)dstG * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstG)) * (int)((int)(srcA - srcG)) + (int)srcG * (int)dstInvA + (int)dstG * (int)srcInvA + 255)) >> 8);
						dstB = (byte)(((2 * dstB < dstA ? 2 * (int)srcB * (int)dstB + (int)srcB * (int)dstInvA + (int)dstB * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstB)) * (int)((int)(srcA - srcB)) + (int)srcB * (int)dstInvA + (int)dstB * (int)srcInvA + 255)) >> 8);
						destination[(destinationOffset + 3 * index)] = dstR;
						destination[(destinationOffset + 3 * index + 1)] = dstG;
						destination[(destinationOffset + 3 * index + 2)] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Opaque gray destination, one byte per pixel at offset + index; the source supplies two
		/// bytes per pixel, gray then alpha, so its stride is 2 while the destination stride is 1.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstGray;
			byte srcA;
			byte srcGray;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcGray = source[sourceOffset + 2 * index];
					srcA = source[sourceOffset + 2 * index + 1];
					// Gray is premultiplied by its own alpha before coverage is applied, so a
					// partial mask scales both gray and alpha.
					srcGray = (byte)((int)srcGray * (int)srcA + 255 >> 8);
					if (mask[(maskOffset + index)] < 255)
					{
						srcGray = (byte)((int)srcGray * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						dstGray = destination[(destinationOffset + index)];
						// dstA is fixed at 255 here as well, so dstInvA is 0 and the S·(255 − Da)
						// term contributes nothing.
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						int alphaProduct = (int)srcA * (int)dstA;
						// Example: dstGray 64 under an opaque source gray 128 takes the first
						// branch, since 128 < 255, and gives 2·128·64 + 0 + 64·0 = 16384, >> 8 =
						// 64.
						dstGray = (byte)(((2 * dstGray < dstA ? 2 * (int)srcGray * (int)dstGray + (int)srcGray * (int)dstInvA + (int)dstGray * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstGray)) * (int)((int)(srcA - srcGray)) + (int)srcGray * (int)dstInvA + (int)dstGray * (int)srcInvA + 255)) >> 8);
						destination[(destinationOffset + index)] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Fixed-gray variant: color carries gray in its low byte and alpha in the next byte;
		/// higher bits are masked off and ignored.
		/// </summary>
		internal override void ReplaceView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstGray;
			byte srcA;
			byte srcGray;
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcA = (byte)(color >> 8 & 255);
					srcGray = (byte)(color & 255);
					srcGray = (byte)((int)srcGray * (int)srcA + 255 >> 8);
					if (mask[(maskOffset + index)] < 255)
					{
						srcGray = (byte)((int)srcGray * (int)mask[(maskOffset + index)] + 255 >> 8);
						srcA = (byte)((int)srcA * (int)mask[(maskOffset + index)] + 255 >> 8);
					}
					if (srcA != 0)
					{
						dstGray = destination[(destinationOffset + index)];
						byte dstInvA = (byte)(255 - dstA);
						byte srcInvA = (byte)(255 - srcA);
						int alphaProduct = (int)srcA * (int)dstA;
						dstGray = (byte)(((2 * dstGray < dstA ? 2 * (int)srcGray * (int)dstGray + (int)srcGray * (int)dstInvA + (int)dstGray * (int)srcInvA : alphaProduct - 2 * (int)((int)(dstA - dstGray)) * (int)((int)(srcA - srcGray)) + (int)srcGray * (int)dstInvA + (int)dstGray * (int)srcInvA + 255)) >> 8);
						destination[(destinationOffset + index)] = dstGray;
					}
				}
			}
		}
	}
}
