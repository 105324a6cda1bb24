/*
 * Holds static integer helpers for mixing 8-bit colour values and packed ARGB pixels. Several of
 * them take weights scaled so that 256 means one, and they combine values with shifts instead of
 * floating point. The last four methods move colours between luminance and chroma using the
 * weights 77, 151 and 28, which sum to 256.
 */
using System;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	internal class NodeStack
	{
		public NodeStack()
		{
		}

		internal static Int32 UpdateRegistry(Int32 v)
		{
			// Maps 0-255 onto 0-256 so that a later >> 8 treats 255 as full: 255 gives 256, while
			// 127 stays 127.
			return v + (v >> 7);
		}

		internal static Int32 EnableEmulator(Int32 v, Int32 opacity)
		{
			return (v * opacity) >> 8;
		}

		internal static Int32 ResolveAssembly(Int32 a, Int32 varAlpha, Int32 b, Int32 varBeta)
		{
			return ((a * varAlpha) >> 8) + ((b * varBeta) >> 8);
		}

		internal static Int32 SelectFunction(Int32 x, Int32 varAlpha, Int32 y, Int32 varBeta)
		{
			// Each channel is cut to a Byte before packing; DisconnectAspect gives the same result
			// for the same arguments.
			Byte alpha = (Byte)((((x >> 24) & 255) * varAlpha >> 8) + (((y >> 24) & 255) * varBeta >> 8));
			Byte red = (Byte)((((x >> 16) & 255) * varAlpha >> 8) + (((y >> 16) & 255) * varBeta >> 8));
			Byte green = (Byte)((((x >> 8) & 255) * varAlpha >> 8) + (((y >> 8) & 255) * varBeta >> 8));
			Byte blue = (Byte)(((x & 255) * varAlpha >> 8) + ((y & 255) * varBeta >> 8));
			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		internal static Int32 DisconnectAspect(Int32 x, Int32 varAlpha, Int32 y, Int32 varBeta)
		{
			Byte alpha = (Byte)((((x >> 24) & 255) * varAlpha >> 8) + (((y >> 24) & 255) * varBeta >> 8));
			Byte red = (Byte)((((x >> 16) & 255) * varAlpha >> 8) + (((y >> 16) & 255) * varBeta >> 8));
			Byte green = (Byte)((((x >> 8) & 255) * varAlpha >> 8) + (((y >> 8) & 255) * varBeta >> 8));
			Byte blue = (Byte)(((x & 255) * varAlpha >> 8) + ((y & 255) * varBeta >> 8));
			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		internal static Int32 DisposeSelection(Int32 b, Int32 a, Int32 v)
		{
			// Moves from a toward b by v / 256: a 0, b 255 and v 128 give (255 * 128) >> 8 = 127.
			return (((b - a) * v) + (a << 8)) >> 8;
		}

		internal static Int32 SelectComponent(Int32 x, Int32 y)
		{
			// Rounded x * y / 255: 128 and 128 give t = 16512 and (16512 + 64) >> 8 = 64, while
			// 255 and 255 give 255.
			Int32 t = x * y + 128;
			return ((t + (t >> 8)) >> 8);
		}

		internal static Int32 Register(Int32 x, Int32 y)
		{
			return x + y - SelectComponent(x, y);
		}

		/// <summary>
		/// Doubles y and multiplies below the midpoint, screens above it. Above 127, y2 - 255 is
		/// screened.
		/// </summary>
		internal static Int32 CheckTemplate(Int32 x, Int32 y)
		{
			Int32 y2 = y << 1;
			Int32 x2 = y <= 127 ? SelectComponent(x, y2) : Register(x, y2 - 255);
			return x2;
		}

		internal static Int32 InsertPlugin(Int32 x, Int32 y)
		{
			// Computes x * 255 / (255 - y), rounded and capped at 255; when y is 255 the divisor
			// is 0, but x is then either 0 or at least the divisor, so no division happens.
			// Example: x 50 and y 155 give (25500 + 100) / 200 = 128.
			y = 255 - y;
			if (x == 0)
			{
				return 0;
			}
			else if (x >= y)
			{
				return 255;
			}
			else
			{
				return ((x * 510) + y) / (y << 1);
			}
		}

		internal static Int32 PrintLine(Int32 x, Int32 y)
		{
			// Works like InsertPlugin on the inverted x: x 200 and y 110 give x 55 and 255 -
			// (28050 + 110) / 220 = 127. When y is 0, the method returns 0 or 255 before any
			// division.
			x = 255 - x;
			if (x == 0)
			{
				return 255;
			}
			else if (x >= y)
			{
				return 0;
			}
			else
			{
				return 255 - (((x * 510) + y) / (y << 1));
			}
		}

		internal static Int32 UncheckDirectory(Int32 e, Int32 c)
		{
			Int32 n;

			// Example on the upper branch: e 128 and c 255 give n1 = (Int32)Math.Sqrt(32640) = 180
			// and n = 128 + 52 = 180.
			if (c < 128)
			{
				n = e - SelectComponent(SelectComponent(255 - (c << 1), e), 255 - e);
			}
			else
			{
				Int32 n1;
				if (e < 64)
				{
					n1 = SelectComponent(SelectComponent((e << 4) - 12, e) + 4, e);
				}
				else
				{
					n1 = (Int32)Math.Sqrt(255 * e);
				}
				n = e + SelectComponent((c << 1) - 255, n1 - e);
			}
			return n;
		}

		internal static void GenerateAction(Int32 r1, Int32 g1, Int32 b1, Int32 r2, Int32 g2, Int32 b2, out Int32 color1, out Int32 color2, out Int32 intensity)
		{
			// Swaps the colours, so the result is the second colour moved to the first colour's
			// luminance.
			ResolveMenu(r2, g2, b2, r1, g1, b1, out color1, out color2, out intensity);
		}

		internal static void RemoveMethod(Int32 r1, Int32 g1, Int32 b1, Int32 r2, Int32 g2, Int32 b2, out Int32 color1, out Int32 color2, out Int32 intensity)
		{
			Int32 hueColor1, hueColor2, hueIntensity;

			ResolveMenu(r2, g2, b2, r1, g1, b1, out hueColor1, out hueColor2, out hueIntensity);
			// The second colour first takes the first colour's luminance; ToggleNetwork then
			// rescales its spread of channels to the first colour's max minus min.
			ToggleNetwork(hueColor1, hueColor2, hueIntensity, r1, g1, b1, out color1, out color2, out intensity);
		}

		internal static void ResolveMenu(Int32 r1, Int32 g1, Int32 b1, Int32 r2, Int32 g2, Int32 b2, out Int32 color1, out Int32 color2, out Int32 intensity)
		{
			// n is the luminance of the second colour minus that of the first, rounded, and it is
			// added to every channel of the first colour.
			Int32 n = ((r2 - r1) * 77) + ((g2 - g1) * 151) + ((b2 - b1) * 28) + 128 >> 8;
			Int32 r;
			Int32 g = r1 + n;
			Int32 b = g1 + n;
			Int32 a = b1 + n;

			// For inputs of 0 to 255 the sums lie between -255 and 510, where bit 8 is set exactly
			// when a channel leaves 0-255. The channels are then pulled toward luminance l until
			// the extreme one just fits.
			if (((g | b | a) & 256) != 0)
			{
				Int32 l = r2 * 77 + g2 * 151 + b2 * 28 + 128 >> 8;
				if (n > 0)
				{
					Int32 mx = Math.Max(g, Math.Max(b, a));
					r = ((255 - l) << 16) / (mx - l);
				}
				else
				{
					Int32 mn = Math.Min(g, Math.Min(b, a));
					r = (l << 16) / (l - mn);
				}

				g = l + ((g - l) * r + 32768 >> 16);
				b = l + ((b - l) * r + 32768 >> 16);
				a = l + ((a - l) * r + 32768 >> 16);
			}

			color1 = g;
			color2 = b;
			intensity = a;
		}

		internal static void ToggleNetwork(Int32 hr1, Int32 hg1, Int32 hb1, Int32 r2, Int32 g2, Int32 b2, out Int32 color1, out Int32 color2, out Int32 intensity)
		{
			Int32 min = Math.Min(hr1, Math.Min(hg1, hb1));
			Int32 max = Math.Max(hr1, Math.Max(hg1, hb1));

			// A grey first colour has no spread to scale, so its green value is returned for all
			// three channels.
			if (min == max)
			{
				color1 = hg1;
				color2 = hg1;
				intensity = hg1;
				return;
			}

			Int32 hm = Math.Min(r2, Math.Min(g2, b2));
			Int32 scale;
			// The scale, in 16.16 form, is the second colour's channel spread over the first
			// colour's: spreads of 50 and 100 give 32768.
			scale = ((Math.Max(r2, Math.Max(g2, b2)) - hm) << 16) / (max - min);

			Int32 l = hr1 * 77 + hg1 * 151 + hb1 * 28 + 128 >> 8;
			Int32 r = l + ((hr1 - l) * scale + 32768 >> 16);
			Int32 g = l + ((hg1 - l) * scale + 32768 >> 16);
			Int32 b = l + ((hb1 - l) * scale + 32768 >> 16);

			if (((r | g | b) & 256) != 0)
			{
				Int32 scaleN;
				Int32 scaleP;

				Int32 mn = Math.Min(r, Math.Min(g, b));
				Int32 mx = Math.Max(r, Math.Max(g, b));

				if (mn < 0)
				{
					scaleN = (l << 16) / (l - mn);
				}
				else
				{
					scaleN = 65536;
				}

				if (mx > 255)
				{
					scaleP = ((255 - l) << 16) / (mx - l);
				}
				else
				{
					scaleP = 65536;
				}
				scale = Math.Min(scaleN, scaleP);

				r = l + ((r - l) * scale + 32768 >> 16);
				g = l + ((g - l) * scale + 32768 >> 16);
				b = l + ((b - l) * scale + 32768 >> 16);
			}
			color1 = r; color2 = g; intensity = b;
		}
	}
}
