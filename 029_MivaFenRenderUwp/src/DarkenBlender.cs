/*
 * Implements a Darken blend over a run of pixels for packed ARGB ints, 4-byte RGBA buffers, 3-byte
 * RGB destinations and 1-byte gray destinations. Every overload repeats the same per-pixel steps:
 * skip zero coverage, scale source color and alpha together by the mask byte, skip if the scaled
 * alpha is zero, then combine each channel in integer math as min(Cs·αd, Cd·αs) + Cs·(255−αd) +
 * Cd·(255−αs). Scaling color along with alpha means channels are handled as values premultiplied
 * by alpha. Sums are divided by 256 with a +255 bias, not by 255.
 */
using System;

namespace MivaFen.Render.Uwp
{
	internal class DarkenBlender : PixelBlender
	{
		public DarkenBlender()
		{
		}

		/// <summary>
		/// Packed 32-bit pixels with alpha in bits 24–31 and red, green and blue below it. src and
		/// dst advance one int per pixel and mask one byte per pixel, so each must hold count
		/// entries past its offset.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)((src[srcOffset + i] >> 24) & 0xFF);
				srcR = (byte)((src[srcOffset + i] >> 16) & 0xFF);
				srcG = (byte)((src[srcOffset + i] >> 8) & 0xFF);
				srcB = (byte)((src[srcOffset + i]) & 0xFF);

