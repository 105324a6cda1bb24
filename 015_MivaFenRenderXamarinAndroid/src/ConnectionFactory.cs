/*
 * Blends spans of source pixels into destination buffers in place, with one routine per
 * destination layout: packed 32-bit integers with alpha in the top byte, four-byte pixels with
 * alpha last, two-byte value-plus-alpha pairs, one-byte values and three-byte colors without
 * alpha. Each layout has two overloads, one reading per-pixel source data and one taking a single
 * packed color, and both weight the source by a per-pixel coverage byte read from a mask array at
 * an offset. Source opacity is halved before blending. Where the destination stores alpha, the new
 * alpha is the union of both, and the source weight is divided by it before the channels are
 * mixed.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the AspectQueue blending hooks and has no fields, so one call never depends on
	/// another.
	/// </summary>
	class ConnectionFactory : AspectQueue
	{
		public ConnectionFactory ()
		{

		}

		/// <summary>
		/// Blends containerCache packed pixels from cancelEnabled, starting at outputList, into
		/// versionCache starting at rootContainer, weighting each by the coverage byte at
		/// activeCancel[optionsMap + si]; alpha sits in bits 24 to 31 and the three lower bytes are
		/// blended position by position.
		/// </summary>
		internal override void FreeDialog (int [] versionCache, int rootContainer, int containerCache, int [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte b;
			byte aa, ar, ag, ab;

			double f, fa, fr, fg, fb, fi;

			for (int si = 0; si < containerCache; si++)
			{
				// Scales source alpha by coverage with a rounded shift in int arithmetic, so the
				// product cannot wrap: alpha 255 and coverage 255 give (65025 + 255) >> 8 = 255.
				b = (byte) ((((cancelEnabled [outputList + si] >> 24) & 0xff) * activeCancel [optionsMap + si] + 0xff) >> 8);

				// Halving caps the opacity at 127, so the blend weight f starts at no more than
				// 127/255.
				b /= 2;
				// Zero opacity leaves the pixel as it is; a nonzero value keeps f above zero,
				// which in turn keeps fa above zero for the division below.
				if (b != 0)
				{
					if (b == 0xff)
						versionCache [rootContainer + si] = cancelEnabled [outputList + si];
					else
					{
						// Masking with 0xff is needed because >> on a negative int, which any
						// pixel with alpha 128 or more is, copies the sign bit into the high bits.
						fr = ((cancelEnabled [outputList + si] >> 16) & 0xff);
						fg = ((cancelEnabled [outputList + si] >> 8) & 0xff);
						fb = (cancelEnabled [outputList + si] & 0xff);

						ar = (byte) ((versionCache [rootContainer + si] >> 24) & 0xff);
						ag = (byte) ((versionCache [rootContainer + si] >> 16) & 0xff);
						ab = (byte) ((versionCache [rootContainer + si] >> 8) & 0xff);
						aa = (byte) (versionCache [rootContainer + si] & 0xff);

						f = b / 255.0;
						// For a non-opaque destination the new alpha is the union f + da − da·f,
						// and dividing f by it gives the source's share of that alpha; since fa ≥
						// f, f stays at most 1. Example: destination alpha 0 and f = 127/255 give
						// fa = f, an alpha of about 127 and f = 1, so the source color replaces
						// the destination color.
						if (ar != 0xff)
						{
							fa = ar / 255.0;
							fa = fa + f - fa * f;
							ar = (byte) (fa * 255);
							f /= fa;
						}

						// Each channel is a linear mix truncated by the byte cast; with f between
						// 0 and 1 the mix stays within 0 to 255.
						fi = 1.0 - f;
						aa = (byte) (aa * fi + fb * f);
						ab = (byte) (ab * fi + fg * f);
						ag = (byte) (ag * fi + fr * f);

						// Each channel occupies its own byte, so adding the shifted values builds
						// the packed pixel without carries.
						versionCache [rootContainer + si] = (ar << 24) + (ag << 16) + (ab << 8) + aa;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed color, cancelEnabled, for every pixel, weighted by the mask
		/// bytes in outputList from activeCancel; the color channels are unpacked once before the
		/// loop.
		/// </summary>
		internal override void FreeDialog (int [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r, a, b, c, fl, fr, fg, fb;

			fr = (byte) ((cancelEnabled >> 16) & 0xff);
			fg = (byte) ((cancelEnabled >> 8) & 0xff);
			fb = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				// Only the mask byte changes along the span, so just the coverage-scaled alpha is
				// recomputed per pixel.
				fl = (byte) ((((cancelEnabled >> 24) & 0xff) * outputList [activeCancel + si] + 0xff) >> 8);

				fl /= 2;
				if (fl != 0)
				{
					if (fl == 0xff)
						versionCache [rootContainer + si] = cancelEnabled;
					else
					{
						a = (byte) ((versionCache [rootContainer + si] >> 24) & 0xff);
						r = (byte) ((versionCache [rootContainer + si] >> 16) & 0xff);
						b = (byte) ((versionCache [rootContainer + si] >> 8) & 0xff);
						c = (byte) (versionCache [rootContainer + si] & 0xff);

						double f = fl / 255.0;
						if (a != 0xff)
						{
							double fa = a / 255.0;
							fa = fa + f - fa * f;
							a = (byte) (fa * 255);
							f /= fa;
						}

						double fg1 = 1.0 - f;
						c = (byte) (c * fg1 + fb * f);
						b = (byte) (b * fg1 + fg * f);
						r = (byte) (r * fg1 + fr * f);

						versionCache [rootContainer + si] = (a << 24) + (r << 16) + (b << 8) + c;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte pixels on both sides, at 4 * si from their offsets, with alpha in the fourth
		/// byte; pixels whose coverage byte is zero are skipped before any channel is read.
		/// </summary>
		internal override void FreeDialog (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte r, g, b, a, aa;
			double f, fa, fr, fg, fb, fi;
			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				aa = cancelEnabled [outputList + 4 * si + 3];
				aa /= 2;
				if (aa != 0)
				{
					fr = cancelEnabled [outputList + 4 * si];
					fg = cancelEnabled [outputList + 4 * si + 1];
					fb = cancelEnabled [outputList + 4 * si + 2];

					r = versionCache [rootContainer + 4 * si];
					g = versionCache [rootContainer + 4 * si + 1];
					b = versionCache [rootContainer + 4 * si + 2];
					a = versionCache [rootContainer + 4 * si + 3];

					// Coverage and halved alpha form one weight: coverage 255 and alpha 255,
					// halved to 127, give 255 · 127 / 255 / 255 ≈ 0.498.
					f = activeCancel [optionsMap + si] * aa / 255.0 / 255.0;
					if (a != 0xff)
					{
						fa = a / 255.0;
						fa = fa + f - fa * f;
						a = (byte) (fa * 255);
						f /= fa;
					}

					fi = 1.0 - f;

					b = (byte) (b * fi + fb * f);
					g = (byte) (g * fi + fg * f);
					r = (byte) (r * fi + fr * f);

					versionCache [rootContainer + 4 * si] = r;
					versionCache [rootContainer + 4 * si + 1] = g;
					versionCache [rootContainer + 4 * si + 2] = b;
					versionCache [rootContainer + 4 * si + 3] = a;
				}
			}
		}

		/// <summary>
		/// Solid color into four-byte pixels; here the alpha is halved before the coverage scaling
		/// rather than after it.
		/// </summary>
		internal override void FreeDialog (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r, g, b, a, al, fr, fg, fb;

			fr = (byte) ((cancelEnabled >> 16) & 0xff);
			fg = (byte) ((cancelEnabled >> 8) & 0xff);
			fb = (byte) ((cancelEnabled) & 0xff);

			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				al = (byte) ((cancelEnabled >> 24) & 0xff);
				al /= 2;
				if (al != 0)
				{
					// Example: alpha 255 halves to 127, and coverage 128 gives (127 · 128 + 255)
					// >> 8 = 16511 >> 8 = 64. Since al and the coverage are both at least 1 here,
					// the shift never rounds the result to zero.
					al = (byte) ((al * outputList [activeCancel + si] + 0xff) >> 8);
					if (al == 0xff)
					{
						versionCache [rootContainer + 4 * si] = fr;
						versionCache [rootContainer + 4 * si + 1] = fg;
						versionCache [rootContainer + 4 * si + 2] = fb;
						versionCache [rootContainer + 4 * si + 3] = al;
					}
					else
					{
						r = versionCache [rootContainer + 4 * si];
						g = versionCache [rootContainer + 4 * si + 1];
						b = versionCache [rootContainer + 4 * si + 2];
						a = versionCache [rootContainer + 4 * si + 3];

						double f = al / 255.0;
						if (a != 0xff)
						{
							double fa = a / 255.0;
							fa = fa + f - fa * f;
							a = (byte) (fa * 255);
							f /= fa;
						}

						double fi = 1.0 - f;

						b = (byte) (b * fi + fb * f);
						g = (byte) (g * fi + fg * f);
						r = (byte) (r * fi + fr * f);

						versionCache [rootContainer + 4 * si] = r;
						versionCache [rootContainer + 4 * si + 1] = g;
						versionCache [rootContainer + 4 * si + 2] = b;
						versionCache [rootContainer + 4 * si + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination pixels take two-byte source pairs, value first and alpha second;
		/// with no destination alpha the result is a plain interpolation and only the value byte is
		/// written.
		/// </summary>
		internal override void OpenNode (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte r, a, fa;
			double f, fr;
			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				a = cancelEnabled [outputList + 2 * si + 1];
				a /= 2;
				if (a != 0)
				{
					fa = cancelEnabled [outputList + 2 * si];
					r = versionCache [rootContainer + si];

					// Coverage 128 with alpha 200, halved to 100, gives f = 12800 / 65025 ≈ 0.197.
					f = activeCancel [optionsMap + si] * a / 255.0 / 255.0;
					fr = 1.0 - f;

					r = (byte) (r * fr + fa * f);

					versionCache [rootContainer + si] = r;
				}
			}
		}

		/// <summary>
		/// Solid variant: bits 8 to 15 of cancelEnabled are the alpha and bits 0 to 7 the value;
		/// the alpha is halved once outside the loop.
		/// </summary>
		internal override void OpenNode (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r;

			byte fa = (byte) ((cancelEnabled >> 8) & 0xff);
			byte fg = (byte) ((cancelEnabled) & 0xff);

			fa /= 2;
			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				// fa is fixed for the whole span, so a zero alpha leaves every pixel unchanged.
				if (fa != 0)
				{
					r = versionCache [rootContainer + si];

					double f = outputList [activeCancel + si] * fa / 255.0 / 255.0;
					double fr1 = 1.0 - f;

					r = (byte) (r * fr1 + fg * f);

					versionCache [rootContainer + si] = r;
				}
			}
		}

		/// <summary>
		/// Two-byte pixels, value then alpha, on both sides; the destination alpha is updated with
		/// the same union rule as the four-byte routines, and the value byte is mixed with the
		/// divided weight.
		/// </summary>
		internal override void NavigateMenuItem (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte r, a, b, fa;
			double f, fr;
			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				b = cancelEnabled [outputList + 2 * si + 1];
				b /= 2;
				if (b != 0)
				{
					fa = cancelEnabled [outputList + 2 * si];
					r = versionCache [rootContainer + 2 * si];
					a = versionCache [rootContainer + 2 * si + 1];

					f = activeCancel [optionsMap + si] * b / 255.0 / 255.0;
					if (a != 0xff)
					{
						fr = a / 255.0;
						fr = fr + f - fr * f;
						a = (byte) (fr * 255);
						f /= fr;
					}

					fr = 1.0 - f;

					r = (byte) (r * fr + fa * f);

					versionCache [rootContainer + 2 * si] = r;
					versionCache [rootContainer + 2 * si + 1] = a;
				}
			}
		}

		/// <summary>
		/// Solid variant of the two-byte blend, with alpha in bits 8 to 15 and value in bits 0 to 7
		/// of cancelEnabled.
		/// </summary>
		internal override void NavigateMenuItem (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r, a;

			byte fa = (byte) ((cancelEnabled >> 8) & 0xff);
			byte fg = (byte) ((cancelEnabled) & 0xff);

			fa /= 2;
			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				if (fa != 0)
				{
					r = versionCache [rootContainer + 2 * si];
					a = versionCache [rootContainer + 2 * si + 1];

					double f = outputList [activeCancel + si] * fa / 255.0 / 255.0;
					if (a != 0xff)
					{
						double fr1 = a / 255.0;
						fr1 = fr1 + f - fr1 * f;
						a = (byte) (fr1 * 255);
						f /= fr1;
					}

					double fr = 1.0 - f;

					r = (byte) (r * fr + fg * f);
					versionCache [rootContainer + 2 * si] = r;
					versionCache [rootContainer + 2 * si + 1] = a;
				}
			}
		}

		/// <summary>
		/// Three-byte destination pixels with no alpha take four-byte source pixels; the source's
		/// fourth byte only weights the blend and is never stored.
		/// </summary>
		internal override void OrderMenuItem (byte [] versionCache, int rootContainer, int containerCache, byte [] cancelEnabled, int outputList, byte [] activeCancel, int optionsMap)
		{
			byte r, g, b, fl, fr, fg, fb;
			double f, fa;
			for (int si = 0; si < containerCache; si++)
			{
				if (activeCancel [optionsMap + si] == 0)
					continue;

				fl = cancelEnabled [outputList + 4 * si + 3];

				fl /= 2;
				if (fl != 0)
				{
					fr = cancelEnabled [outputList + 4 * si];
					fg = cancelEnabled [outputList + 4 * si + 1];
					fb = cancelEnabled [outputList + 4 * si + 2];

					r = versionCache [rootContainer + 3 * si];
					g = versionCache [rootContainer + 3 * si + 1];
					b = versionCache [rootContainer + 3 * si + 2];

					f = activeCancel [optionsMap + si] * fl / 255.0 / 255.0;
					fa = 1.0 - f;

					b = (byte) (b * fa + fb * f);
					g = (byte) (g * fa + fg * f);
					r = (byte) (r * fa + fr * f);

					versionCache [rootContainer + 3 * si] = r;
					versionCache [rootContainer + 3 * si + 1] = g;
					versionCache [rootContainer + 3 * si + 2] = b;
				}
			}
		}

		/// <summary>
		/// Solid color into three-byte pixels; all four channels are unpacked and the alpha halved
		/// once before the loop.
		/// </summary>
		internal override void OrderMenuItem (byte [] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte [] outputList, int activeCancel)
		{
			byte r, g, b;

			byte fl = (byte) ((cancelEnabled >> 24) & 0xff);
			byte fr = (byte) ((cancelEnabled >> 16) & 0xff);
			byte fg = (byte) ((cancelEnabled >> 8) & 0xff);
			byte fb = (byte) ((cancelEnabled) & 0xff);

			fl /= 2;
			for (int si = 0; si < containerCache; si++)
			{
				if (outputList [activeCancel + si] == 0)
					continue;

				if (fl != 0)
				{
					r = versionCache [rootContainer + 3 * si];
					g = versionCache [rootContainer + 3 * si + 1];
					b = versionCache [rootContainer + 3 * si + 2];

					double f = outputList [activeCancel + si] * fl / 255.0 / 255.0;
					double fa = 1.0 - f;

					b = (byte) (b * fa + fb * f);
					g = (byte) (g * fa + fg * f);
					r = (byte) (r * fa + fr * f);

					versionCache [rootContainer + 3 * si] = r;
					versionCache [rootContainer + 3 * si + 1] = g;
					versionCache [rootContainer + 3 * si + 2] = b;
				}
			}
		}
	}
}
