/*
 * Blends source pixels, or one colour, into a destination buffer in place, with one mask byte per
 * pixel, using a dodge-style rule. Wherever source times destination alpha plus destination times
 * source alpha reaches the product of the two alphas, the channel saturates to that product.
 * Otherwise the destination is divided by one minus the source-to-alpha ratio. Each overload
 * follows the same steps: skip zero-mask pixels, scale source alpha by partial coverage, skip
 * pixels whose scaled alpha is zero, then blend each channel with 0..255 integer arithmetic. The
 * overloads differ only in pixel layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB and 1-byte
 * gray.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DockingPaneScope : MivaFen.Render.Xamarin.iOS.DriveInfo
	{
		public DockingPaneScope()
		{
		}

		/// <summary>
		/// Packed pixels keep alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7, for
		/// both source and dest. count is a number of pixels, and the offsets index whole ints, so
		/// the mask is read at maskOffset+index. Pixels that are skipped keep their old value.
		/// </summary>
		internal override void EnableStore(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				// A zero mask byte leaves the pixel unchanged, and neither the source nor the
				// destination is decoded.
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)(source[sourceOffset + index] >> 24 & 255);
					srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);
					srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);
					srcBlue = (byte)(source[sourceOffset + index] & 255);
					// Partial coverage scales source alpha as (a*m+255)>>8. For example, alpha 200
					// under mask 128 gives (25600+255)>>8 = 100. A full mask leaves the alpha as
					// it was read.
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					// After masking, a zero alpha means the source adds nothing. This test also
					// keeps the later divisions by srcAlpha away from zero.
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)(dest[destOffset + index] >> 24 & 255);
						dstRed = (byte)(dest[destOffset + index] >> 16 & 255);
						dstGreen = (byte)(dest[destOffset + index] >> 8 & 255);
						dstBlue = (byte)(dest[destOffset + index] & 255);
						// The inverse alphas weight the areas covered by only one layer: source
						// over uncovered destination, and destination under uncovered source.
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedWeighted = dstRed * srcAlpha;
						int dstGreenWeighted = dstGreen * srcAlpha;
						int dstBlueWeighted = dstBlue * srcAlpha;
						int srcRedWeighted = srcRed * dstAlpha;
						int srcGreenWeighted = srcGreen * dstAlpha;
						int srcBlueWeighted = srcBlue * dstAlpha;
						// alphaProduct is the area that both layers cover. The per-channel test
						// below compares the two weighted terms against it.
						int alphaProduct = srcAlpha * dstAlpha;
						// For each channel: when Cs*Ab + Cb*As >= As*Ab, the shared area saturates
						// to alphaProduct; otherwise it is Cb*As/(255 - Cs*256/As). In both cases
						// the single-coverage terms Cs*(255-Ab) + Cb*(255-As) are added, and the
						// sum is rescaled with +255>>8. With both alphas 255, Cs 100 and Cb 200:
						// 25500+51000 >= 65025, so the result is (65025+255)>>8 = 255. With Cs 50
						// and Cb 100: 38250 < 65025, 12800/255 = 50, and 25500/205 = 124; the
						// cross terms are 0, so the result is 124.
						dstRed = (byte)(srcRedWeighted + dstRedWeighted >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : dstRedWeighted / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)(srcGreenWeighted + dstGreenWeighted >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenWeighted / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)(srcBlueWeighted + dstBlueWeighted >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueWeighted / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						// The result alpha is the union of the two coverages, As + Ab - As*Ab/255.
						// With As 128 over Ab 255 it is 128 + 255 - ((32640+255)>>8) = 128 + 255 -
						// 128 = 255.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// The pixel is repacked in the same layout it was read from. Every field
						// is a byte, so the shifted parts never overlap and + acts like a bitwise
						// or.
						dest[destOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// This is the same blend as the packed-source overload, but every pixel uses one ARGB
		/// colour. The colour is unpacked again for each pixel because mask scaling overwrites
		/// srcAlpha.
		/// </summary>
		internal override void EnableStore(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				// A zero mask byte skips the pixel before the colour is unpacked.
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)(color >> 24 & 255);
					srcRed = (byte)(color >> 16 & 255);
					srcGreen = (byte)(color >> 8 & 255);
					srcBlue = (byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)(dest[destOffset + index] >> 24 & 255);
						dstRed = (byte)(dest[destOffset + index] >> 16 & 255);
						dstGreen = (byte)(dest[destOffset + index] >> 8 & 255);
						dstBlue = (byte)(dest[destOffset + index] & 255);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedWeighted = dstRed * srcAlpha;
						int dstGreenWeighted = dstGreen * srcAlpha;
						int dstBlueWeighted = dstBlue * srcAlpha;
						int srcRedWeighted = srcRed * dstAlpha;
						int srcGreenWeighted = srcGreen * dstAlpha;
						int srcBlueWeighted = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)(srcRedWeighted + dstRedWeighted >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : dstRedWeighted / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)(srcGreenWeighted + dstGreenWeighted >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenWeighted / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)(srcBlueWeighted + dstBlueWeighted >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueWeighted / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dest[destOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Both byte buffers hold four bytes per pixel in R, G, B, A order, so pixel index starts
		/// at offset+4*index. Offsets count bytes, while the mask still advances one byte per
		/// pixel.
		/// </summary>
		internal override void EnableStore(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// The source is read in R, G, B, A byte order, unlike the packed int layout,
					// which has alpha in the top bits.
					srcRed = source[sourceOffset + 4 * index + 0];
					srcGreen = source[sourceOffset + 4 * index + 1];
					srcBlue = source[sourceOffset + 4 * index + 2];
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = dest[destOffset + 4 * index + 0];
						dstGreen = dest[destOffset + 4 * index + 1];
						dstBlue = dest[destOffset + 4 * index + 2];
						dstAlpha = dest[destOffset + 4 * index + 3];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedWeighted = dstRed * srcAlpha;
						int dstGreenWeighted = dstGreen * srcAlpha;
						int dstBlueWeighted = dstBlue * srcAlpha;
						int srcRedWeighted = srcRed * dstAlpha;
						int srcGreenWeighted = srcGreen * dstAlpha;
						int srcBlueWeighted = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)(srcRedWeighted + dstRedWeighted >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : dstRedWeighted / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)(srcGreenWeighted + dstGreenWeighted >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenWeighted / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)(srcBlueWeighted + dstBlueWeighted >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueWeighted / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dest[destOffset + 4 * index + 0] = dstRed;
						dest[destOffset + 4 * index + 1] = dstGreen;
						dest[destOffset + 4 * index + 2] = dstBlue;
						dest[destOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// A packed ARGB colour is blended into a 4-byte RGBA buffer. The colour's bits are
		/// unpacked as A, R, G, B, but the result is stored back in R, G, B, A byte order.
		/// </summary>
		internal override void EnableStore(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)(color >> 24 & 255);
					srcRed = (byte)(color >> 16 & 255);
					srcGreen = (byte)(color >> 8 & 255);
					srcBlue = (byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = dest[destOffset + 4 * index + 0];
						dstGreen = dest[destOffset + 4 * index + 1];
						dstBlue = dest[destOffset + 4 * index + 2];
						dstAlpha = dest[destOffset + 4 * index + 3];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedWeighted = dstRed * srcAlpha;
						int dstGreenWeighted = dstGreen * srcAlpha;
						int dstBlueWeighted = dstBlue * srcAlpha;
						int srcRedWeighted = srcRed * dstAlpha;
						int srcGreenWeighted = srcGreen * dstAlpha;
						int srcBlueWeighted = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)(srcRedWeighted + dstRedWeighted >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : dstRedWeighted / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)(srcGreenWeighted + dstGreenWeighted >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenWeighted / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)(srcBlueWeighted + dstBlueWeighted >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueWeighted / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						dest[destOffset + 4 * index + 0] = dstRed;
						dest[destOffset + 4 * index + 1] = dstGreen;
						dest[destOffset + 4 * index + 2] = dstBlue;
						dest[destOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The destination is 3-byte RGB with no alpha, so dstAlpha is fixed at 255 and treated as
		/// fully opaque. The source stays 4-byte RGBA.
		/// </summary>
		internal override void SaveMenu(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcRed = source[sourceOffset + 4 * index + 0];
					srcGreen = source[sourceOffset + 4 * index + 1];
					srcBlue = source[sourceOffset + 4 * index + 2];
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = dest[destOffset + 3 * index + 0];
						dstGreen = dest[destOffset + 3 * index + 1];
						dstBlue = dest[destOffset + 3 * index + 2];
						// With an opaque destination, invDstAlpha is 0, so the Cs*(255-Ab) term
						// drops out of every channel.
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedWeighted = dstRed * srcAlpha;
						int dstGreenWeighted = dstGreen * srcAlpha;
						int dstBlueWeighted = dstBlue * srcAlpha;
						int srcRedWeighted = srcRed * dstAlpha;
						int srcGreenWeighted = srcGreen * dstAlpha;
						int srcBlueWeighted = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)(srcRedWeighted + dstRedWeighted >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : dstRedWeighted / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)(srcGreenWeighted + dstGreenWeighted >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenWeighted / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)(srcBlueWeighted + dstBlueWeighted >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueWeighted / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						// No alpha is written back, because the RGB layout has no place for it.
						dest[destOffset + 3 * index + 0] = dstRed;
						dest[destOffset + 3 * index + 1] = dstGreen;
						dest[destOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Colour variant of the RGB blend. The destination stays opaque, and only its three colour
		/// bytes change.
		/// </summary>
		internal override void SaveMenu(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstRed, dstGreen, dstBlue;
			byte srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)(color >> 24 & 255);
					srcRed = (byte)(color >> 16 & 255);
					srcGreen = (byte)(color >> 8 & 255);
					srcBlue = (byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstRed = dest[destOffset + 3 * index + 0];
						dstGreen = dest[destOffset + 3 * index + 1];
						dstBlue = dest[destOffset + 3 * index + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedWeighted = dstRed * srcAlpha;
						int dstGreenWeighted = dstGreen * srcAlpha;
						int dstBlueWeighted = dstBlue * srcAlpha;
						int srcRedWeighted = srcRed * dstAlpha;
						int srcGreenWeighted = srcGreen * dstAlpha;
						int srcBlueWeighted = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)(srcRedWeighted + dstRedWeighted >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8 : dstRedWeighted / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
						dstGreen = (byte)(srcGreenWeighted + dstGreenWeighted >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenWeighted / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
						dstBlue = (byte)(srcBlueWeighted + dstBlueWeighted >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueWeighted / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
						dest[destOffset + 3 * index + 0] = dstRed;
						dest[destOffset + 3 * index + 1] = dstGreen;
						dest[destOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// The gray destination is one byte per pixel and is treated as opaque. The source has two
		/// bytes per pixel, gray then alpha, and the same single-channel rule applies.
		/// </summary>
		internal override void TestAction(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstGray, srcAlpha, srcGray;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// The source steps by 2*index, while dest steps by index, because the
					// destination stores only gray.
					srcGray = source[sourceOffset + 2 * index + 0];
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstGray = dest[destOffset + index];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayWeighted = dstGray * srcAlpha;
						int srcGrayWeighted = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)(srcGrayWeighted + dstGrayWeighted >= alphaProduct ? alphaProduct + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8 : dstGrayWeighted / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8));
						dest[destOffset + index] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// For gray, the colour int carries alpha in bits 8-15 and gray in bits 0-7; higher bits
		/// are ignored.
		/// </summary>
		internal override void TestAction(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstGray, srcAlpha, srcGray;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)(color >> 8 & 255);
					srcGray = (byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						dstGray = dest[destOffset + index];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayWeighted = dstGray * srcAlpha;
						int srcGrayWeighted = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)(srcGrayWeighted + dstGrayWeighted >= alphaProduct ? alphaProduct + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8 : dstGrayWeighted / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8));
						dest[destOffset + index] = dstGray;
					}
				}
			}
		}
	}
}
