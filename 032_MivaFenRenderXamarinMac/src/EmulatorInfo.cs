/*
 * Blends source pixels into a destination buffer run by run, with one override for each pixel
 * layout: packed 32-bit ints, 4-byte and 3-byte byte runs, and single-byte channels. A coverage
 * byte gates each pixel and scales the source before blending, and zero coverage or zero scaled
 * source alpha leaves the destination pixel untouched. Colour channels combine by the
 * premultiplied darken formula, min(s·Da, d·Sa) + s·(255−Da) + d·(255−Sa), rounded by adding 255
 * and shifting right by 8. Channels pair by their position in the pixel, not by their variable
 * names.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	class EmulatorInfo : FunctionLoader
	{
		public EmulatorInfo() : base()
		{
		}
		/// <summary>
		/// Int-to-int variant: both buffers hold one packed pixel per element with alpha in the top
		/// byte, and source pixel i lines up with destination pixel i, each counted from its own
		/// start index.
		/// </summary>
		internal override void OpenAssembly(int[] r, int ro, int w, int[] v, int vo, byte[] c, int co)
		{
			byte sa, ba, ga, ra, sv, bv, gv, rv, ca;
			for (int i = 0; i < w; i++)
			{
				ca = c[co + i];
				if (ca != 0)
				{
					sv = (byte)(v[vo + i] >> 24 & 0xff);
					rv = (byte)(v[vo + i] >> 16 & 0xff);
					gv = (byte)(v[vo + i] >> 8 & 0xff);
					bv = (byte)(v[vo + i] & 0xff);
					// Partial coverage scales every source channel, so 200 at coverage 128 gives
					// (25600 + 255) >> 8 = 100; at full coverage 255 the multiply is skipped and
					// the values stay exact.
					if (ca < 255)
					{
						rv = (byte)((rv * ca + 0xff) >> 8);
						gv = (byte)((gv * ca + 0xff) >> 8);
						bv = (byte)((bv * ca + 0xff) >> 8);
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						sa = (byte)(r[ro + i]>>24 & 0xff);
						ba = (byte)(r[ro + i]>>16 & 0xff);
						ga = (byte)(r[ro + i]>>8 & 0xff);
						ra = (byte)(r[ro + i] & 0xff);
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						// Example with an opaque destination (sa 255, smsa 0) and sv 128 (smsv
						// 127), source 100 over destination 200: min(25500, 25600) + 0 + 25400 +
						// 255 = 51155, which shifts down to 199.
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						ga = (byte)(((System.Math.Min(gv * sa, ga * sv)) + (gv * smsa) + (ga * smsv) + 0xff) >> 8);
						ra = (byte)(((System.Math.Min(bv * sa, ra * sv)) + (bv * smsa) + (ra * smsv) + 0xff) >> 8);
						// Result alpha is the union sv + sa − sv·sa/255, and the shift binds after
						// the addition; with sv 128 over sa 255 it is 128 + 255 − ((32640 + 255)
						// >> 8 = 128) = 255, so an opaque destination stays opaque.
						sa = (byte)(sv + sa - (sv * sa + 0xff >> 8));
						// Repacks the pixel in the same bit order it was read, with alpha in bits
						// 24–31.
						r[ro + i] = sa<<24|ba<<16|ga<<8|ra;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but with one constant packed colour for every pixel, so only the coverage
		/// varies across the run.
		/// </summary>
		internal override void OpenAssembly(int[] r, int ro, int w, int v, byte[] c, int co)
		{
			byte sa, ba, ga, ra, sv, bv, gv, rv, ca;
			for (int i = 0; i < w; i++)
			{
				ca = c[co + i];
				if (ca != 0)
				{
					sv = (byte)(v >> 24 & 0xff);
					rv = (byte)(v >> 16 & 0xff);
					gv = (byte)(v >> 8 & 0xff);
					bv = (byte)(v & 0xff);
					if (ca < 255)
					{
						rv = (byte)((rv * ca + 0xff) >> 8);
						gv = (byte)((gv * ca + 0xff) >> 8);
						bv = (byte)((bv * ca + 0xff) >> 8);
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						sa = (byte)(r[ro + i]>>24 & 0xff);
						ba = (byte)(r[ro + i]>>16 & 0xff);
						ga = (byte)(r[ro + i]>>8 & 0xff);
						ra = (byte)(r[ro + i] & 0xff);
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						ga = (byte)(((System.Math.Min(gv * sa, ga * sv)) + (gv * smsa) + (ga * smsv) + 0xff) >> 8);
						ra = (byte)(((System.Math.Min(bv * sa, ra * sv)) + (bv * smsa) + (ra * smsv) + 0xff) >> 8);
						sa = (byte)(sv + sa - (sv * sa + 0xff >> 8));
						r[ro + i] = sa<<24|ba<<16|ga<<8|ra;
						
					}
				}
			}
		}
		
		/// <summary>
		/// Byte-buffer variant: source and destination both use four bytes per pixel with alpha in
		/// the fourth byte, so pixel i starts at offset + 4·i.
		/// </summary>
		internal override void OpenAssembly(byte[] r, int ro, int w, byte[] v, int vo, byte[] c, int co)
		{
			byte sa, ba, ga, ra, sv, bv, gv, rv, ca;
			for (int i = 0; i < w; i++)
			{
				ca = c[co + i];
				if (ca != 0)
				{
					rv = v[vo + 4 * i];
					gv = v[vo + 4 * i + 1];
					bv = v[vo + 4 * i + 2];
					sv = v[vo + 4 * i + 3];
					if (ca < 255)
					{
						rv = (byte)((rv * ca + 0xff) >> 8);
						gv = (byte)((gv * ca + 0xff) >> 8);
						bv = (byte)((bv * ca + 0xff) >> 8);
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						ba = r[ro + 4 * i];
						ga = r[ro + 4 * i + 1];
						ra = r[ro + 4 * i + 2];
						sa = r[ro + 4 * i + 3];
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						ga = (byte)(((System.Math.Min(gv * sa, ga * sv)) + (gv * smsa) + (ga * smsv) + 0xff) >> 8);
						ra = (byte)(((System.Math.Min(bv * sa, ra * sv)) + (bv * smsa) + (ra * smsv) + 0xff) >> 8);
						sa = (byte)(sv + sa - (sv * sa + 0xff >> 8));
						r[ro + 4 * i] = ba;
						r[ro + 4 * i + 1] = ga;
						r[ro + 4 * i + 2] = ra;
						r[ro + 4 * i + 3] = sa;
						
					}
				}
			}
		}

		/// <summary>
		/// Constant packed colour blended into a 4-byte destination: bits 16–23 of the int pair
		/// with the destination's first byte, and bits 0–7 pair with its third byte.
		/// </summary>
		internal override void OpenAssembly(byte[] r, int ro, int w, int v, byte[] c, int co)
		{
			byte sa, ba, ga, ra, sv, bv, gv, rv, ca;
			for (int i = 0; i < w; i++)
			{
				ca = c[co + i];
				if (ca != 0)
				{
					sv = (byte)(v >> 24 & 0xff);
					rv = (byte)(v >> 16 & 0xff);
					gv = (byte)(v >> 8 & 0xff);
					bv = (byte)(v & 0xff);
					if (ca < 255)
					{
						rv = (byte)((rv * ca + 0xff) >> 8);
						gv = (byte)((gv * ca + 0xff) >> 8);
						bv = (byte)((bv * ca + 0xff) >> 8);
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						ba = r[ro + 4 * i];
						ga = r[ro + 4 * i + 1];
						ra = r[ro + 4 * i + 2];
						sa = r[ro + 4 * i + 3];
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						ga = (byte)(((System.Math.Min(gv * sa, ga * sv)) + (gv * smsa) + (ga * smsv) + 0xff) >> 8);
						ra = (byte)(((System.Math.Min(bv * sa, ra * sv)) + (bv * smsa) + (ra * smsv) + 0xff) >> 8);
						sa = (byte)(sv + sa - (sv * sa + 0xff >> 8));
						r[ro + 4 * i] = ba;
						r[ro + 4 * i + 1] = ga;
						r[ro + 4 * i + 2] = ra;
						r[ro + 4 * i + 3] = sa;
						
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes per pixel and no alpha, so it is treated as opaque: sa
		/// is fixed at 255, smsa becomes 0, each channel becomes min(s·255, d·sv) + d·(255 − sv),
		/// and no alpha is written back.
		/// </summary>
		internal override void CheckResource(byte[] r, int ro, int w, byte[] v, int vo, byte[] c, int co)
		{
			byte sa, ba, ga, ra, sv, bv, gv, rv, ca;
			for (int i = 0; i < w; i++)
			{
				ca = c[co + i];
				if (ca != 0)
				{
					rv = v[vo + 4 * i];
					gv = v[vo + 4 * i + 1];
					bv = v[vo + 4 * i + 2];
					sv = v[vo + 4 * i + 3];
					if (ca < 255)
					{
						rv = (byte)((rv * ca + 0xff) >> 8);
						gv = (byte)((gv * ca + 0xff) >> 8);
						bv = (byte)((bv * ca + 0xff) >> 8);
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						ba = r[ro + 3 * i];
						ga = r[ro + 3 * i + 1];
						ra = r[ro + 3 * i + 2];
						sa = 0xff;
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						ga = (byte)(((System.Math.Min(gv * sa, ga * sv)) + (gv * smsa) + (ga * smsv) + 0xff) >> 8);
						ra = (byte)(((System.Math.Min(bv * sa, ra * sv)) + (bv * smsa) + (ra * smsv) + 0xff) >> 8);
						r[ro + 3 * i] = ba;
						r[ro + 3 * i + 1] = ga;
						r[ro + 3 * i + 2] = ra;
						
					}
				}
			}
		}

		/// <summary>
		/// Constant packed colour into the opaque 3-byte destination; the colour's alpha still
		/// gates the blend and weights it.
		/// </summary>
		internal override void CheckResource(byte[] r, int ro, int w, int v, byte[] c, int co)
		{
			byte sa, ba, ga, ra, sv, bv, gv, rv, ca;
			for (int i = 0; i < w; i++)
			{
				ca = c[co + i];
				if (ca != 0)
				{
					sv = (byte)(v >> 24 & 0xff);
					rv = (byte)(v >> 16 & 0xff);
					gv = (byte)(v >> 8 & 0xff);
					bv = (byte)(v & 0xff);
					if (ca < 255)
					{
						rv = (byte)((rv * ca + 0xff) >> 8);
						gv = (byte)((gv * ca + 0xff) >> 8);
						bv = (byte)((bv * ca + 0xff) >> 8);
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						ba = r[ro + 3 * i];
						ga = r[ro + 3 * i + 1];
						ra = r[ro + 3 * i + 2];
						sa = 0xff;
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						ga = (byte)(((System.Math.Min(gv * sa, ga * sv)) + (gv * smsa) + (ga * smsv) + 0xff) >> 8);
						ra = (byte)(((System.Math.Min(bv * sa, ra * sv)) + (bv * smsa) + (ra * smsv) + 0xff) >> 8);
						r[ro + 3 * i] = ba;
						r[ro + 3 * i + 1] = ga;
						r[ro + 3 * i + 2] = ra;
						
					}
				}
			}
		}

		/// <summary>
		/// One destination byte per pixel, treated as opaque; the source holds two bytes per pixel,
		/// the value first and then the alpha.
		/// </summary>
		internal override void UncheckRegistry(byte[] r, int ro, int w, byte[] v, int vo, byte[] c, int co)
		{
			byte sa = 0xff;
			for (int i = 0; i < w; i++)
			{
				byte ba, ca, rv, sv;
				ca = c[co + i];
				if (ca != 0)
				{
					rv = v[vo + 2 * i];
					sv = v[vo + 2 * i + 1];
					if (ca < 255)
					{
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						ba = r[ro + i];
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						// With sa at 255 this reduces to min(rv·255, ba·sv) + ba·(255 − sv); value
						// 50 at alpha 255 over 200 gives (12750 + 0 + 255) >> 8 = 50.
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						r[ro + i] = ba;
					}
				}
			}
		}

		/// <summary>
		/// Constant two-byte colour for a single-channel destination, with the value in bits 0–7
		/// and the alpha in bits 8–15.
		/// </summary>
		internal override void UncheckRegistry(byte[] r, int ro, int w, int v, byte[] c, int co)
		{
			byte sa = 0xff;
			for (int i = 0; i < w; i++)
			{
				byte ba, ca, rv, sv;
				ca = c[co + i];
				if (ca != 0)
				{
					sv = (byte)(v >> 8 & 0xff);
					rv = (byte)(v & 0xff);
					if (ca < 255)
					{
						sv = (byte)((sv * ca + 0xff) >> 8);
					}
					if (sv != 0)
					{
						ba = r[ro + i];
						byte smsa = (byte)(0xff - sa), smsv = (byte)(0xff - sv);
						ba = (byte)(((System.Math.Min(rv * sa, ba * sv)) + (rv * smsa) + (ba * smsv) + 0xff) >> 8);
						r[ro + i] = ba;
					}
				}
			}
		}
	}
}
