/*
 * Composites a span of source pixels, or one solid color, onto a destination buffer at half
 * opacity. Each override handles one pixel layout: packed 32-bit ARGB ints, four-byte R, G, B, A,
 * a two-byte gray-plus-alpha source onto a one-byte gray or two-byte gray-plus-alpha destination,
 * and a four-byte RGBA source onto a three-byte RGB destination. Every method halves the source
 * alpha, scales it by a per-pixel mask byte, and leaves the destination pixel alone when the mask
 * or the resulting alpha is zero. Where the destination carries alpha and is not opaque, its alpha
 * follows the over rule and the color weight is rescaled to match; destinations without alpha get
 * a plain linear mix. The methods share no state, write into the destination in place, and need
 * arrays that hold offset plus count pixels.
 */
using MivaFen.Graphics.Image;
using MivaFen.Renderers;
using System.Windows;
using System.Windows.Threading;

namespace SeldaZo
{
	internal class AddinSite : PackageStream
	{
		public AddinSite()
		{
		}

		/// <summary>
		/// Packed pixels hold alpha in bits 24–31, then red, green and blue. No separate mask test
		/// is needed, because a zero mask makes the rounded alpha zero and the pixel is skipped.
		/// </summary>
		internal override void QuoteAction(int[] destination, int destinationOffset,
			int count, int[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			double aAdj, oneMinusAAdj, dstAdj;

			for (int i = 0; i < count; i++)
			{
				// (a * m + 0xff) >> 8 approximates a * m / 255: with a and m both 255 it gives
				// (65025 + 255) >> 8 = 255, which the next line halves to 127.
				srcA = (byte)((((source[sourceOffset + i] >> 24) & 0xff) * mask[maskOffset + i] + 0xff) >> 8);
				srcA /= 2;

				if (srcA != 0)
				{
					if (srcA == 0xff)
						destination[destinationOffset + i] = source[sourceOffset + i];
					else
					{
						srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						srcB = (byte)((source[sourceOffset + i]) & 0xff);

						dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						dstB = (byte)((destination[destinationOffset + i]) & 0xff);

						aAdj = srcA / 255d;

						// For a non-opaque destination, dstAdj becomes the over-rule coverage d +
						// s − d·s, and aAdj becomes the source's share of that coverage. Example:
						// d = 0 gives dstAdj = s and aAdj = 1, so the pixel takes the source color
						// outright; d = 128 and s = 127 give coverage 0.75, stored as 191 after
						// truncation, and aAdj ≈ 0.664. Since srcA is nonzero here, dstAdj is
						// positive and the division is defined.
						if (dstA != 0xff)
						{
							dstAdj = dstA / 255d;
							dstAdj = dstAdj + aAdj - dstAdj * aAdj;
							dstA = (byte)(dstAdj * 255d);
							aAdj = aAdj / dstAdj;
						}

						// Each channel is a linear mix weighted by aAdj; the byte casts truncate
						// toward zero.
						oneMinusAAdj = 1 - aAdj;
						dstB = (byte)(dstB * oneMinusAAdj + srcB * aAdj);
						dstG = (byte)(dstG * oneMinusAAdj + srcG * aAdj);
						dstR = (byte)(dstR * oneMinusAAdj + srcR * aAdj);

						// Shifting a byte alpha of 128 or more into bit 24 yields a negative int,
						// which still carries the intended bit pattern.
						destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color for every pixel; its RGB is split once before the
		/// loop, and only the alpha varies with the mask.
		/// </summary>
		internal override void QuoteAction(int[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte colorA = (byte)((color >> 24) & 0xff);
			byte srcA;
			byte srcR = (byte)((color >> 16) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)((color) & 0xff);

			double aAdj, oneMinusAAdj, dstAdj;

			for (int i = 0; i < count; i++)
			{
				srcA = (byte)((colorA * mask[maskOffset + i] + 0xff) >> 8);
				srcA /= 2;

				if (srcA != 0)
				{
					if (srcA == 0xff)
						destination[destinationOffset + i] = color;
					else
					{
						dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						dstB = (byte)((destination[destinationOffset + i]) & 0xff);

						aAdj = srcA / 255d;

						if (dstA != 0xff)
						{
							dstAdj = dstA / 255d;
							dstAdj = dstAdj + aAdj - dstAdj * aAdj;
							dstA = (byte)(dstAdj * 255d);
							aAdj = aAdj / dstAdj;
						}

						oneMinusAAdj = 1 - aAdj;
						dstB = (byte)(dstB * oneMinusAAdj + srcB * aAdj);
						dstG = (byte)(dstG * oneMinusAAdj + srcG * aAdj);
						dstR = (byte)(dstR * oneMinusAAdj + srcR * aAdj);

						destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Both arrays hold four bytes per pixel in R, G, B, A order, while the mask is indexed per
		/// pixel, not per byte.
		/// </summary>
		internal override void QuoteAction(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			double aAdj, oneMinusAAdj, dstAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = source[sourceOffset + 4 * i + 3];
				srcA /= 2;

				if (srcA != 0)
				{
					srcR = source[sourceOffset + 4 * i];
					srcG = source[sourceOffset + 4 * i + 1];
					srcB = source[sourceOffset + 4 * i + 2];

					dstR = destination[destinationOffset + 4 * i];
					dstG = destination[destinationOffset + 4 * i + 1];
					dstB = destination[destinationOffset + 4 * i + 2];
					dstA = destination[destinationOffset + 4 * i + 3];

					// Here the mask scales alpha in floating point instead of the rounded integer
					// form: mask 255 with stored alpha 200, halved to 100, gives 100 / 255 ≈
					// 0.392.
					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;

					if (dstA != 0xff)
					{
						dstAdj = dstA / 255d;
						dstAdj = dstAdj + aAdj - dstAdj * aAdj;
						dstA = (byte)(dstAdj * 255d);
						aAdj = aAdj / dstAdj;
					}

					oneMinusAAdj = 1 - aAdj;
					dstB = (byte)(dstB * oneMinusAAdj + srcB * aAdj);
					dstG = (byte)(dstG * oneMinusAAdj + srcG * aAdj);
					dstR = (byte)(dstR * oneMinusAAdj + srcR * aAdj);

					destination[destinationOffset + 4 * i] = dstR;
					destination[destinationOffset + 4 * i + 1] = dstG;
					destination[destinationOffset + 4 * i + 2] = dstB;
					destination[destinationOffset + 4 * i + 3] = dstA;
				}
			}
		}

		/// <summary>
		/// A packed ARGB color written into an R, G, B, A byte buffer. Its alpha is halved first
		/// and then scaled by the mask with integer rounding, so aAdj comes from that rounded byte.
		/// </summary>
		internal override void QuoteAction(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte dstA, dstR, dstG, dstB;
			byte srcA;
			byte srcR = (byte)((color >> 16) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)((color) & 0xff);

			double aAdj, oneMinusAAdj, dstAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)((color >> 24) & 0xff);
				srcA /= 2;

				if (srcA != 0)
				{
					srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);

					if (srcA == 0xff)
					{
						destination[destinationOffset + 4 * i] = srcR;
						destination[destinationOffset + 4 * i + 1] = srcG;
						destination[destinationOffset + 4 * i + 2] = srcB;
						destination[destinationOffset + 4 * i + 3] = srcA;
					}
					else
					{
						dstR = destination[destinationOffset + 4 * i];
						dstG = destination[destinationOffset + 4 * i + 1];
						dstB = destination[destinationOffset + 4 * i + 2];
						dstA = destination[destinationOffset + 4 * i + 3];

						aAdj = srcA / 255d;

						if (dstA != 0xff)
						{
							dstAdj = dstA / 255d;
							dstAdj = dstAdj + aAdj - dstAdj * aAdj;
							dstA = (byte)(dstAdj * 255d);
							aAdj = aAdj / dstAdj;
						}

						oneMinusAAdj = 1 - aAdj;
						dstB = (byte)(dstB * oneMinusAAdj + srcB * aAdj);
						dstG = (byte)(dstG * oneMinusAAdj + srcG * aAdj);
						dstR = (byte)(dstR * oneMinusAAdj + srcR * aAdj);

						destination[destinationOffset + 4 * i] = dstR;
						destination[destinationOffset + 4 * i + 1] = dstG;
						destination[destinationOffset + 4 * i + 2] = dstB;
						destination[destinationOffset + 4 * i + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Source is two bytes per pixel (gray, then alpha); the destination is one gray byte
		/// without alpha, so it receives only the linear mix.
		/// </summary>
		internal override void SearchEditor(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte dstGray, srcA, srcGray;

			double aAdj, oneMinusAAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = source[sourceOffset + 2 * i + 1];
				srcA /= 2;

				if (srcA != 0)
				{
					srcGray = source[sourceOffset + 2 * i];
					dstGray = destination[destinationOffset + i];

					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;
					oneMinusAAdj = 1 - aAdj;

					dstGray = (byte)(dstGray * oneMinusAAdj + srcGray * aAdj);
					destination[destinationOffset + i] = dstGray;
				}
			}
		}

		/// <summary>
		/// This color holds gray in its low byte and alpha in bits 8–15, not the ARGB layout of the
		/// color overloads above.
		/// </summary>
		internal override void SearchEditor(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte dstGray;
			byte colorA = (byte)((color >> 8) & 0xff);
			byte srcA;
			byte srcGray = (byte)((color) & 0xff);

			double aAdj, oneMinusAAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)(colorA / 2);

				if (srcA != 0)
				{
					dstGray = destination[destinationOffset + i];

					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;
					oneMinusAAdj = 1 - aAdj;

					dstGray = (byte)(dstGray * oneMinusAAdj + srcGray * aAdj);
					destination[destinationOffset + i] = dstGray;
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha on both sides, two bytes per pixel, with the same coverage update and
		/// weight rescaling as the RGBA overloads.
		/// </summary>
		internal override void SortAddin(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte dstA, dstGray, srcA, srcGray;

			double aAdj, oneMinusAAdj, dstAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = source[sourceOffset + 2 * i + 1];
				srcA /= 2;

				if (srcA != 0)
				{
					srcGray = source[sourceOffset + 2 * i];

					dstGray = destination[destinationOffset + 2 * i];
					dstA = destination[destinationOffset + 2 * i + 1];

					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;

					if (dstA != 0xff)
					{
						dstAdj = dstA / 255d;
						dstAdj = dstAdj + aAdj - dstAdj * aAdj;
						dstA = (byte)(dstAdj * 255d);
						aAdj = aAdj / dstAdj;
					}
					oneMinusAAdj = 1 - aAdj;

					dstGray = (byte)(dstGray * oneMinusAAdj + srcGray * aAdj);
					destination[destinationOffset + 2 * i] = dstGray;
					destination[destinationOffset + 2 * i + 1] = dstA;
				}
			}
		}

		/// <summary>
		/// Color packed as in the gray overload above, blended onto a gray-plus-alpha destination.
		/// </summary>
		internal override void SortAddin(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte dstA, dstGray;
			byte colorA = (byte)((color >> 8) & 0xff);
			byte srcA;
			byte srcGray = (byte)((color) & 0xff);

			double aAdj, oneMinusAAdj, dstAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)(colorA / 2);

				if (srcA != 0)
				{
					dstGray = destination[destinationOffset + 2 * i];
					dstA = destination[destinationOffset + 2 * i + 1];

					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;

					if (dstA != 0xff)
					{
						dstAdj = dstA / 255d;
						dstAdj = dstAdj + aAdj - dstAdj * aAdj;
						dstA = (byte)(dstAdj * 255d);
						aAdj = aAdj / dstAdj;
					}
					oneMinusAAdj = 1 - aAdj;

					dstGray = (byte)(dstGray * oneMinusAAdj + srcGray * aAdj);
					destination[destinationOffset + 2 * i] = dstGray;
					destination[destinationOffset + 2 * i + 1] = dstA;
				}
			}
		}

		/// <summary>
		/// RGBA source onto a three-byte RGB destination that has no alpha, so no coverage update
		/// is made.
		/// </summary>
		internal override void CopyAddin(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte dstR, dstG, dstB;
			byte srcA, srcR, srcG, srcB;

			double aAdj, oneMinusAAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = source[sourceOffset + 4 * i + 3];
				srcA /= 2;

				if (srcA != 0)
				{
					srcR = source[sourceOffset + 4 * i];
					srcG = source[sourceOffset + 4 * i + 1];
					srcB = source[sourceOffset + 4 * i + 2];

					dstR = destination[destinationOffset + 3 * i];
					dstG = destination[destinationOffset + 3 * i + 1];
					dstB = destination[destinationOffset + 3 * i + 2];

					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;
					oneMinusAAdj = 1 - aAdj;
					dstB = (byte)(dstB * oneMinusAAdj + srcB * aAdj);
					dstG = (byte)(dstG * oneMinusAAdj + srcG * aAdj);
					dstR = (byte)(dstR * oneMinusAAdj + srcR * aAdj);

					destination[destinationOffset + 3 * i] = dstR;
					destination[destinationOffset + 3 * i + 1] = dstG;
					destination[destinationOffset + 3 * i + 2] = dstB;
				}
			}
		}

		/// <summary>
		/// Packed ARGB color onto a three-byte RGB destination.
		/// </summary>
		internal override void CopyAddin(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte dstR, dstG, dstB;
			byte colorA = (byte)((color >> 24) & 0xff);
			byte srcA;
			byte srcR = (byte)((color >> 16) & 0xff);
			byte srcG = (byte)((color >> 8) & 0xff);
			byte srcB = (byte)((color) & 0xff);

			double aAdj, oneMinusAAdj;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;

				srcA = (byte)(colorA / 2);

				if (srcA != 0)
				{
					dstR = destination[destinationOffset + 3 * i];
					dstG = destination[destinationOffset + 3 * i + 1];
					dstB = destination[destinationOffset + 3 * i + 2];

					aAdj = mask[maskOffset + i] * srcA / 255d / 255d;
					oneMinusAAdj = 1 - aAdj;
					dstB = (byte)(dstB * oneMinusAAdj + srcB * aAdj);
					dstG = (byte)(dstG * oneMinusAAdj + srcG * aAdj);
					dstR = (byte)(dstR * oneMinusAAdj + srcR * aAdj);

					destination[destinationOffset + 3 * i] = dstR;
					destination[destinationOffset + 3 * i + 1] = dstG;
					destination[destinationOffset + 3 * i + 2] = dstB;
				}
			}
		}
	}
}
