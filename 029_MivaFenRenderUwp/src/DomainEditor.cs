/*
 * Integer arithmetic on 0..255 channel values: scaling by weights out of 256, packed 32-bit
 * per-byte blends, a rounded divide-by-255 multiply, blend formulas built on it, and luminance and
 * saturation transfers between two RGB colours. RebuildActivity is the shared multiply behind
 * RegisterView, ExtractResource and ClearStub. SelectBitmap and SelectLine both run
 * BatchBuildDrive, and SelectLine then feeds its output to UnregisterStub.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Stateless; every operation is static, so calls need no order.
    /// </summary>
    internal class DomainEditor
	{
        public DomainEditor() {}

		internal static int ConnectDatabase(int x) 
		{ 
			// Maps 0..255 onto 0..256 so a later >>8 stands in for dividing by 255: 255 gives 256,
			// 128 gives 129, and 127 stays 127.
			return x+(x>>7); 
		}

		internal static int UnregisterClient(int x, int l)
		{
			// Scales x by l/256; x=200, l=128 gives 100.
			return (x * l) >> 8;
		}


		internal static int EnableClient(int a, int l, int b, int h)
		{
			// Sums two weighted values with no clamping: a=200, l=192, b=100, h=64 gives
			// 150+25=175.
			return ((a * l) >> 8) + ((b * h) >> 8);
		}


		/// <summary>
		/// Runs the EnableClient sum on each byte of two packed values (bits 24, 16, 8, 0). The
		/// byte cast keeps only the low eight bits of any channel sum above 255.
		/// </summary>
		internal static int ToggleView(int a, int l, int b, int h)
		{
			byte aa = (byte)((((a >> 0x18) & 0xff) * l >> 8) + (((b >> 0x18) & 0xff) * h >> 8));
			byte ar = (byte)((((a >> 0x10) & 0xff) * l >> 8) + (((b >> 0x10) & 0xff) * h >> 8));
			byte ag = (byte)((((a >> 0x08) & 0xff) * l >> 8) + (((b >> 0x08) & 0xff) * h >> 8));
			byte ab = (byte)((((a) & 0xff) * l >> 8) + (((b) & 0xff) * h >> 8));

			// A top byte of 128 or more lands in the sign bit, so the int is negative but holds
			// the same bit pattern.
			return ((aa << 0x18) + (ar << 0x10) + (ag << 0x8) + (ab));
		}


		/// <summary>
		/// Same per-byte computation as ToggleView.
		/// </summary>
		internal static int CloseConnection(int a, int l, int b, int h)
		{
			byte aa = (byte)((((a >> 0x18) & 0xff) * l >> 8) + (((b >> 0x18) & 0xff) * h >> 8));
			byte ar = (byte)((((a >> 0x10) & 0xff) * l >> 8) + (((b >> 0x10) & 0xff) * h >> 8));
			byte ag = (byte)((((a >> 0x08) & 0xff) * l >> 8) + (((b >> 0x08) & 0xff) * h >> 8));
			byte ab = (byte)((((a) & 0xff) * l >> 8) + (((b) & 0xff) * h >> 8));

			return ((aa << 0x18) + (ar << 0x10) + (ag << 0x8) + (ab));
		}


		internal static int HideRegistry(int a, int l, int s)
		{
			// Computes l + (a-l)*s/256: a=200, l=100, s=128 gives (12800+25600)>>8 = 150. s=0
			// returns l, and s=256 returns a.
			return ((a - l) * s + (l << 8)) >> 8;
		}


		internal static int RebuildActivity(int pixel, int color)
		{
			// Rounds pixel*color/255 without a division: adding 128 and prod>>8 before the last
			// shift. 255*255 gives 255; 128*128 gives 64.
			int prod = pixel * color + 128;
			return (prod + (prod >> 8)) >> 8;
		}


        internal static int RegisterView(int pixel, int color)
		{
			// Screen combine p + c - p*c/255; 128 and 128 give 192.
			return pixel + color - RebuildActivity(pixel, color);
		}

		
        internal static int ExtractResource(int pixel, int color)
		{
			int scale = color << 1;

			// The colour doubled either multiplies the pixel or, above 127, screens it with
			// 2*color-255. Pixel 200 with colour 100 gives 157; with colour 200, 200+145-114 =
			// 231.
			if (color <= 127)
            {
                return RebuildActivity(pixel, scale);
            }
			else
            {
                return RegisterView(pixel, scale - 255);
            }
		}


		internal static int Allocate(int level, int index)
		{
			// Returns the rounded 255*level/inverted index, capped at 255: level 50, index 155
			// gives 25600/200 = 128. An inverted index of 0 hits the level >= index branch for
			// non-negative level, so the division never sees it.
			index = 255 - index;

			if (level == 0)
			{
				return 0;
			}
			else if (level >= index)
			{
				return 255;
			}
			else
			{
				return (510*level + index) / (index << 1);
			}
		}

		
		internal static int RemoveProject(int level, int index)
		{
			// Mirrors Allocate on the inverted level: level 200, index 110 gives level 55 and 255
			// - 28160/220 = 127. Original level 255 returns 255.
			level = 255 - level;

			if (level == 0)
			{
				return 255;
			}
			else if (level >= index)
			{
				return 0;
			}
			else
			{
				return 255 - (510*level + index) / (index << 1);
			}
		}


		internal static int ClearStub(int level, int index)
		{
			// Below 128 the index darkens: level 100, index 64 gives 100-30 = 70. From 128 it
			// moves level toward i: level 100, index 192 gives i=159 and 130.
			if (index < 128)
			{
				return level - RebuildActivity(RebuildActivity(255 - (index << 1), level), 255 - level);
			}
			else
			{
				int i;

				if (level < 64)
				{
					// For level under 64, (16*level - 3060) is negative, and the arithmetic shifts
					// round that product toward negative infinity.
					i = RebuildActivity(RebuildActivity((level<<4) - 12 * 255, level) + 4 * 255, level);
				}
				else
				{
					i = (int)(System.Math.Sqrt(255.0 * level));
				}

				return level + RebuildActivity((index << 1) - 255, i - level);
			}
		}

		internal static void SelectBitmap(int r0, int g0, int b0, int r1, int g1, int b1, out int r, out int g, out int b)
		{
			// Passing the colours swapped makes colour 1 take colour 0's luminance.
			BatchBuildDrive(r1, g1, b1, r0, g0, b0, out r, out g, out b);
		}


		internal static void SelectLine(int r0, int g0, int b0, int r1, int g1, int b1, out int r, out int g, out int b)
		{
			// The three intermediate outs are the red, green and blue channels, not luminances.
			int luminance0, luminance1, luminanceNew;

			BatchBuildDrive(r1, g1, b1, r0, g0, b0, out luminance0, out luminance1, out luminanceNew);

			UnregisterStub(luminance0, luminance1, luminanceNew, r0, g0, b0, out r, out g, out b);
		}


		internal static void BatchBuildDrive(int r0, int g0, int b0, int r1, int g1, int b1, out int r, out int g, out int b)
		{
			// Weights 77/151/28 sum to 256. Adding the same shift to every channel keeps the
			// channel differences.
			int diffLuminance = (77 * (r1 - r0) + 151 * (g1 - g0) + 28 * (b1 - b0) + 128) >> 8;

			int resultR = r0 + diffLuminance;
			int resultG = g0 + diffLuminance;
			int resultB = b0 + diffLuminance;

			// Bit 8 is set for 256..511 and for -256..-1, so this single test catches overflow in
			// both directions.
			if (((resultR | resultG | resultB) & 0x100) != 0)
			{
				int scalingFactor;

				// Scales channels toward the target luminance in 16.16 so the extreme channel
				// lands on 255 or 0. (255,0,0) toward white shifts to (433,178,178) with factor 0,
				// giving white.
				int lum = (77 * r1 + 151 * g1 + 28 * b1 + 128) >> 8;

				if (diffLuminance > 0)
				{
					int max = System.Math.Max(resultR, System.Math.Max(resultG, resultB));

					scalingFactor = ((255 - lum) << 16) / (max - lum);
				}
				else
				{
					int min = System.Math.Min(resultR, System.Math.Min(resultG, resultB));

					scalingFactor = (lum << 16) / (lum - min);
				}
			
				resultR = (int)(lum + (((resultR - lum) * scalingFactor + (1<<15)) >> 16));
				resultG = (int)(lum + (((resultG - lum) * scalingFactor + (1<<15)) >> 16));
				resultB = (int)(lum + (((resultB - lum) * scalingFactor + (1<<15)) >> 16));
			}
			r = resultR;
			g = resultG;
			b = resultB;
		}
 

		/// <summary>
		/// Scales the channels about their weighted luminance by the spread ratio, so max-min
		/// matches r0,g0,b0. A gray input returns early, avoiding division by zero. (200,100,100)
		/// with (255,0,0) gives factor 2.55 and (308,54,54).
		/// </summary>
		internal static void UnregisterStub(int luminance0, int luminance1, int luminanceNew, int r0, int g0, int b0, out int r, out int g, out int b)
		{
			int min = System.Math.Min(luminance0, System.Math.Min(luminance1, luminanceNew));
			int max = System.Math.Max(luminance0, System.Math.Max(luminance1, luminanceNew));

			if (min == max)
			{
				r = g = b = luminanceNew;	
				return;
			}

			int minOrg = System.Math.Min(r0, System.Math.Min(g0, b0));
			int maxOrg = System.Math.Max(r0, System.Math.Max(g0, b0));

			int scalingFactor = ((maxOrg - minOrg) << 16) / (max - min);

			int lum = (77 * luminance0 + 151 * luminance1 + 28 * luminanceNew + 128) >> 8;
			int resultR = (int)(lum + (((luminance0 - lum) * scalingFactor + (1<<15)) >> 16));
			int resultG = (int)(lum + (((luminance1 - lum) * scalingFactor + (1<<15)) >> 16));
			int resultB = (int)(lum + (((luminanceNew - lum) * scalingFactor + (1<<15)) >> 16));

			if (((resultR | resultG | resultB) & 0x100) != 0)
			{
				// need to adjust scaling factor so all channels are in gamut

				int minScale, maxScale;

				int min_val = System.Math.Min(resultR, System.Math.Min(resultG, resultB));
				int max_val = System.Math.Max(resultR, System.Math.Max(resultG, resultB));

				if (min_val < 0)
				{
					// 0x1000<<4 is 65536, a factor of 1.0. The smaller scale keeps both ends in
					// range: (308,54,54) gives 46022 and then (255,77,77).
					minScale = (lum<<16) / (lum - min_val);
				}
				else
				{
					minScale = 0x1000<<4;
				}

				if (max_val > 255)
				{
					maxScale = ((255 - lum)<<16) / (max_val - lum);
				}
				else
				{
					maxScale = 0x1000<<4;
				}

				scalingFactor = System.Math.Min(minScale, maxScale);

				resultR = (int)(lum + (((resultR - lum) * scalingFactor + (1<<15)) >> 16));
				resultG = (int)(lum + (((resultG - lum) * scalingFactor + (1<<15)) >> 16));
				resultB = (int)(lum + (((resultB - lum) * scalingFactor + (1<<15)) >> 16));
			}

			r = resultR;
			g = resultG;
			b = resultB;
		}
	}
} 
