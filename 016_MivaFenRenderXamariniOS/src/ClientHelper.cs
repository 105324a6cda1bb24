/*
 * Composites a run of pixels in place onto a destination buffer with the premultiplied hard-light
 * formula, where the incoming colour acts as the source. A per-pixel 8-bit coverage mask gates and
 * scales each pixel. Each overload walks valuesID pixels from its own base offsets and does the
 * same steps: skip zero coverage, scale the source channels by coverage, skip a zero scaled alpha,
 * blend with integer arithmetic and >> 8, then write back. The overloads differ only in layout and
 * source. Layouts are packed ARGB ints, RGBA byte quads, opaque RGB triples (SaveMenu) or one-byte
 * channels fed by value/alpha pairs (TestAction). The source is either a buffer or one packed
 * colour, and the class keeps no state between calls.
 */
using MivaFen.Common;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ClientHelper :
		DriveInfo
	{
		public ClientHelper()
		{
		}

		/// <summary>
		/// Packed ARGB buffers: source pixel i is addressAvailable[currentCaption + i] and
		/// destination pixel i is versionAvailable[previousCancel + i], while coverage comes from
		/// handlerHandle[queryHeader + i]; alpha is the top byte, then red, green and blue.
		/// </summary>
		internal override void EnableStore(int[] versionAvailable, int previousCancel, int valuesID, int[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al, rs, gs, bs, ad, rd, gd, bd;

			for (int i = 0; i < valuesID; i++)
			{
				// Zero coverage leaves the destination pixel untouched, so masked-out pixels cost
				// only this test.
				if (handlerHandle[queryHeader + i] != 0)
				{
					// Shifting a pixel whose alpha is 128 or more sign-extends, so the & 0xff is
					// what keeps each extracted channel in 0–255.
					ad = (byte)((addressAvailable[currentCaption + i] >> 24) & 0xff);
					rd = (byte)((addressAvailable[currentCaption + i] >> 16) & 0xff);
					gd = (byte)((addressAvailable[currentCaption + i] >> 8) & 0xff);
					bd = (byte)((addressAvailable[currentCaption + i]) & 0xff);

					// (c·m + 255) >> 8 approximates c·m/255, and at m = 255 it returns c exactly,
					// because 255·(c + 1)/256 floors to c, so full coverage can skip the multiply;
					// for example c = 200 and m = 128 give (25600 + 255) >> 8 = 100.
					if (handlerHandle[queryHeader + i] < 255)
					{
						ad = (byte)(((ad * handlerHandle[queryHeader + i]) + 255) >> 8);
						rd = (byte)(((rd * handlerHandle[queryHeader + i]) + 255) >> 8);
						gd = (byte)(((gd * handlerHandle[queryHeader + i]) + 255) >> 8);
						bd = (byte)(((bd * handlerHandle[queryHeader + i]) + 255) >> 8);
					}

					// A source whose scaled alpha is zero contributes nothing, so the destination
					// is neither read nor written.
					if (ad != 0)
					{
						al = (byte)((versionAvailable[previousCancel + i] >> 24) & 0xff);
						rs = (byte)((versionAvailable[previousCancel + i] >> 16) & 0xff);
						gs = (byte)((versionAvailable[previousCancel + i] >> 8) & 0xff);
						bs = (byte)((versionAvailable[previousCancel + i]) & 0xff);

						// iva and ivb are 255 minus the destination and source alphas; sa, the
						// product of both alphas, is used only by the second branch.
						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						// Hard light, chosen per channel by 2·source < source alpha: 2·s·d +
						// s·(255 − dest alpha) + d·(255 − source alpha), otherwise sa − 2·(dest
						// alpha − d)·(source alpha − s) plus the same two terms and 255, with >> 8
						// approximating /255; both opaque with rd = 100 and rs = 50 gives 200 <
						// 255, so 2·100·50 = 10000 and >> 8 = 39.
						rs = (byte)(((2 * rd < ad ? 2 * rd * rs + rd * iva + rs * ivb : sa - 2 * (al - rs) * (ad - rd) + rd * iva + rs * ivb + 255)) >> 8);
						gs = (byte)(((2 * gd < ad ? 2 * gd * gs + gd * iva + gs * ivb : sa - 2 * (al - gs) * (ad - gd) + gd * iva + gs * ivb + 255)) >> 8);
						bs = (byte)(((2 * bd < ad ? 2 * bd * bs + bd * iva + bs * ivb : sa - 2 * (al - bs) * (ad - bd) + bd * iva + bs * ivb + 255)) >> 8);

						// Result alpha is the source-over union ad + al − ad·al/255; ad = 128 and
						// al = 128 give (16384 + 255) >> 8 = 64, so 256 − 64 = 192.
						al = (byte)(ad + al - ((ad * al + 255) >> 8));

						// An alpha of 128 or more lands in the int's sign bit in the default
						// unchecked context, which is the bit pattern the extraction above
						// expects.
						versionAvailable[previousCancel + i] = (al << 24) + (rs << 16) + (gs << 8) + bs;
					}
				}
			}
		}

		/// <summary>
		/// The same blend using one packed ARGB colour addressAvailable for every pixel, with
		/// coverage from currentCaption[handlerHandle + i].
		/// </summary>
		internal override void EnableStore(int[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al, rs, gs, bs, ad, rd, gd, bd;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					// The colour is unpacked again on each pixel because the coverage scaling
					// below overwrites these locals.
					ad = (byte)((addressAvailable >> 24) & 0xff);

					rd = (byte)((addressAvailable >> 16) & 0xff);
					gd = (byte)((addressAvailable >> 8) & 0xff);
					bd = (byte)((addressAvailable) & 0xff);

					if (currentCaption[handlerHandle + i] < 255)
					{
						ad = (byte)(((ad * currentCaption[handlerHandle + i]) + 255) >> 8);
						rd = (byte)(((rd * currentCaption[handlerHandle + i]) + 255) >> 8);
						gd = (byte)(((gd * currentCaption[handlerHandle + i]) + 255) >> 8);
						bd = (byte)(((bd * currentCaption[handlerHandle + i]) + 255) >> 8);
					}

					if (ad != 0)
					{
						al = (byte)((versionAvailable[previousCancel + i] >> 24) & 0xff);
						rs = (byte)((versionAvailable[previousCancel + i] >> 16) & 0xff);
						gs = (byte)((versionAvailable[previousCancel + i] >> 8) & 0xff);
						bs = (byte)((versionAvailable[previousCancel + i]) & 0xff);

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						rs = (byte)(((2 * rd < ad ? 2 * rd * rs + rd * iva + rs * ivb : sa - 2 * (al - rs) * (ad - rd) + rd * iva + rs * ivb + 255)) >> 8);
						gs = (byte)(((2 * gd < ad ? 2 * gd * gs + gd * iva + gs * ivb : sa - 2 * (al - gs) * (ad - gd) + gd * iva + gs * ivb + 255)) >> 8);
						bs = (byte)(((2 * bd < ad ? 2 * bd * bs + bd * iva + bs * ivb : sa - 2 * (al - bs) * (ad - bd) + bd * iva + bs * ivb + 255)) >> 8);

						al = (byte)(ad + al - ((ad * al + 255) >> 8));

						versionAvailable[previousCancel + i] = (al << 24) + (rs << 16) + (gs << 8) + bs;
					}
				}
			}
		}

		/// <summary>
		/// Byte form: source and destination pixels are four bytes in R, G, B, A order, so pixel i
		/// starts at its offset + i·4, while coverage stays one byte per pixel.
		/// </summary>
		internal override void EnableStore(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al, rs, gs, bs, ad, rd, gd, bd;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					// Alpha is the fourth byte here, not the top byte as in the int overloads.
					rd = addressAvailable[currentCaption + (i * 4)];
					gd = addressAvailable[currentCaption + (i * 4) + 1];
					bd = addressAvailable[currentCaption + (i * 4) + 2];
					ad = addressAvailable[currentCaption + (i * 4) + 3];

					if (handlerHandle[queryHeader + i] < 255)
					{
						ad = (byte)(((ad * handlerHandle[queryHeader + i]) + 255) >> 8);
						rd = (byte)(((rd * handlerHandle[queryHeader + i]) + 255) >> 8);
						gd = (byte)(((gd * handlerHandle[queryHeader + i]) + 255) >> 8);
						bd = (byte)(((bd * handlerHandle[queryHeader + i]) + 255) >> 8);
					}

					if (ad != 0)
					{
						rs = versionAvailable[previousCancel + (i * 4)];
						gs = versionAvailable[previousCancel + (i * 4) + 1];
						bs = versionAvailable[previousCancel + (i * 4) + 2];
						al = versionAvailable[previousCancel + (i * 4) + 3];

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						rs = (byte)(((2 * rd < ad ? 2 * rd * rs + rd * iva + rs * ivb : sa - 2 * (al - rs) * (ad - rd) + rd * iva + rs * ivb + 255)) >> 8);
						gs = (byte)(((2 * gd < ad ? 2 * gd * gs + gd * iva + gs * ivb : sa - 2 * (al - gs) * (ad - gd) + gd * iva + gs * ivb + 255)) >> 8);
						bs = (byte)(((2 * bd < ad ? 2 * bd * bs + bd * iva + bs * ivb : sa - 2 * (al - bs) * (ad - bd) + bd * iva + bs * ivb + 255)) >> 8);

						al = (byte)(ad + al - ((ad * al + 255) >> 8));

						// Writes back in the same R, G, B, A order it was read.
						versionAvailable[previousCancel + (i * 4)] = rs;
						versionAvailable[previousCancel + (i * 4) + 1] = gs;
						versionAvailable[previousCancel + (i * 4) + 2] = bs;
						versionAvailable[previousCancel + (i * 4) + 3] = al;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour over RGBA byte quads: the colour is unpacked from ARGB bit
		/// positions but written in R, G, B, A byte order.
		/// </summary>
		internal override void EnableStore(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al, rs, gs, bs, ad, rd, gd, bd;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					ad = (byte)((addressAvailable >> 24) & 0xff);
					rd = (byte)((addressAvailable >> 16) & 0xff);
					gd = (byte)((addressAvailable >> 8) & 0xff);
					bd = (byte)((addressAvailable) & 0xff);

					if (currentCaption[handlerHandle + i] < 255)
					{
						ad = (byte)(((ad * currentCaption[handlerHandle + i]) + 255) >> 8);
						rd = (byte)(((rd * currentCaption[handlerHandle + i]) + 255) >> 8);
						gd = (byte)(((gd * currentCaption[handlerHandle + i]) + 255) >> 8);
						bd = (byte)(((bd * currentCaption[handlerHandle + i]) + 255) >> 8);
					}

					if (ad != 0)
					{
						rs = versionAvailable[previousCancel + (i * 4)];
						gs = versionAvailable[previousCancel + (i * 4) + 1];
						bs = versionAvailable[previousCancel + (i * 4) + 2];
						al = versionAvailable[previousCancel + (i * 4) + 3];

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						rs = (byte)(((2 * rd < ad ? 2 * rd * rs + rd * iva + rs * ivb : sa - 2 * (al - rs) * (ad - rd) + rd * iva + rs * ivb + 255)) >> 8);
						gs = (byte)(((2 * gd < ad ? 2 * gd * gs + gd * iva + gs * ivb : sa - 2 * (al - gs) * (ad - gd) + gd * iva + gs * ivb + 255)) >> 8);
						bs = (byte)(((2 * bd < ad ? 2 * bd * bs + bd * iva + bs * ivb : sa - 2 * (al - bs) * (ad - bd) + bd * iva + bs * ivb + 255)) >> 8);

						al = (byte)(ad + al - ((ad * al + 255) >> 8));

						versionAvailable[previousCancel + (i * 4)] = rs;
						versionAvailable[previousCancel + (i * 4) + 1] = gs;
						versionAvailable[previousCancel + (i * 4) + 2] = bs;
						versionAvailable[previousCancel + (i * 4) + 3] = al;
					}
				}
			}
		}

		/// <summary>
		/// RGBA source quads over a destination of three bytes per pixel, stepping i·4 in the
		/// source and i·3 in the destination from independent offsets.
		/// </summary>
		internal override void SaveMenu(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			// The destination has no alpha, so it counts as opaque: iva becomes 0, which drops the
			// s·(255 − dest alpha) term.
			byte al = 255;
			byte rs, gs, bs, ad, rd, gd, bd;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					rd = addressAvailable[currentCaption + (i * 4)];
					gd = addressAvailable[currentCaption + (i * 4) + 1];
					bd = addressAvailable[currentCaption + (i * 4) + 2];
					ad = addressAvailable[currentCaption + (i * 4) + 3];

					if (handlerHandle[queryHeader + i] < 255)
					{
						ad = (byte)(((ad * handlerHandle[queryHeader + i]) + 255) >> 8);
						rd = (byte)(((rd * handlerHandle[queryHeader + i]) + 255) >> 8);
						gd = (byte)(((gd * handlerHandle[queryHeader + i]) + 255) >> 8);
						bd = (byte)(((bd * handlerHandle[queryHeader + i]) + 255) >> 8);
					}

					if (ad != 0)
					{
						rs = versionAvailable[previousCancel + (i * 3)];
						gs = versionAvailable[previousCancel + (i * 3) + 1];
						bs = versionAvailable[previousCancel + (i * 3) + 2];

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						rs = (byte)(((2 * rd < ad ? 2 * rd * rs + rd * iva + rs * ivb : sa - 2 * (al - rs) * (ad - rd) + rd * iva + rs * ivb + 255)) >> 8);
						gs = (byte)(((2 * gd < ad ? 2 * gd * gs + gd * iva + gs * ivb : sa - 2 * (al - gs) * (ad - gd) + gd * iva + gs * ivb + 255)) >> 8);
						bs = (byte)(((2 * bd < ad ? 2 * bd * bs + bd * iva + bs * ivb : sa - 2 * (al - bs) * (ad - bd) + bd * iva + bs * ivb + 255)) >> 8);

						// Only the three colour bytes are stored, because no alpha byte exists to
						// update.
						versionAvailable[previousCancel + (i * 3)] = rs;
						versionAvailable[previousCancel + (i * 3) + 1] = gs;
						versionAvailable[previousCancel + (i * 3) + 2] = bs;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour over RGB triples, with per-pixel coverage from currentCaption.
		/// </summary>
		internal override void SaveMenu(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al = 255;
			byte rs, gs, bs, ad, rd, gd, bd;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					ad = (byte)((addressAvailable >> 24) & 0xff);
					rd = (byte)((addressAvailable >> 16) & 0xff);
					gd = (byte)((addressAvailable >> 8) & 0xff);
					bd = (byte)((addressAvailable) & 0xff);

					if (currentCaption[handlerHandle + i] < 255)
					{
						ad = (byte)(((ad * currentCaption[handlerHandle + i]) + 255) >> 8);
						rd = (byte)(((rd * currentCaption[handlerHandle + i]) + 255) >> 8);
						gd = (byte)(((gd * currentCaption[handlerHandle + i]) + 255) >> 8);
						bd = (byte)(((bd * currentCaption[handlerHandle + i]) + 255) >> 8);
					}

					if (ad != 0)
					{
						rs = versionAvailable[previousCancel + (i * 3)];
						gs = versionAvailable[previousCancel + (i * 3) + 1];
						bs = versionAvailable[previousCancel + (i * 3) + 2];

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						rs = (byte)(((2 * rd < ad ? 2 * rd * rs + rd * iva + rs * ivb : sa - 2 * (al - rs) * (ad - rd) + rd * iva + rs * ivb + 255)) >> 8);
						gs = (byte)(((2 * gd < ad ? 2 * gd * gs + gd * iva + gs * ivb : sa - 2 * (al - gs) * (ad - gd) + gd * iva + gs * ivb + 255)) >> 8);
						bs = (byte)(((2 * bd < ad ? 2 * bd * bs + bd * iva + bs * ivb : sa - 2 * (al - bs) * (ad - bd) + bd * iva + bs * ivb + 255)) >> 8);


						versionAvailable[previousCancel + (i * 3)] = rs;
						versionAvailable[previousCancel + (i * 3) + 1] = gs;
						versionAvailable[previousCancel + (i * 3) + 2] = bs;
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination pixels fed by two-byte source pixels, whose first byte is the value
		/// ad and whose second byte is its alpha ak.
		/// </summary>
		internal override void TestAction(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al = 255;
			byte ak, ad, gs;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					ad = addressAvailable[currentCaption + (i * 2)];
					ak = addressAvailable[currentCaption + (i * 2) + 1];

					if (handlerHandle[queryHeader + i] < 255)
					{
						ak = (byte)(((ak * handlerHandle[queryHeader + i]) + 255) >> 8);
						ad = (byte)(((ad * handlerHandle[queryHeader + i]) + 255) >> 8);
					}

					// Here ak plays the alpha role: it gates the pixel and is the source alpha in
					// the formula.
					if (ak != 0)
					{
						gs = versionAvailable[previousCancel + i];

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ak);
						int sa = ak * al;

						// With the destination opaque, iva is 0, so the first branch reduces to
						// 2·v·d + d·(255 − alpha).
						gs = (byte)(((2 * ad < ak ? 2 * ad * gs + ad * iva + gs * ivb : sa - 2 * (al - gs) * (ak - ad) + ad * iva + gs * ivb + 255)) >> 8);

						versionAvailable[previousCancel + i] = gs;
					}
				}
			}
		}

		/// <summary>
		/// One packed colour for a one-byte destination: bits 8–15 are read as the alpha and bits
		/// 0–7 as the value.
		/// </summary>
		internal override void TestAction(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al = 255;
			byte ak, ad, gs;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					ad = (byte)((addressAvailable >> 8) & 0xff);
					ak = (byte)((addressAvailable) & 0xff);

					if (currentCaption[handlerHandle + i] < 255)
					{
						ad = (byte)(((ad * currentCaption[handlerHandle + i]) + 255) >> 8);
						ak = (byte)(((ak * currentCaption[handlerHandle + i]) + 255) >> 8);
					}

					// The names are swapped relative to the buffer overload: ad holds the alpha,
					// so the gate, ivb and sa all use ad, and ak is the value.
					if (ad != 0)
					{
						gs = versionAvailable[previousCancel + i];

						byte iva = (byte)(255 - al);
						byte ivb = (byte)(255 - ad);
						int sa = ad * al;

						gs = (byte)(((2 * ak < ad ? 2 * ak * gs + ak * iva + gs * ivb : sa - 2 * (al - gs) * (ad - ak) + ak * iva + gs * ivb + 255)) >> 8);

						versionAvailable[previousCancel + i] = gs;
					}
				}
			}
		}
	}
}
