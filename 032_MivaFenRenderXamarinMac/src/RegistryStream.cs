/*
 * Applies the hard light blend in place to runs of destination pixels under an 8-bit mask. For
 * each colour channel it compares twice the source with the source opacity. It then picks a
 * multiply-like or a screen-like formula and adds the uncovered part of each layer. Opacity
 * combines by screening. The ResolveMemory overloads handle packed 32-bit ints and four-byte
 * pixels, each with either a per-pixel source or one packed colour. The SelectTeltanex overloads
 * write into three-byte pixels with no stored opacity. The DisposeSymbol overloads write one byte
 * per pixel. Both of these treat the destination as fully opaque.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Blends with the hard light mode. As in the other classes, a partial mask scales the colour
	/// channels as well as the source opacity.
	/// </summary>
	class RegistryStream : ClientQueue
	{
		#region Methods
		// Multiplies source by destination and divides by 255
		static byte Mlt8 (byte src, byte dst)
		{
			// The + 255 makes any two nonzero bytes multiply to at least 1: 1 * 1 + 255 = 256
			// gives 1. It also gives Mlt8(255, b) = b for every b, so a full mask changes nothing.
			return (byte)((src * dst + 255) >> 8);
		}

		// Screens source on top of destination
		static byte Screen8 (byte src, byte dst)
		{
			// Since Mlt8(255, b) is b, a full opacity on either side screens to 255. Example:
			// Screen8(128, 128) = 192.
			return (byte)(src + dst - Mlt8 (src, dst));
		}

		/// <summary>
		/// Reads activeWrapper source ints from keywordsLength at colorHandle and blends them into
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
					// The & 0xff strips the sign bits that >> copies in when opacity is 128 or
					// more and the int is negative.
					srcOpacity = (byte)((keywordsLength [colorHandle + x] >> 24) & 0xff);
					srcR = (byte)((keywordsLength [colorHandle + x] >> 16) & 0xff);
					srcG = (byte)((keywordsLength [colorHandle + x] >> 8) & 0xff);
					srcB = (byte)((keywordsLength [colorHandle + x] >> 0) & 0xff);

					// Mask dependent opacity
					if (currentContainer [childTimer + x] < byte.MaxValue) {
						srcOpacity = Mlt8 (srcOpacity, currentContainer [childTimer + x]);
						srcR = Mlt8 (srcR, currentContainer [childTimer + x]);
						srcG = Mlt8 (srcG, currentContainer [childTimer + x]);
						srcB = Mlt8 (srcB, currentContainer [childTimer + x]);
					}

					// Only a source that was transparent as read reaches zero here, because
					// masking a nonzero opacity with a nonzero mask gives at least 1.
					if (srcOpacity != 0) {
						destOpacity = (byte)((activeContainer [versionToken + x] >> 24) & 0xff);
						destR = (byte)((activeContainer [versionToken + x] >> 16) & 0xff);
						destG = (byte)((activeContainer [versionToken + x] >> 8) & 0xff);
						destB = (byte)((activeContainer [versionToken + x] >> 0) & 0xff);

						// The inverse opacities carry the uncovered parts: with destOpacity 255,
						// destInvOpacity is 0 and the source-only term vanishes.
						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						// The raw product of both opacities, up to 65025, used only in the
						// screen-like branch.
						int MltSrcOpacity = srcOpacity * destOpacity;

						// The test 2 * srcR < srcOpacity asks whether the source channel is below
						// half its opacity. With both opacities 255, srcR 60 and destR 100 take
						// the multiply branch: 12000 >> 8 = 46. srcR 200 takes the other branch:
						// 65025 - 2 * 155 * 55 + 255 = 48230, and 48230 >> 8 = 188.
						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);
						destG = (byte)(((2 * srcG < srcOpacity
										? 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destG) * (srcOpacity - srcG) + srcG * destInvOpacity + destG * srcInvOpacity + 255)) >> 8);
						destB = (byte)(((2 * srcB < srcOpacity
										? 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destB) * (srcOpacity - srcB) + srcB * destInvOpacity + destB * srcInvOpacity + 255)) >> 8);
						// Opacity combines by screening, as in the other blend classes.
						destOpacity = (byte)(Screen8 (srcOpacity, destOpacity));

						// Repacks with opacity in the top byte, matching the unpacking above.
						activeContainer [versionToken + x] = (destOpacity << 24) + (destR << 16) + (destG << 8) + (destB << 0);
					}
				}
			}
		}

		/// <summary>
		/// One packed colour keywordsLength is blended into every pixel. The mask is colorHandle at
		/// offset currentContainer.
		/// </summary>
		internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			byte destOpacity, destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (colorHandle [currentContainer + x] != byte.MinValue) {
					// Unpacked per pixel because the mask step overwrites these locals.
					srcOpacity = (byte)((keywordsLength >> 24) & 0xff);
					srcR = (byte)((keywordsLength >> 16) & 0xff);
					srcG = (byte)((keywordsLength >> 8) & 0xff);
					srcB = (byte)((keywordsLength >> 0) & 0xff);

					// Mask dependent opacity
					if (colorHandle [currentContainer + x] < byte.MaxValue) {
						srcOpacity = Mlt8 (srcOpacity, colorHandle [currentContainer + x]);
						srcR = Mlt8 (srcR, colorHandle [currentContainer + x]);
						srcG = Mlt8 (srcG, colorHandle [currentContainer + x]);
						srcB = Mlt8 (srcB, colorHandle [currentContainer + x]);
					}

					if (srcOpacity != 0) {
						destOpacity = (byte)((activeContainer [versionToken + x] >> 24) & 0xff);
						destR = (byte)((activeContainer [versionToken + x] >> 16) & 0xff);
						destG = (byte)((activeContainer [versionToken + x] >> 8) & 0xff);
						destB = (byte)((activeContainer [versionToken + x] >> 0) & 0xff);

						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);
						destG = (byte)(((2 * srcG < srcOpacity
										? 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destG) * (srcOpacity - srcG) + srcG * destInvOpacity + destG * srcInvOpacity + 255)) >> 8);
						destB = (byte)(((2 * srcB < srcOpacity
										? 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destB) * (srcOpacity - srcB) + srcB * destInvOpacity + destB * srcInvOpacity + 255)) >> 8);
						destOpacity = (byte)(Screen8 (srcOpacity, destOpacity));

						activeContainer [versionToken + x] = (destOpacity << 24) + (destR << 16) + (destG << 8) + (destB << 0);
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in red, green, blue, opacity order at offset + 4 * x in both
		/// buffers, with one mask byte per pixel.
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
						srcOpacity = Mlt8 (srcOpacity, currentContainer [childTimer + x]);
						srcR = Mlt8 (srcR, currentContainer [childTimer + x]);
						srcG = Mlt8 (srcG, currentContainer [childTimer + x]);
						srcB = Mlt8 (srcB, currentContainer [childTimer + x]);
					}

					if (srcOpacity != 0) {
						// The destination opacity sits in the fourth byte here, not the top byte
						// as in the int form.
						destR = activeContainer [versionToken + 4 * x];
						destG = activeContainer [versionToken + 4 * x + 1];
						destB = activeContainer [versionToken + 4 * x + 2];
						destOpacity = activeContainer [versionToken + 4 * x + 3];

						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);
						destG = (byte)(((2 * srcG < srcOpacity
										? 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destG) * (srcOpacity - srcG) + srcG * destInvOpacity + destG * srcInvOpacity + 255)) >> 8);
						destB = (byte)(((2 * srcB < srcOpacity
										? 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destB) * (srcOpacity - srcB) + srcB * destInvOpacity + destB * srcInvOpacity + 255)) >> 8);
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
		/// Byte destination fed by one packed int colour: the colour is read with opacity highest
		/// and written with opacity last.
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
						srcOpacity = Mlt8 (srcOpacity, colorHandle [currentContainer + x]);
						srcR = Mlt8 (srcR, colorHandle [currentContainer + x]);
						srcG = Mlt8 (srcG, colorHandle [currentContainer + x]);
						srcB = Mlt8 (srcB, colorHandle [currentContainer + x]);
					}

					if (srcOpacity != 0) {
						destR = activeContainer [versionToken + 4 * x];
						destG = activeContainer [versionToken + 4 * x + 1];
						destB = activeContainer [versionToken + 4 * x + 2];
						destOpacity = activeContainer [versionToken + 4 * x + 3];

						byte destInvOpacity = (byte)(255 - destOpacity);
						byte srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);
						destG = (byte)(((2 * srcG < srcOpacity
										? 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destG) * (srcOpacity - srcG) + srcG * destInvOpacity + destG * srcInvOpacity + 255)) >> 8);
						destB = (byte)(((2 * srcB < srcOpacity
										? 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destB) * (srcOpacity - srcB) + srcB * destInvOpacity + destB * srcInvOpacity + 255)) >> 8);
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
		/// The source has four bytes per pixel at colorHandle + 4 * x. The destination has three
		/// bytes per pixel at versionToken + 3 * x and no opacity byte, so it is blended as fully
		/// opaque.
		/// </summary>
		internal override void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			// Fixing destOpacity at 255 makes destInvOpacity 0 for the whole run. The source-only
			// term then drops out and MltSrcOpacity is srcOpacity * 255.
			byte destOpacity = byte.MaxValue;

			byte destInvOpacity = (byte)(255 - destOpacity);
			byte srcInvOpacity;

			byte destR, destG, destB;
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
						srcOpacity = Mlt8 (srcOpacity, currentContainer [childTimer + x]);
						srcR = Mlt8 (srcR, currentContainer [childTimer + x]);
						srcG = Mlt8 (srcG, currentContainer [childTimer + x]);
						srcB = Mlt8 (srcB, currentContainer [childTimer + x]);
					}

					if (srcOpacity != 0) {
						// Three-byte stride: pixel x starts at versionToken + 3 * x.
						destR = activeContainer [versionToken + 3 * x];
						destG = activeContainer [versionToken + 3 * x + 1];
						destB = activeContainer [versionToken + 3 * x + 2];

						// Recomputed for each pixel because the source opacity varies, while the
						// destination values are set once before the loop.
						srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);
						destG = (byte)(((2 * srcG < srcOpacity
										? 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destG) * (srcOpacity - srcG) + srcG * destInvOpacity + destG * srcInvOpacity + 255)) >> 8);
						destB = (byte)(((2 * srcB < srcOpacity
										? 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destB) * (srcOpacity - srcB) + srcB * destInvOpacity + destB * srcInvOpacity + 255)) >> 8);

						// Only colour is written back. With no opacity slot, the Screen8 step used
						// elsewhere has nothing to update.
						activeContainer [versionToken + 3 * x] = destR;
						activeContainer [versionToken + 3 * x + 1] = destG;
						activeContainer [versionToken + 3 * x + 2] = destB;
					}
				}
			}
		}

		/// <summary>
		/// Same opaque three-byte destination, but with one packed colour keywordsLength and the
		/// mask in colorHandle at currentContainer.
		/// </summary>
		internal override void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			byte destOpacity = byte.MaxValue;

			byte destInvOpacity = (byte)(255 - destOpacity);
			byte srcInvOpacity;

			byte destR, destG, destB;
			byte srcOpacity, srcR, srcG, srcB;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (colorHandle [currentContainer + x] != byte.MinValue) {
					// Read with opacity in the top byte, then red, green and blue.
					srcOpacity = (byte)((keywordsLength >> 24) & 0xff);
					srcR = (byte)((keywordsLength >> 16) & 0xff);
					srcG = (byte)((keywordsLength >> 8) & 0xff);
					srcB = (byte)((keywordsLength >> 0) & 0xff);

					// Mask dependent opacity
					if (colorHandle [currentContainer + x] < byte.MaxValue) {
						srcOpacity = Mlt8 (srcOpacity, colorHandle [currentContainer + x]);
						srcR = Mlt8 (srcR, colorHandle [currentContainer + x]);
						srcG = Mlt8 (srcG, colorHandle [currentContainer + x]);
						srcB = Mlt8 (srcB, colorHandle [currentContainer + x]);
					}

					if (srcOpacity != 0) {
						destR = activeContainer [versionToken + 3 * x];
						destG = activeContainer [versionToken + 3 * x + 1];
						destB = activeContainer [versionToken + 3 * x + 2];

						srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);
						destG = (byte)(((2 * srcG < srcOpacity
										? 2 * srcG * destG + srcG * destInvOpacity + destG * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destG) * (srcOpacity - srcG) + srcG * destInvOpacity + destG * srcInvOpacity + 255)) >> 8);
						destB = (byte)(((2 * srcB < srcOpacity
										? 2 * srcB * destB + srcB * destInvOpacity + destB * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destB) * (srcOpacity - srcB) + srcB * destInvOpacity + destB * srcInvOpacity + 255)) >> 8);

						activeContainer [versionToken + 3 * x] = destR;
						activeContainer [versionToken + 3 * x + 1] = destG;
						activeContainer [versionToken + 3 * x + 2] = destB;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form: the source has two bytes per pixel, a value then its opacity, at
		/// colorHandle + 2 * x. The destination has one byte per pixel and is treated as opaque.
		/// </summary>
		internal override void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
		{
			byte destOpacity = byte.MaxValue;

			byte destInvOpacity = (byte)(255 - destOpacity);
			byte srcInvOpacity;

			byte destR;
			byte srcOpacity, srcR;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (currentContainer [childTimer + x] != byte.MinValue) {
					// The source advances two bytes per pixel; the mask and destination advance
					// one.
					srcR = keywordsLength [colorHandle + 2 * x];
					srcOpacity = keywordsLength [colorHandle + 2 * x + 1];
					// Mask dependent opacity
					if (currentContainer [childTimer + x] < byte.MaxValue) {
						srcOpacity = Mlt8 (srcOpacity, currentContainer [childTimer + x]);
						srcR = Mlt8 (srcR, currentContainer [childTimer + x]);
					}
					if (srcOpacity != 0) {
						// The destination index matches the mask index, one byte per pixel.
						destR = activeContainer [versionToken + x];

						srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						// Same hard light rule as for colour channels, with destInvOpacity 0.
						// Example with srcOpacity 255, srcR 200 and destR 100: the result is 188.
						destR = (byte)((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255) >> 8);

						// No opacity is stored, so only the blended value is written.
						activeContainer [versionToken + x] = destR;
					}
				}
			}
		}

		/// <summary>
		/// keywordsLength packs opacity in bits 8 to 15 and the value in bits 0 to 7. Higher bits
		/// are not read.
		/// </summary>
		internal override void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
		{
			byte destOpacity = byte.MaxValue;

			byte destInvOpacity = (byte)(255 - destOpacity);
			byte srcInvOpacity;

			byte destR;
			byte srcOpacity, srcR;

			for (int x = 0; x < activeWrapper; x++) {
				// Skip when the mask value is 0
				if (colorHandle [currentContainer + x] != byte.MinValue) {
					// Both bytes are unpacked per pixel because the mask step overwrites them.
					srcOpacity = (byte)((keywordsLength >> 8) & 0xff);
					srcR = (byte)((keywordsLength >> 0) & 0xff);

					// Mask dependent opacity
					if (colorHandle [currentContainer + x] < byte.MaxValue) {
						srcOpacity = Mlt8 (srcOpacity, colorHandle [currentContainer + x]);
						srcR = Mlt8 (srcR, colorHandle [currentContainer + x]);
					}

					if (srcOpacity != 0) {
						// One destination byte per pixel, at the same step as the mask.
						destR = activeContainer [versionToken + x];

						srcInvOpacity = (byte)(255 - srcOpacity);

						int MltSrcOpacity = srcOpacity * destOpacity;

						// The same two-branch rule, split on whether twice the source value is
						// below its opacity.
						destR = (byte)(((2 * srcR < srcOpacity
										? 2 * srcR * destR + srcR * destInvOpacity + destR * srcInvOpacity
										: MltSrcOpacity - 2 * (destOpacity - destR) * (srcOpacity - srcR) + srcR * destInvOpacity + destR * srcInvOpacity + 255)) >> 8);

						// Only the blended value is stored; the destination holds no opacity.
						activeContainer [versionToken + x] = destR;
					}
				}
			}
		}
		#endregion
	}
}
