/*
 * Blends a span of pixels into a destination with the exclusion formula S + D − 2·S·D/255 per
 * color channel and the usual union for alpha, gated by a per-pixel coverage mask. The four
 * ViewWindow overloads share the same arithmetic and differ only in storage. The destination and
 * source are either packed ARGB ints or four-byte R, G, B, A runs, and the source is either a
 * per-pixel array or one packed ARGB color. Each overload walks count pixels and skips those whose
 * mask byte is 0 or whose masked source alpha is 0. For the rest it scales all four source
 * components by the mask and rewrites the destination pixel in place.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no state, so a single instance can serve any number of calls; each override reads and
	/// writes only the arrays it is given.
	/// </summary>
	internal class ActivatorOptions : ViewQueue
	{
		public ActivatorOptions()
		{
		}

		/// <summary>
		/// Packed-int overload: bits 24–31 hold alpha, 16–23 red, 8–15 green and 0–7 blue, in both
		/// source and destination. Destination, source and mask are each indexed at their offset +
		/// i, one element per pixel, so each must hold at least offset + count entries.
		/// </summary>
		internal override void ViewWindow(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstGreen;
				byte dstRed;
				byte dstAlpha;
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstBlue;
				for (int i = 0; i < count; i++)
				{
					// A mask byte of 0 leaves the destination pixel exactly as it was.
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
						srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
						srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
						srcBlue = (byte)(source[sourceOffset + i] & 255);
						// Every source component, not only alpha, is scaled by the mask using (c·m
						// + 255) >> 8 as an approximation of c·m/255; for c=200 and m=128 that
						// gives 25855 >> 8 = 100. A mask of 255 is skipped because the same
						// formula would return c unchanged.
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcRed = (byte)((((int)srcRed * (int)mask[maskOffset + i]) + 255) >> 8);
							srcGreen = (byte)((((int)srcGreen * (int)mask[maskOffset + i]) + 255) >> 8);
							srcBlue = (byte)((((int)srcBlue * (int)mask[maskOffset + i]) + 255) >> 8);
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						// After mask scaling, alpha is 0 only if the source alpha was already 0,
						// since (a·m + 255) >> 8 is at least 1 whenever a and m are at least 1;
						// such pixels leave the destination untouched.
						if (srcAlpha != 0)
						{
							dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
							dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
							dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
							dstBlue = (byte)(destination[destinationOffset + i] & 255);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							// S·Da + S·(255−Da) collapses to 255·S and likewise for D, so each
							// channel is (255·S + 255·D − 2·S·D + 255) >> 8, about S + D −
							// 2SD/255, which stays within 0..255. For S=255, D=0 the numerator is
							// 65280, giving 255; for S=D=255 it is 255, giving 0.
							dstRed = (byte)((((int)srcRed * (int)dstAlpha) + ((int)dstRed * (int)srcAlpha) - (2 * srcRed * dstRed) + ((int)srcRed * (int)invDstAlpha) + ((int)dstRed * (int)invSrcAlpha) + 255) >> 8);
							dstGreen = (byte)((((int)srcGreen * (int)dstAlpha) + ((int)dstGreen * (int)srcAlpha) - (2 * srcGreen * dstGreen) + ((int)srcGreen * (int)invDstAlpha) + ((int)dstGreen * (int)invSrcAlpha) + 255) >> 8);
							dstBlue = (byte)((((int)srcBlue * (int)dstAlpha) + ((int)dstBlue * (int)srcAlpha) - (2 * srcBlue * dstBlue) + ((int)srcBlue * (int)invDstAlpha) + ((int)dstBlue * (int)invSrcAlpha) + 255) >> 8);
							// Alpha becomes Sa + Da minus the rounded product Sa·Da/255; Sa=Da=128
							// gives 256 − 64 = 192, and Sa=255 yields 255 whatever Da is.
							dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							// Components are recombined by addition into the same ARGB positions
							// they were read from; an alpha of 128 or more lands in the sign bit,
							// so the stored int is negative.
							destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (byte)dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color as the source for every pixel. The color is split
		/// again for each masked pixel because mask scaling overwrites the extracted components.
		/// </summary>
		internal override void ViewWindow(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstGreen;
				byte dstRed;
				byte dstAlpha;
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstBlue;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(color >> 24 & 255);
						srcRed = (byte)(color >> 16 & 255);
						srcGreen = (byte)(color >> 8 & 255);
						srcBlue = (byte)(color & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcRed = (byte)((((int)srcRed * (int)mask[maskOffset + i]) + 255) >> 8);
							srcGreen = (byte)((((int)srcGreen * (int)mask[maskOffset + i]) + 255) >> 8);
							srcBlue = (byte)((((int)srcBlue * (int)mask[maskOffset + i]) + 255) >> 8);
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
							dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
							dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
							dstBlue = (byte)(destination[destinationOffset + i] & 255);
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							dstRed = (byte)((((int)srcRed * (int)dstAlpha) + ((int)dstRed * (int)srcAlpha) - (2 * srcRed * dstRed) + ((int)srcRed * (int)invDstAlpha) + ((int)dstRed * (int)invSrcAlpha) + 255) >> 8);
							dstGreen = (byte)((((int)srcGreen * (int)dstAlpha) + ((int)dstGreen * (int)srcAlpha) - (2 * srcGreen * dstGreen) + ((int)srcGreen * (int)invDstAlpha) + ((int)dstGreen * (int)invSrcAlpha) + 255) >> 8);
							dstBlue = (byte)((((int)srcBlue * (int)dstAlpha) + ((int)dstBlue * (int)srcAlpha) - (2 * srcBlue * dstBlue) + ((int)srcBlue * (int)invDstAlpha) + ((int)dstBlue * (int)invSrcAlpha) + 255) >> 8);
							dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (byte)dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte overload: each pixel takes four consecutive bytes in R, G, B, A order, so pixel i
		/// starts at offset + 4·i in both source and destination, while the mask still has one byte
		/// per pixel at maskOffset + i.
		/// </summary>
		internal override void ViewWindow(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstBlue;
				byte dstGreen;
				byte dstRed;
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstAlpha;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = source[sourceOffset + 4 * i];
						srcGreen = source[sourceOffset + 4 * i + 1];
						srcBlue = source[sourceOffset + 4 * i + 2];
						srcAlpha = source[sourceOffset + 4 * i + 3];
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcRed = (byte)((((int)srcRed * (int)mask[maskOffset + i]) + 255) >> 8);
							srcGreen = (byte)((((int)srcGreen * (int)mask[maskOffset + i]) + 255) >> 8);
							srcBlue = (byte)((((int)srcBlue * (int)mask[maskOffset + i]) + 255) >> 8);
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							dstRed = destination[destinationOffset + 4 * i];
							dstGreen = destination[destinationOffset + 4 * i + 1];
							dstBlue = destination[destinationOffset + 4 * i + 2];
							dstAlpha = destination[destinationOffset + 4 * i + 3];
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							dstRed = (byte)((((int)srcRed * (int)dstAlpha) + ((int)dstRed * (int)srcAlpha) - (2 * srcRed * dstRed) + ((int)srcRed * (int)invDstAlpha) + ((int)dstRed * (int)invSrcAlpha) + 255) >> 8);
							dstGreen = (byte)((((int)srcGreen * (int)dstAlpha) + ((int)dstGreen * (int)srcAlpha) - (2 * srcGreen * dstGreen) + ((int)srcGreen * (int)invDstAlpha) + ((int)dstGreen * (int)invSrcAlpha) + 255) >> 8);
							dstBlue = (byte)((((int)srcBlue * (int)dstAlpha) + ((int)dstBlue * (int)srcAlpha) - (2 * srcBlue * dstBlue) + ((int)srcBlue * (int)invDstAlpha) + ((int)dstBlue * (int)invSrcAlpha) + 255) >> 8);
							dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							// Only pixels that pass both the mask and alpha checks are written,
							// and then all four bytes are replaced.
							destination[destinationOffset + 4 * i] = dstRed;
							destination[destinationOffset + 4 * i + 1] = dstGreen;
							destination[destinationOffset + 4 * i + 2] = dstBlue;
							destination[destinationOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte destination with a packed ARGB color: the color is split by shifts as in the int
		/// overloads, and the results are stored in the destination's R, G, B, A byte order.
		/// </summary>
		internal override void ViewWindow(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstBlue;
				byte dstGreen;
				byte dstRed;
				byte srcAlpha;
				byte srcRed;
				byte srcGreen;
				byte srcBlue;
				byte dstAlpha;
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = (byte)(color >> 24 & 255);
						srcRed = (byte)(color >> 16 & 255);
						srcGreen = (byte)(color >> 8 & 255);
						srcBlue = (byte)(color & 255);
						if (mask[maskOffset + i] < byte.MaxValue)
						{
							srcRed = (byte)((((int)srcRed * (int)mask[maskOffset + i]) + 255) >> 8);
							srcGreen = (byte)((((int)srcGreen * (int)mask[maskOffset + i]) + 255) >> 8);
							srcBlue = (byte)((((int)srcBlue * (int)mask[maskOffset + i]) + 255) >> 8);
							srcAlpha = (byte)((((int)srcAlpha * (int)mask[maskOffset + i]) + 255) >> 8);
						}
						if (srcAlpha != 0)
						{
							dstRed = destination[destinationOffset + 4 * i];
							dstGreen = destination[destinationOffset + 4 * i + 1];
							dstBlue = destination[destinationOffset + 4 * i + 2];
							dstAlpha = destination[destinationOffset + 4 * i + 3];
							byte invDstAlpha = (byte)(byte.MaxValue - dstAlpha);
							byte invSrcAlpha = (byte)(byte.MaxValue - srcAlpha);
							dstRed = (byte)((((int)srcRed * (int)dstAlpha) + ((int)dstRed * (int)srcAlpha) - (2 * srcRed * dstRed) + ((int)srcRed * (int)invDstAlpha) + ((int)dstRed * (int)invSrcAlpha) + 255) >> 8);
							dstGreen = (byte)((((int)srcGreen * (int)dstAlpha) + ((int)dstGreen * (int)srcAlpha) - (2 * srcGreen * dstGreen) + ((int)srcGreen * (int)invDstAlpha) + ((int)dstGreen * (int)invSrcAlpha) + 255) >> 8);
							dstBlue = (byte)((((int)srcBlue * (int)dstAlpha) + ((int)dstBlue * (int)srcAlpha) - (2 * srcBlue * dstBlue) + ((int)srcBlue * (int)invDstAlpha) + ((int)dstBlue * (int)invSrcAlpha) + 255) >> 8);
							dstAlpha = (byte)((int)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8)));
							destination[destinationOffset + 4 * i] = dstRed;
							destination[destinationOffset + 4 * i + 1] = dstGreen;
							destination[destinationOffset + 4 * i + 2] = dstBlue;
							destination[destinationOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}
	}
}
