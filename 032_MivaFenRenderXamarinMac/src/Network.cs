/*
 * Composites colour into pixel spans under a per-pixel coverage mask, overriding every
 * DriveResolver operation. The method picks the destination layout: OrderNetwork writes four
 * channels (a packed int with alpha in the top byte, or four bytes with alpha last),
 * IncreaseDevice three bytes with no alpha, UpdateSelection two bytes of value then alpha, and
 * ClearVector one byte. For each pixel, a zero mask byte skips it, a partial mask scales the
 * source alpha as (a*m+255)>>8, and a zero result also skips it. Each channel then goes through
 * the colour-burn formula, and a stored alpha becomes Sa+Da-((Sa*Da+255)>>8). Layouts without
 * alpha treat the destination as opaque, with Da at 255.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class Network : DriveResolver
	{
		public Network()
		{
		}

		/// <summary>
		/// Blends messageCount packed ints from cancelID, starting at versionPosition, into
		/// activeOptions, starting at parentFilter, with one mask byte per pixel from pathSet at
		/// namesInstance. Bits 24-31 hold alpha and the lower three bytes the channels, which are
		/// unpacked and then repacked in the same order.
		/// </summary>
		internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			byte num6;
			byte num7;
			byte num8;
			byte num9;
			int num1 = 0;
			for (; num1 < messageCount; num1++)
			{
				if (pathSet[namesInstance + num1] == 0)
				{
					continue;
				}
				num6 = (byte)((cancelID[versionPosition + num1] >> 24) & 255);
				num7 = (byte)((cancelID[versionPosition + num1] >> 16) & 255);
				num8 = (byte)((cancelID[versionPosition + num1] >> 8) & 255);
				num9 = (byte)(cancelID[versionPosition + num1] & 255);
				// A mask of 255 leaves alpha as is; otherwise, for example, alpha 255 with mask
				// 128 gives (32640+255)>>8 = 128.
				if (pathSet[namesInstance + num1] < 255)
				{
					num6 = (byte)((num6 * pathSet[namesInstance + num1] + 255) >> 8);
				}
				// A source fully masked away would change nothing, so the pixel is skipped before
				// any arithmetic.
				if (num6 == 0)
				{
					continue;
				}
				num2 = (byte)((activeOptions[parentFilter + num1] >> 24) & 255);
				num3 = (byte)((activeOptions[parentFilter + num1] >> 16) & 255);
				num4 = (byte)((activeOptions[parentFilter + num1] >> 8) & 255);
				num5 = (byte)(activeOptions[parentFilter + num1] & 255);
				// These are 255 minus the destination and source alpha, the weights of the (1-Da)
				// and (1-Sa) terms in the blend below.
				byte num10 = (byte)(255 - num2);
				byte num11 = (byte)(255 - num6);
				int num12 = num3 * num6;
				int num13 = num4 * num6;
				int num14 = num5 * num6;
				int num15 = num7 * num2;
				int num16 = num8 * num2;
				int num17 = num9 * num2;
				int num18 = num6 * num2;
				// This is colour burn scaled to 0..255, with s and d the channels and Sa and Da
				// the alphas. When s*Da + d*Sa <= Sa*Da, the result is s*(255-Da) + d*(255-Sa);
				// otherwise Sa*(s*Da + d*Sa - Sa*Da)/s and 255 for rounding are added, then >>8
				// divides by 256. For example, with both opaque, d=200 and s=100 give 25500+51000
				// > 65025, so 255*11475/100 = 29261, plus 255 is 29516, and >>8 gives 115. With
				// d=50 the sum 38250 is not above 65025, giving 0.
				num3 = (byte)((((num7 != 0 && num15 + num12 > num18) ? System.Math.Min(num6 * (num15 + num12 - num18) / num7 + num7 * num10 + num3 * num11 + 255, 0xffff) : (num7 * num10 + num3 * num11)) >> 8));
				// The s != 0 test keeps the division from dividing by zero, so a zero channel
				// takes the plain branch. Math.Min caps the sum at 0xffff so that after >>8 it
				// fits in a byte.
				num4 = (byte)((((num8 != 0 && num16 + num13 > num18) ? System.Math.Min(num6 * (num16 + num13 - num18) / num8 + num8 * num10 + num4 * num11 + 255, 0xffff) : (num8 * num10 + num4 * num11)) >> 8));
				num5 = (byte)((((num9 != 0 && num17 + num14 > num18) ? System.Math.Min(num6 * (num17 + num14 - num18) / num9 + num9 * num10 + num5 * num11 + 255, 0xffff) : (num9 * num10 + num5 * num11)) >> 8));
				// The new alpha is the union of the two. Sa=Da=128 gives 256-((16384+255)>>8) =
				// 256-64 = 192, and either alpha at 255 yields 255.
				num2 = (byte)(num6 + num2 - ((num6 * num2 + 255) >> 8));
				activeOptions[parentFilter + num1] = (num2 << 24) | (num3 << 16) | (num4 << 8) | num5;
			}
		}

		/// <summary>
		/// Uses the same blend as above, but every pixel takes the single packed colour cancelID,
		/// and the mask comes from versionPosition at pathSet. The colour bytes are unpacked once
		/// before the loop, while alpha is re-read each pixel because the mask step overwrites it.
		/// </summary>
		internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			byte num6 = (byte)((cancelID >> 16) & 255);
			byte num7 = (byte)((cancelID >> 8) & 255);
			byte num8 = (byte)(cancelID & 255);
			for (int num1 = 0; num1 < messageCount; num1++)
			{
				if (versionPosition[pathSet + num1] == 0)
				{
					continue;
				}
				num5 = (byte)((cancelID >> 24) & 255);
				if (versionPosition[pathSet + num1] < 255)
				{
					num5 = (byte)((num5 * versionPosition[pathSet + num1] + 255) >> 8);
				}
				if (num5 == 0)
				{
					continue;
				}
				num2 = (byte)((activeOptions[parentFilter + num1] >> 24) & 255);
				num3 = (byte)((activeOptions[parentFilter + num1] >> 16) & 255);
				num4 = (byte)((activeOptions[parentFilter + num1] >> 8) & 255);
				byte b = (byte)(activeOptions[parentFilter + num1] & 255);
				byte num9 = (byte)(255 - num2);
				byte num10 = (byte)(255 - num5);
				int num11 = num3 * num5;
				int num12 = num4 * num5;
				int num13 = b * num5;
				int num14 = num6 * num2;
				int num15 = num7 * num2;
				int num16 = num8 * num2;
				int num17 = num5 * num2;
				num3 = (byte)((((num6 != 0 && num14 + num11 > num17) ? System.Math.Min(num5 * (num14 + num11 - num17) / num6 + num6 * num9 + num3 * num10 + 255, 0xffff) : (num6 * num9 + num3 * num10)) >> 8));
				num4 = (byte)((((num7 != 0 && num15 + num12 > num17) ? System.Math.Min(num5 * (num15 + num12 - num17) / num7 + num7 * num9 + num4 * num10 + 255, 0xffff) : (num7 * num9 + num4 * num10)) >> 8));
				b = (byte)((((num8 != 0 && num16 + num13 > num17) ? System.Math.Min(num5 * (num16 + num13 - num17) / num8 + num8 * num9 + b * num10 + 255, 0xffff) : (num8 * num9 + b * num10)) >> 8));
				num2 = (byte)(num5 + num2 - ((num5 * num2 + 255) >> 8));
				activeOptions[parentFilter + num1] = (num2 << 24) | (num3 << 16) | (num4 << 8) | b;
			}
		}

		/// <summary>
		/// This is the byte form of the four-channel blend. Destination and source both use four
		/// bytes per pixel, three channels then alpha, so pixel i starts at offset + 4*i, while the
		/// mask still has one byte per pixel.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			byte num6;
			byte num7;
			byte num8;
			byte num9;
			int num1 = 0;
			for (; num1 < messageCount; num1++)
			{
				if (pathSet[namesInstance + num1] == 0)
				{
					continue;
				}
				num6 = cancelID[versionPosition + 4 * num1];
				num7 = cancelID[versionPosition + 4 * num1 + 1];
				num8 = cancelID[versionPosition + 4 * num1 + 2];
				num9 = cancelID[versionPosition + 4 * num1 + 3];
				if (pathSet[namesInstance + num1] < 255)
				{
					num9 = (byte)((num9 * pathSet[namesInstance + num1] + 255) >> 8);
				}
				if (num9 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + 4 * num1];
				num4 = activeOptions[parentFilter + 4 * num1 + 1];
				num5 = activeOptions[parentFilter + 4 * num1 + 2];
				num2 = activeOptions[parentFilter + 4 * num1 + 3];
				byte num10 = (byte)(255 - num2);
				byte num11 = (byte)(255 - num9);
				int num12 = num3 * num9;
				int num13 = num4 * num9;
				int num14 = num5 * num9;
				int num15 = num6 * num2;
				int num16 = num7 * num2;
				int num17 = num8 * num2;
				int num18 = num9 * num2;
				num3 = (byte)((((num6 != 0 && num15 + num12 > num18) ? System.Math.Min(num9 * (num15 + num12 - num18) / num6 + num6 * num10 + num3 * num11 + 255, 0xffff) : (num6 * num10 + num3 * num11)) >> 8));
				num4 = (byte)((((num7 != 0 && num16 + num13 > num18) ? System.Math.Min(num9 * (num16 + num13 - num18) / num7 + num7 * num10 + num4 * num11 + 255, 0xffff) : (num7 * num10 + num4 * num11)) >> 8));
				num5 = (byte)((((num8 != 0 && num17 + num14 > num18) ? System.Math.Min(num9 * (num17 + num14 - num18) / num8 + num8 * num10 + num5 * num11 + 255, 0xffff) : (num8 * num10 + num5 * num11)) >> 8));
				num2 = (byte)(num9 + num2 - ((num9 * num2 + 255) >> 8));
				activeOptions[parentFilter + 4 * num1] = num3;
				activeOptions[parentFilter + 4 * num1 + 1] = num4;
				activeOptions[parentFilter + 4 * num1 + 2] = num5;
				activeOptions[parentFilter + 4 * num1 + 3] = num2;
			}
		}

		/// <summary>
		/// Blends a packed colour into a four-byte destination. Bits 16-23 pair with destination
		/// byte 0, bits 8-15 with byte 1 and bits 0-7 with byte 2, while the top byte is the source
		/// alpha and byte 3 the destination alpha.
		/// </summary>
		internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			byte num6 = (byte)((cancelID >> 16) & 255);
			byte num7 = (byte)((cancelID >> 8) & 255);
			byte num8 = (byte)(cancelID & 255);
			for (int num1 = 0; num1 < messageCount; num1++)
			{
				if (versionPosition[pathSet + num1] == 0)
				{
					continue;
				}
				num5 = (byte)((cancelID >> 24) & 255);
				if (versionPosition[pathSet + num1] < 255)
				{
					num5 = (byte)((num5 * versionPosition[pathSet + num1] + 255) >> 8);
				}
				if (num5 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + 4 * num1];
				num4 = activeOptions[parentFilter + 4 * num1 + 1];
				num2 = activeOptions[parentFilter + 4 * num1 + 2];
				byte b = activeOptions[parentFilter + 4 * num1 + 3];
				byte num9 = (byte)(255 - b);
				byte num10 = (byte)(255 - num5);
				int num11 = num3 * num5;
				int num12 = num4 * num5;
				int num13 = num2 * num5;
				int num14 = num6 * b;
				int num15 = num7 * b;
				int num16 = num8 * b;
				int num17 = num5 * b;
				num3 = (byte)((((num6 != 0 && num14 + num11 > num17) ? System.Math.Min(num5 * (num14 + num11 - num17) / num6 + num6 * num9 + num3 * num10 + 255, 0xffff) : (num6 * num9 + num3 * num10)) >> 8));
				num4 = (byte)((((num7 != 0 && num15 + num12 > num17) ? System.Math.Min(num5 * (num15 + num12 - num17) / num7 + num7 * num9 + num4 * num10 + 255, 0xffff) : (num7 * num9 + num4 * num10)) >> 8));
				num2 = (byte)((((num8 != 0 && num16 + num13 > num17) ? System.Math.Min(num5 * (num16 + num13 - num17) / num8 + num8 * num9 + num2 * num10 + 255, 0xffff) : (num8 * num9 + num2 * num10)) >> 8));
				b = (byte)(num5 + b - ((num5 * b + 255) >> 8));
				activeOptions[parentFilter + 4 * num1] = num3;
				activeOptions[parentFilter + 4 * num1 + 1] = num4;
				activeOptions[parentFilter + 4 * num1 + 2] = num2;
				activeOptions[parentFilter + 4 * num1 + 3] = b;
			}
		}

		/// <summary>
		/// Blends a four-byte source, channels then alpha, into a three-byte destination with no
		/// alpha. Because Da is fixed at 255, num10 is 0 so the (1-Da) term drops out, and no alpha
		/// is written back.
		/// </summary>
		internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte num2 = 255;
			byte num3;
			byte num4;
			byte num5;
			byte num6;
			byte num7;
			byte num8;
			byte num9;
			int num1 = 0;
			for (; num1 < messageCount; num1++)
			{
				if (pathSet[namesInstance + num1] == 0)
				{
					continue;
				}
				num6 = cancelID[versionPosition + 4 * num1];
				num7 = cancelID[versionPosition + 4 * num1 + 1];
				num8 = cancelID[versionPosition + 4 * num1 + 2];
				num9 = cancelID[versionPosition + 4 * num1 + 3];
				if (pathSet[namesInstance + num1] < 255)
				{
					num9 = (byte)((num9 * pathSet[namesInstance + num1] + 255) >> 8);
				}
				if (num9 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + 3 * num1];
				num4 = activeOptions[parentFilter + 3 * num1 + 1];
				num5 = activeOptions[parentFilter + 3 * num1 + 2];
				byte num10 = (byte)(255 - num2);
				byte num11 = (byte)(255 - num9);
				int num12 = num3 * num9;
				int num13 = num4 * num9;
				int num14 = num5 * num9;
				int num15 = num6 * num2;
				int num16 = num7 * num2;
				int num17 = num8 * num2;
				int num18 = num9 * num2;
				// With Da at 255 the first branch needs s*255 + d*Sa > Sa*255. A zero s would need
				// d > 255, so the division is never reached with s = 0.
				num3 = (byte)((((num15 + num12 > num18) ? (num9 * (num15 + num12 - num18) / num6 + num6 * num10 + num3 * num11 + 255) : (num6 * num10 + num3 * num11)) >> 8));
				num4 = (byte)((((num16 + num13 > num18) ? (num9 * (num16 + num13 - num18) / num7 + num7 * num10 + num4 * num11 + 255) : (num7 * num10 + num4 * num11)) >> 8));
				num5 = (byte)((((num17 + num14 > num18) ? (num9 * (num17 + num14 - num18) / num8 + num8 * num10 + num5 * num11 + 255) : (num8 * num10 + num5 * num11)) >> 8));
				activeOptions[parentFilter + 3 * num1] = num3;
				activeOptions[parentFilter + 3 * num1 + 1] = num4;
				activeOptions[parentFilter + 3 * num1 + 2] = num5;
			}
		}

		/// <summary>
		/// This is the packed-colour form for three-byte destinations. Unlike the other overloads,
		/// a partial mask scales the three colour bytes as well as the alpha, each by
		/// (c*m+255)&gt;&gt;8. That is why they are re-extracted from cancelID at the top of every
		/// pixel.
		/// </summary>
		internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte num2 = 255;
			byte num3;
			byte num4;
			byte num5;
			byte num6 = (byte)((cancelID >> 16) & 255);
			byte num7 = (byte)((cancelID >> 8) & 255);
			byte num8 = (byte)(cancelID & 255);
			for (int num1 = 0; num1 < messageCount; num1++)
			{
				if (versionPosition[pathSet + num1] == 0)
				{
					continue;
				}
				num5 = (byte)((cancelID >> 24) & 255);
				num6 = (byte)((cancelID >> 16) & 255);
				num7 = (byte)((cancelID >> 8) & 255);
				num8 = (byte)(cancelID & 255);
				if (versionPosition[pathSet + num1] < 255)
				{
					num6 = (byte)((num6 * versionPosition[pathSet + num1] + 255) >> 8);
					num7 = (byte)((num7 * versionPosition[pathSet + num1] + 255) >> 8);
					num8 = (byte)((num8 * versionPosition[pathSet + num1] + 255) >> 8);
					num5 = (byte)((num5 * versionPosition[pathSet + num1] + 255) >> 8);
				}
				if (num5 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + 3 * num1];
				num4 = activeOptions[parentFilter + 3 * num1 + 1];
				byte b = activeOptions[parentFilter + 3 * num1 + 2];
				byte num9 = (byte)(255 - num2);
				byte num10 = (byte)(255 - num5);
				int num11 = num3 * num5;
				int num12 = num4 * num5;
				int num13 = b * num5;
				int num14 = num6 * num2;
				int num15 = num7 * num2;
				int num16 = num8 * num2;
				int num17 = num5 * num2;
				num3 = (byte)((((num14 + num11 > num17) ? (num5 * (num14 + num11 - num17) / num6 + num6 * num9 + num3 * num10 + 255) : (num6 * num9 + num3 * num10)) >> 8));
				num4 = (byte)((((num15 + num12 > num17) ? (num5 * (num15 + num12 - num17) / num7 + num7 * num9 + num4 * num10 + 255) : (num7 * num9 + num4 * num10)) >> 8));
				b = (byte)((((num16 + num13 > num17) ? (num5 * (num16 + num13 - num17) / num8 + num8 * num9 + b * num10 + 255) : (num8 * num9 + b * num10)) >> 8));
				activeOptions[parentFilter + 3 * num1] = num3;
				activeOptions[parentFilter + 3 * num1 + 1] = num4;
				activeOptions[parentFilter + 3 * num1 + 2] = b;
			}
		}

		/// <summary>
		/// Blends into a single-byte destination, with Da taken as 255; the source has two bytes
		/// per pixel, value then alpha. As in IncreaseDevice, the branch condition d*Sa &gt; Sa*255
		/// cannot hold when the source value is 0, so the division is skipped then.
		/// </summary>
		internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte num2 = 255;
			byte num3;
			byte num4;
			byte num5;
			int num1 = 0;
			for (; num1 < messageCount; num1++)
			{
				if (pathSet[namesInstance + num1] == 0)
				{
					continue;
				}
				num5 = cancelID[versionPosition + 2 * num1];
				num4 = cancelID[versionPosition + 2 * num1 + 1];
				if (pathSet[namesInstance + num1] < 255)
				{
					num4 = (byte)((num4 * pathSet[namesInstance + num1] + 255) >> 8);
				}
				if (num4 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + num1];
				byte num6 = (byte)(255 - num2);
				byte num7 = (byte)(255 - num4);
				int num8 = num3 * num4;
				int num9 = num5 * num2;
				int num10 = num4 * num2;
				num3 = (byte)((((num9 + num8 > num10) ? (num4 * (num9 + num8 - num10) / num5 + num5 * num6 + num3 * num7 + 255) : (num5 * num6 + num3 * num7)) >> 8));
				activeOptions[parentFilter + num1] = num3;
			}
		}

		/// <summary>
		/// This is the packed-colour form of the single-byte blend, where bits 8-15 are the alpha,
		/// bits 0-7 the value, and higher bits are ignored. The alpha is re-read each pixel because
		/// the mask step overwrites num4.
		/// </summary>
		internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte num2 = 255;
			byte num3;
			byte num4 = (byte)((cancelID >> 8) & 255);
			byte num5 = (byte)(cancelID & 255);
			for (int num1 = 0; num1 < messageCount; num1++)
			{
				if (versionPosition[pathSet + num1] == 0)
				{
					continue;
				}
				num4 = (byte)((cancelID >> 8) & 255);
				if (versionPosition[pathSet + num1] < 255)
				{
					num4 = (byte)((num4 * versionPosition[pathSet + num1] + 255) >> 8);
				}
				if (num4 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + num1];
				byte num6 = (byte)(255 - num2);
				byte num7 = (byte)(255 - num4);
				int num8 = num3 * num4;
				int num9 = num5 * num2;
				int num10 = num4 * num2;
				num3 = (byte)((((num9 + num8 > num10) ? (num4 * (num9 + num8 - num10) / num5 + num5 * num6 + num3 * num7 + 255) : (num5 * num6 + num3 * num7)) >> 8));
				activeOptions[parentFilter + num1] = num3;
			}
		}

		/// <summary>
		/// Both destination and source hold two bytes per pixel, value then alpha. This layout
		/// keeps the s != 0 guard, the 0xffff cap and the alpha union of OrderNetwork, applied to
		/// one channel.
		/// </summary>
		internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
		{
			byte num2;
			byte num3;
			byte num4;
			byte num5;
			int num1 = 0;
			for (; num1 < messageCount; num1++)
			{
				if (pathSet[namesInstance + num1] == 0)
				{
					continue;
				}
				num5 = cancelID[versionPosition + 2 * num1];
				num4 = cancelID[versionPosition + 2 * num1 + 1];
				if (pathSet[namesInstance + num1] < 255)
				{
					num4 = (byte)((num4 * pathSet[namesInstance + num1] + 255) >> 8);
				}
				if (num4 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + 2 * num1];
				num2 = activeOptions[parentFilter + 2 * num1 + 1];
				byte num6 = (byte)(255 - num2);
				byte num7 = (byte)(255 - num4);
				int num8 = num3 * num4;
				int num9 = num5 * num2;
				int num10 = num4 * num2;
				num3 = (byte)((((num5 != 0 && num9 + num8 > num10) ? System.Math.Min(num4 * (num9 + num8 - num10) / num5 + num5 * num6 + num3 * num7 + 255, 0xffff) : (num5 * num6 + num3 * num7)) >> 8));
				num2 = (byte)(num4 + num2 - ((num4 * num2 + 255) >> 8));
				activeOptions[parentFilter + 2 * num1] = num3;
				activeOptions[parentFilter + 2 * num1 + 1] = num2;
			}
		}

		/// <summary>
		/// This is the packed-colour form for two-byte destinations, reading alpha from bits 8-15
		/// and the value from bits 0-7 as ClearVector does. num2 starts at 255 but is replaced by
		/// each pixel's stored alpha before use.
		/// </summary>
		internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
		{
			byte num2 = 255;
			byte num3;
			byte num4 = (byte)((cancelID >> 8) & 255);
			byte num5 = (byte)(cancelID & 255);
			for (int num1 = 0; num1 < messageCount; num1++)
			{
				if (versionPosition[pathSet + num1] == 0)
				{
					continue;
				}
				num4 = (byte)((cancelID >> 8) & 255);
				if (versionPosition[pathSet + num1] < 255)
				{
					num4 = (byte)((num4 * versionPosition[pathSet + num1] + 255) >> 8);
				}
				if (num4 == 0)
				{
					continue;
				}
				num3 = activeOptions[parentFilter + 2 * num1];
				num2 = activeOptions[parentFilter + 2 * num1 + 1];
				byte num6 = (byte)(255 - num2);
				byte num7 = (byte)(255 - num4);
				int num8 = num3 * num4;
				int num9 = num5 * num2;
				int num10 = num4 * num2;
				num3 = (byte)((((num5 != 0 && num9 + num8 > num10) ? System.Math.Min(num4 * (num9 + num8 - num10) / num5 + num5 * num6 + num3 * num7 + 255, 0xffff) : (num5 * num6 + num3 * num7)) >> 8));
				num2 = (byte)(num4 + num2 - ((num4 * num2 + 255) >> 8));
				activeOptions[parentFilter + 2 * num1] = num3;
				activeOptions[parentFilter + 2 * num1 + 1] = num2;
			}
		}
	}
}
