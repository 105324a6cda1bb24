/*
 * Composites a span of source pixels, or one repeated color, onto a destination span through a
 * per-pixel coverage mask. It uses the hard-light formula on premultiplied channels, with
 * source-over alpha. Every overload walks count pixels and skips those whose mask byte is 0. When
 * the mask is below 255 it scales all source channels by it, and it then skips pixels whose scaled
 * alpha is 0. The overloads differ only in pixel layout: packed ARGB Int32 values, four-byte
 * R,G,B,A runs, three-byte R,G,B runs with the destination treated as opaque, and gray,alpha
 * sources drawn onto one-byte gray destinations.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds no fields; each override reads only its arguments and rewrites the destination span in
	/// place.
	/// </summary>
	internal class LineLoader : RegistryTree
	{
		public LineLoader()
		{
		}

		/// <summary>
		/// Blends count packed ARGB source pixels onto packed ARGB destination pixels, with source,
		/// destination and mask each advancing one element per pixel from their own offsets. A
		/// pixel that is skipped because of mask 0 or scaled alpha 0 keeps its old destination
		/// value.
		/// </summary>
		internal override void PublishDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				// A zero mask byte means no coverage, so the pixel is passed over without reading
				// source or destination.
				if (mask[maskOffset + index] != 0)
				{
					// Right shift on a negative Int32 copies the sign bit, so the & 255 is what
					// keeps alpha in 0..255 when the top bit is set.
					Byte sourceAlpha = (Byte)(source[sourceOffset + index] >> 24 & 255);
					Byte sourceRed = (Byte)(source[sourceOffset + index] >> 16 & 255);
					Byte sourceGreen = (Byte)(source[sourceOffset + index] >> 8 & 255);
					Byte sourceBlue = (Byte)(source[sourceOffset + index] & 255);
					// Coverage below 255 scales every channel, color included, as (c*m + 255) >>
					// 8. For example, channel 255 with mask 128 gives (32640 + 255) >> 8 = 128,
					// and channel 200 with mask 100 gives 20255 >> 8 = 79. At mask 255 the same
					// formula would return the channel unchanged, so this branch only saves work.
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceRed = (Byte)(sourceRed * mask[maskOffset + index] + 255 >> 8);
						sourceGreen = (Byte)(sourceGreen * mask[maskOffset + index] + 255 >> 8);
						sourceBlue = (Byte)(sourceBlue * mask[maskOffset + index] + 255 >> 8);
					}
					// A source that is fully transparent after masking leaves the destination as
					// it was.
					if (sourceAlpha != 0)
					{
						Byte destAlpha = (Byte)(destination[destinationOffset + index] >> 24 & 255);
						Byte destRed = (Byte)(destination[destinationOffset + index] >> 16 & 255);
						Byte destGreen = (Byte)(destination[destinationOffset + index] >> 8 & 255);
						Byte destBlue = (Byte)(destination[destinationOffset + index] & 255);
						// The inverse alphas weight the part of each layer not covered by the
						// other: the Sc*(1-Da) and Dc*(1-Sa) terms of the premultiplied blend.
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						// Sa*Da is the overlap on a 0..65025 scale, from which the else branch
						// below subtracts.
						Int32 alphaProduct = sourceAlpha * destAlpha;
						// The branch is chosen on the source: when 2*Sc < Sa the result is 2*Sc*Dc
						// plus the uncovered terms, otherwise Sa*Da - 2*(Da-Dc)*(Sa-Sc) plus the
						// same terms, both shifted down by 8. With both alphas 255, Sc=100 and
						// Dc=200 take the first branch, giving 40000 >> 8 = 156. Sc=200 and Dc=100
						// take the second, giving (65025 - 17050 + 255) >> 8 = 188. Only the
						// second branch adds the +255 term.
						destRed = (Byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * destRed + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destRed) * (sourceAlpha - sourceRed) + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha + 255) >> 8);
						destGreen = (Byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * destGreen + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha + 255) >> 8);
						destBlue = (Byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * destBlue + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha + 255) >> 8);
						// Source-over alpha Sa + Da - Sa*Da/256; for example 128 and 128 give 256
						// - (16639 >> 8) = 192. It has to come after the channel lines, which
						// still read the old destination alpha.
						destAlpha = (Byte)(sourceAlpha + destAlpha - (sourceAlpha * destAlpha + 255 >> 8));
						// Repacks in the same A,R,G,B bit order that was unpacked. Alpha of 128 or
						// more makes the Int32 negative, which is only its bit pattern here.
						destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// The same blend with one packed ARGB color for every pixel instead of a source array. The
		/// channels are re-extracted inside the loop because masking overwrites these per-pixel
		/// locals.
		/// </summary>
		internal override void PublishDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(color >> 24 & 255);
					Byte sourceRed = (Byte)(color >> 16 & 255);
					Byte sourceGreen = (Byte)(color >> 8 & 255);
					Byte sourceBlue = (Byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceRed = (Byte)(sourceRed * mask[maskOffset + index] + 255 >> 8);
						sourceGreen = (Byte)(sourceGreen * mask[maskOffset + index] + 255 >> 8);
						sourceBlue = (Byte)(sourceBlue * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						Byte destAlpha = (Byte)(destination[destinationOffset + index] >> 24 & 255);
						Byte destRed = (Byte)(destination[destinationOffset + index] >> 16 & 255);
						Byte destGreen = (Byte)(destination[destinationOffset + index] >> 8 & 255);
						Byte destBlue = (Byte)(destination[destinationOffset + index] & 255);
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						destRed = (Byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * destRed + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destRed) * (sourceAlpha - sourceRed) + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha + 255) >> 8);
						destGreen = (Byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * destGreen + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha + 255) >> 8);
						destBlue = (Byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * destBlue + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha + 255) >> 8);
						destAlpha = (Byte)(sourceAlpha + destAlpha - (sourceAlpha * destAlpha + 255 >> 8));
						destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form in which each pixel is four consecutive bytes in R,G,B,A order. Pixel i
		/// therefore starts at offset + 4*i, while the mask still advances one byte per pixel.
		/// </summary>
		internal override void PublishDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// Source bytes are read red first and alpha last, unlike the alpha-first bit
					// order of the packed Int32 overloads.
					Byte sourceRed = source[sourceOffset + 4 * index];
					Byte sourceGreen = source[sourceOffset + 4 * index + 1];
					Byte sourceBlue = source[sourceOffset + 4 * index + 2];
					Byte sourceAlpha = source[sourceOffset + 4 * index + 3];
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceRed = (Byte)(sourceRed * mask[maskOffset + index] + 255 >> 8);
						sourceGreen = (Byte)(sourceGreen * mask[maskOffset + index] + 255 >> 8);
						sourceBlue = (Byte)(sourceBlue * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						Byte destRed = destination[destinationOffset + 4 * index];
						Byte destGreen = destination[destinationOffset + 4 * index + 1];
						Byte destBlue = destination[destinationOffset + 4 * index + 2];
						Byte destAlpha = destination[destinationOffset + 4 * index + 3];
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						destRed = (Byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * destRed + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destRed) * (sourceAlpha - sourceRed) + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha + 255) >> 8);
						destGreen = (Byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * destGreen + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha + 255) >> 8);
						destBlue = (Byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * destBlue + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha + 255) >> 8);
						destAlpha = (Byte)(sourceAlpha + destAlpha - (sourceAlpha * destAlpha + 255 >> 8));
						// The result goes back in the same R,G,B,A byte order it was read in.
						destination[destinationOffset + 4 * index] = destRed;
						destination[destinationOffset + 4 * index + 1] = destGreen;
						destination[destinationOffset + 4 * index + 2] = destBlue;
						destination[destinationOffset + 4 * index + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Draws one packed ARGB color onto R,G,B,A byte pixels. The color keeps its Int32 bit
		/// layout, with alpha in bits 24–31, even though the destination stores alpha in its last
		/// byte.
		/// </summary>
		internal override void PublishDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(color >> 24 & 255);
					Byte sourceRed = (Byte)(color >> 16 & 255);
					Byte sourceGreen = (Byte)(color >> 8 & 255);
					Byte sourceBlue = (Byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceRed = (Byte)(sourceRed * mask[maskOffset + index] + 255 >> 8);
						sourceGreen = (Byte)(sourceGreen * mask[maskOffset + index] + 255 >> 8);
						sourceBlue = (Byte)(sourceBlue * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						Byte destRed = destination[destinationOffset + 4 * index];
						Byte destGreen = destination[destinationOffset + 4 * index + 1];
						Byte destBlue = destination[destinationOffset + 4 * index + 2];
						Byte destAlpha = destination[destinationOffset + 4 * index + 3];
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						destRed = (Byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * destRed + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destRed) * (sourceAlpha - sourceRed) + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha + 255) >> 8);
						destGreen = (Byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * destGreen + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha + 255) >> 8);
						destBlue = (Byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * destBlue + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha + 255) >> 8);
						destAlpha = (Byte)(sourceAlpha + destAlpha - (sourceAlpha * destAlpha + 255 >> 8));
						destination[destinationOffset + 4 * index] = destRed;
						destination[destinationOffset + 4 * index + 1] = destGreen;
						destination[destinationOffset + 4 * index + 2] = destBlue;
						destination[destinationOffset + 4 * index + 3] = destAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Blends R,G,B,A source pixels onto three-byte R,G,B destination pixels, which carry no
		/// alpha and are treated as opaque.
		/// </summary>
		internal override void FreeBitmap(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			// With Da fixed at 255, inverseDestAlpha is 0, so the Sc*(1-Da) term drops out,
			// alphaProduct becomes 255*Sa, and no alpha is written back.
			const Byte destAlpha = 255;
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceRed = source[sourceOffset + 4 * index];
					Byte sourceGreen = source[sourceOffset + 4 * index + 1];
					Byte sourceBlue = source[sourceOffset + 4 * index + 2];
					Byte sourceAlpha = source[sourceOffset + 4 * index + 3];
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceRed = (Byte)(sourceRed * mask[maskOffset + index] + 255 >> 8);
						sourceGreen = (Byte)(sourceGreen * mask[maskOffset + index] + 255 >> 8);
						sourceBlue = (Byte)(sourceBlue * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						// The destination steps 3 bytes per pixel while the source above steps 4.
						Byte destRed = destination[destinationOffset + 3 * index];
						Byte destGreen = destination[destinationOffset + 3 * index + 1];
						Byte destBlue = destination[destinationOffset + 3 * index + 2];
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						destRed = (Byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * destRed + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destRed) * (sourceAlpha - sourceRed) + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha + 255) >> 8);
						destGreen = (Byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * destGreen + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha + 255) >> 8);
						destBlue = (Byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * destBlue + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + 3 * index] = destRed;
						destination[destinationOffset + 3 * index + 1] = destGreen;
						destination[destinationOffset + 3 * index + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Single-color version of the opaque three-byte blend; the color is read as packed ARGB
		/// and written out as R,G,B.
		/// </summary>
		internal override void FreeBitmap(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			const Byte destAlpha = 255;
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(color >> 24 & 255);
					Byte sourceRed = (Byte)(color >> 16 & 255);
					Byte sourceGreen = (Byte)(color >> 8 & 255);
					Byte sourceBlue = (Byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceRed = (Byte)(sourceRed * mask[maskOffset + index] + 255 >> 8);
						sourceGreen = (Byte)(sourceGreen * mask[maskOffset + index] + 255 >> 8);
						sourceBlue = (Byte)(sourceBlue * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						Byte destRed = destination[destinationOffset + 3 * index];
						Byte destGreen = destination[destinationOffset + 3 * index + 1];
						Byte destBlue = destination[destinationOffset + 3 * index + 2];
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						destRed = (Byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * destRed + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destRed) * (sourceAlpha - sourceRed) + sourceRed * inverseDestAlpha + destRed * inverseSourceAlpha + 255) >> 8);
						destGreen = (Byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * destGreen + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseDestAlpha + destGreen * inverseSourceAlpha + 255) >> 8);
						destBlue = (Byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * destBlue + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseDestAlpha + destBlue * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + 3 * index] = destRed;
						destination[destinationOffset + 3 * index + 1] = destGreen;
						destination[destinationOffset + 3 * index + 2] = destBlue;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte gray,alpha source pixels onto one-byte gray destination pixels treated
		/// as opaque. Only gray goes through the formula: the source steps 2 bytes per pixel, and
		/// the destination and mask step 1.
		/// </summary>
		internal override void ListMethod(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
		{
			const Byte destAlpha = 255;
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					// In each source pair gray comes first and alpha second.
					Byte sourceGray = source[sourceOffset + 2 * index];
					Byte sourceAlpha = source[sourceOffset + 2 * index + 1];
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceGray = (Byte)(sourceGray * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						Byte destGray = destination[destinationOffset + index];
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						// The same two-branch formula with Da fixed at 255. For example, Sa=255,
						// Sg=50 and Dg=80 take the first branch, giving 8000 >> 8 = 31.
						destGray = (Byte)((2 * sourceGray < sourceAlpha ? 2 * sourceGray * destGray + sourceGray * inverseDestAlpha + destGray * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGray) * (sourceAlpha - sourceGray) + sourceGray * inverseDestAlpha + destGray * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + index] = destGray;
					}
				}
			}
		}

		/// <summary>
		/// Single-color gray blend in which the Int32 holds alpha in bits 8–15 and gray in bits
		/// 0–7, not the ARGB packing; the higher bits are ignored.
		/// </summary>
		internal override void ListMethod(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			const Byte destAlpha = 255;
			for (Int32 index = 0; index < count; index++)
			{
				if (mask[maskOffset + index] != 0)
				{
					Byte sourceAlpha = (Byte)(color >> 8 & 255);
					Byte sourceGray = (Byte)(color & 255);
					if (mask[maskOffset + index] < 255)
					{
						sourceAlpha = (Byte)(sourceAlpha * mask[maskOffset + index] + 255 >> 8);
						sourceGray = (Byte)(sourceGray * mask[maskOffset + index] + 255 >> 8);
					}
					if (sourceAlpha != 0)
					{
						Byte destGray = destination[destinationOffset + index];
						Byte inverseDestAlpha = (Byte)(255 - destAlpha);
						Byte inverseSourceAlpha = (Byte)(255 - sourceAlpha);
						Int32 alphaProduct = sourceAlpha * destAlpha;
						destGray = (Byte)((2 * sourceGray < sourceAlpha ? 2 * sourceGray * destGray + sourceGray * inverseDestAlpha + destGray * inverseSourceAlpha : alphaProduct - 2 * (destAlpha - destGray) * (sourceAlpha - sourceGray) + sourceGray * inverseDestAlpha + destGray * inverseSourceAlpha + 255) >> 8);
						destination[destinationOffset + index] = destGray;
					}
				}
			}
		}
	}
}
