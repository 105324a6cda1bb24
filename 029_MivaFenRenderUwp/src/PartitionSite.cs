/*
 * Composites a source row onto a destination row in place, pixel by pixel under a byte coverage
 * mask, with integer arithmetic that keeps the larger of the premultiplied source and destination
 * contributions per channel and adds each side's uncovered part. Each pixel layout has one
 * overload taking a source array and one taking a single packed color: SelectNode handles
 * four-channel pixels, JoinBookmark three-byte pixels treated as opaque, ShowSymbol one-byte gray,
 * and ToggleAction two-byte gray plus alpha. Every method skips a zero mask byte, scales the
 * source alpha by the mask, skips a zero alpha, premultiplies, blends and writes back.
 */
using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Each overload reads length bytes of m from m_offset and touches length pixels of dst (and of
	/// b when it is an array) from their offsets, so the arrays must hold that many past the
	/// offsets.
	/// </summary>
	class PartitionSite : DialogType
	{
		public PartitionSite()
		{
		}

		/// <summary>
		/// Blends length packed 32-bit pixels (alpha in bits 24–31, then red, green, blue) from b
		/// into dst; the result is divided back by the composite alpha before packing, so dst stays
		/// in straight-alpha form.
		/// </summary>
		internal override void SelectNode(int[] dst, int dst_offset, int length, int[] b, int b_offset, byte[] m, int m_offset)
		{
			int i;
			byte a, r, g, bb, fa, fr, fg, fb, cr, cg, cb;
			byte ar, ag, ab, inv_aa;
			for (i = 0; i < length; i++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (m[m_offset + i] != 0)
				{
					fa = (byte)(((b[b_offset + i] >> 24) & 0xff));
					fr = (byte)(((b[b_offset + i] >> 16) & 0xff));
					fg = (byte)(((b[b_offset + i] >> 8) & 0xff));
					fb = (byte)(((b[b_offset + i]) & 0xff));

					// Mask 255 means full coverage, so scaling is skipped; otherwise alpha becomes
					// (fa*m+255)>>8, e.g. fa 255 and m 128 give 32895>>8 = 128.
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);

					// Skipping zero alpha also keeps the composite alpha computed below at least
					// 1, so the divisions by a never divide by zero.
					if (fa != 0)
					{
						// Premultiply with a +255 bias before the shift: fr 200 at fa 128 gives
						// (25600+255)>>8 = 100.
						cr = (byte)((fr * fa + 0xff) >> 8);
						cg = (byte)((fg * fa + 0xff) >> 8);
						cb = (byte)((fb * fa + 0xff) >> 8);
						a = (byte)((dst[dst_offset + i] >> 24) & 0xff);
						r = (byte)((dst[dst_offset + i] >> 16) & 0xff);
						g = (byte)((dst[dst_offset + i] >> 8) & 0xff);
						bb = (byte)(dst[dst_offset + i] & 0xff);
						// The destination is stored straight, so its channels are premultiplied by
						// its own alpha before blending.
						ar = (byte)((r * a + 0xff) >> 8);
						ag = (byte)((g * a + 0xff) >> 8);
						ab = (byte)((bb * a + 0xff) >> 8);
						inv_aa = (byte)(0xff - a);
						byte inv_fa = (byte)(0xff - fa);
						// Because + binds tighter than >>, the whole sum plus 255 is shifted; the
						// result is the lighten-style max(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa) on
						// premultiplied values.
						r = (byte)(Math.Max(cr * a, ar * fa) + cr * inv_aa + ar * inv_fa + 0xff >> 8);
						g = (byte)(Math.Max(cg * a, ag * fa) + cg * inv_aa + ag * inv_fa + 0xff >> 8);
						bb = (byte)(Math.Max(cb * a, ab * fa) + cb * inv_aa + ab * inv_fa + 0xff >> 8);
						// Union of coverages, Sa + Da − Sa·Da: fa 128 over a 128 gives 128 + 128 −
						// 64 = 192.
						a = (byte)(fa + a - ((fa * a + 0xff) >> 8));
						// Divides the new alpha out to return to straight color; Min caps channels
						// where the rounded premultiplied value exceeds a.
						r = (byte)System.Math.Min(0xff, r * 0xff / a);
						g = (byte)System.Math.Min(0xff, g * 0xff / a);
						bb = (byte)System.Math.Min(0xff, bb * 0xff / a);
						// When a is 128 or more the packed int is negative, which still carries
						// the intended bit pattern.
						dst[dst_offset + i] = (a << 24) + (r << 16) + (g << 8) + bb;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but every pixel uses the one packed color b, whose
		/// color channels are unpacked once before the loop.
		/// </summary>
		internal override void SelectNode(int[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			int i;
			byte a, r, g, bb, fr, fg, fb, fa;
			byte cr, cg, cb;
			byte ar, ag, ab, inv_aa;
			fr = (byte)((b >> 16) & 0xff);
			fg = (byte)((b >> 8) & 0xff);
			fb = (byte)(b & 0xff);
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					// Source alpha is re-read from b on each pixel because the mask scaling below
					// overwrites fa.
					fa = (byte)((b >> 24) & 0xff);
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);

					if (fa != 0)
					{
						cr = (byte)((fr * fa + 0xff) >> 8);
						cg = (byte)((fg * fa + 0xff) >> 8);
						cb = (byte)((fb * fa + 0xff) >> 8);
						a = (byte)((dst[dst_offset + i] >> 24) & 0xff);
						r = (byte)((dst[dst_offset + i] >> 16) & 0xff);
						g = (byte)((dst[dst_offset + i] >> 8) & 0xff);
						bb = (byte)(dst[dst_offset + i] & 0xff);
						ar = (byte)((r * a + 0xff) >> 8);
						ag = (byte)((g * a + 0xff) >> 8);
						ab = (byte)((bb * a + 0xff) >> 8);
						inv_aa = (byte)(0xff - a);
						byte inv_fa = (byte)(0xff - fa);
						r = (byte)(Math.Max(cr * a, ar * fa) + cr * inv_aa + ar * inv_fa + 0xff >> 8);
						g = (byte)(Math.Max(cg * a, ag * fa) + cg * inv_aa + ag * inv_fa + 0xff >> 8);
						bb = (byte)(Math.Max(cb * a, ab * fa) + cb * inv_aa + ab * inv_fa + 0xff >> 8);
						a = (byte)(fa + a - ((fa * a + 0xff) >> 8));
						r = (byte)System.Math.Min(0xff, r * 0xff / a);
						g = (byte)System.Math.Min(0xff, g * 0xff / a);
						bb = (byte)System.Math.Min(0xff, bb * 0xff / a);
						dst[dst_offset + i] = (a << 24) + (r << 16) + (g << 8) + bb;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form of the four-channel blend: b and dst both hold four bytes per pixel in
		/// blue, green, red, alpha order, so pixel i starts at offset 4*i.
		/// </summary>
		internal override void SelectNode(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
		{
			int i;
			byte a, r, g, bb, fa, fr, fg, fb, cr, cg, cb;
			byte ar, ag, ab, inv_aa;
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fb = b[b_offset + 4 * i + 0];
					fg = b[b_offset + 4 * i + 1];
					fr = b[b_offset + 4 * i + 2];
					fa = b[b_offset + 4 * i + 3];
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);
					if (fa != 0)
					{
						cb = (byte)((fb * fa + 0xff) >> 8);
						cg = (byte)((fg * fa + 0xff) >> 8);
						cr = (byte)((fr * fa + 0xff) >> 8);
						bb = dst[dst_offset + 4 * i + 0];
						g = dst[dst_offset + 4 * i + 1];
						r = dst[dst_offset + 4 * i + 2];
						a = dst[dst_offset + 4 * i + 3];
						ab = (byte)((bb * a + 0xff) >> 8);
						ag = (byte)((g * a + 0xff) >> 8);
						ar = (byte)((r * a + 0xff) >> 8);
						inv_aa = (byte)(0xff - a);
						byte inv_fa = (byte)(0xff - fa);
						bb = (byte)(Math.Max(cb * a, ab * fa) + cb * inv_aa + ab * inv_fa + 0xff >> 8);
						g = (byte)(Math.Max(cg * a, ag * fa) + cg * inv_aa + ag * inv_fa + 0xff >> 8);
						r = (byte)(Math.Max(cr * a, ar * fa) + cr * inv_aa + ar * inv_fa + 0xff >> 8);
						a = (byte)(fa + a - ((fa * a + 0xff) >> 8));
						bb = (byte)System.Math.Min(0xff, bb * 0xff / a);
						g = (byte)System.Math.Min(0xff, g * 0xff / a);
						r = (byte)System.Math.Min(0xff, r * 0xff / a);
						dst[dst_offset + 4 * i + 0] = bb;
						dst[dst_offset + 4 * i + 1] = g;
						dst[dst_offset + 4 * i + 2] = r;
						dst[dst_offset + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form on four-byte pixels; here destination byte 0 is read and written as red
		/// and byte 2 as blue, paired with b's bits 16–23 and 0–7, unlike the blue-first order of
		/// the array overload.
		/// </summary>
		internal override void SelectNode(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			int i;
			byte a, r, g, bb, fa, fr, fg, fb, cr, cg, cb;
			byte ar, ag, ab, inv_aa;
			fr = (byte)((b >> 16) & 0xff);
			fg = (byte)((b >> 8) & 0xff);
			fb = (byte)(b & 0xff);
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fa = (byte)((b >> 24) & 0xff);
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);
					if (fa != 0)
					{
						cr = (byte)((fr * fa + 0xff) >> 8);
						cg = (byte)((fg * fa + 0xff) >> 8);
						cb = (byte)((fb * fa + 0xff) >> 8);
						r = dst[dst_offset + 4 * i + 0];
						g = dst[dst_offset + 4 * i + 1];
						bb = dst[dst_offset + 4 * i + 2];
						a = dst[dst_offset + 4 * i + 3];
						ar = (byte)((r * a + 0xff) >> 8);
						ag = (byte)((g * a + 0xff) >> 8);
						ab = (byte)((bb * a + 0xff) >> 8);
						inv_aa = (byte)(0xff - a);
						byte inv_fa = (byte)(0xff - fa);
						r = (byte)(Math.Max(cr * a, ar * fa) + cr * inv_aa + ar * inv_fa + 0xff >> 8);
						g = (byte)(Math.Max(cg * a, ag * fa) + cg * inv_aa + ag * inv_fa + 0xff >> 8);
						bb = (byte)(Math.Max(cb * a, ab * fa) + cb * inv_aa + ab * inv_fa + 0xff >> 8);
						a = (byte)(fa + a - ((fa * a + 0xff) >> 8));
						r = (byte)System.Math.Min(0xff, r * 0xff / a);
						g = (byte)System.Math.Min(0xff, g * 0xff / a);
						bb = (byte)System.Math.Min(0xff, bb * 0xff / a);
						dst[dst_offset + 4 * i + 0] = r;
						dst[dst_offset + 4 * i + 1] = g;
						dst[dst_offset + 4 * i + 2] = bb;
						dst[dst_offset + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte source pixels (blue, green, red, alpha) onto three-byte destination
		/// pixels that carry no alpha; ga fixes destination alpha at 255, so no alpha is stored and
		/// nothing is divided back out.
		/// </summary>
		internal override void JoinBookmark(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
		{
			byte ga = 0xff;
			int i;
			byte gb, gg, gr, gfa, gfb, gfg, gfr, gcb, gcg, gcr;
			byte gab, gag, gar, inv_gaa;
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					gfb = b[b_offset + 4 * i + 0];
					gfg = b[b_offset + 4 * i + 1];
					gfr = b[b_offset + 4 * i + 2];
					gfa = b[b_offset + 4 * i + 3];
					if (m[m_offset + i] < 0xff)
						gfa = (byte)((gfa * m[m_offset + i] + 0xff) >> 8);
					if (gfa != 0)
					{
						gcb = (byte)((gfb * gfa + 0xff) >> 8);
						gcg = (byte)((gfg * gfa + 0xff) >> 8);
						gcr = (byte)((gfr * gfa + 0xff) >> 8);
						gb = dst[dst_offset + 3 * i + 0];
						gg = dst[dst_offset + 3 * i + 1];
						gr = dst[dst_offset + 3 * i + 2];
						// With ga 255, (gb*255+255)>>8 equals gb for every byte value, e.g. 100
						// gives 25755>>8 = 100, so this premultiply leaves the destination
						// unchanged.
						gab = (byte)((gb * ga + 0xff) >> 8);
						gag = (byte)((gg * ga + 0xff) >> 8);
						gar = (byte)((gr * ga + 0xff) >> 8);
						// inv_gaa is 0, so the source-only term drops out and each channel becomes
						// max(Sc·255, Dc·Sa) + Dc·(1−Sa), shifted by 8.
						inv_gaa = (byte)(0xff - ga);
						byte inv_gfa = (byte)(0xff - gfa);
						dst[dst_offset + 3 * i + 0] = (byte)(Math.Max(gcb * ga, gab * gfa) + gcb * inv_gaa + gab * inv_gfa + 0xff >> 8);
						dst[dst_offset + 3 * i + 1] = (byte)(Math.Max(gcg * ga, gag * gfa) + gcg * inv_gaa + gag * inv_gfa + 0xff >> 8);
						dst[dst_offset + 3 * i + 2] = (byte)(Math.Max(gcr * ga, gar * gfa) + gcr * inv_gaa + gar * inv_gfa + 0xff >> 8);
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form on three-byte pixels; destination byte 0 is taken as red here, while
		/// the array overload treats it as blue.
		/// </summary>
		internal override void JoinBookmark(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			byte ga = 0xff;
			int i;
			byte gb, gg, gr, gfa, gcb, gcg, gcr, gfr, gfg, gfb;
			byte gab, gag, gar, inv_gaa;
			gfr = (byte)((b >> 16) & 0xff);
			gfg = (byte)((b >> 8) & 0xff);
			gfb = (byte)(b & 0xff);
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					gfa = (byte)((b >> 24) & 0xff);
					if (m[m_offset + i] < 0xff)
						gfa = (byte)((gfa * m[m_offset + i] + 0xff) >> 8);
					if (gfa != 0)
					{
						gcr = (byte)((gfr * gfa + 0xff) >> 8);
						gcg = (byte)((gfg * gfa + 0xff) >> 8);
						gcb = (byte)((gfb * gfa + 0xff) >> 8);
						gr = dst[dst_offset + 3 * i + 0];
						gg = dst[dst_offset + 3 * i + 1];
						gb = dst[dst_offset + 3 * i + 2];
						gar = (byte)((gr * ga + 0xff) >> 8);
						gag = (byte)((gg * ga + 0xff) >> 8);
						gab = (byte)((gb * ga + 0xff) >> 8);
						inv_gaa = (byte)(0xff - ga);
						byte inv_gfa = (byte)(0xff - gfa);
						dst[dst_offset + 3 * i + 0] = (byte)(Math.Max(gcr * ga, gar * gfa) + gcr * inv_gaa + gar * inv_gfa + 0xff >> 8);
						dst[dst_offset + 3 * i + 1] = (byte)(Math.Max(gcg * ga, gag * gfa) + gcg * inv_gaa + gag * inv_gfa + 0xff >> 8);
						dst[dst_offset + 3 * i + 2] = (byte)(Math.Max(gcb * ga, gab * gfa) + gcb * inv_gaa + gab * inv_gfa + 0xff >> 8);
					}
				}
			}
		}

		/// <summary>
		/// Gray form: dst holds one opaque byte per pixel, and b holds two bytes per pixel, the
		/// value at 2*i and its alpha at 2*i+1.
		/// </summary>
		internal override void ShowSymbol(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
		{
			byte ga = 0xff;
			int i;
			byte fa, fc;
			byte gb, gcc;
			byte gaa, inv_gaa;
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fc = b[b_offset + 2 * i + 0];
					fa = (byte)((b[b_offset + 2 * i + 1] & 0xff));
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);
					if (fa != 0)
					{
						gcc = (byte)((fc * fa + 0xff) >> 8);
						gb = dst[dst_offset + i];
						gaa = (byte)((gb * ga + 0xff) >> 8);
						inv_gaa = (byte)(0xff - ga);
						byte inv_fa = (byte)(0xff - fa);
						dst[dst_offset + i] = (byte)(Math.Max(gcc * ga, gaa * fa) + gcc * inv_gaa + gaa * inv_fa + 0xff >> 8);
					}
				}
			}
		}

		/// <summary>
		/// Solid gray: the low byte of b is the value and bits 8–15 its alpha; higher bits are
		/// ignored.
		/// </summary>
		internal override void ShowSymbol(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			byte ga = 0xff;
			int i;
			byte fa, fc;
			byte gb, gcc;
			byte gaa, inv_gaa;
			fc = (byte)(((b)) & 0xff);
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fa = (byte)(b >> 8 & 0xff);
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);
					if (fa != 0)
					{
						gcc = (byte)((fc * fa + 0xff) >> 8);
						gb = dst[dst_offset + i];
						gaa = (byte)((gb * ga + 0xff) >> 8);
						inv_gaa = (byte)(0xff - ga);
						byte inv_fa = (byte)(0xff - fa);
						dst[dst_offset + i] = (byte)(Math.Max(gcc * ga, gaa * fa) + gcc * inv_gaa + gaa * inv_fa + 0xff >> 8);
					}
				}
			}
		}

		/// <summary>
		/// Gray-with-alpha form: dst and b both hold a value byte then an alpha byte per pixel, and
		/// the destination alpha takes part in the blend and is updated.
		/// </summary>
		internal override void ToggleAction(byte[] dst, int dst_offset, int length, byte[] b, int b_offset, byte[] m, int m_offset)
		{
			int i;
			byte a;
			byte fa, fc;
			byte gb, gcc;
			byte aa, inv_aa;
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fc = b[b_offset + 2 * i + 0];
					fa = (byte)((b[b_offset + 2 * i + 1] & 0xff));
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);
					if (fa != 0)
					{
						gcc = (byte)((fc * fa + 0xff) >> 8);
						gb = dst[dst_offset + 2 * i + 0];
						a = dst[dst_offset + 2 * i + 1];
						aa = (byte)((gb * a + 0xff) >> 8);
						inv_aa = (byte)(0xff - a);
						byte inv_fa = (byte)(0xff - fa);
						// Unlike SelectNode, the blended value is stored without dividing by the
						// new alpha.
						gb = (byte)(Math.Max(gcc * a, aa * fa) + gcc * inv_aa + aa * inv_fa + 0xff >> 8);
						a = (byte)(fa + a - ((fa * a + 0xff) >> 8));
						dst[dst_offset + 2 * i + 0] = gb;
						dst[dst_offset + 2 * i + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color variant: b's low byte is the value and bits 8–15 its alpha, which is read
		/// again each pixel because mask scaling overwrites fa.
		/// </summary>
		internal override void ToggleAction(byte[] dst, int dst_offset, int length, int b, byte[] m, int m_offset)
		{
			int i;
			byte a;
			byte fa, fc;
			byte gb, gcc;
			byte aa, inv_aa;
			fc = (byte)(((b)) & 0xff);
			for (i = 0; i < length; i++)
			{
				if (m[m_offset + i] != 0)
				{
					fa = (byte)(b >> 8 & 0xff);
					if (m[m_offset + i] < 0xff)
						fa = (byte)((fa * m[m_offset + i] + 0xff) >> 8);
					if (fa != 0)
					{
						gcc = (byte)((fc * fa + 0xff) >> 8);
						gb = dst[dst_offset + 2 * i + 0];
						a = dst[dst_offset + 2 * i + 1];
						aa = (byte)((gb * a + 0xff) >> 8);
						inv_aa = (byte)(0xff - a);
						byte inv_fa = (byte)(0xff - fa);
						gb = (byte)(Math.Max(gcc * a, aa * fa) + gcc * inv_aa + aa * inv_fa + 0xff >> 8);
						a = (byte)(fa + a - ((fa * a + 0xff) >> 8));
						dst[dst_offset + 2 * i + 0] = gb;
						dst[dst_offset + 2 * i + 1] = a;
					}
				}
			}
		}
	}
}
