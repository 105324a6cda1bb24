/*
 * Composites spans of source pixels onto destination buffers in place with a lighten rule. Both
 * colors are premultiplied by their alphas, and each channel becomes max(S·Da, D·Sa) + S·(1 − Da)
 * + D·(1 − Sa); where the destination stores alpha, that alpha becomes Sa + Da − Sa·Da. It covers
 * the same five destination layouts as the other AspectQueue overrides here. Each layout has an
 * overload reading per-pixel source data and one taking a single packed color, and both scale
 * source alpha by a per-pixel coverage byte. All arithmetic is integer, with (x·y + 255) >> 8 as
 * the rounded product of two bytes scaled back to 0–255.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the AspectQueue blending hooks with the integer lighten composite and keeps no
	/// state between calls.
	/// </summary>
	class DriveSettings : AspectQueue
	{
		public DriveSettings ()
		{

		}

		/// <summary>
		/// Packed 32-bit source pixels onto packed destination pixels, alpha in bits 24 to 31, each
		/// scaled by the coverage byte at activeCancel[optionsMap + si]; zero coverage skips the
		/// pixel before any read.
		/// </summary>
		internal override void FreeDialog (int [] versionCache, int rootContainer, int containerCache, int [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte a, r, g, b, aa, rr, gg, fl, fr, fg, fb, app;

			byte ar, ag, ab;

			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				fl = (byte) ((cancelEnabled [outputList + si] >> 24) & 0xff);
				fr = (byte) ((cancelEnabled [outputList + si] >> 16) & 0xff);
				fg = (byte) ((cancelEnabled [outputList + si] >> 8) & 0xff);
				fb = (byte) ((cancelEnabled [outputList + si]) & 0xff);

				// Full coverage skips the scaling, which would leave fl unchanged anyway: (fl·255
				// + 255) >> 8 equals fl for every byte, e.g. 128 gives 32895 >> 8 = 128.
				if (activeCancel [optionsMap + si] < 0xff)
					fl = (byte) ((fl * activeCancel [optionsMap + si] + 0xff) >> 8);

				// With coverage already nonzero, the scaled alpha is zero only when the source
				// alpha itself is zero, and such a pixel leaves the destination untouched.
				if (fl == 0)
					continue;

				// Premultiplies the source channels by the scaled alpha: channel 200 with alpha
				// 128 gives (25600 + 255) >> 8 = 100.
				ar = (byte) ((fr * fl + 0xff) >> 8);
				ag = (byte) ((fg * fl + 0xff) >> 8);
				ab = (byte) ((fb * fl + 0xff) >> 8);

				a = (byte) ((versionCache [rootContainer + si] >> 24) & 0xff);
				r = (byte) ((versionCache [rootContainer + si] >> 16) & 0xff);
				g = (byte) ((versionCache [rootContainer + si] >> 8) & 0xff);
				b = (byte) (versionCache [rootContainer + si] & 0xff);

				// Premultiplies the destination channels by the destination alpha in the same
				// rounded way.
				aa = (byte) ((r * a + 0xff) >> 8);
				rr = (byte) ((g * a + 0xff) >> 8);
				gg = (byte) ((b * a + 0xff) >> 8);

				// These complements are the (1 − Da) and (1 − Sa) factors of the lighten formula,
				// in 0–255 units.
				app = (byte) (0xff - a);
				var bp = (byte) (0xff - fl);

				// Byte operands promote to int, so products up to 65025 do not wrap before the
				// shift. Example: source 100 premultiplied at alpha 128 over opaque destination
				// 50: max(25500, 6400) + 0 + 50·127 + 255 = 32105, and >> 8 gives 125.
				r = (byte) ((Math.Max (ar * a, aa * fl) + ar * app + aa * bp + 0xff) >> 8);
				g = (byte) ((Math.Max (ag * a, rr * fl) + ag * app + rr * bp + 0xff) >> 8);
				b = (byte) ((Math.Max (ab * a, gg * fl) + ab * app + gg * bp + 0xff) >> 8);
				// Union alpha: 128 over 128 gives 128 + 128 − 64 = 192.
				a = (byte) (fl + a - ((fl * a + 0xff) >> 8));
				versionCache [rootContainer + si] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Solid color onto packed pixels; its color channels are unpacked once, but its alpha is
		/// re-read for each pixel because the coverage scaling overwrites fl.
		/// </summary>
		internal override void FreeDialog (int [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r, g, b, a, aa, rr, aaa, fl, fr, fg, fb, app;

			byte ar = (byte) ((cancelEnabled >> 16) & 0xff);
			byte ag = (byte) ((cancelEnabled >> 8) & 0xff);
			byte ab = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				fl = (byte) ((cancelEnabled >> 24) & 0xff);

				if (outputList [activeCancel + si] < 0xff)
					fl = (byte) ((fl * outputList [activeCancel + si] + 0xff) >> 8);

				if (fl == 0)
					continue;

				fr = (byte) ((ar * fl + 0xff) >> 8);
				fg = (byte) ((ag * fl + 0xff) >> 8);
				fb = (byte) ((ab * fl + 0xff) >> 8);

				a = (byte) ((versionCache [rootContainer + si] >> 24) & 0xff);
				r = (byte) ((versionCache [rootContainer + si] >> 16) & 0xff);
				g = (byte) ((versionCache [rootContainer + si] >> 8) & 0xff);
				b = (byte) (versionCache [rootContainer + si] & 0xff);

				aa = (byte) ((r * a + 0xff) >> 8);
				rr = (byte) ((g * a + 0xff) >> 8);
				aaa = (byte) ((b * a + 0xff) >> 8);

				app = (byte) (0xff - a);
				var bp = (byte) (0xff - fl);

				r = (byte) ((Math.Max (fr * a, aa * fl) + fr * app + aa * bp + 0xff) >> 8);
				g = (byte) ((Math.Max (fg * a, rr * fl) + fg * app + rr * bp + 0xff) >> 8);
				b = (byte) ((Math.Max (fb * a, aaa * fl) + fb * app + aaa * bp + 0xff) >> 8);
				a = (byte) (fl + a - ((fl * a + 0xff) >> 8));
				versionCache [rootContainer + si] = (a << 24) + (r << 16) + (g << 8) + b;
			}
		}

		/// <summary>
		/// Four-byte pixels with alpha in the fourth byte on both sides, at 4 * si from each
		/// offset; the steps match the packed overloads.
		/// </summary>
		internal override void FreeDialog (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte r, g, b, a, aa, rr, rg, rb, gg, bb, fr, fg, fb, fl, app;

			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				fr = cancelEnabled [outputList + 4 * si];
				fg = cancelEnabled [outputList + 4 * si + 1];
				fb = cancelEnabled [outputList + 4 * si + 2];
				fl = cancelEnabled [outputList + 4 * si + 3];

				if (activeCancel [optionsMap + si] < 0xff)
					fl = (byte) ((fl * activeCancel [optionsMap + si] + 0xff) >> 8);

				if (fl == 0)
					continue;

				r = (byte) ((fr * fl + 0xff) >> 8);
				g = (byte) ((fg * fl + 0xff) >> 8);
				b = (byte) ((fb * fl + 0xff) >> 8);

				aa = versionCache [rootContainer + 4 * si];
				gg = versionCache [rootContainer + 4 * si + 1];
				bb = versionCache [rootContainer + 4 * si + 2];
				a = versionCache [rootContainer + 4 * si + 3];

				rr = (byte) ((aa * a + 0xff) >> 8);
				rg = (byte) ((gg * a + 0xff) >> 8);
				rb = (byte) ((bb * a + 0xff) >> 8);

				app = (byte) (0xff - a);
				var bl = (byte) (0xff - fl);

				aa = (byte) ((Math.Max (r * a, rr * fl) + r * app + rr * bl + 0xff) >> 8);
				gg = (byte) ((Math.Max (g * a, rg * fl) + g * app + rg * bl + 0xff) >> 8);
				bb = (byte) ((Math.Max (b * a, rb * fl) + b * app + rb * bl + 0xff) >> 8);
				a = (byte) (fl + a - ((fl * a + 0xff) >> 8));

				versionCache [rootContainer + 4 * si] = aa;
				versionCache [rootContainer + 4 * si + 1] = gg;
				versionCache [rootContainer + 4 * si + 2] = bb;
				versionCache [rootContainer + 4 * si + 3] = a;

			}
		}

		/// <summary>
		/// Solid color onto four-byte pixels; as in the packed solid overload, only the alpha is
		/// re-read and rescaled per pixel.
		/// </summary>
		internal override void FreeDialog (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte g, b, aa, rr, gg, bb, fl, fr, fg, fb, as1;

			byte ar = (byte) ((cancelEnabled >> 16) & 0xff);
			byte ag = (byte) ((cancelEnabled >> 8) & 0xff);
			byte ab = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				fl = (byte) ((cancelEnabled >> 24) & 0xff);
				if (outputList [activeCancel + si] < 0xff)
					fl = (byte) ((fl * outputList [activeCancel + si] + 0xff) >> 8);

				if (fl == 0)
					continue;

				fr = (byte) ((ar * fl + 0xff) >> 8);
				fg = (byte) ((ag * fl + 0xff) >> 8);
				fb = (byte) ((ab * fl + 0xff) >> 8);

				aa = versionCache [rootContainer + 4 * si];
				gg = versionCache [rootContainer + 4 * si + 1];
				bb = versionCache [rootContainer + 4 * si + 2];
				as1 = versionCache [rootContainer + 4 * si + 3];

				rr = (byte) ((aa * as1 + 0xff) >> 8);
				g = (byte) ((gg * as1 + 0xff) >> 8);
				b = (byte) ((bb * as1 + 0xff) >> 8);

				var app = (byte) (0xff - as1);
				var bl = (byte) (0xff - fl);

				aa = (byte) ((Math.Max (fr * as1, rr * fl) + fr * app + rr * bl + 0xff) >> 8);
				gg = (byte) ((Math.Max (fg * as1, g * fl) + fg * app + g * bl + 0xff) >> 8);
				bb = (byte) ((Math.Max (fb * as1, b * fl) + fb * app + b * bl + 0xff) >> 8);
				as1 = (byte) (fl + as1 - ((fl * as1 + 0xff) >> 8));

				versionCache [rootContainer + 4 * si] = aa;
				versionCache [rootContainer + 4 * si + 1] = gg;
				versionCache [rootContainer + 4 * si + 2] = bb;
				versionCache [rootContainer + 4 * si + 3] = as1;
			}
		}

		/// <summary>
		/// Three-byte destinations are treated as opaque through the constant a = 255:
		/// premultiplying by it returns each channel unchanged and (1 − Da) is zero, so each
		/// channel reduces to (max(S·255, D·Sa) + D·(255 − Sa) + 255) &gt;&gt; 8, and no alpha is
		/// written.
		/// </summary>
		internal override void OrderMenuItem (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			const byte a = 0xff;
			byte r, g, b, aa, ga, ba, ar, ag, ab, fl, fr, fg, fb, app;

			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				fr = cancelEnabled [outputList + 4 * si];
				fg = cancelEnabled [outputList + 4 * si + 1];
				fb = cancelEnabled [outputList + 4 * si + 2];
				fl = cancelEnabled [outputList + 4 * si + 3];

				if (activeCancel [optionsMap + si] < 0xff)
					fl = (byte) ((fl * activeCancel [optionsMap + si] + 0xff) >> 8);

				if (fl == 0)
					continue;

				ar = (byte) ((fr * fl + 0xff) >> 8);
				ag = (byte) ((fg * fl + 0xff) >> 8);
				ab = (byte) ((fb * fl + 0xff) >> 8);

				r = versionCache [rootContainer + 3 * si];
				g = versionCache [rootContainer + 3 * si + 1];
				b = versionCache [rootContainer + 3 * si + 2];

				aa = (byte) ((r * a + 0xff) >> 8);
				ga = (byte) ((g * a + 0xff) >> 8);
				ba = (byte) ((b * a + 0xff) >> 8);

				app = (byte) (0xff - a);
				var bl = (byte) (0xff - fl);

				r = (byte) ((Math.Max (ar * a, aa * fl) + ar * app + aa * bl + 0xff) >> 8);
				g = (byte) ((Math.Max (ag * a, ga * fl) + ag * app + ga * bl + 0xff) >> 8);
				b = (byte) ((Math.Max (ab * a, ba * fl) + ab * app + ba * bl + 0xff) >> 8);
				versionCache [rootContainer + 3 * si] = r;
				versionCache [rootContainer + 3 * si + 1] = g;
				versionCache [rootContainer + 3 * si + 2] = b;
			}
		}

		/// <summary>
		/// Solid color onto three-byte pixels, with the same opaque reduction; the color's channels
		/// are unpacked once before the loop.
		/// </summary>
		internal override void OrderMenuItem (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			const byte a = 0xff;
			byte r, g, b, aa, ga, ba, ar, ag, ab, fl;

			byte fr = (byte) ((cancelEnabled >> 16) & 0xff);
			byte fg = (byte) ((cancelEnabled >> 8) & 0xff);
			byte fb = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				fl = (byte) ((cancelEnabled >> 24) & 0xff);

				if (outputList [activeCancel + si] < 0xff)
					fl = (byte) ((fl * outputList [activeCancel + si] + 0xff) >> 8);

				if (fl == 0)
					continue;

				ar = (byte) ((fr * fl + 0xff) >> 8);
				ag = (byte) ((fg * fl + 0xff) >> 8);
				ab = (byte) ((fb * fl + 0xff) >> 8);

				r = versionCache [rootContainer + 3 * si];
				g = versionCache [rootContainer + 3 * si + 1];
				b = versionCache [rootContainer + 3 * si + 2];

				aa = (byte) ((r * a + 0xff) >> 8);
				ga = (byte) ((g * a + 0xff) >> 8);
				ba = (byte) ((b * a + 0xff) >> 8);

				var app = (byte) (0xff - a);
				var bl = (byte) (0xff - fl);

				r = (byte) ((Math.Max (ar * a, aa * fl) + ar * app + aa * bl + 0xff) >> 8);
				g = (byte) ((Math.Max (ag * a, ga * fl) + ag * app + ga * bl + 0xff) >> 8);
				b = (byte) ((Math.Max (ab * a, ba * fl) + ab * app + ba * bl + 0xff) >> 8);
				versionCache [rootContainer + 3 * si] = r;
				versionCache [rootContainer + 3 * si + 1] = g;
				versionCache [rootContainer + 3 * si + 2] = b;
			}
		}

		/// <summary>
		/// One-byte destinations, treated as opaque, take two-byte source pairs, value first and
		/// alpha second. The alpha, scaled by coverage, premultiplies the value before the same
		/// opaque lighten as the three-byte routines.
		/// </summary>
		internal override void OpenNode (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			const byte a = 0xff;
			byte r, aa, rr, fl, fa, app;

			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				fa = cancelEnabled [outputList + 2 * si];
				rr = cancelEnabled [outputList + 2 * si + 1];

				if (activeCancel [optionsMap + si] < 0xff)
					rr = (byte) ((rr * activeCancel [optionsMap + si] + 0xff) >> 8);

				if (rr == 0)
					continue;

				fl = (byte) ((fa * rr + 0xff) >> 8);

				r = versionCache [rootContainer + si];

				aa = (byte) ((r * a + 0xff) >> 8);
				app = (byte) (0xff - a);
				var app1 = (byte) (255 - rr);
				r = (byte) ((Math.Max (fl * a, aa * rr) + fl * app + aa * app1 + 0xff) >> 8);
				versionCache [rootContainer + si] = r;
			}
		}

		/// <summary>
		/// Solid variant: bits 0 to 7 of cancelEnabled are the value and bits 8 to 15 the alpha,
		/// which is rescaled by coverage for each pixel.
		/// </summary>
		internal override void OpenNode (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			const byte a = 0xff;
			byte r, aa;
			byte fl, rr, fa;

			byte fr = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				rr = (byte) ((cancelEnabled >> 8) & 0xff);

				if (outputList [activeCancel + si] < 0xff)
					rr = (byte) ((rr * outputList [activeCancel + si] + 0xff) >> 8);

				if (rr == 0)
					continue;

				fl = (byte) ((fr * rr + 0xff) >> 8);

				r = versionCache [rootContainer + si];

				aa = (byte) ((r * a + 0xff) >> 8);
				fa = (byte) (0xff - a);
				var app = (byte) (0xff - rr);
				r = (byte) ((Math.Max (fl * a, aa * rr) + fl * fa + aa * app + 0xff) >> 8);
				versionCache [rootContainer + si] = r;
			}
		}

		/// <summary>
		/// Two-byte value-plus-alpha pixels on both sides; unlike the one-byte routine, the
		/// destination alpha premultiplies its value and is then updated with the union rule.
		/// </summary>
		internal override void NavigateMenuItem (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte r, a, aa, gg, fa, fr;

			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				fr = cancelEnabled [outputList + 2 * si];
				gg = cancelEnabled [outputList + 2 * si + 1];

				if (activeCancel [optionsMap + si] < 0xff)
					gg = (byte) ((gg * activeCancel [optionsMap + si] + 0xff) >> 8);

				if (gg == 0)
					continue;

				fa = (byte) ((fr * gg + 0xff) >> 8);

				r = versionCache [rootContainer + 2 * si];
				a = versionCache [rootContainer + 2 * si + 1];

				aa = (byte) ((r * a + 0xff) >> 8);
				var app = (byte) (0xff - a);
				var app1 = (byte) (255 - gg);
				r = (byte) ((Math.Max (fa * a, aa * gg) + fa * app + aa * app1 + 0xff) >> 8);
				// The union alpha is computed after the value, since the value's formula still
				// needs the old destination alpha.
				a = (byte) (gg + a - ((gg * a + 0xff) >> 8));
				versionCache [rootContainer + 2 * si] = r;
				versionCache [rootContainer + 2 * si + 1] = a;
			}
		}

		/// <summary>
		/// Solid variant of the two-byte composite, with the value in bits 0 to 7 and the alpha in
		/// bits 8 to 15 of cancelEnabled.
		/// </summary>
		internal override void NavigateMenuItem (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r, a, aa, rr, gg;

			byte fr = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				gg = (byte) ((cancelEnabled >> 8) & 0xff);

				if (outputList [activeCancel + si] < 0xff)
					gg = (byte) ((gg * outputList [activeCancel + si] + 0xff) >> 8);

				if (gg == 0)
					continue;

				rr = (byte) ((fr * gg + 0xff) >> 8);

				r = versionCache [rootContainer + 2 * si];
				a = versionCache [rootContainer + 2 * si + 1];

				aa = (byte) ((r * a + 0xff) >> 8);
				var app = (byte) (0xff - a);
				var app1 = (byte) (255 - gg);
				r = (byte) ((Math.Max (rr * a, aa * gg) + rr * app + aa * app1 + 0xff) >> 8);
				a = (byte) (gg + a - ((gg * a + 0xff) >> 8));
				versionCache [rootContainer + 2 * si] = r;
				versionCache [rootContainer + 2 * si + 1] = a;
			}
		}
	}
}
