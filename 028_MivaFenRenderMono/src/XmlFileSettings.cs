/*
 * Composites source pixels onto a destination buffer in place under a per-pixel 8-bit mask,
 * keeping the smaller of the two weighted colours for each channel. Each method loops over a pixel
 * count; a zero mask byte skips the pixel, and a mask below 255 scales every source channel, alpha
 * included, by mask/255. The per-channel result is min(Sc*Da, Dc*Sa) plus the parts each pixel
 * leaves uncovered, rounded and divided by 256. The overloads cover packed int ARGB, 4-byte and
 * opaque 3-byte destinations and a 1-byte gray destination, each with a per-pixel or single-colour
 * source. No state is kept between calls.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
	class XmlFileSettings : TreeNodeHelper
	{
		/// <summary>
		/// Destination and source are packed ARGB ints at their offsets, with the mask at
		/// pathCache[childAddress+i]; each range must cover nodeCache pixels.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					uint num2 = (uint)(variableID[syncObjectEnabled + i] >> 24 & 255);
					uint num3 = (uint)(variableID[syncObjectEnabled + i] >> 16 & 255);
					uint num4 = (uint)(variableID[syncObjectEnabled + i] >> 8 & 255);
					uint num5 = (uint)(variableID[syncObjectEnabled + i] & 255);
					// Every source channel is scaled by the mask with the same rounding, keeping
					// colour and alpha scaled together.
					if (pathCache[childAddress + i] < 255)
					{
						num3 = (num3 * pathCache[childAddress + i] + 255u >> 8);
						num4 = (num4 * pathCache[childAddress + i] + 255u >> 8);
						num5 = (num5 * pathCache[childAddress + i] + 255u >> 8);
						num2 = (num2 * pathCache[childAddress + i] + 255u >> 8);
					}
					// A source alpha of zero after masking leaves the destination pixel unchanged.
					if (num2 != 0u)
					{
						uint num6 = (uint)(categoryList[parentValues + i] >> 24 & 255);
						uint num7 = (uint)(categoryList[parentValues + i] >> 16 & 255);
						uint num8 = (uint)(categoryList[parentValues + i] >> 8 & 255);
						uint num9 = (uint)(categoryList[parentValues + i] & 255);
						uint num10 = 255u - num6;
						uint num11 = 255u - num2;
						// With Sa=Da=255, Sc=100, Dc=200: min(25500, 51000)=25500, the uncovered
						// terms are zero, and (25500+255)>>8 = 100, so the smaller colour wins.
						num7 = (byte)(Math.Min(num3 * num6, num7 * num2) + num3 * num10 + num7 * num11 + 255u >> 8);
						num8 = (byte)(Math.Min(num4 * num6, num8 * num2) + num4 * num10 + num8 * num11 + 255u >> 8);
						num9 = (byte)(Math.Min(num5 * num6, num9 * num2) + num5 * num10 + num9 * num11 + 255u >> 8);
						// Alpha combines as Sa + Da − Sa*Da/255, the same for every overload with
						// an alpha channel.
						num6 = (num2 + num6 - (num2 * num6 + 255u >> 8));
						categoryList[parentValues + i] = (int)((num6 << 24) + (num7 << 16) + (num8 << 8) + num9);
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour is blended into every covered pixel; only the mask changes per
		/// pixel.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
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
						num3 = (num3 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num4 = (num4 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num5 = (num5 * syncObjectEnabled[pathCache + i] + 255u >> 8);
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
						num7 = (byte)(Math.Min(num3 * num6, num7 * num2) + num3 * num10 + num7 * num11 + 255u >> 8);
						num8 = (byte)(Math.Min(num4 * num6, num8 * num2) + num4 * num10 + num8 * num11 + 255u >> 8);
						num9 = (byte)(Math.Min(num5 * num6, num9 * num2) + num5 * num10 + num9 * num11 + 255u >> 8);
						num6 = (num2 + num6 - (num2 * num6 + 255u >> 8));
						categoryList[parentValues + i] = (int)((num6 << 24) + (num7 << 16) + (num8 << 8) + num9);
					}
				}
			}
		}

		/// <summary>
		/// 4 bytes per pixel at offset 4*i, colour in bytes 0–2 and alpha in byte 3; the mask
		/// advances one byte per pixel.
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
						num2 = (num2 * pathCache[childAddress + i] + 255u >> 8);
						num3 = (num3 * pathCache[childAddress + i] + 255u >> 8);
						num4 = (num4 * pathCache[childAddress + i] + 255u >> 8);
						num5 = (num5 * pathCache[childAddress + i] + 255u >> 8);
					}
					// Alpha is the fourth byte here, so it is num5 that is tested for zero.
					if (num5 != 0u)
					{
						uint num6 = categoryList[parentValues + 4 * i];
						uint num7 = categoryList[parentValues + 4 * i + 1];
						uint num8 = categoryList[parentValues + 4 * i + 2];
						uint num9 = categoryList[parentValues + 4 * i + 3];
						uint num10 = 255u - num9;
						uint num11 = 255u - num5;
						// No byte cast until the store, so the stored byte keeps only the low 8
						// bits of the sum.
						num6 = Math.Min(num2 * num9, num6 * num5) + num2 * num10 + num6 * num11 + 255u >> 8;
						num7 = Math.Min(num3 * num9, num7 * num5) + num3 * num10 + num7 * num11 + 255u >> 8;
						num8 = Math.Min(num4 * num9, num8 * num5) + num4 * num10 + num8 * num11 + 255u >> 8;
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
		/// Packed colour onto a 4-byte destination: bits 16–23 go to byte 0, bits 8–15 to byte 1,
		/// bits 0–7 to byte 2 and the top byte to byte 3.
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
						num3 = (num3 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num4 = (num4 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num5 = (num5 * syncObjectEnabled[pathCache + i] + 255u >> 8);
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
						num6 = Math.Min(num3 * num9, num6 * num2) + num3 * num10 + num6 * num11 + 255u >> 8;
						num7 = Math.Min(num4 * num9, num7 * num2) + num4 * num10 + num7 * num11 + 255u >> 8;
						num8 = Math.Min(num5 * num9, num8 * num2) + num5 * num10 + num8 * num11 + 255u >> 8;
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
		/// Opaque 3-byte destination; the source has 4 bytes per pixel with alpha in byte 3.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					uint num = variableID[syncObjectEnabled + 4 * i];
					uint num2 = variableID[syncObjectEnabled + 4 * i + 1];
					uint num3 = variableID[syncObjectEnabled + 4 * i + 2];
					uint num4 = variableID[syncObjectEnabled + 4 * i + 3];
					if (pathCache[childAddress + i] < 255)
					{
						num = (num * pathCache[childAddress + i] + 255u >> 8);
						num2 = (num2 * pathCache[childAddress + i] + 255u >> 8);
						num3 = (num3 * pathCache[childAddress + i] + 255u >> 8);
						num4 = (num4 * pathCache[childAddress + i] + 255u >> 8);
					}
					if (num4 != 0u)
					{
						uint num5 = categoryList[parentValues + 3 * i];
						uint num6 = categoryList[parentValues + 3 * i + 1];
						uint num7 = categoryList[parentValues + 3 * i + 2];
						// Fixed destination alpha of 255 makes num9 zero, dropping the source-only
						// term.
						uint num8 = 255u;
						uint num9 = 255u - num8;
						uint num10 = 255u - num4;
						// With Da=255 this is min(Sc*255, Dc*Sa) + Dc*(255−Sa), rounded and
						// divided by 256.
						num5 = Math.Min(num * num8, num5 * num4) + num * num9 + num5 * num10 + 255u >> 8;
						num6 = Math.Min(num2 * num8, num6 * num4) + num2 * num9 + num6 * num10 + 255u >> 8;
						num7 = Math.Min(num3 * num8, num7 * num4) + num3 * num9 + num7 * num10 + 255u >> 8;
						categoryList[parentValues + 3 * i] = (byte)num5;
						categoryList[parentValues + 3 * i + 1] = (byte)num6;
						categoryList[parentValues + 3 * i + 2] = (byte)num7;
					}
				}
			}
		}

		/// <summary>
		/// Opaque 3-byte destination with one packed ARGB colour; only colour bytes are written
		/// back.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					uint num = (uint)(variableID >> 24 & 255);
					uint num2 = (uint)(variableID >> 16 & 255);
					uint num3 = (uint)(variableID >> 8 & 255);
					uint num4 = (uint)(variableID & 255);
					if (syncObjectEnabled[pathCache + i] < 255)
					{
						num2 = (num2 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num3 = (num3 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num4 = (num4 * syncObjectEnabled[pathCache + i] + 255u >> 8);
						num = (num * syncObjectEnabled[pathCache + i] + 255u >> 8);
					}
					if (num != 0u)
					{
						uint num5 = categoryList[parentValues + 3 * i];
						uint num6 = categoryList[parentValues + 3 * i + 1];
						uint num7 = categoryList[parentValues + 3 * i + 2];
						uint num8 = 255u;
						uint num9 = 255u - num8;
						uint num10 = 255u - num;
						num5 = Math.Min(num2 * num8, num5 * num) + num2 * num9 + num5 * num10 + 255u >> 8;
						num6 = Math.Min(num3 * num8, num6 * num) + num3 * num9 + num6 * num10 + 255u >> 8;
						num7 = Math.Min(num4 * num8, num7 * num) + num4 * num9 + num7 * num10 + 255u >> 8;
						categoryList[parentValues + 3 * i] = (byte)num5;
						categoryList[parentValues + 3 * i + 1] = (byte)num6;
						categoryList[parentValues + 3 * i + 2] = (byte)num7;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination, one byte per pixel; the source is value/alpha byte pairs at 2*i, and
		/// only the alpha byte is scaled by the mask.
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
						num3 = (num3 * pathCache[childAddress + i] + 255u >> 8);
					}
					if (num3 != 0u)
					{
						uint num4 = categoryList[parentValues + i];
						uint num5 = 255u - num;
						uint num6 = 255u - num3;
						// Single-channel form of the min formula with the destination treated as
						// opaque.
						num4 = Math.Min(num2 * num, num4 * num3) + num2 * num5 + num4 * num6 + 255u >> 8;
						categoryList[parentValues + i] = (byte)num4;
					}
				}
			}
		}

		/// <summary>
		/// The packed source holds alpha in bits 8–15 and the gray value in bits 0–7.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			uint num = 255u;
			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
				    // Only the alpha in num2 is scaled by the mask, not the gray value in num3.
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
					num4 = Math.Min(num3 * num, num4 * num2) + num3 * num5 + num4 * num6 + 255u >> 8;
					categoryList[parentValues + i] = (byte)num4;
				    }
				}
			}
		}
	}
}
