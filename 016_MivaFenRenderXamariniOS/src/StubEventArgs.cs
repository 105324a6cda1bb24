/*
 * Blends source colour into destination spans under an 8-bit coverage mask, using an overlay-style
 * blend in integer arithmetic. The RemoveGroup overloads handle destinations that carry alpha,
 * either packed ARGB ints or RGBA bytes, and go through BlendOverlay. BlendOverlay premultiplies
 * both pixels, calls Overlay for each channel and writes the union alpha. CloseBookmark writes
 * three-byte RGB pixels and ChangeDomain writes one-byte gray pixels. Both treat the destination
 * as opaque, premultiply and coverage-scale the source themselves, and call OverlayOnOpaque. Each
 * loop skips zero coverage and, after scaling, zero source alpha.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class StubEventArgs : DomainConverter
	{
		public StubEventArgs()
		{
		}

		/// <summary>
		/// Coverage reduces only the source alpha here; colour is scaled later, when BlendOverlay
		/// premultiplies it by that reduced alpha.
		/// </summary>
		internal override void RemoveGroup(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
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
				// (a × c + 255) >> 8 is zero only when a or c is zero, so with nonzero coverage
				// the skip below catches only a fully transparent source. For example, alpha 255
				// at coverage 128 gives 32895 >> 8 = 128.
				if (coverage < 255)
				{
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				int destinationPixel = destination[destinationOffset + index];
				byte destinationAlpha = (byte)(destinationPixel >> 24 & 255);
				byte destinationRed = (byte)(destinationPixel >> 16 & 255);
				byte destinationGreen = (byte)(destinationPixel >> 8 & 255);
				byte destinationBlue = (byte)(destinationPixel & 255);
				// All four destination bytes are updated in place through the ref parameters.
				BlendOverlay(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, sourceRed, sourceGreen, sourceBlue, sourceAlpha);
				destination[destinationOffset + index] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
			}
		}

		/// <summary>
		/// The colour is unpacked inside the loop, so reassigning sourceAlpha affects only the
		/// current pixel.
		/// </summary>
		internal override void RemoveGroup(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				byte sourceAlpha = (byte)(color >> 24 & 255);
				byte sourceRed = (byte)(color >> 16 & 255);
				byte sourceGreen = (byte)(color >> 8 & 255);
				byte sourceBlue = (byte)(color & 255);
				if (coverage < 255)
				{
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				int destinationPixel = destination[destinationOffset + index];
				byte destinationAlpha = (byte)(destinationPixel >> 24 & 255);
				byte destinationRed = (byte)(destinationPixel >> 16 & 255);
				byte destinationGreen = (byte)(destinationPixel >> 8 & 255);
				byte destinationBlue = (byte)(destinationPixel & 255);
				BlendOverlay(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, sourceRed, sourceGreen, sourceBlue, sourceAlpha);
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
				if (coverage < 255)
				{
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				int destinationIndex = destinationOffset + 4 * index;
				byte destinationRed = destination[destinationIndex];
				byte destinationGreen = destination[destinationIndex + 1];
				byte destinationBlue = destination[destinationIndex + 2];
				byte destinationAlpha = destination[destinationIndex + 3];
				BlendOverlay(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, sourceRed, sourceGreen, sourceBlue, sourceAlpha);
				destination[destinationIndex] = destinationRed;
				destination[destinationIndex + 1] = destinationGreen;
				destination[destinationIndex + 2] = destinationBlue;
				destination[destinationIndex + 3] = destinationAlpha;
			}
		}

		/// <summary>
		/// Blends a packed ARGB colour into an RGBA byte destination, unpacking it again for every
		/// pixel.
		/// </summary>
		internal override void RemoveGroup(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				byte sourceAlpha = (byte)(color >> 24 & 255);
				byte sourceRed = (byte)(color >> 16 & 255);
				byte sourceGreen = (byte)(color >> 8 & 255);
				byte sourceBlue = (byte)(color & 255);
				if (coverage < 255)
				{
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				int destinationIndex = destinationOffset + 4 * index;
				byte destinationRed = destination[destinationIndex];
				byte destinationGreen = destination[destinationIndex + 1];
				byte destinationBlue = destination[destinationIndex + 2];
				byte destinationAlpha = destination[destinationIndex + 3];
				BlendOverlay(ref destinationRed, ref destinationGreen, ref destinationBlue, ref destinationAlpha, sourceRed, sourceGreen, sourceBlue, sourceAlpha);
				destination[destinationIndex] = destinationRed;
				destination[destinationIndex + 1] = destinationGreen;
				destination[destinationIndex + 2] = destinationBlue;
				destination[destinationIndex + 3] = destinationAlpha;
			}
		}

		/// <summary>
		/// The source has four bytes per pixel (RGBA) and the destination three (RGB). No
		/// destination alpha is stored, so it is taken as 255 and never written.
		/// </summary>
		internal override void CloseBookmark(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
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
				// At alpha 255 this rule returns the channel unchanged; for example, 128 × 255 +
				// 255 = 32895, and >> 8 gives 128.
				sourceRed = (byte)(sourceRed * sourceAlpha + 255 >> 8);
				sourceGreen = (byte)(sourceGreen * sourceAlpha + 255 >> 8);
				sourceBlue = (byte)(sourceBlue * sourceAlpha + 255 >> 8);
				// Colour is premultiplied above and scaled by coverage as well as alpha, because
				// OverlayOnOpaque expects a premultiplied source.
				if (coverage < 255)
				{
					sourceRed = (byte)(sourceRed * coverage + 255 >> 8);
					sourceGreen = (byte)(sourceGreen * coverage + 255 >> 8);
					sourceBlue = (byte)(sourceBlue * coverage + 255 >> 8);
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				// Coverage is nonzero, so this is zero only when the source alpha was already
				// zero.
				if (sourceAlpha == 0)
				{
					continue;
				}
				// The destination uses three bytes per pixel, while the source uses four.
				int destinationIndex = destinationOffset + 3 * index;
				destination[destinationIndex] = OverlayOnOpaque(destination[destinationIndex], sourceRed, sourceAlpha);
				destination[destinationIndex + 1] = OverlayOnOpaque(destination[destinationIndex + 1], sourceGreen, sourceAlpha);
				destination[destinationIndex + 2] = OverlayOnOpaque(destination[destinationIndex + 2], sourceBlue, sourceAlpha);
			}
		}

		/// <summary>
		/// Follows the same steps with a packed ARGB colour, unpacking and premultiplying it again
		/// for each pixel.
		/// </summary>
		internal override void CloseBookmark(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				byte sourceAlpha = (byte)(color >> 24 & 255);
				byte sourceRed = (byte)(color >> 16 & 255);
				byte sourceGreen = (byte)(color >> 8 & 255);
				byte sourceBlue = (byte)(color & 255);
				sourceRed = (byte)(sourceRed * sourceAlpha + 255 >> 8);
				sourceGreen = (byte)(sourceGreen * sourceAlpha + 255 >> 8);
				sourceBlue = (byte)(sourceBlue * sourceAlpha + 255 >> 8);
				if (coverage < 255)
				{
					sourceRed = (byte)(sourceRed * coverage + 255 >> 8);
					sourceGreen = (byte)(sourceGreen * coverage + 255 >> 8);
					sourceBlue = (byte)(sourceBlue * coverage + 255 >> 8);
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				int destinationIndex = destinationOffset + 3 * index;
				destination[destinationIndex] = OverlayOnOpaque(destination[destinationIndex], sourceRed, sourceAlpha);
				destination[destinationIndex + 1] = OverlayOnOpaque(destination[destinationIndex + 1], sourceGreen, sourceAlpha);
				destination[destinationIndex + 2] = OverlayOnOpaque(destination[destinationIndex + 2], sourceBlue, sourceAlpha);
			}
		}

		/// <summary>
		/// The source is gray and alpha, two bytes per pixel, and the destination is one gray byte
		/// per pixel, treated as opaque.
		/// </summary>
		internal override void ChangeDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				byte sourceGray = source[sourceOffset + 2 * index];
				byte sourceAlpha = source[sourceOffset + 2 * index + 1];
				// For example, gray 200 at alpha 128 premultiplies to 25855 >> 8 = 100. Coverage
				// 128 then gives (100 × 128 + 255) >> 8 = 50 and alpha 64.
				sourceGray = (byte)(sourceGray * sourceAlpha + 255 >> 8);
				if (coverage < 255)
				{
					sourceGray = (byte)(sourceGray * coverage + 255 >> 8);
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				destination[destinationOffset + index] = OverlayOnOpaque(destination[destinationOffset + index], sourceGray, sourceAlpha);
			}
		}

		/// <summary>
		/// The colour packs alpha in bits 8 to 15 and gray in bits 0 to 7; higher bits are ignored.
		/// </summary>
		internal override void ChangeDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int index = 0; index < count; index++)
			{
				byte coverage = mask[maskOffset + index];
				if (coverage == 0)
				{
					continue;
				}
				byte sourceAlpha = (byte)(color >> 8 & 255);
				byte sourceGray = (byte)(color & 255);
				sourceGray = (byte)(sourceGray * sourceAlpha + 255 >> 8);
				if (coverage < 255)
				{
					sourceGray = (byte)(sourceGray * coverage + 255 >> 8);
					sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);
				}
				if (sourceAlpha == 0)
				{
					continue;
				}
				destination[destinationOffset + index] = OverlayOnOpaque(destination[destinationOffset + index], sourceGray, sourceAlpha);
			}
		}

		/// <summary>
		/// Premultiplies the source and destination channels, blends each pair with Overlay, then
		/// sets alpha to the union. Alpha is assigned last because the Overlay calls need the old
		/// destination alpha. An opaque source stays opaque: Sa 255 over Da 100 gives 255 + 100 −
		/// 100 = 255.
		/// </summary>
		private static void BlendOverlay(ref byte destinationRed, ref byte destinationGreen, ref byte destinationBlue, ref byte destinationAlpha, byte sourceRed, byte sourceGreen, byte sourceBlue, byte sourceAlpha)
		{
			int sourceRedPremultiplied = sourceRed * sourceAlpha + 255 >> 8;
			int sourceGreenPremultiplied = sourceGreen * sourceAlpha + 255 >> 8;
			int sourceBluePremultiplied = sourceBlue * sourceAlpha + 255 >> 8;
			int destinationRedPremultiplied = destinationRed * destinationAlpha + 255 >> 8;
			int destinationGreenPremultiplied = destinationGreen * destinationAlpha + 255 >> 8;
			int destinationBluePremultiplied = destinationBlue * destinationAlpha + 255 >> 8;
			// The straight destination value is passed too; Overlay picks its branch by
			// comparing the premultiplied value with alpha.
			destinationRed = Overlay(destinationRed, destinationRedPremultiplied, destinationAlpha, sourceRedPremultiplied, sourceAlpha);
			destinationGreen = Overlay(destinationGreen, destinationGreenPremultiplied, destinationAlpha, sourceGreenPremultiplied, sourceAlpha);
			destinationBlue = Overlay(destinationBlue, destinationBluePremultiplied, destinationAlpha, sourceBluePremultiplied, sourceAlpha);
			destinationAlpha = (byte)(sourceAlpha + destinationAlpha - (sourceAlpha * destinationAlpha + 255 >> 8));
		}

		/// <summary>
		/// Works on premultiplied 0–255 values; the sum is about 256 times the result, and &gt;&gt;
		/// 8 scales it back. When 2 × Dp &lt; Da, the product branch runs: Dp 64 and Sp 200 with
		/// both alphas at 255 give 2 × 200 × 64 = 25600, and &gt;&gt; 8 gives 100. Otherwise the
		/// inverted-product branch runs: Dp 200 and Sp 100 give 51000 + 102000 − 40000 − 65025 +
		/// 255 = 48230, and &gt;&gt; 8 gives 188.
		/// </summary>
		private static byte Overlay(int destination, int destinationPremultiplied, int destinationAlpha, int sourcePremultiplied, int sourceAlpha)
		{
			int destinationInverse = 255 - destinationAlpha;
			int sourceInverse = 255 - sourceAlpha;
			int result = 2 * destinationPremultiplied < destinationAlpha
				? 2 * sourcePremultiplied * destinationPremultiplied + sourcePremultiplied * destinationInverse + destinationPremultiplied * sourceInverse
				: sourcePremultiplied * (255 + destinationAlpha) + destinationPremultiplied * (255 + sourceAlpha) - 2 * destinationPremultiplied * sourcePremultiplied - destinationAlpha * sourceAlpha + 255;
			return (byte)(result >> 8);
		}

		/// <summary>
		/// Overlay with destination alpha fixed at 255, for destinations that store no alpha.
		/// destinationInverse is then zero, so the source × destinationInverse terms drop out.
		/// </summary>
		private static byte OverlayOnOpaque(int destination, int source, int sourceAlpha)
		{
			const int destinationAlpha = 255;
			int destinationInverse = 255 - destinationAlpha;
			int sourceInverse = 255 - sourceAlpha;
			int product = sourceAlpha * destinationAlpha;
			// With destination alpha at 255 the test means destination is at most 127. For
			// example, D 64 with S 100 and Sa 128 gives 12800 + 64 × 127 = 20928, and >> 8 gives
			// 81. D 200 with the same source gives 32640 − 3080 + 25400 + 255 = 55215, and >> 8
			// gives 215.
			int result = 2 * destination < destinationAlpha
				? 2 * source * destination + source * destinationInverse + destination * sourceInverse
				: product - 2 * (destinationAlpha - destination) * (sourceAlpha - source) + source * destinationInverse + destination * sourceInverse + 255;
			return (byte)(result >> 8);
		}
	}
}
