/*
 * Blends source pixels, or one solid colour, onto destination pixels under a per-pixel byte mask.
 * Each channel takes the smaller of Sc·Da and Dc·Sa, plus the part of each layer the other does
 * not cover, which is the premultiplied darken rule. The eight QueueQueue overrides use the same
 * pixel layouts as AddinEventArgs: packed ARGB ints, four-byte pixels with alpha last, three-byte
 * opaque pixels, and one-byte grey with a grey-alpha source. Unlike AddinEventArgs, a mask below
 * 255 scales every source component and not only alpha. A zero mask byte or a zero scaled alpha
 * leaves the destination pixel unchanged.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class OptionsStream: QueueQueue
	{
		public OptionsStream ()
		{
		}

		/// <summary>
		/// Packed ints on both sides, with alpha in bits 24–31 and all offsets counted in whole
		/// pixels.
		/// </summary>
		internal override void UpdateView (int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte byte1;
			byte byte2;
			byte byte3;
			byte byte4;
			byte byte5;
			byte byte6;
			byte byte7;
			byte byte8;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte5 = (byte)(source [sourceOffset + i] >> 24 & 255);
					byte6 = (byte)(source [sourceOffset + i] >> 16 & 255);
					byte7 = (byte)(source [sourceOffset + i] >> 8 & 255);
					byte8 = (byte)(source [sourceOffset + i] & 255);

					// All four source components are scaled by the same mask byte with (x·m + 255)
					// >> 8, so a channel of 200 under mask 64 becomes (12800 + 255) >> 8 = 50.
					if (mask [maskOffset + i] < 255) {
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte8 = (byte)(byte8 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					// A source that is transparent after masking leaves the pixel untouched, and
					// the destination is not even unpacked.
					if (byte5 != 0) {
						byte1 = (byte)(dest [destOffset + i] >> 24 & 255);
						byte2 = (byte)(dest [destOffset + i] >> 16 & 255);
						byte3 = (byte)(dest [destOffset + i] >> 8 & 255);
						byte4 = (byte)(dest [destOffset + i] & 255);

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(System.Math.Min(byte6 * byte1, byte2 * byte5) + byte6 * byte9 + byte2 * byte10 + 127 + 128 >> 8);
						// With Sa = Da = 255, Sc = 100, Dc = 200, Min picks 25500 over 51000, both
						// uncovered terms are 0, and (25500 + 255) >> 8 gives 100, the darker
						// value.
						byte3 = (byte)(System.Math.Min(byte7 * byte1, byte3 * byte5) + byte7 * byte9 + byte3 * byte10 + 127 + 128 >> 8);
						byte4 = (byte)(System.Math.Min(byte8 * byte1, byte4 * byte5) + byte8 * byte9 + byte4 * byte10 + 127 + 128 >> 8);

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						// Alpha is the same union Sa + Da − Sa·Da/255 used by AddinEventArgs,
						// repacked into bits 24–31.
						dest [destOffset + i] = (int)((int)(byte1 << 24) + (int)(byte2 << 16) + (int)(byte3 << 8) + byte4);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// A single packed colour is the source for every pixel. It is unpacked again for each
		/// pixel, so the mask scaling on one pixel never carries into the next.
		/// </summary>
		internal override void UpdateView (int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte byte1;
			byte byte2;
			byte byte3;
			byte byte4;
			byte byte5;
			byte byte6;
			byte byte7;
			byte byte8;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte5 = (byte)(color >> 24 & 255);
					byte6 = (byte)(color >> 16 & 255);
					byte7 = (byte)(color >> 8 & 255);
					byte8 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte8 = (byte)(byte8 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte5 != 0) {
						byte1 = (byte)(dest [destOffset + i] >> 24 & 255);
						byte2 = (byte)(dest [destOffset + i] >> 16 & 255);
						byte3 = (byte)(dest [destOffset + i] >> 8 & 255);
						byte4 = (byte)(dest [destOffset + i] & 255);

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(System.Math.Min(byte6 * byte1, byte2 * byte5) + byte6 * byte9 + byte2 * byte10 + 127 + 128 >> 8);
						byte3 = (byte)(System.Math.Min(byte7 * byte1, byte3 * byte5) + byte7 * byte9 + byte3 * byte10 + 127 + 128 >> 8);
						byte4 = (byte)(System.Math.Min(byte8 * byte1, byte4 * byte5) + byte8 * byte9 + byte4 * byte10 + 127 + 128 >> 8);

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						dest [destOffset + i] = (int)((int)(byte1 << 24) + (int)(byte2 << 16) + (int)(byte3 << 8) + byte4);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Four bytes per pixel with alpha last on both sides; byte offsets advance by 4·i while
		/// the mask advances by i.
		/// </summary>
		internal override void UpdateView (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte byte1;
			byte byte2;
			byte byte3;
			byte byte4;
			byte byte5;
			byte byte6;
			byte byte7;
			byte byte8;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte6 = source [sourceOffset + 4 * i];
					byte7 = source [sourceOffset + 4 * i + 1];
					byte8 = source [sourceOffset + 4 * i + 2];
					byte5 = source [sourceOffset + 4 * i + 3];

					if (mask [maskOffset + i] < 255) {
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte8 = (byte)(byte8 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte5 != 0) {
						byte2 = dest [destOffset + 4 * i];
						byte3 = dest [destOffset + 4 * i + 1];
						byte4 = dest [destOffset + 4 * i + 2];
						byte1 = dest [destOffset + 4 * i + 3];

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(
							System.Math.Min(byte6 * byte1, byte2 * byte5) + byte6 * byte9 + byte2 * byte10 + 127 + 128 >> 8);
						// Every product is at most 65025, so Min plus the two weighted terms stays
						// far inside int range before the shift.
						byte3 = (byte)(
							System.Math.Min(byte7 * byte1, byte3 * byte5) + byte7 * byte9 + byte3 * byte10 + 127 + 128 >> 8);
						byte4 = (byte)(
							System.Math.Min(byte8 * byte1, byte4 * byte5) + byte8 * byte9 + byte4 * byte10 + 127 + 128 >> 8);

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						dest [destOffset + 4 * i] = byte2;
						dest [destOffset + 4 * i + 1] = byte3;
						dest [destOffset + 4 * i + 2] = byte4;
						dest [destOffset + 4 * i + 3] = byte1;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid colour onto four-byte pixels: bits 16–23, 8–15 and 0–7 fill bytes 0, 1 and 2, and
		/// bits 24–31 act as alpha.
		/// </summary>
		internal override void UpdateView (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte byte1;
			byte byte2;
			byte byte3;
			byte byte4;
			byte byte5;
			byte byte6;
			byte byte7;
			byte byte8;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte5 = (byte)(color >> 24 & 255);
					byte6 = (byte)(color >> 16 & 255);
					byte7 = (byte)(color >> 8 & 255);
					byte8 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte8 = (byte)(byte8 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte5 != 0) {
						byte2 = dest [destOffset + 4 * i];
						byte3 = dest [destOffset + 4 * i + 1];
						byte4 = dest [destOffset + 4 * i + 2];
						byte1 = dest [destOffset + 4 * i + 3];

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(System.Math.Min(byte6 * byte1, byte2 * byte5) +
							byte6 * byte9 + byte2 * byte10 + 127 + 128 >> 8);
						byte3 = (byte)(System.Math.Min(byte7 * byte1, byte3 * byte5) +
							byte7 * byte9 + byte3 * byte10 + 127 + 128 >> 8);
						byte4 = (byte)(
							System.Math.Min(byte8 * byte1, byte4 * byte5) + byte8 * byte9 + byte4 * byte10 + 127 + 128 >> 8);

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						dest [destOffset + 4 * i] = byte2;
						dest [destOffset + 4 * i + 1] = byte3;
						dest [destOffset + 4 * i + 2] = byte4;
						dest [destOffset + 4 * i + 3] = byte1;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Four-byte source onto a three-byte opaque destination. byte1 is set to 255 inside the
		/// block, so byte2 is 0, the Sc·(255 − Da) term vanishes, and Min compares Sc·255 with
		/// Dc·Sa.
		/// </summary>
		internal override void TestCommand (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte byte3;
			byte byte4;
			byte byte5;
			byte byte6;
			byte byte7;
			byte byte8;
			byte byte9;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte7 = source [sourceOffset + 4 * i];
					byte8 = source [sourceOffset + 4 * i + 1];
					byte9 = source [sourceOffset + 4 * i + 2];
					byte6 = source [sourceOffset + 4 * i + 3];

					if (mask [maskOffset + i] < 255) {
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte8 = (byte)(byte8 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte9 = (byte)(byte9 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte6 != 0) {
						byte3 = dest [destOffset + 3 * i];
						byte4 = dest [destOffset + 3 * i + 1];
						byte5 = dest [destOffset + 3 * i + 2];

						byte byte1 = 255;
						byte byte2 = (byte)(255 - byte1);
						byte byte10ScratchmultiplyA = (byte)(255 - byte6);

						// Compute the mixed red, green, and blue component:
						byte3 = (byte)(System.Math.Min(byte7 * byte1, byte3 * byte6) +
							byte7 * byte2 + byte3 * byte10ScratchmultiplyA + 127 + 128 >> 8);
						byte4 = (byte)(System.Math.Min(byte8 * byte1, byte4 * byte6) +
							byte8 * byte2 + byte4 * byte10ScratchmultiplyA + 127 + 128 >> 8);
						byte5 = (byte)(
							System.Math.Min(byte9 * byte1, byte5 * byte6) + byte9 * byte2 + byte5 * byte10ScratchmultiplyA + 127 + 128 >> 8);

						// The destination has no alpha byte, so only the three colour bytes are
						// stored.
						dest [destOffset + 3 * i] = byte3;
						dest [destOffset + 3 * i + 1] = byte4;
						dest [destOffset + 3 * i + 2] = byte5;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid colour onto three-byte opaque pixels: byte7 is the colour's alpha and byte8 to
		/// byte10 its channels, and all four are scaled by the mask.
		/// </summary>
		internal override void TestCommand (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte byte3;
			byte byte4;
			byte byte5;
			byte byte7;
			byte byte8;
			byte byte9;
			byte byte10;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte7 = (byte)(color >> 24 & 255);
					byte8 = (byte)(color >> 16 & 255);
					byte9 = (byte)(color >> 8 & 255);
					byte10 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte8 = (byte)(byte8 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte9 = (byte)(byte9 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte10 = (byte)(byte10 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte7 != 0) {
						byte3 = dest [destOffset + 3 * i];
						byte4 = dest [destOffset + 3 * i + 1];
						byte5 = dest [destOffset + 3 * i + 2];

						byte byte1 = 255;
						byte byte2 = (byte)(255 - byte1);
						byte byte10ScratchmultiplyA = (byte)(255 - byte7);

						// Compute the mixed red, green, and blue component:
						byte3 = (byte)(System.Math.Min(byte8 * byte1, byte3 * byte7) +
							byte8 * byte2 + byte3 * byte10ScratchmultiplyA + 127 + 128 >> 8);
						byte4 = (byte)(System.Math.Min(byte9 * byte1, byte4 * byte7) +
							byte9 * byte2 + byte4 * byte10ScratchmultiplyA + 127 + 128 >> 8);
						byte5 = (byte)(
							System.Math.Min(byte10 * byte1, byte5 * byte7) + byte10 * byte2 + byte5 * byte10ScratchmultiplyA + 127 + 128 >> 8);

						dest [destOffset + 3 * i] = byte3;
						dest [destOffset + 3 * i + 1] = byte4;
						dest [destOffset + 3 * i + 2] = byte5;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Gray-alpha source with a 2-byte stride, gray then alpha, onto a 1-byte gray dest treated
		/// as opaque. The mask scales the gray value and the alpha alike.
		/// </summary>
		internal override void ExtractTreeNode (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte byte3;
			byte byte4 = 255;
			byte byte6;
			byte byte7;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte7 = source [sourceOffset + 2 * i];
					byte6 = source [sourceOffset + 2 * i + 1];

					if (mask [maskOffset + i] < 255) {
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					// A zero scaled alpha skips the pixel and leaves its grey byte unchanged.
					if (byte6 != 0) {
						byte3 = dest [destOffset + i];
						byte byte2 = (byte)(255 - byte4);
						byte byte5 = (byte)(255 - byte6);

						// Compute the mixed red, green, and blue component:
						byte3 = (byte)(
							System.Math.Min(byte7 * byte4, byte3 * byte6) + byte7 * byte2 + byte3 * byte5 + 127 + 128 >> 8);
						// With byte4 held at 255, byte2 is 0 and only the Dc·(255 − Sa) remainder
						// is added. Grey 80 at alpha 255 over grey 120 gives min(20400, 30600) =
						// 20400 and (20400 + 255) >> 8 = 80.
						dest [destOffset + i] = byte3;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid grey colour: bits 8–15 give the alpha and bits 0–7 the grey value, and the upper
		/// 16 bits are not read.
		/// </summary>
		internal override void ExtractTreeNode (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte byte3;
			byte byte4 = 255;
			byte byte6;
			byte byte7;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte6 = (byte)(color >> 8 & 255);
					byte7 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte6 != 0) {
						byte3 = dest [destOffset + i];
						byte byte2 = (byte)(255 - byte4);
						byte byte5 = (byte)(255 - byte6);

						// Compute the mixed red, green, and blue component:
						byte3 = (byte)(
							System.Math.Min(byte7 * byte4, byte3 * byte6) + byte7 * byte2 + byte3 * byte5 + 127 + 128 >> 8);
						// Only the single grey byte per pixel is written back.
						dest [destOffset + i] = byte3;
					}
				}
				i++;
			}
		}

	}
}