				// Partial coverage scales all four source values by (v·m + 255) >> 8. For v = 200
				// and m = 128 that is (25600 + 255) >> 8 = 100. A mask of 255 leaves v unchanged
				// under this formula, so that case skips the work.
				if (mask[maskOffset + i] < 0xFF)
				{
					srcR = (byte)(srcR * mask[maskOffset + i] + 0xFF >> 8);
					srcG = (byte)(srcG * mask[maskOffset + i] + 0xFF >> 8);
					srcB = (byte)(srcB * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				// A source that is fully transparent after coverage leaves the destination
				// untouched, alpha included.
				if (srcA == 0)
					continue;

				dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
				dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
				dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
				dstB = (byte)((dst[dstOffset + i]) & 0xFF);

				// Complements are taken on the 0–255 scale, so 255 plays the part of 1.0 in the
				// formula below.
				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				// Example with both alphas 255, srcR = 100 and dstR = 200: min(25500, 51000) =
				// 25500, both complement terms are 0, and (25500 + 255) >> 8 = 100, the darker
				// value.
				dstR = (byte)((Math.Min(srcR * dstA, dstR * srcA) + srcR * inverseDstA + dstR * inverseSrcA + 0xFF) >> 8);
				dstG = (byte)((Math.Min(srcG * dstA, dstG * srcA) + srcG * inverseDstA + dstG * inverseSrcA + 0xFF) >> 8);
				dstB = (byte)((Math.Min(srcB * dstA, dstB * srcA) + srcB * inverseDstA + dstB * inverseSrcA + 0xFF) >> 8);

				// Result alpha is the union αs + αd − αs·αd. For αs = αd = 128: (16384 + 255) >> 8
				// = 64, so 128 + 128 − 64 = 192.
				dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
				dst[dstOffset + i] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color as the source for every pixel.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				// The color is unpacked again for each pixel because the coverage scaling below
				// overwrites these locals.
				srcA = (byte)((color >> 24) & 0xFF);
				srcR = (byte)((color >> 16) & 0xFF);
				srcG = (byte)((color >> 8) & 0xFF);
				srcB = (byte)(color & 0xFF);

				if (mask[maskOffset + i] < 0xFF)
				{
					srcR = (byte)(srcR * mask[maskOffset + i] + 0xFF >> 8);
					srcG = (byte)(srcG * mask[maskOffset + i] + 0xFF >> 8);
					srcB = (byte)(srcB * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
				dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
				dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
				dstB = (byte)((dst[dstOffset + i]) & 0xFF);

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstR = (byte)((Math.Min(srcR * dstA, dstR * srcA) + srcR * inverseDstA + dstR * inverseSrcA + 0xFF) >> 8);
				dstG = (byte)((Math.Min(srcG * dstA, dstG * srcA) + srcG * inverseDstA + dstG * inverseSrcA + 0xFF) >> 8);
				dstB = (byte)((Math.Min(srcB * dstA, dstB * srcA) + srcB * inverseDstA + dstB * inverseSrcA + 0xFF) >> 8);

				dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
				dst[dstOffset + i] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
			}
		}

		/// <summary>
		/// Byte buffers with 4 bytes per pixel in R, G, B, A order for both source and destination.
		/// dstOffset and srcOffset are byte indexes, while the mask still steps one byte per pixel.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcR = src[srcOffset + 4 * i];
				srcG = src[srcOffset + 4 * i + 1];
				srcB = src[srcOffset + 4 * i + 2];
				srcA = src[srcOffset + 4 * i + 3];

				if (mask[maskOffset + i] < 0xFF)
				{
					srcR = (byte)(srcR * mask[maskOffset + i] + 0xFF >> 8);
					srcG = (byte)(srcG * mask[maskOffset + i] + 0xFF >> 8);
					srcB = (byte)(srcB * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				dstR = dst[dstOffset + 4 * i];
				dstG = dst[dstOffset + 4 * i + 1];
				dstB = dst[dstOffset + 4 * i + 2];
				dstA = dst[dstOffset + 4 * i + 3];

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstR = (byte)((Math.Min(srcR * dstA, dstR * srcA) + srcR * inverseDstA + dstR * inverseSrcA + 0xFF) >> 8);
				dstG = (byte)((Math.Min(srcG * dstA, dstG * srcA) + srcG * inverseDstA + dstG * inverseSrcA + 0xFF) >> 8);
				dstB = (byte)((Math.Min(srcB * dstA, dstB * srcA) + srcB * inverseDstA + dstB * inverseSrcA + 0xFF) >> 8);

				dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
				dst[dstOffset + 4 * i] = dstR;
				dst[dstOffset + 4 * i + 1] = dstG;
				dst[dstOffset + 4 * i + 2] = dstB;
				dst[dstOffset + 4 * i + 3] = dstA;
			}
		}

		/// <summary>
		/// Byte RGBA destination with a packed ARGB color as source. The color's bit order differs
		/// from the buffer's R, G, B, A byte order.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)((color >> 24) & 0xFF);
				srcR = (byte)((color >> 16) & 0xFF);
				srcG = (byte)((color >> 8) & 0xFF);
				srcB = (byte)(color & 0xFF);

				if (mask[maskOffset + i] < 0xFF)
				{
					srcR = (byte)(srcR * mask[maskOffset + i] + 0xFF >> 8);
					srcG = (byte)(srcG * mask[maskOffset + i] + 0xFF >> 8);
					srcB = (byte)(srcB * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				dstR = dst[dstOffset + 4 * i];
				dstG = dst[dstOffset + 4 * i + 1];
				dstB = dst[dstOffset + 4 * i + 2];
				dstA = dst[dstOffset + 4 * i + 3];

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstR = (byte)((Math.Min(srcR * dstA, dstR * srcA) + srcR * inverseDstA + dstR * inverseSrcA + 0xFF) >> 8);
				dstG = (byte)((Math.Min(srcG * dstA, dstG * srcA) + srcG * inverseDstA + dstG * inverseSrcA + 0xFF) >> 8);
				dstB = (byte)((Math.Min(srcB * dstA, dstB * srcA) + srcB * inverseDstA + dstB * inverseSrcA + 0xFF) >> 8);

				dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
				dst[dstOffset + 4 * i] = dstR;
				dst[dstOffset + 4 * i + 1] = dstG;
				dst[dstOffset + 4 * i + 2] = dstB;
				dst[dstOffset + 4 * i + 3] = dstA;
			}
		}

		/// <summary>
		/// The source is 4-byte RGBA but the destination is 3-byte RGB, so the two arrays advance
		/// by different strides and dst needs 3·count bytes after dstOffset.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcR = src[srcOffset + 4 * i];
				srcG = src[srcOffset + 4 * i + 1];
				srcB = src[srcOffset + 4 * i + 2];
				srcA = src[srcOffset + 4 * i + 3];

				if (mask[maskOffset + i] < 0xFF)
				{
					srcR = (byte)(srcR * mask[maskOffset + i] + 0xFF >> 8);
					srcG = (byte)(srcG * mask[maskOffset + i] + 0xFF >> 8);
					srcB = (byte)(srcB * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				dstR = dst[dstOffset + 3 * i];
				dstG = dst[dstOffset + 3 * i + 1];
				dstB = dst[dstOffset + 3 * i + 2];
				// An RGB destination has no alpha, so it is treated as opaque. The (255 − αd) term
				// becomes 0 and the darken term reduces to min(Cs·255, Cd·αs).
				dstA = 255;

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstR = (byte)((Math.Min(srcR * dstA, dstR * srcA) + srcR * inverseDstA + dstR * inverseSrcA + 0xFF) >> 8);
				dstG = (byte)((Math.Min(srcG * dstA, dstG * srcA) + srcG * inverseDstA + dstG * inverseSrcA + 0xFF) >> 8);
				dstB = (byte)((Math.Min(srcB * dstA, dstB * srcA) + srcB * inverseDstA + dstB * inverseSrcA + 0xFF) >> 8);

				// Only color is written back, because there is no alpha byte to update.
				dst[dstOffset + 3 * i] = dstR;
				dst[dstOffset + 3 * i + 1] = dstG;
				dst[dstOffset + 3 * i + 2] = dstB;
			}
		}

		/// <summary>
		/// Packed ARGB color blended onto the opaque 3-byte RGB destination.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)((color >> 24) & 0xFF);
				srcR = (byte)((color >> 16) & 0xFF);
				srcG = (byte)((color >> 8) & 0xFF);
				srcB = (byte)(color & 0xFF);

				if (mask[maskOffset + i] < 0xFF)
				{
					srcR = (byte)(srcR * mask[maskOffset + i] + 0xFF >> 8);
					srcG = (byte)(srcG * mask[maskOffset + i] + 0xFF >> 8);
					srcB = (byte)(srcB * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				dstR = dst[dstOffset + 3 * i];
				dstG = dst[dstOffset + 3 * i + 1];
				dstB = dst[dstOffset + 3 * i + 2];
				dstA = 255;

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstR = (byte)((Math.Min(srcR * dstA, dstR * srcA) + srcR * inverseDstA + dstR * inverseSrcA + 0xFF) >> 8);
				dstG = (byte)((Math.Min(srcG * dstA, dstG * srcA) + srcG * inverseDstA + dstG * inverseSrcA + 0xFF) >> 8);
				dstB = (byte)((Math.Min(srcB * dstA, dstB * srcA) + srcB * inverseDstA + dstB * inverseSrcA + 0xFF) >> 8);

				dst[dstOffset + 3 * i] = dstR;
				dst[dstOffset + 3 * i + 1] = dstG;
				dst[dstOffset + 3 * i + 2] = dstB;
			}
		}

		/// <summary>
		/// The source holds gray and alpha pairs, 2 bytes per pixel. The destination holds one gray
		/// byte per pixel and is treated as opaque.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstGray, srcA, srcGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcGray = src[srcOffset + 2 * i];
				srcA = src[srcOffset + 2 * i + 1];

				// Gray and alpha are both scaled by partial coverage, as in the RGB paths.
				if (mask[maskOffset + i] < 0xFF)
				{
					srcGray = (byte)(srcGray * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				// Only the gray byte is read and written. dstA is never reassigned, so it stays
				// 255 for the whole call.
				dstGray = dst[dstOffset + i];

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstGray = (byte)((Math.Min(srcGray * dstA, dstGray * srcA) + srcGray * inverseDstA + dstGray * inverseSrcA + 0xFF) >> 8);
				dst[dstOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// The gray color packs alpha in bits 8–15 and gray in the low byte; higher bits are
		/// ignored.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, Int32 color, byte[] mask, int maskOffset)
		{
			byte dstA = 255;
			byte dstGray, srcA, srcGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				// Re-read for each pixel because the coverage step overwrites srcA and srcGray.
				srcA = (byte)((color >> 8) & 0xFF);
				srcGray = (byte)(color & 0xFF);

				if (mask[maskOffset + i] < 0xFF)
				{
					srcGray = (byte)(srcGray * mask[maskOffset + i] + 0xFF >> 8);
					srcA = (byte)(srcA * mask[maskOffset + i] + 0xFF >> 8);
				}

				if (srcA == 0)
					continue;

				dstGray = dst[dstOffset + i];

				byte inverseDstA = (byte)(255 - dstA);
				byte inverseSrcA = (byte)(255 - srcA);

				dstGray = (byte)((Math.Min(srcGray * dstA, dstGray * srcA) + srcGray * inverseDstA + dstGray * inverseSrcA + 0xFF) >> 8);
				dst[dstOffset + i] = dstGray;
			}
		}
	}
}
