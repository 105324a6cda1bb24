/*
 * Blends source pixels into a destination buffer in place, using the premultiplied colour-burn
 * formula. There is one override for each pixel layout: packed 32-bit ints with alpha in bits
 * 24-31, four bytes per pixel, three opaque bytes per pixel, one opaque grey byte, and two bytes
 * of grey plus alpha. Each layout has two overloads: one reads a source pixel for every
 * destination pixel, and the other spreads one packed colour int across the run. Both take a
 * coverage byte array. A coverage of 0 skips the pixel, and a coverage below 255 scales the source
 * before blending. Channel products lie in 0..65025 and are brought back to a byte approximately
 * as (x + 255) >> 8.
 */
using System;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds no state of its own; each call works only on the arrays passed in. A count of zero or
	/// less changes nothing, and an index past an array end raises IndexOutOfRangeException.
	/// </summary>
	internal class AspectLayout : DeviceSet
	{
		public AspectLayout()
		{
		}

		/// <summary>
		/// Per-pixel packed ints: userDataCollection and captionSet are indexed in whole pixels
		/// from urlDisposed and parentWrapper. variableHeader holds coverage starting at
		/// outputDisposed, and valuesAvailable is the pixel count. Destination alpha takes part in
		/// the blend and is updated.
		/// </summary>
		internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					// Split the source pixel into alpha from bits 24-31, then the three colour
					// channels from bits 16-23, 8-15 and 0-7.
					byte num6 = Convert.ToByte(captionSet[parentWrapper + forbidThick] >> 24 & 255);
					byte num7 = Convert.ToByte(captionSet[parentWrapper + forbidThick] >> 16 & 255);
					byte num8 = Convert.ToByte(captionSet[parentWrapper + forbidThick] >> 8 & 255);
					byte num9 = Convert.ToByte(captionSet[parentWrapper + forbidThick] & 255);
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						// Partial coverage scales only the source alpha, with rounding: alpha 255
						// at coverage 128 gives (32640 + 255) >> 8 = 128. The colour channels keep
						// the values they were read with.
						num6 = Convert.ToByte(num6 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					// A source that is fully transparent after scaling would contribute nothing,
					// so the stored pixel is left exactly as it was.
					if (num6 != 0)
					{
						byte num1 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 24 & 255);
						byte num2 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 16 & 255);
						byte num3 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 8 & 255);
						byte num4 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] & 255);
						// Complements of destination and source alpha, the 1 - Da and 1 - Sa
						// weights used by every channel below.
						byte num10 = Convert.ToByte(255 - num1);
						byte num11 = Convert.ToByte(255 - num6);
						// Products for the burn test: Dc*Sa, Sc*Da, and Sa*Da as the threshold,
						// each in 0..65025.
						int num12 = num2 * num6;
						int num13 = num3 * num6;
						int num14 = num4 * num6;
						int num15 = num7 * num1;
						int num16 = num8 * num1;
						int num17 = num9 * num1;
						int num18 = num6 * num1;
						// When the source channel is 0, or Sc*Da + Dc*Sa <= Sa*Da, the channel
						// burns fully and keeps only the Sc*(1-Da) + Dc*(1-Sa) terms. Otherwise
						// Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc is added. With both pixels opaque, Sc 128
						// and Dc 200 give 255*(32640 + 51000 - 65025)/128 = 37084; adding 255
						// gives 37339, and >> 8 gives 145. With Sc 64 and Dc 100 the sum 41820 is
						// at most 65025, so the channel becomes 0. The zero test keeps the divisor
						// nonzero, and the 0xffff clamp keeps the shifted value within a byte.
						num2 = Convert.ToByte(((num7 == 0 || num15 + num12 <= num18 ? num7 * num10 + num2 * num11 : System.Math.Min(num6 * (num15 + num12 - num18) / num7 + num7 * num10 + num2 * num11 + 255, 0xffff)) >> 8) & 255);
						num3 = Convert.ToByte(((num8 == 0 || num16 + num13 <= num18 ? num8 * num10 + num3 * num11 : System.Math.Min(num6 * (num16 + num13 - num18) / num8 + num8 * num10 + num3 * num11 + 255, 0xffff)) >> 8) & 255);
						num4 = Convert.ToByte(((num9 == 0 || num17 + num14 <= num18 ? num9 * num10 + num4 * num11 : System.Math.Min(num6 * (num17 + num14 - num18) / num9 + num9 * num10 + num4 * num11 + 255, 0xffff)) >> 8) & 255);
						// Result alpha is Sa + Da - Sa*Da/255, the source-over union, and never
						// exceeds 255. For example, Sa 128 over Da 255 gives 128 + 255 - 128 =
						// 255.
						num1 = Convert.ToByte(num6 + num1 - (num6 * num1 + 255 >> 8));
						// Repack in the order the pixel was read. An alpha of 128 or more makes
						// the stored int negative while carrying the same bits.
						int num19 = num1 << 24;
						int num20 = num2 << 16;
						int num21 = num3 << 8;
						int num22 = num4;
						num22 += num21 + num20 + num19;
						userDataCollection[urlDisposed + forbidThick] = num22;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour overload: captionSet is one packed colour, parentWrapper the coverage array
		/// and variableHeader its start offset. Parameter roles therefore differ from the per-pixel
		/// overload of the same name.
		/// </summary>
		internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			// The colour channels are unpacked once, outside the loop, because coverage never
			// changes them in this overload.
			byte num8 = Convert.ToByte(captionSet >> 16 & 255);
			byte num9 = Convert.ToByte(captionSet >> 8 & 255);
			byte num10 = Convert.ToByte(captionSet & 255);
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					// Alpha is re-read for every pixel because the coverage scaling just below
					// overwrites it.
					byte num5 = Convert.ToByte(captionSet >> 24 & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num5 = Convert.ToByte(num5 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num5 != 0)
					{
						byte num1 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 24 & 255);
						byte num2 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 16 & 255);
						byte num3 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 8 & 255);
						byte num4 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] & 255);
						byte num11 = Convert.ToByte(255 - num1);
						byte num12 = Convert.ToByte(255 - num5);
						int num13 = num2 * num5;
						int num14 = num3 * num5;
						int num15 = num4 * num5;
						int num16 = num8 * num1;
						int num17 = num9 * num1;
						int num18 = num10 * num1;
						int num19 = num5 * num1;
						// Same burn rule as the per-pixel int overload, with the fixed colour as
						// Sc for every pixel.
						num2 = Convert.ToByte(((num8 == 0 || num16 + num13 <= num19 ? num8 * num11 + num2 * num12 : System.Math.Min(num5 * (num16 + num13 - num19) / num8 + num8 * num11 + num2 * num12 + 255, 0xffff)) >> 8) & 255);
						num3 = Convert.ToByte(((num9 == 0 || num17 + num14 <= num19 ? num9 * num11 + num3 * num12 : System.Math.Min(num5 * (num17 + num14 - num19) / num9 + num9 * num11 + num3 * num12 + 255, 0xffff)) >> 8) & 255);
						num4 = Convert.ToByte(((num10 == 0 || num18 + num15 <= num19 ? num10 * num11 + num4 * num12 : System.Math.Min(num5 * (num18 + num15 - num19) / num10 + num10 * num11 + num4 * num12 + 255, 0xffff)) >> 8) & 255);
						// Source-over alpha, which stays within 0..255.
						num1 = Convert.ToByte(num5 + num1 - (num5 * num1 + 255 >> 8));
						int num20 = num1 << 24;
						int num21 = num2 << 16;
						int num22 = num3 << 8;
						int num23 = num4;
						num23 += num22 + num21 + num20;
						userDataCollection[urlDisposed + forbidThick] = num23;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel, with colour in bytes 0-2 and alpha in byte 3. urlDisposed and
		/// parentWrapper are byte offsets, and both arrays step by the same pixel index, so both
		/// must share this layout.
		/// </summary>
		internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					// Pixel i starts 4*i bytes past each array's own offset; with an offset of 8
					// and i = 3, the pixel spans bytes 20-23.
					int num11 = forbidThick << 2;
					byte num12 = captionSet[parentWrapper + num11];
					byte num13 = captionSet[parentWrapper + num11 + 1];
					byte num14 = captionSet[parentWrapper + num11 + 2];
					byte num15 = captionSet[parentWrapper + num11 + 3];
					// Coverage scales only the source alpha in byte 3.
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						num15 = Convert.ToByte(num15 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num15 != 0)
					{
						// Destination alpha is read from byte 3 and its colours from bytes 0-2,
						// matching the source layout.
						byte num1 = userDataCollection[urlDisposed + num11 + 3];
						byte num2 = userDataCollection[urlDisposed + num11];
						byte num3 = userDataCollection[urlDisposed + num11 + 1];
						byte num4 = userDataCollection[urlDisposed + num11 + 2];
						byte num5 = Convert.ToByte(255 - num1);
						byte num6 = Convert.ToByte(255 - num15);
						int num7 = num2 * num15;
						int num8 = num3 * num15;
						int num9 = num4 * num15;
						int num10 = num12 * num1;
						int num17 = num13 * num1;
						int num18 = num14 * num1;
						int num19 = num15 * num1;
						// Burn per channel as in the int overloads. The & 255 mask also keeps the
						// value inside Convert.ToByte's range, so it never throws.
						num2 = Convert.ToByte(((num12 == 0 || num10 + num7 <= num19 ? num12 * num5 + num2 * num6 : System.Math.Min(num15 * (num10 + num7 - num19) / num12 + num12 * num5 + num2 * num6 + 255, 0xffff)) >> 8) & 255);
						num3 = Convert.ToByte(((num13 == 0 || num17 + num8 <= num19 ? num13 * num5 + num3 * num6 : System.Math.Min(num15 * (num17 + num8 - num19) / num13 + num13 * num5 + num3 * num6 + 255, 0xffff)) >> 8) & 255);
						num4 = Convert.ToByte(((num14 == 0 || num18 + num9 <= num19 ? num14 * num5 + num4 * num6 : System.Math.Min(num15 * (num18 + num9 - num19) / num14 + num14 * num5 + num4 * num6 + 255, 0xffff)) >> 8) & 255);
						num1 = Convert.ToByte(num15 + num1 - (num15 * num1 + 255 >> 8));
						// Write back in the same byte order the pixel was read from, alpha last.
						userDataCollection[urlDisposed + num11] = num2;
						userDataCollection[urlDisposed + num11 + 1] = num3;
						userDataCollection[urlDisposed + num11 + 2] = num4;
						userDataCollection[urlDisposed + num11 + 3] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour onto four-byte pixels. The packed int supplies colour from bits 16-23, 8-15
		/// and 0-7, and alpha from bits 24-31, which end up in bytes 0, 1, 2 and 3.
		/// </summary>
		internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			byte num7 = Convert.ToByte(captionSet >> 16 & 255);
			byte num8 = Convert.ToByte(captionSet >> 8 & 255);
			byte num9 = Convert.ToByte(captionSet & 255);
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num4 = Convert.ToByte(captionSet >> 24 & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num4 = Convert.ToByte(num4 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num4 != 0)
					{
						// The byte offset is computed only for pixels that pass both skip tests.
						int num10 = forbidThick << 2;
						byte num1 = userDataCollection[urlDisposed + num10 + 3];
						byte num2 = userDataCollection[urlDisposed + num10];
						byte num3 = userDataCollection[urlDisposed + num10 + 1];
						byte num5 = userDataCollection[urlDisposed + num10 + 2];
						byte num11 = Convert.ToByte(255 - num1);
						byte num12 = Convert.ToByte(255 - num4);
						int num13 = num2 * num4;
						int num14 = num3 * num4;
						int num15 = num5 * num4;
						int num16 = num7 * num1;
						int num17 = num8 * num1;
						int num18 = num9 * num1;
						int num19 = num4 * num1;
						num2 = Convert.ToByte(((num7 == 0 || num16 + num13 <= num19 ? num7 * num11 + num2 * num12 : System.Math.Min(num4 * (num16 + num13 - num19) / num7 + num7 * num11 + num2 * num12 + 255, 0xffff)) >> 8) & 255);
						num3 = Convert.ToByte(((num8 == 0 || num17 + num14 <= num19 ? num8 * num11 + num3 * num12 : System.Math.Min(num4 * (num17 + num14 - num19) / num8 + num8 * num11 + num3 * num12 + 255, 0xffff)) >> 8) & 255);
						num5 = Convert.ToByte(((num9 == 0 || num18 + num15 <= num19 ? num9 * num11 + num5 * num12 : System.Math.Min(num4 * (num18 + num15 - num19) / num9 + num9 * num11 + num5 * num12 + 255, 0xffff)) >> 8) & 255);
						num1 = Convert.ToByte(num4 + num1 - (num4 * num1 + 255 >> 8));
						userDataCollection[urlDisposed + num10] = num2;
						userDataCollection[urlDisposed + num10 + 1] = num3;
						userDataCollection[urlDisposed + num10 + 2] = num5;
						userDataCollection[urlDisposed + num10 + 3] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte source onto three-byte destination pixels that carry no alpha; num11 fixes
		/// destination alpha at 255 for every pixel.
		/// </summary>
		internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			byte num11 = 255;
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					int num12 = forbidThick << 2;
					byte num13 = captionSet[parentWrapper + num12];
					byte num14 = captionSet[parentWrapper + num12 + 1];
					byte num15 = captionSet[parentWrapper + num12 + 2];
					byte num16 = captionSet[parentWrapper + num12 + 3];
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						num16 = Convert.ToByte(num16 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num16 != 0)
					{
						// Destination pixels are three bytes wide, so the offset is the pixel
						// index times 3, while the source still steps by 4.
						int num10 = forbidThick * 3;
						byte num1 = userDataCollection[urlDisposed + num10];
						byte num2 = userDataCollection[urlDisposed + num10 + 1];
						byte num3 = userDataCollection[urlDisposed + num10 + 2];
						// With destination alpha fixed at 255 this weight is 0, so the Sc*(1-Da)
						// term drops out of every channel.
						byte num4 = Convert.ToByte(255 - num11);
						byte num5 = Convert.ToByte(255 - num16);
						int num6 = num1 * num16;
						int num7 = num2 * num16;
						int num8 = num3 * num16;
						int num9 = num13 * num11;
						int num17 = num14 * num11;
						int num18 = num15 * num11;
						int num19 = num16 * num11;
						// There is no zero test or clamp here. With Da at 255, a source channel of
						// 0 turns the test into Dc*Sa <= Sa*255, which always holds, so the
						// division never meets a zero divisor. The & 255 mask keeps the shifted
						// value within Convert.ToByte's range.
						num1 = Convert.ToByte(((num9 + num6 <= num19 ? num13 * num4 + num1 * num5 : num16 * (num9 + num6 - num19) / num13 + num13 * num4 + num1 * num5 + 255) >> 8) & 255);
						num2 = Convert.ToByte(((num17 + num7 <= num19 ? num14 * num4 + num2 * num5 : num16 * (num17 + num7 - num19) / num14 + num14 * num4 + num2 * num5 + 255) >> 8) & 255);
						num3 = Convert.ToByte(((num18 + num8 <= num19 ? num15 * num4 + num3 * num5 : num16 * (num18 + num8 - num19) / num15 + num15 * num4 + num3 * num5 + 255) >> 8) & 255);
						// Only the three colour bytes are written; the destination has no alpha to
						// update.
						userDataCollection[urlDisposed + num10] = num1;
						userDataCollection[urlDisposed + num10 + 1] = num2;
						userDataCollection[urlDisposed + num10 + 2] = num3;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour onto three-byte opaque pixels. All four components are unpacked inside the
		/// loop because partial coverage scales each of them.
		/// </summary>
		internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			byte num12 = 255;
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num7 = Convert.ToByte(captionSet >> 16 & 255);
					byte num8 = Convert.ToByte(captionSet >> 8 & 255);
					byte num9 = Convert.ToByte(captionSet & 255);
					byte num4 = Convert.ToByte(captionSet >> 24 & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						// Coverage scales colour and alpha together here, unlike the other
						// overloads in this class, which scale only the source alpha.
						num7 = Convert.ToByte(num7 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num8 = Convert.ToByte(num8 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num9 = Convert.ToByte(num9 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num4 = Convert.ToByte(num4 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num4 != 0)
					{
						int num10 = forbidThick * 3;
						byte num1 = userDataCollection[urlDisposed + num10];
						byte num2 = userDataCollection[urlDisposed + num10 + 1];
						byte num3 = userDataCollection[urlDisposed + num10 + 2];
						byte num5 = Convert.ToByte(255 - num12);
						byte num6 = Convert.ToByte(255 - num4);
						int num13 = num1 * num4;
						int num14 = num2 * num4;
						int num15 = num3 * num4;
						int num16 = num7 * num12;
						int num17 = num8 * num12;
						int num18 = num9 * num12;
						int num19 = num4 * num12;
						// Burn with Da fixed at 255. The same argument as in the per-pixel
						// three-byte overload shows a zero colour channel never reaches the
						// division.
						num1 = Convert.ToByte(((num16 + num13 <= num19 ? num7 * num5 + num1 * num6 : num4 * (num16 + num13 - num19) / num7 + num7 * num5 + num1 * num6 + 255) >> 8) & 255);
						num2 = Convert.ToByte(((num17 + num14 <= num19 ? num8 * num5 + num2 * num6 : num4 * (num17 + num14 - num19) / num8 + num8 * num5 + num2 * num6 + 255) >> 8) & 255);
						num3 = Convert.ToByte(((num18 + num15 <= num19 ? num9 * num5 + num3 * num6 : num4 * (num18 + num15 - num19) / num9 + num9 * num5 + num3 * num6 + 255) >> 8) & 255);
						userDataCollection[urlDisposed + num10] = num1;
						userDataCollection[urlDisposed + num10 + 1] = num2;
						userDataCollection[urlDisposed + num10 + 2] = num3;
					}
				}
			}
		}

		/// <summary>
		/// Grey-plus-alpha source, two bytes per pixel at the index shifted left by 1, onto a
		/// one-byte grey destination. The destination is treated as opaque, since num8 is 255.
		/// </summary>
		internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			byte num8 = 255;
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					int num9 = forbidThick << 1;
					byte num10 = captionSet[parentWrapper + num9];
					byte num11 = captionSet[parentWrapper + num9 + 1];
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						// Coverage scales only the source alpha in the second byte.
						num11 = Convert.ToByte(num11 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num11 != 0)
					{
						byte num1 = userDataCollection[urlDisposed + forbidThick];
						byte num2 = Convert.ToByte(255 - num8);
						byte num3 = Convert.ToByte(255 - num11);
						int num4 = num1 * num11;
						int num5 = num10 * num8;
						int num6 = num11 * num8;
						// Single-channel burn with the same rule as the colour overloads and Da at
						// 255. A source grey of 0 always takes the first branch, so there is no
						// division by zero.
						num1 = Convert.ToByte(((num5 + num4 <= num6 ? num10 * num2 + num1 * num3 : num11 * (num5 + num4 - num6) / num10 + num10 * num2 + num1 * num3 + 255) >> 8) & 255);
						userDataCollection[urlDisposed + forbidThick] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Solid grey: grey comes from bits 0-7 and is unpacked once. Alpha comes from bits 8-15
		/// and is re-read for each pixel because coverage scaling overwrites it.
		/// </summary>
		internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			byte num8 = 255;
			byte num6 = Convert.ToByte(captionSet & 255);
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num5 = Convert.ToByte(captionSet >> 8 & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num5 = Convert.ToByte(num5 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num5 != 0)
					{
						byte num1 = userDataCollection[urlDisposed + forbidThick];
						byte num2 = Convert.ToByte(255 - num8);
						byte num3 = Convert.ToByte(255 - num5);
						int num4 = num1 * num5;
						int num9 = num6 * num8;
						int num10 = num5 * num8;
						num1 = Convert.ToByte(((num9 + num4 <= num10 ? num6 * num2 + num1 * num3 : num5 * (num9 + num4 - num10) / num6 + num6 * num2 + num1 * num3 + 255) >> 8) & 255);
						userDataCollection[urlDisposed + forbidThick] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte grey plus alpha on both sides, so both offsets use the pixel index shifted left
		/// by 1. Destination alpha takes part in the blend and is updated.
		/// </summary>
		internal override void JoinSymbol(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					int num8 = forbidThick << 1;
					byte num9 = captionSet[parentWrapper + num8];
					byte num10 = captionSet[parentWrapper + num8 + 1];
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						num10 = Convert.ToByte(num10 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num10 != 0)
					{
						byte num1 = userDataCollection[urlDisposed + num8];
						byte num2 = userDataCollection[urlDisposed + num8 + 1];
						byte num3 = Convert.ToByte(255 - num2);
						byte num4 = Convert.ToByte(255 - num10);
						int num5 = num1 * num10;
						int num6 = num9 * num2;
						int num7 = num10 * num2;
						// Burn on the grey channel, with the zero test and clamp kept. Here Da can
						// be below 255, so the threshold test alone does not keep a zero grey out
						// of the division.
						num1 = Convert.ToByte(((num9 == 0 || num6 + num5 <= num7 ? num9 * num3 + num1 * num4 : System.Math.Min(num10 * (num6 + num5 - num7) / num9 + num9 * num3 + num1 * num4 + 255, 0xffff)) >> 8) & 255);
						// Destination alpha becomes the source-over union of both alphas.
						num2 = Convert.ToByte(num10 + num2 - (num10 * num2 + 255 >> 8));
						userDataCollection[urlDisposed + num8] = num1;
						userDataCollection[urlDisposed + num8 + 1] = num2;
					}
				}
			}
		}

		/// <summary>
		/// Solid grey plus alpha onto two-byte pixels. Grey is taken from bits 0-7 once, and alpha
		/// from bits 8-15 for each pixel.
		/// </summary>
		internal override void JoinSymbol(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			byte num6 = Convert.ToByte(captionSet & 255);
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num5 = Convert.ToByte(captionSet >> 8 & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num5 = Convert.ToByte(num5 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num5 != 0)
					{
						int num7 = forbidThick << 1;
						byte num1 = userDataCollection[urlDisposed + num7];
						byte num2 = userDataCollection[urlDisposed + num7 + 1];
						byte num3 = Convert.ToByte(255 - num2);
						byte num4 = Convert.ToByte(255 - num5);
						int num9 = num1 * num5;
						int num10 = num6 * num2;
						int num11 = num5 * num2;
						num1 = Convert.ToByte(((num6 == 0 || num10 + num9 <= num11 ? num6 * num3 + num1 * num4 : System.Math.Min(num5 * (num10 + num9 - num11) / num6 + num6 * num3 + num1 * num4 + 255, 0xffff)) >> 8) & 255);
						num2 = Convert.ToByte(num5 + num2 - (num5 * num2 + 255 >> 8));
						userDataCollection[urlDisposed + num7] = num1;
						userDataCollection[urlDisposed + num7 + 1] = num2;
					}
				}
			}
		}
	}
}
