/*
 * Blends a source layer or a single colour into a destination buffer, pixel by pixel, under an
 * 8-bit coverage mask, with an exclusion rule. Equal colours tend toward black and a colour
 * against black stays unchanged. Each method skips pixels whose mask is 0 and scales all source
 * channels by the mask when it is below 255. It skips pixels whose scaled alpha is 0, combines
 * each channel and the alphas, and writes the result back in place. Buffers hold packed ARGB ints
 * or four RGBA bytes per pixel.
 */
namespace SeldaZo
{
	// do an exclusion operation calculate the resulting color based on source color
	internal class SelectionStream : SolutionSettings
	{
		// do an exclusion operation calculate the resulting color based on source color
		public SelectionStream()
		{

		}


		// perform the blend
		internal override void OrderMemory(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Ints hold alpha in bits 24-31, then red, green and blue, one per pixel; the mask has
			// one byte per pixel.
			byte SA, RA, BA, GA, sca, RS, GS, BS;

			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;


				sca = (byte)((source[sourceOffset + loc] >> 24) & 255);
				RS = (byte)((source[sourceOffset + loc] >> 16) & 255);
				GS = (byte)((source[sourceOffset + loc] >> 8) & 255);
				BS = (byte)(source[sourceOffset + loc] & 255);

				// Mask scaling rounds up by adding 255 before >> 8, e.g. 200 with mask 128 gives
				// 100, and a full mask is skipped since it would return each value unchanged.
				if (mask[maskOffset + loc] < 255)
				{
					RS = (byte)((RS * mask[maskOffset + loc] + 255) >> 8);
					GS = (byte)((GS * mask[maskOffset + loc] + 255) >> 8);
					BS = (byte)((BS * mask[maskOffset + loc] + 255) >> 8);
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
				}

				// Nonzero inputs never round down to 0, so this skip happens only when the source
				// alpha was 0 to begin with.
				if (sca == 0)
					continue;

				SA = (byte)((dest[destOffset + loc] >> 24) & 255);
				RA = (byte)((dest[destOffset + loc] >> 16) & 255);
				GA = (byte)((dest[destOffset + loc] >> 8) & 255);
				BA = (byte)(dest[destOffset + loc] & 255);

				// RS * SA + RS * iSA is 255 * RS, and likewise for RA, so each channel comes to
				// (255 * (RS + RA) - 2 * RS * RA + 255) >> 8 and the alphas cancel out; e.g. 255
				// and 255 give 0, 255 and 0 give 255, and 128 and 128 give (65280 - 32768 + 255)
				// >> 8 = 127.
				byte iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((RS * SA + RA * sca - 2 * RS * RA + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((GS * SA + GA * sca - 2 * GS * GA + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((BS * SA + BA * sca - 2 * BS * BA + BS * iSA + BA * isca + 255) >> 8);
				// Alpha is the union sca + SA - sca * SA / 255, e.g. 255 with anything stays 255.
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				// SA << 24 makes the int negative for alpha of 128 or more, which the unpacking
				// masks off on the next read.
				dest[destOffset + loc] = (SA << 24) | (RA << 16) | (GA << 8) | BA;
			}
		}
		/// <summary>
		/// The colour is unpacked on each pixel because the mask step overwrites these locals.
		/// </summary>
		internal override void OrderMemory(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte SA, RA, BA, GA, sca, RS, GS, BS;
			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;


				sca = (byte)((color >> 24) & 255);
				RS = (byte)((color >> 16) & 255);
				GS = (byte)((color >> 8) & 255);
				BS = (byte)(color & 255);

				if (mask[maskOffset + loc] < 255)
				{
					RS = (byte)((RS * mask[maskOffset + loc] + 255) >> 8);
					GS = (byte)((GS * mask[maskOffset + loc] + 255) >> 8);
					BS = (byte)((BS * mask[maskOffset + loc] + 255) >> 8);
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
				}

				if (sca == 0)
					continue;

				SA = (byte)((dest[destOffset + loc] >> 24) & 255);
				RA = (byte)((dest[destOffset + loc] >> 16) & 255);
				GA = (byte)((dest[destOffset + loc] >> 8) & 255);
				BA = (byte)(dest[destOffset + loc] & 255);

				byte iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((RS * SA + RA * sca - 2 * RS * RA + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((GS * SA + GA * sca - 2 * GS * GA + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((BS * SA + BA * sca - 2 * BS * BA + BS * iSA + BA * isca + 255) >> 8);
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + loc] = (SA << 24) | (RA << 16) | (GA << 8) | BA;
			}
		}
		/// <summary>
		/// Four bytes per pixel in the order red, green, blue, alpha, addressed at offset + 4 *
		/// loc.
		/// </summary>
		internal override void OrderMemory(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte SA, RA, BA, GA, sca, RS, GS, BS;
			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;

				RS = source[sourceOffset + 4 * loc];
				GS = source[sourceOffset + 4 * loc + 1];
				BS = source[sourceOffset + 4 * loc + 2];
				sca = source[sourceOffset + 4 * loc + 3];

				if (mask[maskOffset + loc] < 255)
				{
					RS = (byte)((RS * mask[maskOffset + loc] + 255) >> 8);
					GS = (byte)((GS * mask[maskOffset + loc] + 255) >> 8);
					BS = (byte)((BS * mask[maskOffset + loc] + 255) >> 8);
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
				}

				if (sca == 0)
					continue;

				RA = dest[destOffset + 4 * loc];
				GA = dest[destOffset + 4 * loc + 1];
				BA = dest[destOffset + 4 * loc + 2];
				SA = dest[destOffset + 4 * loc + 3];

				byte iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((RS * SA + RA * sca - 2 * RS * RA + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((GS * SA + GA * sca - 2 * GS * GA + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((BS * SA + BA * sca - 2 * BS * BA + BS * iSA + BA * isca + 255) >> 8);
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + 4 * loc] = RA;
				dest[destOffset + 4 * loc + 1] = GA;
				dest[destOffset + 4 * loc + 2] = BA;
				dest[destOffset + 4 * loc + 3] = SA;
			}
		}
		/// <summary>
		/// The single colour is read as a packed ARGB int and written into RGBA bytes.
		/// </summary>
		internal override void OrderMemory(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte SA, RA, BA, GA, sca, RS, GS, BS;
			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;

				sca = (byte)((color >> 24) & 255);
				RS = (byte)((color >> 16) & 255);
				GS = (byte)((color >> 8) & 255);
				BS = (byte)(color & 255);

				if (mask[maskOffset + loc] < 255)
				{
					RS = (byte)((RS * mask[maskOffset + loc] + 255) >> 8);
					GS = (byte)((GS * mask[maskOffset + loc] + 255) >> 8);
					BS = (byte)((BS * mask[maskOffset + loc] + 255) >> 8);
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
				}

				if (sca == 0)
					continue;

				RA = dest[destOffset + 4 * loc];
				GA = dest[destOffset + 4 * loc + 1];
				BA = dest[destOffset + 4 * loc + 2];
				SA = dest[destOffset + 4 * loc + 3];

				byte iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((RS * SA + RA * sca - 2 * RS * RA + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((GS * SA + GA * sca - 2 * GS * GA + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((BS * SA + BA * sca - 2 * BS * BA + BS * iSA + BA * isca + 255) >> 8);
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + 4 * loc] = RA;
				dest[destOffset + 4 * loc + 1] = GA;
				dest[destOffset + 4 * loc + 2] = BA;
				dest[destOffset + 4 * loc + 3] = SA;
			}
		}
	}
}
