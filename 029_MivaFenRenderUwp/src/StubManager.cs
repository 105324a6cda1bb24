/*
 * Integer colour arithmetic for blending, on channels from 0 to 255. The scalar helpers scale, mix
 * and interpolate values. The per-channel functions combine a backdrop and a source through
 * RebuildResource, which computes a rounded product divided by 255. The RGB functions move one
 * colour onto another's luminosity or channel spread, using weights 77, 151 and 28, which sum to
 * 256.
 */
using System;

namespace MivaFen.Render.Uwp
{
	class StubManager
	{
		public StubManager()
		{
		}

		/// <summary>
		/// Widens 0..255 to 0..256 so that a later &gt;&gt; 8 keeps full strength: 255 becomes 256,
		/// 128 becomes 129, and 127 stays 127.
		/// </summary>
		internal static int SplitResource(int value)
		{
			return value + (value >> 7);
		}

		internal static int DisconnectActivity(int value, int alpha)
		{
			return (value * alpha) >> 8;
		}

		internal static int ShowDirectory(int value1, int alpha1, int value2, int alpha2)
		{
			return ((value1 * alpha1) >> 8) + ((value2 * alpha2) >> 8);
		}

		/// <summary>
		/// Mixes two packed 32-bit colours byte by byte. The &amp; 0xFF strips the sign bits that
		/// &gt;&gt; 24 copies in, and each byte cast keeps only the low 8 bits of a channel sum.
		/// CheckNode repeats this arithmetic.
		/// </summary>
		internal static int CleanSymbol(int color1, int alpha1, int color2, int alpha2)
		{
			byte b3 = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + (((color2 >> 24) & 0xFF) * alpha2 >> 8));
			byte b2 = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + (((color2 >> 16) & 0xFF) * alpha2 >> 8));
			byte b1 = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + (((color2 >> 8) & 0xFF) * alpha2 >> 8));
			byte b0 = (byte)(((color1 & 0xFF) * alpha1 >> 8) + ((color2 & 0xFF) * alpha2 >> 8));
			return (b3 << 24) + (b2 << 16) + (b1 << 8) + b0;
		}

		internal static int CheckNode(int color1, int alpha1, int color2, int alpha2)
		{
			byte b3 = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + (((color2 >> 24) & 0xFF) * alpha2 >> 8));
			byte b2 = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + (((color2 >> 16) & 0xFF) * alpha2 >> 8));
			byte b1 = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + (((color2 >> 8) & 0xFF) * alpha2 >> 8));
			byte b0 = (byte)(((color1 & 0xFF) * alpha1 >> 8) + ((color2 & 0xFF) * alpha2 >> 8));
			return (b3 << 24) + (b2 << 16) + (b1 << 8) + b0;
		}

		/// <summary>
		/// Interpolates from backdrop toward source by alpha/256. Backdrop 100, source 200 and
		/// alpha 128 give (12800 + 25600) &gt;&gt; 8 = 150.
		/// </summary>
		internal static int JoinComponent(int source, int backdrop, int alpha)
		{
			return (((source - backdrop) * alpha) + (backdrop << 8)) >> 8;
		}

		/// <summary>
		/// Computes backdrop*source/255, rounded, without a division. For 255 and 255: t = 65153,
		/// then (65153 + 254) &gt;&gt; 8 = 255. For 128 and 128 the result is 64.
		/// </summary>
		internal static int RebuildResource(int backdrop, int source)
		{
			int t = backdrop * source + 0x80;
			return ((t + (t >> 8)) >> 8);
		}

		/// <summary>
		/// Computes b + s - b*s/255. Inputs 128 and 128 give 256 - 64 = 192, and a 0 input returns
		/// the other value unchanged.
		/// </summary>
		internal static int ReplaceAspect(int backdrop, int source)
		{
			return backdrop + source - RebuildResource(backdrop, source);
		}

		/// <summary>
		/// Doubles the source. The lower half uses the product; the upper half uses ReplaceAspect
		/// with 2s - 255. Backdrop 200 with source 100 gives RebuildResource(200, 200) = 157.
		/// </summary>
		internal static int LoadRegistry(int backdrop, int source)
		{
			int t = source << 1;
			if (source <= 127)
				return RebuildResource(backdrop, t);
			else
				return ReplaceAspect(backdrop, t - 255);
		}

		/// <summary>
		/// Works on the inverted source and returns about 255*backdrop/(255 - source), rounded by
		/// adding source before halving. Testing backdrop &gt;= source first also keeps source 255
		/// (inverse 0) from dividing by zero. Backdrop 50, source 155: (25500 + 100) / 200 = 128.
		/// </summary>
		internal static int EditContext(int backdrop, int source)
		{
			source = 255 - source;
			if (backdrop == 0)
				return 0;
			if (backdrop >= source)
				return 255;
			return (510 * backdrop + source) / (source << 1);
		}

		/// <summary>
		/// Mirrors EditContext on the inverted backdrop. Source 0 with a backdrop below 255 returns
		/// 0 before the division. Backdrop 205, source 100: 255 - 25600 / 200 = 127.
		/// </summary>
		internal static int DisableToolbox(int backdrop, int source)
		{
			backdrop = 255 - backdrop;
			if (backdrop == 0)
				return 255;
			if (backdrop >= source)
				return 0;
			return 255 - (510 * backdrop + source) / (source << 1);
		}

		/// <summary>
		/// Below 128 the backdrop is lowered. Otherwise it is raised toward t, which is a cubic for
		/// backdrop under 64 and an integer square root above, so RebuildResource can see negative
		/// values. Backdrop 100, source 200: t = 159, and 100 + RebuildResource(145, 59) = 134.
		/// </summary>
		internal static int JoinTextFile(int backdrop, int source)
		{
			if (source < 128)
				return backdrop - RebuildResource(RebuildResource(255 - (source << 1), backdrop), 255 - backdrop);
			int t;
			if (backdrop < 64)
				t = RebuildResource(RebuildResource((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
			else
				t = (int)System.Math.Sqrt(255 * backdrop);
			return backdrop + RebuildResource((source << 1) - 255, t - backdrop);
		}

		/// <summary>
		/// Returns color2 moved to color1's luminosity.
		/// </summary>
		internal static void SplitContext(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			ExitTextFile(red2, green2, blue2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}

		/// <summary>
		/// Gives color2 color1's luminosity, then stretches the result to color1's channel spread.
		/// </summary>
		internal static void Unregister(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			//First rule the luminosity
			int t2; 
			int t3;
			int t4;
			ExitTextFile(red2, green2, blue2, red1, green1, blue1, out t2, out t3, out t4);
			PrintDrive(t2, t3, t4, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}

		/// <summary>
		/// Adds the weighted luminosity gap to every channel. For values from -256 to 511, bit 8 is
		/// set exactly when a value lies outside 0..255. In that case the channels are pulled
		/// toward the target luminosity until the extreme one reaches 255 or 0. Example: 250,0,0
		/// toward gray 200 gives 375,125,125, then 255,176,176.
		/// </summary>
		internal static void ExitTextFile(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int t0 = red;
			int t1 = green;
			int t2 = blue;

			// Get the luminosity difference between the inputs.
			int t3 = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;
			// Translate the input to having the same luminosity as the second input.
			t0 += t3;
			t1 += t3;
			t2 += t3;
			// If any component of the input is not in the range 0-255 we need to scale them.
			if (((t0 | t1 | t2) & 0x100) != 0)
			{
				// Calculate the luminosity of the second input.
				int lum = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;
				int scale;

				if (t3 > 0)
				{
					// Get the maximum component value.
					int max = Math.Max(t0, Math.Max(t1, t2));
					// Calculate the scale needed to ensure that the maximum
					// component does not exceed 255.
					scale = (((255 - lum) << 16) / (max - lum));
				}
				else
				{
					// Get the minimum component value.
					int min = Math.Min(t0, Math.Min(t1, t2));
					// Calculate the scale needed to ensure that the minimum
					// component does not go below 0.
					scale = ((lum << 16) / (lum - min));
				}
				// Scale all components so that they are in the range 0-255.
				t0 = lum + (((t0 - lum) * scale + (1 << 15)) >> 16);
				t1 = lum + (((t1 - lum) * scale + (1 << 15)) >> 16);
				t2 = lum + (((t2 - lum) * scale + (1 << 15)) >> 16);
			}
			// Return the calculated values.
			resultRed = t0;
			resultGreen = t1;
			resultBlue = t2;
		}

		/// <summary>
		/// Keeps the colour's luminosity and rescales its channels about it, in 16.16 fixed point,
		/// so that max minus min matches the sat colour's spread. If a channel leaves 0..255, the
		/// smaller limiting scale is applied to the already stretched channels. When all channels
		/// are equal, the gray value is returned.
		/// </summary>
		internal static void PrintDrive(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int t3;

			int mi = Math.Min(red, Math.Min(green, blue));
			int ma = Math.Max(red, Math.Max(green, blue));

			if (mi != ma)
			{
				int t4 = Math.Min(satRed, Math.Min(satGreen, satBlue));
				int scale = (((Math.Max(satRed, Math.Max(satGreen, satBlue)) - t4) <<16) / (ma - mi));
				t3 = red * 77 + green * 151 + blue * 28 + 128 >> 8;
				int t0 = t3 + (((red - t3) * scale + (1 << 15)) >> 16);
				int t1 = t3 + (((green - t3) * scale + (1 << 15)) >> 16);
				int t2 = t3 + (((blue - t3) * scale + (1 << 15)) >> 16);
				if (((t0 | t1 | t2) & 0x100)!=0)
				{
					int s1;
					int s2;
					int min = Math.Min(t0, Math.Min(t1, t2));
					int max = Math.Max(t0, Math.Max(t1, t2));

					if (min < 0)
					{
						s1 = (t3 << 16) / (t3 - min);
					}
					else
					{
						s1 = (1 << 16);
					}
					if (max > 255)
					{
						s2 = ((255 - t3) << 16) / (max - t3);
					}
					else
					{
						s2 = (1 << 16);
					}
					scale = Math.Min(s1, s2);
					t0 = t3 + (((t0 - t3) * scale + (1 << 15)) >> 16);
					t1 = t3 + (((t1 - t3) * scale + (1 << 15)) >> 16);
					t2 = t3 + (((t2 - t3) * scale + (1 << 15)) >> 16);
				}
				resultRed = t0;
				resultGreen = t1;
				resultBlue = t2;
			}
			else
			{
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
			}
		}
	}
}
