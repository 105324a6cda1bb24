/*
 * Blends 32-bit source pixels into a destination buffer through a per-pixel coverage mask, using a
 * three-branch per-channel formula that mixes source and destination colour and combines the two
 * alphas as a union. Four overloads of one method cover packed ARGB ints and RGBA byte quads, each
 * taking either a source array or one repeated colour; a fifth method writes into 3-byte RGB
 * pixels that have no alpha. Every variant scales channels into 0..1, weights the source by mask
 * coverage, picks a branch per channel, rounds back to bytes and writes in place. Pixels with a
 * zero mask or zero source alpha are left untouched.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Declares no fields, so each result depends only on the arguments passed to the call.
	/// </summary>
	internal class PluginList : AddinLayout
	{
		public PluginList()
		{			
		}

		/// <summary>
		/// Blends count packed ARGB source ints into destination ints in place, with pixel i of
		/// source, destination and mask each read at its own offset plus i. Each int holds alpha in
		/// bits 24-31, red in 16-23, green in 8-15 and blue in 0-7, and the same layout is written
		/// back.
		/// </summary>
		internal override void ExtractActivator(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			byte intAlpha;

			byte intRed;
			byte intGreen;
			byte intBlue;

			for (int i = 0; i < count; ++i)
			{
				// A zero mask byte means no coverage, so the destination pixel keeps its value and
				// none of the arithmetic below runs.
				if (mask[maskOffset + i] == 0)
				{
					continue;
				}

				// Masking with 0xff after the shift drops the sign bits that >> copies in when
				// alpha is 128 or more and the int is negative.
				alpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
				red = (byte)((source[sourceOffset + i] >> 16) & 0xff);
				green = (byte)((source[sourceOffset + i] >> 8) & 0xff);
				blue = (byte)((source[sourceOffset + i] >> 0) & 0xff);

				// Each source channel is weighted by coverage and brought into 0..1 by dividing by
				// 255 twice; red 255 with mask 128 gives sR = 32640 / 65025, about 0.502.
				double sR = red * mask[maskOffset + i] / (255.0 * 255.0);
				double sG = green * mask[maskOffset + i] / (255.0 * 255.0);
				double sB = blue * mask[maskOffset + i] / (255.0 * 255.0);
				double sA = alpha * mask[maskOffset + i] / (255.0 * 255.0);

				if (sA <= 0.0)
				{
					//no change, we are adding fully transparent color
					continue;
				}

				intAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
				intRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
				intGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
				intBlue = (byte)((destination[destinationOffset + i] >> 0) & 0xff);

				double dR = (double)intRed / 255.0;
				double dG = (double)intGreen / 255.0;
				double dB = (double)intBlue / 255.0;
				// A transparent destination alpha is read as 1.0 so the dR / dA ratios below never
				// divide by zero; the (1.0 - dA) terms then vanish, and the result alpha equals
				// the masked source alpha.
				double dA = ((double)intAlpha == 0.0 ? 1.0 : (double)intAlpha) / 255.0;

				// The byte alpha is reduced by coverage with (a * m + 255) >> 8, a shift standing
				// in for division by 255: alpha 200 with mask 128 gives 25855 >> 8 = 100. A full
				// mask leaves it as read. Overwriting alpha is harmless here because it is reread
				// from the source for the next pixel.
				if (mask[maskOffset + i] < 255)
				{
					alpha = (byte)(((alpha * mask[maskOffset + i]) + 255) >> 8);
				}

				#region rgb

				// First of three branches, taken while the source channel is below half its alpha;
				// with sR 0.2, sA 1, dR 0.5 and dA 1 it gives 0.5 * (1 + 0.5 * -0.6) = 0.35, which
				// rounds to 89. The trailing sR * (1 - dA) + dR * (1 - sA) adds the source where
				// the destination is transparent and the destination where the source is.
				if ((2 * sR) < sA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else if ((8.0 * dR) <= dA)
				{
					// Taken when the source is at least half its alpha and the destination is at
					// most an eighth of its alpha; sR 0.8, dR 0.1 and both alphas 1 give 0.1 * (1
					// + 0.9 * 0.6 * 2.2) = 0.2188, which rounds to 56.
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA) * (3.0 - 8.0 * dR / dA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else
				{
					// Otherwise the square root of the destination ratio drives the change; sR
					// 0.8, dR 0.25 and both alphas 1 give 0.25 + (0.5 - 0.25) * 0.6 = 0.4, which
					// is 102 after rounding.
					dR = (dR * sA + (Math.Sqrt(dR / dA) * dA - dR) * (2 * sR - sA)) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}

				// Green and blue repeat the same three branches on their own channel, sharing sA
				// and dA with red.
				if ((2 * sG) < sA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else if ((8.0 * dG) <= dA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA) * (3.0 - 8.0 * dG / dA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else
				{
					dG = (dG * sA + (Math.Sqrt(dG / dA) * dA - dG) * (2 * sG - sA)) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}

				if ((2 * sB) < sA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else if ((8.0 * dB) <= dA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA) * (3.0 - 8.0 * dB / dA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else
				{
					dB = (dB * sA + (Math.Sqrt(dB / dA) * dA - dB) * (2 * sB - sA)) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}

				// Adding 0.5 before the byte cast rounds to nearest instead of truncating, so
				// 55.79 becomes 56 and not 55.
				intRed = (byte)((dR * 255) + 0.5);
				intGreen = (byte)((dG * 255) + 0.5);
				intBlue = (byte)((dB * 255) + 0.5);

				#endregion

				// Result alpha is a + b - a * b / 255 with the same shift approximation, so it
				// never falls below either input; alpha 100 over 100 gives 200 - (10255 >> 8) =
				// 160.
				intAlpha = (byte)(alpha + intAlpha - ((alpha * intAlpha + 255) >> 8));

				// Repacks in the same ARGB layout; an alpha of 128 or more sets the sign bit,
				// which the unpacking masks off on the next read.
				destination[destinationOffset + i] = (intAlpha << 24) + (intRed << 16) + (intGreen << 8) + intBlue;
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour laid over count destination ints, so the colour
		/// is unpacked once before the loop and only the mask varies per pixel.
		/// </summary>
		internal override void ExtractActivator(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			byte intAlpha;

			byte intRed;
			byte intGreen;
			byte intBlue;

			alpha = (byte)((color >> 24) & 0xff);
			red = (byte)((color >> 16) & 0xff);
			green = (byte)((color >> 8) & 0xff);
			blue = (byte)((color >> 0) & 0xff);

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] == 0)
				{
					continue;
				}

				double sR = (red * mask[maskOffset + i]) / (255.0 * 255.0);
				double sG = (green * mask[maskOffset + i]) / (255.0 * 255.0);
				double sB = (blue * mask[maskOffset + i]) / (255.0 * 255.0);
				double sA = (alpha * mask[maskOffset + i]) / (255.0 * 255.0);

				if (sA <= 0.0)
				{
					//no change, we are adding fully transparent color
					continue;
				}

				intAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
				intRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
				intGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
				intBlue = (byte)((destination[destinationOffset + i] >> 0) & 0xff);

				double dR = (double)intRed / 255.0;
				double dG = (double)intGreen / 255.0;
				double dB = (double)intBlue / 255.0;
				double dA = ((double)intAlpha == 0.0 ? 1.0 : (double)intAlpha) / 255.0;

				// The coverage-reduced alpha goes into its own local because alpha is shared by
				// every pixel; overwriting it as the array overloads do would shrink it again on
				// each following pixel.
				byte maskedAlpha = alpha;
				if (mask[maskOffset + i] < 255)
				{
					maskedAlpha = (byte)(((alpha * mask[maskOffset + i]) + 255) >> 8);
				}

				#region rgb

				if ((2 * sR) < sA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else if ((8.0 * dR) <= dA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA) * (3.0 - 8.0 * dR / dA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else
				{
					dR = (dR * sA + (Math.Sqrt(dR / dA) * dA - dR) * (2 * sR - sA)) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}

				if ((2 * sG) < sA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else if ((8.0 * dG) <= dA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA) * (3.0 - 8.0 * dG / dA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else
				{
					dG = (dG * sA + (Math.Sqrt(dG / dA) * dA - dG) * (2 * sG - sA)) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}

				if ((2 * sB) < sA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else if ((8.0 * dB) <= dA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA) * (3.0 - 8.0 * dB / dA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else
				{
					dB = (dB * sA + (Math.Sqrt(dB / dA) * dA - dB) * (2 * sB - sA)) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}

				intRed = (byte)((dR * 255) + 0.5);
				intGreen = (byte)((dG * 255) + 0.5);
				intBlue = (byte)((dB * 255) + 0.5);

				#endregion

				// Unions the destination alpha with this pixel's masked alpha, not the unmasked
				// colour alpha.
				intAlpha = (byte)(maskedAlpha + intAlpha - ((maskedAlpha * intAlpha + 255) >> 8));

				destination[destinationOffset + i] = (intAlpha << 24) + (intRed << 16) + (intGreen << 8) + intBlue;
			}
		}

		/// <summary>
		/// Byte-array form of the per-pixel source blend: each pixel is four bytes in red, green,
		/// blue, alpha order at offset + 4 * i, while the mask still advances one byte per pixel.
		/// </summary>
		internal override void ExtractActivator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			byte intAlpha;

			byte intRed;
			byte intGreen;
			byte intBlue;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] == 0)
				{
					continue;
				}

				red = source[sourceOffset + 4 * i + 0];
				green = source[sourceOffset + 4 * i + 1];
				blue = source[sourceOffset + 4 * i + 2];
				alpha = source[sourceOffset + 4 * i + 3];

				double sR = red * mask[maskOffset + i] / (255.0 * 255.0);
				double sG = green * mask[maskOffset + i] / (255.0 * 255.0);
				double sB = blue * mask[maskOffset + i] / (255.0 * 255.0);
				double sA = alpha * mask[maskOffset + i] / (255.0 * 255.0);

				if (sA <= 0.0)
				{
					//no change, we are adding fully transparent color
					continue;
				}

				intRed = destination[destinationOffset + 4 * i + 0];
				intGreen = destination[destinationOffset + 4 * i + 1];
				intBlue = destination[destinationOffset + 4 * i + 2];
				intAlpha = destination[destinationOffset + 4 * i + 3];

				double dR = (double)intRed / 255.0;
				double dG = (double)intGreen / 255.0;
				double dB = (double)intBlue / 255.0;
				double dA = ((double)intAlpha == 0.0 ? 1.0 : (double)intAlpha) / 255.0;

				if (mask[maskOffset + i] < 255)
				{
					alpha = (byte)(((alpha * mask[maskOffset + i]) + 255) >> 8);
				}

				#region rgb

				if ((2 * sR) < sA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else if ((8.0 * dR) <= dA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA) * (3.0 - 8.0 * dR / dA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else
				{
					dR = (dR * sA + (Math.Sqrt(dR / dA) * dA - dR) * (2 * sR - sA)) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}

				if ((2 * sG) < sA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else if ((8.0 * dG) <= dA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA) * (3.0 - 8.0 * dG / dA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else
				{
					dG = (dG * sA + (Math.Sqrt(dG / dA) * dA - dG) * (2 * sG - sA)) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}

				if ((2 * sB) < sA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else if ((8.0 * dB) <= dA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA) * (3.0 - 8.0 * dB / dA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else
				{
					dB = (dB * sA + (Math.Sqrt(dB / dA) * dA - dB) * (2 * sB - sA)) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}

				intRed = (byte)((dR * 255) + 0.5);
				intGreen = (byte)((dG * 255) + 0.5);
				intBlue = (byte)((dB * 255) + 0.5);

				#endregion

				intAlpha = (byte)(alpha + intAlpha - ((alpha * intAlpha + 255) >> 8));

				// Writes back in the same red, green, blue, alpha byte order the pixel was read
				// in.
				destination[destinationOffset + 4 * i + 0] = intRed;
				destination[destinationOffset + 4 * i + 1] = intGreen;
				destination[destinationOffset + 4 * i + 2] = intBlue;
				destination[destinationOffset + 4 * i + 3] = intAlpha;
			}
		}

		/// <summary>
		/// Single-colour blend into RGBA byte quads; the colour is still a packed ARGB int,
		/// unpacked once here, while the destination uses red, green, blue, alpha byte order.
		/// </summary>
		internal override void ExtractActivator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			byte intAlpha;

			byte intRed;
			byte intGreen;
			byte intBlue;

			alpha = (byte)((color >> 24) & 0xff);
			red = (byte)((color >> 16) & 0xff);
			green = (byte)((color >> 8) & 0xff);
			blue = (byte)((color >> 0) & 0xff);

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] == 0)
				{
					continue;
				}

				double sR = (red * mask[maskOffset + i]) / (255.0 * 255.0);
				double sG = (green * mask[maskOffset + i]) / (255.0 * 255.0);
				double sB = (blue * mask[maskOffset + i]) / (255.0 * 255.0);
				double sA = (alpha * mask[maskOffset + i]) / (255.0 * 255.0);

				if (sA <= 0.0)
				{
					//no change, we are adding fully transparent color
					continue;
				}

				intRed = destination[destinationOffset + 4 * i + 0];
				intGreen = destination[destinationOffset + 4 * i + 1];
				intBlue = destination[destinationOffset + 4 * i + 2];
				intAlpha = destination[destinationOffset + 4 * i + 3];

				double dR = (double)intRed / 255.0;
				double dG = (double)intGreen / 255.0;
				double dB = (double)intBlue / 255.0;
				double dA = ((double)intAlpha == 0.0 ? 1.0 : (double)intAlpha) / 255.0;

				// As in the int overload, a separate local keeps the shared colour alpha unchanged
				// from pixel to pixel.
				byte maskedAlpha = alpha;
				if (mask[maskOffset + i] < 255)
				{
					maskedAlpha = (byte)(((alpha * mask[maskOffset + i]) + 255) >> 8);
				}

				#region rgb

				if ((2 * sR) < sA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else if ((8.0 * dR) <= dA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA) * (3.0 - 8.0 * dR / dA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else
				{
					dR = (dR * sA + (Math.Sqrt(dR / dA) * dA - dR) * (2 * sR - sA)) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}

				if ((2 * sG) < sA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else if ((8.0 * dG) <= dA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA) * (3.0 - 8.0 * dG / dA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else
				{
					dG = (dG * sA + (Math.Sqrt(dG / dA) * dA - dG) * (2 * sG - sA)) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}

				if ((2 * sB) < sA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else if ((8.0 * dB) <= dA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA) * (3.0 - 8.0 * dB / dA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else
				{
					dB = (dB * sA + (Math.Sqrt(dB / dA) * dA - dB) * (2 * sB - sA)) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}

				intRed = (byte)((dR * 255) + 0.5);
				intGreen = (byte)((dG * 255) + 0.5);
				intBlue = (byte)((dB * 255) + 0.5);

				#endregion

				intAlpha = (byte)(maskedAlpha + intAlpha - ((maskedAlpha * intAlpha + 255) >> 8));

				destination[destinationOffset + 4 * i + 0] = intRed;
				destination[destinationOffset + 4 * i + 1] = intGreen;
				destination[destinationOffset + 4 * i + 2] = intBlue;
				destination[destinationOffset + 4 * i + 3] = intAlpha;
			}
		}


		/// <summary>
		/// Blends RGBA source quads into a destination of three-byte RGB pixels at offset + 3 * i,
		/// for buffers with no alpha channel; only the colour bytes are read and written.
		/// </summary>
		internal override void ExitTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;

			byte intRed;
			byte intGreen;
			byte intBlue;

			for (int i = 0; i < count; ++i)
			{
				if (mask[maskOffset + i] == 0) continue;

				red = source[sourceOffset + 4 * i + 0];
				green = source[sourceOffset + 4 * i + 1];
				blue = source[sourceOffset + 4 * i + 2];
				alpha = source[sourceOffset + 4 * i + 3];

				double sR = red * mask[maskOffset + i] / (255.0 * 255.0);
				double sG = green * mask[maskOffset + i] / (255.0 * 255.0);
				double sB = blue * mask[maskOffset + i] / (255.0 * 255.0);
				double sA = alpha * mask[maskOffset + i] / (255.0 * 255.0);

				if (sA <= 0.0)
				{
					//no change, we are adding fully transparent color
					continue;
				}

				intRed = destination[destinationOffset + 3 * i + 0];
				intGreen = destination[destinationOffset + 3 * i + 1];
				intBlue = destination[destinationOffset + 3 * i + 2];
				// The destination is treated as fully opaque, so dA is 1 and the sR * (1 - dA)
				// term drops out of every branch.
				byte intAlpha = 255;

				double dR = intRed / 255.0;
				double dG = intGreen / 255.0;
				double dB = intBlue / 255.0;
				double dA = (intAlpha == 0 ? 1.0 : intAlpha) / 255.0;

				if (mask[maskOffset + i] < 255)
				{
					alpha = (byte)(((alpha * mask[maskOffset + i]) + 255) >> 8);
				}

				#region rgb

				if ((2 * sR) < sA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else if ((8.0 * dR) <= dA)
				{
					dR = (dR * (sA + (1.0 - dR / dA) * (2 * sR - sA) * (3.0 - 8.0 * dR / dA))) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}
				else
				{
					dR = (dR * sA + (Math.Sqrt(dR / dA) * dA - dR) * (2 * sR - sA)) + (sR * (1.0 - dA) + dR * (1.0 - sA));
				}

				if ((2 * sG) < sA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else if ((8.0 * dG) <= dA)
				{
					dG = (dG * (sA + (1.0 - dG / dA) * (2 * sG - sA) * (3.0 - 8.0 * dG / dA))) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}
				else
				{
					dG = (dG * sA + (Math.Sqrt(dG / dA) * dA - dG) * (2 * sG - sA)) + (sG * (1.0 - dA) + dG * (1.0 - sA));
				}

				if ((2 * sB) < sA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else if ((8.0 * dB) <= dA)
				{
					dB = (dB * (sA + (1.0 - dB / dA) * (2 * sB - sA) * (3.0 - 8.0 * dB / dA))) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}
				else
				{
					dB = (dB * sA + (Math.Sqrt(dB / dA) * dA - dB) * (2 * sB - sA)) + (sB * (1.0 - dA) + dB * (1.0 - sA));
				}

				intRed = (byte)((dR * 255) + 0.5);
				intGreen = (byte)((dG * 255) + 0.5);
				intBlue = (byte)((dB * 255) + 0.5);

				#endregion

				// Only three bytes are written per pixel, so the next pixel starts right after
				// blue.
				destination[destinationOffset + 3 * i + 0] = intRed;
				destination[destinationOffset + 3 * i + 1] = intGreen;
				destination[destinationOffset + 3 * i + 2] = intBlue;
			}
		}
	}
}
