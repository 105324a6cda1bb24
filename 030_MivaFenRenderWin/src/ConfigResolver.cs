/*
 * Blends source pixels into a destination buffer in place with the premultiplied darken formula.
 * Each colour channel becomes min(Sc*Da, Dc*Sa) + Sc*(1-Da) + Dc*(1-Sa), brought back to a byte by
 * (x + 255) >> 8. Alpha becomes the source-over union. The overrides cover packed ints, four-byte
 * pixels, three-byte opaque pixels and one-byte opaque grey, each with a per-pixel source overload
 * and a solid packed-colour overload. In each overload coverage scales colour and alpha together,
 * and a pixel is skipped when its coverage or its scaled source alpha is 0.
 */
using System;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds no state; each call touches only the arrays it is given, and a count of zero or less
	/// changes nothing.
	/// </summary>
	internal class ConfigResolver : DeviceSet
	{
		public ConfigResolver()
		{
		}

		/// <summary>
		/// Per-pixel ints with alpha in bits 24-31 and colour in bits 16-23, 8-15 and 0-7. Both
		/// arrays are indexed in whole pixels from their offsets, and coverage comes from
		/// variableHeader starting at outputDisposed.
		/// </summary>
		internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					byte num6 = Convert.ToByte(captionSet[parentWrapper + forbidThick] >> 24 & 255);
					byte num7 = Convert.ToByte(captionSet[parentWrapper + forbidThick] >> 16 & 255);
					byte num8 = Convert.ToByte(captionSet[parentWrapper + forbidThick] >> 8 & 255);
					byte num9 = Convert.ToByte(captionSet[parentWrapper + forbidThick] & 255);
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						// Partial coverage scales all four components, so colour and alpha shrink
						// in step. Coverage 255 skips the scaling altogether.
						num7 = Convert.ToByte(num7 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num8 = Convert.ToByte(num8 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num9 = Convert.ToByte(num9 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num6 = Convert.ToByte(num6 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num6 != 0)
					{
						byte num1 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 24 & 255);
						byte num2 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 16 & 255);
						byte num3 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 8 & 255);
						byte num4 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] & 255);
						byte num10 = Convert.ToByte(255 - num1);
						byte num11 = Convert.ToByte(255 - num6);
						// Darken per channel: take the smaller of Sc*Da and Dc*Sa, plus the parts
						// of each side the other does not cover. Opaque over opaque with Sc 100
						// and Dc 180 gives min(25500, 45900) + 0 + 0 + 255 = 25755, and >> 8 gives
						// 100, the darker value.
						num2 = Convert.ToByte((Math.Min(num7 * num1, num2 * num6) + num7 * num10 + num2 * num11 + 255 >> 8) & 255);
						num3 = Convert.ToByte((Math.Min(num8 * num1, num3 * num6) + num8 * num10 + num3 * num11 + 255 >> 8) & 255);
						num4 = Convert.ToByte((Math.Min(num9 * num1, num4 * num6) + num9 * num10 + num4 * num11 + 255 >> 8) & 255);
						// Source-over alpha, Sa + Da - Sa*Da/255, always within 0..255.
						num1 = Convert.ToByte(num6 + num1 - (num6 * num1 + 255 >> 8));
						// Repack in read order. An alpha of 128 or more gives a negative int with
						// the same bits.
						int num12 = num1 << 24;
						int num13 = num2 << 16;
						int num14 = num3 << 8;
						int num15 = num4;
						num15 += num14 + num13 + num12;
						userDataCollection[urlDisposed + forbidThick] = num15;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour: captionSet is one packed colour, parentWrapper the coverage array and
		/// variableHeader its offset. Every component is unpacked per pixel because the coverage
		/// scaling overwrites it.
		/// </summary>
		internal override void JoinMemory(int[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num6 = Convert.ToByte(captionSet >> 24 & 255);
					byte num7 = Convert.ToByte(captionSet >> 16 & 255);
					byte num8 = Convert.ToByte(captionSet >> 8 & 255);
					byte num9 = Convert.ToByte(captionSet & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num7 = Convert.ToByte(num7 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num8 = Convert.ToByte(num8 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num9 = Convert.ToByte(num9 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num6 = Convert.ToByte(num6 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num6 != 0)
					{
						byte num1 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 24 & 255);
						byte num2 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 16 & 255);
						byte num3 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] >> 8 & 255);
						byte num4 = Convert.ToByte(userDataCollection[urlDisposed + forbidThick] & 255);
						byte num10 = Convert.ToByte(255 - num1);
						byte num11 = Convert.ToByte(255 - num6);
						num2 = Convert.ToByte((Math.Min(num7 * num1, num2 * num6) + num7 * num10 + num2 * num11 + 255 >> 8) & 255);
						num3 = Convert.ToByte((Math.Min(num8 * num1, num3 * num6) + num8 * num10 + num3 * num11 + 255 >> 8) & 255);
						num4 = Convert.ToByte((Math.Min(num9 * num1, num4 * num6) + num9 * num10 + num4 * num11 + 255 >> 8) & 255);
						num1 = Convert.ToByte(num6 + num1 - (num6 * num1 + 255 >> 8));
						int num12 = num1 << 24;
						int num13 = num2 << 16;
						int num14 = num3 << 8;
						int num15 = num4;
						num15 += num14 + num13 + num12;
						userDataCollection[urlDisposed + forbidThick] = num15;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel, colour in bytes 0-2 and alpha in byte 3. Both byte offsets advance
		/// by the pixel index shifted left by 2, so source and destination must share this layout.
		/// </summary>
		internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					int num11 = forbidThick << 2;
					byte num12 = captionSet[parentWrapper + num11];
					byte num13 = captionSet[parentWrapper + num11 + 1];
					byte num14 = captionSet[parentWrapper + num11 + 2];
					byte num15 = captionSet[parentWrapper + num11 + 3];
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						num12 = Convert.ToByte(num12 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num13 = Convert.ToByte(num13 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num14 = Convert.ToByte(num14 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num15 = Convert.ToByte(num15 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num15 != 0)
					{
						byte num1 = userDataCollection[urlDisposed + num11 + 3];
						byte num2 = userDataCollection[urlDisposed + num11];
						byte num3 = userDataCollection[urlDisposed + num11 + 1];
						byte num4 = userDataCollection[urlDisposed + num11 + 2];
						byte num5 = Convert.ToByte(255 - num1);
						byte num6 = Convert.ToByte(255 - num15);
						// Darken as in the int overloads, on bytes 0-2. With Sa 128 over an opaque
						// destination, Sc 50 and Dc 200 give min(12750, 25600) + 0 + 200*127 + 255
						// = 38405, which shifts to 150.
						num2 = Convert.ToByte((Math.Min(num12 * num1, num2 * num15) + num12 * num5 + num2 * num6 + 255 >> 8) & 255);
						num3 = Convert.ToByte((Math.Min(num13 * num1, num3 * num15) + num13 * num5 + num3 * num6 + 255 >> 8) & 255);
						num4 = Convert.ToByte((Math.Min(num14 * num1, num4 * num15) + num14 * num5 + num4 * num6 + 255 >> 8) & 255);
						num1 = Convert.ToByte(num15 + num1 - (num15 * num1 + 255 >> 8));
						userDataCollection[urlDisposed + num11] = num2;
						userDataCollection[urlDisposed + num11 + 1] = num3;
						userDataCollection[urlDisposed + num11 + 2] = num4;
						userDataCollection[urlDisposed + num11 + 3] = num1;
					}
				}
			}
		}

		internal override void JoinMemory(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num6 = Convert.ToByte(captionSet >> 24 & 255);
					byte num7 = Convert.ToByte(captionSet >> 16 & 255);
					byte num8 = Convert.ToByte(captionSet >> 8 & 255);
					byte num9 = Convert.ToByte(captionSet & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num7 = Convert.ToByte(num7 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num8 = Convert.ToByte(num8 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num9 = Convert.ToByte(num9 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num6 = Convert.ToByte(num6 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num6 != 0)
					{
						// The byte offset is computed only after both skip tests pass.
						int num10 = forbidThick << 2;
						byte num1 = userDataCollection[urlDisposed + num10 + 3];
						byte num2 = userDataCollection[urlDisposed + num10];
						byte num3 = userDataCollection[urlDisposed + num10 + 1];
						byte num4 = userDataCollection[urlDisposed + num10 + 2];
						byte num5 = Convert.ToByte(255 - num1);
						byte num11 = Convert.ToByte(255 - num6);
						num2 = Convert.ToByte((Math.Min(num7 * num1, num2 * num6) + num7 * num5 + num2 * num11 + 255 >> 8) & 255);
						num3 = Convert.ToByte((Math.Min(num8 * num1, num3 * num6) + num8 * num5 + num3 * num11 + 255 >> 8) & 255);
						num4 = Convert.ToByte((Math.Min(num9 * num1, num4 * num6) + num9 * num5 + num4 * num11 + 255 >> 8) & 255);
						num1 = Convert.ToByte(num6 + num1 - (num6 * num1 + 255 >> 8));
						userDataCollection[urlDisposed + num10] = num2;
						userDataCollection[urlDisposed + num10 + 1] = num3;
						userDataCollection[urlDisposed + num10 + 2] = num4;
						userDataCollection[urlDisposed + num10 + 3] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte source onto three-byte pixels with no alpha, so the destination is taken as
		/// opaque.
		/// </summary>
		internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					int num11 = forbidThick << 2;
					byte num12 = captionSet[parentWrapper + num11];
					byte num13 = captionSet[parentWrapper + num11 + 1];
					byte num14 = captionSet[parentWrapper + num11 + 2];
					byte num15 = captionSet[parentWrapper + num11 + 3];
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						num12 = Convert.ToByte(num12 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num13 = Convert.ToByte(num13 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num14 = Convert.ToByte(num14 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num15 = Convert.ToByte(num15 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num15 != 0)
					{
						// Destination pixels are three bytes wide while source pixels are four, so
						// the two offsets step differently.
						int num10 = forbidThick * 3;
						byte num1 = userDataCollection[urlDisposed + num10];
						byte num2 = userDataCollection[urlDisposed + num10 + 1];
						byte num3 = userDataCollection[urlDisposed + num10 + 2];
						// A fixed destination alpha of 255 makes num5 zero. The Sc*(1-Da) term
						// then vanishes, and the min compares Sc*255 with Dc*Sa.
						byte num4 = 255;
						byte num5 = Convert.ToByte(255 - num4);
						byte num6 = Convert.ToByte(255 - num15);
						num1 = Convert.ToByte((Math.Min(num12 * num4, num1 * num15) + num12 * num5 + num1 * num6 + 255 >> 8) & 255);
						num2 = Convert.ToByte((Math.Min(num13 * num4, num2 * num15) + num13 * num5 + num2 * num6 + 255 >> 8) & 255);
						num3 = Convert.ToByte((Math.Min(num14 * num4, num3 * num15) + num14 * num5 + num3 * num6 + 255 >> 8) & 255);
						// Only the colour bytes are written back; there is no destination alpha to
						// update.
						userDataCollection[urlDisposed + num10] = num1;
						userDataCollection[urlDisposed + num10 + 1] = num2;
						userDataCollection[urlDisposed + num10 + 2] = num3;
					}
				}
			}
		}

		/// <summary>
		/// Solid colour onto three-byte opaque pixels. All components are re-read per pixel for the
		/// coverage scaling.
		/// </summary>
		internal override void CheckStub(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num6 = Convert.ToByte(captionSet >> 24 & 255);
					byte num7 = Convert.ToByte(captionSet >> 16 & 255);
					byte num8 = Convert.ToByte(captionSet >> 8 & 255);
					byte num9 = Convert.ToByte(captionSet & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num7 = Convert.ToByte(num7 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num8 = Convert.ToByte(num8 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num9 = Convert.ToByte(num9 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num6 = Convert.ToByte(num6 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num6 != 0)
					{
						int num10 = forbidThick * 3;
						byte num1 = userDataCollection[urlDisposed + num10];
						byte num2 = userDataCollection[urlDisposed + num10 + 1];
						byte num3 = userDataCollection[urlDisposed + num10 + 2];
						byte num4 = 255;
						byte num5 = Convert.ToByte(255 - num4);
						byte num11 = Convert.ToByte(255 - num6);
						// Darken with Da at 255, the same as the per-pixel three-byte overload but
						// with the fixed colour as Sc.
						num1 = Convert.ToByte((Math.Min(num7 * num4, num1 * num6) + num7 * num5 + num1 * num11 + 255 >> 8) & 255);
						num2 = Convert.ToByte((Math.Min(num8 * num4, num2 * num6) + num8 * num5 + num2 * num11 + 255 >> 8) & 255);
						num3 = Convert.ToByte((Math.Min(num9 * num4, num3 * num6) + num9 * num5 + num3 * num11 + 255 >> 8) & 255);
						userDataCollection[urlDisposed + num10] = num1;
						userDataCollection[urlDisposed + num10 + 1] = num2;
						userDataCollection[urlDisposed + num10 + 2] = num3;
					}
				}
			}
		}

		/// <summary>
		/// Grey+alpha source onto an opaque one-byte grey row. The grey value and the source alpha
		/// are both scaled by coverage here.
		/// </summary>
		internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, byte[] captionSet, int parentWrapper, byte[] variableHeader, int outputDisposed)
		{
			// Destination alpha is fixed at 255 because the grey row carries none, which makes
			// num2 below 0.
			byte num8 = 255;
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (variableHeader[outputDisposed + forbidThick] != 0)
				{
					// Source pixels are two bytes, grey then alpha, so the source offset is the
					// index shifted left by 1 while the destination steps one byte.
					int num9 = forbidThick << 1;
					byte num10 = captionSet[parentWrapper + num9];
					byte num11 = captionSet[parentWrapper + num9 + 1];
					if (variableHeader[outputDisposed + forbidThick] < 255)
					{
						num10 = Convert.ToByte(num10 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
						num11 = Convert.ToByte(num11 * variableHeader[outputDisposed + forbidThick] + 255 >> 8);
					}
					if (num11 != 0)
					{
						byte num1 = userDataCollection[urlDisposed + forbidThick];
						byte num2 = Convert.ToByte(255 - num8);
						byte num3 = Convert.ToByte(255 - num11);
						// Single-channel darken with Da at 255: min(Sc*255, Dc*Sa) + Dc*(255-Sa),
						// rounded by (x + 255) >> 8.
						num1 = Convert.ToByte((Math.Min(num10 * num8, num1 * num11) + num10 * num2 + num1 * num3 + 255 >> 8) & 255);
						userDataCollection[urlDisposed + forbidThick] = num1;
					}
				}
			}
		}

		/// <summary>
		/// Solid grey onto opaque grey, with grey in bits 0-7 and alpha in bits 8-15. Both are
		/// re-read per pixel because both are overwritten by the coverage scaling.
		/// </summary>
		internal override void UpdateGroup(byte[] userDataCollection, int urlDisposed, int valuesAvailable, int captionSet, byte[] parentWrapper, int variableHeader)
		{
			// Destination alpha is fixed at 255 for the opaque grey row, so the Sc*(1-Da) weight
			// below is 0.
			byte num8 = 255;
			for (int forbidThick = 0; forbidThick < valuesAvailable; forbidThick++)
			{
				if (parentWrapper[variableHeader + forbidThick] != 0)
				{
					byte num5 = Convert.ToByte(captionSet >> 8 & 255);
					byte num6 = Convert.ToByte(captionSet & 255);
					if (parentWrapper[variableHeader + forbidThick] < 255)
					{
						num6 = Convert.ToByte(num6 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
						num5 = Convert.ToByte(num5 * parentWrapper[variableHeader + forbidThick] + 255 >> 8);
					}
					if (num5 != 0)
					{
						byte num1 = userDataCollection[urlDisposed + forbidThick];
						byte num2 = Convert.ToByte(255 - num8);
						byte num3 = Convert.ToByte(255 - num5);
						// Same single-channel darken, with the coverage-scaled fixed grey as Sc.
						num1 = Convert.ToByte((Math.Min(num6 * num8, num1 * num5) + num6 * num2 + num1 * num3 + 255 >> 8) & 255);
						userDataCollection[urlDisposed + forbidThick] = num1;
					}
				}
			}
		}
	}
}
