/*
 * Blends a source layer or a single colour into a destination buffer, pixel by pixel, under an
 * 8-bit coverage mask, giving each colour channel the absolute difference of the two layers. Each
 * method skips masked-out pixels and scales the source by the mask when it is below 255. It skips
 * pixels whose scaled alpha is 0, then writes the result over the destination in place. Buffers
 * are either packed ARGB ints or four RGBA bytes per pixel, and the source is either a buffer or
 * one colour.
 */
using System;

namespace SeldaZo
{
	// do a difference operation (output is the absolute difference of the component values)
	internal class ReferenceManager : SolutionSettings
	{
		// do a difference operation (output is the absolute difference of the component values)
		public ReferenceManager()
		{

		}


		// perform the blend
		internal override void OrderMemory(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Ints pack alpha, red, green and blue from the high byte down, one int per pixel, and
			// the mask has one byte per pixel.
			byte SA, RA, BA, GA, sca, RS, GS, BS;
			for (int loc = 0; loc < count; loc++)
			{
				if (mask[maskOffset + loc] == 0)
					continue;

				sca = (byte)((source[sourceOffset + loc] >> 24) & 255);
				RS = (byte)((source[sourceOffset + loc] >> 16) & 255);
				GS = (byte)((source[sourceOffset + loc] >> 8) & 255);
				BS = (byte)(source[sourceOffset + loc] & 255);

				// A full mask is skipped because (x * 255 + 255) >> 8 already equals x.
				if (mask[maskOffset + loc] < 255)
				{
					RS = (byte)((RS * mask[maskOffset + loc] + 255) >> 8);
					GS = (byte)((GS * mask[maskOffset + loc] + 255) >> 8);
					BS = (byte)((BS * mask[maskOffset + loc] + 255) >> 8);
					sca = (byte)((sca * mask[maskOffset + loc] + 255) >> 8);
				}

				// A transparent source would leave the pixel unchanged, so it is skipped.
				if (sca == 0)
					continue;

				SA = (byte)((dest[destOffset + loc] >> 24) & 255);
				RA = (byte)((dest[destOffset + loc] >> 16) & 255);
				GA = (byte)((dest[destOffset + loc] >> 8) & 255);
				BA = (byte)(dest[destOffset + loc] & 255);

				// RS + RA minus twice the smaller cross product gives the difference without
				// separate uncovered terms; e.g. opaque RS 200 over opaque RA 100: Min(51000,
				// 25500) = 25500, (51000 + 255) >> 8 = 200, and 200 + 100 - 200 = 100.
				RA = (byte)((RS + RA - ((2 * Math.Min(RS * SA, RA * sca) + 255) >> 8)));
				GA = (byte)((GS + GA - ((2 * Math.Min(GS * SA, GA * sca) + 255) >> 8)));
				BA = (byte)((BS + BA - ((2 * Math.Min(BS * SA, BA * sca) + 255) >> 8)));
				// Alpha is the union of both alphas, as in the other blend modes.
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + loc] = (SA << 24) | (RA << 16) | (GA << 8) | BA;
			}
		}
		/// <summary>
		/// The colour is unpacked per pixel because mask scaling overwrites RS, GS, BS and sca.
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

				RA = (byte)((RS + RA - ((2 * Math.Min(RS * SA, RA * sca) + 255) >> 8)));
				GA = (byte)((GS + GA - ((2 * Math.Min(GS * SA, GA * sca) + 255) >> 8)));
				BA = (byte)((BS + BA - ((2 * Math.Min(BS * SA, BA * sca) + 255) >> 8)));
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

				RA = (byte)((RS + RA - ((2 * Math.Min(RS * SA, RA * sca) + 255) >> 8)));
				GA = (byte)((GS + GA - ((2 * Math.Min(GS * SA, GA * sca) + 255) >> 8)));
				BA = (byte)((BS + BA - ((2 * Math.Min(BS * SA, BA * sca) + 255) >> 8)));
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + 4 * loc] = RA;
				dest[destOffset + 4 * loc + 1] = GA;
				dest[destOffset + 4 * loc + 2] = BA;
				dest[destOffset + 4 * loc + 3] = SA;
			}
		}
		/// <summary>
		/// The single colour is read as a packed ARGB int even though the destination is stored as
		/// RGBA bytes.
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

				RA = (byte)((RS + RA - ((2 * Math.Min(RS * SA, RA * sca) + 255) >> 8)));
				GA = (byte)((GS + GA - ((2 * Math.Min(GS * SA, GA * sca) + 255) >> 8)));
				BA = (byte)((BS + BA - ((2 * Math.Min(BS * SA, BA * sca) + 255) >> 8)));
				SA = (byte)(sca + SA - ((sca * SA + 255) >> 8));

				dest[destOffset + 4 * loc] = RA;
				dest[destOffset + 4 * loc + 1] = GA;
				dest[destOffset + 4 * loc + 2] = BA;
				dest[destOffset + 4 * loc + 3] = SA;
			}
		}
	}
}
