/*
 * Blends source pixels, or one solid colour, onto destination pixels under a per-pixel byte mask.
 * Each channel uses a two-case rule. Where Sc·Da + Dc·Sa reaches Sa·Da, the channel becomes Sa·Da
 * plus the uncovered terms Sc·(255 − Da) and Dc·(255 − Sa). Otherwise it becomes Dc·Sa divided by
 * a fixed-point (255 − Sc/Sa) plus the same terms, which is the premultiplied colour-dodge rule.
 * The eight QueueQueue overrides differ only in layout: packed ARGB ints, four-byte pixels with
 * alpha last, three-byte opaque pixels, or one-byte grey under a grey-alpha source. The mask
 * scales only the source alpha, and a zero mask byte or zero scaled alpha leaves the destination
 * pixel as it was.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class AddinEventArgs: QueueQueue
	{
		public AddinEventArgs ()
		{
		}

		/// <summary>
		/// Packed ints on both sides, with alpha in bits 24–31 and the three channels in bits
		/// 16–23, 8–15 and 0–7; destOffset, sourceOffset and maskOffset all count whole pixels.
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
				// A zero mask byte skips the pixel entirely, so masked-out pixels keep their old
				// value bit for bit.
				if (mask [maskOffset + i] != 0) {
					byte5 = (byte)(source [sourceOffset + i] >> 24 & 255);
					byte6 = (byte)(source [sourceOffset + i] >> 16 & 255);
					byte7 = (byte)(source [sourceOffset + i] >> 8 & 255);
					byte8 = (byte)(source [sourceOffset + i] & 255);

					// A mask below 255 scales the alpha as (a·m + 255) >> 8, so alpha 200 under
					// mask 128 gives (25600 + 255) >> 8 = 100; the three colour channels are left
					// as read.
					if (mask [maskOffset + i] < 255) {
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					// Besides skipping a fully transparent source, this check keeps the (Sc << 8)
					// / Sa division in the second branch below from ever dividing by zero.
					if (byte5 != 0) {
						byte1 = (byte)(dest [destOffset + i] >> 24 & 255);
						byte2 = (byte)(dest [destOffset + i] >> 16 & 255);
						byte3 = (byte)(dest [destOffset + i] >> 8 & 255);
						byte4 = (byte)(dest [destOffset + i] & 255);

						// byte9 is 255 − Da and byte10 is 255 − Sa; they weight the part of the
						// source outside the destination and the part of the destination outside
						// the source.
						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						int redScratch;
						int greenScratch;
						int blueScratch;
						int argbRed;
						int argbGreen;
						int argbBlue;
						int argbAlpha;
						// The scratch values are Dc·Sa per channel, the argb values Sc·Da per
						// channel, and argbAlpha is Sa·Da; each product is at most 65025, so int
						// arithmetic cannot overflow.
						redScratch = byte2 * byte5;
						greenScratch = byte3 * byte5;
						blueScratch = byte4 * byte5;
						argbRed = byte6 * byte1;
						argbGreen = byte7 * byte1;
						argbBlue = byte8 * byte1;
						argbAlpha = byte5 * byte1;

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(argbRed + redScratch >= argbAlpha ? ((argbAlpha + byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8 : (redScratch / (255 - ((byte6 << 8) / byte5)) + (((byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8)));
						// The second branch only runs when Sc·Da < Sa·Da, which forces Da > 0 and
						// Sc < Sa; then (Sc << 8) / Sa is at most 254 and the divisor is at least
						// 1. With Sa = Da = 255, Sc = 100, Dc = 200 the test 25500 + 51000 ≥ 65025
						// holds, giving (65025 + 0 + 0 + 255) >> 8 = 255.
						byte3 = (byte)(argbGreen + greenScratch >= argbAlpha ? ((argbAlpha + byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8 : (greenScratch / (255 - ((byte7 << 8) / byte5)) + (((byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8)));
						byte4 = (byte)(argbBlue + blueScratch >= argbAlpha ? ((argbAlpha + byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8 : (blueScratch / (255 - ((byte8 << 8) / byte5)) + (((byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8)));

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						// Alpha is Sa + Da − ((Sa·Da + 255) >> 8), so Sa 100 and Da 200 give 300 −
						// 79 = 221; it goes back into bits 24–31 ahead of the three channels.
						dest [destOffset + i] = (int)((int)(byte1 << 24) + (int)(byte2 << 16) + (int)(byte3 << 8) + byte4);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// This overload uses one packed colour as the source for every pixel, in the same bit
		/// layout as dest.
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
					// The colour is unpacked again on each pixel because the mask scaling
					// overwrites byte5, and one pixel's scaled alpha must not carry into the next.
					byte5 = (byte)(color >> 24 & 255);
					byte6 = (byte)(color >> 16 & 255);
					byte7 = (byte)(color >> 8 & 255);
					byte8 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte5 != 0) {
						byte1 = (byte)(dest [destOffset + i] >> 24 & 255);
						byte2 = (byte)(dest [destOffset + i] >> 16 & 255);
						byte3 = (byte)(dest [destOffset + i] >> 8 & 255);
						byte4 = (byte)(dest [destOffset + i] & 255);

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						int redScratch;
						int greenScratch;
						int blueScratch;
						int argbRed;
						int argbGreen;
						int argbBlue;
						int argbAlpha;
						redScratch = byte2 * byte5;
						greenScratch = byte3 * byte5;
						blueScratch = byte4 * byte5;
						argbRed = byte6 * byte1;
						argbGreen = byte7 * byte1;
						argbBlue = byte8 * byte1;
						argbAlpha = byte5 * byte1;

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(argbRed + redScratch >= argbAlpha ? ((argbAlpha + byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8 : (redScratch / (255 - ((byte6 << 8) / byte5)) + (((byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8)));
						byte3 = (byte)(argbGreen + greenScratch >= argbAlpha ? ((argbAlpha + byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8 : (greenScratch / (255 - ((byte7 << 8) / byte5)) + (((byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8)));
						byte4 = (byte)(argbBlue + blueScratch >= argbAlpha ? ((argbAlpha + byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8 : (blueScratch / (255 - ((byte8 << 8) / byte5)) + (((byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8)));

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						// The pixel is repacked in the same layout it was read from at the top of
						// this block.
						dest [destOffset + i] = (int)((int)(byte1 << 24) + (int)(byte2 << 16) + (int)(byte3 << 8) + byte4);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Byte arrays with four bytes per pixel, three colour bytes then alpha at offset 3. Pixel
		/// offsets step by 4·i while the mask steps by i, so the mask holds one byte per pixel.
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
					// Alpha is the fourth byte here, where the packed-int form keeps it in the top
					// byte.
					byte5 = source [sourceOffset + 4 * i + 3];

					if (mask [maskOffset + i] < 255) {
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte5 != 0) {
						byte2 = dest [destOffset + 4 * i];
						byte3 = dest [destOffset + 4 * i + 1];
						byte4 = dest [destOffset + 4 * i + 2];
						byte1 = dest [destOffset + 4 * i + 3];

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						int redScratch;
						int greenScratch;
						int blueScratch;
						int argbRed;
						int argbGreen;
						int argbBlue;
						int argbAlpha;
						redScratch = byte2 * byte5;
						greenScratch = byte3 * byte5;
						blueScratch = byte4 * byte5;
						argbRed = byte6 * byte1;
						argbGreen = byte7 * byte1;
						argbBlue = byte8 * byte1;
						argbAlpha = byte5 * byte1;

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(
							argbRed + redScratch >= argbAlpha ?
							((argbAlpha + byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8 :
							(redScratch / (255 - ((byte6 << 8) / byte5)) + (((byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8)));
						// With Sa = Da = 255, Sc = 50, Dc = 100 the test 12750 + 25500 < 65025
						// fails. The channel is then 25500 / (255 − 12800/255) = 25500 / 205 =
						// 124, plus a remainder term of 0.
						byte3 = (byte)(
							argbGreen + greenScratch >= argbAlpha ?
							((argbAlpha + byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8 :
							(greenScratch / (255 - ((byte7 << 8) / byte5)) + (((byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8)));
						byte4 = (byte)(
							argbBlue + blueScratch >= argbAlpha ?
							((argbAlpha + byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8 :
							(blueScratch / (255 - ((byte8 << 8) / byte5)) + (((byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8)));

						// Compute the mixed alpha component:
						byte1 = (byte)(byte5 + byte1 - ((byte5 * byte1 + 127 + 128) >> 8));

						// Each channel returns to the byte it came from, and the new alpha returns
						// to offset 3.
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
		/// Solid colour onto four-byte pixels: colour bits 16–23, 8–15 and 0–7 pair with bytes 0, 1
		/// and 2, and bits 24–31 serve as alpha.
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
					// Re-read per pixel because byte5 is replaced by its mask-scaled value below.
					byte5 = (byte)(color >> 24 & 255);
					byte6 = (byte)(color >> 16 & 255);
					byte7 = (byte)(color >> 8 & 255);
					byte8 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte5 = (byte)(byte5 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte5 != 0) {
						byte2 = dest [destOffset + 4 * i];
						byte3 = dest [destOffset + 4 * i + 1];
						byte4 = dest [destOffset + 4 * i + 2];
						byte1 = dest [destOffset + 4 * i + 3];

						byte byte9 = (byte)(255 - byte1); 
						byte byte10 = (byte)(255 - byte5);

						int redScratch;
						int greenScratch;
						int blueScratch;
						int argbRed;
						int argbGreen;
						int argbBlue;
						int argbAlpha;
						redScratch = byte2 * byte5;
						greenScratch = byte3 * byte5;
						blueScratch = byte4 * byte5;
						argbRed = byte6 * byte1;
						argbGreen = byte7 * byte1;
						argbBlue = byte8 * byte1;
						argbAlpha = byte5 * byte1;

						// Compute the mixed red, green, and blue component:
						byte2 = (byte)(
							argbRed + redScratch >= argbAlpha ?
							((argbAlpha + byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8
							: (redScratch / (255 - ((byte6 << 8) / byte5)) + (((byte6 * byte9 + byte2 * byte10) + 127 + 128) >> 8)));
						byte3 = (byte)(
							argbGreen + greenScratch >= argbAlpha ?
							((argbAlpha + byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8
							: (greenScratch / (255 - ((byte7 << 8) / byte5)) + (((byte7 * byte9 + byte3 * byte10) + 127 + 128) >> 8)));
						byte4 = (byte)(
							argbBlue + blueScratch >= argbAlpha ?
							((argbAlpha + byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8
							: (blueScratch / (255 - ((byte8 << 8) / byte5)) + (((byte8 * byte9 + byte4 * byte10) + 127 + 128) >> 8)));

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
		/// Four-byte source onto a three-byte destination with no alpha byte. Destination alpha is
		/// held at 255, so byte2 (255 − Da) is 0 and the Sc·(255 − Da) term drops out; no alpha is
		/// computed or stored.
		/// </summary>
		internal override void TestCommand (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte byte1 = 255;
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
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte6 != 0) {
						// Destination stride is 3 bytes while source stride is 4, so the two
						// arrays advance at different rates for the same i.
						byte3 = dest [destOffset + 3 * i];
						byte4 = dest [destOffset + 3 * i + 1];
						byte5 = dest [destOffset + 3 * i + 2];

						byte byte2 = (byte)(255 - byte1); 
						byte byte10ScratchmultiplyA = (byte)(255 - byte6);

						int redScratch;
						int greenScratch;
						int blueScratch;
						int argbRed;
						int argbGreen;
						int argbBlue;
						int argbAlpha;

						redScratch = byte3 * byte6;
						greenScratch = byte4 * byte6;
						blueScratch = byte5 * byte6;
						argbRed = byte7 * byte1;
						argbGreen = byte8 * byte1;
						argbBlue = byte9 * byte1;
						argbAlpha = byte6 * byte1;

						// With Da fixed at 255 the first branch reduces to (Sa·255 + Dc·(255 − Sa)
						// + 255) >> 8, and a fully opaque source gives (65025 + 255) >> 8 = 255.
						byte3 = (byte)(
							argbRed + redScratch >= argbAlpha ?
							((argbAlpha + byte7 * byte2 + byte3 * byte10ScratchmultiplyA) + 127 + 128) >> 8
							: (redScratch / (255 - ((byte7 << 8) / byte6)) + (((byte7 * byte2 + byte3 * byte10ScratchmultiplyA) + 127 + 128) >> 8)));
						byte4 = (byte)(
							argbGreen + greenScratch >= argbAlpha ?
							((argbAlpha + byte8 * byte2 + byte4 * byte10ScratchmultiplyA) + 127 + 128) >> 8
							: (greenScratch / (255 - ((byte8 << 8) / byte6)) + (((byte8 * byte2 + byte4 * byte10ScratchmultiplyA) + 127 + 128) >> 8)));
						byte5 = (byte)(
							argbBlue + blueScratch >= argbAlpha ?
							((argbAlpha + byte9 * byte2 + byte5 * byte10ScratchmultiplyA) + 127 + 128) >> 8
							: (blueScratch / (255 - ((byte9 << 8) / byte6)) + (((byte9 * byte2 + byte5 * byte10ScratchmultiplyA) + 127 + 128) >> 8)));

						// Only the three colour bytes are written back; the destination carries no
						// alpha.
						dest [destOffset + 3 * i] = byte3;
						dest [destOffset + 3 * i + 1] = byte4;
						dest [destOffset + 3 * i + 2] = byte5;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid colour onto three-byte opaque pixels: byte7 holds the colour's alpha from bits
		/// 24–31, and byte8 to byte10 hold the channels.
		/// </summary>
		internal override void TestCommand (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte byte1 = 255;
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
						// Only the colour's alpha is scaled by the mask, so byte8 to byte10 enter
						// the blend unscaled.
						byte7 = (byte)(byte7 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte7 != 0) {
						byte3 = dest [destOffset + 3 * i];
						byte4 = dest [destOffset + 3 * i + 1];
						byte5 = dest [destOffset + 3 * i + 2];

						byte byte2 = (byte)(255 - byte1); 
						byte byte10ScratchmultiplyA = (byte)(255 - byte7);

						int redScratch;
						int greenScratch;
						int blueScratch;
						int argbRed;
						int argbGreen;
						int argbBlue;
						int argbAlpha;

						redScratch = byte3 * byte7;
						greenScratch = byte4 * byte7;
						blueScratch = byte5 * byte7;
						argbRed = byte8 * byte1;
						argbGreen = byte9 * byte1;
						argbBlue = byte10 * byte1;
						argbAlpha = byte7 * byte1;

						byte3 = (byte)(
							argbRed + redScratch >= argbAlpha ?
							((argbAlpha + byte8 * byte2 + byte3 * byte10ScratchmultiplyA) + 127 + 128) >> 8
							: (redScratch / (255 - ((byte8 << 8) / byte7)) + (((byte8 * byte2 + byte3 * byte10ScratchmultiplyA) + 127 + 128) >> 8)));
						byte4 = (byte)(
							argbGreen + greenScratch >= argbAlpha ?
							((argbAlpha + byte9 * byte2 + byte4 * byte10ScratchmultiplyA) + 127 + 128) >> 8
							: (greenScratch / (255 - ((byte9 << 8) / byte7)) + (((byte9 * byte2 + byte4 * byte10ScratchmultiplyA) + 127 + 128) >> 8)));
						byte5 = (byte)(
							argbBlue + blueScratch >= argbAlpha ?
							((argbAlpha + byte10 * byte2 + byte5 * byte10ScratchmultiplyA) + 127 + 128) >> 8
							: (blueScratch / (255 - ((byte10 << 8) / byte7)) + (((byte10 * byte2 + byte5 * byte10ScratchmultiplyA) + 127 + 128) >> 8)));

						dest [destOffset + 3 * i] = byte3;
						dest [destOffset + 3 * i + 1] = byte4;
						dest [destOffset + 3 * i + 2] = byte5;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Grey-alpha source at two bytes per pixel, grey first and alpha second, onto one grey
		/// byte per pixel that is treated as opaque. The two-case rule runs on the single channel.
		/// </summary>
		internal override void ExtractTreeNode (byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte byte4 = 255;
			byte byte3;
			byte byte6;
			byte byte7;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte7 = source [sourceOffset + 2 * i];
					byte6 = source [sourceOffset + 2 * i + 1];

					if (mask [maskOffset + i] < 255) {
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					// A zero scaled alpha skips the pixel and also guards the (Sc << 8) / Sa
					// division below.
					if (byte6 != 0) {
						byte3 = dest [destOffset + i];

						byte byte2 = (byte)(255 - byte4); 
						byte byte5 = (byte)(255 - byte6);

						int redScratch;
						int argbRed;
						int argbAlpha;

						redScratch = byte3 * byte6;
						argbRed = byte7 * byte4;
						argbAlpha = byte6 * byte4;

						// As in the colour cases, the second branch implies Sc < Sa, so the
						// divisor 255 − (Sc << 8) / Sa stays at least 1.
						byte3 = (byte)(
							argbRed + redScratch >= argbAlpha ?
							((argbAlpha + byte7 * byte2 + byte3 * byte5) + 127 + 128) >> 8
							: (redScratch / (255 - ((byte7 << 8) / byte6)) + (((byte7 * byte2 + byte3 * byte5) + 127 + 128) >> 8)));

						// Only the grey byte is written; there is no destination alpha to update.
						dest [destOffset + i] = byte3;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid grey colour: bits 8–15 are the alpha and bits 0–7 the grey value, and bits 16–31
		/// are never read.
		/// </summary>
		internal override void ExtractTreeNode (byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte byte4 = 255;
			byte byte3;
			byte byte6;
			byte byte7;
			int i = 0;

			while (i < count) {
				if (mask [maskOffset + i] != 0) {
					byte6 = (byte)(color >> 8 & 255);
					byte7 = (byte)(color & 255);

					if (mask [maskOffset + i] < 255) {
						byte6 = (byte)(byte6 * mask [maskOffset + i] + 127 + 128 >> 8);
					}

					if (byte6 != 0) {
						byte3 = dest [destOffset + i];

						byte byte2 = (byte)(255 - byte4); 
						byte byte5 = (byte)(255 - byte6);

						int redScratch;
						int argbRed;
						int argbAlpha;

						redScratch = byte3 * byte6;
						argbRed = byte7 * byte4;
						argbAlpha = byte6 * byte4;

						byte3 = (byte)(
							argbRed + redScratch >= argbAlpha ?
							((argbAlpha + byte7 * byte2 + byte3 * byte5) + 127 + 128) >> 8
							: (redScratch / (255 - ((byte7 << 8) / byte6)) + (((byte7 * byte2 + byte3 * byte5) + 127 + 128) >> 8)));

						dest [destOffset + i] = byte3;
					}
				}
				i++;
			}
		}

	}
}
