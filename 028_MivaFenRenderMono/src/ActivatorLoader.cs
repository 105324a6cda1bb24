/*
 * Composites one run of source pixels onto a destination buffer in place, with an 8-bit coverage
 * mask per pixel. Each method loops over a pixel count, reading the mask byte for each pixel. A
 * zero mask byte leaves the pixel untouched, and a mask below 255 scales the source alpha. Each
 * channel is then mixed with a two-case formula that divides the destination by one minus the
 * source-to-alpha ratio. The overloads differ in destination layout (packed int ARGB, 4-byte,
 * 3-byte opaque or 1-byte gray) and in whether the source is a per-pixel buffer or a single packed
 * int. No state is kept between calls.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Only the alpha of the source is scaled by the mask here; colour channels are read as stored.
    /// </summary>
    internal class ActivatorLoader : TreeNodeHelper
    {
        public ActivatorLoader()
        {
        }

		/// <summary>
		/// Destination and source are both packed ARGB ints read from their offsets; pixel i uses
		/// categoryList[parentValues+i], variableID[syncObjectEnabled+i] and
		/// pathCache[childAddress+i], so all three ranges must hold nodeCache entries.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			// A count of zero or less runs no iterations and leaves the buffer unchanged.
			for (int i = 0; i < nodeCache; i++)
			{
				// A zero mask byte means no coverage, so the destination pixel is skipped
				// entirely.
				if (pathCache[childAddress + i] != 0)
				{
					// Alpha sits in bits 24–31, then red, green and blue in descending bytes.
					uint num2 = (uint)(variableID[syncObjectEnabled + i] >> 24 & 255);
					uint num3 = (uint)(variableID[syncObjectEnabled + i] >> 16 & 255);
					uint num4 = (uint)(variableID[syncObjectEnabled + i] >> 8 & 255);
					uint num5 = (uint)(variableID[syncObjectEnabled + i] & 255);
					// (a*m + 255) >> 8 approximates a*m/255 with integers; for a=255, m=128:
					// 32640+255=32895, shifted gives 128. A full mask of 255 skips the multiply.
					if (pathCache[childAddress + i] < 255)
					{
						num2 = (num2 * pathCache[childAddress + i] + 255u >> 8);
					}
					// A source alpha that is zero after masking contributes nothing, so the pixel
					// is left as is.
					if (num2 != 0u)
					{
						uint num6 = (uint)(categoryList[parentValues + i] >> 24 & 255);
						uint num7 = (uint)(categoryList[parentValues + i] >> 16 & 255);
						uint num8 = (uint)(categoryList[parentValues + i] >> 8 & 255);
						uint num9 = (uint)(categoryList[parentValues + i] & 255);
						// num10 and num11 are the complements 255−Da and 255−Sa used for the parts
						// of each pixel the other does not cover.
						uint num10 = 255u - num6;
						uint num11 = 255u - num2;
						uint num12 = num7 * num2;
						uint num13 = num8 * num2;
						uint num14 = num9 * num2;
						uint num15 = num3 * num6;
						uint num16 = num4 * num6;
						uint num17 = num5 * num6;
						uint num18 = num2 * num6;
						// If Sc*Da + Dc*Sa reaches Sa*Da, the result is Sa*Da plus the two
						// uncovered parts; with Sa=Da=255, Sc=200, Dc=100: 76500 ≥ 65025, so
						// (65025+255)>>8 = 255. Otherwise it is Dc*Sa/(255 − Sc*256/Sa) plus the
						// rounded uncovered parts; with Sc=100, Dc=50: 25600/255=100,
						// 12750/155=82.
						num7 = (byte)((num15 + num12 >= num18) ? (num18 + num3 * num10 + num7 * num11 + 255u >> 8) : (num12 / (255u - (num3 << 8) / num2) + (num3 * num10 + num7 * num11 + 255u >> 8)));
						num8 = (byte)((num16 + num13 >= num18) ? (num18 + num4 * num10 + num8 * num11 + 255u >> 8) : (num13 / (255u - (num4 << 8) / num2) + (num4 * num10 + num8 * num11 + 255u >> 8)));
						num9 = (byte)((num17 + num14 >= num18) ? (num18 + num5 * num10 + num9 * num11 + 255u >> 8) : (num14 / (255u - (num5 << 8) / num2) + (num5 * num10 + num9 * num11 + 255u >> 8)));
						// Resulting alpha is Sa + Da − Sa*Da/255; for 128 and 128: 16639>>8=64,
						// giving 192.
						num6 = (num2 + num6 - (num2 * num6 + 255u >> 8));
						// Channels are repacked in the same ARGB order; the byte casts above keep
						// only the low 8 bits of each channel.
						categoryList[parentValues + i] = (int)((num6 << 24) + (num7 << 16) + (num8 << 8) + num9);
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but one packed ARGB colour in variableID is applied to every covered pixel;
		/// only the mask varies per pixel.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					// The colour is unpacked again inside the loop because num2 is overwritten by
					// the mask scaling for each pixel.
					uint num2 = (uint)(variableID >> 24 & 255);
					uint num3 = (uint)(variableID >> 16 & 255);
					uint num4 = (uint)(variableID >> 8 & 255);
					uint num5 = (uint)(variableID & 255);
					if (syncObjectEnabled[pathCache + i] < 255)
					{
						num2 = (num2 * syncObjectEnabled[pathCache + i] + 255u >> 8);
					}
					if (num2 != 0u)
					{
						uint num6 = (uint)(categoryList[parentValues + i] >> 24 & 255);
						uint num7 = (uint)(categoryList[parentValues + i] >> 16 & 255);
						uint num8 = (uint)(categoryList[parentValues + i] >> 8 & 255);
						uint num9 = (uint)(categoryList[parentValues + i] & 255);
						uint num10 = 255u - num6;
						uint num11 = 255u - num2;
						uint num12 = num7 * num2;
						uint num13 = num8 * num2;
						uint num14 = num9 * num2;
						uint num15 = num3 * num6;
						uint num16 = num4 * num6;
						uint num17 = num5 * num6;
						uint num18 = num2 * num6;
						num7 = (byte)((num15 + num12 >= num18) ? (num18 + num3 * num10 + num7 * num11 + 255u >> 8) : (num12 / (255u - (num3 << 8) / num2) + (num3 * num10 + num7 * num11 + 255u >> 8)));
						num8 = (byte)((num16 + num13 >= num18) ? (num18 + num4 * num10 + num8 * num11 + 255u >> 8) : (num13 / (255u - (num4 << 8) / num2) + (num4 * num10 + num8 * num11 + 255u >> 8)));
						num9 = (byte)((num17 + num14 >= num18) ? (num18 + num5 * num10 + num9 * num11 + 255u >> 8) : (num14 / (255u - (num5 << 8) / num2) + (num5 * num10 + num9 * num11 + 255u >> 8)));
						num6 = (num2 + num6 - (num2 * num6 + 255u >> 8));
						categoryList[parentValues + i] = (int)((num6 << 24) + (num7 << 16) + (num8 << 8) + num9);
					}
				}
			}
		}

		/// <summary>
		/// Destination and source are 4 bytes per pixel at offset 4*i, with bytes 0–2 as colour and
		/// byte 3 as alpha; the mask still advances one byte per pixel.
		/// </summary>
		internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					uint num2 = variableID[syncObjectEnabled + 4 * i];
					uint num3 = variableID[syncObjectEnabled + 4 * i + 1];
					uint num4 = variableID[syncObjectEnabled + 4 * i + 2];
					uint num5 = variableID[syncObjectEnabled + 4 * i + 3];
					if (pathCache[childAddress + i] < 255)
					{
						// Here alpha is num5, the fourth byte, so the mask scales that byte rather
						// than the first.
						num5 = (num5 * pathCache[childAddress + i] + 255u >> 8);
					}
					if (num5 != 0u)
					{
						uint num6 = categoryList[parentValues + 4 * i];
						uint num7 = categoryList[parentValues + 4 * i + 1];
						uint num8 = categoryList[parentValues + 4 * i + 2];
						uint num9 = categoryList[parentValues + 4 * i + 3];
						uint num10 = 255u - num9;
						uint num11 = 255u - num5;
						uint num12 = num6 * num5;
						uint num13 = num7 * num5;
						uint num14 = num8 * num5;
						uint num15 = num2 * num9;
						uint num16 = num3 * num9;
						uint num17 = num4 * num9;
						uint num18 = num5 * num9;
						// Same two-case formula as the int overloads, with alpha taken from byte 3
						// of each pixel.
						num6 = ((num15 + num12 >= num18) ? (num18 + num2 * num10 + num6 * num11 + 255u >> 8) : (num12 / (255u - (num2 << 8) / num5) + (num2 * num10 + num6 * num11 + 255u >> 8)));
						num7 = ((num16 + num13 >= num18) ? (num18 + num3 * num10 + num7 * num11 + 255u >> 8) : (num13 / (255u - (num3 << 8) / num5) + (num3 * num10 + num7 * num11 + 255u >> 8)));
						num8 = ((num17 + num14 >= num18) ? (num18 + num4 * num10 + num8 * num11 + 255u >> 8) : (num14 / (255u - (num4 << 8) / num5) + (num4 * num10 + num8 * num11 + 255u >> 8)));
						num9 = (num5 + num9 - (num5 * num9 + 255u >> 8));
						categoryList[parentValues + 4 * i] = (byte)num6;
						categoryList[parentValues + 4 * i + 1] = (byte)num7;
						categoryList[parentValues + 4 * i + 2] = (byte)num8;
						categoryList[parentValues + 4 * i + 3] = (byte)num9;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB colour onto a 4-byte destination: bits 16–23 go to byte 0, bits 8–15 to byte
		/// 1, bits 0–7 to byte 2 and the top byte to the alpha in byte 3.
		/// </summary>
		internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					uint num2 = (uint)(variableID >> 24 & 255);
					uint num3 = (uint)(variableID >> 16 & 255);
					uint num4 = (uint)(variableID >> 8 & 255);
					uint num5 = (uint)(variableID & 255);
					if (syncObjectEnabled[pathCache + i] < 255)
					{
						num2 = (num2 * syncObjectEnabled[pathCache + i] + 255u >> 8);
					}
					if (num2 != 0u)
					{
						uint num6 = categoryList[parentValues + 4 * i];
						uint num7 = categoryList[parentValues + 4 * i + 1];
						uint num8 = categoryList[parentValues + 4 * i + 2];
						uint num9 = categoryList[parentValues + 4 * i + 3];
						uint num10 = 255u - num9;
						uint num11 = 255u - num2;
						uint num12 = num6 * num2;
						uint num13 = num7 * num2;
						uint num14 = num8 * num2;
						uint num15 = num3 * num9;
						uint num16 = num4 * num9;
						uint num17 = num5 * num9;
						uint num18 = num2 * num9;
						num6 = ((num15 + num12 >= num18) ? (num18 + num3 * num10 + num6 * num11 + 255u >> 8) : (num12 / (255u - (num3 << 8) / num2) + (num3 * num10 + num6 * num11 + 255u >> 8)));
						num7 = ((num16 + num13 >= num18) ? (num18 + num4 * num10 + num7 * num11 + 255u >> 8) : (num13 / (255u - (num4 << 8) / num2) + (num4 * num10 + num7 * num11 + 255u >> 8)));
						num8 = ((num17 + num14 >= num18) ? (num18 + num5 * num10 + num8 * num11 + 255u >> 8) : (num14 / (255u - (num5 << 8) / num2) + (num5 * num10 + num8 * num11 + 255u >> 8)));
						num9 = (num2 + num9 - (num2 * num9 + 255u >> 8));
						categoryList[parentValues + 4 * i] = (byte)num6;
						categoryList[parentValues + 4 * i + 1] = (byte)num7;
						categoryList[parentValues + 4 * i + 2] = (byte)num8;
						categoryList[parentValues + 4 * i + 3] = (byte)num9;
					}
				}
			}
		}

		/// <summary>
		/// Destination has 3 bytes per pixel and no alpha, so it is treated as fully opaque; the
		/// source keeps its 4-byte layout with alpha in byte 3.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			// Fixed destination alpha of 255 makes num9 zero, so the source-only term vanishes and
			// Sa*Da reduces to Sa*255.
			uint num = 255u;
			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					uint num2 = variableID[syncObjectEnabled + 4 * i];
					uint num3 = variableID[syncObjectEnabled + 4 * i + 1];
					uint num4 = variableID[syncObjectEnabled + 4 * i + 2];
					uint num5 = variableID[syncObjectEnabled + 4 * i + 3];
					if (pathCache[childAddress + i] < 255)
					{
						num5 = (num5 * pathCache[childAddress + i] + 255u >> 8);
					}
					if (num5 != 0u)
					{
						uint num6 = categoryList[parentValues + 3 * i];
						uint num7 = categoryList[parentValues + 3 * i + 1];
						uint num8 = categoryList[parentValues + 3 * i + 2];
						uint num9 = 255u - num;
						uint num10 = 255u - num5;
						uint num11 = num6 * num5;
						uint num12 = num7 * num5;
						uint num13 = num8 * num5;
						uint num14 = num2 * num;
						uint num15 = num3 * num;
						uint num16 = num4 * num;
						uint num17 = num5 * num;
						// With Da fixed at 255 the first case yields Sa*255 + Dc*(255−Sa), rounded
						// and shifted.
						num6 = ((num14 + num11 >= num17) ? (num17 + num2 * num9 + num6 * num10 + 255u >> 8) : (num11 / (255u - (num2 << 8) / num5) + (num2 * num9 + num6 * num10 + 255u >> 8)));
						num7 = ((num15 + num12 >= num17) ? (num17 + num3 * num9 + num7 * num10 + 255u >> 8) : (num12 / (255u - (num3 << 8) / num5) + (num3 * num9 + num7 * num10 + 255u >> 8)));
						num8 = ((num16 + num13 >= num17) ? (num17 + num4 * num9 + num8 * num10 + 255u >> 8) : (num13 / (255u - (num4 << 8) / num5) + (num4 * num9 + num8 * num10 + 255u >> 8)));
						// Only the three colour bytes are written; there is no alpha byte to
						// update.
						categoryList[parentValues + 3 * i] = (byte)num6;
						categoryList[parentValues + 3 * i + 1] = (byte)num7;
						categoryList[parentValues + 3 * i + 2] = (byte)num8;
					}
				}
			}
		}

		/// <summary>
		/// Opaque 3-byte destination with one packed ARGB colour; bits 16–23, 8–15 and 0–7 land in
		/// bytes 0, 1 and 2.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			uint num = 255u;
			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					uint num2 = (uint)(variableID >> 24 & 255);
					uint num3 = (uint)(variableID >> 16 & 255);
					uint num4 = (uint)(variableID >> 8 & 255);
					uint num5 = (uint)(variableID & 255);
					if (syncObjectEnabled[pathCache + i] < 255)
					{
						num2 = (num2 * syncObjectEnabled[pathCache + i] + 255u >> 8);
					}
					if (num2 != 0u)
					{
						uint num6 = categoryList[parentValues + 3 * i];
						uint num7 = categoryList[parentValues + 3 * i + 1];
						uint num8 = categoryList[parentValues + 3 * i + 2];
						uint num9 = 255u - num;
						uint num10 = 255u - num2;
						uint num11 = num6 * num2;
						uint num12 = num7 * num2;
						uint num13 = num8 * num2;
						uint num14 = num3 * num;
						uint num15 = num4 * num;
						uint num16 = num5 * num;
						uint num17 = num2 * num;
						num6 = ((num14 + num11 >= num17) ? (num17 + num3 * num9 + num6 * num10 + 255u >> 8) : (num11 / (255u - (num3 << 8) / num2) + (num3 * num9 + num6 * num10 + 255u >> 8)));
						num7 = ((num15 + num12 >= num17) ? (num17 + num4 * num9 + num7 * num10 + 255u >> 8) : (num12 / (255u - (num4 << 8) / num2) + (num4 * num9 + num7 * num10 + 255u >> 8)));
						num8 = ((num16 + num13 >= num17) ? (num17 + num5 * num9 + num8 * num10 + 255u >> 8) : (num13 / (255u - (num5 << 8) / num2) + (num5 * num9 + num8 * num10 + 255u >> 8)));
						categoryList[parentValues + 3 * i] = (byte)num6;
						categoryList[parentValues + 3 * i + 1] = (byte)num7;
						categoryList[parentValues + 3 * i + 2] = (byte)num8;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel destination, one byte per pixel; the source has 2 bytes per pixel, value
		/// at 2*i and alpha at 2*i+1, and the destination is treated as opaque.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			uint num = 255u;
			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					uint num2 = variableID[syncObjectEnabled + 2 * i];
					uint num3 = variableID[syncObjectEnabled + 2 * i + 1];
					if (pathCache[childAddress + i] < 255)
					{
						// The mask scales the source alpha in the second byte of the pair.
						num3 = (num3 * pathCache[childAddress + i] + 255u >> 8);
					}
					if (num3 != 0u)
					{
						uint num4 = categoryList[parentValues + i];
						uint num5 = 255u - num;
						uint num6 = 255u - num3;
						uint num7 = num4 * num3;
						uint num8 = num2 * num;
						uint num9 = num3 * num;
						// Same two-case formula applied to the one channel, with Da fixed at 255.
						num4 = ((num8 + num7 >= num9) ? (num9 + num2 * num5 + num4 * num6 + 255u >> 8) : (num7 / (255u - (num2 << 8) / num3) + (num2 * num5 + num4 * num6 + 255u >> 8)));
						categoryList[parentValues + i] = (byte)num4;
					}
				}
			}
		}

		/// <summary>
		/// The packed source holds alpha in bits 8–15 and the gray value in bits 0–7; higher bits
		/// are ignored.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			uint num = 255u;
			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					uint num2 = (uint)(variableID >> 8 & 255);
					uint num3 = (uint)(variableID & 255);
					if (syncObjectEnabled[pathCache + i] < 255)
					{
						num2 = (num2 * syncObjectEnabled[pathCache + i] + 255u >> 8);
					}
					if (num2 != 0u)
					{
						uint num4 = categoryList[parentValues + i];
						uint num5 = 255u - num;
						uint num6 = 255u - num2;
						uint num7 = num4 * num2;
						uint num8 = num3 * num;
						uint num9 = num2 * num;
						num4 = ((num8 + num7 >= num9) ? (num9 + num3 * num5 + num4 * num6 + 255u >> 8) : (num7 / (255u - (num3 << 8) / num2) + (num3 * num5 + num4 * num6 + 255u >> 8)));
						categoryList[parentValues + i] = (byte)num4;
					}
				}
			}
		}
    }
}
