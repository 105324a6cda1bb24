/*
 * Blends a source into a destination buffer in place with the premultiplied color-dodge formula,
 * one pixel per loop step. A channel saturates when source color times destination alpha plus
 * destination color times source alpha reaches the product of the alphas. Otherwise the
 * destination is divided by one minus the source's color-to-alpha ratio. Both branches then add
 * each side's color weighted by the coverage the other side lacks. The overloads differ only in
 * layout: packed ARGB int, four-byte RGBA, opaque three-byte RGB or one-byte gray destinations,
 * fed by a source array or one solid color, with a mask byte per pixel gating and scaling the
 * source alpha.
 */
using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Has no fields, so each call depends only on its arguments and calls share no state.
	/// </summary>
	internal class EditorResolver : StubLoader
	{
		public EditorResolver() : base()
		{
		}

		/// <summary>
		/// In this overload the source and destination are both packed ints: alpha in bits 24–31,
		/// red 16–23, green 8–15, blue 0–7. queryHeader, lockHeader and logHandle are starting
		/// indices into the destination, source and mask arrays, and currentCategory is the pixel
		/// count. A count of 0 or less leaves the destination untouched.
		/// </summary>
		internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte AA;
			byte AR;
			byte AG;
			byte AB;

			byte BA;
			byte BR;
			byte BG;
			byte BB;

			for (int i = 0; i < currentCategory; i++)
			{
				// unchecked makes the explicit (byte) casts below truncate rather than throw when
				// the build turns on overflow checking.
				unchecked
				{
					// A mask byte of 0 skips the pixel, so neither source nor destination is read
					// for it.
					if (parentManager[logHandle + i] != 0x00)
					{
					// Right shift of a negative int keeps the sign bit, so the & 0xFF after each
					// shift isolates the byte; any alpha of 0x80 or more makes the packed int
					// negative.
					BA = (byte)((urlHandle[lockHeader + i] >> 24) & 0xFF);
						BR = (byte)((urlHandle[lockHeader + i] >> 16) & 0xFF);
						BG = (byte)((urlHandle[lockHeader + i] >> 8) & 0xFF);
						BB = (byte)(urlHandle[lockHeader + i] & 0xFF);
						// Mask 255 is skipped only as a shortcut: (BA * 255 + 0xFF) >> 8 gives BA
						// back for every byte value.
						if (parentManager[logHandle + i] != 0xFF)
						{
							// (x + 0xFF) >> 8 stands in for division by 255. BA 255 with mask 128
							// gives (32640 + 255) >> 8 = 128. Mask 1 gives (255 + 255) >> 8 = 1,
							// so a nonzero mask never drops an opaque source to 0.
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						// A masked source alpha of 0 leaves the destination pixel as it was, and
						// it also keeps BA nonzero for the division by BA below.
						if (BA != 0x00)
						{
							AA = (byte)((addressInstance[queryHeader + i] >> 24) & 0xFF);
							AR = (byte)((addressInstance[queryHeader + i] >> 16) & 0xFF);
							AG = (byte)((addressInstance[queryHeader + i] >> 8) & 0xFF);
							AB = (byte)(addressInstance[queryHeader + i] & 0xFF);
							// iAA and iBA are 255 minus each alpha, the coverage each side lacks;
							// every product below stays within 255 * 255 = 65025.
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							// ABR, ABG and ABB weight destination color by source alpha. BAR, BAG
							// and BAB weight source color by destination alpha. BaAa is the alpha
							// product their sum is tested against.
							int ABR = AR * BA;
							int ABG = AG * BA;
							int ABB = AB * BA;
							int BAR = BR * AA;
							int BAG = BG * AA;
							int BAB = BB * AA;
							int BaAa = BA * AA;

							// The second branch is reached only when BR * AA + AR * BA < BA * AA.
							// That forces AA > 0 and BR < BA, so (BR << 8) / BA is at most 254 and
							// the divisor is at least 1.
							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							// Here are worked numbers with both alphas at 255. With BR 100 and AR
							// 50, 25500 + 12750 < 65025, so the result is 12750 / (255 - 25600 /
							// 255) = 12750 / 155 = 82, plus (0 + 0 + 255) >> 8 = 0. With BR 200
							// and AR 100, the sum 76500 saturates to (65025 + 255) >> 8 = 255.
							BG = (byte)(BAG + ABG >= BaAa ? (BaAa + BG * iAA + AG * iBA + 0xFF) >> 8 : ABG / (0xFF - ((BG << 8) / BA)) + ((BG * iAA + AG * iBA + 0xFF) >> 8));
							// When each color is at most its own alpha, the first branch's sum is
							// at most 65025 + 255 = 65280, which shifts down to 255 and fits the
							// byte.
							BB = (byte)(BAB + ABB >= BaAa ? (BaAa + BB * iAA + AB * iBA + 0xFF) >> 8 : ABB / (0xFF - ((BB << 8) / BA)) + ((BB * iAA + AB * iBA + 0xFF) >> 8));

							// Alpha is the union of coverages, computed after the channels because
							// they still need the masked source alpha in BA. For example, AA 128
							// and BA 128 give 256 - ((16384 + 255) >> 8) = 192.
							BA = (byte)(AA + BA - ((AA * BA + 0xFF) >> 8));
							// BA << 24 with BA 0x80 or more yields a negative int carrying the
							// same bits.
							addressInstance[queryHeader + i] = (BA << 24) + (BR << 16) + (BG << 8) + BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// This overload blends a solid color: urlHandle is one packed ARGB color used for every
		/// pixel, lockHeader is the mask array and parentManager its starting index. The per-pixel
		/// blend is the same as in the array overload.
		/// </summary>
		internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
		{
			byte AA;
			byte AR;
			byte AG;
			byte AB;

			byte BA;
			byte BR;
			byte BG;
			byte BB;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (lockHeader[parentManager + i] != 0x00)
					{
					// The color is unpacked again for each pixel because the masking step
					// overwrites BA.
					BA = (byte)((urlHandle >> 24) & 0xFF);
						BR = (byte)((urlHandle >> 16) & 0xFF);
						BG = (byte)((urlHandle >> 8) & 0xFF);
						BB = (byte)(urlHandle & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AA = (byte)((addressInstance[queryHeader + i] >> 24) & 0xFF);
							AR = (byte)((addressInstance[queryHeader + i] >> 16) & 0xFF);
							AG = (byte)((addressInstance[queryHeader + i] >> 8) & 0xFF);
							AB = (byte)(addressInstance[queryHeader + i] & 0xFF);
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int ABG = AG * BA;
							int ABB = AB * BA;
							int BAR = BR * AA;
							int BAG = BG * AA;
							int BAB = BB * AA;
							int BaAa = BA * AA;

							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							BG = (byte)(BAG + ABG >= BaAa ? (BaAa + BG * iAA + AG * iBA + 0xFF) >> 8 : ABG / (0xFF - ((BG << 8) / BA)) + ((BG * iAA + AG * iBA + 0xFF) >> 8));
							BB = (byte)(BAB + ABB >= BaAa ? (BaAa + BB * iAA + AB * iBA + 0xFF) >> 8 : ABB / (0xFF - ((BB << 8) / BA)) + ((BB * iAA + AB * iBA + 0xFF) >> 8));

							BA = (byte)(AA + BA - ((AA * BA + 0xFF) >> 8));
							addressInstance[queryHeader + i] = (BA << 24) + (BR << 16) + (BG << 8) + BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Both sides hold four bytes per pixel in R, G, B, A order. queryHeader and lockHeader are
		/// byte offsets, pixel i spans offset + 4i to offset + 4i + 3, and logHandle indexes the
		/// mask at one byte per pixel.
		/// </summary>
		internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte AA;
			byte AR;
			byte AG;
			byte AB;

			byte BA;
			byte BR;
			byte BG;
			byte BB;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (parentManager[logHandle + i] != 0x00)
					{
						BR = urlHandle[lockHeader + (4 * i)];
						BG = urlHandle[lockHeader + (4 * i) + 1];
						BB = urlHandle[lockHeader + (4 * i) + 2];
						// Alpha is the fourth byte in this layout, not the top byte as in the
						// packed int.
						BA = urlHandle[lockHeader + (4 * i) + 3];
						if (parentManager[logHandle + i] != 0xFF)
						{
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							// All four destination bytes are read before any write, so the blend
							// sees the pixel as it was.
							AR = addressInstance[queryHeader + (4 * i)];
							AG = addressInstance[queryHeader + (4 * i) + 1];
							AB = addressInstance[queryHeader + (4 * i) + 2];
							AA = addressInstance[queryHeader + (4 * i) + 3];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int ABG = AG * BA;
							int ABB = AB * BA;
							int BAR = BR * AA;
							int BAG = BG * AA;
							int BAB = BB * AA;
							int BaAa = BA * AA;

							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							BG = (byte)(BAG + ABG >= BaAa ? (BaAa + BG * iAA + AG * iBA + 0xFF) >> 8 : ABG / (0xFF - ((BG << 8) / BA)) + ((BG * iAA + AG * iBA + 0xFF) >> 8));
							BB = (byte)(BAB + ABB >= BaAa ? (BaAa + BB * iAA + AB * iBA + 0xFF) >> 8 : ABB / (0xFF - ((BB << 8) / BA)) + ((BB * iAA + AB * iBA + 0xFF) >> 8));
							// The alpha update comes last because the channel formulas above use
							// the masked source alpha, not the blended one.
							BA = (byte)(AA + BA - ((AA * BA + 0xFF) >> 8));
							addressInstance[queryHeader + (4 * i)] = BR;
							addressInstance[queryHeader + (4 * i) + 1] = BG;
							addressInstance[queryHeader + (4 * i) + 2] = BB;
							addressInstance[queryHeader + (4 * i) + 3] = BA;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid packed ARGB color onto four-byte RGBA bytes. The color is unpacked from
		/// int bit positions, but results are written in byte order R, G, B, A.
		/// </summary>
		internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager) {
			byte AA;
			byte AR;
			byte AG;
			byte AB;

			byte BA;
			byte BR;
			byte BG;
			byte BB;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (lockHeader[parentManager + i] != 0x00)
					{
						// The color is unpacked again for each pixel because masking overwrites
						// BA.
						BA = (byte)((urlHandle >> 24) & 0xFF);
						BR = (byte)((urlHandle >> 16) & 0xFF);
						BG = (byte)((urlHandle >> 8) & 0xFF);
						BB = (byte)(urlHandle & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + (4 * i)] ;
							AG = addressInstance[queryHeader + (4 * i) + 1];
							AB = addressInstance[queryHeader + (4 * i) + 2];
							AA = addressInstance[queryHeader + (4 * i) + 3];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int ABG = AG * BA;
							int ABB = AB * BA;
							int BAR = BR * AA;
							int BAG = BG * AA;
							int BAB = BB * AA;
							int BaAa = BA * AA;

							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							BG = (byte)(BAG + ABG >= BaAa ? (BaAa + BG * iAA + AG * iBA + 0xFF) >> 8 : ABG / (0xFF - ((BG << 8) / BA)) + ((BG * iAA + AG * iBA + 0xFF) >> 8));
							BB = (byte)(BAB + ABB >= BaAa ? (BaAa + BB * iAA + AB * iBA + 0xFF) >> 8 : ABB / (0xFF - ((BB << 8) / BA)) + ((BB * iAA + AB * iBA + 0xFF) >> 8));
							BA = (byte)(AA + BA - ((AA * BA + 0xFF) >> 8));
							addressInstance[queryHeader + (4 * i)] = BR;
							addressInstance[queryHeader + (4 * i) + 1] = BG;
							addressInstance[queryHeader + (4 * i) + 2] = BB;
							addressInstance[queryHeader + (4 * i) + 3] = BA;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is three-byte RGB with no stored alpha, so it is treated as opaque
		/// through the constant AA. The source is four-byte RGBA with a stride of 4, and the
		/// destination stride is 3.
		/// </summary>
		internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte AR;
			byte AG;
			byte AB;

			byte BA;
			byte BR;
			byte BG;
			byte BB;
			// With AA fixed at 255, iAA is 0, so the source-times-missing-destination terms
			// vanish. BaAa becomes BA * 255, and no alpha is written back.
			const byte AA = 0xFF;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (parentManager[logHandle + i] != 0x00)
					{
						BR = urlHandle[lockHeader + (4 * i)];
						BG = urlHandle[lockHeader + (4 * i) + 1];
						BB = urlHandle[lockHeader + (4 * i) + 2];
						BA = urlHandle[lockHeader + (4 * i) + 3];
						if (parentManager[logHandle + i] != 0xFF)
						{
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							// Both offsets count bytes; pixel i starts at queryHeader + 3i in the
							// destination and at lockHeader + 4i in the source.
							AR = addressInstance[queryHeader + (3 * i)];
							AG = addressInstance[queryHeader + (3 * i) + 1];
							AB = addressInstance[queryHeader + (3 * i) + 2];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int ABG = AG * BA;
							int ABB = AB * BA;
							int BAR = BR * AA;
							int BAG = BG * AA;
							int BAB = BB * AA;
							int BaAa = BA * AA;

							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							BG = (byte)(BAG + ABG >= BaAa ? (BaAa + BG * iAA + AG * iBA + 0xFF) >> 8 : ABG / (0xFF - ((BG << 8) / BA)) + ((BG * iAA + AG * iBA + 0xFF) >> 8));
							BB = (byte)(BAB + ABB >= BaAa ? (BaAa + BB * iAA + AB * iBA + 0xFF) >> 8 : ABB / (0xFF - ((BB << 8) / BA)) + ((BB * iAA + AB * iBA + 0xFF) >> 8));
							addressInstance[queryHeader + (3 * i)] = BR;
							addressInstance[queryHeader + (3 * i) + 1] = BG;
							addressInstance[queryHeader + (3 * i) + 2] = BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid packed ARGB color onto the opaque three-byte destination, masked per
		/// pixel from lockHeader starting at parentManager.
		/// </summary>
		internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager) {
			byte AR;
			byte AG;
			byte AB;

			byte BA;
			byte BR;
			byte BG;
			byte BB;
			const byte AA = 0xFF;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (lockHeader[parentManager + i] != 0x00)
					{
						BA = (byte)((urlHandle >> 24) & 0xFF);
						BR = (byte)((urlHandle >> 16) & 0xFF);
						BG = (byte)((urlHandle >> 8) & 0xFF);
						BB = (byte)(urlHandle & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + (3 * i)];
							AG = addressInstance[queryHeader + (3 * i) + 1];
							AB = addressInstance[queryHeader + (3 * i) + 2];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int ABG = AG * BA;
							int ABB = AB * BA;
							int BAR = BR * AA;
							int BAG = BG * AA;
							int BAB = BB * AA;
							int BaAa = BA * AA;

							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							BG = (byte)(BAG + ABG >= BaAa ? (BaAa + BG * iAA + AG * iBA + 0xFF) >> 8 : ABG / (0xFF - ((BG << 8) / BA)) + ((BG * iAA + AG * iBA + 0xFF) >> 8));
							BB = (byte)(BAB + ABB >= BaAa ? (BaAa + BB * iAA + AB * iBA + 0xFF) >> 8 : ABB / (0xFF - ((BB << 8) / BA)) + ((BB * iAA + AB * iBA + 0xFF) >> 8));
							addressInstance[queryHeader + (3 * i)] = BR;
							addressInstance[queryHeader + (3 * i) + 1] = BG;
							addressInstance[queryHeader + (3 * i) + 2] = BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is gray at one byte per pixel, and the source has two bytes per pixel,
		/// gray then alpha. Only one channel goes through the dodge test against an opaque
		/// destination.
		/// </summary>
		internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
		{
			byte AR;
			byte BA;
			byte BR;

			const byte AA = 0xFF;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (parentManager[logHandle + i] != 0x00)
					{
						// The source stride is 2 while the destination and mask strides are 1.
						BR = urlHandle[lockHeader + (2 * i)];
						BA = urlHandle[lockHeader + (2 * i) + 1];
						if (parentManager[logHandle + i] != 0xFF)
						{
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + i];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int BAR = BR * AA;
							int BaAa = BA * AA;

							// With AA at 255 the test reduces to BR * 255 + AR * BA >= BA * 255.
							// For example, BA 255, BR 100 and AR 50 fail it and give 12750 / 155 =
							// 82.
							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							addressInstance[queryHeader + i] = BR;
						}
					}
				}
			}
		}

		/// <summary>
		/// This solid gray overload reads gray from bits 0–7 and alpha from bits 8–15 of urlHandle,
		/// unlike the ARGB packing of the other solid overloads; higher bits are not read.
		/// </summary>
		internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager) {
			byte AR;
			byte BR;

			const byte AA = 0xFF;

			for (int i = 0; i < currentCategory; i++)
			{
				unchecked
				{
					if (lockHeader[parentManager + i] != 0x00)
					{
						BR = (byte)(urlHandle & 0xFF);
						// BA is reset from urlHandle for every pixel, since masking overwrites it.
						byte BA = (byte)((urlHandle >> 8) & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + i];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);
							int ABR = AR * BA;
							int BAR = BR * AA;
							int BaAa = BA * AA;

							BR = (byte)(BAR + ABR >= BaAa ? (BaAa + BR * iAA + AR * iBA + 0xFF) >> 8 : ABR / (0xFF - ((BR << 8) / BA)) + ((BR * iAA + AR * iBA + 0xFF) >> 8));
							// Only the gray byte is written; this destination stores no alpha.
							addressInstance[queryHeader + i] = BR;
						}
					}
				}
			}
		}
	}
}
