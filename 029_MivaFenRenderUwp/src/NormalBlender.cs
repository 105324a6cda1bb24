/*
 * Implements ordinary source-over compositing on non-premultiplied channels for the same layouts,
 * plus a 2-byte gray-alpha destination. For each pixel, source alpha and the coverage byte combine
 * into a weight w between 0 and 1. Each destination channel becomes dst·(1 − w) + src·w in double
 * arithmetic and is truncated to a byte. When the destination has alpha below 255, result alpha is
 * αd + w − αd·w and w is divided by it, so color reflects the source's share of the combined
 * coverage. Opaque destinations keep their alpha.
 */
using System;

namespace MivaFen.Render.Uwp
{
	internal class NormalBlender : PixelBlender
	{
		public NormalBlender()
		{
		}

		/// <summary>
		/// Packed ARGB pixels. Source alpha and coverage are merged first as (a·m + 255) &gt;&gt;
		/// 8, which reaches 255 only when both are 255, so the copy branch runs only for fully
		/// opaque, fully covered pixels.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			double weight, inverseWeight, resultAlpha;

			for (int i = 0; i < count; i++)
			{
				// A zero mask yields (0 + 255) >> 8 = 0, so uncovered pixels are skipped by the
				// same test as transparent ones.
				srcA = (byte)(((((src[srcOffset + i] >> 24) & 0xFF)) * (Int32)(mask[maskOffset + i])) + 0xFF >> 8);
				if (srcA == 0)
					continue;

				if (srcA == 0xFF)
				{
					// An opaque, fully covered source replaces the destination outright, alpha
					// included.
					dst[dstOffset + i] = src[srcOffset + i];
				}
				else
				{
					srcR = (byte)((src[srcOffset + i] >> 16) & 0xFF);
					srcG = (byte)((src[srcOffset + i] >> 8) & 0xFF);
					srcB = (byte)((src[srcOffset + i]) & 0xFF);

					dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
					dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
					dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
					dstB = (byte)((dst[dstOffset + i]) & 0xFF);

					weight = srcA / 255.0;

					// Worked case: dstA = 128 and weight 0.5 give resultAlpha ≈ 0.502 + 0.5 −
					// 0.251 = 0.751, stored as (byte)191.5 = 191. The weight becomes 0.5 / 0.751 ≈
					// 0.666. With dstA = 0 the division gives weight 1, so the source color is
					// taken whole.
					if (dstA != 0xFF)
					{
						resultAlpha = dstA / 255.0;
						resultAlpha = resultAlpha + weight - resultAlpha * weight;
						dstA = (byte)(resultAlpha * 255.0);
						weight /= resultAlpha;
					}
					inverseWeight = 1.0 - weight;

					// The casts truncate toward zero rather than round, so results can sit up to
					// one step below the exact blend.
					dstB = (byte)(dstB * inverseWeight + srcB * weight);
					dstG = (byte)(dstG * inverseWeight + srcG * weight);
					dstR = (byte)(dstR * inverseWeight + srcR * weight);
					dst[dstOffset + i] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
				}
			}
		}

