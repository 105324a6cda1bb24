/*
 * Soft-light blending of source pixels onto a run of destination pixels, done in place and gated
 * by one coverage byte per pixel. Each method walks messageCount pixels from its start offsets and
 * scales the source color and alpha by coverage. It then runs the three-branch soft-light formula
 * on premultiplied channel values in doubles, rounds the results back to bytes and overwrites the
 * destination. The OrderNetwork overloads differ only in storage: the destination is packed ARGB
 * ints or four-byte R,G,B,A runs, and the source is a per-pixel array or one packed ARGB color
 * shared by all pixels. IncreaseDevice writes a three-byte RGB destination that it treats as
 * opaque. No state is kept between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class CommandSet : DriveResolver
	{
		public CommandSet()
		{
		}

		/// <summary>
		/// Blends packed ARGB source ints (cancelID from versionPosition) onto packed ARGB
		/// destination ints (activeOptions from parentFilter). The coverage bytes come from pathSet
		/// starting at namesInstance, one per pixel. Each array must hold messageCount entries past
		/// its offset, or indexing throws. Pixels with zero coverage or zero scaled alpha are left
		/// untouched.
		/// </summary>
		internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			// Pixels are handled independently with nothing carried between them, so a run can be
			// split across several calls without changing the output.
			for (int i = 0; i < messageCount; i++)
			{
				// Zero coverage means the pixel lies outside the mask, so the destination is
				// neither read nor written.
				if (pathSet[namesInstance + i] != 0)
				{
					// In the packed layout, alpha sits in bits 24-31, followed by red, green and
					// blue in descending bytes.
					byte sourceAlpha = (byte)(cancelID[versionPosition + i] >> 24 & 255);
					var sourceRed = (byte)(cancelID[versionPosition + i] >> 16 & 255);
					var sourceGreen = (byte)(cancelID[versionPosition + i] >> 8 & 255);
					var sourceBlue = (byte)(cancelID[versionPosition + i] & 255);
					// Dividing by 65025 (255*255) maps both the channel and the coverage to 0..1
					// and multiplies them; for example, red 200 at coverage 128 gives 25600/65025,
					// about 0.394.
					var red = sourceRed * pathSet[namesInstance + i] / 65025.0;
					var green = sourceGreen * pathSet[namesInstance + i] / 65025.0;
					var blue = sourceBlue * pathSet[namesInstance + i] / 65025.0;
					var alpha = sourceAlpha * pathSet[namesInstance + i] / 65025.0;
					// A source whose alpha becomes zero cannot change the result, so the pixel is
					// skipped.
					if (alpha > 0.0)
					{
						var backdropAlpha = (byte)(activeOptions[parentFilter + i] >> 24 & 255);
						var backdropRed = (byte)(activeOptions[parentFilter + i] >> 16 & 255);
						var backdropGreen = (byte)(activeOptions[parentFilter + i] >> 8 & 255);
						var backdropBlue = (byte)(activeOptions[parentFilter + i] & 255);
						// Destination channels enter the formula unscaled by alpha, so they are
						// read as premultiplied values in 0..1.
						var resultRed = backdropRed / 255.0;
						var resultGreen = backdropGreen / 255.0;
						var resultBlue = backdropBlue / 255.0;
						// A zero destination alpha is replaced by 1/255 because the formulas below
						// divide by it; this keeps every quotient finite.
						var backdropOpacity = (backdropAlpha == 0 ? 1 : backdropAlpha) / 255.0;
						// Integer approximation of sourceAlpha*coverage/255, kept for the output
						// alpha; for example, 255 at coverage 128 gives (32640+255)>>8 = 128. At
						// full coverage the formula would return sourceAlpha unchanged, so the
						// step is skipped there.
						if (pathSet[namesInstance + i] < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * pathSet[namesInstance + i]) + 255 >> 8);
						}
						// First soft-light branch, for a dark source (2*Sc < Sa); for example,
						// source 0.2 at alpha 1 over destination 0.5 at opacity 1 gives
						// 0.5*(1+0.5*(0.4-1)) = 0.35. The last two terms add the source where the
						// destination is transparent and the destination where the source is
						// transparent.
						if (2.0 * red < alpha)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * ((2.0 * red) - alpha)))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else if (8.0 * resultRed <= backdropOpacity)
						{
							// A light source over a dark destination (8*Dc <= Da) uses the
							// polynomial form; for example, source 0.8 over destination 0.1 at
							// full alphas gives 0.1*(1+0.9*0.6*2.2), about 0.219.
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * (2.0 * red - alpha) * (3.0 - (8.0 * resultRed / backdropOpacity))))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else
						{
							// Otherwise the square root of the unpremultiplied destination is
							// used; for example, source 0.8 over destination 0.25 gives 0.25 +
							// (0.5-0.25)*0.6 = 0.4.
							resultRed = (resultRed * alpha) + ((Math.Sqrt(resultRed / backdropOpacity) * backdropOpacity) - resultRed) * ((2.0 * red) - alpha) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						// Green and blue repeat the red branches exactly, each with its own
						// channel values. A change to one channel must be made in all three and in
						// every method of this class.
						if (2.0 * green < alpha)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * ((2.0 * green) - alpha)))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else if (8.0 * resultGreen <= backdropOpacity)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * (2.0 * green - alpha) * (3.0 - (8.0 * resultGreen / backdropOpacity))))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else
						{
							resultGreen = (resultGreen * alpha) + ((Math.Sqrt(resultGreen / backdropOpacity) * backdropOpacity) - resultGreen) * ((2.0 * green) - alpha) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						if (2.0 * blue < alpha)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * ((2.0 * blue) - alpha)))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else if (8.0 * resultBlue <= backdropOpacity)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * (2.0 * blue - alpha) * (3.0 - (8.0 * resultBlue / backdropOpacity))))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else
						{
							resultBlue = (resultBlue * alpha) + ((Math.Sqrt(resultBlue / backdropOpacity) * backdropOpacity) - resultBlue) * ((2.0 * blue) - alpha) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						// Adding 0.5 before the byte cast rounds to the nearest value instead of
						// truncating.
						backdropRed = (byte)((resultRed * 255.0) + 0.5);
						backdropGreen = (byte)((resultGreen * 255.0) + 0.5);
						backdropBlue = (byte)((resultBlue * 255.0) + 0.5);
						// Output alpha is the union Sa + Da - Sa*Da/255, computed in integers; for
						// example, 128 and 128 give 128+128-((16384+255)>>8) = 192.
						backdropAlpha = (byte)(sourceAlpha + backdropAlpha - (sourceAlpha * backdropAlpha + 255 >> 8));
						// Repacks the pixel in the same ARGB bit layout it was read in, replacing
						// the destination value.
						activeOptions[parentFilter + i] = (backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the per-pixel overload, but one packed ARGB color (cancelID) is used for
		/// every pixel; the coverage bytes come from versionPosition starting at pathSet.
		/// </summary>
		internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte backdropAlpha;
			byte backdropRed;
			byte backdropGreen;
			byte backdropBlue;
			// The single color is unpacked once before the loop because it does not change from
			// pixel to pixel.
			byte sourceAlpha = (byte)(cancelID >> 24 & 255);
			var sourceRed = (byte)(cancelID >> 16 & 255);
			var sourceGreen = (byte)(cancelID >> 8 & 255);
			var sourceBlue = (byte)(cancelID & 255);
			for (int i = 0; i < messageCount; i++)
			{
				if (versionPosition[pathSet + i] != 0)
				{
					// The working alpha is reset from the color on each pixel because the coverage
					// scaling below overwrites it; without the reset, the scaling would compound
					// across pixels.
					byte pixelAlpha = sourceAlpha;
					var red = sourceRed * versionPosition[pathSet + i] / 65025.0;
					var green = sourceGreen * versionPosition[pathSet + i] / 65025.0;
					var blue = sourceBlue * versionPosition[pathSet + i] / 65025.0;
					// This alpha uses the exact coverage product and drives the formulas, while
					// pixelAlpha below is the integer approximation used only for the output
					// alpha.
					var alpha = pixelAlpha * versionPosition[pathSet + i] / 65025.0;
					if (alpha > 0.0)
					{
						backdropAlpha = (byte)(activeOptions[parentFilter + i] >> 24 & 255);
						backdropRed = (byte)(activeOptions[parentFilter + i] >> 16 & 255);
						backdropGreen = (byte)(activeOptions[parentFilter + i] >> 8 & 255);
						backdropBlue = (byte)(activeOptions[parentFilter + i] & 255);
						var resultRed = backdropRed / 255.0;
						var resultGreen = backdropGreen / 255.0;
						var resultBlue = backdropBlue / 255.0;
						var backdropOpacity = (backdropAlpha == 0 ? 1 : backdropAlpha) / 255.0;
						if (versionPosition[pathSet + i] < 255)
						{
							pixelAlpha = (byte)((pixelAlpha * versionPosition[pathSet + i]) + 255 >> 8);
						}
						if (2.0 * red < alpha)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * ((2.0 * red) - alpha)))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else if (8.0 * resultRed <= backdropOpacity)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * (2.0 * red - alpha) * (3.0 - (8.0 * resultRed / backdropOpacity))))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else
						{
							resultRed = (resultRed * alpha) + ((Math.Sqrt(resultRed / backdropOpacity) * backdropOpacity) - resultRed) * ((2.0 * red) - alpha) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						if (2.0 * green < alpha)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * ((2.0 * green) - alpha)))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else if (8.0 * resultGreen <= backdropOpacity)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * (2.0 * green - alpha) * (3.0 - (8.0 * resultGreen / backdropOpacity))))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else
						{
							resultGreen = (resultGreen * alpha) + ((Math.Sqrt(resultGreen / backdropOpacity) * backdropOpacity) - resultGreen) * ((2.0 * green) - alpha) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						if (2.0 * blue < alpha)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * ((2.0 * blue) - alpha)))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else if (8.0 * resultBlue <= backdropOpacity)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * (2.0 * blue - alpha) * (3.0 - (8.0 * resultBlue / backdropOpacity))))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else
						{
							resultBlue = (resultBlue * alpha) + ((Math.Sqrt(resultBlue / backdropOpacity) * backdropOpacity) - resultBlue) * ((2.0 * blue) - alpha) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						backdropRed = (byte)((resultRed * 255.0) + 0.5);
						backdropGreen = (byte)((resultGreen * 255.0) + 0.5);
						backdropBlue = (byte)((resultBlue * 255.0) + 0.5);
						// Uses the coverage-scaled pixelAlpha, not the color's original alpha.
						backdropAlpha = (byte)(pixelAlpha + backdropAlpha - (pixelAlpha * backdropAlpha + 255 >> 8));
						activeOptions[parentFilter + i] = (backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array variant: the destination (activeOptions from parentFilter) and the source
		/// (cancelID from versionPosition) both store four bytes per pixel in R, G, B, A order.
		/// Pixel i therefore starts at offset + 4*i, and each array needs 4*messageCount bytes past
		/// its offset.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte backdropAlpha;
			byte backdropRed;
			byte backdropGreen;
			byte backdropBlue;
			byte sourceAlpha;
			byte sourceGreen;
			byte sourceBlue;
			for (int i = 0; i < messageCount; i++)
			{
				if (pathSet[namesInstance + i] != 0)
				{
					// The byte order here is R, G, B, A, unlike the packed ints, where alpha is
					// the high byte.
					byte sourceRed = cancelID[versionPosition + 4 * i];
					sourceGreen = cancelID[versionPosition + 4 * i + 1];
					sourceBlue = cancelID[versionPosition + 4 * i + 2];
					sourceAlpha = cancelID[versionPosition + 4 * i + 3];
					var red = sourceRed * pathSet[namesInstance + i] / 65025.0;
					var green = sourceGreen * pathSet[namesInstance + i] / 65025.0;
					var blue = sourceBlue * pathSet[namesInstance + i] / 65025.0;
					var alpha = sourceAlpha * pathSet[namesInstance + i] / 65025.0;
					if (alpha > 0.0)
					{
						backdropRed = activeOptions[parentFilter + 4 * i];
						backdropGreen = activeOptions[parentFilter + 4 * i + 1];
						backdropBlue = activeOptions[parentFilter + 4 * i + 2];
						backdropAlpha = activeOptions[parentFilter + 4 * i + 3];
						var resultRed = backdropRed / 255.0;
						var resultGreen = backdropGreen / 255.0;
						var resultBlue = backdropBlue / 255.0;
						var backdropOpacity = (backdropAlpha == 0 ? 1 : backdropAlpha) / 255.0;
						if (pathSet[namesInstance + i] < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * pathSet[namesInstance + i]) + 255 >> 8);
						}
						if (2.0 * red < alpha)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * ((2.0 * red) - alpha)))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else if (8.0 * resultRed <= backdropOpacity)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * (2.0 * red - alpha) * (3.0 - (8.0 * resultRed / backdropOpacity))))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else
						{
							resultRed = (resultRed * alpha) + ((Math.Sqrt(resultRed / backdropOpacity) * backdropOpacity) - resultRed) * ((2.0 * red) - alpha) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						if (2.0 * green < alpha)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * ((2.0 * green) - alpha)))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else if (8.0 * resultGreen <= backdropOpacity)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * (2.0 * green - alpha) * (3.0 - (8.0 * resultGreen / backdropOpacity))))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else
						{
							resultGreen = (resultGreen * alpha) + ((Math.Sqrt(resultGreen / backdropOpacity) * backdropOpacity) - resultGreen) * ((2.0 * green) - alpha) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						if (2.0 * blue < alpha)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * ((2.0 * blue) - alpha)))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else if (8.0 * resultBlue <= backdropOpacity)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * (2.0 * blue - alpha) * (3.0 - (8.0 * resultBlue / backdropOpacity))))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else
						{
							resultBlue = (resultBlue * alpha) + ((Math.Sqrt(resultBlue / backdropOpacity) * backdropOpacity) - resultBlue) * ((2.0 * blue) - alpha) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						backdropRed = (byte)((resultRed * 255.0) + 0.5);
						backdropGreen = (byte)((resultGreen * 255.0) + 0.5);
						backdropBlue = (byte)((resultBlue * 255.0) + 0.5);
						backdropAlpha = (byte)(sourceAlpha + backdropAlpha - (sourceAlpha * backdropAlpha + 255 >> 8));
						// Writes all four destination bytes of the pixel in place.
						activeOptions[parentFilter + 4 * i] = backdropRed;
						activeOptions[parentFilter + 4 * i + 1] = backdropGreen;
						activeOptions[parentFilter + 4 * i + 2] = backdropBlue;
						activeOptions[parentFilter + 4 * i + 3] = backdropAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color (cancelID) onto a byte-array destination that stores four
		/// R, G, B, A bytes per pixel; the coverage bytes come from versionPosition starting at
		/// pathSet.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte backdropAlpha;
			byte backdropRed;
			byte backdropGreen;
			byte backdropBlue;
			// The color arrives as an ARGB int even though the destination stores R, G, B, A
			// bytes, so it is split into channels here by shifting.
			byte sourceAlpha = (byte)(cancelID >> 24 & 255);
			var sourceRed = (byte)(cancelID >> 16 & 255);
			var sourceGreen = (byte)(cancelID >> 8 & 255);
			var sourceBlue = (byte)(cancelID & 255);
			for (int i = 0; i < messageCount; i++)
			{
				if (versionPosition[pathSet + i] != 0)
				{
					// Reset on each pixel for the same reason as in the single-color int overload:
					// the coverage scaling below overwrites it.
					byte pixelAlpha = sourceAlpha;
					var red = sourceRed * versionPosition[pathSet + i] / 65025.0;
					var green = sourceGreen * versionPosition[pathSet + i] / 65025.0;
					var blue = sourceBlue * versionPosition[pathSet + i] / 65025.0;
					var alpha = pixelAlpha * versionPosition[pathSet + i] / 65025.0;
					if (alpha > 0.0)
					{
						backdropRed = activeOptions[parentFilter + 4 * i];
						backdropGreen = activeOptions[parentFilter + 4 * i + 1];
						backdropBlue = activeOptions[parentFilter + 4 * i + 2];
						backdropAlpha = activeOptions[parentFilter + 4 * i + 3];
						var resultRed = backdropRed / 255.0;
						var resultGreen = backdropGreen / 255.0;
						var resultBlue = backdropBlue / 255.0;
						var backdropOpacity = (backdropAlpha == 0 ? 1 : backdropAlpha) / 255.0;
						if (versionPosition[pathSet + i] < 255)
						{
							pixelAlpha = (byte)((pixelAlpha * versionPosition[pathSet + i]) + 255 >> 8);
						}
						if (2.0 * red < alpha)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * ((2.0 * red) - alpha)))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else if (8.0 * resultRed <= backdropOpacity)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * (2.0 * red - alpha) * (3.0 - (8.0 * resultRed / backdropOpacity))))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else
						{
							resultRed = (resultRed * alpha) + ((Math.Sqrt(resultRed / backdropOpacity) * backdropOpacity) - resultRed) * ((2.0 * red) - alpha) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						if (2.0 * green < alpha)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * ((2.0 * green) - alpha)))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else if (8.0 * resultGreen <= backdropOpacity)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * (2.0 * green - alpha) * (3.0 - (8.0 * resultGreen / backdropOpacity))))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else
						{
							resultGreen = (resultGreen * alpha) + ((Math.Sqrt(resultGreen / backdropOpacity) * backdropOpacity) - resultGreen) * ((2.0 * green) - alpha) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						if (2.0 * blue < alpha)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * ((2.0 * blue) - alpha)))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else if (8.0 * resultBlue <= backdropOpacity)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * (2.0 * blue - alpha) * (3.0 - (8.0 * resultBlue / backdropOpacity))))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else
						{
							resultBlue = (resultBlue * alpha) + ((Math.Sqrt(resultBlue / backdropOpacity) * backdropOpacity) - resultBlue) * ((2.0 * blue) - alpha) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						backdropRed = (byte)((resultRed * 255.0) + 0.5);
						backdropGreen = (byte)((resultGreen * 255.0) + 0.5);
						backdropBlue = (byte)((resultBlue * 255.0) + 0.5);
						backdropAlpha = (byte)(pixelAlpha + backdropAlpha - (pixelAlpha * backdropAlpha + 255 >> 8));
						activeOptions[parentFilter + 4 * i] = backdropRed;
						activeOptions[parentFilter + 4 * i + 1] = backdropGreen;
						activeOptions[parentFilter + 4 * i + 2] = backdropBlue;
						activeOptions[parentFilter + 4 * i + 3] = backdropAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte R, G, B, A source pixels onto a three-byte R, G, B destination.
		/// Destination pixel i starts at parentFilter + 3*i, while source pixel i starts at
		/// versionPosition + 4*i. The destination has no alpha channel and is treated as fully
		/// opaque.
		/// </summary>
		internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte backdropAlpha;
			byte backdropRed;
			byte backdropGreen;
			byte backdropBlue;
			byte sourceAlpha;
			byte sourceGreen;
			byte sourceBlue;
			for (int i = 0; i < messageCount; i++)
			{
				if (pathSet[namesInstance + i] != 0)
				{
					byte sourceRed = cancelID[versionPosition + 4 * i];
					sourceGreen = cancelID[versionPosition + 4 * i + 1];
					sourceBlue = cancelID[versionPosition + 4 * i + 2];
					sourceAlpha = cancelID[versionPosition + 4 * i + 3];
					var red = sourceRed * pathSet[namesInstance + i] / 65025.0;
					var green = sourceGreen * pathSet[namesInstance + i] / 65025.0;
					var blue = sourceBlue * pathSet[namesInstance + i] / 65025.0;
					var alpha = sourceAlpha * pathSet[namesInstance + i] / 65025.0;
					if (alpha > 0.0)
					{
						// Fixed at 255, so backdropOpacity is exactly 1 and the red*(1 -
						// backdropOpacity) terms below add nothing.
						backdropAlpha = (byte)255;
						backdropRed = activeOptions[parentFilter + 3 * i];
						backdropGreen = activeOptions[parentFilter + 3 * i + 1];
						backdropBlue = activeOptions[parentFilter + 3 * i + 2];
						var resultRed = backdropRed / 255.0;
						var resultGreen = backdropGreen / 255.0;
						var resultBlue = backdropBlue / 255.0;
						var backdropOpacity = backdropAlpha / 255.0;
						if (pathSet[namesInstance + i] < 255)
						{
							sourceAlpha = (byte)((sourceAlpha * pathSet[namesInstance + i]) + 255 >> 8);
						}
						if (2.0 * red < alpha)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * ((2.0 * red) - alpha)))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else if (8.0 * resultRed <= backdropOpacity)
						{
							resultRed = (resultRed * (alpha + ((1.0 - (resultRed / backdropOpacity)) * (2.0 * red - alpha) * (3.0 - (8.0 * resultRed / backdropOpacity))))) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						else
						{
							resultRed = (resultRed * alpha) + ((Math.Sqrt(resultRed / backdropOpacity) * backdropOpacity) - resultRed) * ((2.0 * red) - alpha) + (red * (1.0 - backdropOpacity)) + (resultRed * (1.0 - alpha));
						}
						if (2.0 * green < alpha)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * ((2.0 * green) - alpha)))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else if (8.0 * resultGreen <= backdropOpacity)
						{
							resultGreen = (resultGreen * (alpha + ((1.0 - (resultGreen / backdropOpacity)) * (2.0 * green - alpha) * (3.0 - (8.0 * resultGreen / backdropOpacity))))) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						else
						{
							resultGreen = (resultGreen * alpha) + ((Math.Sqrt(resultGreen / backdropOpacity) * backdropOpacity) - resultGreen) * ((2.0 * green) - alpha) + (green * (1.0 - backdropOpacity)) + (resultGreen * (1.0 - alpha));
						}
						if (2.0 * blue < alpha)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * ((2.0 * blue) - alpha)))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else if (8.0 * resultBlue <= backdropOpacity)
						{
							resultBlue = (resultBlue * (alpha + ((1.0 - (resultBlue / backdropOpacity)) * (2.0 * blue - alpha) * (3.0 - (8.0 * resultBlue / backdropOpacity))))) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						else
						{
							resultBlue = (resultBlue * alpha) + ((Math.Sqrt(resultBlue / backdropOpacity) * backdropOpacity) - resultBlue) * ((2.0 * blue) - alpha) + (blue * (1.0 - backdropOpacity)) + (resultBlue * (1.0 - alpha));
						}
						// Only the three color bytes are stored, because the destination keeps no
						// alpha.
						backdropRed = (byte)((resultRed * 255.0) + 0.5);
						backdropGreen = (byte)((resultGreen * 255.0) + 0.5);
						backdropBlue = (byte)((resultBlue * 255.0) + 0.5);
						activeOptions[parentFilter + 3 * i] = backdropRed;
						activeOptions[parentFilter + 3 * i + 1] = backdropGreen;
						activeOptions[parentFilter + 3 * i + 2] = backdropBlue;
					}
				}
			}
		}
	}
}
