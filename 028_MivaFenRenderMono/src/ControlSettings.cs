/*
 * Blends a run of pixels into a destination buffer with the colour-burn formula in 0–255 integer
 * arithmetic, weighted by a per-pixel coverage mask. It covers packed ARGB ints, four-byte RGBA,
 * three-byte opaque RGB, one-byte opaque gray and two-byte gray-and-alpha destinations, each fed
 * either from a parallel source buffer or from one packed colour. Per pixel it skips zero
 * coverage, scales source alpha by a partial mask and skips zero alpha. It then blends each
 * channel and merges alphas where the destination keeps them. Overloads whose destination alpha
 * can vary guard against a zero source channel and cap the burn sum; those with a fixed opaque
 * destination leave both out, since that fixed alpha already keeps the division and the sum in
 * range. The colour overloads unpack their constant channels once before the loop.
 */
namespace MivaFen.Render.Mono
{
	internal class ControlSettings : ConfigSerializer
	{
		/// <summary>
		/// Packed ARGB ints on both sides, one per pixel, with alpha in the top byte.
		/// </summary>
		internal override void ReduceTreeNode(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// The & 255 after each shift drops sign bits copied in by the arithmetic
					// shift, keeping every channel in 0–255.
					byte sourceAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
					byte sourceRed = (byte)(source[sourceOffset + i] >> 16 & 255);
					byte sourceGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
					byte sourceBlue = (byte)(source[sourceOffset + i] & 255);
					if (mask[maskOffset + i] < 255)
					{
						// Example of the partial-mask scaling: a = 200 and m = 64 give (12800 +
						// 255) >> 8 = 50, close to 200*64/255 ≈ 50.2.
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					// A masked alpha of zero leaves the destination pixel untouched, so nothing
					// below ever runs with Sa = 0.
					if (sourceAlpha != 0)
					{
						byte destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						byte destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						byte destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						byte destinationBlue = (byte)(destination[destinationOffset + i] & 255);
						// These are the uncovered weights. 255 - Da scales source colour where the
						// destination is clear, and 255 - Sa scales destination colour where the
						// source is clear.
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						// Sa*Da is the threshold that the burn test compares Sc*Da + Dc*Sa
						// against.
						int alphaProduct = sourceAlpha * destinationAlpha;
						// Colour burn per channel. When Sc*Da + Dc*Sa <= Sa*Da, the result is only
						// Sc*(255-Da) + Dc*(255-Sa). Otherwise the burn term Sa*(Sc*Da + Dc*Sa -
						// Sa*Da)/Sc is added. A zero source channel, which would reach that division
						// where the destination channel exceeds destination alpha, takes the first
						// branch, and the sum is capped at 0xFFFF. Example with Sa = Da
						// = 255, Sc = 128, Dc = 200: (255*18615/128 + 255) >> 8 = 145.
						destinationRed = (byte)((sourceRed == 0 || scaledSourceRed + scaledDestinationRed <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceRed + scaledDestinationRed - alphaProduct) / sourceRed + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255, 0xffff)) >> 8);
						// The cap matters because the sum is shifted right by 8 and cast to byte.
						// Anything at or below 0xffff shifts down to at most 255, so a large burn
						// term saturates instead of wrapping.
						destinationGreen = (byte)((sourceGreen == 0 || scaledSourceGreen + scaledDestinationGreen <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceGreen + scaledDestinationGreen - alphaProduct) / sourceGreen + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255, 0xffff)) >> 8);
						// When the test passes, only the uncovered terms remain, so fully opaque
						// pixels burn to black. Sa = Da = 255, Sc = Dc = 100 gives 51000 <= 65025
						// and 100*0 + 100*0 = 0.
						destinationBlue = (byte)((sourceBlue == 0 || scaledSourceBlue + scaledDestinationBlue <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceBlue + scaledDestinationBlue - alphaProduct) / sourceBlue + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255, 0xffff)) >> 8);
						// An opaque source always yields alpha 255, because (255*Da + 255) >> 8
						// equals Da for every Da and so cancels the added Da.
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destination[destinationOffset + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour supplies every covered pixel, written into packed ARGB ints.
		/// </summary>
		internal override void ReduceTreeNode(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// Colour channels are unpacked once before the loop. Alpha is read again for each
			// pixel because the mask step overwrites it.
			byte sourceRed = (byte)(color >> 16 & 255);
			byte sourceGreen = (byte)(color >> 8 & 255);
			byte sourceBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						byte destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						byte destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						byte destinationBlue = (byte)(destination[destinationOffset + i] & 255);
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// A white source at full opacity returns the destination channel. Sa = Da
						// = 255, Sc = 255, Dc = 100 gives a burn term of 255*25500/255 = 25500,
						// and (25500 + 255) >> 8 = 100.
						destinationRed = (byte)((sourceRed == 0 || scaledSourceRed + scaledDestinationRed <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceRed + scaledDestinationRed - alphaProduct) / sourceRed + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationGreen = (byte)((sourceGreen == 0 || scaledSourceGreen + scaledDestinationGreen <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceGreen + scaledDestinationGreen - alphaProduct) / sourceGreen + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationBlue = (byte)((sourceBlue == 0 || scaledSourceBlue + scaledDestinationBlue <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceBlue + scaledDestinationBlue - alphaProduct) / sourceBlue + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destination[destinationOffset + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in R, G, B, A order on both sides, with pixel i at offset + 4*i.
		/// </summary>
		internal override void ReduceTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceRed = source[sourceOffset + 4 * i];
					byte sourceGreen = source[sourceOffset + 4 * i + 1];
					byte sourceBlue = source[sourceOffset + 4 * i + 2];
					byte sourceAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationRed = destination[destinationOffset + 4 * i];
						byte destinationGreen = destination[destinationOffset + 4 * i + 1];
						byte destinationBlue = destination[destinationOffset + 4 * i + 2];
						byte destinationAlpha = destination[destinationOffset + 4 * i + 3];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// sourceRed == 0 sits first in the condition so that the || short-circuits
						// before the division by sourceRed can run.
						destinationRed = (byte)((sourceRed == 0 || scaledSourceRed + scaledDestinationRed <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceRed + scaledDestinationRed - alphaProduct) / sourceRed + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationGreen = (byte)((sourceGreen == 0 || scaledSourceGreen + scaledDestinationGreen <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceGreen + scaledDestinationGreen - alphaProduct) / sourceGreen + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationBlue = (byte)((sourceBlue == 0 || scaledSourceBlue + scaledDestinationBlue <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceBlue + scaledDestinationBlue - alphaProduct) / sourceBlue + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						// Written back in R, G, B, A order, with the merged alpha last.
						destination[destinationOffset + 4 * i] = destinationRed;
						destination[destinationOffset + 4 * i + 1] = destinationGreen;
						destination[destinationOffset + 4 * i + 2] = destinationBlue;
						destination[destinationOffset + 4 * i + 3] = destinationAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The packed ARGB colour blends into four-byte RGBA pixels; the shifts unpack it and the
		/// writes at the end lay it out as R, G, B, A.
		/// </summary>
		internal override void ReduceTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte sourceRed = (byte)(color >> 16 & 255);
			byte sourceGreen = (byte)(color >> 8 & 255);
			byte sourceBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationRed = destination[destinationOffset + 4 * i];
						byte destinationGreen = destination[destinationOffset + 4 * i + 1];
						byte destinationBlue = destination[destinationOffset + 4 * i + 2];
						byte destinationAlpha = destination[destinationOffset + 4 * i + 3];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// With a half-transparent destination, Sa = 255, Da = 128, Sc = 128, Dc =
						// 64 give 16384 + 16320 = 32704, which exceeds 32640 by 64. So the result
						// is (255*64/128 + 128*127 + 64*0 + 255) >> 8 = (127 + 16256 + 255) >> 8 =
						// 64.
						destinationRed = (byte)((sourceRed == 0 || scaledSourceRed + scaledDestinationRed <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceRed + scaledDestinationRed - alphaProduct) / sourceRed + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationGreen = (byte)((sourceGreen == 0 || scaledSourceGreen + scaledDestinationGreen <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceGreen + scaledDestinationGreen - alphaProduct) / sourceGreen + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationBlue = (byte)((sourceBlue == 0 || scaledSourceBlue + scaledDestinationBlue <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceBlue + scaledDestinationBlue - alphaProduct) / sourceBlue + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destination[destinationOffset + 4 * i] = destinationRed;
						destination[destinationOffset + 4 * i + 1] = destinationGreen;
						destination[destinationOffset + 4 * i + 2] = destinationBlue;
						destination[destinationOffset + 4 * i + 3] = destinationAlpha;
					}
				}
			}
		}

		/// <summary>
		/// RGBA source into a three-byte RGB destination whose alpha is fixed at 255. Pixel i
		/// starts at 4*i in the source and at 3*i in the destination.
		/// </summary>
		internal override void BatchBuildStub(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// A fixed destination alpha of 255 zeroes inverseDestinationAlpha and makes
			// alphaProduct Sa*255.
			byte destinationAlpha = byte.MaxValue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceRed = source[sourceOffset + 4 * i];
					byte sourceGreen = source[sourceOffset + 4 * i + 1];
					byte sourceBlue = source[sourceOffset + 4 * i + 2];
					byte sourceAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationRed = destination[destinationOffset + 3 * i];
						byte destinationGreen = destination[destinationOffset + 3 * i + 1];
						byte destinationBlue = destination[destinationOffset + 3 * i + 2];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// No zero-channel guard or cap appears here because Da = 255 keeps both in
						// range. With Sc = 0 the sum is Dc*Sa, never above Sa*255, so the first
						// branch runs and no division happens. In the burn branch, Dc <= 255 keeps
						// the term at most 255*Sa, and Dc*(255-Sa) adds at most 255*(255-Sa). The
						// total therefore stays at or below 255*255 + 255 = 65280, which shifts
						// down to at most 255.
						destinationRed = (byte)((scaledSourceRed + scaledDestinationRed <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : sourceAlpha * (scaledSourceRed + scaledDestinationRed - alphaProduct) / sourceRed + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8);
						destinationGreen = (byte)((scaledSourceGreen + scaledDestinationGreen <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : sourceAlpha * (scaledSourceGreen + scaledDestinationGreen - alphaProduct) / sourceGreen + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8);
						destinationBlue = (byte)((scaledSourceBlue + scaledDestinationBlue <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : sourceAlpha * (scaledSourceBlue + scaledDestinationBlue - alphaProduct) / sourceBlue + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8);
						// Only the three colour bytes are written; the destination keeps no alpha.
						destination[destinationOffset + 3 * i] = destinationRed;
						destination[destinationOffset + 3 * i + 1] = destinationGreen;
						destination[destinationOffset + 3 * i + 2] = destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB colour into three-byte RGB pixels, with destination alpha fixed at 255.
		/// </summary>
		internal override void BatchBuildStub(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destinationAlpha = byte.MaxValue;
			// Red, green and blue are unpacked once. Each pixel starts again from these copies
			// because a partial mask overwrites sourceRed, sourceGreen and sourceBlue.
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = (byte)(color >> 24 & 255);
					byte sourceRed = colorRed;
					byte sourceGreen = colorGreen;
					byte sourceBlue = colorBlue;
					// A partial mask here scales red, green and blue as well as alpha, each with
					// (v*m + 255) >> 8. For example, a colour red of 200 under m = 128 becomes
					// (25600 + 255) >> 8 = 100. The array overload above scales alpha alone.
					if (mask[maskOffset + i] < 255)
					{
						sourceRed = (byte)((sourceRed * mask[maskOffset + i] + 255) >> 8);
						sourceGreen = (byte)((sourceGreen * mask[maskOffset + i] + 255) >> 8);
						sourceBlue = (byte)((sourceBlue * mask[maskOffset + i] + 255) >> 8);
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationRed = destination[destinationOffset + 3 * i];
						byte destinationGreen = destination[destinationOffset + 3 * i + 1];
						byte destinationBlue = destination[destinationOffset + 3 * i + 2];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// A channel scaled down to 0 still never reaches the division: as in the
						// array overload, Da = 255 sends it to the first branch.
						destinationRed = (byte)((scaledSourceRed + scaledDestinationRed <= alphaProduct ? sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha : sourceAlpha * (scaledSourceRed + scaledDestinationRed - alphaProduct) / sourceRed + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8);
						destinationGreen = (byte)((scaledSourceGreen + scaledDestinationGreen <= alphaProduct ? sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha : sourceAlpha * (scaledSourceGreen + scaledDestinationGreen - alphaProduct) / sourceGreen + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8);
						destinationBlue = (byte)((scaledSourceBlue + scaledDestinationBlue <= alphaProduct ? sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha : sourceAlpha * (scaledSourceBlue + scaledDestinationBlue - alphaProduct) / sourceBlue + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + 3 * i] = destinationRed;
						destination[destinationOffset + 3 * i + 1] = destinationGreen;
						destination[destinationOffset + 3 * i + 2] = destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// Gray-and-alpha source, two bytes per pixel, into one opaque gray byte per pixel.
		/// </summary>
		internal override void FreeRegistry(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destinationAlpha = byte.MaxValue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceGray = source[sourceOffset + 2 * i];
					byte sourceAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationGray = destination[destinationOffset + i];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationGray = destinationGray * sourceAlpha;
						int scaledSourceGray = sourceGray * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// Example: Sa = 255, Sc = 64, Dc = 192 gives 16320 + 48960 = 65280 >
						// 65025, so the result is (255*255/64 + 255) >> 8 = (1016 + 255) >> 8 = 4.
						destinationGray = (byte)((scaledSourceGray + scaledDestinationGray <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : sourceAlpha * (scaledSourceGray + scaledDestinationGray - alphaProduct) / sourceGray + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + i] = destinationGray;
					}
				}
			}
		}

		/// <summary>
		/// The colour packs alpha in bits 8–15 and gray in bits 0–7. Both are unpacked once, and
		/// alpha is copied fresh for each pixel before masking.
		/// </summary>
		internal override void FreeRegistry(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destinationAlpha = byte.MaxValue;
			byte colorAlpha = (byte)(color >> 8 & 255);
			byte sourceGray = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationGray = destination[destinationOffset + i];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationGray = destinationGray * sourceAlpha;
						int scaledSourceGray = sourceGray * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						destinationGray = (byte)((scaledSourceGray + scaledDestinationGray <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : sourceAlpha * (scaledSourceGray + scaledDestinationGray - alphaProduct) / sourceGray + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + i] = destinationGray;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray-and-alpha pixels on both sides, gray first, so pixel i starts at offset +
		/// 2*i. Unlike the opaque gray overloads, the destination alpha here is read for each pixel
		/// and updated.
		/// </summary>
		internal override void SavePage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceGray = source[sourceOffset + 2 * i];
					byte sourceAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationGray = destination[destinationOffset + 2 * i];
						byte destinationAlpha = destination[destinationOffset + 2 * i + 1];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationGray = destinationGray * sourceAlpha;
						int scaledSourceGray = sourceGray * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// Because Da varies here, the zero-gray guard and the cap come back.
						// Example with Sa = Da = 128, Sc = 64, Dc = 96: 8192 + 12288 = 20480 >
						// 16384, so the burn term is 128*4096/64 = 8192. Adding 64*127 + 96*127 +
						// 255 totals 28767, which shifts to 112.
						destinationGray = (byte)((sourceGray == 0 || scaledSourceGray + scaledDestinationGray <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceGray + scaledDestinationGray - alphaProduct) / sourceGray + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255, 0xffff)) >> 8);
						// With both alphas at 128, the merged alpha is 128 + 128 - 64 = 192.
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destination[destinationOffset + 2 * i] = destinationGray;
						destination[destinationOffset + 2 * i + 1] = destinationAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The colour uses the same gray-and-alpha packing, alpha in bits 8–15 and gray in bits
		/// 0–7, unpacked once; the destination is two-byte gray-and-alpha.
		/// </summary>
		internal override void SavePage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte colorAlpha = (byte)(color >> 8 & 255);
			byte sourceGray = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						byte destinationGray = destination[destinationOffset + 2 * i];
						byte destinationAlpha = destination[destinationOffset + 2 * i + 1];
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						int scaledDestinationGray = destinationGray * sourceAlpha;
						int scaledSourceGray = sourceGray * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						destinationGray = (byte)((sourceGray == 0 || scaledSourceGray + scaledDestinationGray <= alphaProduct ? sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha : System.Math.Min(sourceAlpha * (scaledSourceGray + scaledDestinationGray - alphaProduct) / sourceGray + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255, 0xffff)) >> 8);
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destination[destinationOffset + 2 * i] = destinationGray;
						destination[destinationOffset + 2 * i + 1] = destinationAlpha;
					}
				}
			}
		}
	}
}
