/*
 * Composites source pixels onto destination with a burn-style formula in integer arithmetic,
 * overriding the same ten AspectQueue overloads as FormStream for the same pixel layouts. Each
 * loop skips pixels whose mask byte is zero, scales source alpha by the mask when it is below 255,
 * and skips the pixel if that alpha is zero. Each channel then sums a burn term, used only where
 * the weighted channels exceed the alpha product, and two non-overlap terms, all on a scale of
 * about 65025 and shifted right by 8. Destinations with alpha get the union alpha; RGB and lone
 * gray destinations are treated as opaque.
 */
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageLoader : AspectQueue
	{
		public ImageLoader()
		{
		}

		/// <summary>
		/// Pixels are packed ARGB ints; unlike FormStream there is no copy shortcut at full alpha,
		/// so even opaque source pixels go through the blend.
		/// </summary>
		internal override void FreeDialog(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = (byte)(source[sourceOffset + index] >> 24 & 255);

					var srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);

					var srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);

					var srcBlue = (byte)(source[sourceOffset + index] & 255);

					// A mask of 255 would leave alpha unchanged anyway, since (a*255 + 255) >> 8
					// equals a for every byte a, so the multiply is skipped.
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					// Zero here only when the source alpha itself is zero, since a nonzero mask
					// keeps a nonzero alpha at 1 or more.
					if (srcAlpha != 0)
					{
						var dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);

						var dstRed = (byte)(destination[destinationOffset + index] >> 16 & 255);

						var dstGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);

						var dstBlue = (byte)(destination[destinationOffset + index] & 255);

						// The inverse alphas weight the non-overlap terms: source color where the
						// destination is uncovered and destination color where the source is
						// uncovered.
						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstRedBySrcAlpha = dstRed * srcAlpha;

						var dstGreenBySrcAlpha = dstGreen * srcAlpha;

						var dstBlueBySrcAlpha = dstBlue * srcAlpha;

						var srcRedByDstAlpha = srcRed * dstAlpha;

						var srcGreenByDstAlpha = srcGreen * dstAlpha;

						var srcBlueByDstAlpha = srcBlue * dstAlpha;

						// Each product here is at most 255*255 = 65025, the fixed-point scale the
						// channel formulas work in before the final >> 8.
						var alphaProduct = srcAlpha * dstAlpha;

						// When s*Da + d*Sa <= Sa*Da the burn term is zero and only the two
						// non-overlap terms remain. Otherwise the burn term is divided by the
						// source channel, capped at 0xFFFF. A zero channel takes the first branch
						// instead. Example: s=200, d=100, Sa=Da=255
						// gives 200*255 + 100*255 = 76500 > 65025; 255*11475/200 = 14630, plus the
						// zero non-overlap terms and 255, is 14885, and >>8 gives 58.
						dstRed = (byte)((srcRed == 0 || srcRedByDstAlpha + dstRedBySrcAlpha <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedByDstAlpha + dstRedBySrcAlpha - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);

						// Green and blue repeat the red formula; the Math.Min cap at 0xFFFF keeps
						// the shifted result at 255 or less, so the byte cast never wraps in that
						// branch.
						dstGreen = (byte)((srcGreen == 0 || srcGreenByDstAlpha + dstGreenBySrcAlpha <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenByDstAlpha + dstGreenBySrcAlpha - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);

						dstBlue = (byte)((srcBlue == 0 || srcBlueByDstAlpha + dstBlueBySrcAlpha <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueByDstAlpha + dstBlueBySrcAlpha - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						// Alpha is the union Sa + Da - Sa*Da/255 with rounding: Sa = Da = 128
						// gives 256 - (16639 >> 8) = 192, and either alpha at 255 gives 255.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha) + 255) >> 8));

						// Repacks the channels in the ARGB order they were read from.
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// The source is one packed ARGB color; its color bytes are split once before the loop.
		/// </summary>
		internal override void FreeDialog(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcRed = (byte)(color >> 16 & 255);

			var srcGreen = (byte)(color >> 8 & 255);

			var srcBlue = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Alpha is read again for each pixel because the mask scaling below replaces
					// it.
					var srcAlpha = (byte)(color >> 24 & 255);

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);

						var dstRed = (byte)(destination[destinationOffset + index] >> 16 & 255);

						var dstGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);

						var dstBlue = (byte)(destination[destinationOffset + index] & 255);

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstRedBySrcAlpha = dstRed * srcAlpha;

						var dstGreenBySrcAlpha = dstGreen * srcAlpha;

						var dstBlueBySrcAlpha = dstBlue * srcAlpha;

						var srcRedByDstAlpha = srcRed * dstAlpha;

						var srcGreenByDstAlpha = srcGreen * dstAlpha;

						var srcBlueByDstAlpha = srcBlue * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						// Example of the first branch: source red 50 over red 100, both opaque,
						// gives 12750 + 25500 = 38250, not above 65025, so only the non-overlap
						// terms remain, both zero, and red becomes 0.
						dstRed = (byte)((srcRed == 0 || srcRedByDstAlpha + dstRedBySrcAlpha <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedByDstAlpha + dstRedBySrcAlpha - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);

						dstGreen = (byte)((srcGreen == 0 || srcGreenByDstAlpha + dstGreenBySrcAlpha <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenByDstAlpha + dstGreenBySrcAlpha - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);

						dstBlue = (byte)((srcBlue == 0 || srcBlueByDstAlpha + dstBlueBySrcAlpha <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueByDstAlpha + dstBlueBySrcAlpha - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha) + 255) >> 8));

						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Pixels are four bytes, red, green, blue, alpha, in both buffers, at 4*index from their
		/// offsets.
		/// </summary>
		internal override void FreeDialog(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcRed = source[sourceOffset + 4 * index];

					var srcGreen = source[sourceOffset + 4 * index + 1];

					var srcBlue = source[sourceOffset + 4 * index + 2];

					var srcAlpha = source[sourceOffset + 4 * index + 3];

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstRed = destination[destinationOffset + 4 * index];

						var dstGreen = destination[destinationOffset + 4 * index + 1];

						var dstBlue = destination[destinationOffset + 4 * index + 2];

						var dstAlpha = destination[destinationOffset + 4 * index + 3];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstRedBySrcAlpha = dstRed * srcAlpha;

						var dstGreenBySrcAlpha = dstGreen * srcAlpha;

						var dstBlueBySrcAlpha = dstBlue * srcAlpha;

						var srcRedByDstAlpha = srcRed * dstAlpha;

						var srcGreenByDstAlpha = srcGreen * dstAlpha;

						var srcBlueByDstAlpha = srcBlue * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						// With partial source alpha: red 200 at Sa = 128 over red 100 at Da = 255
						// gives 51000 + 12800 = 63800, above 32640, a burn term of 128*31160/200 =
						// 19942, plus 100*127 = 12700 and 255, so 32897 >> 8 = 128.
						dstRed = (byte)((srcRed == 0 || srcRedByDstAlpha + dstRedBySrcAlpha <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedByDstAlpha + dstRedBySrcAlpha - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);

						dstGreen = (byte)((srcGreen == 0 || srcGreenByDstAlpha + dstGreenBySrcAlpha <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenByDstAlpha + dstGreenBySrcAlpha - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);

						dstBlue = (byte)((srcBlue == 0 || srcBlueByDstAlpha + dstBlueBySrcAlpha <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueByDstAlpha + dstBlueBySrcAlpha - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha) + 255) >> 8));

						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The packed ARGB color is blended into four-byte red, green, blue, alpha pixels.
		/// </summary>
		internal override void FreeDialog(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcRed = (byte)(color >> 16 & 255);

			var srcGreen = (byte)(color >> 8 & 255);

			var srcBlue = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Read per pixel because mask scaling overwrites it.
					var srcAlpha = (byte)(color >> 24 & 255);

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstRed = destination[destinationOffset + 4 * index];

						var dstGreen = destination[destinationOffset + 4 * index + 1];

						var dstBlue = destination[destinationOffset + 4 * index + 2];

						var dstAlpha = destination[destinationOffset + 4 * index + 3];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstRedBySrcAlpha = dstRed * srcAlpha;

						var dstGreenBySrcAlpha = dstGreen * srcAlpha;

						var dstBlueBySrcAlpha = dstBlue * srcAlpha;

						var srcRedByDstAlpha = srcRed * dstAlpha;

						var srcGreenByDstAlpha = srcGreen * dstAlpha;

						var srcBlueByDstAlpha = srcBlue * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						dstRed = (byte)((srcRed == 0 || srcRedByDstAlpha + dstRedBySrcAlpha <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedByDstAlpha + dstRedBySrcAlpha - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);

						dstGreen = (byte)((srcGreen == 0 || srcGreenByDstAlpha + dstGreenBySrcAlpha <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenByDstAlpha + dstGreenBySrcAlpha - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);

						dstBlue = (byte)((srcBlue == 0 || srcBlueByDstAlpha + dstBlueBySrcAlpha <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueByDstAlpha + dstBlueBySrcAlpha - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);

						dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha) + 255) >> 8));

						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Destination pixels are three color bytes with no alpha, so dstAlpha is fixed at 255:
		/// invDstAlpha is then zero and the source non-overlap term always drops out. No alpha is
		/// written back.
		/// </summary>
		internal override void OrderMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			const byte dstAlpha = 255;

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcRed = source[sourceOffset + 4 * index];

					var srcGreen = source[sourceOffset + 4 * index + 1];

					var srcBlue = source[sourceOffset + 4 * index + 2];

					var srcAlpha = source[sourceOffset + 4 * index + 3];

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstRed = destination[destinationOffset + 3 * index];

						var dstGreen = destination[destinationOffset + 3 * index + 1];

						var dstBlue = destination[destinationOffset + 3 * index + 2];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstRedBySrcAlpha = dstRed * srcAlpha;

						var dstGreenBySrcAlpha = dstGreen * srcAlpha;

						var dstBlueBySrcAlpha = dstBlue * srcAlpha;

						var srcRedByDstAlpha = srcRed * dstAlpha;

						var srcGreenByDstAlpha = srcGreen * dstAlpha;

						var srcBlueByDstAlpha = srcBlue * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						// No zero-channel test or cap is needed here: with Da = 255 a zero source
						// channel leaves d*Sa on the left, never above Sa*255, so the first branch
						// is taken, and the second branch sums to at most 65280, which shifts to
						// 255. Example: red 50 at Sa = 128 over red 100 gives 12750 + 12800 =
						// 25550, not above 32640, so red becomes 100*127 >> 8 = 49, with no
						// rounding term in this branch.
						dstRed = (byte)((srcRedByDstAlpha + dstRedBySrcAlpha <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : srcAlpha * (srcRedByDstAlpha + dstRedBySrcAlpha - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);

						dstGreen = (byte)((srcGreenByDstAlpha + dstGreenBySrcAlpha <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcAlpha * (srcGreenByDstAlpha + dstGreenBySrcAlpha - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);

						dstBlue = (byte)((srcBlueByDstAlpha + dstBlueBySrcAlpha <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcAlpha * (srcBlueByDstAlpha + dstBlueBySrcAlpha - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);

						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other overloads in this class, a mask below 255 scales red, green and blue as
		/// well as alpha, so the source color is dimmed along with its coverage: red 200 under mask
		/// 128 becomes (25600 + 255) &gt;&gt; 8 = 100.
		/// </summary>
		internal override void OrderMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			const byte dstAlpha = 255;

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// All four bytes are unpacked inside the loop because the mask step rewrites
					// them per pixel.
					var srcAlpha = (byte)(color >> 24 & 255);

					var srcRed = (byte)(color >> 16 & 255);

					var srcGreen = (byte)(color >> 8 & 255);

					var srcBlue = (byte)(color & 255);

					if (mask[maskOffset + index] < 255)
					{
						srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);

						srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);

						srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);

						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstRed = destination[destinationOffset + 3 * index];

						var dstGreen = destination[destinationOffset + 3 * index + 1];

						var dstBlue = destination[destinationOffset + 3 * index + 2];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstRedBySrcAlpha = dstRed * srcAlpha;

						var dstGreenBySrcAlpha = dstGreen * srcAlpha;

						var dstBlueBySrcAlpha = dstBlue * srcAlpha;

						var srcRedByDstAlpha = srcRed * dstAlpha;

						var srcGreenByDstAlpha = srcGreen * dstAlpha;

						var srcBlueByDstAlpha = srcBlue * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						// As in the source-buffer overload, Da = 255 sends any zero channel to the
						// first branch, so the division by the channel is never reached with zero.
						dstRed = (byte)((srcRedByDstAlpha + dstRedBySrcAlpha <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : srcAlpha * (srcRedByDstAlpha + dstRedBySrcAlpha - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);

						dstGreen = (byte)((srcGreenByDstAlpha + dstGreenBySrcAlpha <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcAlpha * (srcGreenByDstAlpha + dstGreenBySrcAlpha - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);

						dstBlue = (byte)((srcBlueByDstAlpha + dstBlueBySrcAlpha <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcAlpha * (srcBlueByDstAlpha + dstBlueBySrcAlpha - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);

						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Destination is one gray byte per pixel treated as opaque and the source is gray, alpha
		/// pairs; the same branch rule as OrderMenuItem keeps a zero source gray away from the
		/// division.
		/// </summary>
		internal override void OpenNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			const byte dstAlpha = 255;

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcGray = source[sourceOffset + 2 * index];

					var srcAlpha = source[sourceOffset + 2 * index + 1];

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstGray = destination[destinationOffset + index];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstGrayBySrcAlpha = dstGray * srcAlpha;

						var srcGrayByDstAlpha = srcGray * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						// Example: gray 60 at Sa = 255 over gray 250 gives 15300 + 63750 = 79050,
						// above 65025, so 255*14025/60 = 59606, plus 255 gives 59861, shifted to
						// 233.
						dstGray = (byte)((srcGrayByDstAlpha + dstGrayBySrcAlpha <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : srcAlpha * (srcGrayByDstAlpha + dstGrayBySrcAlpha - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255) >> 8);

						destination[destinationOffset + index] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// The color keeps gray in its low byte and alpha in bits 8 to 15; alpha is reread per
		/// pixel because the mask scaling overwrites it.
		/// </summary>
		internal override void OpenNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			const byte dstAlpha = 255;

			var srcGray = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = (byte)(color >> 8 & 255);

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstGray = destination[destinationOffset + index];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstGrayBySrcAlpha = dstGray * srcAlpha;

						var srcGrayByDstAlpha = srcGray * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						dstGray = (byte)((srcGrayByDstAlpha + dstGrayBySrcAlpha <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : srcAlpha * (srcGrayByDstAlpha + dstGrayBySrcAlpha - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255) >> 8);

						destination[destinationOffset + index] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold gray, alpha byte pairs; since the destination alpha varies here, the
		/// zero-gray test and 0xFFFF cap from the four-channel overloads are used again.
		/// </summary>
		internal override void NavigateMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcGray = source[sourceOffset + 2 * index];

					var srcAlpha = source[sourceOffset + 2 * index + 1];

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstGray = destination[destinationOffset + 2 * index];
						var dstAlpha = destination[destinationOffset + 2 * index + 1];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstGrayBySrcAlpha = dstGray * srcAlpha;

						var srcGrayByDstAlpha = srcGray * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						// Example of the cap: gray 10 at Sa = 255 over gray 50 at Da = 0 makes the
						// burn term 255*12750/10 = 325125, so the sum is capped at 0xFFFF and gray
						// becomes 255.
						dstGray = (byte)((srcGray == 0 || srcGrayByDstAlpha + dstGrayBySrcAlpha <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcGrayByDstAlpha + dstGrayBySrcAlpha - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);

						// The new alpha is stored with the gray, using the same rounded union as
						// the color overloads.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha) + 255) >> 8));

						destination[destinationOffset + 2 * index] = dstGray;
						destination[destinationOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The color keeps gray in its low byte and alpha in bits 8 to 15, blended into gray, alpha
		/// pairs.
		/// </summary>
		internal override void NavigateMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			var srcGray = (byte)(color & 255);

			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					var srcAlpha = (byte)(color >> 8 & 255);

					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstGray = destination[destinationOffset + 2 * index];
						var dstAlpha = destination[destinationOffset + 2 * index + 1];

						byte invDstAlpha = (byte)(255 - dstAlpha);

						byte invSrcAlpha = (byte)(255 - srcAlpha);

						var dstGrayBySrcAlpha = dstGray * srcAlpha;

						var srcGrayByDstAlpha = srcGray * dstAlpha;

						var alphaProduct = srcAlpha * dstAlpha;

						dstGray = (byte)((srcGray == 0 || srcGrayByDstAlpha + dstGrayBySrcAlpha <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcGrayByDstAlpha + dstGrayBySrcAlpha - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);

						dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha) + 255) >> 8));

						destination[destinationOffset + 2 * index] = dstGray;
						destination[destinationOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}
	}
}
