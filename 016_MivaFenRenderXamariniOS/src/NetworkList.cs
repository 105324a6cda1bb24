/*
 * Integer colour arithmetic on 0–255 channel values used for blending. The single-channel helpers
 * scale, interpolate and combine values with shift-based fixed-point math, and ShowQueue is a
 * rounded multiply by x/255 that the screen, hard-light and soft-light style formulas are built
 * on. The RGB methods work on whole triples: DetachMenuItem moves a colour to another colour's
 * luma, and DisconnectImage gives a colour another colour's channel spread. ResolveReference and
 * AttachConfig chain these two with the arguments swapped.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class NetworkList
	{
		public NetworkList()
		{
			
		}

		internal static int FindView(int src)
		{
			// Maps 0..255 onto 0..256 so that a later >>8 divides by the full range: 255 becomes
			// 256, 127 stays 127 and 128 becomes 129.
			return src + (src >> 7);
		}

		internal static int EditConnection(int src, int dst)
		{
			// The product is scaled by 1/256 and truncated, so 255*255>>8 gives 254, not 255.
			return ((src * dst) >> 8);
		}

		internal static int OrderImage(int src, int dst, int srcAlpha, int dstAlpha)
		{
			return ((src * dst) >> 8) + ((srcAlpha * dstAlpha) >> 8);
		}

		internal static int NavigateTemplate(int src, int dst, int srcAlpha, int dstAlpha)
		{
			// Each byte of the packed ARGB src is scaled by dst, and the matching byte of srcAlpha
			// is scaled by dstAlpha. The byte cast keeps only the low 8 bits, so a channel sum
			// above 255 wraps around.
			byte a = (byte)((((src >> 24) & 0xff) * dst >> 8) + ((((srcAlpha >> 24) & 0xff) * dstAlpha >> 8)));
			byte r = (byte)((((src >> 16) & 0xff) * dst >> 8) + ((((srcAlpha >> 16) & 0xff) * dstAlpha >> 8)));
			byte g = (byte)((((src >> 8) & 0xff) * dst >> 8) + ((((srcAlpha >> 8) & 0xff) * dstAlpha >> 8)));
			byte b = (byte)(((src & 0xff) * dst >> 8) + (((srcAlpha & 0xff) * dstAlpha >> 8)));
			return (a << 24) + (r << 16) + (g << 8) + b;
		}

		internal static int SplitStore(int src, int dst, int srcAlpha, int dstAlpha)
		{
			// Uses the same per-channel arithmetic as NavigateTemplate.
			byte a = (byte)(((((src >> 24) & 0xff) * dst) >> 8) + (((((srcAlpha >> 24) & 0xff) * dstAlpha)) >> 8));
			byte r = (byte)(((((src >> 16) & 0xff) * dst) >> 8) + (((((srcAlpha >> 16) & 0xff) * dstAlpha)) >> 8));
			byte g = (byte)(((((src >> 8) & 0xff) * dst) >> 8) + (((((srcAlpha >> 8) & 0xff) * dstAlpha)) >> 8));
			byte b = (byte)((((src & 0xff) * dst) >> 8) + (((((srcAlpha & 0xff) * dstAlpha)) >> 8)));
			return (a << 24) + (r << 16) + (g << 8) + b;
		}

		internal static int ProcessDockingPane(int x, int y, int alpha)
		{
			// Linear interpolation from y toward x by alpha/256: x=200, y=100, alpha=128 gives
			// (12800+25600)>>8 = 150.
			return ((x - y) * alpha + (y << 8)) >> 8;
		}

		internal static int ShowQueue(int a, int b)
		{
			// Rounded a*b/255 without a division: 128*128 gives t=16512, then (16512+64)>>8 = 64,
			// while 255*255 gives 255, so full intensity is kept.
			int t = a * b + 0x80;
			return (t + (t >> 8)) >> 8;
		}

		internal static int RebuildAddin(int a, int b)
		{
			// a plus b minus their scaled product: 255 with anything yields 255, and 0 leaves the
			// other value unchanged.
			return a + b - ShowQueue(a, b);
		}

		internal static int RebuildTextFile(int a, int b)
		{
			// b is doubled. At 127 or below, a is multiplied by 2b; above that, the screen formula
			// is used with 2b-255, so b=200 screens a with 145.
			int o = b << 1;
			return b <= 0x7f ? ShowQueue(a, o) : RebuildAddin(a, o - 0xff);
		}

		internal static int RegisterAssembly(int src, int alpha)
		{
			// alpha is inverted first. A zero src stays 0, and a src at or above the inverted
			// value saturates to 255; both early returns also keep the divisor non-zero. Otherwise
			// the result is src*255/alpha rounded: src=50, alpha=155 gives (25500+100)/200 = 128.
			alpha = 0xff - alpha;

			if (src == 0)
			{
				return 0;
			}
			if (src >= alpha)
			{
				return 0xff;
			}

			return ((0x1fe * src) + alpha) / (alpha << 1);
		}

		internal static int FreeDisk(int src, int alpha)
		{
			// Works like RegisterAssembly on the inverted src. src=255 gives 255, an inverted src
			// at or above alpha gives 0, which also covers alpha=0, and anything else gives 255
			// minus the rounded quotient.
			src = 0xff - src;

			if (src == 0)
			{
				return 0xff;
			}
			if (src >= alpha)
			{
				return 0x00;
			}

			return 0xff - (((0x1fe * src) + alpha) / (alpha << 1));
		}

		internal static int BatchBuildMethod(int src, int sat)
		{
			// Below 128, src is lowered by ((255-2sat)·src/255)·(255-src)/255; with sat 0 and src
			// 128 that gives 128-64 = 64.
			if (sat < 0x80)
			{
				return src - ShowQueue(ShowQueue(0xff - (sat << 1), src), 0xff - src);
			}

			int y;

			// From 128 up, src moves toward y, which is a polynomial for src below 64 and
			// sqrt(255·src) otherwise, so src=64 gives y=127.
			if (src < 0x40)
			{
				y = ShowQueue(ShowQueue((src << 4) - 12 * 0xff, src) + 4 * 0xff, src);
			}
			else
			{
				y = (int) Math.Sqrt(0xff * (double)src);
			}

			return src + ShowQueue((sat << 1) - 0xff, (y - src));
		}

		internal static void ResolveReference(int r, int g, int b, int destR, int destG, int destB, out int outR, out int outG, out int outB)
		{
			// The arguments are swapped, so the result keeps the chroma of dest moved to the luma
			// of (r,g,b).
			DetachMenuItem(destR, destG, destB, r, g, b, out outR, out outG, out outB);
		}

		internal static void AttachConfig(int r, int g, int b, int destR, int destG, int destB, out int outR, out int outG, out int outB)
		{
			int tR, tG, tB;
			// dest first takes the luma of (r,g,b), and that result then takes the channel spread
			// of (r,g,b).
			DetachMenuItem(destR, destG, destB, r, g, b, out tR, out tG, out tB);
			DisconnectImage(tR, tG, tB, r, g, b, out outR, out outG, out outB);
		}

		internal static void DetachMenuItem(int r, int g, int b, int destR, int destG, int destB, out int outR, out int outG, out int outB)
		{
			// The weights 77/151/28 sum to 256, so >>8 gives a rounded weighted luma difference;
			// adding it to every channel shifts the first triple to the second triple's luma.
			int d = (destR - r) * 77 + (destG - g) * 151 + (destB - b) * 28 + 0x80 >> 8;

			int tR = r + d;
			int tG = g + d;
			int tB = b + d;
			// Bit 8 is set for sums 256..511 and for negatives down to -256, so this catches
			// channels pushed out of 0..255. Those channels are then scaled around the target luma
			// in 16.16 fixed point until the extreme channel lands on 255 or 0.
			if (((tR | tG | tB) & 0x100) != 0)
			{
				int lum = destR * 77 + destG * 151 + destB * 28 + 0x80 >> 8;
				int l;
				if (d > 0)
				{
					int max = Math.Max(tR, Math.Max(tG, tB));
					l = ((255 - lum) << 16) / (max - lum);
				}
				else
				{
					int min = Math.Min(tR, Math.Min(tG, tB));
					l = (lum << 16) / (lum - min);
				}
				tR = lum + (((tR - lum) * l + 0x8000) >> 16);
				tG = lum + (((tG - lum) * l + 0x8000) >> 16);
				tB = lum + (((tB - lum) * l + 0x8000) >> 16);
			}

			outR = tR;
			outG = tG;
			outB = tB;
		}

		internal static void DisconnectImage(int r1, int g1, int b1, int r2, int g2, int b2, out int outR, out int outG, out int outB)
		{
			var min = Math.Min(r1, Math.Min(g1, b1));
			var max = Math.Max(r1, Math.Max(g1, b1));

			// A grey first colour has no spread to scale, so every channel takes g1, and the
			// divisor below can never be zero.
			if (min == max)
			{
				outR = g1;
				outG = g1;
				outB = g1;
				return;
			}
			
			// The 16.16 scale factor is the second triple's max-min over the first's: spreads of
			// 100 and 50 give 0x20000, which doubles each channel's distance from the luma.
			int l = (Math.Max(r2, Math.Max(g2, b2)) - Math.Min(r2, Math.Min(g2, b2)) << 16) / (max - min);
			int d = ((r1 * 77) + (g1 * 151) + (b1 * 28) + 0x80 >> 8);

			int tR = d + (((r1 - d) * l + 0x8000) >> 16);
			int tG = d + (((g1 - d) * l + 0x8000) >> 16);
			int tB = d + (((b1 - d) * l + 0x8000) >> 16);

			var q = (tR | tG | tB) & 0x100;

			// Out-of-range channels are pulled back toward d using the smaller of the two factors
			// that put the minimum at 0 and the maximum at 255.
			if (q != 0)
			{
				var minColor = Math.Min(tR, Math.Min(tG, tB));
				var maxColor = Math.Max(tR, Math.Max(tG, tB));

				int nlOne, nlTwo;

				if (minColor < 0)
				{
					nlOne = (d << 16) / (d - minColor);
				}
				else
				{
					nlOne = 0x10000;
				}

				if (maxColor > 255)
				{
					nlTwo = ((255 - d) << 16) / (maxColor - d);
				}
				else
				{
					nlTwo = 0x10000;
				}

				l = Math.Min(nlOne, nlTwo);

				tR = d + (((tR - d) * l + 0x8000) >> 16);
				tG = d + (((tG - d) * l + 0x8000) >> 16);
				tB = d + (((tB - d) * l + 0x8000) >> 16);
			}

			outR = tR;
			outG = tG;
			outB = tB;
		}
	}
}
