/*
 * Implements three separable blend modes (difference, exclusion and hard light) as subclasses of
 * BlendCompositor, each overriding methods that composite a span of count pixels into a
 * destination buffer in place. Every method walks the span once and reads one coverage byte per
 * pixel from mask. It skips pixels with zero coverage, scales source colour and alpha by partial
 * coverage, and skips again when the scaled source alpha is zero. Otherwise it reads the
 * destination pixel, applies the mode's premultiplied formula to each colour channel, combines
 * alphas with source-over where the layout stores alpha, and writes the pixel back. Overloads
 * differ only in layout: packed ARGB ints, four-byte RGBA, and, for hard light only, three-byte
 * RGB and one-byte gray, each taking either a per-pixel source or one solid colour. No method
 * keeps state between calls.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Difference blend: each colour channel becomes src + dst - 2*min(src*dstAlpha,
	/// dst*srcAlpha)/255, the premultiplied form of the absolute difference with the parts of each
	/// layer outside the other's alpha kept.
	/// </summary>
	class DifferenceBlendCompositor : BlendCompositor
	{
		/// <summary>
		/// Composites count packed ARGB source pixels onto count packed ARGB destination pixels.
		/// Both arrays hold one int per pixel from their offsets, and mask holds one coverage byte
		/// per pixel from maskOffset. dst is changed in place and nothing is returned.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					// Zero coverage leaves the destination pixel untouched, and src is not read
					// for that pixel.
					if (mask[maskOffset + i] != 0)
					{
						// Alpha comes from bits 24-31, red from 16-23, green from 8-15 and blue
						// from 0-7. The & 0xFF after each shift drops the sign bits that the
						// arithmetic shift copies in when alpha is 128 or more.
						srcAlpha = unchecked((byte)((src[srcOffset + i] >> 24) & 0xFF)); srcRed = unchecked((byte)((src[srcOffset + i] >> 16) & 0xFF));
						srcGreen = unchecked((byte)((src[srcOffset + i] >> 8) & 0xFF)); srcBlue = unchecked((byte)(src[srcOffset + i] & 0xFF));

						// Partial coverage scales all four source values by mask/255 using (v*m +
						// 255) >> 8. For v = 200 and m = 128 that gives 25855 >> 8 = 100. Skipping
						// full coverage changes nothing, because (v*255 + 255) >> 8 equals v for
						// every v in 0..255.
						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						// Mask is nonzero here and the rounding adds 255, so any nonzero alpha
						// scales to at least 1. This test therefore skips only source pixels whose
						// own alpha was zero.
						if (srcAlpha != 0)
						{
							// Destination channels use the same bit layout as the source and are
							// read only after the source passes both skip tests.
							dstAlpha = unchecked((byte)((dst[dstOffset + i] >> 24) & 0xFF)); dstRed = unchecked((byte)((dst[dstOffset + i] >> 16) & 0xFF));
							dstGreen = unchecked((byte)((dst[dstOffset + i] >> 8) & 0xFF)); dstBlue = unchecked((byte)(dst[dstOffset + i] & 0xFF));

							// The three colour lines run before dstAlpha is overwritten below,
							// because each needs the original destination alpha. With both alphas
							// 255, src 200 and dst 100: 2*min(51000, 25500) = 51000, (51000 + 255)
							// >> 8 = 200, and 200 + 100 - 200 = 100. The unchecked byte cast keeps
							// only the low 8 bits of the sum.
							dstRed = unchecked((byte)(srcRed + dstRed - ((2*(System.Math.Min(srcRed*dstAlpha, dstRed*srcAlpha)) + 255) >> 8)));
							dstGreen = unchecked((byte)(srcGreen + dstGreen - ((2 * (System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 255) >> 8)));
							dstBlue = unchecked((byte)(srcBlue + dstBlue - ((2 * (System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 255) >> 8)));
							// Alpha is the source-over union sa + da - sa*da/255. For sa = da =
							// 128 the product term is (16384 + 255) >> 8 = 64, so the result is
							// 192.
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							// The four fields occupy disjoint bits, so adding them packs the same
							// value as OR-ing them. An alpha of 128 or more sets the sign bit of
							// the stored int.
							dst[dstOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour variant: the packed ARGB value in color is the source for every pixel, so
		/// only dst and mask are indexed per pixel.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The colour uses the packed ARGB layout. It is unpacked again for each
						// covered pixel because the coverage step below overwrites these locals.
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						// A colour with zero alpha fails this test at every pixel, so such a call
						// leaves dst unchanged.
						if (srcAlpha != 0)
						{
							dstAlpha = unchecked((byte)((dst[dstOffset + i] >> 24) & 0xFF)); dstRed = unchecked((byte)((dst[dstOffset + i] >> 16) & 0xFF));
							dstGreen = unchecked((byte)((dst[dstOffset + i] >> 8) & 0xFF)); dstBlue = unchecked((byte)(dst[dstOffset + i] & 0xFF));

							// This is the difference formula of the packed-source overload,
							// applied to the coverage-scaled solid colour.
							dstRed = unchecked((byte)(srcRed + dstRed - ((2 * (System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha)) + 255) >> 8)));
							dstGreen = unchecked((byte)(srcGreen + dstGreen - ((2 * (System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 255) >> 8)));
							dstBlue = unchecked((byte)(srcBlue + dstBlue - ((2 * (System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 255) >> 8)));
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							// Only covered pixels with nonzero scaled alpha are rewritten. Every
							// other pixel in the span keeps its old value.
							dst[dstOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer variant: src and dst hold four bytes per pixel in R, G, B, A order. The
		/// offsets count bytes, so pixel i starts at offset + 4*i, while its coverage is still
		/// mask[maskOffset + i].
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Alpha is the fourth byte here, not the top byte as in the packed int
						// layout.
						srcRed = src[srcOffset + 4 * i + 0]; srcGreen = src[srcOffset + 4 * i + 1];
						srcBlue = src[srcOffset + 4 * i + 2]; srcAlpha = src[srcOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 4 * i + 0]; dstGreen = dst[dstOffset + 4 * i + 1];
							dstBlue = dst[dstOffset + 4 * i + 2]; dstAlpha = dst[dstOffset + 4 * i + 3];

							dstRed = unchecked((byte)(srcRed + dstRed - ((2 * (System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha)) + 255) >> 8)));
							dstGreen = unchecked((byte)(srcGreen + dstGreen - ((2 * (System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha)) + 255) >> 8)));
							dstBlue = unchecked((byte)(srcBlue + dstBlue - ((2 * (System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha)) + 255) >> 8)));
							// Alpha is recomputed last because the colour lines above read the
							// destination alpha loaded from the fourth byte.
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							// The channels are written back in the same R, G, B, A order in which
							// they were read.
							dst[dstOffset + 4 * i + 0] = dstRed; dst[dstOffset + 4 * i + 1] = dstGreen;
							dst[dstOffset + 4 * i + 2] = dstBlue; dst[dstOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid colour onto RGBA byte buffers. color is a packed ARGB int, so its alpha comes from
		/// bits 24-31 even though dst stores alpha in its fourth byte.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 4 * i + 0]; dstGreen = dst[dstOffset + 4 * i + 1];
							dstBlue = dst[dstOffset + 4 * i + 2]; dstAlpha = dst[dstOffset + 4 * i + 3];

							// With src 50, dst 200 and both alphas 255, the result is 250 -
							// ((2*12750 + 255) >> 8) = 250 - 100 = 150, the absolute difference.
							dstRed = unchecked((byte)(srcRed + dstRed - ((2 * System.Math.Min(srcRed * dstAlpha, dstRed * srcAlpha) + 255) >> 8)));
							dstGreen = unchecked((byte)(srcGreen + dstGreen - ((2 * System.Math.Min(srcGreen * dstAlpha, dstGreen * srcAlpha) + 255) >> 8)));
							dstBlue = unchecked((byte)(srcBlue + dstBlue - ((2 * System.Math.Min(srcBlue * dstAlpha, dstBlue * srcAlpha) + 255) >> 8)));
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + 4 * i + 0] = dstRed; dst[dstOffset + 4 * i + 1] = dstGreen;
							dst[dstOffset + 4 * i + 2] = dstBlue; dst[dstOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Exclusion blend: each channel becomes src + dst - 2*src*dst/255. The inverse-alpha terms add
	/// back the parts of each layer that lie outside the other's alpha.
	/// </summary>
	class ExclusionBlendCompositor : BlendCompositor
	{
		/// <summary>
		/// Uses the same span, mask and packed ARGB conventions as the difference overload with a
		/// packed source; only the colour formula differs.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = unchecked((byte)((src[srcOffset + i] >> 24) & 0xFF)); srcRed = unchecked((byte)((src[srcOffset + i] >> 16) & 0xFF));
						srcGreen = unchecked((byte)((src[srcOffset + i] >> 8) & 0xFF)); srcBlue = unchecked((byte)(src[srcOffset + i] & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstAlpha = unchecked((byte)((dst[dstOffset + i] >> 24) & 0xFF)); dstRed = unchecked((byte)((dst[dstOffset + i] >> 16) & 0xFF));
							dstGreen = unchecked((byte)((dst[dstOffset + i] >> 8) & 0xFF)); dstBlue = unchecked((byte)(dst[dstOffset + i] & 0xFF));

							// The inverse alphas weight the part of each layer not covered by the
							// other. They are taken before dstAlpha is replaced below.
							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));

							// src*dstAlpha + src*invDstAlpha sums to src*255, and likewise for
							// dst, so the expression reduces to (255*src + 255*dst - 2*src*dst +
							// 255) >> 8 whatever the alphas. With src 200 and dst 100: 51000 +
							// 25500 - 40000 + 255 = 36755, and 36755 >> 8 = 143.
							dstRed = unchecked((byte)(((srcRed * dstAlpha) + (dstRed * srcAlpha) - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8));
							dstGreen = unchecked((byte)(((srcGreen * dstAlpha) + (dstGreen * srcAlpha) - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8));
							dstBlue = unchecked((byte)(((srcBlue * dstAlpha) + (dstBlue * srcAlpha) - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8));
							// Alpha uses the same source-over union as the difference blend.
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Exclusion of one solid packed ARGB colour onto packed ARGB pixels.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstAlpha = unchecked((byte)((dst[dstOffset + i] >> 24) & 0xFF)); dstRed = unchecked((byte)((dst[dstOffset + i] >> 16) & 0xFF));
							dstGreen = unchecked((byte)((dst[dstOffset + i] >> 8) & 0xFF)); dstBlue = unchecked((byte)(dst[dstOffset + i] & 0xFF));

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));

							// Because the alpha-weighted terms cancel, a colour red of 255 turns a
							// destination red of 0 into (65025 + 255) >> 8 = 255, and a
							// destination red of 255 into 255 >> 8 = 0.
							dstRed = unchecked((byte)(((srcRed * dstAlpha) + (dstRed * srcAlpha) - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8));
							dstGreen = unchecked((byte)(((srcGreen * dstAlpha) + (dstGreen * srcAlpha) - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8));
							dstBlue = unchecked((byte)(((srcBlue * dstAlpha) + (dstBlue * srcAlpha) - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8));
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Exclusion between two RGBA byte buffers with four bytes per pixel and byte offsets that
		/// advance by 4 per pixel.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = src[srcOffset + 4 * i + 0]; srcGreen = src[srcOffset + 4 * i + 1];
						srcBlue = src[srcOffset + 4 * i + 2]; srcAlpha = src[srcOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 4 * i + 0]; dstGreen = dst[dstOffset + 4 * i + 1];
							dstBlue = dst[dstOffset + 4 * i + 2]; dstAlpha = dst[dstOffset + 4 * i + 3];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));

							// 255*(src + dst) - 2*src*dst lies between 0 and 65025 for all byte
							// inputs, with its peak when one value is 255 and the other 0. So the
							// shifted result always fits in 0..255 and the unchecked cast never
							// wraps here.
							dstRed = unchecked((byte)(((srcRed * dstAlpha) + (dstRed * srcAlpha) - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8));
							dstGreen = unchecked((byte)(((srcGreen * dstAlpha) + (dstGreen * srcAlpha) - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8));
							dstBlue = unchecked((byte)(((srcBlue * dstAlpha) + (dstBlue * srcAlpha) - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8));
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + 4 * i + 0] = dstRed; dst[dstOffset + 4 * i + 1] = dstGreen;
							dst[dstOffset + 4 * i + 2] = dstBlue; dst[dstOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Exclusion of one solid packed ARGB colour into an RGBA byte buffer.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Channels are taken from the packed colour by shifting, then stored into
						// the byte layout by index.
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 4 * i + 0]; dstGreen = dst[dstOffset + 4 * i + 1];
							dstBlue = dst[dstOffset + 4 * i + 2]; dstAlpha = dst[dstOffset + 4 * i + 3];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));

							dstRed = unchecked((byte)(((srcRed * dstAlpha) + (dstRed * srcAlpha) - 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8));
							dstGreen = unchecked((byte)(((srcGreen * dstAlpha) + (dstGreen * srcAlpha) - 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8));
							dstBlue = unchecked((byte)(((srcBlue * dstAlpha) + (dstBlue * srcAlpha) - 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8));
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + 4 * i + 0] = dstRed; dst[dstOffset + 4 * i + 1] = dstGreen;
							dst[dstOffset + 4 * i + 2] = dstBlue; dst[dstOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Hard light blend: per channel, a source below half its alpha multiplies the destination, and
	/// otherwise it screens it. Both use premultiplied forms plus inverse-alpha terms for the
	/// uncovered parts of each layer. This class also composites onto three-byte RGB and one-byte
	/// gray destinations, which carry no alpha.
	/// </summary>
	class HardLightBlendCompositor : BlendCompositor
	{
		/// <summary>
		/// Packed ARGB source onto packed ARGB destination, with the same indexing and mask rules
		/// as the other packed overloads.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = unchecked((byte)((src[srcOffset + i] >> 24) & 0xFF)); srcRed = unchecked((byte)((src[srcOffset + i] >> 16) & 0xFF));
						srcGreen = unchecked((byte)((src[srcOffset + i] >> 8) & 0xFF)); srcBlue = unchecked((byte)(src[srcOffset + i] & 0xFF));

						// Alpha is scaled first here. The order of the four lines does not matter,
						// because each reads only its own channel and the mask.
						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstAlpha = unchecked((byte)((dst[dstOffset + i] >> 24) & 0xFF)); dstRed = unchecked((byte)((dst[dstOffset + i] >> 16) & 0xFF));
							dstGreen = unchecked((byte)((dst[dstOffset + i] >> 8) & 0xFF)); dstBlue = unchecked((byte)(dst[dstOffset + i] & 0xFF));

							// alphaProduct and both inverse alphas come from the original alphas,
							// captured before dstAlpha is replaced at the end.
							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							// The test 2*src < srcAlpha is made per channel, so one pixel can
							// multiply red while it screens green. With full alphas, src 100 and
							// dst 150 take the first branch: 30000 >> 8 = 117. src 200 and dst 150
							// take the second: 65025 - 2*105*55 + 255 = 53730, and 53730 >> 8 =
							// 209.
							dstRed = unchecked((byte)((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8));

							dstGreen = unchecked((byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8));

							dstBlue = unchecked((byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8));

							// Source-over alpha union, as in the other blend modes.
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Hard light of one solid packed ARGB colour onto packed ARGB pixels.
		/// </summary>
		internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Re-read per pixel because coverage scaling below overwrites the source
						// colour and alpha.
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstAlpha = unchecked((byte)((dst[dstOffset + i] >> 24) & 0xFF)); dstRed = unchecked((byte)((dst[dstOffset + i] >> 16) & 0xFF));
							dstGreen = unchecked((byte)((dst[dstOffset + i] >> 8) & 0xFF)); dstBlue = unchecked((byte)(dst[dstOffset + i] & 0xFF));

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							// With an opaque colour on full coverage, a red of exactly 128 already
							// takes the screen branch, because 256 is not less than 255.
							dstRed = unchecked((byte)((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8));

							dstGreen = unchecked((byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8));

							dstBlue = unchecked((byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8));

							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte buffers for both source and destination, four bytes per pixel with alpha last.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = src[srcOffset + 4 * i + 0]; srcGreen = src[srcOffset + 4 * i + 1];
						srcBlue = src[srcOffset + 4 * i + 2]; srcAlpha = src[srcOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 4 * i + 0]; dstGreen = dst[dstOffset + 4 * i + 1];
							dstBlue = dst[dstOffset + 4 * i + 2]; dstAlpha = dst[dstOffset + 4 * i + 3];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							dstRed = unchecked((byte)((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8));

							dstGreen = unchecked((byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8));

							dstBlue = unchecked((byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8));

							// The new alpha goes to the fourth byte along with the three blended
							// colours.
							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + 4 * i + 0] = dstRed; dst[dstOffset + 4 * i + 1] = dstGreen;
							dst[dstOffset + 4 * i + 2] = dstBlue; dst[dstOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Hard light of one solid packed ARGB colour onto RGBA byte buffers.
		/// </summary>
		internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			{
				byte dstAlpha; byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 4 * i + 0]; dstGreen = dst[dstOffset + 4 * i + 1];
							dstBlue = dst[dstOffset + 4 * i + 2]; dstAlpha = dst[dstOffset + 4 * i + 3];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							dstRed = unchecked((byte)((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8));

							dstGreen = unchecked((byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8));

							dstBlue = unchecked((byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8));

							dstAlpha = unchecked((byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8)));

							dst[dstOffset + 4 * i + 0] = dstRed; dst[dstOffset + 4 * i + 1] = dstGreen;
							dst[dstOffset + 4 * i + 2] = dstBlue; dst[dstOffset + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination with a four-byte RGBA source: dst advances 3 bytes per pixel,
		/// src advances 4, and the destination is treated as opaque.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			// Fixed at 255 for every pixel, so invDstAlpha is 0 and alphaProduct is 255*srcAlpha.
			// The destination has no alpha byte to read or update.
			byte dstAlpha = 255;
			{
				byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcRed = src[srcOffset + 4 * i + 0]; srcGreen = src[srcOffset + 4 * i + 1];
						srcBlue = src[srcOffset + 4 * i + 2]; srcAlpha = src[srcOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							// Only three bytes are read at dstOffset + 3*i, while the source above
							// used index 4*i.
							dstRed = dst[dstOffset + 3 * i + 0]; dstGreen = dst[dstOffset + 3 * i + 1];
							dstBlue = dst[dstOffset + 3 * i + 2];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							// With dstAlpha at 255 the src*invDstAlpha term is zero. Only
							// dst*invSrcAlpha lets the old colour show through a partly
							// transparent source.
							dstRed = unchecked((byte)((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8));

							dstGreen = unchecked((byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8));

							dstBlue = unchecked((byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8));

							// No alpha is written because this layout has no alpha byte.
							dst[dstOffset + 3 * i + 0] = dstRed; dst[dstOffset + 3 * i + 1] = dstGreen;
							dst[dstOffset + 3 * i + 2] = dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Hard light of one solid packed ARGB colour onto three-byte RGB pixels, with the
		/// destination treated as opaque.
		/// </summary>
		internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			{
				byte dstRed; byte dstGreen; byte dstBlue; byte srcAlpha; byte srcRed; byte srcGreen; byte srcBlue;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						srcAlpha = unchecked((byte)((color >> 24) & 0xFF)); srcRed = unchecked((byte)((color >> 16) & 0xFF));
						srcGreen = unchecked((byte)((color >> 8) & 0xFF)); srcBlue = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcRed = unchecked((byte)((srcRed * mask[maskOffset + i] + 255) >> 8));
							srcGreen = unchecked((byte)((srcGreen * mask[maskOffset + i] + 255) >> 8));
							srcBlue = unchecked((byte)((srcBlue * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstRed = dst[dstOffset + 3 * i + 0]; dstGreen = dst[dstOffset + 3 * i + 1];
							dstBlue = dst[dstOffset + 3 * i + 2];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							// For an opaque colour red of 255 at mask 128, red and alpha both
							// scale to 128. Since 256 is not below 128 the screen branch runs, and
							// on a destination red of 0 it gives (32640 + 255) >> 8 = 128.
							dstRed = unchecked((byte)((2 * srcRed < srcAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8));

							dstGreen = unchecked((byte)((2 * srcGreen < srcAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8));

							dstBlue = unchecked((byte)((2 * srcBlue < srcAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8));

							dst[dstOffset + 3 * i + 0] = dstRed; dst[dstOffset + 3 * i + 1] = dstGreen;
							dst[dstOffset + 3 * i + 2] = dstBlue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel with a two-byte source of gray then alpha. The
		/// destination is treated as opaque and keeps no alpha.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			// Constant opaque alpha, as in the RGB overloads.
			byte dstAlpha = 255;
			{
				byte dstGray; byte srcAlpha; byte srcGray;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Source gray sits at offset 2*i and its alpha at 2*i + 1.
						srcGray = src[srcOffset + 2 * i + 0]; srcAlpha = src[srcOffset + 2 * i + 1];

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcGray = unchecked((byte)((srcGray * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							// The destination stride is one byte, so pixel i is read and written
							// at dstOffset + i.
							dstGray = dst[dstOffset + 1 * i + 0];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							// This is the same per-channel hard-light choice as in the colour
							// overloads, applied to the single gray channel.
							dstGray = unchecked((byte)((2 * srcGray < srcAlpha ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8));

							dst[dstOffset + 1 * i + 0] = dstGray;
						}
					}
				}
			}
		}

		/// <summary>
		/// Solid gray variant. color packs alpha in bits 8-15 and gray in bits 0-7, not the ARGB
		/// layout used by the other colour overloads.
		/// </summary>
		internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			{
				byte dstGray; byte srcAlpha; byte srcGray;
				int i = 0;
				for (; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Only the low 16 bits of color are read; any higher bits are ignored.
						srcAlpha = unchecked((byte)((color >> 8) & 0xFF)); srcGray = unchecked((byte)(color & 0xFF));

						if (mask[maskOffset + i] < 255)
						{
							srcAlpha = unchecked((byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8));
							srcGray = unchecked((byte)((srcGray * mask[maskOffset + i] + 255) >> 8));
						}

						if (srcAlpha != 0)
						{
							dstGray = dst[dstOffset + 1 * i + 0];

							byte invDstAlpha = unchecked((byte)(255 - dstAlpha));
							byte invSrcAlpha = unchecked((byte)(255 - srcAlpha));
							int alphaProduct = srcAlpha * dstAlpha;

							dstGray = unchecked((byte)((2 * srcGray < srcAlpha ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha :
							(alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8));

							// The gray result overwrites the byte in place. Pixels skipped by
							// either test keep their value.
							dst[dstOffset + 1 * i + 0] = dstGray;
						}
					}
				}
			}
		}
	}
}
