/*
 * Blends a row of pixels, or one solid color, into a destination row under a one-byte-per-pixel
 * coverage mask, changing destination in place. Every overload uses the same per-channel rule:
 * when S*Da + D*Sa exceeds Sa*Da a burn term is added to the uncovered parts S*(255-Da) +
 * D*(255-Sa), otherwise only those parts remain, and the 16-bit sum is shifted back to a byte.
 * HideFile handles packed ARGB ints and 4-byte RGBA, Disconnect writes opaque 3-byte RGB,
 * CopyPackage writes opaque 1-byte gray, and DetachMenu keeps gray with alpha. count is always in
 * pixels.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Each override reads the mask at maskOffset + i for pixel i, so mask needs count bytes from
	/// maskOffset whatever the pixel stride.
	/// </summary>
	internal class StoreEventArgs : ActivatorDictionary
	{
		public StoreEventArgs()
		{
		}

		/// <summary>
		/// Source and destination hold one packed pixel per int, with alpha in bits 24 to 31, red
		/// in 16 to 23, green in 8 to 15 and blue in 0 to 7, so offsets index pixels directly.
		/// </summary>
		internal override void HideFile(int[] destination, int destinationOffset, int count, int[] source,
			int sourceOffset, byte[] mask,
			int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (var i = 0; i < count; i++)
			{
				// A zero mask byte skips the pixel, so destination is neither read nor written.
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)(source[sourceOffset + i] >> 24 & byte.MaxValue);
					srcRed = (byte)(source[sourceOffset + i] >> 16 & byte.MaxValue);
					srcGreen = (byte)(source[sourceOffset + i] >> 8 & byte.MaxValue);
					srcBlue = (byte)(source[sourceOffset + i] & byte.MaxValue);
					// Full coverage leaves the source alpha as it is; partial coverage scales it
					// by (a*m + 255) >> 8, so a = 255, m = 128 gives 32895 >> 8 = 128, and a =
					// 200, m = 1 gives 455 >> 8 = 1, meaning any nonzero alpha and mask yield at
					// least 1.
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					// A source alpha of 0 after masking leaves the destination pixel unchanged.
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & byte.MaxValue);
						dstRed = (byte)(destination[destinationOffset + i] >> 16 & byte.MaxValue);
						dstGreen = (byte)(destination[destinationOffset + i] >> 8 & byte.MaxValue);
						dstBlue = (byte)(destination[destinationOffset + i] & byte.MaxValue);
						// These are the parts of each layer not covered by the other; they weight
						// the plain source and destination terms in the channel sums below.
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						// Cross-scaling puts S*Da and D*Sa on the same 0 to 65025 scale as
						// alphaProduct, which is what the branch test below compares.
						var dstRedScaled = dstRed * srcAlpha;
						var dstGreenScaled = dstGreen * srcAlpha;
						var dstBlueScaled = dstBlue * srcAlpha;
						var srcRedScaled = srcRed * dstAlpha;
						var srcGreenScaled = srcGreen * dstAlpha;
						var srcBlueScaled = srcBlue * dstAlpha;
						// Worked example with Sa = Da = 255, S = 128, D = 200: 32640 + 51000 =
						// 83640 exceeds 65025, so the burn term is 255 * 18615 / 128 = 37084, plus
						// 0 + 0 + 255 gives 37339, and 37339 >> 8 = 145. With S = 50 and D = 100
						// the sum 38250 stays below 65025 and the channel becomes 0.
						var alphaProduct = srcAlpha * dstAlpha;
						// If the scaled sum is at or below alphaProduct the burn term is zero and
						// only the two cross terms remain. Otherwise the burn term divides by
						// srcRed, which is never 0 on that path because a zero srcRed takes the
						// first branch. The >>8 brings the 16-bit sum, capped at 0xFFFF, back to
						// a byte.
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						// Alphas combine as Sa + Da - Sa*Da/255 with rounding up: Sa = Da = 128
						// gives 128 + 128 - (16639 >> 8) = 256 - 64 = 192.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// The shifted fields never overlap, so adding them equals OR-ing them; an
						// alpha of 128 or more only sets the sign bit of the int.
						destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form of the int overload: color is packed ARGB like the source pixels, and
		/// its RGB channels are unpacked once before the loop.
		/// </summary>
		internal override void HideFile(int[] destination, int destinationOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			var srcRed = (byte)(color >> 16 & byte.MaxValue);
			var srcGreen = (byte)(color >> 8 & byte.MaxValue);
			var srcBlue = (byte)(color & byte.MaxValue);
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Read inside the loop so each pixel starts from the color's own alpha before
					// its mask scales it.
					var srcAlpha = (byte)(color >> 24 & byte.MaxValue);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & byte.MaxValue);
						var dstRed = (byte)(destination[destinationOffset + i] >> 16 & byte.MaxValue);
						var dstGreen = (byte)(destination[destinationOffset + i] >> 8 & byte.MaxValue);
						var dstBlue = (byte)(destination[destinationOffset + i] & byte.MaxValue);
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstRedScaled = dstRed * srcAlpha;
						var dstGreenScaled = dstGreen * srcAlpha;
						var dstBlueScaled = dstBlue * srcAlpha;
						var srcRedScaled = srcRed * dstAlpha;
						var srcGreenScaled = srcGreen * dstAlpha;
						var srcBlueScaled = srcBlue * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte form of the RGBA blend: four bytes per pixel in R, G, B, A order, so pixel i starts
		/// at offset + 4*i; offsets count bytes while count counts pixels.
		/// </summary>
		internal override void HideFile(byte[] destination, int destinationOffset, int count, byte[] source,
			int sourceOffset, byte[] mask,
			int maskOffset)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Channel positions within a pixel are fixed as R, G, B, A, and the
					// destination is read in the same order.
					srcRed = source[sourceOffset + 4 * i];
					srcGreen = source[sourceOffset + 4 * i + 1];
					srcBlue = source[sourceOffset + 4 * i + 2];
					srcAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						// Same burn, cap and alpha rules as the int overload; only where the
						// channels are read and written differs.
						dstRed = destination[destinationOffset + 4 * i];
						dstGreen = destination[destinationOffset + 4 * i + 1];
						dstBlue = destination[destinationOffset + 4 * i + 2];
						dstAlpha = destination[destinationOffset + 4 * i + 3];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstRedScaled = dstRed * srcAlpha;
						var dstGreenScaled = dstGreen * srcAlpha;
						var dstBlueScaled = dstBlue * srcAlpha;
						var srcRedScaled = srcRed * dstAlpha;
						var srcGreenScaled = srcGreen * dstAlpha;
						var srcBlueScaled = srcBlue * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// Results go back to the same R, G, B, A positions they were read from.
						destination[destinationOffset + 4 * i] = dstRed;
						destination[destinationOffset + 4 * i + 1] = dstGreen;
						destination[destinationOffset + 4 * i + 2] = dstBlue;
						destination[destinationOffset + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB color written into R, G, B, A byte rows; the channels are pulled out of the
		/// int by shifting, so the byte order in destination does not depend on platform
		/// endianness.
		/// </summary>
		internal override void HideFile(byte[] destination, int destinationOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			var srcRed = (byte)(color >> 16 & byte.MaxValue);
			var srcGreen = (byte)(color >> 8 & byte.MaxValue);
			var srcBlue = (byte)(color & byte.MaxValue);
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var srcAlpha = (byte)(color >> 24 & byte.MaxValue);
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstRed = destination[destinationOffset + 4 * i];
						var dstGreen = destination[destinationOffset + 4 * i + 1];
						var dstBlue = destination[destinationOffset + 4 * i + 2];
						var dstAlpha = destination[destinationOffset + 4 * i + 3];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstRedScaled = dstRed * srcAlpha;
						var dstGreenScaled = dstGreen * srcAlpha;
						var dstBlueScaled = dstBlue * srcAlpha;
						var srcRedScaled = srcRed * dstAlpha;
						var srcGreenScaled = srcGreen * dstAlpha;
						var srcBlueScaled = srcBlue * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 4 * i] = dstRed;
						destination[destinationOffset + 4 * i + 1] = dstGreen;
						destination[destinationOffset + 4 * i + 2] = dstBlue;
						destination[destinationOffset + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// RGBA source over a 3-byte RGB destination that has no alpha: dstAlpha is fixed at 255,
		/// so invDstAlpha is 0, the S*(255-Da) term vanishes, and no alpha is written back.
		/// </summary>
		internal override void Disconnect(byte[] destination, int destinationOffset, int count, byte[] source,
			int sourceOffset,
			byte[] mask, int maskOffset)
		{
			const byte dstAlpha = 255;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcRed = source[sourceOffset + 4 * i];
					srcGreen = source[sourceOffset + 4 * i + 1];
					srcBlue = source[sourceOffset + 4 * i + 2];
					srcAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						// Destination stride is 3 bytes while the source stride stays 4.
						dstRed = destination[destinationOffset + 3 * i];
						dstGreen = destination[destinationOffset + 3 * i + 1];
						dstBlue = destination[destinationOffset + 3 * i + 2];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstRedScaled = dstRed * srcAlpha;
						var dstGreenScaled = dstGreen * srcAlpha;
						var dstBlueScaled = dstBlue * srcAlpha;
						var srcRedScaled = srcRed * dstAlpha;
						var srcGreenScaled = srcGreen * dstAlpha;
						var srcBlueScaled = srcBlue * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						// Because Da is 255, a zero source channel makes the left side D*Sa, which
						// never exceeds 255*Sa, so the first branch is taken and the division by
						// srcRed is not reached with 0; the same holds for green and blue.
						dstRed = (byte)((srcRedScaled + dstRedScaled <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
						// Only the three color bytes are written, so the destination stays opaque
						// RGB.
						destination[destinationOffset + 3 * i] = dstRed;
						destination[destinationOffset + 3 * i + 1] = dstGreen;
						destination[destinationOffset + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Solid ARGB color over 3-byte RGB, with the destination treated as opaque as in the row
		/// overload.
		/// </summary>
		internal override void Disconnect(byte[] destination, int destinationOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			const byte dstAlpha = byte.MaxValue;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			var colorRed = (byte)(color >> 16 & byte.MaxValue);
			var colorGreen = (byte)(color >> 8 & byte.MaxValue);
			var colorBlue = (byte)(color & byte.MaxValue);
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcAlpha = (byte)(color >> 24 & byte.MaxValue);
					var srcRed = colorRed;
					var srcGreen = colorGreen;
					var srcBlue = colorBlue;
					// Here a partial mask scales all four source channels by the same (v*m + 255)
					// >> 8 rule; a zero channel stays 0 and a nonzero one stays at least 1, so the
					// zero-channel reasoning of the row overload still holds.
					if (mask[maskOffset + i] < 255)
					{
						srcRed = (byte)(srcRed * mask[maskOffset + i] + 255 >> 8);
						srcGreen = (byte)(srcGreen * mask[maskOffset + i] + 255 >> 8);
						srcBlue = (byte)(srcBlue * mask[maskOffset + i] + 255 >> 8);
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						dstRed = destination[destinationOffset + 3 * i];
						dstGreen = destination[destinationOffset + 3 * i + 1];
						dstBlue = destination[destinationOffset + 3 * i + 2];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstRedScaled = dstRed * srcAlpha;
						var dstGreenScaled = dstGreen * srcAlpha;
						var dstBlueScaled = dstBlue * srcAlpha;
						var srcRedScaled = srcRed * dstAlpha;
						var srcGreenScaled = srcGreen * dstAlpha;
						var srcBlueScaled = srcBlue * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled <= alphaProduct ? srcRed * invDstAlpha + dstRed * invSrcAlpha : srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled <= alphaProduct ? srcGreen * invDstAlpha + dstGreen * invSrcAlpha : srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled <= alphaProduct ? srcBlue * invDstAlpha + dstBlue * invSrcAlpha : srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
						destination[destinationOffset + 3 * i] = dstRed;
						destination[destinationOffset + 3 * i + 1] = dstGreen;
						destination[destinationOffset + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Gray with alpha source, two bytes per pixel (gray then alpha), over a one-byte gray
		/// destination taken as opaque, so destination pixel i sits at offset + i and its alpha is
		/// never written.
		/// </summary>
		internal override void CopyPackage(byte[] destination, int destinationOffset, int count, byte[] source,
			int sourceOffset, byte[] mask,
			int maskOffset)
		{
			const byte dstAlpha = 255;
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Source gray and alpha are interleaved, so pixel i uses bytes 2*i and 2*i +
					// 1.
					srcGray = source[sourceOffset + 2 * i];
					srcAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + i];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstGrayScaled = dstGray * srcAlpha;
						var srcGrayScaled = srcGray * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						// With Da = 255 the plain branch reduces to D*(255-Sa) >> 8: S = 0, D =
						// 200, Sa = 128 gives 25400 >> 8 = 99.
						dstGray = (byte)((srcGrayScaled + dstGrayScaled <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255) >> 8);
						destination[destinationOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// The gray color is packed with alpha in bits 8 to 15 and gray in bits 0 to 7; higher bits
		/// are ignored.
		/// </summary>
		internal override void CopyPackage(byte[] destination, int destinationOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			const byte dstAlpha = byte.MaxValue;
			byte dstGray;
			// Unpacked once outside the loop since color does not change per pixel.
			var colorAlpha = (byte)(color >> 8 & byte.MaxValue);
			var srcGray = (byte)(color & byte.MaxValue);
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var srcAlpha = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + i];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstGrayScaled = dstGray * srcAlpha;
						var srcGrayScaled = srcGray * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGrayScaled + dstGrayScaled <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255) >> 8);
						destination[destinationOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray with alpha on both sides, two bytes per pixel; unlike CopyPackage the destination
		/// alpha is read, blended and written back, with the srcGray == 0 test and 0xFFFF cap of
		/// the RGBA overloads.
		/// </summary>
		internal override void DetachMenu(byte[] destination, int destinationOffset, int count,
			byte[] source,
			int sourceOffset, byte[] mask,
			int maskOffset)
		{
			byte dstAlpha;
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = source[sourceOffset + 2 * i];
					srcAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + 2 * i];
						dstAlpha = destination[destinationOffset + 2 * i + 1];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstGrayScaled = dstGray * srcAlpha;
						var srcGrayScaled = srcGray * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGray == 0 || srcGrayScaled + dstGrayScaled <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);
						// Same alpha union as the RGBA overloads, e.g. Sa = 255 over Da = 0 gives
						// 255 + 0 - (255 >> 8) = 255.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray color, packed with alpha in bits 8 to 15 and gray in bits 0 to 7, blended
		/// into gray with alpha pairs.
		/// </summary>
		internal override void DetachMenu(byte[] destination, int destinationOffset, int count, int color,
			byte[] mask, int maskOffset)
		{
			var colorAlpha = (byte)(color >> 8 & byte.MaxValue);
			var srcGray = (byte)(color & byte.MaxValue);
			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Copied per pixel so one pixel's mask scaling does not carry over to the
					// next.
					var srcAlpha = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
					}

					if (srcAlpha != 0)
					{
						var dstGray = destination[destinationOffset + 2 * i];
						var dstAlpha = destination[destinationOffset + 2 * i + 1];
						var invDstAlpha = (byte)(255 - dstAlpha);
						var invSrcAlpha = (byte)(255 - srcAlpha);
						var dstGrayScaled = dstGray * srcAlpha;
						var srcGrayScaled = srcGray * dstAlpha;
						var alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGray == 0 || srcGrayScaled + dstGrayScaled <= alphaProduct ? srcGray * invDstAlpha + dstGray * invSrcAlpha : System.Math.Min(srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}
	}
}
