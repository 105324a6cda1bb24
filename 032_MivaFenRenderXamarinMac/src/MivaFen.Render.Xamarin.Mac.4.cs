/*
 * Composites a span of count pixels into a destination buffer, starting at destinationOffset,
 * under an 8-bit coverage mask read at maskOffset + index. Each overload handles one destination
 * layout: packed ARGB ints, 4-byte RGBA, 3-byte RGB, 1-byte gray, or 2-byte gray plus alpha. The
 * source is either a parallel pixel array read from sourceOffset or one packed color used for
 * every pixel. DiskDictionary blends straight, non-premultiplied channels in floating point, and
 * DeploymentSite applies an integer per-channel formula. A pixel whose mask byte is 0 is left
 * untouched in every method; ToolbarSet is a small value holder with a copy constructor.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds a string, a MenuSet and a PdfBlendMode value, and can be built empty or as a copy of
	/// another instance.
	/// </summary>
	class ToolbarSet
	{
		internal string previousFilter;
		internal MenuSet firstValues;
	/// <summary>
	/// Set to the type's default by the parameterless constructor and carried over unchanged by the
	/// copy constructor.
	/// </summary>
	internal MivaFen.Graphics.PdfBlendMode lockHandle;
		internal ToolbarSet()
		{
			lockHandle = default(MivaFen.Graphics.PdfBlendMode);
		}
		/// <summary>
		/// Reads both fields of other, so other must not be null. The copy gets its own MenuSet
		/// object, built by MenuSet's constructor from other's, rather than the same reference,
		/// while lockHandle is assigned directly.
		/// </summary>
		internal ToolbarSet(ToolbarSet other)
		{
			firstValues = new MenuSet(other.firstValues);
			lockHandle = other.lockHandle;
		}
	}
	/// <summary>
	/// Blends each covered pixel by linear interpolation of straight color channels, weighted by
	/// source alpha times mask coverage. Destinations that carry alpha also get their alpha grown
	/// by the union of the two coverages.
	/// </summary>
	class DiskDictionary : OutlineQueue
	{
		public DiskDictionary() : base() { }
		/// <summary>
		/// Blends packed ARGB ints (alpha in bits 24-31, then red, green, blue) from source into
		/// destination, one int per pixel on both sides.
		/// </summary>
		internal override void FormatTemplate(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			double weight, inverseWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				// Scales source alpha by the mask with rounding. Alpha 200 under mask 128 gives
				// (25600 + 255) >> 8 = 100. The result is 0 only if the alpha or the mask is 0,
				// because any nonzero product plus 255 reaches at least 256.
				srcAlpha = (byte)((((source[sourceOffset + index] >> 24) & 255) * mask[maskOffset + index] + 255) >> 8);
				if (srcAlpha != 0)
				{
					// Reaching 255 needs both source alpha and mask at 255, since 255 * 254 + 255
					// shifts to 254. Only then is the source int copied whole, alpha included.
					if (srcAlpha == 255)
					{
						destination[destinationOffset + index] = source[sourceOffset + index];
					}
					else
					{
						srcRed = (byte)((source[sourceOffset + index] >> 16) & 255);
						srcGreen = (byte)((source[sourceOffset + index] >> 8) & 255);
						srcBlue = (byte)(source[sourceOffset + index] & 255);
						dstAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
						dstRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
						dstGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
						dstBlue = (byte)(destination[destinationOffset + index] & 255);
						// Source coverage as a fraction in (0, 1]; it is never 0 here, because
						// srcAlpha was tested above.
						weight = (double)srcAlpha / 255;
						// An opaque destination stays opaque, so the union step is skipped and
						// weight stays the plain source coverage.
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							// Union of coverages, a + w - a*w. For destination alpha 51 (0.2) and
							// weight 0.2, this gives 0.36, so the stored alpha truncates 91.8 to
							// 91.
							resultAlpha = resultAlpha + weight - (resultAlpha * weight);
							dstAlpha = (byte)(resultAlpha * 255);
							// Turns weight into the source's share of the new coverage, 0.2 /
							// 0.36, or about 0.556. resultAlpha is at least weight, so it is never
							// 0 and weight never goes above 1. A fully transparent destination
							// gets weight 1 and takes the source color exactly.
							weight /= resultAlpha;
						}

						// Each channel becomes dst * (1 - w) + src * w, truncated to a byte. For w
						// = 0.2, destination red 100 and source red 200, that is 80 + 40 = 120.
						// With w in [0, 1], the result stays within 0-255.
						inverseWeight = 1.0 - weight;
						dstBlue = (byte)(dstBlue * inverseWeight + srcBlue * weight);
						dstGreen = (byte)(dstGreen * inverseWeight + srcGreen * weight);
						dstRed = (byte)(dstRed * inverseWeight + srcRed * weight);
						// Repacks the channels in the same ARGB bit order they were read in.
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Same blend as the array overload, but every pixel uses one packed ARGB color, so its
		/// channels are unpacked once before the loop.
		/// </summary>
		internal override void FormatTemplate(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte colorAlpha = (byte)((color >> 24) & 255);
			byte alpha;
			byte red = (byte)((color >> 16) & 255);
			byte green = (byte)((color >> 8) & 255);
			byte blue = (byte)(color & 255);
			double weight, inverseWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				// Color alpha is rescaled per pixel because each mask byte differs. It is 255 only
				// when the color alpha and the mask are both 255.
				alpha = (byte)((colorAlpha * mask[maskOffset + index] + 255) >> 8);
				if (alpha != 0)
				{
					if (alpha == 255)
					{
						// The whole color is stored, and its alpha byte is 255 here.
						destination[destinationOffset + index] = color;
					}
					else
					{
						dstAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
						dstRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
						dstGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
						dstBlue = (byte)(destination[destinationOffset + index] & 255);
						weight = (double)alpha / 255;
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + weight - (resultAlpha * weight);
							dstAlpha = (byte)(resultAlpha * 255);
							weight /= resultAlpha;
						}

						inverseWeight = 1.0 - weight;
						dstBlue = (byte)(dstBlue * inverseWeight + blue * weight);
						dstGreen = (byte)(dstGreen * inverseWeight + green * weight);
						dstRed = (byte)(dstRed * inverseWeight + red * weight);
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Byte layout version: four bytes per pixel on both sides, in the order red, green, blue,
		/// alpha, so pixel i starts at offset + 4 * i. There is no opaque shortcut, and every
		/// covered pixel goes through the interpolation.
		/// </summary>
		internal override void FormatTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			double weight, inverseWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// The mask is tested before the alpha, so a zero mask skips reading the source
					// pixel at all.
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + 4 * index];
						srcGreen = source[sourceOffset + 4 * index + 1];
						srcBlue = source[sourceOffset + 4 * index + 2];
						dstRed = destination[destinationOffset + 4 * index];
						dstGreen = destination[destinationOffset + 4 * index + 1];
						dstBlue = destination[destinationOffset + 4 * index + 2];
						dstAlpha = destination[destinationOffset + 4 * index + 3];
						// Combines mask and source alpha in one step: mask 128 with alpha 255
						// gives 32640 / 65025, or about 0.502. The integer product is formed first
						// and then divided as a double.
						weight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + weight - (resultAlpha * weight);
							dstAlpha = (byte)(resultAlpha * 255);
							weight /= resultAlpha;
						}

						inverseWeight = 1.0 - weight;
						dstBlue = (byte)(dstBlue * inverseWeight + srcBlue * weight);
						dstGreen = (byte)(dstGreen * inverseWeight + srcGreen * weight);
						dstRed = (byte)(dstRed * inverseWeight + srcRed * weight);
						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Blends one packed ARGB color into 4-byte RGBA destination pixels. The color's RGB is
		/// unpacked once before the loop.
		/// </summary>
		internal override void FormatTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, alpha;
			byte red = (byte)((color >> 16) & 255);
			byte green = (byte)((color >> 8) & 255);
			byte blue = (byte)(color & 255);
			double weight, inverseWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Reloaded each pixel because the mask scaling below overwrites alpha with the
					// covered value.
					alpha = (byte)((color >> 24) & 255);
					if (alpha != 0)
					{
						// Rounded mask scaling as in the int overloads. It cannot produce 0 here,
						// since both factors are nonzero.
						alpha = (byte)((alpha * mask[maskOffset + index] + 255) >> 8);
						if (alpha == 255)
						{
							destination[destinationOffset + 4 * index] = red;
							destination[destinationOffset + 4 * index + 1] = green;
							destination[destinationOffset + 4 * index + 2] = blue;
							// Full coverage writes the color channels and an alpha of 255, with no
							// blending.
							destination[destinationOffset + 4 * index + 3] = alpha;
						}
						else
						{
							dstRed = destination[destinationOffset + 4 * index];
							dstGreen = destination[destinationOffset + 4 * index + 1];
							dstBlue = destination[destinationOffset + 4 * index + 2];
							dstAlpha = destination[destinationOffset + 4 * index + 3];
							// Weight comes from the already rounded byte alpha, not from the exact
							// product of mask and alpha.
							weight = alpha / 255.0;
							if (dstAlpha != 255)
							{
								resultAlpha = (double)dstAlpha / 255;
								resultAlpha = resultAlpha + weight - (resultAlpha * weight);
								dstAlpha = (byte)(resultAlpha * 255);
								weight /= resultAlpha;
							}

							inverseWeight = 1.0 - weight;
							dstBlue = (byte)(dstBlue * inverseWeight + blue * weight);
							dstGreen = (byte)(dstGreen * inverseWeight + green * weight);
							dstRed = (byte)(dstRed * inverseWeight + red * weight);
							destination[destinationOffset + 4 * index] = dstRed;
							destination[destinationOffset + 4 * index + 1] = dstGreen;
							destination[destinationOffset + 4 * index + 2] = dstBlue;
							destination[destinationOffset + 4 * index + 3] = dstAlpha;
						}
					}
				}
			}
		}
		/// <summary>
		/// Blends 2-byte gray-plus-alpha source pixels (source pixel i at 2 * i) into a 1-byte gray
		/// destination with no alpha channel. That is why there is no union step and no alpha is
		/// written.
		/// </summary>
		internal override void AttachToolbar(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstGray, srcAlpha, srcGray;
			double weight, inverseWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + 2 * index];
						dstGray = destination[destinationOffset + index];
						// Coverage is mask * srcAlpha / 65025. A mask of 255 and alpha of 255
						// gives 1, which copies the source gray.
						weight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						inverseWeight = 1.0 - weight;
						// Plain interpolation. For weight 0.5, destination gray 40 and source gray
						// 200, it gives 20 + 100 = 120.
						dstGray = (byte)(dstGray * inverseWeight + srcGray * weight);
						destination[destinationOffset + index] = dstGray;
					}
				}
			}
		}
		/// <summary>
		/// The packed color here is gray in bits 0-7 and alpha in bits 8-15, not the ARGB layout
		/// used by the RGB overloads.
		/// </summary>
		internal override void AttachToolbar(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstGray;
			byte alpha = (byte)((color >> 8) & 255);
			byte gray = (byte)(color & 255);
			double weight, inverseWeight;
			int index = 0;
			for (; index < count; index++)
			{
				// A zero color alpha fails this test for every pixel, so the loop then writes
				// nothing.
				if (mask[maskOffset + index] != 0 && alpha != 0)
				{
					dstGray = destination[destinationOffset + index];
					weight = mask[maskOffset + index] * alpha / 255.0 / 255.0;
					inverseWeight = 1.0 - weight;
					dstGray = (byte)(dstGray * inverseWeight + gray * weight);
					destination[destinationOffset + index] = dstGray;
				}
			}
		}
		/// <summary>
		/// Blends into a 2-byte gray-plus-alpha destination. Destination pixel i is at 2 * i, with
		/// gray first and alpha second, and the alpha takes the same union step as the RGBA
		/// methods.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstGray, srcAlpha, srcGray;
			double weight, inverseWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (srcAlpha != 0)
					{
						srcGray = source[sourceOffset + 2 * index];
						dstGray = destination[destinationOffset + 2 * index];
						dstAlpha = destination[destinationOffset + 2 * index + 1];
						weight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						// Weight is positive here, so resultAlpha is positive and the division
						// below is defined.
						if (dstAlpha != 255)
						{
							resultAlpha = (double)dstAlpha / 255;
							resultAlpha = resultAlpha + weight - (resultAlpha * weight);
							dstAlpha = (byte)(resultAlpha * 255);
							weight /= resultAlpha;
						}

						inverseWeight = 1.0 - weight;
						dstGray = (byte)(dstGray * inverseWeight + srcGray * weight);
						destination[destinationOffset + 2 * index] = dstGray;
						destination[destinationOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Color overload of the gray-plus-alpha blend, using the gray/alpha packing described for
		/// the gray color overload above.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstGray;
			byte alpha = (byte)((color >> 8) & 255);
			byte gray = (byte)(color & 255);
			double weight, inverseWeight, resultAlpha;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && alpha != 0)
				{
					dstGray = destination[destinationOffset + 2 * index];
					dstAlpha = destination[destinationOffset + 2 * index + 1];
					weight = mask[maskOffset + index] * alpha / 255.0 / 255.0;
					if (dstAlpha != 255)
					{
						resultAlpha = (double)dstAlpha / 255;
						resultAlpha = resultAlpha + weight - (resultAlpha * weight);
						dstAlpha = (byte)(resultAlpha * 255);
						weight /= resultAlpha;
					}

					inverseWeight = 1.0 - weight;
					dstGray = (byte)(dstGray * inverseWeight + gray * weight);
					destination[destinationOffset + 2 * index] = dstGray;
					destination[destinationOffset + 2 * index + 1] = dstAlpha;
				}
			}
		}
		/// <summary>
		/// Blends 4-byte RGBA source pixels into a 3-byte RGB destination. The destination has no
		/// alpha, so it is treated as opaque, and only the color channels are interpolated.
		/// </summary>
		internal override void UnregisterConfig(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			double weight, inverseWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (srcAlpha != 0)
					{
						srcRed = source[sourceOffset + 4 * index];
						srcGreen = source[sourceOffset + 4 * index + 1];
						srcBlue = source[sourceOffset + 4 * index + 2];
						// Destination stride is 3 while source stride is 4. Pixel i reads source
						// at 4 * i and destination at 3 * i.
						dstRed = destination[destinationOffset + 3 * index];
						dstGreen = destination[destinationOffset + 3 * index + 1];
						dstBlue = destination[destinationOffset + 3 * index + 2];
						weight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
						inverseWeight = 1.0 - weight;
						dstBlue = (byte)(dstBlue * inverseWeight + srcBlue * weight);
						dstGreen = (byte)(dstGreen * inverseWeight + srcGreen * weight);
						dstRed = (byte)(dstRed * inverseWeight + srcRed * weight);
						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Blends one ARGB color into 3-byte RGB pixels. A zero color alpha leaves the span
		/// unchanged.
		/// </summary>
		internal override void UnregisterConfig(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstRed, dstGreen, dstBlue;
			byte alpha = (byte)((color >> 24) & 255);
			byte red = (byte)((color >> 16) & 255);
			byte green = (byte)((color >> 8) & 255);
			byte blue = (byte)(color & 255);
			double weight, inverseWeight;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0 && alpha != 0)
				{
					dstRed = destination[destinationOffset + 3 * index];
					dstGreen = destination[destinationOffset + 3 * index + 1];
					dstBlue = destination[destinationOffset + 3 * index + 2];
					// Same coverage rule as the array version. Mask 128 with alpha 255 gives a
					// weight of about 0.502.
					weight = mask[maskOffset + index] * alpha / 255.0 / 255.0;
					inverseWeight = 1.0 - weight;
					dstBlue = (byte)(dstBlue * inverseWeight + blue * weight);
					dstGreen = (byte)(dstGreen * inverseWeight + green * weight);
					dstRed = (byte)(dstRed * inverseWeight + red * weight);
					destination[destinationOffset + 3 * index] = dstRed;
					destination[destinationOffset + 3 * index + 1] = dstGreen;
					destination[destinationOffset + 3 * index + 2] = dstBlue;
				}
			}
		}
	}
	/// <summary>
	/// Applies a per-channel integer formula that depends on both colors and both alphas. For
	/// destinations with alpha, the new alpha is the rounded union Sa + Da - Sa*Da/255. Unlike
	/// DiskDictionary, there is no shortcut at full coverage.
	/// </summary>
	class DeploymentSite : OutlineQueue
	{
		public DeploymentSite() : base() { }
		/// <summary>
		/// Packed ARGB int version: both sides are read and written as one int per pixel, in the
		/// bit order used by DiskDictionary.
		/// </summary>
		internal override void FormatTemplate(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)((source[sourceOffset + index] >> 24) & 255);
					srcRed = (byte)((source[sourceOffset + index] >> 16) & 255);
					srcGreen = (byte)((source[sourceOffset + index] >> 8) & 255);
					srcBlue = (byte)(source[sourceOffset + index] & 255);
					// Skipping the scale at mask 255 changes nothing. (a * 255 + 255) >> 8 equals
					// a for every a from 0 to 255; for example, a = 128 gives 32895 >> 8 = 128.
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
						dstRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
						dstGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
						dstBlue = (byte)(destination[destinationOffset + index] & 255);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						// Scaled terms the formula below compares: each side's channel times the
						// other side's alpha, and the alpha product. All fit in an int, since each
						// is at most 65025.
						int alphaProduct = srcAlpha * dstAlpha;
						// This brightening formula runs on straight 0-255 values. When
						// srcRed*dstAlpha + dstRed*srcAlpha stays at or below srcAlpha*dstAlpha,
						// it keeps only the two uncovered terms, srcRed*(255-dstAlpha) +
						// dstRed*(255-srcAlpha), as it also does when srcRed is 0. Otherwise it
						// adds srcAlpha*(excess)/srcRed plus 255 for rounding. Either sum is then
						// shifted right by 8. The same expression repeats for green and blue, and
						// in every other method of this class; the opaque-destination methods
						// never reach the division with a zero channel and skip the zero test.
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						// Rounded union of alphas. Source 128 and destination 128 give 256 -
						// ((16384 + 255) >> 8) = 256 - 64 = 192.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Color overload: the source RGB is unpacked once, and only the alpha is rescaled per
		/// pixel by the mask.
		/// </summary>
		internal override void FormatTemplate(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 255);
			byte srcGreen = (byte)((color >> 8) & 255);
			byte srcBlue = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Reloaded each pixel because the mask scaling overwrites it for partly
					// covered pixels.
					srcAlpha = (byte)((color >> 24) & 255);
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
						dstRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
						dstGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
						dstBlue = (byte)(destination[destinationOffset + index] & 255);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Byte RGBA version with four bytes per pixel on both sides (red, green, blue, alpha),
		/// using the same formula and alpha union as the int version.
		/// </summary>
		internal override void FormatTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcRed = source[sourceOffset + 4 * index];
					srcGreen = source[sourceOffset + 4 * index + 1];
					srcBlue = source[sourceOffset + 4 * index + 2];
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstRed = destination[destinationOffset + 4 * index];
						dstGreen = destination[destinationOffset + 4 * index + 1];
						dstBlue = destination[destinationOffset + 4 * index + 2];
						dstAlpha = destination[destinationOffset + 4 * index + 3];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Blends one ARGB color into 4-byte RGBA destination pixels. Source RGB is fixed, and only
		/// the alpha varies with the mask.
		/// </summary>
		internal override void FormatTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 255);
			byte srcGreen = (byte)((color >> 8) & 255);
			byte srcBlue = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)((color >> 24) & 255);
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstRed = destination[destinationOffset + 4 * index];
						dstGreen = destination[destinationOffset + 4 * index + 1];
						dstBlue = destination[destinationOffset + 4 * index + 2];
						dstAlpha = destination[destinationOffset + 4 * index + 3];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRed == 0 || srcRedScaled + dstRedScaled <= alphaProduct ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : System.Math.Min(srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || srcGreenScaled + dstGreenScaled <= alphaProduct ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || srcBlueScaled + dstBlueScaled <= alphaProduct ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : System.Math.Min(srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Blends 4-byte RGBA source pixels into a 3-byte RGB destination, treated as opaque
		/// through the fixed dstAlpha of 255. That makes invDstAlpha 0, so the srcRed * invDstAlpha
		/// term always drops out, and the destination alpha is never updated.
		/// </summary>
		internal override void UnregisterConfig(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcRed = source[sourceOffset + 4 * index];
					srcGreen = source[sourceOffset + 4 * index + 1];
					srcBlue = source[sourceOffset + 4 * index + 2];
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstRed = destination[destinationOffset + 3 * index];
						dstGreen = destination[destinationOffset + 3 * index + 1];
						dstBlue = destination[destinationOffset + 3 * index + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						// With both alphas 255, source red 100 and destination red 200, the sums
						// give 25500 + 51000 > 65025. The excess is 11475, and 255 * 11475 / 100 =
						// 29261 by integer division. Adding 255 makes 29516, which shifts to 115.
						dstRed = (byte)((srcRedScaled + dstRedScaled <= alphaProduct ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : (srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled <= alphaProduct ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : (srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled <= alphaProduct ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : (srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Blends one ARGB color into 3-byte RGB pixels. Partial coverage scales the color's red,
		/// green and blue by the mask as well as its alpha.
		/// </summary>
		internal override void UnregisterConfig(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte)((color >> 16) & 255);
			byte srcGreen = (byte)((color >> 8) & 255);
			byte srcBlue = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)((color >> 24) & 255);
					// The channels must be reloaded from color each pixel. The scaling below
					// overwrites them, so without the reload one pixel's reduced values would
					// carry into the next.
					srcRed = (byte)((color >> 16) & 255);
					srcGreen = (byte)((color >> 8) & 255);
					srcBlue = (byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						// Rounded scaling, as for alpha. Red 200 under mask 128 gives (25600 +
						// 255) >> 8 = 100.
						srcRed = (byte)((srcRed * mask[maskOffset + index] + 255) >> 8);
						srcGreen = (byte)((srcGreen * mask[maskOffset + index] + 255) >> 8);
						srcBlue = (byte)((srcBlue * mask[maskOffset + index] + 255) >> 8);
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					}

					if (srcAlpha != 0)
					{
						dstRed = destination[destinationOffset + 3 * index];
						dstGreen = destination[destinationOffset + 3 * index + 1];
						dstBlue = destination[destinationOffset + 3 * index + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled <= alphaProduct ? (srcRed * invDstAlpha + dstRed * invSrcAlpha) : (srcAlpha * (srcRedScaled + dstRedScaled - alphaProduct) / srcRed + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255)) >> 8);
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled <= alphaProduct ? (srcGreen * invDstAlpha + dstGreen * invSrcAlpha) : (srcAlpha * (srcGreenScaled + dstGreenScaled - alphaProduct) / srcGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255)) >> 8);
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled <= alphaProduct ? (srcBlue * invDstAlpha + dstBlue * invSrcAlpha) : (srcAlpha * (srcBlueScaled + dstBlueScaled - alphaProduct) / srcBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255)) >> 8);
						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// Blends 2-byte gray-plus-alpha source pixels into a 1-byte gray destination, treated as
		/// opaque through the fixed dstAlpha of 255. Only the gray byte is written.
		/// </summary>
		internal override void AttachToolbar(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstGray, srcAlpha, srcGray;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcGray = source[sourceOffset + 2 * index];
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + index];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayScaled = dstGray * srcAlpha;
						int srcGrayScaled = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						// Example below the threshold: source gray 100 at alpha 128 over
						// destination gray 50 gives 25500 + 6400 = 31900 <= 32640. The result is 0
						// + 50 * 127 = 6350, which shifts to 24.
						dstGray = (byte)((srcGrayScaled + dstGrayScaled <= alphaProduct ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : (srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
						destination[destinationOffset + index] = dstGray;
					}
				}
			}
		}
		/// <summary>
		/// Gray color overload: gray is in bits 0-7 of color and alpha in bits 8-15. The
		/// destination is 1-byte gray, treated as opaque.
		/// </summary>
		internal override void AttachToolbar(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dstAlpha = 255;
			byte dstGray;
			// This first value is replaced at the top of each covered pixel, because the mask
			// scaling changes srcAlpha per pixel.
			byte srcAlpha = (byte)((color >> 8) & 255);
			byte srcGray = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)((color >> 8) & 255);
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + index];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayScaled = dstGray * srcAlpha;
						int srcGrayScaled = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGrayScaled + dstGrayScaled <= alphaProduct ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : (srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255)) >> 8);
						destination[destinationOffset + index] = dstGray;
					}
				}
			}
		}
		/// <summary>
		/// Blends 2-byte gray-plus-alpha source into a 2-byte gray-plus-alpha destination. The
		/// destination alpha varies, so this keeps the zero-gray test and the 0xffff clamp that the
		/// opaque gray methods omit.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dstAlpha, dstGray, srcAlpha, srcGray;
			int index = 0;
			for (; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcGray = source[sourceOffset + 2 * index];
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + 2 * index];
						dstAlpha = destination[destinationOffset + 2 * index + 1];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayScaled = dstGray * srcAlpha;
						int srcGrayScaled = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGray == 0 || srcGrayScaled + dstGrayScaled <= alphaProduct ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);
						// Same rounded alpha union as the RGBA versions, written back as the
						// second byte of the pixel.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
						destination[destinationOffset + 2 * index] = dstGray;
						destination[destinationOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Gray color overload for a gray-plus-alpha destination, using the gray-in-bits-0-7,
		/// alpha-in-bits-8-15 packing.
		/// </summary>
		internal override void IncreaseTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// The 255 is never used: each covered pixel reads its own alpha from the destination
			// before the formula runs.
			byte dstAlpha = 255;
			byte dstGray;
			byte srcAlpha = (byte)((color >> 8) & 255);
			byte srcGray = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					srcAlpha = (byte)((color >> 8) & 255);
					if (mask[maskOffset + index] < 255)
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 255) >> 8);
					if (srcAlpha != 0)
					{
						dstGray = destination[destinationOffset + 2 * index];
						// The destination alpha comes from the pixel itself here, unlike the
						// opaque gray methods, so the zero test and clamp below are needed.
						dstAlpha = destination[destinationOffset + 2 * index + 1];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayScaled = dstGray * srcAlpha;
						int srcGrayScaled = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGray == 0 || srcGrayScaled + dstGrayScaled <= alphaProduct ? (srcGray * invDstAlpha + dstGray * invSrcAlpha) : System.Math.Min(srcAlpha * (srcGrayScaled + dstGrayScaled - alphaProduct) / srcGray + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255, 0xffff)) >> 8);
						// Union of alphas, as in the other alpha-carrying destinations. For
						// example, 255 over any destination alpha gives 255.
						dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));
						destination[destinationOffset + 2 * index] = dstGray;
						destination[destinationOffset + 2 * index + 1] = dstAlpha;
					}
				}
			}
		}
	}
}
