/*
 * Blends runs of pixels into a destination buffer in place, each pixel weighted by one mask byte,
 * and holds a small render state made of a name, configuration options and a blend mode.
 * BlendCompositor declares one masked blend entry point per pixel layout: packed ARGB integers,
 * RGBA bytes, RGB bytes, gray bytes and gray-alpha byte pairs, each fed either from a source array
 * or from one packed color. NormalBlendCompositor interpolates each channel with floating-point
 * weights, and ColorBurnBlendCompositor applies an integer burn formula per channel. The
 * compositors keep no fields, so a call depends only on its arguments. In both compositors a pixel
 * whose mask byte is zero, or whose effective source alpha is zero, is left as it is.
 */
using System;
using UIKit;
using ObjCRuntime;
using Foundation;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Bundles the values that make up one render state; the copy constructor derives a new state
	/// from an existing one.
	/// </summary>
	internal class RenderState
	{
		internal string name;
		internal ConfigOptions options;
		internal PdfBlendMode blendMode;

		/// <summary>
		/// Only the blend mode gets a value here; name and options keep their default of null.
		/// </summary>
		internal RenderState()
		{
			blendMode = PdfBlendMode.Normal;
		}

		/// <summary>
		/// Builds a fresh ConfigOptions from other's options through that type's own constructor
		/// and carries over the blend mode; name keeps its default of null. Passing a null other
		/// throws when other.options is read.
		/// </summary>
		internal RenderState(RenderState other)
		{
			options = new ConfigOptions(other.options);
			blendMode = other.blendMode;
		}
	}

	/// <summary>
	/// Declares the blend overloads that the subclasses override. In every override, count is a
	/// number of pixels, the mask holds one byte per pixel starting at maskOffset, and the
	/// destination and source offsets are raw indices into their own arrays, so for byte layouts
	/// they count bytes, not pixels.
	/// </summary>
	internal class BlendCompositor
	{
		public BlendCompositor()
		{
		}

		/// <summary>
		/// Packed ARGB overload: each int holds alpha in bits 24 to 31, red in 16 to 23, green in 8
		/// to 15 and blue in 0 to 7, as the subclasses unpack it.
		/// </summary>
		internal virtual void BlendRgba(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgba(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgba(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgba(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGray(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGray(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgb(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgb(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
		}
	}

	/// <summary>
	/// Source-over blending: the destination keeps a share of one minus the source weight, and any
	/// destination that is not fully opaque has its alpha raised and the weight renormalised.
	/// </summary>
	internal class NormalBlendCompositor : BlendCompositor
	{
		public NormalBlendCompositor()
		{
		}

		/// <summary>
		/// Mask and source alpha are merged into one byte first, so this overload never tests the
		/// mask on its own; a zero mask gives (0 + 255) &gt;&gt; 8 = 0 and the pixel is skipped.
		/// </summary>
		internal override void BlendRgba(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			double sourceWeight, destWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				// Rounded product divided by 256: alpha 128 with mask 255 gives (32640 + 255) >> 8
				// = 128, alpha 255 with mask 255 gives 255, and any nonzero pair gives at least 1.
				sourceAlpha = (byte)((((source[sourceOffset + i] >> 24) & 255) * mask[maskOffset + i] + 255) >> 8);
				if (sourceAlpha != 0)
				{
					if (sourceAlpha == 255)
					{
						// Reached only when source alpha and mask are both 255, since any smaller
						// factor keeps the product plus 255 below 65280; the source int is taken
						// whole, alpha included.
						destination[destinationOffset + i] = source[sourceOffset + i];
					}
					else
					{
						sourceRed = (byte)((source[sourceOffset + i] >> 16) & 255);
						sourceGreen = (byte)((source[sourceOffset + i] >> 8) & 255);
						sourceBlue = (byte)(source[sourceOffset + i] & 255);
						// The & 255 is needed because >> on an int whose alpha is 128 or more
						// sign-extends, which would otherwise fill the high bits with ones.
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
						destBlue = (byte)(destination[destinationOffset + i] & 255);
						sourceWeight = sourceAlpha / 255d;
						// Combined alpha is d + s - d*s, which is at least s and so above zero,
						// making the division safe. Dividing the weight by it lets a transparent
						// destination (d = 0) give a weight of 1, so the source color replaces it;
						// an opaque destination keeps alpha 255 and the plain weight.
						if (destAlpha != 255)
						{
							resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						// Example with an opaque destination: source alpha 51 gives a weight of
						// 0.2, so destination red 100 and source red 200 become about 100 * 0.8 +
						// 200 * 0.2 = 120; the byte casts truncate the fractions.
						destWeight = 1d - sourceWeight;
						destBlue = (byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (byte)(destRed * destWeight + sourceRed * sourceWeight);
						// The four fields occupy separate bits, so + works like bitwise or; an
						// alpha of 128 or more makes the stored int negative, which the unpacking
						// above handles.
						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but the color is unpacked once before the loop and
		/// only the mask changes the effective alpha per pixel.
		/// </summary>
		internal override void BlendRgba(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue;
			byte colorAlpha = (byte)((color >> 24) & 255);
			byte sourceAlpha;
			byte sourceRed = (byte)((color >> 16) & 255);
			byte sourceGreen = (byte)((color >> 8) & 255);
			byte sourceBlue = (byte)(color & 255);
			double sourceWeight, destWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				sourceAlpha = (byte)((colorAlpha * mask[maskOffset + i] + 255) >> 8);
				if (sourceAlpha != 0)
				{
					if (sourceAlpha == 255)
					{
						// Only a color alpha of 255 together with a mask of 255 reaches this full
						// overwrite.
						destination[destinationOffset + i] = color;
					}
					else
					{
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
						destBlue = (byte)(destination[destinationOffset + i] & 255);
						sourceWeight = sourceAlpha / 255d;
						if (destAlpha != 255)
						{
							resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						destWeight = 1d - sourceWeight;
						destBlue = (byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte layout: four bytes per pixel in red, green, blue, alpha order, so pixel i
		/// starts at offset + 4 * i. No rounded alpha is formed and there is no shortcut copy: an
		/// opaque source with a full mask has a weight of exactly 1 and overwrites the channels
		/// through the same arithmetic.
		/// </summary>
		internal override void BlendRgba(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			double sourceWeight, destWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = source[sourceOffset + 4 * i + 3];
					if (sourceAlpha != 0)
					{
						sourceRed = source[sourceOffset + 4 * i];
						sourceGreen = source[sourceOffset + 4 * i + 1];
						sourceBlue = source[sourceOffset + 4 * i + 2];
						destRed = destination[destinationOffset + 4 * i];
						destGreen = destination[destinationOffset + 4 * i + 1];
						destBlue = destination[destinationOffset + 4 * i + 2];
						destAlpha = destination[destinationOffset + 4 * i + 3];
						// The int product of mask and alpha is at most 65025, and the two
						// divisions map it to a weight between 0 and 1 without rounding.
						sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
						if (destAlpha != 255)
						{
							resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						destWeight = 1d - sourceWeight;
						destBlue = (byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + 4 * i] = destRed;
						destination[destinationOffset + 4 * i + 1] = destGreen;
						destination[destinationOffset + 4 * i + 2] = destBlue;
						destination[destinationOffset + 4 * i + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The color's alpha is tested unscaled first; because it and the mask are both nonzero at
		/// that point, the rounded product that follows is at least 1, so the blend below never
		/// sees a zero weight.
		/// </summary>
		internal override void BlendRgba(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha;
			byte sourceRed = (byte)((color >> 16) & 255);
			byte sourceGreen = (byte)((color >> 8) & 255);
			byte sourceBlue = (byte)(color & 255);
			double sourceWeight, destWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = (byte)((color >> 24) & 255);
					if (sourceAlpha != 0)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
						if (sourceAlpha == 255)
						{
							// A scaled alpha of 255 needs a color alpha and a mask of 255, so the
							// color's channels and an alpha of 255 are written directly.
							destination[destinationOffset + 4 * i] = sourceRed;
							destination[destinationOffset + 4 * i + 1] = sourceGreen;
							destination[destinationOffset + 4 * i + 2] = sourceBlue;
							destination[destinationOffset + 4 * i + 3] = sourceAlpha;
						}
						else
						{
							destRed = destination[destinationOffset + 4 * i];
							destGreen = destination[destinationOffset + 4 * i + 1];
							destBlue = destination[destinationOffset + 4 * i + 2];
							destAlpha = destination[destinationOffset + 4 * i + 3];
							sourceWeight = sourceAlpha / 255d;
							if (destAlpha != 255)
							{
								resultAlpha = destAlpha / 255d;
								resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
								destAlpha = (byte)(resultAlpha * 255d);
								sourceWeight /= resultAlpha;
							}
							destWeight = 1d - sourceWeight;
							destBlue = (byte)(destBlue * destWeight + sourceBlue * sourceWeight);
							destGreen = (byte)(destGreen * destWeight + sourceGreen * sourceWeight);
							destRed = (byte)(destRed * destWeight + sourceRed * sourceWeight);
							destination[destinationOffset + 4 * i] = destRed;
							destination[destinationOffset + 4 * i + 1] = destGreen;
							destination[destinationOffset + 4 * i + 2] = destBlue;
							destination[destinationOffset + 4 * i + 3] = destAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination has one gray byte per pixel with no alpha and is treated as opaque,
		/// while the source holds gray then alpha in two bytes per pixel; the result is a plain
		/// interpolation and no alpha is written.
		/// </summary>
		internal override void BlendGray(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destGray, sourceAlpha, sourceGray;
			double sourceWeight, destWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = source[sourceOffset + 2 * i + 1];
					if (sourceAlpha != 0)
					{
						sourceGray = source[sourceOffset + 2 * i];
						destGray = destination[destinationOffset + i];
						sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
						destWeight = 1d - sourceWeight;
						destGray = (byte)(destGray * destWeight + sourceGray * sourceWeight);
						destination[destinationOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// The gray color keeps gray in bits 0 to 7 and alpha in bits 8 to 15; a zero color alpha
		/// fails the test on every pixel, so the call changes nothing.
		/// </summary>
		internal override void BlendGray(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destGray;
			byte sourceAlpha = (byte)((color >> 8) & 255);
			byte sourceGray = (byte)(color & 255);
			double sourceWeight, destWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && sourceAlpha != 0)
				{
					destGray = destination[destinationOffset + i];
					sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
					destWeight = 1d - sourceWeight;
					destGray = (byte)(destGray * destWeight + sourceGray * sourceWeight);
					destination[destinationOffset + i] = destGray;
				}
			}
		}

		/// <summary>
		/// Both buffers hold gray then alpha in two bytes per pixel, and the destination alpha goes
		/// through the same combine-and-renormalise step as the RGBA overloads.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destGray, sourceAlpha, sourceGray;
			double sourceWeight, destWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = source[sourceOffset + 2 * i + 1];
					if (sourceAlpha != 0)
					{
						sourceGray = source[sourceOffset + 2 * i];
						destGray = destination[destinationOffset + 2 * i];
						destAlpha = destination[destinationOffset + 2 * i + 1];
						sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
						if (destAlpha != 255)
						{
							resultAlpha = destAlpha / 255d;
							resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
							destAlpha = (byte)(resultAlpha * 255d);
							sourceWeight /= resultAlpha;
						}
						destWeight = 1d - sourceWeight;
						destGray = (byte)(destGray * destWeight + sourceGray * sourceWeight);
						destination[destinationOffset + 2 * i] = destGray;
						destination[destinationOffset + 2 * i + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Same as the array overload, with gray and alpha taken from bits 0 to 7 and 8 to 15 of
		/// the color.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destGray;
			byte sourceAlpha = (byte)((color >> 8) & 255);
			byte sourceGray = (byte)(color & 255);
			double sourceWeight, destWeight, resultAlpha;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && sourceAlpha != 0)
				{
					destGray = destination[destinationOffset + 2 * i];
					destAlpha = destination[destinationOffset + 2 * i + 1];
					sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
					if (destAlpha != 255)
					{
						resultAlpha = destAlpha / 255d;
						resultAlpha = resultAlpha + sourceWeight - resultAlpha * sourceWeight;
						destAlpha = (byte)(resultAlpha * 255d);
						sourceWeight /= resultAlpha;
					}
					destWeight = 1d - sourceWeight;
					destGray = (byte)(destGray * destWeight + sourceGray * sourceWeight);
					destination[destinationOffset + 2 * i] = destGray;
					destination[destinationOffset + 2 * i + 1] = destAlpha;
				}
			}
		}

		/// <summary>
		/// The destination holds three bytes per pixel (red, green, blue) and is treated as opaque,
		/// while the source holds four bytes (red, green, blue, alpha), so the two offsets advance
		/// at different strides.
		/// </summary>
		internal override void BlendRgb(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			double sourceWeight, destWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = source[sourceOffset + 4 * i + 3];
					if (sourceAlpha != 0)
					{
						sourceRed = source[sourceOffset + 4 * i];
						sourceGreen = source[sourceOffset + 4 * i + 1];
						sourceBlue = source[sourceOffset + 4 * i + 2];
						destRed = destination[destinationOffset + 3 * i];
						destGreen = destination[destinationOffset + 3 * i + 1];
						destBlue = destination[destinationOffset + 3 * i + 2];
						sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
						destWeight = 1d - sourceWeight;
						destBlue = (byte)(destBlue * destWeight + sourceBlue * sourceWeight);
						destGreen = (byte)(destGreen * destWeight + sourceGreen * sourceWeight);
						destRed = (byte)(destRed * destWeight + sourceRed * sourceWeight);
						destination[destinationOffset + 3 * i] = destRed;
						destination[destinationOffset + 3 * i + 1] = destGreen;
						destination[destinationOffset + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Alpha comes from bits 24 to 31 of the color; the destination is treated as opaque, so
		/// only its three channels change.
		/// </summary>
		internal override void BlendRgb(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destRed, destGreen, destBlue;
			byte sourceAlpha = (byte)((color >> 24) & 255);
			byte sourceRed = (byte)((color >> 16) & 255);
			byte sourceGreen = (byte)((color >> 8) & 255);
			byte sourceBlue = (byte)(color & 255);
			double sourceWeight, destWeight;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && sourceAlpha != 0)
				{
					destRed = destination[destinationOffset + 3 * i];
					destGreen = destination[destinationOffset + 3 * i + 1];
					destBlue = destination[destinationOffset + 3 * i + 2];
					sourceWeight = mask[maskOffset + i] * sourceAlpha / 255d / 255d;
					destWeight = 1d - sourceWeight;
					destBlue = (byte)(destBlue * destWeight + sourceBlue * sourceWeight);
					destGreen = (byte)(destGreen * destWeight + sourceGreen * sourceWeight);
					destRed = (byte)(destRed * destWeight + sourceRed * sourceWeight);
					destination[destinationOffset + 3 * i] = destRed;
					destination[destinationOffset + 3 * i + 1] = destGreen;
					destination[destinationOffset + 3 * i + 2] = destBlue;
				}
			}
		}
	}

	/// <summary>
	/// Color burn done in integer arithmetic: every channel goes through BurnChannel and, for
	/// layouts that carry destination alpha, the alphas are merged by CombineAlpha. Unlike the
	/// normal compositor, there is no shortcut copy for fully opaque pixels.
	/// </summary>
	internal class ColorBurnBlendCompositor : BlendCompositor
	{
		public ColorBurnBlendCompositor()
		{
		}

		/// <summary>
		/// The ternary sits inside the shift, so the + 255 rounding belongs only to the second
		/// branch. The first branch covers a zero source channel, which also keeps the division
		/// below from dividing by zero, and sums at or below the alpha product. Opaque example:
		/// destination 50 and source 100 give 12750 + 25500 &lt;= 65025, so 0. Destination 200 and
		/// source 100 give 255 * (76500 - 65025) / 100 = 29261, plus 255 is 29516, and shifting
		/// right by 8 gives 115.
		/// </summary>
		private static byte BurnChannel(byte destColor, byte destAlpha, byte sourceColor, byte sourceAlpha)
		{
			byte inverseDestAlpha = (byte)(255 - destAlpha);
			byte inverseSourceAlpha = (byte)(255 - sourceAlpha);
			int destTerm = destColor * sourceAlpha;
			int sourceTerm = sourceColor * destAlpha;
			int alphaProduct = sourceAlpha * destAlpha;
			return (byte)((sourceColor == 0 || sourceTerm + destTerm <= alphaProduct
				? sourceColor * inverseDestAlpha + destColor * inverseSourceAlpha
				: sourceAlpha * (sourceTerm + destTerm - alphaProduct) / sourceColor + sourceColor * inverseDestAlpha + destColor * inverseSourceAlpha + 255) >> 8);
		}

		/// <summary>
		/// Union of two alphas, a + b - a*b scaled to bytes: 128 and 128 give 256 - ((16384 + 255)
		/// &gt;&gt; 8) = 256 - 64 = 192, and an alpha of 255 on either side gives 255.
		/// </summary>
		private static byte CombineAlpha(byte destAlpha, byte sourceAlpha)
		{
			return (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 255) >> 8));
		}

		/// <summary>
		/// Each pixel is unpacked from packed ARGB and burned channel by channel; no pixel is
		/// copied directly.
		/// </summary>
		internal override void BlendRgba(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = (byte)((source[sourceOffset + i] >> 24) & 255);
					sourceRed = (byte)((source[sourceOffset + i] >> 16) & 255);
					sourceGreen = (byte)((source[sourceOffset + i] >> 8) & 255);
					sourceBlue = (byte)(source[sourceOffset + i] & 255);
					// Skipping the scaling for a full mask changes nothing, because (a * 255 +
					// 255) >> 8 equals a for every a from 0 to 255; for example a = 128 gives
					// 32895 >> 8 = 128.
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					// The mask is nonzero here, so the scaled alpha can be zero only when the
					// source alpha itself is zero.
					if (sourceAlpha != 0)
					{
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
						destBlue = (byte)(destination[destinationOffset + i] & 255);
						destRed = BurnChannel(destRed, destAlpha, sourceRed, sourceAlpha);
						destGreen = BurnChannel(destGreen, destAlpha, sourceGreen, sourceAlpha);
						destBlue = BurnChannel(destBlue, destAlpha, sourceBlue, sourceAlpha);
						// Alpha is merged after the three channels because BurnChannel has to see
						// the destination alpha from before the merge.
						destAlpha = CombineAlpha(destAlpha, sourceAlpha);
						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same as the array overload, with the color's channels unpacked once before the loop and
		/// its alpha rescaled for each mask value.
		/// </summary>
		internal override void BlendRgba(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha;
			byte sourceRed = (byte)((color >> 16) & 255);
			byte sourceGreen = (byte)((color >> 8) & 255);
			byte sourceBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = (byte)((color >> 24) & 255);
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
						destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
						destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
						destBlue = (byte)(destination[destinationOffset + i] & 255);
						destRed = BurnChannel(destRed, destAlpha, sourceRed, sourceAlpha);
						destGreen = BurnChannel(destGreen, destAlpha, sourceGreen, sourceAlpha);
						destBlue = BurnChannel(destBlue, destAlpha, sourceBlue, sourceAlpha);
						destAlpha = CombineAlpha(destAlpha, sourceAlpha);
						destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// RGBA bytes at four per pixel; as in the packed overloads, the channels are burned with
		/// the old destination alpha before the alphas are merged.
		/// </summary>
		internal override void BlendRgba(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceRed = source[sourceOffset + 4 * i];
					sourceGreen = source[sourceOffset + 4 * i + 1];
					sourceBlue = source[sourceOffset + 4 * i + 2];
					sourceAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destRed = destination[destinationOffset + 4 * i];
						destGreen = destination[destinationOffset + 4 * i + 1];
						destBlue = destination[destinationOffset + 4 * i + 2];
						destAlpha = destination[destinationOffset + 4 * i + 3];
						destRed = BurnChannel(destRed, destAlpha, sourceRed, sourceAlpha);
						destGreen = BurnChannel(destGreen, destAlpha, sourceGreen, sourceAlpha);
						destBlue = BurnChannel(destBlue, destAlpha, sourceBlue, sourceAlpha);
						destAlpha = CombineAlpha(destAlpha, sourceAlpha);
						destination[destinationOffset + 4 * i] = destRed;
						destination[destinationOffset + 4 * i + 1] = destGreen;
						destination[destinationOffset + 4 * i + 2] = destBlue;
						destination[destinationOffset + 4 * i + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Same as the byte array overload, but with the color's channels fixed for the whole run.
		/// </summary>
		internal override void BlendRgba(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destRed, destGreen, destBlue, sourceAlpha;
			byte sourceRed = (byte)((color >> 16) & 255);
			byte sourceGreen = (byte)((color >> 8) & 255);
			byte sourceBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = (byte)((color >> 24) & 255);
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destRed = destination[destinationOffset + 4 * i];
						destGreen = destination[destinationOffset + 4 * i + 1];
						destBlue = destination[destinationOffset + 4 * i + 2];
						destAlpha = destination[destinationOffset + 4 * i + 3];
						destRed = BurnChannel(destRed, destAlpha, sourceRed, sourceAlpha);
						destGreen = BurnChannel(destGreen, destAlpha, sourceGreen, sourceAlpha);
						destBlue = BurnChannel(destBlue, destAlpha, sourceBlue, sourceAlpha);
						destAlpha = CombineAlpha(destAlpha, sourceAlpha);
						destination[destinationOffset + 4 * i] = destRed;
						destination[destinationOffset + 4 * i + 1] = destGreen;
						destination[destinationOffset + 4 * i + 2] = destBlue;
						destination[destinationOffset + 4 * i + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// The destination is three bytes per pixel and taken as opaque, so the constant 255 is
		/// passed as its alpha. That zeroes the source-only term in BurnChannel, and no alpha is
		/// written; the source still has four bytes per pixel.
		/// </summary>
		internal override void BlendRgb(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			const byte destAlpha = 255;
			byte destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceRed = source[sourceOffset + 4 * i];
					sourceGreen = source[sourceOffset + 4 * i + 1];
					sourceBlue = source[sourceOffset + 4 * i + 2];
					sourceAlpha = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destRed = destination[destinationOffset + 3 * i];
						destGreen = destination[destinationOffset + 3 * i + 1];
						destBlue = destination[destinationOffset + 3 * i + 2];
						destRed = BurnChannel(destRed, destAlpha, sourceRed, sourceAlpha);
						destGreen = BurnChannel(destGreen, destAlpha, sourceGreen, sourceAlpha);
						destBlue = BurnChannel(destBlue, destAlpha, sourceBlue, sourceAlpha);
						destination[destinationOffset + 3 * i] = destRed;
						destination[destinationOffset + 3 * i + 1] = destGreen;
						destination[destinationOffset + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// With a partial mask, the three color channels as well as the alpha are scaled by it,
		/// using the same rounded shift, before burning.
		/// </summary>
		internal override void BlendRgb(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			const byte destAlpha = 255;
			byte destRed, destGreen, destBlue, sourceAlpha, sourceRed, sourceGreen, sourceBlue;
			byte colorRed = (byte)((color >> 16) & 255);
			byte colorGreen = (byte)((color >> 8) & 255);
			byte colorBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = (byte)((color >> 24) & 255);
					sourceRed = colorRed;
					sourceGreen = colorGreen;
					sourceBlue = colorBlue;
					if (mask[maskOffset + i] < 255)
					{
						sourceRed = (byte)((sourceRed * mask[maskOffset + i] + 255) >> 8);
						sourceGreen = (byte)((sourceGreen * mask[maskOffset + i] + 255) >> 8);
						sourceBlue = (byte)((sourceBlue * mask[maskOffset + i] + 255) >> 8);
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destRed = destination[destinationOffset + 3 * i];
						destGreen = destination[destinationOffset + 3 * i + 1];
						destBlue = destination[destinationOffset + 3 * i + 2];
						destRed = BurnChannel(destRed, destAlpha, sourceRed, sourceAlpha);
						destGreen = BurnChannel(destGreen, destAlpha, sourceGreen, sourceAlpha);
						destBlue = BurnChannel(destBlue, destAlpha, sourceBlue, sourceAlpha);
						destination[destinationOffset + 3 * i] = destRed;
						destination[destinationOffset + 3 * i + 1] = destGreen;
						destination[destinationOffset + 3 * i + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// The gray destination has one byte per pixel and is taken as opaque, while the source
		/// holds gray then alpha in two bytes per pixel.
		/// </summary>
		internal override void BlendGray(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			const byte destAlpha = 255;
			byte destGray, sourceAlpha, sourceGray;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceGray = source[sourceOffset + 2 * i];
					sourceAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destGray = destination[destinationOffset + i];
						destGray = BurnChannel(destGray, destAlpha, sourceGray, sourceAlpha);
						destination[destinationOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray comes from bits 0 to 7 and alpha from bits 8 to 15 of the color; only the alpha is
		/// scaled by the mask.
		/// </summary>
		internal override void BlendGray(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			const byte destAlpha = 255;
			byte destGray, sourceAlpha;
			byte colorAlpha = (byte)((color >> 8) & 255);
			byte sourceGray = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destGray = destination[destinationOffset + i];
						destGray = BurnChannel(destGray, destAlpha, sourceGray, sourceAlpha);
						destination[destinationOffset + i] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold gray then alpha at two bytes per pixel; gray is burned with the old
		/// destination alpha before the alphas are combined.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha, destGray, sourceAlpha, sourceGray;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceGray = source[sourceOffset + 2 * i];
					sourceAlpha = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destGray = destination[destinationOffset + 2 * i];
						destAlpha = destination[destinationOffset + 2 * i + 1];
						destGray = BurnChannel(destGray, destAlpha, sourceGray, sourceAlpha);
						destAlpha = CombineAlpha(destAlpha, sourceAlpha);
						destination[destinationOffset + 2 * i] = destGray;
						destination[destinationOffset + 2 * i + 1] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Same as the array overload, using the color's gray and its alpha, scaled by the mask
		/// when the mask is partial.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destAlpha, destGray, sourceAlpha;
			byte colorAlpha = (byte)((color >> 8) & 255);
			byte sourceGray = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sourceAlpha = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);
					}
					if (sourceAlpha != 0)
					{
						destGray = destination[destinationOffset + 2 * i];
						destAlpha = destination[destinationOffset + 2 * i + 1];
						destGray = BurnChannel(destGray, destAlpha, sourceGray, sourceAlpha);
						destAlpha = CombineAlpha(destAlpha, sourceAlpha);
						destination[destinationOffset + 2 * i] = destGray;
						destination[destinationOffset + 2 * i + 1] = destAlpha;
					}
				}
			}
		}
	}
}
