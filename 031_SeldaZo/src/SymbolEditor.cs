/*
 * Composites a source onto a destination pixel buffer in place with a colour-dodge blend on 8-bit
 * channels. It uses the same destination layouts, source kinds and per-pixel coverage bytes as
 * DatabaseConverter. Per channel, when Sc·Da + Dc·Sa reaches Sa·Da, the result saturates to Sa·Da
 * plus the single-layer terms Sc·(255−Da) + Dc·(255−Sa). Otherwise Dc·Sa is divided by 255 −
 * Sc·256/Sa and the same terms are added. Coverage scales only the source alpha, alpha becomes Sa
 * + Da − Sa·Da/255, and no state is kept between calls.
 */
namespace SeldaZo
{
	internal class SymbolEditor : ActivityStack
	{
		public SymbolEditor()
		{
		}

		/// <summary>
		/// Packed-int destination and source with alpha in bits 24–31. parentAddress pixels are
		/// read from offsets currentManager and childName, with one coverage byte each from
		/// keywordsHandle starting at rootGenerator.
		/// </summary>
		internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
			byte num;
			byte num1;
			byte num2;
			byte num3;
			for (int i = 0; i < parentAddress; i++)
			{
				if (keywordsHandle[rootGenerator + i] != 0)
				{
					byte num4 = (byte)(syncObjectLength[childName + i] >> 24 & 255);
					byte num5 = (byte)(syncObjectLength[childName + i] >> 16 & 255);
					byte num6 = (byte)(syncObjectLength[childName + i] >> 8 & 255);
					byte num7 = (byte)(syncObjectLength[childName + i] & 255);
					// Only alpha is scaled by coverage here, unlike DatabaseConverter, which
					// scales every channel; the colour bytes stay as read.
					if (keywordsHandle[rootGenerator + i] < 255)
					{
						num4 = (byte)(num4 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					// Skipping a zero alpha also keeps the divisions by num4 below from dividing
					// by zero.
					if (num4 != 0)
					{
						num3 = (byte)(generator[currentManager + i] >> 24 & 255);
						num2 = (byte)(generator[currentManager + i] >> 16 & 255);
						num1 = (byte)(generator[currentManager + i] >> 8 & 255);
						num = (byte)(generator[currentManager + i] & 255);
						byte num8 = (byte)(255 - num3);
						byte num9 = (byte)(255 - num4);
						// num10–num12 are Dc·Sa, num13–num15 are Sc·Da and num16 is Sa·Da. All are
						// on a 0–65025 scale and are compared before any rescaling.
						int num10 = num2 * num4;
						int num11 = num1 * num4;
						int num12 = num * num4;
						int num13 = num5 * num3;
						int num14 = num6 * num3;
						int num15 = num7 * num3;
						int num16 = num4 * num3;
						// The divided branch is reached only when Sc·Da + Dc·Sa < Sa·Da, which
						// needs Da > 0 and Sc < Sa. Then (Sc<<8)/Sa is at most 254 and the divisor
						// is at least 1. Worked with Sc 100, Sa 200, Dc 50, Da 255: 25500 + 10000
						// < 51000, the divisor is 255 − 128 = 127, and 10000/127 = 78. Adding
						// (50·55+255)>>8 = 11 gives 89. With Sc 150 and Dc 100 the sum reaches
						// 51000, giving (51000 + 5500 + 255)>>8 = 221.
						num2 = (byte)((num13 + num10 >= num16 ? num16 + num5 * num8 + num2 * num9 + 255 >> 8 : num10 / (255 - (num5 << 8) / num4) + (num5 * num8 + num2 * num9 + 255 >> 8)));
						num1 = (byte)((num14 + num11 >= num16 ? num16 + num6 * num8 + num1 * num9 + 255 >> 8 : num11 / (255 - (num6 << 8) / num4) + (num6 * num8 + num1 * num9 + 255 >> 8)));
						num = (byte)((num15 + num12 >= num16 ? num16 + num7 * num8 + num * num9 + 255 >> 8 : num12 / (255 - (num7 << 8) / num4) + (num7 * num8 + num * num9 + 255 >> 8)));
						// The alpha union matches DatabaseConverter: Sa + Da minus their rounded
						// product.
						num3 = (byte)(num4 + num3 - (num4 * num3 + 255 >> 8));
						generator[currentManager + i] = (num3 << 24) + (num2 << 16) + (num1 << 8) + num;
					}
				}
			}
		}

		/// <summary>
		/// Same dodge with one packed colour for every pixel; the coverage bytes come from
		/// childName starting at keywordsHandle.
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
					// Unpacked for each pixel because the coverage step overwrites the alpha
					// local.
					byte num4 = (byte)(syncObjectLength >> 24 & 255);
					byte num5 = (byte)(syncObjectLength >> 16 & 255);
					byte num6 = (byte)(syncObjectLength >> 8 & 255);
					byte num7 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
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
						int num10 = num2 * num4;
						int num11 = num1 * num4;
						int num12 = num * num4;
						int num13 = num5 * num3;
						int num14 = num6 * num3;
						int num15 = num7 * num3;
						int num16 = num4 * num3;
						num2 = (byte)((num13 + num10 >= num16 ? num16 + num5 * num8 + num2 * num9 + 255 >> 8 : num10 / (255 - (num5 << 8) / num4) + (num5 * num8 + num2 * num9 + 255 >> 8)));
						num1 = (byte)((num14 + num11 >= num16 ? num16 + num6 * num8 + num1 * num9 + 255 >> 8 : num11 / (255 - (num6 << 8) / num4) + (num6 * num8 + num1 * num9 + 255 >> 8)));
						num = (byte)((num15 + num12 >= num16 ? num16 + num7 * num8 + num * num9 + 255 >> 8 : num12 / (255 - (num7 << 8) / num4) + (num7 * num8 + num * num9 + 255 >> 8)));
						num3 = (byte)(num4 + num3 - (num4 * num3 + 255 >> 8));
						generator[currentManager + i] = (num3 << 24) + (num2 << 16) + (num1 << 8) + num;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers have four bytes per pixel, with colour in bytes 0–2 and alpha at byte 3;
		/// coverage stays at one byte per pixel.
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
						num3 = (byte)(num3 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					// A zero alpha after coverage skips the pixel and guards the divisions by
					// num3.
					if (num3 != 0)
					{
						num2 = generator[currentManager + 4 * i];
						num1 = generator[currentManager + 4 * i + 1];
						num = generator[currentManager + 4 * i + 2];
						num7 = generator[currentManager + 4 * i + 3];
						byte num8 = (byte)(255 - num7);
						byte num9 = (byte)(255 - num3);
						int num10 = num2 * num3;
						int num11 = num1 * num3;
						int num12 = num * num3;
						int num13 = num4 * num7;
						int num14 = num5 * num7;
						int num15 = num6 * num7;
						int num16 = num3 * num7;
						num2 = (byte)((num13 + num10 >= num16 ? num16 + num4 * num8 + num2 * num9 + 255 >> 8 : num10 / (255 - (num4 << 8) / num3) + (num4 * num8 + num2 * num9 + 255 >> 8)));
						num1 = (byte)((num14 + num11 >= num16 ? num16 + num5 * num8 + num1 * num9 + 255 >> 8 : num11 / (255 - (num5 << 8) / num3) + (num5 * num8 + num1 * num9 + 255 >> 8)));
						num = (byte)((num15 + num12 >= num16 ? num16 + num6 * num8 + num * num9 + 255 >> 8 : num12 / (255 - (num6 << 8) / num3) + (num6 * num8 + num * num9 + 255 >> 8)));
						// The resulting alpha is stored at byte 3 along with the three blended
						// colour bytes.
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
		/// Four-byte destination with a single packed colour: the top byte is alpha, and bits 16, 8
		/// and 0 feed destination bytes 0, 1 and 2.
		/// </summary>
		internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
		{
			byte num;
			byte num1;
			byte num2;
			byte num3;
			byte num5;
			byte num6;
			byte num7;
			for (int i = 0; i < parentAddress; i++)
			{
				if (childName[keywordsHandle + i] != 0)
				{
					byte num8 = (byte)(syncObjectLength >> 24 & 255);
					num5 = (byte)(syncObjectLength >> 16 & 255);
					num6 = (byte)(syncObjectLength >> 8 & 255);
					num7 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
						num8 = (byte)(num8 * childName[keywordsHandle + i] + 255 >> 8);
					}
					if (num8 != 0)
					{
						num2 = generator[currentManager + 4 * i];
						num1 = generator[currentManager + 4 * i + 1];
						num = generator[currentManager + 4 * i + 2];
						num3 = generator[currentManager + 4 * i + 3];
						byte num9 = (byte)(255 - num3);
						byte num10 = (byte)(255 - num8);
						int num11 = num2 * num8;
						int num12 = num1 * num8;
						int num13 = num * num8;
						int num14 = num5 * num3;
						int num15 = num6 * num3;
						int num16 = num7 * num3;
						int num17 = num8 * num3;
						num2 = (byte)((num14 + num11 >= num17 ? num17 + num5 * num9 + num2 * num10 + 255 >> 8 : num11 / (255 - (num5 << 8) / num8) + (num5 * num9 + num2 * num10 + 255 >> 8)));
						num1 = (byte)((num15 + num12 >= num17 ? num17 + num6 * num9 + num1 * num10 + 255 >> 8 : num12 / (255 - (num6 << 8) / num8) + (num6 * num9 + num1 * num10 + 255 >> 8)));
						num = (byte)((num16 + num13 >= num17 ? num17 + num7 * num9 + num * num10 + 255 >> 8 : num13 / (255 - (num7 << 8) / num8) + (num7 * num9 + num * num10 + 255 >> 8)));
						num3 = (byte)(num8 + num3 - (num8 * num3 + 255 >> 8));
						generator[currentManager + 4 * i] = num2;
						generator[currentManager + 4 * i + 1] = num1;
						generator[currentManager + 4 * i + 2] = num;
						generator[currentManager + 4 * i + 3] = num3;
					}
				}
			}
		}

		/// <summary>
		/// The three-byte destination has no alpha and is treated as opaque through num16 = 255;
		/// the source is four bytes per pixel with alpha last.
		/// </summary>
		internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
			byte num16 = 255;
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
						num3 = (byte)(num3 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					if (num3 != 0)
					{
						num2 = generator[currentManager + 3 * i];
						num1 = generator[currentManager + 3 * i + 1];
						num = generator[currentManager + 3 * i + 2];
						// num7 is 0 because Da is 255, so the Sc·(255−Da) term vanishes and the
						// saturating branch yields (Sa·255 + Dc·(255−Sa) + 255)>>8. No alpha is
						// written back.
						byte num7 = (byte)(255 - num16);
						byte num8 = (byte)(255 - num3);
						int num9 = num2 * num3;
						int num10 = num1 * num3;
						int num11 = num * num3;
						int num12 = num4 * num16;
						int num13 = num5 * num16;
						int num14 = num6 * num16;
						int num15 = num3 * num16;
						num2 = (byte)((num12 + num9 >= num15 ? num15 + num4 * num7 + num2 * num8 + 255 >> 8 : num9 / (255 - (num4 << 8) / num3) + (num4 * num7 + num2 * num8 + 255 >> 8)));
						num1 = (byte)((num13 + num10 >= num15 ? num15 + num5 * num7 + num1 * num8 + 255 >> 8 : num10 / (255 - (num5 << 8) / num3) + (num5 * num7 + num1 * num8 + 255 >> 8)));
						num = (byte)((num14 + num11 >= num15 ? num15 + num6 * num7 + num * num8 + 255 >> 8 : num11 / (255 - (num6 << 8) / num3) + (num6 * num7 + num * num8 + 255 >> 8)));
						generator[currentManager + 3 * i] = num2;
						generator[currentManager + 3 * i + 1] = num1;
						generator[currentManager + 3 * i + 2] = num;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte destination with one packed colour: bits 24–31 are alpha, and bits 16,
		/// 8 and 0 feed bytes 0, 1 and 2.
		/// </summary>
		internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
		{
			byte num17 = 255;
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
					num5 = (byte)(syncObjectLength >> 16 & 255);
					num6 = (byte)(syncObjectLength >> 8 & 255);
					byte num7 = (byte)(syncObjectLength & 255);
					if (childName[keywordsHandle + i] < 255)
					{
						num4 = (byte)(num4 * childName[keywordsHandle + i] + 255 >> 8);
					}
					if (num4 != 0)
					{
						num2 = generator[currentManager + 3 * i];
						num1 = generator[currentManager + 3 * i + 1];
						num = generator[currentManager + 3 * i + 2];
						byte num8 = (byte)(255 - num17);
						byte num9 = (byte)(255 - num4);
						int num10 = num2 * num4;
						int num11 = num1 * num4;
						int num12 = num * num4;
						int num13 = num5 * num17;
						int num14 = num6 * num17;
						int num15 = num7 * num17;
						int num16 = num4 * num17;
						num2 = (byte)((num13 + num10 >= num16 ? num16 + num5 * num8 + num2 * num9 + 255 >> 8 : num10 / (255 - (num5 << 8) / num4) + (num5 * num8 + num2 * num9 + 255 >> 8)));
						num1 = (byte)((num14 + num11 >= num16 ? num16 + num6 * num8 + num1 * num9 + 255 >> 8 : num11 / (255 - (num6 << 8) / num4) + (num6 * num8 + num1 * num9 + 255 >> 8)));
						num = (byte)((num15 + num12 >= num16 ? num16 + num7 * num8 + num * num9 + 255 >> 8 : num12 / (255 - (num7 << 8) / num4) + (num7 * num8 + num * num9 + 255 >> 8)));
						generator[currentManager + 3 * i] = num2;
						generator[currentManager + 3 * i + 1] = num1;
						generator[currentManager + 3 * i + 2] = num;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel at fixed opacity 255. The source has a gray byte
		/// then an alpha byte per pixel, and coverage scales only that alpha.
		/// </summary>
		internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
		{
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
						num2 = (byte)(num2 * keywordsHandle[rootGenerator + i] + 255 >> 8);
					}
					if (num2 != 0)
					{
						num1 = generator[currentManager + i];
						byte num4 = (byte)(255 - num);
						byte num5 = (byte)(255 - num2);
						int num6 = num1 * num2;
						int num7 = num3 * num;
						int num8 = num2 * num;
						// The same dodge rule on one channel: Sc·255 + Dc·Sa against Sa·255 picks
						// either saturation or the divided form.
						num1 = (byte)((num7 + num6 >= num8 ? num8 + num3 * num4 + num1 * num5 + 255 >> 8 : num6 / (255 - (num3 << 8) / num2) + (num3 * num4 + num1 * num5 + 255 >> 8)));
						generator[currentManager + i] = num1;
					}
				}
			}
		}

		/// <summary>
		/// One packed gray value for every pixel: the low byte is gray and bits 8–15 are its alpha;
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
						num2 = (byte)(num2 * childName[keywordsHandle + i] + 255 >> 8);
					}
					// A zero alpha skips the pixel and guards the division by num2.
					if (num2 != 0)
					{
						num1 = generator[currentManager + i];
						byte num4 = (byte)(255 - num);
						byte num5 = (byte)(255 - num2);
						int num6 = num1 * num2;
						int num7 = num3 * num;
						int num8 = num2 * num;
						num1 = (byte)((num7 + num6 >= num8 ? num8 + num3 * num4 + num1 * num5 + 255 >> 8 : num6 / (255 - (num3 << 8) / num2) + (num3 * num4 + num1 * num5 + 255 >> 8)));
						generator[currentManager + i] = num1;
					}
				}
			}
		}
	}
}
