/*
 * Blends source pixels into a destination span under an 8-bit coverage mask, using a per-channel
 * formula worked out in doubles. The source is either an array of pixels or one packed colour.
 * Four RemoveGroup overloads override DomainConverter: int arrays hold packed ARGB and byte arrays
 * hold RGBA quadruples. Each loop reads the coverage, skips a pixel with zero coverage or a
 * transparent source, and unpacks both pixels. It then calls BlendSoftLight, which writes the
 * blended channels and the union alpha back through ref parameters. SoftLight picks one of three
 * branches for each channel.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class EmulatorSerializer : DomainConverter
	{
		public EmulatorSerializer()
		{
		}

		/// <summary>
		/// Source and destination are packed ARGB ints, one element per pixel, with alpha in bits
		/// 24 to 31. Both arrays are read at the same index from their own offsets.
		/// </summary>
		internal override void RemoveGroup(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				// Zero coverage leaves the destination pixel untouched. Any other value, from 1 to
				// 255, is blended.
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				int sourcePixel = source[sourceOffset + index];
				byte sourceAlpha = (byte)(sourcePixel >> 24 & 255);
				byte sourceRed = (byte)(sourcePixel >> 16 & 255);
				byte sourceGreen = (byte)(sourcePixel >> 8 & 255);
				byte sourceBlue = (byte)(sourcePixel & 255);
				// Dividing by 65025 (255 × 255) turns both 8-bit factors into a fraction from 0 to
				// 1. For example, red 200 at coverage 128 gives 25600 / 65025 ≈ 0.394. Colour is
				// weighted by coverage only, not by source alpha.
				double red = sourceRed * coverage / 65025d;
				double green = sourceGreen * coverage / 65025d;
				double blue = sourceBlue * coverage / 65025d;
				double alpha = sourceAlpha * coverage / 65025d;
				// Coverage is nonzero here, so alpha is zero only for a fully transparent source,
				// which leaves the destination as it was.
				if (alpha <= 0d)
				{
					continue;
				}
				int destinationPixel = destination[destinationOffset + index];
				byte destinationAlpha = (byte)(destinationPixel >> 24 & 255);
				byte destinationRed = (byte)(destinationPixel >> 16 & 255);
				byte destinationGreen = (byte)(destinationPixel >> 8 & 255);
				byte destinationBlue = (byte)(destinationPixel & 255);
				// This must come after the double values above, which use the unscaled alpha;
				// scaling first would apply coverage twice. (a × c + 255) >> 8 is close to a × c /
				// 255: 200 × 128 gives 25855 >> 8 = 100. It is exact at 255, so the guard only
				// saves work.
				if (coverage < 255)
				{
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				// The byte alpha feeds only the result alpha; colour is blended from the double
				// fractions.
				BlendSoftLight(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, red, green, blue, alpha, sourceAlpha);
				// The shifted fields never overlap, so adding them packs ARGB the same way a
				// bitwise OR would.
				destination[destinationOffset + index] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
			}
		}

		/// <summary>
		/// The colour is packed ARGB and is unpacked once before the loop, so the loop must leave
		/// sourceAlpha unchanged for later pixels.
		/// </summary>
		internal override void RemoveGroup(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte sourceAlpha = (byte)(color >> 24 & 255);
			byte sourceRed = (byte)(color >> 16 & 255);
			byte sourceGreen = (byte)(color >> 8 & 255);
			byte sourceBlue = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				double red = sourceRed * coverage / 65025d;
				double green = sourceGreen * coverage / 65025d;
				double blue = sourceBlue * coverage / 65025d;
				double alpha = sourceAlpha * coverage / 65025d;
				if (alpha <= 0d)
				{
					continue;
				}
				int destinationPixel = destination[destinationOffset + index];
				byte destinationAlpha = (byte)(destinationPixel >> 24 & 255);
				byte destinationRed = (byte)(destinationPixel >> 16 & 255);
				byte destinationGreen = (byte)(destinationPixel >> 8 & 255);
				byte destinationBlue = (byte)(destinationPixel & 255);
				// The coverage-scaled alpha goes into its own local. Writing it into sourceAlpha
				// would compound coverage across the rest of the span.
				byte scaledAlpha = sourceAlpha;
				if (coverage < 255)
				{
					scaledAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				BlendSoftLight(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, red, green, blue, alpha, scaledAlpha);
				destination[destinationOffset + index] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
			}
		}

		/// <summary>
		/// Each pixel is four bytes in R, G, B, A order, so pixel i starts at offset + 4 × i in
		/// both arrays.
		/// </summary>
		internal override void RemoveGroup(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				int sourceIndex = sourceOffset + 4 * index;
				byte sourceRed = source[sourceIndex];
				byte sourceGreen = source[sourceIndex + 1];
				byte sourceBlue = source[sourceIndex + 2];
				byte sourceAlpha = source[sourceIndex + 3];
				double red = sourceRed * coverage / 65025d;
				double green = sourceGreen * coverage / 65025d;
				double blue = sourceBlue * coverage / 65025d;
				double alpha = sourceAlpha * coverage / 65025d;
				if (alpha <= 0d)
				{
					continue;
				}
				int destinationIndex = destinationOffset + 4 * index;
				byte destinationRed = destination[destinationIndex];
				byte destinationGreen = destination[destinationIndex + 1];
				byte destinationBlue = destination[destinationIndex + 2];
				byte destinationAlpha = destination[destinationIndex + 3];
				if (coverage < 255)
				{
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				BlendSoftLight(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, red, green, blue, alpha, sourceAlpha);
				destination[destinationIndex] = destinationRed;
				destination[destinationIndex + 1] = destinationGreen;
				destination[destinationIndex + 2] = destinationBlue;
				destination[destinationIndex + 3] = destinationAlpha;
			}
		}

		/// <summary>
		/// Blends a packed ARGB colour into an RGBA byte destination, with the same steps as the
		/// int-colour overload.
		/// </summary>
		internal override void RemoveGroup(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte sourceAlpha = (byte)(color >> 24 & 255);
			byte sourceRed = (byte)(color >> 16 & 255);
			byte sourceGreen = (byte)(color >> 8 & 255);
			byte sourceBlue = (byte)(color & 255);
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				double red = sourceRed * coverage / 65025d;
				double green = sourceGreen * coverage / 65025d;
				double blue = sourceBlue * coverage / 65025d;
				double alpha = sourceAlpha * coverage / 65025d;
				if (alpha <= 0d)
				{
					continue;
				}
				int destinationIndex = destinationOffset + 4 * index;
				byte destinationRed = destination[destinationIndex];
				byte destinationGreen = destination[destinationIndex + 1];
				byte destinationBlue = destination[destinationIndex + 2];
				byte destinationAlpha = destination[destinationIndex + 3];
				byte scaledAlpha = sourceAlpha;
				if (coverage < 255)
				{
					scaledAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				BlendSoftLight(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, red, green, blue, alpha, scaledAlpha);
				destination[destinationIndex] = destinationRed;
				destination[destinationIndex + 1] = destinationGreen;
				destination[destinationIndex + 2] = destinationBlue;
				destination[destinationIndex + 3] = destinationAlpha;
			}
		}

		/// <summary>
		/// Turns the destination channels into fractions, blends each one with SoftLight and rounds
		/// back with + 0.5. Alpha becomes the union Sa + Da − Sa × Da / 255; for example, 128 and
		/// 128 give 256 − 64 = 192.
		/// </summary>
		private static void BlendSoftLight(ref byte destinationRed, ref byte destinationGreen, ref byte destinationBlue, ref byte destinationAlpha, double sourceRed, double sourceGreen, double sourceBlue, double sourceAlphaFraction, byte sourceAlpha)
		{
			// A zero destination alpha is treated as 1/255, so the destination / destinationAlpha
			// divisions in SoftLight stay finite.
			double backdropAlpha = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;
			destinationRed = (byte)(SoftLight(destinationRed / 255d, sourceRed, sourceAlphaFraction, backdropAlpha) * 255d + 0.5);
			destinationGreen = (byte)(SoftLight(destinationGreen / 255d, sourceGreen, sourceAlphaFraction, backdropAlpha) * 255d + 0.5);
			destinationBlue = (byte)(SoftLight(destinationBlue / 255d, sourceBlue, sourceAlphaFraction, backdropAlpha) * 255d + 0.5);
			destinationAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
		}

		/// <summary>
		/// All inputs are fractions from 0 to 1. Every branch adds source × (1 − Da) and
		/// destination × (1 − Sa) for the parts covered by one layer only.
		/// </summary>
		private static double SoftLight(double destination, double source, double sourceAlpha, double destinationAlpha)
		{
			// Taken when the source is below half its alpha; for example, source 0.2 with alpha 1
			// gives 0.4 < 1.
			if (2d * source < sourceAlpha)
			{
				return destination * (sourceAlpha + (1d - destination / destinationAlpha) * (2d * source - sourceAlpha)) + source * (1d - destinationAlpha) + destination * (1d - sourceAlpha);
			}
			// A lighter source over a backdrop at most an eighth of its alpha uses the cubic term
			// in destination / destinationAlpha.
			if (8d * destination <= destinationAlpha)
			{
				return destination * (sourceAlpha + (1d - destination / destinationAlpha) * (2d * source - sourceAlpha) * (3d - 8d * destination / destinationAlpha)) + source * (1d - destinationAlpha) + destination * (1d - sourceAlpha);
			}
			// A lighter source over a brighter backdrop uses the square-root term.
			return destination * sourceAlpha + (Math.Sqrt(destination / destinationAlpha) * destinationAlpha - destination) * (2d * source - sourceAlpha) + source * (1d - destinationAlpha) + destination * (1d - sourceAlpha);
		}
	}
}
