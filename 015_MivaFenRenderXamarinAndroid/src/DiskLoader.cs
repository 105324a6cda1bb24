/*
 * Integer fixed-point colour math for compositing on channel values in 0..255. It covers 8-bit
 * scaling, weighted sums of packed colours, and separable and non-separable blend modes. Products
 * are divided by 256 with shifts, or by 255 with the rounding in BuildDomain, and the colour-space
 * helpers use 16.16 ratios. The luminosity blends combine OpenContext, which moves a colour to
 * another's luminosity, with SaveProject, which gives it another's saturation.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DiskLoader
	{
		public DiskLoader()
		{
		}
		internal static int EnableMenu(int value)
		{
			// Maps 0..255 to 0..256 so that a later >> 8 treats 255 as full: 255 gives 256, and
			// 127 stays 127.
			return value + (value >> 7);
		}
		internal static int UpdateCondition(int value, int factor)
		{
			return (value * factor) >> 8;
		}
		internal static int TestDialog(int value1, int factor1, int value2, int factor2)
		{
			return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
		}
		internal static int SelectQueue(int color1, int factor1, int color2, int factor2)
		{
			// Each byte lane is weighted by its factor over 256 and summed, and the cast keeps
			// only the low eight bits of a lane that passes 255.
			byte r = (byte)((((color1 >> 24) & 255) * factor1 >> 8) + ((((color2 >> 24) & 255) * factor2) >> 8));
			byte g = (byte)((((color1 >> 16) & 255) * factor1 >> 8) + ((((color2 >> 16) & 255) * factor2) >> 8));
			byte b = (byte)((((color1 >> 8) & 255) * factor1 >> 8) + ((((color2 >> 8) & 255) * factor2) >> 8));
			byte a = (byte)(((color1 & 255) * factor1 >> 8) + (((color2 & 255) * factor2) >> 8));
			return (r << 24) + (g << 16) + (b << 8) + a;
		}
		internal static int UpdateDialog(int color1, int factor1, int color2, int factor2)
		{
			byte r = (byte)((((color1 >> 24) & 255) * factor1 >> 8) + ((((color2 >> 24) & 255) * factor2) >> 8));
			byte g = (byte)((((color1 >> 16) & 255) * factor1 >> 8) + ((((color2 >> 16) & 255) * factor2) >> 8));
			byte b = (byte)((((color1 >> 8) & 255) * factor1 >> 8) + ((((color2 >> 8) & 255) * factor2) >> 8));
			byte a = (byte)(((color1 & 255) * factor1 >> 8) + (((color2 & 255) * factor2) >> 8));
			return (r << 24) + (g << 16) + (b << 8) + a;
		}
		internal static int IncreaseRegistry(int source, int destination, int alpha)
		{
			// Moves destination toward source by alpha/256: source 200, destination 100 and alpha
			// 128 give 150.
			return (((source - destination) * alpha) + (destination << 8)) >> 8;
		}

		internal static int BuildDomain(int value1, int value2)
		{
			// Rounded product over 255: 128 * 255 + 128 = 32768, plus 128 gives 32896, and >> 8
			// gives 128.
			int o = value1 * value2 + 128;
			o += o >> 8;
			return o >> 8;
		}
		internal static int ListMenuItem(int value1, int value2)
		{
			// Screen: a + b - a*b/255, so 128 and 128 give 256 - 64 = 192.
			return value1 + value2 - BuildDomain(value1, value2);
		}
		internal static int BuildAspect(int backdrop, int source)
		{
			int t;
			// Hard light: a source up to 127 multiplies by twice the source, and a brighter one
			// screens with 2*source - 255 (200 screens with 145).
			t = source << 1;
			if (source <= 127) {
				return BuildDomain(backdrop, t);
			}
			return ListMenuItem(backdrop, t - 255);
		}
		internal static int EditPartition(int backdrop, int source)
		{
			// Colour dodge; the early returns cover a zero divisor. Backdrop 100 and source 55
			// give (51000 + 200) / 400 = 128.
			source = 255 - source;
			if (backdrop == 0) {
				return 0;
			}
			if (backdrop >= source) {
				return 255;
			}
			return (510 * backdrop + source) / (source << 1);
		}
		internal static int SplitMenu(int backdrop, int source)
		{
			// Colour burn on the inverted backdrop; source 0 returns 0 before any division.
			// Backdrop 155 and source 200 give 255 - 128 = 127.
			backdrop = 255 - backdrop;
			if (backdrop == 0) {
				return 255;
			}
			if (backdrop >= source) {
				return 0;
			}
			return 255 - ((510 * backdrop + source) / (source << 1));
		}
		internal static int UnregisterMethod(int backdrop, int source)
		{
			// Soft light: a dark source darkens by backdrop times its complement; a bright one
			// moves toward a cubic below 64 or the square root of 255*backdrop.
			if (source < 128) {
				return backdrop - BuildDomain(BuildDomain(255 - (source << 1), backdrop), 255 - backdrop);
			}
			int t;
			if (backdrop < 64) {
				t = BuildDomain(BuildDomain((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
			} else {
				t = (int)Math.Sqrt(255d * backdrop);
			}
			return backdrop + BuildDomain((source << 1) - 255, t - backdrop);
		}
		internal static void SaveReference(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// Result has the second colour's hue and saturation, with the first colour's
			// luminosity.
			OpenContext(red2, green2, blue2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}
		internal static void SortDevice(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int r, g, b;
			// Moves the second colour to the first colour's luminosity, then sets its saturation
			// from the first colour.
			OpenContext(red2, green2, blue2, red1, green1, blue1, out r, out g, out b);
			SaveProject(r, g, b, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}
		internal static void OpenContext(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// Luminosity gap with weights 77, 151 and 28 over 256, where + 128 rounds; the locals
			// g, b and r hold red, green and blue.
			int k = ((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 128 >> 8;
			int s;
			int g = red + k;
			int b = green + k;
			int r = blue + k;
			// Bit 256 is set for any sum from -256 to -1 or 256 to 511, so out-of-range channels
			// are scaled toward luminosity f until one edge touches 255 or 0; (250, 100, 100)
			// moved to grey 200 becomes (305, 155, 155), then (255, 176, 176).
			if (((g | b | r) & 256) != 0) {
				int f = (lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128 >> 8;
				if (k > 0) {
					int j = Math.Max(g, Math.Max(b, r));
					s = ((255 - f) << 16) / (j - f);
				} else {
					int o = Math.Min(g, Math.Min(b, r));
					s = (f << 16) / (f - o);
				}
				g = f + ((((g - f) * s) + 32768) >> 16);
				b = f + ((((b - f) * s) + 32768) >> 16);
				r = f + ((((r - f) * s) + 32768) >> 16);
			}
			resultRed = g;
			resultGreen = b;
			resultBlue = r;
		}
		internal static void SaveProject(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int r = Math.Min(red, Math.Min(green, blue));
			int g = Math.Max(red, Math.Max(green, blue));
			// A grey colour has no spread to scale.
			if (r == g) {
				resultRed = resultGreen = resultBlue = green;
				return;
			}
			int f = Math.Min(satRed, Math.Min(satGreen, satBlue));
			int j = Math.Max(satRed, Math.Max(satGreen, satBlue));
			int s;
			// Ratio of the saturation triple's spread to this colour's, in 16.16; channels stretch
			// about this colour's luminosity s.
			int k = ((j - f) << 16) / (g - r);
			s = (red * 77) + (green * 151) + (blue * 28) + 128 >> 8;
			int b = s + ((((red - s) * k) + 32768) >> 16);
			int o = s + ((((green - s) * k) + 32768) >> 16);
			int t = s + ((((blue - s) * k) + 32768) >> 16);
			// Out-of-range results are pulled back toward s by the smaller factor that brings the
			// minimum to 0 or the maximum to 255.
			if (((b | o | t) & 256) != 0) {
				int p = Math.Min(b, Math.Min(o, t));
				int c = Math.Max(b, Math.Max(o, t));
				int n;
				if (p < 0) {
					n = (s << 16) / (s - p);
				} else {
					n = 65536;
				}
				int w;
				if (c > 255) {
					w = ((255 - s) << 16) / (c - s);
				} else {
					w = 65536;
				}
				k = Math.Min(n, w);
				b = s + ((((b - s) * k) + 32768) >> 16);
				o = s + ((((o - s) * k) + 32768) >> 16);
				t = s + ((((t - s) * k) + 32768) >> 16);
			}
			resultRed = b;
			resultGreen = o;
			resultBlue = t;
		}
	}
}
