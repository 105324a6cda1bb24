/*
 * Blends a run of source pixels into a destination buffer in place, under one 8-bit mask byte per
 * pixel. Each colour channel becomes source plus destination minus twice the smaller of the cross
 * products srcC * destOpacity and destC * srcOpacity, which is the difference blend on
 * premultiplied channels. Opacity combines as source plus destination minus their product. The
 * four overloads differ in pixel layout and in source kind. Pixels are either packed 32-bit ints
 * with opacity in the top byte, or four bytes in red, green, blue, opacity order. The source is
 * either a per-pixel buffer or one packed colour for the whole run.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	class MenuInvoker : ClientQueue
	{
		#region Methods
		// Multiplies source by destination and divides by 255
		static byte Mlt8 (byte src, byte dst)
		{
			// Adding 255 before the shift by 8 stands in for dividing by 255 and keeps both ends
			// exact. A zero input gives 255 >> 8 = 0, and 255 * 255 + 255 = 65280 gives 255.
			return (byte)((src * dst + 255) >> 8);
		}

		/// <summary>
		/// activeContainer from versionToken is the destination and keywordsLength from colorHandle
		/// the source, one int per pixel each. currentContainer from childTimer supplies the mask,
		/// and activeWrapper pixels are processed.
		/// </summary>
		internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (currentContainer [childTimer + x] != byte.MinValue) {
					// The & 0xff matters for the top byte: an int whose opacity is 128 or more is
					// negative, and >> copies its sign bit into the upper bits.
					srcOpacity = (byte)((keywordsLength [colorHandle + x] >> 24) & 0xff);
					srcR = (byte)((keywordsLength [colorHandle + x] >> 16) & 0xff);
					srcG = (byte)((keywordsLength [colorHandle + x] >> 8) & 0xff);
					srcB = (byte)((keywordsLength [colorHandle + x] >> 0) & 0xff);

					// Mask dependent opacity
					if (currentContainer [childTimer + x] < byte.MaxValue) {
						srcR = Mlt8 (srcR, currentContainer [childTimer + x]);
						srcG = Mlt8 (srcG, currentContainer [childTimer + x]);
						srcB = Mlt8 (srcB, currentContainer [childTimer + x]);
						srcOpacity = Mlt8 (srcOpacity, currentContainer [childTimer + x]);
					}

					// Zero here means the source opacity was already 0 as read, because Mlt8 of
					// two nonzero bytes is at least (1 + 255) >> 8 = 1.
					if (srcOpacity != 0) {
						destOpacity = (byte)((activeContainer [versionToken + x] >> 24) & 0xff);
						destR = (byte)((activeContainer [versionToken + x] >> 16) & 0xff);
						destG = (byte)((activeContainer [versionToken + x] >> 8) & 0xff);
						destB = (byte)((activeContainer [versionToken + x] >> 0) & 0xff);

						// Example with both opacities 255, srcR 200 and destR 50: the minimum is
						// 12750, (25500 + 255) >> 8 = 100, and 200 + 50 - 100 = 150.
						destR = (byte)(srcR + destR - ((2 * Math.Min (srcR * destOpacity, destR * srcOpacity) + 255) >> 8));
						destG = (byte)(srcG + destG - ((2 * Math.Min (srcG * destOpacity, destG * srcOpacity) + 255) >> 8));
						destB = (byte)(srcB + destB - ((2 * Math.Min (srcB * destOpacity, destB * srcOpacity) + 255) >> 8));
						// Example: opacity 128 over 128 gives 128 + 128 - 64 = 192.
						destOpacity = (byte)(srcOpacity + destOpacity - Mlt8 (srcOpacity, destOpacity));

						// The channels occupy disjoint bytes, so adding them acts as a bitwise or.
						activeContainer [versionToken + x] = (destOpacity << 24) + (destR << 16) + (destG << 8) + (destB << 0);
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but keywordsLength is one packed colour for every pixel, and the mask comes
		/// from colorHandle at offset currentContainer.
		/// </summary>
		internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (colorHandle [currentContainer + x] != byte.MinValue) {
					// The colour is unpacked anew for each pixel because a partial mask overwrites
					// these locals.
					srcOpacity = (byte)((keywordsLength >> 24) & 0xff);
					srcR = (byte)((keywordsLength >> 16) & 0xff);
					srcG = (byte)((keywordsLength >> 8) & 0xff);
					srcB = (byte)((keywordsLength >> 0) & 0xff);

					// Mask dependent opacity
					if (colorHandle [currentContainer + x] < byte.MaxValue) {
						srcR = Mlt8 (srcR, colorHandle [currentContainer + x]);
						srcG = Mlt8 (srcG, colorHandle [currentContainer + x]);
						srcB = Mlt8 (srcB, colorHandle [currentContainer + x]);
						srcOpacity = Mlt8 (srcOpacity, colorHandle [currentContainer + x]);
					}

					if (srcOpacity != 0) {
						destOpacity = (byte)((activeContainer [versionToken + x] >> 24) & 0xff);
						destR = (byte)((activeContainer [versionToken + x] >> 16) & 0xff);
						destG = (byte)((activeContainer [versionToken + x] >> 8) & 0xff);
						destB = (byte)((activeContainer [versionToken + x] >> 0) & 0xff);

						destR = (byte)(srcR + destR - ((2 * Math.Min (srcR * destOpacity, destR * srcOpacity) + 255) >> 8));
						destG = (byte)(srcG + destG - ((2 * Math.Min (srcG * destOpacity, destG * srcOpacity) + 255) >> 8));
						destB = (byte)(srcB + destB - ((2 * Math.Min (srcB * destOpacity, destB * srcOpacity) + 255) >> 8));
						destOpacity = (byte)(srcOpacity + destOpacity - Mlt8 (srcOpacity, destOpacity));

						activeContainer [versionToken + x] = (destOpacity << 24) + (destR << 16) + (destG << 8) + (destB << 0);
					}
				}
			}
		}

		/// <summary>
		/// Byte layout: pixel x starts at offset + 4 * x in both buffers, while the mask index
		/// still moves by one per pixel.
		/// </summary>
		internal override void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (currentContainer [childTimer + x] != byte.MinValue) {
					srcR = keywordsLength [colorHandle + 4 * x];
					srcG = keywordsLength [colorHandle + 4 * x + 1];
					srcB = keywordsLength [colorHandle + 4 * x + 2];
					srcOpacity = keywordsLength [colorHandle + 4 * x + 3];

					// Mask dependent opacity
					if (currentContainer [childTimer + x] < byte.MaxValue) {
						srcR = Mlt8 (srcR, currentContainer [childTimer + x]);
						srcG = Mlt8 (srcG, currentContainer [childTimer + x]);
						srcB = Mlt8 (srcB, currentContainer [childTimer + x]);
						srcOpacity = Mlt8 (srcOpacity, currentContainer [childTimer + x]);
					}

					if (srcOpacity != 0) {
						destR = activeContainer [versionToken + 4 * x];
						destG = activeContainer [versionToken + 4 * x + 1];
						destB = activeContainer [versionToken + 4 * x + 2];
						destOpacity = activeContainer [versionToken + 4 * x + 3];

						destR = (byte)(srcR + destR - ((2 * Math.Min (srcR * destOpacity, destR * srcOpacity) + 255) >> 8));
						destG = (byte)(srcG + destG - ((2 * Math.Min (srcG * destOpacity, destG * srcOpacity) + 255) >> 8));
						destB = (byte)(srcB + destB - ((2 * Math.Min (srcB * destOpacity, destB * srcOpacity) + 255) >> 8));
						destOpacity = (byte)(srcOpacity + destOpacity - Mlt8 (srcOpacity, destOpacity));

						activeContainer [versionToken + 4 * x] = destR;
						activeContainer [versionToken + 4 * x + 1] = destG;
						activeContainer [versionToken + 4 * x + 2] = destB;
						activeContainer [versionToken + 4 * x + 3] = destOpacity;
					}
				}
			}
		}

		/// <summary>
		/// One packed int colour is unpacked with opacity in the top byte, then written back with
		/// opacity as the fourth byte.
		/// </summary>
		internal override void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (colorHandle [currentContainer + x] != byte.MinValue) {
					srcOpacity = (byte)((keywordsLength >> 24) & 0xff);
					srcR = (byte)((keywordsLength >> 16) & 0xff);
					srcG = (byte)((keywordsLength >> 8) & 0xff);
					srcB = (byte)((keywordsLength >> 0) & 0xff);

					// Mask dependent opacity
					if (colorHandle [currentContainer + x] < byte.MaxValue) {
						srcR = Mlt8 (srcR, colorHandle [currentContainer + x]);
						srcG = Mlt8 (srcG, colorHandle [currentContainer + x]);
						srcB = Mlt8 (srcB, colorHandle [currentContainer + x]);
						srcOpacity = Mlt8 (srcOpacity, colorHandle [currentContainer + x]);
					}

					if (srcOpacity != 0) {
						destR = activeContainer [versionToken + 4 * x];
						destG = activeContainer [versionToken + 4 * x + 1];
						destB = activeContainer [versionToken + 4 * x + 2];
						destOpacity = activeContainer [versionToken + 4 * x + 3];

						destR = (byte)(srcR + destR - ((2 * Math.Min (srcR * destOpacity, destR * srcOpacity) + 255) >> 8));
						destG = (byte)(srcG + destG - ((2 * Math.Min (srcG * destOpacity, destG * srcOpacity) + 255) >> 8));
						destB = (byte)(srcB + destB - ((2 * Math.Min (srcB * destOpacity, destB * srcOpacity) + 255) >> 8));
						destOpacity = (byte)(srcOpacity + destOpacity - Mlt8 (srcOpacity, destOpacity));

						activeContainer [versionToken + 4 * x] = destR;
						activeContainer [versionToken + 4 * x + 1] = destG;
						activeContainer [versionToken + 4 * x + 2] = destB;
						activeContainer [versionToken + 4 * x + 3] = destOpacity;
					}
				}
			}
		}
		#endregion
	}
}
