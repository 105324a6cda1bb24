/*
 * Blends spans of pixels into a destination buffer with the soft-light formula, weighting each
 * source pixel by an 8-bit coverage mask. Five overrides share one per-channel calculation and
 * differ only in pixel layout. The layouts are packed 32-bit ARGB ints, 4-byte R,G,B,A runs, or a
 * 3-byte R,G,B destination. The source is either a buffer or one packed ARGB color. Each call
 * walks `count` pixels from the given offsets, skips pixels whose mask byte or scaled source alpha
 * is zero, and rewrites only the pixels it blends.
 */
#region Used namespaces

using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Shadings;
using CoreGraphics;

#endregion

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Has no fields, so every result depends only on the arguments of the call.
	/// </summary>
	internal class ToolbarQueue : DriveInfo
	{
		#region Ctors

		public ToolbarQueue()
		{
		}

		#endregion

		#region Public methods

		#endregion

		#region Internal methods

		/// <summary>
		/// Each int is read with A in bits 24–31, R in 16–23, G in 8–15 and B in 0–7. Pixel k uses
		/// source[sourceOffset + k], destination[destinationOffset + k] and mask[maskOffset + k].
		/// All three arrays must hold `count` entries past their offsets.
		/// </summary>
		internal override void EnableStore(
			int[] destination,
			int destinationOffset,
			int count,
			int[] source,
			int sourceOffset,
			byte[] mask,
			int maskOffset
            )
		{
			// A count of zero or less runs no iterations and leaves the destination unchanged.
			for (int k = 0; k < count; k++)
			{
				// A zero mask byte means no coverage, and the destination pixel is left as it is.
				if (mask[maskOffset + k] != 0)
				{
					byte source_a = (byte)((source[sourceOffset + k] >> 24) & 0xff);
					byte source_r = (byte)((source[sourceOffset + k] >> 16) & 0xff);
					byte source_g = (byte)((source[sourceOffset + k] >> 8) & 0xff);
					byte source_b = (byte)((source[sourceOffset + k]) & 0xff);

					// Dividing by 0xfe01 (255 × 255) turns channel × mask into a 0–1 value already
					// scaled by coverage. For source_r = 64 and mask = 255 that is 16320 / 65025 ≈
					// 0.251.
					var source_rVar = (source_r * mask[maskOffset + k]) / (double)0xfe01;
					var source_gVar = (source_g * mask[maskOffset + k]) / (double)0xfe01;
					var source_bVar = (source_b * mask[maskOffset + k]) / (double)0xfe01;
					var source_aVar = (source_a * mask[maskOffset + k]) / (double)0xfe01;

					// A source that is fully transparent after masking changes nothing, so the
					// read and write are skipped.
					if (source_aVar > 0)
					{
						byte dest_a = (byte)((destination[destinationOffset + k] >> 24) & 0xff);
						byte dest_r = (byte)((destination[destinationOffset + k] >> 16) & 0xff);
						byte dest_g = (byte)((destination[destinationOffset + k] >> 8) & 0xff);
						byte dest_b = (byte)((destination[destinationOffset + k]) & 0xff);
						var dest_rVar = dest_r / (double)0xff;
						var dest_gVar = dest_g / (double)0xff;
						var dest_bVar = dest_b / (double)0xff;
						// A zero destination alpha becomes 1/255 rather than 0, because the blend
						// below divides channel values by dest_aVar.
						var dest_aVar = ((dest_a == 0) ? 1 : dest_a) / (double)0xff;

						// The byte alpha used for the stored result is scaled by coverage with a
						// shift. Alpha 255 and mask 128 give (32640 + 255) >> 8 = 128. At mask 255
						// the original value is kept.
						if (mask[maskOffset + k] < 0xff)
						{
							source_a = (byte)((source_a * mask[maskOffset + k] + 0xff) >> 8);
						}

						// Soft light per channel, on values taken relative to their alpha (the
						// formula divides by dest_aVar). A source below half its alpha darkens.
						// Example with both pixels opaque, source 0.251 and destination 0.502:
						// 0.502 × (1 + 0.498 × (0.502 − 1)) ≈ 0.3775, stored as 96.
						if (2.0 * source_rVar < source_aVar)
						{
							dest_rVar = dest_rVar * (source_aVar + (1 - dest_rVar / dest_aVar) * (2.0 * source_rVar - source_aVar)) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}
						else if (8 * dest_rVar <= dest_aVar)
						{
							// Reached when the destination is at most a quarter of its alpha; the
							// lightening then uses the cubic factor (3 − 8·Dc/Da). Opaque white
							// over an opaque 26/255 gives 0.102 × (1 + 0.898 × 2.184) ≈ 0.302,
							// stored as 77.
							dest_rVar = dest_rVar * (source_aVar + (1 - dest_rVar / dest_aVar) * (2.0 * source_rVar - source_aVar) * (3 - (8 * dest_rVar) / dest_aVar)) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}
						else
						{
							// Otherwise the lightening uses the square root of Dc/Da: opaque white
							// over an opaque 128 gives √0.502 ≈ 0.7085, stored as 181. The
							// trailing terms Sc·(1 − Da) and Dc·(1 − Sa) add each side's share
							// where the other is transparent.
							dest_rVar = dest_rVar * source_aVar + (Math.Sqrt((dest_rVar / dest_aVar)) * dest_aVar - dest_rVar) * (2.0 * source_rVar - source_aVar) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}

						// Green and blue go through the same three cases with their own channel
						// values; only dest_aVar and source_aVar are shared between channels.
						if (2.0 * source_gVar < source_aVar)
						{
							dest_gVar = dest_gVar * (source_aVar + (1 - dest_gVar / dest_aVar) * (2.0 * source_gVar - source_aVar)) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}
						else if (8 * dest_gVar <= dest_aVar)
						{
							dest_gVar = dest_gVar * (source_aVar + (1 - dest_gVar / dest_aVar) * (2.0 * source_gVar - source_aVar) * (3 - (8 * dest_gVar) / dest_aVar)) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}
						else
						{
							dest_gVar = dest_gVar * source_aVar + (Math.Sqrt((dest_gVar / dest_aVar)) * dest_aVar - dest_gVar) * (2.0 * source_gVar - source_aVar) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}

						if (2.0 * source_bVar < source_aVar)
						{
							dest_bVar = dest_bVar * (source_aVar + (1 - dest_bVar / dest_aVar) * (2.0 * source_bVar - source_aVar)) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}
						else if (8 * dest_bVar <= dest_aVar)
						{
							dest_bVar = dest_bVar * (source_aVar + (1 - dest_bVar / dest_aVar) * (2.0 * source_bVar - source_aVar) * (3 - (8 * dest_bVar) / dest_aVar)) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}
						else
						{
							dest_bVar = dest_bVar * source_aVar + (Math.Sqrt((dest_bVar / dest_aVar)) * dest_aVar - dest_bVar) * (2.0 * source_bVar - source_aVar) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}

						// Adding 0.5 before the byte cast rounds to nearest: 0.3775 × 255 + 0.5 ≈
						// 96.76 becomes 96.
						dest_r = (byte)(dest_rVar * 0xff + 0.5);
						dest_g = (byte)(dest_gVar * 0xff + 0.5);
						dest_b = (byte)(dest_bVar * 0xff + 0.5);
						// Result alpha is the union Sa + Da − Sa·Da in bytes. Because `+` binds
						// tighter than `>>`, the product term is (sa·da + 255) >> 8. With both
						// alphas at 128 this gives 128 + 128 − 64 = 192.
						dest_a = (byte)(source_a + dest_a - (source_a * dest_a + 0xff >> 8));
						// Repacks the pixel in the same ARGB bit order it was read in.
						destination[destinationOffset + k] = (dest_a << 24) + (dest_r << 16) + (dest_g << 8) + dest_b;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color over packed-int pixels. The color is unpacked once before
		/// the loop and only the mask varies per pixel. The result matches the per-pixel overload
		/// fed a span of that single color.
		/// </summary>
		internal override void EnableStore(
			int[] destination,
			int destinationOffset,
			int count,
			int color,
			byte[] mask,
			int maskOffset
            )
		{
			byte dest_a, dest_r, dest_g, dest_b;
			byte color_a = (byte)((color >> 24) & 0xff);
			byte color_r = (byte)((color >> 16) & 0xff);
			byte color_g = (byte)((color >> 8) & 0xff);
			byte color_b = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// The coverage-scaled color channels are recomputed for each pixel because
					// they depend on that pixel's mask byte.
					var color1Var = (color_r * mask[maskOffset + i]) / (double)0xfe01;
					var color2Var = (color_g * mask[maskOffset + i]) / (double)0xfe01;
					var color3Var = (color_b * mask[maskOffset + i]) / (double)0xfe01;
					var alphaVar = (color_a * mask[maskOffset + i]) / (double)0xfe01;

					// A color with alpha 0 makes alphaVar 0 for every pixel, so such a call
					// changes nothing.
					if (alphaVar > 0)
					{
						dest_a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						dest_r = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						dest_g = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						dest_b = (byte)((destination[destinationOffset + i]) & 0xff);
						var dest_rVar = dest_r / (double)0xff;
						var dest_gVar = dest_g / (double)0xff;
						var dest_bVar = dest_b / (double)0xff;
						var dest_aVar = ((dest_a == 0) ? 1 : dest_a) / (double)0xff;

						// source_a restarts from the color's own alpha for each pixel, so the
						// coverage scaling below never builds up across iterations.
						byte source_a = color_a;
						if (mask[maskOffset + i] < 0xff)
						{
							source_a = (byte)((color_a * mask[maskOffset + i] + 0xff) >> 8);
						}

						// Uses the same three soft-light cases as the per-pixel overload, with the
						// fixed color in place of a source pixel.
						if (2.0 * color1Var < alphaVar)
						{
							dest_rVar = dest_rVar * (alphaVar + (1 - dest_rVar / dest_aVar) * (2.0 * color1Var - alphaVar)) + color1Var * (1.0 - dest_aVar) + dest_rVar * (1.0 - alphaVar);
						}
						else if (8 * dest_rVar <= dest_aVar)
						{
							dest_rVar = dest_rVar * (alphaVar + (1 - dest_rVar / dest_aVar) * (2.0 * color1Var - alphaVar) * (3 - (8 * dest_rVar) / dest_aVar)) + color1Var * (1.0 - dest_aVar) + dest_rVar * (1.0 - alphaVar);
						}
						else
						{
							dest_rVar = dest_rVar * alphaVar + (Math.Sqrt((dest_rVar / dest_aVar)) * dest_aVar - dest_rVar) * (2.0 * color1Var - alphaVar) + color1Var * (1.0 - dest_aVar) + dest_rVar * (1.0 - alphaVar);
						}

						if (2.0 * color2Var < alphaVar)
						{
							dest_gVar = dest_gVar * (alphaVar + (1 - dest_gVar / dest_aVar) * (2.0 * color2Var - alphaVar)) + color2Var * (1.0 - dest_aVar) + dest_gVar * (1.0 - alphaVar);
						}
						else if (8 * dest_gVar <= dest_aVar)
						{
							dest_gVar = dest_gVar * (alphaVar + (1 - dest_gVar / dest_aVar) * (2.0 * color2Var - alphaVar) * (3 - (8 * dest_gVar) / dest_aVar)) + color2Var * (1.0 - dest_aVar) + dest_gVar * (1.0 - alphaVar);
						}
						else
						{
							dest_gVar = dest_gVar * alphaVar + (Math.Sqrt((dest_gVar / dest_aVar)) * dest_aVar - dest_gVar) * (2.0 * color2Var - alphaVar) + color2Var * (1.0 - dest_aVar) + dest_gVar * (1.0 - alphaVar);
						}

						if (2.0 * color3Var < alphaVar)
						{
							dest_bVar = dest_bVar * (alphaVar + (1 - dest_bVar / dest_aVar) * (2.0 * color3Var - alphaVar)) + color3Var * (1.0 - dest_aVar) + dest_bVar * (1.0 - alphaVar);
						}
						else if (8 * dest_bVar <= dest_aVar)
						{
							dest_bVar = dest_bVar * (alphaVar + (1 - dest_bVar / dest_aVar) * (2.0 * color3Var - alphaVar) * (3 - (8 * dest_bVar) / dest_aVar)) + color3Var * (1.0 - dest_aVar) + dest_bVar * (1.0 - alphaVar);
						}
						else
						{
							dest_bVar = dest_bVar * alphaVar + (Math.Sqrt((dest_bVar / dest_aVar)) * dest_aVar - dest_bVar) * (2.0 * color3Var - alphaVar) + color3Var * (1.0 - dest_aVar) + dest_bVar * (1.0 - alphaVar);
						}

						dest_r = (byte)(dest_rVar * 0xff + 0.5);
						dest_g = (byte)(dest_gVar * 0xff + 0.5);
						dest_b = (byte)(dest_bVar * 0xff + 0.5);
						dest_a = (byte)(source_a + dest_a - (source_a * dest_a + 0xff >> 8));
						destination[destinationOffset + i] = (dest_a << 24) + (dest_r << 16) + (dest_g << 8) + dest_b;
					}
				}
			}
		}

		/// <summary>
		/// Each pixel takes four bytes in R, G, B, A order, so pixel k starts at offset + 4k in
		/// both source and destination. The mask still advances one byte per pixel. Both buffers
		/// need 4 × count bytes past their offsets.
		/// </summary>
		internal override void EnableStore(
			byte[] destination,
			int destinationOffset,
			int count,
			byte[] source,
			int sourceOffset,
			byte[] mask,
			int maskOffset
            )
		{
			byte dest_a, dest_r, dest_g, dest_b;

			for (int k = 0; k < count; k++)
			{
				if (mask[maskOffset + k] != 0)
				{
					byte source_r = source[sourceOffset + (4 * k)];
					byte source_g = source[sourceOffset + (4 * k) + 1];
					byte source_b = source[sourceOffset + (4 * k) + 2];
					byte source_a = source[sourceOffset + (4 * k) + 3];

					var source_rVar = (source_r * mask[maskOffset + k]) / (double)0xfe01;
					var source_gVar = (source_g * mask[maskOffset + k]) / (double)0xfe01;
					var source_bVar = (source_b * mask[maskOffset + k]) / (double)0xfe01;
					var source_aVar = (source_a * mask[maskOffset + k]) / (double)0xfe01;

					if (source_aVar > 0)
					{
						// Destination bytes are read only for covered, non-transparent pixels, and
						// all four are written back below.
						dest_r = destination[destinationOffset + (4 * k)];
						dest_g = destination[destinationOffset + (4 * k) + 1];
						dest_b = destination[destinationOffset + (4 * k) + 2];
						dest_a = destination[destinationOffset + (4 * k) + 3];
						var dest_rVar = dest_r / (double)0xff;
						var dest_gVar = dest_g / (double)0xff;
						var dest_bVar = dest_b / (double)0xff;
						var dest_aVar = ((dest_a == 0) ? 1 : dest_a) / (double)0xff;

						if (mask[maskOffset + k] < 0xff)
						{
							source_a = (byte)((source_a * mask[maskOffset + k] + 0xff) >> 8);
						}

						if (2.0 * source_rVar < source_aVar)
						{
							dest_rVar = dest_rVar * (source_aVar + (1 - dest_rVar / dest_aVar) * (2.0 * source_rVar - source_aVar)) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}
						else if (8 * dest_rVar <= dest_aVar)
						{
							dest_rVar = dest_rVar * (source_aVar + (1 - dest_rVar / dest_aVar) * (2.0 * source_rVar - source_aVar) * (3 - (8 * dest_rVar) / dest_aVar)) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}
						else
						{
							dest_rVar = dest_rVar * source_aVar + (Math.Sqrt((dest_rVar / dest_aVar)) * dest_aVar - dest_rVar) * (2.0 * source_rVar - source_aVar) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}

						if (2.0 * source_gVar < source_aVar)
						{
							dest_gVar = dest_gVar * (source_aVar + (1 - dest_gVar / dest_aVar) * (2.0 * source_gVar - source_aVar)) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}
						else if (8 * dest_gVar <= dest_aVar)
						{
							dest_gVar = dest_gVar * (source_aVar + (1 - dest_gVar / dest_aVar) * (2.0 * source_gVar - source_aVar) * (3 - (8 * dest_gVar) / dest_aVar)) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}
						else
						{
							dest_gVar = dest_gVar * source_aVar + (Math.Sqrt((dest_gVar / dest_aVar)) * dest_aVar - dest_gVar) * (2.0 * source_gVar - source_aVar) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}

						if (2.0 * source_bVar < source_aVar)
						{
							dest_bVar = dest_bVar * (source_aVar + (1 - dest_bVar / dest_aVar) * (2.0 * source_bVar - source_aVar)) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}
						else if (8 * dest_bVar <= dest_aVar)
						{
							dest_bVar = dest_bVar * (source_aVar + (1 - dest_bVar / dest_aVar) * (2.0 * source_bVar - source_aVar) * (3 - (8 * dest_bVar) / dest_aVar)) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}
						else
						{
							dest_bVar = dest_bVar * source_aVar + (Math.Sqrt((dest_bVar / dest_aVar)) * dest_aVar - dest_bVar) * (2.0 * source_bVar - source_aVar) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}

						dest_r = (byte)(dest_rVar * 0xff + 0.5);
						dest_g = (byte)(dest_gVar * 0xff + 0.5);
						dest_b = (byte)(dest_bVar * 0xff + 0.5);
						dest_a = (byte)(source_a + dest_a - (source_a * dest_a + 0xff >> 8));
						// The bytes are written back in the R, G, B, A order they were read, which
						// keeps the buffer's layout.
						destination[destinationOffset + (4 * k)] = dest_r;
						destination[destinationOffset + (4 * k) + 1] = dest_g;
						destination[destinationOffset + (4 * k) + 2] = dest_b;
						destination[destinationOffset + (4 * k) + 3] = dest_a;
					}
				}
			}
		}

		/// <summary>
		/// Applies one packed ARGB color to a 4-byte R,G,B,A buffer. The color is unpacked from
		/// ARGB bit positions once. The destination is addressed by byte, with pixel i at
		/// destinationOffset + 4i.
		/// </summary>
		internal override void EnableStore(
			byte[] destination,
			int destinationOffset,
			int count,
			int color,
			byte[] mask,
			int maskOffset
            )
		{
			byte dest_a, dest_r, dest_g, dest_b;
			byte color_a = (byte)((color >> 24) & 0xff);
			byte color_r = (byte)((color >> 16) & 0xff);
			byte color_g = (byte)((color >> 8) & 0xff);
			byte color_b = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var color1Var = (color_r * mask[maskOffset + i]) / (double)0xfe01;
					var color2Var = (color_g * mask[maskOffset + i]) / (double)0xfe01;
					var color3Var = (color_b * mask[maskOffset + i]) / (double)0xfe01;
					var alphaVar = (color_a * mask[maskOffset + i]) / (double)0xfe01;

					if (alphaVar > 0)
					{
						dest_r = destination[destinationOffset + (4 * i)];
						dest_g = destination[destinationOffset + (4 * i) + 1];
						dest_b = destination[destinationOffset + (4 * i) + 2];
						dest_a = destination[destinationOffset + (4 * i) + 3];
						var dest_rVar = dest_r / (double)0xff;
						var dest_gVar = dest_g / (double)0xff;
						var dest_bVar = dest_b / (double)0xff;
						var dest_aVar = ((dest_a == 0) ? 1 : dest_a) / (double)0xff;

						byte source_a = color_a;
						if (mask[maskOffset + i] < 0xff)
						{
							source_a = (byte)((color_a * mask[maskOffset + i] + 0xff) >> 8);
						}

						if (2.0 * color1Var < alphaVar)
						{
							dest_rVar = dest_rVar * (alphaVar + (1 - dest_rVar / dest_aVar) * (2.0 * color1Var - alphaVar)) + color1Var * (1.0 - dest_aVar) + dest_rVar * (1.0 - alphaVar);
						}
						else if (8 * dest_rVar <= dest_aVar)
						{
							dest_rVar = dest_rVar * (alphaVar + (1 - dest_rVar / dest_aVar) * (2.0 * color1Var - alphaVar) * (3 - (8 * dest_rVar) / dest_aVar)) + color1Var * (1.0 - dest_aVar) + dest_rVar * (1.0 - alphaVar);
						}
						else
						{
							dest_rVar = dest_rVar * alphaVar + (Math.Sqrt((dest_rVar / dest_aVar)) * dest_aVar - dest_rVar) * (2.0 * color1Var - alphaVar) + color1Var * (1.0 - dest_aVar) + dest_rVar * (1.0 - alphaVar);
						}

						if (2.0 * color2Var < alphaVar)
						{
							dest_gVar = dest_gVar * (alphaVar + (1 - dest_gVar / dest_aVar) * (2.0 * color2Var - alphaVar)) + color2Var * (1.0 - dest_aVar) + dest_gVar * (1.0 - alphaVar);
						}
						else if (8 * dest_gVar <= dest_aVar)
						{
							dest_gVar = dest_gVar * (alphaVar + (1 - dest_gVar / dest_aVar) * (2.0 * color2Var - alphaVar) * (3 - (8 * dest_gVar) / dest_aVar)) + color2Var * (1.0 - dest_aVar) + dest_gVar * (1.0 - alphaVar);
						}
						else
						{
							dest_gVar = dest_gVar * alphaVar + (Math.Sqrt((dest_gVar / dest_aVar)) * dest_aVar - dest_gVar) * (2.0 * color2Var - alphaVar) + color2Var * (1.0 - dest_aVar) + dest_gVar * (1.0 - alphaVar);
						}

						if (2.0 * color3Var < alphaVar)
						{
							dest_bVar = dest_bVar * (alphaVar + (1 - dest_bVar / dest_aVar) * (2.0 * color3Var - alphaVar)) + color3Var * (1.0 - dest_aVar) + dest_bVar * (1.0 - alphaVar);
						}
						else if (8 * dest_bVar <= dest_aVar)
						{
							dest_bVar = dest_bVar * (alphaVar + (1 - dest_bVar / dest_aVar) * (2.0 * color3Var - alphaVar) * (3 - (8 * dest_bVar) / dest_aVar)) + color3Var * (1.0 - dest_aVar) + dest_bVar * (1.0 - alphaVar);
						}
						else
						{
							dest_bVar = dest_bVar * alphaVar + (Math.Sqrt((dest_bVar / dest_aVar)) * dest_aVar - dest_bVar) * (2.0 * color3Var - alphaVar) + color3Var * (1.0 - dest_aVar) + dest_bVar * (1.0 - alphaVar);
						}

						dest_r = (byte)(dest_rVar * 0xff + 0.5);
						dest_g = (byte)(dest_gVar * 0xff + 0.5);
						dest_b = (byte)(dest_bVar * 0xff + 0.5);
						dest_a = (byte)(source_a + dest_a - (source_a * dest_a + 0xff >> 8));
						destination[destinationOffset + (4 * i)] = dest_r;
						destination[destinationOffset + (4 * i) + 1] = dest_g;
						destination[destinationOffset + (4 * i) + 2] = dest_b;
						destination[destinationOffset + (4 * i) + 3] = dest_a;
					}
				}
			}
		}

		/// <summary>
		/// Blends a 4-byte R,G,B,A source into a 3-byte R,G,B destination that has no alpha
		/// channel. Pixel k sits at sourceOffset + 4k and destinationOffset + 3k, with one mask
		/// byte per pixel.
		/// </summary>
		internal override void SaveMenu(
			byte[] destination,
			int destinationOffset,
			int count,
			byte[] source,
			int sourceOffset,
			byte[] mask,
			int maskOffset
            )
		{
			byte dest_a, dest_r, dest_g, dest_b;

			for (int k = 0; k < count; k++)
			{
				if (mask[maskOffset + k] != 0)
				{
					byte source_r = source[sourceOffset + (4 * k)];
					byte source_g = source[sourceOffset + (4 * k) + 1];
					byte source_b = source[sourceOffset + (4 * k) + 2];
					byte source_a = source[sourceOffset + (4 * k) + 3];

					var source_rVar = (source_r * mask[maskOffset + k]) / (double)0xfe01;
					var source_gVar = (source_g * mask[maskOffset + k]) / (double)0xfe01;
					var source_bVar = (source_b * mask[maskOffset + k]) / (double)0xfe01;
					var source_aVar = (source_a * mask[maskOffset + k]) / (double)0xfe01;

					if (source_aVar > 0)
					{
						dest_r = destination[destinationOffset + (3 * k)];
						dest_g = destination[destinationOffset + (3 * k) + 1];
						dest_b = destination[destinationOffset + (3 * k) + 2];
						// The destination is treated as opaque, so dest_aVar is 1. The Sc·(1 − Da)
						// term then drops out and Dc/Da equals Dc.
						dest_a = 0xff;
						var dest_rVar = dest_r / (double)0xff;
						var dest_gVar = dest_g / (double)0xff;
						var dest_bVar = dest_b / (double)0xff;
						var dest_aVar = ((dest_a == 0) ? 1 : dest_a) / (double)0xff;

						if (mask[maskOffset + k] < 0xff)
						{
							source_a = (byte)((source_a * mask[maskOffset + k] + 0xff) >> 8);
						}

						if (2.0 * source_rVar < source_aVar)
						{
							dest_rVar = dest_rVar * (source_aVar + (1 - dest_rVar / dest_aVar) * (2.0 * source_rVar - source_aVar)) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}
						else if (8 * dest_rVar <= dest_aVar)
						{
							dest_rVar = dest_rVar * (source_aVar + (1 - dest_rVar / dest_aVar) * (2.0 * source_rVar - source_aVar) * (3 - (8 * dest_rVar) / dest_aVar)) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}
						else
						{
							dest_rVar = dest_rVar * source_aVar + (Math.Sqrt((dest_rVar / dest_aVar)) * dest_aVar - dest_rVar) * (2.0 * source_rVar - source_aVar) + source_rVar * (1.0 - dest_aVar) + dest_rVar * (1.0 - source_aVar);
						}

						if (2.0 * source_gVar < source_aVar)
						{
							dest_gVar = dest_gVar * (source_aVar + (1 - dest_gVar / dest_aVar) * (2.0 * source_gVar - source_aVar)) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}
						else if (8 * dest_gVar <= dest_aVar)
						{
							dest_gVar = dest_gVar * (source_aVar + (1 - dest_gVar / dest_aVar) * (2.0 * source_gVar - source_aVar) * (3 - (8 * dest_gVar) / dest_aVar)) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}
						else
						{
							dest_gVar = dest_gVar * source_aVar + (Math.Sqrt((dest_gVar / dest_aVar)) * dest_aVar - dest_gVar) * (2.0 * source_gVar - source_aVar) + source_gVar * (1.0 - dest_aVar) + dest_gVar * (1.0 - source_aVar);
						}

						if (2.0 * source_bVar < source_aVar)
						{
							dest_bVar = dest_bVar * (source_aVar + (1 - dest_bVar / dest_aVar) * (2.0 * source_bVar - source_aVar)) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}
						else if (8 * dest_bVar <= dest_aVar)
						{
							dest_bVar = dest_bVar * (source_aVar + (1 - dest_bVar / dest_aVar) * (2.0 * source_bVar - source_aVar) * (3 - (8 * dest_bVar) / dest_aVar)) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}
						else
						{
							dest_bVar = dest_bVar * source_aVar + (Math.Sqrt((dest_bVar / dest_aVar)) * dest_aVar - dest_bVar) * (2.0 * source_bVar - source_aVar) + source_bVar * (1.0 - dest_aVar) + dest_bVar * (1.0 - source_aVar);
						}

						dest_r = (byte)(dest_rVar * 0xff + 0.5);
						dest_g = (byte)(dest_gVar * 0xff + 0.5);
						dest_b = (byte)(dest_bVar * 0xff + 0.5);
						// Only the three color bytes are written, since the 3-byte pixel has no
						// alpha byte to update.
						destination[destinationOffset + (3 * k)] = dest_r;
						destination[destinationOffset + (3 * k) + 1] = dest_g;
						destination[destinationOffset + (3 * k) + 2] = dest_b;
					}
				}
			}
		}

		#endregion
	}
}
