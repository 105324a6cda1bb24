/*
 * Blends a source into a destination buffer in place with the premultiplied darken formula. Each
 * channel takes the smaller of source color times destination alpha and destination color times
 * source alpha. It then adds each side's color weighted by the other's missing coverage and
 * divides by 255 through (x + 0xFF) >> 8. The overloads cover packed ARGB int, four-byte RGBA,
 * opaque three-byte RGB and one-byte gray destinations, fed by a source array or one solid color.
 * A mask byte of 0 skips a pixel, 255 applies it fully, and any other value scales every source
 * channel along with its alpha.
 */
using System;
using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Has no fields, so each call depends only on its arguments.
	/// </summary>
	internal class TeltanexProvider : StubLoader
	{
		public TeltanexProvider() : base()
		{
		}

		/// <summary>
		/// Source and destination are packed ints with alpha in the top byte. queryHeader,
		/// lockHeader and logHandle are starting indices into the destination, source and mask
		/// arrays, and currentCategory is the pixel count.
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
				unchecked
				{
					if (parentManager[logHandle + i] != 0x00)
					{
					BA = (byte)((urlHandle[lockHeader + i] >> 24) & 0xFF);
						BR = (byte)((urlHandle[lockHeader + i] >> 16) & 0xFF);
						BG = (byte)((urlHandle[lockHeader + i] >> 8) & 0xFF);
						BB = (byte)(urlHandle[lockHeader + i] & 0xFF);
						// Every channel is scaled, not only alpha, which keeps the source
						// premultiplied. For example, BR 200 with mask 128 becomes (25600 + 255)
						// >> 8 = 100.
						if (parentManager[logHandle + i] != 0xFF)
						{
							BR = (byte)((BR * parentManager[logHandle + i] + 0xFF) >> 8);
							BG = (byte)((BG * parentManager[logHandle + i] + 0xFF) >> 8);
							BB = (byte)((BB * parentManager[logHandle + i] + 0xFF) >> 8);
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						// Skipping zero alpha is a shortcut, since a premultiplied transparent
						// source would give (0 + 0 + AR * 255 + 0xFF) >> 8 = AR anyway.
						if (BA != 0x00)
						{
							AA = (byte)((addressInstance[queryHeader + i] >> 24) & 0xFF);
							AR = (byte)((addressInstance[queryHeader + i] >> 16) & 0xFF);
							AG = (byte)((addressInstance[queryHeader + i] >> 8) & 0xFF);
							AB = (byte)(addressInstance[queryHeader + i] & 0xFF);
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							// Shift binds looser than +, so the whole sum is shifted, not just
							// 0xFF. With both alphas at 255, BR 200 and AR 100 give (25500 + 0 + 0
							// + 255) >> 8 = 100, the darker value.
							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);
							BG = (byte)(Math.Min(BG * AA, AG * BA) + BG * iAA + AG * iBA + 0xFF >> 8);
							BB = (byte)(Math.Min(BB * AA, AB * BA) + BB * iAA + AB * iBA + 0xFF >> 8);
							// Alpha is the union of coverages, updated after the channels that
							// read the masked BA. Both alphas at 255 give 510 - 255 = 255, so the
							// result stays in a byte.
							BA = (byte)((BA + AA) - ((AA * BA + 0xFF) >> 8));

							addressInstance[queryHeader + i] = (BA << 24) + (BR << 16) + (BG << 8) + BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid packed ARGB color: lockHeader is the mask array and parentManager its
		/// starting index.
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
					// The channels are unpacked again for each pixel because masking overwrites
					// all four.
					BA = (byte)((urlHandle >> 24) & 0xFF);
						BR = (byte)((urlHandle >> 16) & 0xFF);
						BG = (byte)((urlHandle >> 8) & 0xFF);
						BB = (byte)(urlHandle & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BR = (byte)((BR * lockHeader[parentManager + i] + 0xFF) >> 8);
							BG = (byte)((BG * lockHeader[parentManager + i] + 0xFF) >> 8);
							BB = (byte)((BB * lockHeader[parentManager + i] + 0xFF) >> 8);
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

							// Here is a worked example with a half-covered source. With BA 128, BR
							// 100, AA 255 and AR 200, the sum is 25500 + 0 + 200 * 127 + 255 =
							// 51155, and 51155 >> 8 = 199.
							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);
							BG = (byte)(Math.Min(BG * AA, AG * BA) + BG * iAA + AG * iBA + 0xFF >> 8);
							BB = (byte)(Math.Min(BB * AA, AB * BA) + BB * iAA + AB * iBA + 0xFF >> 8);
							BA = (byte)((BA + AA) - ((AA * BA + 0xFF) >> 8));

							addressInstance[queryHeader + i] = (BA << 24) + (BR << 16) + (BG << 8) + BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Both sides hold four bytes per pixel in R, G, B, A order at byte offsets queryHeader and
		/// lockHeader; the mask has one byte per pixel from logHandle.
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
						BA = urlHandle[lockHeader + (4 * i) + 3];
						if (parentManager[logHandle + i] != 0xFF)
						{
							BR = (byte)((BR * parentManager[logHandle + i] + 0xFF) >> 8);
							BG = (byte)((BG * parentManager[logHandle + i] + 0xFF) >> 8);
							BB = (byte)((BB * parentManager[logHandle + i] + 0xFF) >> 8);
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + (4 * i)];
							AG = addressInstance[queryHeader + (4 * i) + 1];
							AB = addressInstance[queryHeader + (4 * i) + 2];
							// Destination alpha is the fourth byte, read before any write so the
							// blend sees the pixel as it was.
							AA = addressInstance[queryHeader + (4 * i) + 3];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);
							BG = (byte)(Math.Min(BG * AA, AG * BA) + BG * iAA + AG * iBA + 0xFF >> 8);
							BB = (byte)(Math.Min(BB * AA, AB * BA) + BB * iAA + AB * iBA + 0xFF >> 8);
							// The alpha update comes after the channels, which must see the masked
							// source alpha.
							BA = (byte)((BA + AA) - ((AA * BA + 0xFF) >> 8));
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
		/// Blends a solid packed ARGB color onto four-byte RGBA bytes; results go back in byte
		/// order R, G, B, A.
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
						BA = (byte)((urlHandle >> 24) & 0xFF);
						BR = (byte)((urlHandle >> 16) & 0xFF);
						BG = (byte)((urlHandle >> 8) & 0xFF);
						BB = (byte)(urlHandle & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BR = (byte)((BR * lockHeader[parentManager + i] + 0xFF) >> 8);
							BG = (byte)((BG * lockHeader[parentManager + i] + 0xFF) >> 8);
							BB = (byte)((BB * lockHeader[parentManager + i] + 0xFF) >> 8);
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + (4 * i)];
							AG = addressInstance[queryHeader + (4 * i) + 1];
							AB = addressInstance[queryHeader + (4 * i) + 2];
							AA = addressInstance[queryHeader + (4 * i) + 3];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);
							BG = (byte)(Math.Min(BG * AA, AG * BA) + BG * iAA + AG * iBA + 0xFF >> 8);
							BB = (byte)(Math.Min(BB * AA, AB * BA) + BB * iAA + AB * iBA + 0xFF >> 8);
							BA = (byte)((BA + AA) - ((AA * BA + 0xFF) >> 8));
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
		/// The destination is opaque three-byte RGB with a stride of 3; the source is four-byte
		/// RGBA with a stride of 4.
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
			// With AA fixed at 255, iAA is 0 and each channel reduces to min(BR * 255, AR * BA) +
			// AR * (255 - BA). No alpha is written.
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
							BR = (byte)((BR * parentManager[logHandle + i] + 0xFF) >> 8);
							BG = (byte)((BG * parentManager[logHandle + i] + 0xFF) >> 8);
							BB = (byte)((BB * parentManager[logHandle + i] + 0xFF) >> 8);
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + (3 * i)];
							AG = addressInstance[queryHeader + (3 * i) + 1];
							AB = addressInstance[queryHeader + (3 * i) + 2];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);
							BG = (byte)(Math.Min(BG * AA, AG * BA) + BG * iAA + AG * iBA + 0xFF >> 8);
							BB = (byte)(Math.Min(BB * AA, AB * BA) + BB * iAA + AB * iBA + 0xFF >> 8);
							addressInstance[queryHeader + (3 * i)] = BR;
							addressInstance[queryHeader + (3 * i) + 1] = BG;
							addressInstance[queryHeader + (3 * i) + 2] = BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends a solid packed ARGB color onto the opaque three-byte destination, masked from
		/// lockHeader at parentManager.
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
						// The channels are unpacked again for each pixel because the mask step
						// overwrites them.
						BA = (byte)((urlHandle >> 24) & 0xFF);
						BR = (byte)((urlHandle >> 16) & 0xFF);
						BG = (byte)((urlHandle >> 8) & 0xFF);
						BB = (byte)(urlHandle & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BR = (byte)((BR * lockHeader[parentManager + i] + 0xFF) >> 8);
							BG = (byte)((BG * lockHeader[parentManager + i] + 0xFF) >> 8);
							BB = (byte)((BB * lockHeader[parentManager + i] + 0xFF) >> 8);
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + (3 * i)];
							AG = addressInstance[queryHeader + (3 * i) + 1];
							AB = addressInstance[queryHeader + (3 * i) + 2];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);
							BG = (byte)(Math.Min(BG * AA, AG * BA) + BG * iAA + AG * iBA + 0xFF >> 8);
							BB = (byte)(Math.Min(BB * AA, AB * BA) + BB * iAA + AB * iBA + 0xFF >> 8);
							addressInstance[queryHeader + (3 * i)] = BR;
							addressInstance[queryHeader + (3 * i) + 1] = BG;
							addressInstance[queryHeader + (3 * i) + 2] = BB;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is gray at one byte per pixel; the source has two bytes per pixel, gray
		/// then alpha.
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
						// The source stride is 2, while the destination and mask strides are 1.
						BR = urlHandle[lockHeader + (2 * i)];
						BA = urlHandle[lockHeader + (2 * i) + 1];
						// Here the mask scales both the gray value and alpha.
						if (parentManager[logHandle + i] != 0xFF)
						{
							BR = (byte)((BR * parentManager[logHandle + i] + 0xFF) >> 8);
							BA = (byte)((BA * parentManager[logHandle + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + i];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							// With the destination opaque this is (min(BR * 255, AR * BA) + AR *
							// (255 - BA) + 0xFF) >> 8.
							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);

							addressInstance[queryHeader + i] = BR;
						}
					}
				}
			}
		}

		/// <summary>
		/// This solid gray overload takes gray from bits 0–7 and alpha from bits 8–15 of urlHandle.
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
						// BA is reset from urlHandle for every pixel before masking.
						byte BA = (byte)((urlHandle >> 8) & 0xFF);
						if (lockHeader[parentManager + i] != 0xFF)
						{
							BR = (byte)((BR * lockHeader[parentManager + i] + 0xFF) >> 8);
							BA = (byte)((BA * lockHeader[parentManager + i] + 0xFF) >> 8);
						}
						if (BA != 0x00)
						{
							AR = addressInstance[queryHeader + i];
							byte iAA = (byte)(0xFF - AA);
							byte iBA = (byte)(0xFF - BA);

							// For example, BR 50, BA 255 and AR 120 give (min(12750, 30600) + 0 +
							// 0 + 255) >> 8 = 50.
							BR = (byte)(Math.Min(BR * AA, AR * BA) + BR * iAA + AR * iBA + 0xFF >> 8);

							addressInstance[queryHeader + i] = BR;
						}
					}
				}
			}
		}
	}
}
