/*
 * Composites a source onto a destination pixel buffer in place, one pixel at a time, with a darken
 * blend on 8-bit premultiplied channels. Each colour channel becomes min(Sc·Da, Dc·Sa) +
 * Sc·(255−Da) + Dc·(255−Sa), rescaled by 255, and alpha becomes Sa + Da − Sa·Da/255. Each override
 * pairs one destination layout with one source kind: a per-pixel source array or one packed colour
 * for every pixel. The layouts are packed ints with alpha in the top byte, four bytes with alpha
 * last, three opaque bytes, or one opaque gray byte. A per-pixel coverage byte array is read
 * alongside, and the methods keep no state between calls.
 */
using System;

namespace SeldaZo
{
	internal class DatabaseConverter : ActivityStack
	{
		public DatabaseConverter()
		{
		}

		/// <summary>
		/// The destination is packed ints (alpha in bits 24–31, then three colour bytes) starting
		/// at currentManager, and parentAddress pixels are processed. The source is packed ints
		/// from childName, and keywordsHandle holds one coverage byte per pixel starting at
		/// rootGenerator. Every index is an offset plus i, so all three ranges must hold
		/// parentAddress entries.
		/// </summary>
		internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
			byte num;
			byte num1;
			byte num2;
			byte num3;
			for (int i = 0; i < parentAddress; i++)
			{
				// Zero coverage leaves the destination pixel untouched, including its alpha.
				if (keywordsHandle[rootGenerator + i] != 0)
				{
					byte num4 = (byte)(syncObjectLength[childName + i] >> 24 & 255);
					byte num5 = (byte)(syncObjectLength[childName + i] >> 16 & 255);
					byte num6 = (byte)(syncObjectLength[childName + i] >> 8 & 255);
					byte num7 = (byte)(syncObjectLength[childName + i] & 255);
					// Coverage 255 uses the source as read; below that each channel becomes
					// (c·m+255)>>8, close to c·m/255. For c=200 and m=128: (25600+255)>>8 = 100.
					// Colour is scaled together with alpha, which keeps premultiplied values
					// consistent.
					if (keywordsHandle[rootGenerator + i] < 255)
					{
						num5 = (byte)(num5 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num6 = (byte)(num6 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num7 = (byte)(num7 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num4 = (byte)(num4 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					// A source whose alpha is zero after coverage would change nothing, so the
					// pixel is skipped.
					if (num4 != 0)
					{
						num3 = (byte)(generator[currentManager + i] >> 24 & 255);
						num2 = (byte)(generator[currentManager + i] >> 16 & 255);
						num1 = (byte)(generator[currentManager + i] >> 8 & 255);
						num = (byte)(generator[currentManager + i] & 255);
						// num8 and num9 are 255 minus the destination and source alphas, the
						// weights for the parts covered by only one of the two layers.
						byte num8 = (byte)(255 - num3);
						byte num9 = (byte)(255 - num4);
						// Worked: source colour 100 with alpha 200 over destination colour 150
						// with alpha 255 gives min(25500, 30000) + 100·0 + 150·55 = 33750, and
						// (33750+255)>>8 = 132. Adding 255 before the shift makes 255·255 map back
						// to 255.
						num2 = (byte)(Math.Min(num5 * num3, num2 * num4) + num5 * num8 + num2 * num9 + 255 >> 8);
						num1 = (byte)(Math.Min(num6 * num3, num1 * num4) + num6 * num8 + num1 * num9 + 255 >> 8);
						num = (byte)(Math.Min(num7 * num3, num * num4) + num7 * num8 + num * num9 + 255 >> 8);
						// Union of the alphas, Sa + Da minus their rounded product; for 200 over
						// 255 this is 455 − 200 = 255.
						num3 = (byte)(num4 + num3 - (num4 * num3 + 255 >> 8));
						// Repacks with alpha in the top byte; an alpha of 128 or more gives a
						// negative int, which only reflects the set top bit.
						generator[currentManager + i] = (num3 << 24) + (num2 << 16) + (num1 << 8) + num;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed colour, syncObjectLength, for every pixel; the coverage bytes
		/// come from childName starting at keywordsHandle.
		/// </summary>
		internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
		{
			byte num;
			byte num1;
			byte num2;
			byte num3;
			for (int i = 0; i < parentAddress; i++)
			{
				if (childName[keywordsHandle + i] != 0)
				{
					// The colour is unpacked afresh for each pixel because the coverage step below
					// overwrites these locals.
					byte num4 = (byte)(syncObjectLength >> 24 & 255);
					byte num5 = (byte)(syncObjectLength >> 16 & 255);
					byte num6 = (byte)(syncObjectLength >> 8 & 255);
					byte num7 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
						num5 = (byte)(num5 * childName[keywordsHandle + i] + 255 >> 8);
						num6 = (byte)(num6 * childName[keywordsHandle + i] + 255 >> 8);
						num7 = (byte)(num7 * childName[keywordsHandle + i] + 255 >> 8);
						num4 = (byte)(num4 * childName[keywordsHandle + i] + 255 >> 8);
					}
					if (num4 != 0)
					{
						num3 = (byte)(generator[currentManager + i] >> 24 & 255);
						num2 = (byte)(generator[currentManager + i] >> 16 & 255);
						num1 = (byte)(generator[currentManager + i] >> 8 & 255);
						num = (byte)(generator[currentManager + i] & 255);
						byte num8 = (byte)(255 - num3);
						byte num9 = (byte)(255 - num4);
						num2 = (byte)(Math.Min(num5 * num3, num2 * num4) + num5 * num8 + num2 * num9 + 255 >> 8);
						num1 = (byte)(Math.Min(num6 * num3, num1 * num4) + num6 * num8 + num1 * num9 + 255 >> 8);
						num = (byte)(Math.Min(num7 * num3, num * num4) + num7 * num8 + num * num9 + 255 >> 8);
						num3 = (byte)(num4 + num3 - (num4 * num3 + 255 >> 8));
						generator[currentManager + i] = (num3 << 24) + (num2 << 16) + (num1 << 8) + num;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers use four bytes per pixel, with the colour in bytes 0–2 and alpha at byte 3.
		/// The coverage array still has one byte per pixel, so it is indexed by i while the pixel
		/// buffers use 4·i.
		/// </summary>
		internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
			byte num;
			byte num1;
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			byte num6;
			byte num7;
			for (int i = 0; i < parentAddress; i++)
			{
				if (keywordsHandle[rootGenerator + i] != 0)
				{
					num4 = syncObjectLength[childName + 4 * i];
					num5 = syncObjectLength[childName + 4 * i + 1];
					num6 = syncObjectLength[childName + 4 * i + 2];
					num3 = syncObjectLength[childName + 4 * i + 3];
					if (keywordsHandle[rootGenerator + i] < 255)
					{
						num4 = (byte)(num4 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num5 = (byte)(num5 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num6 = (byte)(num6 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num3 = (byte)(num3 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					// A source that is fully transparent after coverage leaves the four
					// destination bytes unchanged.
					if (num3 != 0)
					{
						num2 = generator[currentManager + 4 * i];
						num1 = generator[currentManager + 4 * i + 1];
						num = generator[currentManager + 4 * i + 2];
						num7 = generator[currentManager + 4 * i + 3];
						byte num8 = (byte)(255 - num7);
						byte num9 = (byte)(255 - num3);
						num2 = (byte)(Math.Min(num4 * num7, num2 * num3) + num4 * num8 + num2 * num9 + 255 >> 8);
						num1 = (byte)(Math.Min(num5 * num7, num1 * num3) + num5 * num8 + num1 * num9 + 255 >> 8);
						num = (byte)(Math.Min(num6 * num7, num * num3) + num6 * num8 + num * num9 + 255 >> 8);
						// The alpha is written back to byte 3 using the same union formula as the
						// packed-int form.
						num7 = (byte)(num3 + num7 - (num3 * num7 + 255 >> 8));
						generator[currentManager + 4 * i] = num2;
						generator[currentManager + 4 * i + 1] = num1;
						generator[currentManager + 4 * i + 2] = num;
						generator[currentManager + 4 * i + 3] = num7;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination with a single packed colour. Alpha comes from the top byte of
		/// syncObjectLength, and bits 16, 8 and 0 feed destination bytes 0, 1 and 2 in that order.
		/// </summary>
		internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
		{
			byte num;
			byte num1;
			byte num2;
			byte num5;
			byte num6;
			byte num7;
			for (int i = 0; i < parentAddress; i++)
			{
				if (childName[keywordsHandle + i] != 0)
				{
					byte num8 = (byte)(syncObjectLength >> 24 & 255);
					byte num9 = (byte)(syncObjectLength >> 16 & 255);
					num5 = (byte)(syncObjectLength >> 8 & 255);
					num6 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
						num9 = (byte)(num9 * childName[keywordsHandle + i] + 255 >> 8);
						num5 = (byte)(num5 * childName[keywordsHandle + i] + 255 >> 8);
						num6 = (byte)(num6 * childName[keywordsHandle + i] + 255 >> 8);
						num8 = (byte)(num8 * childName[keywordsHandle + i] + 255 >> 8);
					}
					if (num8 != 0)
					{
						num2 = generator[currentManager + 4 * i];
						num1 = generator[currentManager + 4 * i + 1];
						num = generator[currentManager + 4 * i + 2];
						num7 = generator[currentManager + 4 * i + 3];
						byte num10 = (byte)(255 - num7);
						byte num11 = (byte)(255 - num8);
						num2 = (byte)(Math.Min(num9 * num7, num2 * num8) + num9 * num10 + num2 * num11 + 255 >> 8);
						num1 = (byte)(Math.Min(num5 * num7, num1 * num8) + num5 * num10 + num1 * num11 + 255 >> 8);
						num = (byte)(Math.Min(num6 * num7, num * num8) + num6 * num10 + num * num11 + 255 >> 8);
						num7 = (byte)(num8 + num7 - (num8 * num7 + 255 >> 8));
						generator[currentManager + 4 * i] = num2;
						generator[currentManager + 4 * i + 1] = num1;
						generator[currentManager + 4 * i + 2] = num;
						generator[currentManager + 4 * i + 3] = num7;
					}
				}
			}
		}

		/// <summary>
		/// The three-byte destination has no alpha channel and is treated as opaque. The source is
		/// four bytes per pixel with alpha last.
		/// </summary>
		internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
			byte num;
			byte num1;
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			byte num6;
			for (int i = 0; i < parentAddress; i++)
			{
				if (keywordsHandle[rootGenerator + i] != 0)
				{
					num4 = syncObjectLength[childName + 4 * i];
					num5 = syncObjectLength[childName + 4 * i + 1];
					num6 = syncObjectLength[childName + 4 * i + 2];
					num3 = syncObjectLength[childName + 4 * i + 3];
					if (keywordsHandle[rootGenerator + i] < 255)
					{
						num4 = (byte)(num4 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num5 = (byte)(num5 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num6 = (byte)(num6 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num3 = (byte)(num3 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					if (num3 != 0)
					{
						num2 = generator[currentManager + 3 * i];
						num1 = generator[currentManager + 3 * i + 1];
						num = generator[currentManager + 3 * i + 2];
						// With destination alpha fixed at 255, num8 is 0 and the Sc·(255−Da) term
						// drops out, leaving min(Sc·255, Dc·Sa) + Dc·(255−Sa). No alpha is written
						// back.
						byte num7 = 255;
						byte num8 = (byte)(255 - num7);
						byte num9 = (byte)(255 - num3);
						num2 = (byte)(Math.Min(num4 * num7, num2 * num3) + num4 * num8 + num2 * num9 + 255 >> 8);
						num1 = (byte)(Math.Min(num5 * num7, num1 * num3) + num5 * num8 + num1 * num9 + 255 >> 8);
						num = (byte)(Math.Min(num6 * num7, num * num3) + num6 * num8 + num * num9 + 255 >> 8);
						generator[currentManager + 3 * i] = num2;
						generator[currentManager + 3 * i + 1] = num1;
						generator[currentManager + 3 * i + 2] = num;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte destination with one packed colour: bits 24–31 are alpha, and bits 16,
		/// 8 and 0 feed destination bytes 0, 1 and 2.
		/// </summary>
		internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
		{
			byte num;
			byte num1;
			byte num2;
			byte num4;
			byte num5;
			byte num6;
			for (int i = 0; i < parentAddress; i++)
			{
				if (childName[keywordsHandle + i] != 0)
				{
					num4 = (byte)(syncObjectLength >> 24 & 255);
					byte num7 = (byte)(syncObjectLength >> 16 & 255);
					num5 = (byte)(syncObjectLength >> 8 & 255);
					num6 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
						num7 = (byte)(num7 * childName[keywordsHandle + i] + 255 >> 8);
						num5 = (byte)(num5 * childName[keywordsHandle + i] + 255 >> 8);
						num6 = (byte)(num6 * childName[keywordsHandle + i] + 255 >> 8);
						num4 = (byte)(num4 * childName[keywordsHandle + i] + 255 >> 8);
					}
					if (num4 != 0)
					{
						num2 = generator[currentManager + 3 * i];
						num1 = generator[currentManager + 3 * i + 1];
						num = generator[currentManager + 3 * i + 2];
						byte num8 = 255;
						byte num9 = (byte)(255 - num8);
						byte num10 = (byte)(255 - num4);
						num2 = (byte)(Math.Min(num7 * num8, num2 * num4) + num7 * num9 + num2 * num10 + 255 >> 8);
						num1 = (byte)(Math.Min(num5 * num8, num1 * num4) + num5 * num9 + num1 * num10 + 255 >> 8);
						num = (byte)(Math.Min(num6 * num8, num * num4) + num6 * num9 + num * num10 + 255 >> 8);
						generator[currentManager + 3 * i] = num2;
						generator[currentManager + 3 * i + 1] = num1;
						generator[currentManager + 3 * i + 2] = num;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination with one byte per pixel, treated as opaque. The source has two bytes
		/// per pixel, gray then alpha, and both are scaled by the mask here.
		/// </summary>
		internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
			// Destination alpha is fixed at 255, so num4 is 0 and only the min term and the
			// Dc·(255−Sa) term contribute.
			byte num = 255;
			byte num1;
			byte num2;
			byte num3;
			for (int i = 0; i < parentAddress; i++)
			{
				if (keywordsHandle[rootGenerator + i] != 0)
				{
					num3 = syncObjectLength[childName + 2 * i];
					num2 = syncObjectLength[childName + 2 * i + 1];
					if (keywordsHandle[rootGenerator + i] < 255)
					{
						num3 = (byte)(num3 * keywordsHandle[rootGenerator + i] + 255 >> 8);
						num2 = (byte)(num2 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					if (num2 != 0)
					{
						num1 = generator[currentManager + i];
						byte num4 = (byte)(255 - num);
						byte num5 = (byte)(255 - num2);
						num1 = (byte)(Math.Min(num3 * num, num1 * num2) + num3 * num4 + num1 * num5 + 255 >> 8);
						generator[currentManager + i] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Single packed gray value: the low byte is the gray level and bits 8–15 are its alpha;
		/// higher bits are not read.
		/// </summary>
		internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
		{
			byte num = 255;
			byte num1;
			byte num2;
			byte num3;
			for (int i = 0; i < parentAddress; i++)
			{
				if (childName[keywordsHandle + i] != 0)
				{
					num2 = (byte)(syncObjectLength >> 8 & 255);
					num3 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
						num3 = (byte)(num3 * childName[keywordsHandle + i] + 255 >> 8);
						num2 = (byte)(num2 * childName[keywordsHandle + i] + 255 >> 8);
					}
					// A masked alpha of zero skips the pixel, as in the array-source overload.
					if (num2 != 0)
					{
						num1 = generator[currentManager + i];
						byte num4 = (byte)(255 - num);
						byte num5 = (byte)(255 - num2);
						num1 = (byte)(Math.Min(num3 * num, num1 * num2) + num3 * num4 + num1 * num5 + 255 >> 8);
						generator[currentManager + i] = num1;
					}
				}
			}
		}
	}
}
