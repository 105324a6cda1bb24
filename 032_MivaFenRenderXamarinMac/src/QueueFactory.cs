/*
 * Blends source pixels into a destination buffer in place, under an 8-bit mask, using exclusion on
 * premultiplied channels. Each colour becomes the source plus destination minus twice their
 * product, plus the part of each layer the other does not cover. Opacity combines by screening.
 * The overloads differ only in layout, packed 32-bit ints with opacity in the top byte or four
 * bytes in red, green, blue, opacity order, and in whether the source is a per-pixel buffer or one
 * packed colour. Every pixel takes the same path. A zero mask byte skips it, a partial mask scales
 * the source, a transparent source is skipped, and the result replaces the destination.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class QueueFactory : ClientQueue
	{
		#region Methods
		// Multiplies source by destination and divides by 255
		static byte Mlt8 (byte src, byte dst)
		{
			// Shifting by 8 after adding 255 stands in for dividing by 255. For example, 128 * 128
			// gives (16384 + 255) >> 8 = 64.
			return (byte)((src * dst + 255) >> 8);
		}

		// Screens source on top of destination
		static byte Screen8 (byte src, byte dst)
		{
			// Computes a + b - ab/255, so the result is never below the larger input. Example:
			// Screen8(128, 128) = 256 - 64 = 192.
			return (byte)(src + dst - Mlt8 (src, dst));
		}

		/// <summary>
		/// Reads activeWrapper pixels from keywordsLength at colorHandle and writes into
		/// activeContainer at versionToken. One mask byte per pixel comes from currentContainer at
		/// childTimer.
		/// </summary>
		internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (currentContainer [childTimer + x] != byte.MinValue) {
					// Masking after the shift is needed for the top byte, since an int with
					// opacity of 128 or more is negative and >> sign-extends.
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

					// Zero here can only come from a source that was transparent as read, since
					// Mlt8 of two nonzero bytes is at least 1.
					if (srcOpacity != 0) {
						destOpacity = (byte)((activeContainer [versionToken + x] >> 24) & 0xff);
						destR = (byte)((activeContainer [versionToken + x] >> 16) & 0xff);
						destG = (byte)((activeContainer [versionToken + x] >> 8) & 0xff);
						destB = (byte)((activeContainer [versionToken + x] >> 0) & 0xff);

						// The inverse opacities weight the parts of each layer left uncovered by
						// the other. Where the destination is empty, the source colour passes
						// through, and the reverse.
						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						// Example with both opacities 255, srcR 200 and destR 50: 51000 + 12750 -
						// 20000 + 0 + 0 + 255 = 44005, and 44005 >> 8 = 171.
						destR = (byte)((srcR * destOpacity + destR * srcOpacity - 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity + 255) >> 8);
						destG = (byte)((srcG * destOpacity + destG * srcOpacity - 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity + 255) >> 8);
						destB = (byte)((srcB * destOpacity + destB * srcOpacity - 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity + 255) >> 8);
						destOpacity = (byte)(Screen8 (srcOpacity, destOpacity));

						// Packs opacity into the top byte and red, green, blue below it, the same
						// layout the reads above expect.
						activeContainer [versionToken + x] = (destOpacity << 24) + (destR << 16) + (destG << 8) + (destB << 0);
					}
				}
			}
		}

		/// <summary>
		/// Same exclusion step with one packed colour keywordsLength for every pixel. Here
		/// colorHandle is the mask buffer and currentContainer its offset.
		/// </summary>
		internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (colorHandle [currentContainer + x] != byte.MinValue) {
					// Unpacked inside the loop because a partial mask overwrites these locals, and
					// each pixel must start from the unscaled colour.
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

						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						destR = (byte)((srcR * destOpacity + destR * srcOpacity - 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity + 255) >> 8);
						destG = (byte)((srcG * destOpacity + destG * srcOpacity - 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity + 255) >> 8);
						destB = (byte)((srcB * destOpacity + destB * srcOpacity - 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity + 255) >> 8);
						destOpacity = (byte)(Screen8 (srcOpacity, destOpacity));

						activeContainer [versionToken + x] = (destOpacity << 24) + (destR << 16) + (destG << 8) + (destB << 0);
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in red, green, blue, opacity order. Pixel x begins at offset + 4 *
		/// x in source and destination, and the mask index moves by one.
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

						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						// Same formula as the int form; only the reading and storing of channels
						// differ.
						destR = (byte)((srcR * destOpacity + destR * srcOpacity - 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity + 255) >> 8);
						destG = (byte)((srcG * destOpacity + destG * srcOpacity - 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity + 255) >> 8);
						destB = (byte)((srcB * destOpacity + destB * srcOpacity - 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity + 255) >> 8);
						destOpacity = (byte)(Screen8 (srcOpacity, destOpacity));

						activeContainer [versionToken + 4 * x] = destR;
						activeContainer [versionToken + 4 * x + 1] = destG;
						activeContainer [versionToken + 4 * x + 2] = destB;
						activeContainer [versionToken + 4 * x + 3] = destOpacity;
					}
				}
			}
		}

		/// <summary>
		/// One packed int colour, unpacked with opacity in the top byte, blended into byte pixels
		/// where opacity is stored last.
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

						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						destR = (byte)((srcR * destOpacity + destR * srcOpacity - 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity + 255) >> 8);
						destG = (byte)((srcG * destOpacity + destG * srcOpacity - 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity + 255) >> 8);
						destB = (byte)((srcB * destOpacity + destB * srcOpacity - 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity + 255) >> 8);
						destOpacity = (byte)(Screen8 (srcOpacity, destOpacity));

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