		/// <summary>
		/// Single packed ARGB color over packed pixels. Its channels are unpacked once outside the
		/// loop because nothing in the loop overwrites them.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, Int32 color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA = (byte)((color >> 24) & 0xFF);
			byte alpha;
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)(color & 0xFF);

			double weight, inverseWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				// Per-pixel effective alpha from the color's alpha and the coverage byte. srcA
				// itself stays unscaled for later pixels.
				alpha = (byte)((srcA * (Int32)mask[maskOffset + i]) + 0xFF >> 8);
				if (alpha == 0)
					continue;

				if (alpha == 0xFF)
				{
					// Reached only when both color alpha and coverage are 255, so writing the
					// whole color gives the exact result.
					dst[dstOffset + i] = color;
				}
				else
				{
					dstA = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
					dstR = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
					dstG = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
					dstB = (byte)((dst[dstOffset + i]) & 0xFF);

					weight = alpha / 255.0;

					if (dstA != 0xFF)
					{
						resultAlpha = dstA / 255.0;
						resultAlpha = resultAlpha + weight - resultAlpha * weight;
						dstA = (byte)(resultAlpha * 255.0);
						weight /= resultAlpha;
					}

					inverseWeight = 1.0 - weight;

					dstB = (byte)(dstB * inverseWeight + srcB * weight);
					dstG = (byte)(dstG * inverseWeight + srcG * weight);
					dstR = (byte)(dstR * inverseWeight + srcR * weight);
					dst[dstOffset + i] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
				}
			}
		}

		/// <summary>
		/// 4-byte RGBA source and destination. There is no opaque fast path; every covered pixel
		/// goes through the weighted blend.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;
			double weight, inverseWeight, resultAlpha;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = src[srcOffset + 4 * i + 3];
				if (srcA == 0)
					continue;

				srcR = src[srcOffset + 4 * i];
				srcG = src[srcOffset + 4 * i + 1];
				srcB = src[srcOffset + 4 * i + 2];

				dstR = dst[dstOffset + 4 * i];
				dstG = dst[dstOffset + 4 * i + 1];
				dstB = dst[dstOffset + 4 * i + 2];
				dstA = dst[dstOffset + 4 * i + 3];

				// Coverage and source alpha are multiplied as integers, at most 65025, and then
				// scaled into 0–1. m = 255 with a = 255 gives weight 1, so the color becomes the
				// source's.
				weight = mask[maskOffset + i] * srcA / 255.0 / 255.0;

				if (dstA != 0xFF)
				{
					resultAlpha = dstA / 255.0;
					resultAlpha = resultAlpha + weight - resultAlpha * weight;
					dstA = (byte)(resultAlpha * 255.0);
					weight /= resultAlpha;
				}

				inverseWeight = 1.0 - weight;

				dstB = (byte)(dstB * inverseWeight + srcB * weight);
				dstG = (byte)(dstG * inverseWeight + srcG * weight);
				dstR = (byte)(dstR * inverseWeight + srcR * weight);
				dst[dstOffset + 4 * i] = dstR;
				dst[dstOffset + 4 * i + 1] = dstG;
				dst[dstOffset + 4 * i + 2] = dstB;
				dst[dstOffset + 4 * i + 3] = dstA;
			}
		}

		/// <summary>
		/// Packed ARGB color over 4-byte RGBA. The color's alpha is checked before coverage
		/// scaling. With both alpha and mask at least 1, (a·m + 255) &gt;&gt; 8 is at least 1, so
		/// the weight below is never zero.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB, alpha;
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)(color & 0xFF);

			double weight, inverseWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				alpha = (byte)((color >> 24) & 0xFF);
				if (alpha == 0)
					continue;

				alpha = (byte)((alpha * mask[maskOffset + i]) + 0xFF >> 8);

				if (alpha == 0xFF)
				{
					// At full effective alpha the color is written in buffer order R, G, B, and
					// alpha is set to 255.
					dst[dstOffset + 4 * i] = srcR;
					dst[dstOffset + 4 * i + 1] = srcG;
					dst[dstOffset + 4 * i + 2] = srcB;
					dst[dstOffset + 4 * i + 3] = alpha;
				}
				else
				{
					dstR = dst[dstOffset + 4 * i];
					dstG = dst[dstOffset + 4 * i + 1];
					dstB = dst[dstOffset + 4 * i + 2];
					dstA = dst[dstOffset + 4 * i + 3];

					weight = alpha / 255.0;

					if (dstA != 0xFF)
					{
						resultAlpha = dstA / 255.0;
						resultAlpha = resultAlpha + weight - resultAlpha * weight;
						dstA = (byte)(resultAlpha * 255.0);
						weight /= resultAlpha;
					}

					inverseWeight = 1.0 - weight;

					dstB = (byte)(dstB * inverseWeight + srcB * weight);
					dstG = (byte)(dstG * inverseWeight + srcG * weight);
					dstR = (byte)(dstR * inverseWeight + srcR * weight);
					dst[dstOffset + 4 * i] = dstR;
					dst[dstOffset + 4 * i + 1] = dstG;
					dst[dstOffset + 4 * i + 2] = dstB;
					dst[dstOffset + 4 * i + 3] = dstA;
				}
			}
		}

		/// <summary>
		/// Gray-alpha source pairs onto a 1-byte gray destination with no alpha. The destination is
		/// treated as opaque, so only the gray byte changes and the weight is not rescaled.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstGray, srcA, srcGray;
			double weight, inverseWeight;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = src[srcOffset + 2 * i + 1];
				if (srcA == 0)
					continue;

				srcGray = src[srcOffset + 2 * i];
				dstGray = dst[dstOffset + i];

				weight = mask[maskOffset + i] * srcA / 255.0 / 255.0;
				inverseWeight = 1.0 - weight;
				dstGray = (byte)(dstGray * inverseWeight + srcGray * weight);
				dst[dstOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// The gray color packs alpha in bits 8–15 and gray in the low byte. Both are unpacked once
		/// outside the loop.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte srcA = (byte)((color >> 8) & 0xFF);
			byte srcGray = (byte)(color & 0xFF);

			double weight, inverseWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				if (srcA == 0)
					continue;

				dstGray = dst[dstOffset + i];

				weight = mask[maskOffset + i] * srcA / 255.0 / 255.0;
				inverseWeight = 1.0 - weight;
				dstGray = (byte)(dstGray * inverseWeight + srcGray * weight);
				dst[dstOffset + i] = dstGray;
			}
		}

		/// <summary>
		/// Both buffers hold gray and alpha pairs, 2 bytes per pixel, so destination alpha
		/// accumulates as in the RGBA paths.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstA, dstGray, srcA, srcGray;
			double weight, inverseWeight, resultAlpha;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = src[srcOffset + 2 * i + 1];
				if (srcA == 0)
					continue;

				srcGray = src[srcOffset + 2 * i];
				dstGray = dst[dstOffset + 2 * i];
				dstA = dst[dstOffset + 2 * i + 1];

				weight = mask[maskOffset + i] * srcA / 255.0 / 255.0;

				if (dstA != 0xFF)
				{
					resultAlpha = dstA / 255.0;
					resultAlpha = resultAlpha + weight - resultAlpha * weight;
					dstA = (byte)(resultAlpha * 255.0);
					weight /= resultAlpha;
				}

				inverseWeight = 1.0 - weight;
				dstGray = (byte)(dstGray * inverseWeight + srcGray * weight);
				dst[dstOffset + 2 * i] = dstGray;
				dst[dstOffset + 2 * i + 1] = dstA;
			}
		}

		/// <summary>
		/// Packed gray color onto gray-alpha pairs, with the same alpha accumulation and weight
		/// rescaling as above.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstA, dstGray;
			byte srcA = (byte)((color >> 8) & 0xFF);
			byte srcGray = (byte)(color & 0xFF);

			double weight, inverseWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				if (srcA == 0)
					continue;

				dstGray = dst[dstOffset + 2 * i];
				dstA = dst[dstOffset + 2 * i + 1];
				weight = mask[maskOffset + i] * srcA / 255.0 / 255.0;

				if (dstA != 0xFF)
				{
					resultAlpha = dstA / 255.0;
					resultAlpha = resultAlpha + weight - resultAlpha * weight;
					dstA = (byte)(resultAlpha * 255.0);
					weight /= resultAlpha;
				}

				inverseWeight = 1.0 - weight;
				dstGray = (byte)(dstGray * inverseWeight + srcGray * weight);
				dst[dstOffset + 2 * i] = dstGray;
				dst[dstOffset + 2 * i + 1] = dstA;
			}
		}

		/// <summary>
		/// 4-byte RGBA source onto a 3-byte RGB destination with no alpha, so the blend is a plain
		/// weighted mix. For m = 255 and a = 128 the weight is 32640 / 65025 ≈ 0.502.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			byte dstR, dstG, dstB, srcA, srcR, srcG, srcB;
			double weight, inverseWeight;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = src[srcOffset + 4 * i + 3];
				if (srcA == 0)
					continue;

				srcR = src[srcOffset + 4 * i];
				srcG = src[srcOffset + 4 * i + 1];
				srcB = src[srcOffset + 4 * i + 2];

				dstR = dst[dstOffset + 3 * i];
				dstG = dst[dstOffset + 3 * i + 1];
				dstB = dst[dstOffset + 3 * i + 2];

				weight = (double)mask[maskOffset + i] * srcA / 255.0 / 255.0;
				inverseWeight = 1 - weight;
				dstB = (byte)(dstB * inverseWeight + srcB * weight);
				dstG = (byte)(dstG * inverseWeight + srcG * weight);
				dstR = (byte)(dstR * inverseWeight + srcR * weight);
				dst[dstOffset + 3 * i] = dstR;
				dst[dstOffset + 3 * i + 1] = dstG;
				dst[dstOffset + 3 * i + 2] = dstB;
			}
		}

		/// <summary>
		/// Packed ARGB color onto 3-byte RGB. The color's channels are unpacked once because they
		/// never change inside the loop.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, Int32 color, byte[] mask, int maskOffset)
		{
			byte dstR, dstG, dstB;
			byte srcA = (byte)((color >> 24) & 0xFF);
			byte srcR = (byte)((color >> 16) & 0xFF);
			byte srcG = (byte)((color >> 8) & 0xFF);
			byte srcB = (byte)(color & 0xFF);

			double weight, inverseWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				if (srcA == 0)
					continue;

				dstR = dst[dstOffset + 3 * i];
				dstG = dst[dstOffset + 3 * i + 1];
				dstB = dst[dstOffset + 3 * i + 2];

				weight = (double)mask[maskOffset + i] * srcA / 255.0 / 255.0;
				inverseWeight = 1 - weight;
				dstB = (byte)(dstB * inverseWeight + srcB * weight);
				dstG = (byte)(dstG * inverseWeight + srcG * weight);
				dstR = (byte)(dstR * inverseWeight + srcR * weight);
				dst[dstOffset + 3 * i] = dstR;
				dst[dstOffset + 3 * i + 1] = dstG;
				dst[dstOffset + 3 * i + 2] = dstB;
			}
		}
	}
}
