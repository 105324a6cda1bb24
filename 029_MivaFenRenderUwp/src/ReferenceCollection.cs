/*
 * Blends a source into a destination pixel by pixel under an 8-bit coverage mask, using a
 * three-branch soft-light style formula on values normalized to 0..1. The four DisableSelection
 * overloads cover packed-int and byte-array RGBA destinations, each with either a per-pixel source
 * or one constant packed color. SearchRegistry blends an RGBA byte source into a 3-byte RGB
 * destination that it treats as opaque. A zero mask byte, or a source alpha that comes out zero
 * after masking, leaves that pixel untouched. Otherwise each channel takes one of three branches,
 * the RGB results are rounded to bytes, and alpha is combined as a union of source and destination
 * coverage.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// All five overrides repeat the same per-channel branch code for red, green and blue, so a
	/// change to the formula has to be made in every copy, and in every channel, to keep the
	/// overloads giving the same results.
	/// </summary>
	internal  class ReferenceCollection : WindowEditor
		{
		public ReferenceCollection()
			{
			}

		/// <summary>
		/// Pixels are packed ints with alpha in bits 24-31, red in 16-23, green in 8-15 and blue in
		/// 0-7. Source and destination advance one int per pixel, and the mask advances one byte
		/// per pixel from maskOffset.
		/// </summary>
		internal override void DisableSelection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
			int index;
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcGreen;
			byte srcBlue;
			for (index = 0; index < count; index++)
				{
				if (mask[maskOffset + index] != 0)
					{
					srcAlpha = (byte)(source[sourceOffset + index] >> 24 & 255);
					byte srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);
					srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);
					srcBlue = (byte)(source[sourceOffset + index] & 255);
					// Dividing by 65025 (255*255) gives (channel/255)*(mask/255), so the source is
					// scaled by coverage, not by its own alpha; e.g. srcRed 255 with mask 128
					// gives 255*128/65025 ≈ 0.502.
					double sr = srcRed * mask[maskOffset + index] / 65025.0;
					double sg = srcGreen * mask[maskOffset + index] / 65025.0;
					double sb = srcBlue * mask[maskOffset + index] / 65025.0;
					double sa = srcAlpha * mask[maskOffset + index] / 65025.0;
					// sa is zero when the source alpha is zero, and the blend would then add
					// nothing, so the destination pixel is left as it is.
					if (sa > 0.0)
						{
						dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
						dstRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
						dstGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
						dstBlue = (byte)(destination[destinationOffset + index] & 255);
						double dr = dstRed / 255.0;
						double dg = dstGreen / 255.0;
						double db = dstBlue / 255.0;
						// A destination alpha of 0 is replaced by 1 (1/255 here) so that the dr/da
						// terms in the branches never divide by zero.
						double da = ((dstAlpha == 0) ? 1 : dstAlpha) / 255.0;
						// This integer reduction of alpha by coverage feeds only the output alpha;
						// sa above was already computed from the unreduced value. Example: alpha
						// 200, mask 128 gives (25600+255)>>8 = 100. At full coverage (255) the
						// alpha is kept exactly.
						if (mask[maskOffset + index] < 255)
							{
							srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
							}
						// First branch, when the source is below half its alpha: with sr 0.25, sa
						// 1, dr 0.5, da 1 the result is 0.5*(1 + 0.5*(0.5-1)) = 0.375, darker than
						// the destination.
						if (2.0 * sr < sa)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else if (8.0 * dr <= da)
							{
							// Second branch, for a light source over a dark destination (dr at
							// most da/8): with sr 0.75, sa 1, dr 0.1, da 1 it gives 0.1*(1 +
							// 0.9*0.5*(3-0.8)) = 0.199.
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa) * (3.0 - 8.0 * dr / da)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else
							{
							// Third branch, for a light source over a lighter destination, uses a
							// square root: with sr 0.75, sa 1, dr 0.25, da 1 it gives 0.25 +
							// (0.5-0.25)*0.5 = 0.375.
							dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * sr - sa) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						// Green and blue go through the same three branches with their own values
						// and share sa and da with red.
						if (2.0 * sg < sa)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else if (8.0 * dg <= da)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa) * (3.0 - 8.0 * dg / da)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else
							{
							dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * sg - sa) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						if (2.0 * sb < sa)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else if (8.0 * db <= da)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa) * (3.0 - 8.0 * db / da)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else
							{
							db = db * sa + (Math.Sqrt(db / da) * da - db) * (2.0 * sb - sa) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						// Adding 0.5 before the cast rounds to the nearest byte; e.g. 0.375*255 +
						// 0.5 = 96.125 becomes 96.
						dstRed = (byte)(dr * 255.0 + 0.5);
						dstGreen = (byte)(dg * 255.0 + 0.5);
						dstBlue = (byte)(db * 255.0 + 0.5);
						// Output alpha is a + b - a*b/256, rounded up, the union of both
						// coverages; e.g. source 100 and destination 200 give 300 -
						// ((20000+255)>>8) = 300 - 79 = 221.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// Adding the shifted bytes works like a bitwise OR because the fields do
						// not overlap. An alpha of 128 or more makes the packed int negative.
						destination[destinationOffset + index] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
						}
					}
				}
			}

		/// <summary>
		/// Constant-color form of the packed-int overload. The color is unpacked once before the
		/// loop, and only the mask varies per pixel.
		/// </summary>
		internal override void DisableSelection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{

			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			int index;
			byte srcAlpha = (byte)(color >> 24 & 255);
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			for (index = 0; index < count; index++)
				{
				if (mask[maskOffset + index] != 0)
					{
					double sr = srcRed * mask[maskOffset + index] / 65025.0;
					double sg = srcGreen * mask[maskOffset + index] / 65025.0;
					double sb = srcBlue * mask[maskOffset + index] / 65025.0;
					double sa = srcAlpha * mask[maskOffset + index] / 65025.0;
					if (sa > 0.0)
						{
						dstAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
						dstRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
						dstGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
						dstBlue = (byte)(destination[destinationOffset + index] & 255);
						double dr = dstRed / 255.0;
						double dg = dstGreen / 255.0;
						double db = dstBlue / 255.0;
						double da = ((dstAlpha == 0) ? 1 : dstAlpha) / 255.0;
						// The masked alpha goes into its own local because srcAlpha is shared by
						// every pixel in the loop; reducing srcAlpha itself would carry one
						// pixel's coverage into the next pixels.
						byte pixelAlpha = srcAlpha;
						if (mask[maskOffset + index] < 255)
							{
							pixelAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
							}
						if (2.0 * sr < sa)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else if (8.0 * dr <= da)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa) * (3.0 - 8.0 * dr / da)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else
							{
							dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * sr - sa) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						if (2.0 * sg < sa)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else if (8.0 * dg <= da)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa) * (3.0 - 8.0 * dg / da)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else
							{
							dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * sg - sa) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						if (2.0 * sb < sa)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else if (8.0 * db <= da)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa) * (3.0 - 8.0 * db / da)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else
							{
							db = db * sa + (Math.Sqrt(db / da) * da - db) * (2.0 * sb - sa) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						// The result is rounded the same way as in the other overloads; it is only
						// split into two steps here.
						dr = dr * 255.0 + 0.5;
						dg = dg * 255.0 + 0.5;
						db = db * 255.0 + 0.5;
						byte red = (byte)(dr);
						byte green = (byte)(dg);
						byte blue = (byte)(db);
						// This is the same alpha union as in the per-pixel overload, but built
						// from the per-pixel masked alpha.
						byte alpha = (byte)(pixelAlpha + dstAlpha - (pixelAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
						}
					}
				}
			}

		/// <summary>
		/// Byte-array form: each pixel takes 4 bytes in R, G, B, A order at 4*index from each
		/// offset, while the mask still advances one byte per pixel.
		/// </summary>
		internal override void DisableSelection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
			{

			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcGreen;
			byte srcBlue;
			int index;
			for (index = 0; index < count; index++)
				{
				if (mask[maskOffset + index] != 0)
					{

					byte srcRed = source[sourceOffset + 4 * index];
					srcGreen = source[sourceOffset + 4 * index + 1];
					srcBlue = source[sourceOffset + 4 * index + 2];
					srcAlpha = source[sourceOffset + 4 * index + 3];
					double sr = srcRed * mask[maskOffset + index] / 65025.0;
					double sg = srcGreen * mask[maskOffset + index] / 65025.0;
					double sb = srcBlue * mask[maskOffset + index] / 65025.0;
					double sa = srcAlpha * mask[maskOffset + index] / 65025.0;
					if (sa > 0.0)
						{
						dstRed = destination[destinationOffset + 4 * index];
						dstGreen = destination[destinationOffset + 4 * index + 1];
						dstBlue = destination[destinationOffset + 4 * index + 2];
						dstAlpha = destination[destinationOffset + 4 * index + 3];
						double dr = dstRed / 255.0;
						double dg = dstGreen / 255.0;
						double db = dstBlue / 255.0;
						double da = ((dstAlpha == 0) ? 1 : dstAlpha) / 255.0;
						if (mask[maskOffset + index] < 255)
							{
							srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
							}
						if (2.0 * sr < sa)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else if (8.0 * dr <= da)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa) * (3.0 - 8.0 * dr / da)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else
							{
							dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * sr - sa) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						if (2.0 * sg < sa)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else if (8.0 * dg <= da)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa) * (3.0 - 8.0 * dg / da)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else
							{
							dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * sg - sa) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						if (2.0 * sb < sa)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else if (8.0 * db <= da)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa) * (3.0 - 8.0 * db / da)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else
							{
							db = db * sa + (Math.Sqrt(db / da) * da - db) * (2.0 * sb - sa) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						dstRed = (byte)(dr * 255.0 + 0.5);
						dstGreen = (byte)(dg * 255.0 + 0.5);
						dstBlue = (byte)(db * 255.0 + 0.5);
						// srcAlpha was already reduced by coverage at the mask < 255 step, so this
						// union uses the masked source alpha.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
						}
					}
				}
			}

		/// <summary>
		/// Constant color over an RGBA byte destination. As in the packed-int constant overload,
		/// pixelAlpha holds the masked alpha so the shared srcAlpha stays intact across pixels.
		/// </summary>
		internal override void DisableSelection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
			{

			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			int index;
			byte srcAlpha = (byte)(color >> 24 & 255);
			byte srcRed = (byte)(color >> 16 & 255);
			byte srcGreen = (byte)(color >> 8 & 255);
			byte srcBlue = (byte)(color & 255);
			for (index = 0; index < count; index++)
				{
				if (mask[maskOffset + index] != 0)
					{
					double sr = srcRed * mask[maskOffset + index] / 65025.0;
					double sg = srcGreen * mask[maskOffset + index] / 65025.0;
					double sb = srcBlue * mask[maskOffset + index] / 65025.0;
					double sa = srcAlpha * mask[maskOffset + index] / 65025.0;
					if (sa > 0.0)
						{
						dstRed = destination[destinationOffset + 4 * index];
						dstGreen = destination[destinationOffset + 4 * index + 1];
						dstBlue = destination[destinationOffset + 4 * index + 2];
						dstAlpha = destination[destinationOffset + 4 * index + 3];
						double dr = dstRed / 255.0;
						double dg = dstGreen / 255.0;
						double db = dstBlue / 255.0;
						double da = ((dstAlpha == 0) ? 1 : dstAlpha) / 255.0;
						byte pixelAlpha = srcAlpha;
						if (mask[maskOffset + index] < 255)
							{
							pixelAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
							}
						if (2.0 * sr < sa)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else if (8.0 * dr <= da)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa) * (3.0 - 8.0 * dr / da)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else
							{
							dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * sr - sa) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						if (2.0 * sg < sa)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else if (8.0 * dg <= da)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa) * (3.0 - 8.0 * dg / da)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else
							{
							dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * sg - sa) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						if (2.0 * sb < sa)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else if (8.0 * db <= da)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa) * (3.0 - 8.0 * db / da)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else
							{
							db = db * sa + (Math.Sqrt(db / da) * da - db) * (2.0 * sb - sa) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						dr = dr * 255.0 + 0.5;
						dg = dg * 255.0 + 0.5;
						db = db * 255.0 + 0.5;
						dstRed = (byte)(dr);
						dstGreen = (byte)(dg);
						dstBlue = (byte)(db);
						dstAlpha = (byte)(pixelAlpha + dstAlpha - (pixelAlpha * dstAlpha + 255 >> 8));
						destination[destinationOffset + 4 * index] = dstRed;
						destination[destinationOffset + 4 * index + 1] = dstGreen;
						destination[destinationOffset + 4 * index + 2] = dstBlue;
						destination[destinationOffset + 4 * index + 3] = dstAlpha;
						}
					}
				}
			}

		/// <summary>
		/// Source is 4-byte RGBA and destination is 3-byte RGB, indexed at 4*index and 3*index
		/// respectively. Because the destination has no alpha channel, no masked alpha is computed
		/// and none is written back.
		/// </summary>
		internal override void SearchRegistry(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
			{
			int index;
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcGreen;
			byte srcBlue;
			for (index = 0; index < count; index++)
				{
				if (mask[maskOffset + index] != 0)
					{

					byte srcRed = source[sourceOffset + 4 * index];
					srcGreen = source[sourceOffset + 4 * index + 1];
					srcBlue = source[sourceOffset + 4 * index + 2];
					srcAlpha = source[sourceOffset + 4 * index + 3];
					double sr = srcRed * mask[maskOffset + index] / 65025.0;
					double sg = srcGreen * mask[maskOffset + index] / 65025.0;
					double sb = srcBlue * mask[maskOffset + index] / 65025.0;
					double sa = srcAlpha * mask[maskOffset + index] / 65025.0;
					if (sa > 0.0)
						{
						dstRed = destination[destinationOffset + 3 * index];
						dstGreen = destination[destinationOffset + 3 * index + 1];
						dstBlue = destination[destinationOffset + 3 * index + 2];
						// Treating the destination as opaque makes da 1, so the sr*(1 - da) terms
						// drop out and dr/da is simply dr.
						dstAlpha = 255;
						double dr = dstRed / 255.0;
						double dg = dstGreen / 255.0;
						double db = dstBlue / 255.0;
						double da = ((dstAlpha == 0) ? 1 : dstAlpha) / 255.0;
						if (2.0 * sr < sa)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else if (8.0 * dr <= da)
							{
							dr = dr * (sa + (1.0 - dr / da) * (2.0 * sr - sa) * (3.0 - 8.0 * dr / da)) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						else
							{
							dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * sr - sa) + sr * (1.0 - da) + dr * (1.0 - sa);
							}
						if (2.0 * sg < sa)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else if (8.0 * dg <= da)
							{
							dg = dg * (sa + (1.0 - dg / da) * (2.0 * sg - sa) * (3.0 - 8.0 * dg / da)) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						else
							{
							dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * sg - sa) + sg * (1.0 - da) + dg * (1.0 - sa);
							}
						if (2.0 * sb < sa)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else if (8.0 * db <= da)
							{
							db = db * (sa + (1.0 - db / da) * (2.0 * sb - sa) * (3.0 - 8.0 * db / da)) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						else
							{
							db = db * sa + (Math.Sqrt(db / da) * da - db) * (2.0 * sb - sa) + sb * (1.0 - da) + db * (1.0 - sa);
							}
						dstRed = (byte)(dr * 255.0 + 0.5);
						dstGreen = (byte)(dg * 255.0 + 0.5);
						dstBlue = (byte)(db * 255.0 + 0.5);
						// Only the three color bytes are stored, so the destination stride stays
						// at 3.
						destination[destinationOffset + 3 * index] = dstRed;
						destination[destinationOffset + 3 * index + 1] = dstGreen;
						destination[destinationOffset + 3 * index + 2] = dstBlue;
						}
					}
				}
			}

		}
}
