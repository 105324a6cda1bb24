/*
 * Blends a source layer or a single colour into a destination buffer, pixel by pixel, under an
 * 8-bit coverage mask, keeping the darker colour. Every method follows the same steps. It skips
 * pixels whose mask is 0 and reads the source. When the mask is below 255 it scales all source
 * channels by the mask, and it skips the pixel if the scaled alpha is 0. It then combines the
 * pixel with the destination and writes the result back in place. The overloads differ only in
 * pixel layout: packed ARGB ints, four RGBA bytes, three RGB bytes with an opaque destination, or
 * a two-byte source onto a one-byte destination.
 */
using System;

namespace SeldaZo
{
	// do a darken operation (output is the min of the component values)
	internal class Partition : SolutionSettings
	{
		// do a darken operation (output is the min of the component values)
		public Partition()
		{

		}


		// perform the blend
		internal override void OrderMemory(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Each int packs alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7, one
			// int per pixel, while the mask has one byte per pixel; dest, source and mask must
			// each hold count entries past their offsets.
			byte SA, RA, BA, GA, sca, RS, GS, BS;

			for (int loc = 0; loc < count; loc++)
			{
				// A zero mask leaves the destination pixel exactly as it was.
				if (mask[maskOffset + loc] == 0)
					continue;

				// The & 255 after >> 24 removes the sign bits that the arithmetic shift copies in
				// when alpha is 128 or more and the int is negative.
				sca = (byte)((source[sourceOffset + loc] >> 24) & 255);
				RS = (byte)((source[sourceOffset + loc] >> 16) & 255);
				GS = (byte)((source[sourceOffset + loc] >> 8) & 255);
				BS = (byte)(source[sourceOffset + loc] & 255);

				// (x * 255 + 255) >> 8 equals x for every byte value, so skipping a full mask
				// gives the same result; a lower mask scales by about mask/255, e.g. 200 with mask
				// 128 gives (25600 + 255) >> 8 = 100.
				if (mask[maskOffset + loc] < 255)
				{
					RS = (byte)((RS * mask[maskOffset + loc] + 255) >> 8);
					GS = (byte)((GS * mask[maskOffset + loc] + 255) >> 8);
					BS = (byte)((BS * mask[maskOffset + loc] + 255) >> 8);
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
				}

				// Any nonzero product x * m gives at least 1 after rounding, so sca is 0 here only
				// if the source alpha was already 0, and such a pixel would leave the destination
				// unchanged anyway.
				if (sca == 0)
					continue;

				SA = (byte)((dest[destOffset + loc] >> 24) & 255);
				RA = (byte)((dest[destOffset + loc] >> 16) & 255);
				GA = (byte)((dest[destOffset + loc] >> 8) & 255);
				BA = (byte)(dest[destOffset + loc] & 255);

				// Min(RS * SA, RA * sca) keeps the darker colour, each weighted by the other
				// layer's alpha, and the iSA and isca terms add each colour where the other layer
				// does not cover; e.g. RS 100, sca 200 over RA 50, SA 255 gives (10000 + 0 + 2750
				// + 255) >> 8 = 50, and results stay within a byte while each colour is no larger
				// than its alpha.
				byte iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((Math.Min(RS * SA, RA * sca) + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((Math.Min(GS * SA, GA * sca) + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((Math.Min(BS * SA, BA * sca) + BS * iSA + BA * isca + 255) >> 8);
				// Alpha becomes the union sca + SA - sca * SA / 255, e.g. 128 over 128 gives 256 -
				// ((16384 + 255) >> 8) = 192.
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				// SA << 24 sets the sign bit for alpha of 128 or more, which the masked unpacking
				// above expects.
				dest[destOffset + loc] = (SA << 24) | (RA << 16) | (GA << 8) | BA;
			}
		}
		/// <summary>
		/// The colour is unpacked again on every pixel because mask scaling overwrites the locals,
		/// so each pixel starts from the unscaled colour.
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
				RA = (byte)((Math.Min(RS * SA, RA * sca) + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((Math.Min(GS * SA, GA * sca) + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((Math.Min(BS * SA, BA * sca) + BS * iSA + BA * isca + 255) >> 8);
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + loc] = (SA << 24) | (RA << 16) | (GA << 8) | BA;
			}
		}
		/// <summary>
		/// Here each pixel takes four bytes in the order red, green, blue, alpha at offset + 4 *
		/// loc, while the mask still has one byte per pixel.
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
				RA = (byte)((Math.Min(RS * SA, RA * sca) + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((Math.Min(GS * SA, GA * sca) + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((Math.Min(BS * SA, BA * sca) + BS * iSA + BA * isca + 255) >> 8);
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + 4 * loc] = RA;
				dest[destOffset + 4 * loc + 1] = GA;
				dest[destOffset + 4 * loc + 2] = BA;
				dest[destOffset + 4 * loc + 3] = SA;
			}
		}
		/// <summary>
		/// The colour arrives as a packed ARGB int but is written into RGBA bytes.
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
				RA = (byte)((Math.Min(RS * SA, RA * sca) + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((Math.Min(GS * SA, GA * sca) + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((Math.Min(BS * SA, BA * sca) + BS * iSA + BA * isca + 255) >> 8);
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + 4 * loc] = RA;
				dest[destOffset + 4 * loc + 1] = GA;
				dest[destOffset + 4 * loc + 2] = BA;
				dest[destOffset + 4 * loc + 3] = SA;
			}
		}


		/// <summary>
		/// The destination has three bytes per pixel, red, green and blue, and no alpha, so it is
		/// blended as fully opaque.
		/// </summary>
		internal override void ExtractIcon(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte RA, BA, GA, sca, RS, GS, BS;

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

				RA = dest[destOffset + 3 * loc];
				GA = dest[destOffset + 3 * loc + 1];
				BA = dest[destOffset + 3 * loc + 2];

				// With SA fixed at 255, iSA is 0 and the RS * iSA term drops out; no alpha is
				// written back because the destination stores none.
				byte SA = 255, iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((Math.Min(RS * SA, RA * sca) + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((Math.Min(GS * SA, GA * sca) + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((Math.Min(BS * SA, BA * sca) + BS * iSA + BA * isca + 255) >> 8);
				dest[destOffset + 3 * loc] = RA;
				dest[destOffset + 3 * loc + 1] = GA;
				dest[destOffset + 3 * loc + 2] = BA;
			}
		}
		/// <summary>
		/// This is the three-byte blend with one packed ARGB colour, unpacked afresh for each
		/// pixel.
		/// </summary>
		internal override void ExtractIcon(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte RA, BA, GA, sca, RS, GS, BS;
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

				RA = dest[destOffset + 3 * loc];
				GA = dest[destOffset + 3 * loc + 1];
				BA = dest[destOffset + 3 * loc + 2];

				byte SA = 255, iSA = (byte)(255 - SA), isca = (byte)(255 - sca);
				RA = (byte)((Math.Min(RS * SA, RA * sca) + RS * iSA + RA * isca + 255) >> 8);
				GA = (byte)((Math.Min(GS * SA, GA * sca) + GS * iSA + GA * isca + 255) >> 8);
				BA = (byte)((Math.Min(BS * SA, BA * sca) + BS * iSA + BA * isca + 255) >> 8);
				dest[destOffset + 3 * loc] = RA;
				dest[destOffset + 3 * loc + 1] = GA;
				dest[destOffset + 3 * loc + 2] = BA;
			}
		}

		// do a darken operation (output is the min of the component values)
		internal override void ViewDomain(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The source has two bytes per pixel, sca first and SCA second, and SCA acts as its
			// alpha; the destination has one byte per pixel and SA stays 255 for the whole loop.
			byte SA = 255, RA, sca, SCA;
			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;

				sca = source[sourceOffset + 2 * loc];
				SCA = source[sourceOffset + 2 * loc + 1];

				// Both the alpha and the grey value are scaled by the mask here, so the source
				// stays premultiplied.
				if (mask[maskOffset + loc] < 255)
				{
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
					SCA = (byte)((SCA * mask[maskOffset + loc] + 255) >> 8);
				}

				// The skip tests SCA, the alpha byte, not sca.
				if (SCA == 0)
					continue;

				RA = dest[destOffset + loc];
				byte iSA = (byte)(255 - SA), isca = (byte)(255 - SCA);

				// With SA at 255 this reduces to (Min(sca * 255, RA * SCA) + RA * (255 - SCA) +
				// 255) >> 8.
				RA = (byte)((Math.Min(sca * SA, RA * SCA) + sca * iSA + RA * isca + 255) >> 8);
				dest[destOffset + loc] = RA;
			}
		}

		// do a darken operation (output is the min of the component values)
		internal override void ViewDomain(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			// Only the low 16 bits of color are used, SCA from bits 8-15 and sca from bits 0-7.
			byte SA = 255, RA, sca, SCA;
			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;

				SCA = (byte)((color >> 8) & 255);
				sca = (byte)(color & 255);

				if (mask[maskOffset + loc] < 255)
				{
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
					SCA = (byte)((SCA * mask[maskOffset + loc] + 255) >> 8);
				}

				if (SCA == 0)
					continue;

				RA = dest[destOffset + loc];
				byte iSA = (byte)(255 - SA), isca = (byte)(255 - SCA);

				RA = (byte)((Math.Min(sca * SA, RA * SCA) + sca * iSA + RA * isca + 255) >> 8);
				dest[destOffset + loc] = RA;
			}
		}
	}
}
