/*
 * Keeps a small pool of reusable mask surfaces, and provides per-pixel blend routines that
 * composite a source row or one solid colour onto a destination row through an 8-bit coverage
 * mask. ServerCollection hands out the smallest pooled surface whose mask bounds cover a requested
 * size and removes it from the pool; surfaces are taken back only while fewer than eight are
 * pooled. CommandAttribute declares one virtual routine per pixel layout, and every base version
 * throws NotSupportedException except one, which does nothing. MethodSite overrides all ten with
 * the same blend formula. Each routine walks count pixels, scales source alpha by the mask, skips
 * pixels left at zero coverage or alpha, and writes the blended result back in place.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
internal class ServerCollection
{
	/// <summary>
	/// Pool contents. Because this is a HashSet, adding a surface that is already pooled leaves the
	/// set unchanged, and its enumeration order is not defined.
	/// </summary>
	private HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface> surfaces;

	// _________________________________________________________________________________________
	internal ServerCollection()
	{
		// The pool starts empty, so HideCondition returns null until surfaces are handed back
		// through DisconnectDomain.
		surfaces = new HashSet<MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface>();
	}

	// _________________________________________________________________________________________
	internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface HideCondition(int width, int height)
	{
		// Best-fit lookup: it scans every pooled surface and keeps the smallest-area one whose
		// MaskBounds are at least width by height. That surface is removed so it is not handed out
		// twice. The method returns null when the pool is empty or nothing is large enough.
		// Example: with a pool of 100x100, 50x80 and 64x64 and a request of 40x60, the areas are
		// 10000, 4000 and 4096, so the 50x80 surface is returned.
		if (this.surfaces.Count == 0)
		{
			return null;
		}

		// Starts at int.MaxValue so that the first fitting surface with a smaller area replaces
		// it. The strict < below keeps the first of several equal-area candidates in whatever
		// order the set enumerates them.
		var smallestArea = int.MaxValue;
		MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface bestSurface = null;

		foreach (var surface in this.surfaces)
		{
			var surfaceWidth = surface.MaskBounds.Width;
			var surfaceHeight = surface.MaskBounds.Height;
			// Both dimensions must fit. A wide but short surface is skipped even if its total area
			// exceeds the request.
			if (surfaceWidth >= width && surfaceHeight >= height)
			{
				if (surfaceWidth * surfaceHeight < smallestArea)
				{
					bestSurface = surface;
					smallestArea = surfaceWidth * surfaceHeight;
				}
			}
		}

		// Only a matching surface is removed; when nothing fits, the pool is left as it was.
		if (bestSurface != null)
		{
			this.surfaces.Remove(bestSurface);
		}

		return bestSurface;
	}

	// _________________________________________________________________________________________
	internal void DisconnectDomain(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
	{
		// Return path for surfaces: a surface is kept only while fewer than eight are pooled.
		// Since this is the only place that adds to the pool, the pool never holds more than
		// eight, and extra surfaces are not retained.
		if (this.surfaces.Count < 8)
		{
			this.surfaces.Add(surface);
		}
	}
}

/// <summary>
/// Base for the blend routines. Each overload takes a destination array with a start offset, a
/// pixel count, either a source array with its offset or one packed colour int, and a mask array
/// with its offset. Every overload here throws NotSupportedException except EnablePackage with a
/// colour, whose empty body leaves destination unchanged. A subclass must therefore override each
/// layout it is used with.
/// </summary>
internal class CommandAttribute
{
	// _________________________________________________________________________________________
	internal virtual void GenerateDockingPane(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void GenerateDockingPane(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void GenerateDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void GenerateDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void HideCondition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void HideCondition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void DisconnectDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void DisconnectDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void EnablePackage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		throw new NotSupportedException();
	}

	// _________________________________________________________________________________________
	internal virtual void EnablePackage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{

	}
}

/// <summary>
/// Implements all ten routines with one per-channel blend. For a channel value Sc with alpha Sa
/// over Dc with alpha Da: when Sc*Da + Dc*Sa &lt;= Sa*Da, the result is Sc*(255-Da) + Dc*(255-Sa).
/// Otherwise Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc plus 255 for rounding is added to that. The 16-bit sum
/// is shifted right by 8 to give a byte. This has the form of the color-burn compositing formula on
/// premultiplied channels.
/// </summary>
internal class MethodSite : CommandAttribute
{
	// _________________________________________________________________________________________
	internal override void GenerateDockingPane(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		// Packed ints, one per pixel in both source and destination: bits 24-31 hold alpha, 16-23
		// red, 8-15 green and 0-7 blue. The mask holds one byte per pixel.
		byte dstAlpha;
		byte dstRed;
		byte dstGreen;
		byte dstBlue;

		byte srcAlpha;
		byte srcRed;
		byte srcGreen;
		byte srcBlue;

		for (var i = 0; i < count; i++)
		{
			// A mask value of 0 leaves the pixel untouched, without reading source or destination.
			if (mask[maskOffset + i] != 0)
			{
				// The & 0xff after each shift removes the sign bits that an arithmetic right shift
				// copies in when alpha is 128 or more and the int is negative.
				srcAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
				srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
				srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
				srcBlue = (byte)(source[sourceOffset + i] & 0xff);

				// Partial coverage scales alpha as (a*m + 255) >> 8. With a = 255 and m = 128 that
				// is (32640 + 255) >> 8 = 128. A mask of 255 keeps alpha unchanged.
				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				// Scaling never turns a nonzero alpha into 0, because a*m + 255 >= 256 whenever
				// both are at least 1. So this test only skips pixels whose own alpha is 0.
				if (srcAlpha != 0)
				{
					// The destination is unpacked only once the pixel is known to change.
					dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
					dstRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
					dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
					dstBlue = (byte)(destination[destinationOffset + i] & 0xff);

					// 255 - Da and 255 - Sa weight the part of each layer that the other does not
					// cover.
					var temp_a_invert = (byte)(0xff - dstAlpha);
					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstRed * srcAlpha);
					var temp_g1 = (dstGreen * srcAlpha);
					var temp_b1 = (dstBlue * srcAlpha);

					var temp_r2 = (srcRed * dstAlpha);
					var temp_g2 = (srcGreen * dstAlpha);
					var temp_b2 = (srcBlue * dstAlpha);

					// Sa*Da is the threshold that selects between the two branches of the channel
					// formula.
					var temp_ta = (srcAlpha * dstAlpha);

					// The srcRed == 0 test keeps the second branch from dividing by zero, and
					// Math.Min caps the sum at 0xffff so the shifted value fits a byte. Opaque
					// example with Sc = 128 and Dc = 200: 32640 + 51000 = 83640 > 65025, so
					// 255*18615/128 = 37084, plus 255 gives 37339, and >> 8 gives 145. With Dc =
					// 64 the sum is 48960 <= 65025 and both weights are 0, giving 0.
					var pA = (byte)(((srcRed == 0 || (temp_r2 + temp_r1) <= temp_ta) ? ((srcRed * temp_a_invert) + (dstRed * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcRed + (srcRed * temp_a_invert) + (dstRed * temp_t_invert) + 0xff, 0xffff)) >> 8);
					var pB = (byte)(((srcGreen == 0 || (temp_g2 + temp_g1) <= temp_ta) ? ((srcGreen * temp_a_invert) + (dstGreen * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_g2 + temp_g1) - temp_ta)) / srcGreen + (srcGreen * temp_a_invert) + (dstGreen * temp_t_invert) + 0xff, 0xffff)) >> 8);
					var pC = (byte)(((srcBlue == 0 || (temp_b2 + temp_b1) <= temp_ta) ? ((srcBlue * temp_a_invert) + (dstBlue * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_b2 + temp_b1) - temp_ta)) / srcBlue + (srcBlue * temp_a_invert) + (dstBlue * temp_t_invert) + 0xff, 0xffff)) >> 8);
					// Alpha is Sa + Da - round(Sa*Da/255). With Sa = 128 over Da = 255 the result
					// is 383 - 128 = 255; over an empty pixel (Da = 0) it is 128.
					var pD = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

					// Repacks the channels into the same ARGB bit layout they were read from.
					destination[destinationOffset + i] = (pD << 24) | (pA << 16) | (pB << 8) | pC;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void GenerateDockingPane(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// Solid-colour variant. The colour uses the same ARGB int layout, and its red, green and
		// blue are unpacked once before the loop.
		byte dstAlpha;
		byte dstRed;
		byte dstGreen;
		byte dstBlue;

		byte srcAlpha;

		var srcRed = (byte)((color >> 16) & 0xff);
		var srcGreen = (byte)((color >> 8) & 0xff);
		var srcBlue = (byte)(color & 0xff);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				// Alpha is re-read from color for every pixel because the mask scaling below
				// overwrites srcAlpha, and the next pixel must start from the unscaled value.
				srcAlpha = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
					dstRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
					dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
					dstBlue = (byte)(destination[destinationOffset + i] & 0xff);

					var temp_a_invert = (byte)(0xff - dstAlpha);
					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstRed * srcAlpha);
					var temp_g1 = (dstGreen * srcAlpha);
					var temp_b1 = (dstBlue * srcAlpha);

					var temp_r2 = (srcRed * dstAlpha);
					var temp_g2 = (srcGreen * dstAlpha);
					var temp_b2 = (srcBlue * dstAlpha);

					var temp_ta = (srcAlpha * dstAlpha);

					// Same channel formula and guards as the source-row overload; only the source
					// channels stay constant across the row.
					var pA = (byte)(((srcRed == 0 || (temp_r2 + temp_r1) <= temp_ta) ? ((srcRed * temp_a_invert) + (dstRed * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcRed + (srcRed * temp_a_invert) + (dstRed * temp_t_invert) + 0xff, 0xffff)) >> 8);
					var pB = (byte)(((srcGreen == 0 || (temp_g2 + temp_g1) <= temp_ta) ? ((srcGreen * temp_a_invert) + (dstGreen * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_g2 + temp_g1) - temp_ta)) / srcGreen + (srcGreen * temp_a_invert) + (dstGreen * temp_t_invert) + 0xff, 0xffff)) >> 8);
					var pC = (byte)(((srcBlue == 0 || (temp_b2 + temp_b1) <= temp_ta) ? ((srcBlue * temp_a_invert) + (dstBlue * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_b2 + temp_b1) - temp_ta)) / srcBlue + (srcBlue * temp_a_invert) + (dstBlue * temp_t_invert) + 0xff, 0xffff)) >> 8);
					var pD = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

					destination[destinationOffset + i] = (pD << 24) | (pA << 16) | (pB << 8) | pC;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void GenerateDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		// Byte layout: four bytes per pixel in red, green, blue, alpha order, so pixel i starts at
		// offset + i*4 in both source and destination. The mask is still indexed by i alone.
		byte dstAlpha;
		byte dstRed;
		byte dstGreen;
		byte dstBlue;

		byte srcAlpha;
		byte srcRed;
		byte srcGreen;
		byte srcBlue;

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				srcRed = source[sourceOffset + i * 4];
				srcGreen = source[sourceOffset + i * 4 + 1];
				srcBlue = source[sourceOffset + i * 4 + 2];
				srcAlpha = source[sourceOffset + i * 4 + 3];

				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstRed = destination[destinationOffset + i * 4];
					dstGreen = destination[destinationOffset + i * 4 + 1];
					dstBlue = destination[destinationOffset + i * 4 + 2];
					dstAlpha = destination[destinationOffset + i * 4 + 3];

					var temp_a_invert = (byte)(0xff - dstAlpha);
					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstRed * srcAlpha);
					var temp_g1 = (dstGreen * srcAlpha);
					var temp_b1 = (dstBlue * srcAlpha);

					var temp_r2 = (srcRed * dstAlpha);
					var temp_g2 = (srcGreen * dstAlpha);
					var temp_b2 = (srcBlue * dstAlpha);

					var temp_ta = (srcAlpha * dstAlpha);

					// Results overwrite the dst locals. Green, blue and alpha are computed from
					// temps and their own original values, so reusing the locals does not feed a
					// new channel into a later one.
					dstRed = (byte)(((srcRed == 0 || (temp_r2 + temp_r1) <= temp_ta) ? ((srcRed * temp_a_invert) + (dstRed * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcRed + (srcRed * temp_a_invert) + (dstRed * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstGreen = (byte)(((srcGreen == 0 || (temp_g2 + temp_g1) <= temp_ta) ? ((srcGreen * temp_a_invert) + (dstGreen * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_g2 + temp_g1) - temp_ta)) / srcGreen + (srcGreen * temp_a_invert) + (dstGreen * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstBlue = (byte)(((srcBlue == 0 || (temp_b2 + temp_b1) <= temp_ta) ? ((srcBlue * temp_a_invert) + (dstBlue * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_b2 + temp_b1) - temp_ta)) / srcBlue + (srcBlue * temp_a_invert) + (dstBlue * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

					destination[destinationOffset + i * 4] = dstRed;
					destination[destinationOffset + i * 4 + 1] = dstGreen;
					destination[destinationOffset + i * 4 + 2] = dstBlue;
					destination[destinationOffset + i * 4 + 3] = dstAlpha;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void GenerateDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// Colour over 4-byte pixels. The colour arrives as an ARGB int but is written back in red,
		// green, blue, alpha byte order.
		byte dstAlpha;
		byte dstRed;
		byte dstGreen;
		byte dstBlue;

		byte srcAlpha;

		var srcRed = (byte)((color >> 16) & 0xff);
		var srcGreen = (byte)((color >> 8) & 0xff);
		var srcBlue = (byte)(color & 0xff);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				// Reset for every pixel for the same reason as in the int overload.
				srcAlpha = (byte)((color >> 24) & 0xff);
				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstRed = destination[destinationOffset + i * 4];
					dstGreen = destination[destinationOffset + i * 4 + 1];
					dstBlue = destination[destinationOffset + i * 4 + 2];
					dstAlpha = destination[destinationOffset + i * 4 + 3];

					var temp_a_invert = (byte)(0xff - dstAlpha);
					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstRed * srcAlpha);
					var temp_g1 = (dstGreen * srcAlpha);
					var temp_b1 = (dstBlue * srcAlpha);

					var temp_r2 = (srcRed * dstAlpha);
					var temp_g2 = (srcGreen * dstAlpha);
					var temp_b2 = (srcBlue * dstAlpha);

					var temp_ta = (srcAlpha * dstAlpha);

					dstRed = (byte)(((srcRed == 0 || (temp_r2 + temp_r1) <= temp_ta) ? ((srcRed * temp_a_invert) + (dstRed * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcRed + (srcRed * temp_a_invert) + (dstRed * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstGreen = (byte)(((srcGreen == 0 || (temp_g2 + temp_g1) <= temp_ta) ? ((srcGreen * temp_a_invert) + (dstGreen * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_g2 + temp_g1) - temp_ta)) / srcGreen + (srcGreen * temp_a_invert) + (dstGreen * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstBlue = (byte)(((srcBlue == 0 || (temp_b2 + temp_b1) <= temp_ta) ? ((srcBlue * temp_a_invert) + (dstBlue * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_b2 + temp_b1) - temp_ta)) / srcBlue + (srcBlue * temp_a_invert) + (dstBlue * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

					destination[destinationOffset + i * 4] = dstRed;
					destination[destinationOffset + i * 4 + 1] = dstGreen;
					destination[destinationOffset + i * 4 + 2] = dstBlue;
					destination[destinationOffset + i * 4 + 3] = dstAlpha;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void EnablePackage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		// The destination is 3 bytes per pixel (red, green, blue at offset + i*3) and is treated
		// as opaque through the constant dstAlpha of 255. The source stays 4-byte RGBA at offset +
		// i*4. No alpha is written back.
		const byte dstAlpha = 0xff;

		byte dstRed;
		byte dstGreen;
		byte dstBlue;

		byte srcAlpha;
		byte srcRed;
		byte srcGreen;
		byte srcBlue;

		// With Da fixed at 255 this weight is 0, so the Sc*(255 - Da) terms drop out of every
		// result.
		var temp_a_invert = (byte)(0xff - dstAlpha);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				srcRed = source[sourceOffset + i * 4];
				srcGreen = source[sourceOffset + i * 4 + 1];
				srcBlue = source[sourceOffset + i * 4 + 2];
				srcAlpha = source[sourceOffset + i * 4 + 3];

				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstRed = destination[destinationOffset + i * 3];
					dstGreen = destination[destinationOffset + i * 3 + 1];
					dstBlue = destination[destinationOffset + i * 3 + 2];

					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstRed * srcAlpha);
					var temp_g1 = (dstGreen * srcAlpha);
					var temp_b1 = (dstBlue * srcAlpha);

					var temp_r2 = (srcRed * dstAlpha);
					var temp_g2 = (srcGreen * dstAlpha);
					var temp_b2 = (srcBlue * dstAlpha);

					var temp_ta = (srcAlpha * dstAlpha);

					// No srcRed == 0 test is needed here. With Da = 255 and Sc = 0 the left side
					// is Dc*Sa, which never exceeds 255*Sa, so the first branch is taken and the
					// division is never reached.
					dstRed = (byte)((((temp_r2 + temp_r1) <= temp_ta) ? ((srcRed * temp_a_invert) + (dstRed * temp_t_invert)) : ((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcRed + (srcRed * temp_a_invert) + (dstRed * temp_t_invert) + 0xff)) >> 8);
					dstGreen = (byte)((((temp_g2 + temp_g1) <= temp_ta) ? ((srcGreen * temp_a_invert) + (dstGreen * temp_t_invert)) : ((srcAlpha * ((temp_g2 + temp_g1) - temp_ta)) / srcGreen + (srcGreen * temp_a_invert) + (dstGreen * temp_t_invert) + 0xff)) >> 8);
					dstBlue = (byte)((((temp_b2 + temp_b1) <= temp_ta) ? ((srcBlue * temp_a_invert) + (dstBlue * temp_t_invert)) : ((srcAlpha * ((temp_b2 + temp_b1) - temp_ta)) / srcBlue + (srcBlue * temp_a_invert) + (dstBlue * temp_t_invert) + 0xff)) >> 8);

					destination[destinationOffset + i * 3] = dstRed;
					destination[destinationOffset + i * 3 + 1] = dstGreen;
					destination[destinationOffset + i * 3 + 2] = dstBlue;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void EnablePackage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// Solid colour over 3-byte opaque pixels. Unlike the other colour overloads, all four
		// channels are unpacked inside the loop because partial coverage scales each of them.
		const byte dstAlpha = 0xff;
		byte dstRed;
		byte dstGreen;
		byte dstBlue;

		byte srcAlpha;
		byte srcRed;
		byte srcGreen;
		byte srcBlue;

		var temp_a_invert = (byte)(0xff - dstAlpha);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				srcAlpha = (byte)((color >> 24) & 0xff);
				srcRed = (byte)((color >> 16) & 0xff);
				srcGreen = (byte)((color >> 8) & 0xff);
				srcBlue = (byte)(color & 0xff);
				// Partial coverage scales red, green and blue as well as alpha, each by (c*m +
				// 255) >> 8. A channel that starts at 0 stays 0, so the zero-divisor argument of
				// the source overload still holds.
				if (mask[maskOffset + i] < 0x00ff)
				{
					srcRed = (byte)((srcRed * mask[maskOffset + i] + 0xff) >> 8);
					srcGreen = (byte)((srcGreen * mask[maskOffset + i] + 0xff) >> 8);
					srcBlue = (byte)((srcBlue * mask[maskOffset + i] + 0xff) >> 8);
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstRed = destination[destinationOffset + i * 3];
					dstGreen = destination[destinationOffset + i * 3 + 1];
					dstBlue = destination[destinationOffset + i * 3 + 2];

					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstRed * srcAlpha);
					var temp_g1 = (dstGreen * srcAlpha);
					var temp_b1 = (dstBlue * srcAlpha);
					var temp_r2 = (srcRed * dstAlpha);
					var temp_g2 = (srcGreen * dstAlpha);
					var temp_b2 = (srcBlue * dstAlpha);
					var temp_ta = (srcAlpha * dstAlpha);

					dstRed = (byte)((((temp_r2 + temp_r1) <= temp_ta) ? ((srcRed * temp_a_invert) + (dstRed * temp_t_invert)) : ((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcRed + (srcRed * temp_a_invert) + (dstRed * temp_t_invert) + 0xff)) >> 8);
					dstGreen = (byte)((((temp_g2 + temp_g1) <= temp_ta) ? ((srcGreen * temp_a_invert) + (dstGreen * temp_t_invert)) : ((srcAlpha * ((temp_g2 + temp_g1) - temp_ta)) / srcGreen + (srcGreen * temp_a_invert) + (dstGreen * temp_t_invert) + 0xff)) >> 8);
					dstBlue = (byte)((((temp_b2 + temp_b1) <= temp_ta) ? ((srcBlue * temp_a_invert) + (dstBlue * temp_t_invert)) : ((srcAlpha * ((temp_b2 + temp_b1) - temp_ta)) / srcBlue + (srcBlue * temp_a_invert) + (dstBlue * temp_t_invert) + 0xff)) >> 8);

					destination[destinationOffset + i * 3] = dstRed;
					destination[destinationOffset + i * 3 + 1] = dstGreen;
					destination[destinationOffset + i * 3 + 2] = dstBlue;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void HideCondition(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		// Gray pixels: the source holds gray then alpha, two bytes per pixel at offset + i*2. The
		// destination holds one opaque gray byte per pixel at offset + i, with Da fixed at 255 as
		// in the 3-byte routines.
		const byte dstAlpha = 0xff;
		byte dstGray;

		byte srcAlpha;
		byte srcGray;

		var temp_a_invert = (byte)(0xff - dstAlpha);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				srcGray = source[sourceOffset + i * 2];
				srcAlpha = source[sourceOffset + i * 2 + 1];

				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstGray = destination[destinationOffset + i];

					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstGray * srcAlpha);

					var temp_r2 = (srcGray * dstAlpha);

					var temp_ta = (srcAlpha * dstAlpha);

					// Single-channel form of the opaque-destination formula. With srcGray = 0, the
					// left side dstGray*Sa stays at or below 255*Sa, so the dividing branch is not
					// taken.
					dstGray = (byte)((((temp_r2 + temp_r1) <= temp_ta) ? ((srcGray * temp_a_invert) + (dstGray * temp_t_invert)) : ((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcGray + (srcGray * temp_a_invert) + (dstGray * temp_t_invert) + 0xff)) >> 8);

					destination[destinationOffset + i] = dstGray;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void HideCondition(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// The colour here is a gray-alpha value: gray in bits 0-7 and alpha in bits 8-15. Higher
		// bits are ignored.
		const byte dstAlpha = 0xff;
		byte dstGray;

		byte srcAlpha;
		var srcGray = (byte)(color & 0xff);

		var temp_a_invert = (byte)(0xff - dstAlpha);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				// Re-read for every pixel because mask scaling overwrites srcAlpha.
				srcAlpha = (byte)((color >> 8) & 0xff);
				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstGray = destination[destinationOffset + i];

					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstGray * srcAlpha);

					var temp_r2 = (srcGray * dstAlpha);

					var temp_ta = (srcAlpha * dstAlpha);

					dstGray = (byte)((((temp_r2 + temp_r1) <= temp_ta) ? ((srcGray * temp_a_invert) + (dstGray * temp_t_invert)) : ((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcGray + (srcGray * temp_a_invert) + (dstGray * temp_t_invert) + 0xff)) >> 8);

					destination[destinationOffset + i] = dstGray;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void DisconnectDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	{
		// Gray-alpha over gray-alpha: source and destination both use two bytes per pixel (gray,
		// then alpha) at offset + i*2. Unlike HideCondition, the destination alpha is read, used
		// in the blend and updated.
		byte dstAlpha;
		byte dstGray;

		byte srcAlpha;
		byte srcGray;

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				srcGray = source[sourceOffset + i * 2];
				srcAlpha = source[sourceOffset + i * 2 + 1];

				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstGray = destination[destinationOffset + i * 2];
					dstAlpha = destination[destinationOffset + i * 2 + 1];

					var temp_a_invert = (byte)(0xff - dstAlpha);
					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstGray * srcAlpha);
					var temp_r2 = (srcGray * dstAlpha);
					var temp_ta = (srcAlpha * dstAlpha);

					// The srcGray == 0 test and the 0xffff cap are kept here because Da varies.
					// With Sc = 0 and Dc greater than Da, Dc*Sa can exceed Sa*Da, so the dividing
					// branch would otherwise be reachable.
					dstGray = (byte)(((srcGray == 0 || (temp_r2 + temp_r1) <= temp_ta) ? ((srcGray * temp_a_invert) + (dstGray * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcGray + (srcGray * temp_a_invert) + (dstGray * temp_t_invert) + 0xff, 0xffff)) >> 8);
					dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

					destination[destinationOffset + i * 2] = dstGray;
					destination[destinationOffset + i * 2 + 1] = dstAlpha;
				}
			}
		}
	}

	// _________________________________________________________________________________________
	internal override void DisconnectDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// Solid gray-alpha colour (gray in bits 0-7, alpha in bits 8-15) over two-byte gray-alpha
		// pixels.
		byte dstAlpha;
		byte dstGray;

		byte srcAlpha;
		var srcGray = (byte)(color & 0xff);

		for (var i = 0; i < count; i++)
		{
			if (mask[maskOffset + i] != 0)
			{
				// Reset for every pixel because the scaling below overwrites it.
				srcAlpha = (byte)((color >> 8) & 0xff);
				if (mask[maskOffset + i] < 0x00ff)
				{
					srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
				}

				if (srcAlpha != 0)
				{
					dstGray = destination[destinationOffset + i * 2];
					dstAlpha = destination[destinationOffset + i * 2 + 1];

					var temp_a_invert = (byte)(0xff - dstAlpha);
					var temp_t_invert = (byte)(0xff - srcAlpha);

					var temp_r1 = (dstGray * srcAlpha);
					var temp_r2 = (srcGray * dstAlpha);
					var temp_ta = (srcAlpha * dstAlpha);

					dstGray = (byte)(((srcGray == 0 || (temp_r2 + temp_r1) <= temp_ta) ? ((srcGray * temp_a_invert) + (dstGray * temp_t_invert)) : System.Math.Min((srcAlpha * ((temp_r2 + temp_r1) - temp_ta)) / srcGray + (srcGray * temp_a_invert) + (dstGray * temp_t_invert) + 0xff, 0xffff)) >> 8);
					// Same alpha combination as in the four-channel routines, rounded with + 0xff
					// before the shift.
					dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));

					destination[destinationOffset + i * 2] = dstGray;
					destination[destinationOffset + i * 2 + 1] = dstAlpha;
				}
			}
		}
	}
}
}
