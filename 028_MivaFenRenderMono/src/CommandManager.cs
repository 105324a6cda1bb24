/*
 * Blends a run of count pixels into a destination buffer with the colour-dodge formula, worked in
 * 0–255 integer arithmetic and weighted by a per-pixel coverage mask. The overloads pair a
 * destination layout with a source that is either a parallel pixel buffer or one packed colour.
 * The destination layouts are packed ARGB ints, four-byte RGBA, three-byte opaque RGB and one-byte
 * opaque gray. Every overload runs the same steps per pixel: skip on a zero mask byte, scale
 * source alpha by a partial mask, skip again if that alpha is zero, then blend each colour channel
 * and, where the destination keeps alpha, merge the two alphas. Mask index i always pairs with
 * pixel i of source and destination, and no offsets are range-checked here, so an overrun throws
 * from the array access.
 */
namespace MivaFen.Render.Mono
{
	internal class CommandManager : ConfigSerializer
	{
		/// <summary>
		/// Both buffers hold one packed int per pixel, with alpha in bits 24–31, then red and
		/// green, and blue in bits 0–7.
		/// </summary>
		internal override void ReduceTreeNode(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// A zero mask byte means no coverage, so the pixel is neither read from the source
				// nor written.
				if (mask[maskOffset + i] != 0)
				{
					// Masking with 255 after each shift drops the sign bits that an arithmetic
					// right shift copies in when alpha is 128 or more, so each channel lands in
					// 0–255.
					byte sourceAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
					byte sourceRed = (byte)(source[sourceOffset + i] >> 16 & 255);
					byte sourceGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
					byte sourceBlue = (byte)(source[sourceOffset + i] & 255);
					// A partial mask scales alpha by (a*m + 255) >> 8, an integer approximation of
					// a*m/255. For example, a = 255 and m = 128 give 32895 >> 8 = 128, and m = 1
					// still leaves 1. A full mask of 255 skips the step, so alpha stays exact.
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					// Zero alpha after masking skips the pixel, leaving the destination bit for
					// bit as it was. It also means the later division by sourceAlpha never sees
					// zero.
					if (sourceAlpha != 0)
					{
						byte destinationAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
						byte destinationRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
						byte destinationGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
						byte destinationBlue = (byte)(destination[destinationOffset + i] & 255);
						// The inverse alphas weight the uncovered parts: source colour where the
						// destination is transparent, and destination colour where the source is.
						byte inverseDestinationAlpha = (byte)(255 - destinationAlpha);
						byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
						// Every product below is at most 255*255 = 65025, so all the sums fit in
						// an int with room to spare.
						int scaledDestinationRed = destinationRed * sourceAlpha;
						int scaledDestinationGreen = destinationGreen * sourceAlpha;
						int scaledDestinationBlue = destinationBlue * sourceAlpha;
						int scaledSourceRed = sourceRed * destinationAlpha;
						int scaledSourceGreen = sourceGreen * destinationAlpha;
						int scaledSourceBlue = sourceBlue * destinationAlpha;
						int alphaProduct = sourceAlpha * destinationAlpha;
						// Per channel, when Sc*Da + Dc*Sa >= Sa*Da the result saturates to (Sa*Da
						// + Sc*(255-Da) + Dc*(255-Sa) + 255) >> 8. Otherwise Dc*Sa is divided by
						// 255 - (Sc<<8)/Sa, roughly 255*(1 - Sc/Sa), and the rounded uncovered
						// terms are added. Example with Sa = Da = 255, Sc = 128, Dc = 100: 58140 <
						// 65025, (128<<8)/255 = 128, 25500/127 = 200, and the uncovered terms add
						// 0, giving 200.
						destinationRed = (byte)(scaledSourceRed + scaledDestinationRed >= alphaProduct ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8 : scaledDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8));
						// The division branch only runs when Sc*Da < Sa*Da, which needs Da > 0 and
						// Sc < Sa. Then (Sc<<8)/Sa is at most 254, so the divisor is never below
						// 1. With Da = 0 the test always passes and the first branch is taken.
						destinationGreen = (byte)(scaledSourceGreen + scaledDestinationGreen >= alphaProduct ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8 : scaledDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8));
						// In the saturating branch, a bright source over a darker destination
						// clips to full intensity. Sa = Da = 255, Sc = 200, Dc = 100 gives 76500
						// >= 65025 and (65025 + 255) >> 8 = 255.
						destinationBlue = (byte)(scaledSourceBlue + scaledDestinationBlue >= alphaProduct ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8 : scaledDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8));
						// Result alpha is Sa + Da - Sa*Da/255 with rounding. Sa = Da = 128 gives
						// 128 + 128 - (16639 >> 8) = 128 + 128 - 64 = 192.
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						// Channels go back into the same bit positions they were read from. Alpha
						// shifted into bits 24–31 can set the sign bit, which the extraction above
						// already allows for.
						destination[destinationOffset + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but every covered pixel takes its source values from
		/// the one packed ARGB colour, so only the mask and destination vary along the run.
		/// </summary>
		internal override void ReduceTreeNode(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// The colour is unpacked inside the loop because the mask step overwrites
					// sourceAlpha for each pixel.
					byte sourceAlpha = (byte)(color >> 24 & 255);
					byte sourceRed = (byte)(color >> 16 & 255);
					byte sourceGreen = (byte)(color >> 8 & 255);
					byte sourceBlue = (byte)(color & 255);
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
						// Over a fully transparent destination (Da = 0) the first branch always
						// applies and gives (Sc*255 + Dc*(255-Sa) + 255) >> 8. With Sa = 255 that
						// is exactly Sc, since 255*(Sc+1) >> 8 = Sc for every Sc in 0–255.
						destinationRed = (byte)(scaledSourceRed + scaledDestinationRed >= alphaProduct ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8 : scaledDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8));
						destinationGreen = (byte)(scaledSourceGreen + scaledDestinationGreen >= alphaProduct ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8 : scaledDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8));
						destinationBlue = (byte)(scaledSourceBlue + scaledDestinationBlue >= alphaProduct ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8 : scaledDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8));
						// With Da = 0 the merged alpha reduces to Sa, because (0 + 255) >> 8 is 0.
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						destination[destinationOffset + i] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// Here each pixel is four bytes in R, G, B, A order, so pixel i starts at offset + 4*i in
		/// both buffers.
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
						// A half-covered example: Sa = 128, Da = 255, Sc = 64, Dc = 100 gives
						// 12800 + 16320 = 29120 < 32640. So 12800 / (255 - 16384/128) = 12800/127
						// = 100, plus (100*127 + 255) >> 8 = 50, for 150.
						destinationRed = (byte)(scaledSourceRed + scaledDestinationRed >= alphaProduct ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8 : scaledDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8));
						destinationGreen = (byte)(scaledSourceGreen + scaledDestinationGreen >= alphaProduct ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8 : scaledDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8));
						destinationBlue = (byte)(scaledSourceBlue + scaledDestinationBlue >= alphaProduct ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8 : scaledDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8));
						destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
						// Bytes are written back in the same R, G, B, A order, and only for pixels
						// that passed both the mask and alpha tests.
						destination[destinationOffset + 4 * i] = destinationRed;
						destination[destinationOffset + 4 * i + 1] = destinationGreen;
						destination[destinationOffset + 4 * i + 2] = destinationBlue;
						destination[destinationOffset + 4 * i + 3] = destinationAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The colour is packed ARGB, as in the int overloads, even though the destination bytes
		/// run R, G, B, A. The shifts below unpack it and the writes at the end re-order it.
		/// </summary>
		internal override void ReduceTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = (byte)(color >> 24 & 255);
					byte sourceRed = (byte)(color >> 16 & 255);
					byte sourceGreen = (byte)(color >> 8 & 255);
					byte sourceBlue = (byte)(color & 255);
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
						destinationRed = (byte)(scaledSourceRed + scaledDestinationRed >= alphaProduct ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8 : scaledDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8));
						destinationGreen = (byte)(scaledSourceGreen + scaledDestinationGreen >= alphaProduct ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8 : scaledDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8));
						destinationBlue = (byte)(scaledSourceBlue + scaledDestinationBlue >= alphaProduct ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8 : scaledDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8));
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
		/// The source is four-byte RGBA but the destination is three-byte RGB with no alpha byte,
		/// so source pixel i starts at 4*i and destination pixel i at 3*i.
		/// </summary>
		internal override void BatchBuildStub(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The destination counts as fully opaque. This makes inverseDestinationAlpha 0,
			// dropping the Sc*(255-Da) term, and makes alphaProduct Sa*255.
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
						// A black source leaves the channel as it was. Sa = 255, Sc = 0, Dc = 77
						// gives 19635 < 65025 and a divisor of 255 - 0 = 255, so 19635/255 = 77,
						// plus (77*0 + 255) >> 8 = 0.
						destinationRed = (byte)(scaledSourceRed + scaledDestinationRed >= alphaProduct ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8 : scaledDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8));
						destinationGreen = (byte)(scaledSourceGreen + scaledDestinationGreen >= alphaProduct ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8 : scaledDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8));
						destinationBlue = (byte)(scaledSourceBlue + scaledDestinationBlue >= alphaProduct ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8 : scaledDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8));
						// No alpha is written; the merged-alpha step of the four-channel overloads
						// has no counterpart here.
						destination[destinationOffset + 3 * i] = destinationRed;
						destination[destinationOffset + 3 * i + 1] = destinationGreen;
						destination[destinationOffset + 3 * i + 2] = destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// The packed ARGB colour feeds every covered pixel. The three-byte layout and fixed
		/// destination alpha match the array overload above.
		/// </summary>
		internal override void BatchBuildStub(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destinationAlpha = byte.MaxValue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = (byte)(color >> 24 & 255);
					byte sourceRed = (byte)(color >> 16 & 255);
					byte sourceGreen = (byte)(color >> 8 & 255);
					byte sourceBlue = (byte)(color & 255);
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
						destinationRed = (byte)(scaledSourceRed + scaledDestinationRed >= alphaProduct ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8 : scaledDestinationRed / (255 - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 255) >> 8));
						destinationGreen = (byte)(scaledSourceGreen + scaledDestinationGreen >= alphaProduct ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8 : scaledDestinationGreen / (255 - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 255) >> 8));
						destinationBlue = (byte)(scaledSourceBlue + scaledDestinationBlue >= alphaProduct ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8 : scaledDestinationBlue / (255 - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 255) >> 8));
						destination[destinationOffset + 3 * i] = destinationRed;
						destination[destinationOffset + 3 * i + 1] = destinationGreen;
						destination[destinationOffset + 3 * i + 2] = destinationBlue;
					}
				}
			}
		}

		/// <summary>
		/// The source holds two bytes per pixel, gray then alpha. The destination holds one gray
		/// byte per pixel, treated as opaque, so source pixel i starts at 2*i and destination pixel
		/// i at i.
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
						// Example with Sa = 128, Sc = 200, Dc = 50: 51000 + 6400 = 57400 >= 32640,
						// so the result is (32640 + 0 + 50*127 + 255) >> 8 = 39245 >> 8 = 153.
						destinationGray = (byte)(scaledSourceGray + scaledDestinationGray >= alphaProduct ? (alphaProduct + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255) >> 8 : scaledDestinationGray / (255 - (sourceGray << 8) / sourceAlpha) + ((sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255) >> 8));
						destination[destinationOffset + i] = destinationGray;
					}
				}
			}
		}

		/// <summary>
		/// This colour packs alpha in bits 8–15 and gray in bits 0–7, not the ARGB layout taken by
		/// the red, green and blue colour overloads; higher bits are ignored.
		/// </summary>
		internal override void FreeRegistry(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destinationAlpha = byte.MaxValue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte sourceAlpha = (byte)(color >> 8 & 255);
					byte sourceGray = (byte)(color & 255);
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
						destinationGray = (byte)(scaledSourceGray + scaledDestinationGray >= alphaProduct ? (alphaProduct + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255) >> 8 : scaledDestinationGray / (255 - (sourceGray << 8) / sourceAlpha) + ((sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 255) >> 8));
						destination[destinationOffset + i] = destinationGray;
					}
				}
			}
		}
	}
}
