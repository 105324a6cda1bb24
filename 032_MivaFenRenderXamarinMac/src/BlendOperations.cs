/*
 * Integer colour arithmetic on 0..255 channel values, all static and sharing no state. Shift-by-8
 * helpers weight and mix channels, four at a time for packed ARGB ints. The separable blend modes
 * each combine one channel pair, with HardLight built from Multiply and Screen. SetLuminosity and
 * SetSaturation rework whole RGB triples, and ApplyLuminosityAndSaturation chains them, luminosity
 * first.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BlendOperations
	{
		public BlendOperations()
		{
		}

		/// <summary>
		/// Maps 0..255 onto 0..256 so a later &gt;&gt; 8 treats 255 as exactly 1: 255 becomes 256
		/// and 127 stays 127.
		/// </summary>
		internal static int ExpandAlpha(int a)
		{
			return a + (a >> 7);
		}

		internal static int MultiplyShift(int a, int b)
		{
			return ((a * b) >> 8);
		}

		internal static int BlendComponent(int a, int ca, int b, int cb)
		{
			return ((a * ca) >> 8) + ((b * cb) >> 8);
		}

		/// <summary>
		/// Weights each 8-bit channel of a and b by ca and cb out of 256; with ca + cb at most 256
		/// no channel exceeds 255. The packed int is negative whenever alpha is 128 or more.
		/// </summary>
		internal static int BlendArgbColor(int a, int ca, int b, int cb)
		{
			byte alpha = (byte)(((((a >> 24) & 0xff) * ca) >> 8) + ((((b >> 24) & 0xff) * cb) >> 8));
			byte red = (byte)(((((a >> 16) & 0xff) * ca) >> 8) + ((((b >> 16) & 0xff) * cb) >> 8));
			byte green = (byte)(((((a >> 8) & 0xff) * ca) >> 8) + ((((b >> 8) & 0xff) * cb) >> 8));
			byte blue = (byte)((((a & 0xff) * ca) >> 8) + (((b & 0xff) * cb) >> 8));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		internal static int BlendArgbPixel(int a, int ca, int b, int cb)
		{
			byte alpha = (byte)(((((a >> 24) & 0xff) * ca) >> 8) + ((((b >> 24) & 0xff) * cb) >> 8));
			byte red = (byte)(((((a >> 16) & 0xff) * ca) >> 8) + ((((b >> 16) & 0xff) * cb) >> 8));
			byte green = (byte)(((((a >> 8) & 0xff) * ca) >> 8) + ((((b >> 8) & 0xff) * cb) >> 8));
			byte blue = (byte)((((a & 0xff) * ca) >> 8) + (((b & 0xff) * cb) >> 8));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		/// <summary>
		/// Moves from ca toward a by b/256: a = 200, ca = 100, b = 128 gives 38400 &gt;&gt; 8 =
		/// 150.
		/// </summary>
		internal static int Interpolate(int a, int ca, int b)
		{
			return ((((a - ca) * b) + (ca << 8)) >> 8);
		}

		internal static int Multiply(int a, int b)
		{
			// Rounded division of the product by 255 through shifts: 128 × 128 gives t = 16512,
			// then 16576 >> 8 = 64.
			int t = a * b + 0x80; return ((t + (t >> 8)) >> 8);
		}

		internal static int Screen(int a, int b)
		{
			return a + b - Multiply(a, b);
		}

		internal static int HardLight(int a, int b)
		{
			int d = b << 1;

			// b is doubled into 0..510, so Screen receives d - 255 when b is 128 or more.
			return b <= 127 ? Multiply(a, d) : Screen(a, d - 0xff);
		}

		/// <summary>
		/// After inversion, divides a by ca with rounding and saturates at 255 once a reaches it,
		/// so an inverted ca of 0 never reaches the division; a = 50, ca = 155 gives 25600 / 200 =
		/// 128.
		/// </summary>
		internal static int ColorDodge(int a, int ca)
		{
			ca = 0xff - ca;

			if (a == 0) return 0;
			else if (a >= ca) return 0xff;
			else return ((0xff * 2 * a + ca) / (ca * 2));
		}

		/// <summary>
		/// Mirror of ColorDodge on the inverted a; ca = 0 falls into the zero branch, so the
		/// division never sees zero.
		/// </summary>
		internal static int ColorBurn(int a, int ca)
		{
			a = 0xff - a;

			if (a == 0) return 0xff;
			else if (a >= ca) return 0;
			else return 0xff - ((0xff * 2 * a + ca) / (ca * 2));
		}

		/// <summary>
		/// Below 128, ca darkens s by s(255 − 2ca)(255 − s)/255²; from 128 up, s moves by (2ca −
		/// 255)/255 toward a curve that is a cubic in s under 64 and sqrt(255·s) above.
		/// </summary>
		internal static int SoftLight(int s, int ca)
		{
			if (ca < 128)
			{
				return s - Multiply(
							Multiply(0xff - (ca << 1), s),
							0xff - s);
			}

			return s + Multiply(
						(ca << 1) - 0xff,
						((((s < 64) ? Multiply(Multiply((s << 4) - 12 * 0xff, s) + 4 * 0xff, s) :
							(int)(Math.Sqrt(0xff * s))) - s)));
		}

		/// <summary>
		/// Arguments are swapped on the call, so the result is nr, ng, nb moved to the luminosity
		/// of r, g, b.
		/// </summary>
		internal static void ApplyLuminosity(int r, int g, int b, int nr, int ng, int nb, out int rr, out int rg, out int rb)
		{
			SetLuminosity(nr, ng, nb, r, g, b, out rr, out rg, out rb);
		}

		internal static void ApplyLuminosityAndSaturation(int or, int og, int ob, int nr, int ng, int nb, out int rr, out int rg, out int rb)
		{
			int r, g, b;
			SetLuminosity(nr, ng, nb, or, og, ob, out r, out g, out b);
			SetSaturation(r, g, b, or, og, ob, out rr, out rg, out rb);
		}

		/// <summary>
		/// Adds the luminosity gap to each channel so r, g, b take the luminosity of or, og, ob.
		/// </summary>
		internal static void SetLuminosity(int r, int g, int b, int or, int og, int ob, out int rr, out int rg, out int rb)
		{
			int l, nr, ng, nb;

			l = ((or - r) * 77 + (og - g) * 151 + (ob - b) * 28 + 0x80) >> 8;

			nr = r + l; ng = g + l; nb = b + l;

			// For 0..255 inputs the sums lie in −255..510, where bit 8 is set exactly outside
			// 0..255, so one OR tests all three.
			if (((nr | ng | nb) & 0x100) != 0)
			{
				int ol = (or * 77 + og * 151 + ob * 28 + 0x80) >> 8;
				int scale;
				// Pulls channels toward ol in 16.16 fixed point so the largest lands on 255 when
				// brightening, or the smallest on 0 when darkening.
				if (l > 0)
				{
					int max = Math.Max(nr, Math.Max(ng, nb));
					scale = ((0xff - ol) << 16) / (max - ol);
				}
				else
				{
					int min = Math.Min(nr, Math.Min(ng, nb));
					scale = (ol << 16) / (ol - min);
				}
				nr = ol + (((nr - ol) * scale + 0x8000) >> 16);
				ng = ol + (((ng - ol) * scale + 0x8000) >> 16);
				nb = ol + (((nb - ol) * scale + 0x8000) >> 16);
			}

			rr = nr;
			rg = ng;
			rb = nb;
		}

		/// <summary>
		/// Rescales the spread max − min of r, g, b to that of or, og, ob about the luminosity of
		/// r, g, b: (100, 50, 50) against (200, 100, 0) scales by 4 about 65, giving (205, 5, 5).
		/// </summary>
		internal static void SetSaturation(int r, int g, int b, int or, int og, int ob, out int rr, out int rg, out int rb)
		{
			int rCol, gCol, bCol;

			int min = Math.Min(r, Math.Min(g, b));
			int max = Math.Max(r, Math.Max(g, b));

			if (min == max)
			{
				rCol = g;
				gCol = g;
				bCol = g;

				rr = rCol;
				rg = gCol;
				rb = bCol;
				return;
			}

			int min0 = Math.Min(or, Math.Min(og, ob));
			int max0 = Math.Max(or, Math.Max(og, ob));

			int scale = ((max0 - min0) << 16) / (max - min);
			int l, lim;

			l = (r * 77 + g * 151 + b * 28 + 0x80) >> 8;

			rCol = l + (((r - l) * scale + 0x8000) >> 16);
			gCol = l + (((g - l) * scale + 0x8000) >> 16);
			bCol = l + (((b - l) * scale + 0x8000) >> 16);


			// Out-of-range channels shrink toward l by the smaller of the limits that put the
			// lowest at 0 and the highest at 255.
			if (((rCol | gCol | bCol) & 0x100) != 0)
			{
				int min1 = Math.Min(rCol, Math.Min(gCol, bCol));
				int max1 = Math.Max(rCol, Math.Max(gCol, bCol));
				if (min1 < 0)
				{
					lim = (l << 16) / (l - min1);
				}
				else
				{
					lim = 0x10000;
				}
				if (max1 > 0xff)
				{
					int lim2 = ((0xff - l) << 16) / (max1 - l);
					lim = Math.Min(lim, lim2);
				}
				scale = lim;
				rCol = l + (((rCol - l) * scale + 0x8000) >> 16);
				gCol = l + (((gCol - l) * scale + 0x8000) >> 16);
				bCol = l + (((bCol - l) * scale + 0x8000) >> 16);
			}

			rr = rCol;
			rg = gCol;
			rb = bCol;
		}
	}
}
