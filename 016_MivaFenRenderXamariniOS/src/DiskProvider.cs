/*
 * Composites pixel runs in place with straight-alpha source-over blending in double precision,
 * after halving the source's effective alpha. Layouts are packed ARGB ints, RGBA byte quads,
 * opaque RGB triples (SaveMenu), one-byte channels (TestAction) and value/alpha byte pairs
 * (EnableDialog). Each layout takes either a source buffer with per-pixel coverage or one packed
 * colour. Where the destination alpha is below 255, that alpha becomes the union a + s − a·s, and
 * the source weight is divided by it before the colours are mixed. Channel results are truncated
 * by byte casts, and no state is shared between calls.
 */
using MivaFen.Common;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DiskProvider :
		DriveInfo
	{
		public DiskProvider()
		{
		}

		/// <summary>
		/// Packed ARGB buffers: the source alpha is scaled by coverage with (a·m + 255) &gt;&gt; 8
		/// and then halved, and coverage 0 yields (0 + 255) &gt;&gt; 8 = 0, so no separate coverage
		/// test is needed.
		/// </summary>
		internal override void EnableStore(int[] versionAvailable, int previousCancel, int valuesID, int[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al, rs, gs, bs, ad, rd, gd, bd;
			double ss, iss, isa;

			for (int i = 0; i < valuesID; i++)
			{
				ad = (byte)((((addressAvailable[currentCaption + i] >> 24) & 0xff) * handlerHandle[queryHeader + i] + 255) >> 8);
				// Halving caps the effective alpha at 127; alpha 200 at coverage 255 gives (51000
				// + 255) >> 8 = 200, then 100.
				ad /= 2;

				if (ad != 0)
				{
					if (ad == 255)
					{
						versionAvailable[previousCancel + i] = addressAvailable[currentCaption + i];
					}
					else
					{
						rd = (byte)((addressAvailable[currentCaption + i] >> 16) & 0xff);
						gd = (byte)((addressAvailable[currentCaption + i] >> 8) & 0xff);
						bd = (byte)((addressAvailable[currentCaption + i]) & 0xff);

						al = (byte)((versionAvailable[previousCancel + i] >> 24) & 0xff);
						rs = (byte)((versionAvailable[previousCancel + i] >> 16) & 0xff);
						gs = (byte)((versionAvailable[previousCancel + i] >> 8) & 0xff);
						bs = (byte)((versionAvailable[previousCancel + i]) & 0xff);

						// ss is the source weight in 0–1, and the colour mix below is linear
						// interpolation on straight (non-premultiplied) channels.
						ss = ad / 255.0;

						// A translucent destination takes the union alpha, and ss is divided by it
						// so the colours are weighted against the combined coverage; when al = 0,
						// isa equals ss, ss becomes 1 and the source colour replaces the
						// destination. An opaque destination keeps alpha 255 and ss as is.
						if (al != 255)
						{
							isa = al / 255.0;
							isa = isa + ss - (isa * ss);
							al = (byte)(isa * 255.0);
							ss = ss / isa;
						}

						iss = 1.0 - ss;
						// Each channel is d·(1 − s) + c·s truncated; for an opaque destination 0,
						// source 200 and ss = 100/255, this gives 200·0.392 = 78.4, which becomes
						// 78.
						bs = (byte)(bs * iss + bd * ss);
						gs = (byte)(gs * iss + gd * ss);
						rs = (byte)(rs * iss + rd * ss);

						versionAvailable[previousCancel + i] = (al << 24) + (rs << 16) + (gs << 8) + bs;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour: its channels are unpacked once before the loop, since only the
		/// coverage-scaled alpha rc changes per pixel.
		/// </summary>
		internal override void EnableStore(int[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al, rs, gs, bs;

			byte ic = (byte)((addressAvailable >> 24) & 0xff);
			byte rc;

			byte rd = (byte)((addressAvailable >> 16) & 0xff);
			byte gd = (byte)((addressAvailable >> 8) & 0xff);
			byte bd = (byte)((addressAvailable) & 0xff);

			double ss, iss, isa;

			for (int i = 0; i < valuesID; i++)
			{
				rc = (byte)((ic * currentCaption[handlerHandle + i] + 255) >> 8);
				rc /= 2;

				if (rc != 0)
				{
					if (rc == 255)
					{
						versionAvailable[previousCancel + i] = addressAvailable;
					}
					else
					{
						al = (byte)((versionAvailable[previousCancel + i] >> 24) & 0xff);
						rs = (byte)((versionAvailable[previousCancel + i] >> 16) & 0xff);
						gs = (byte)((versionAvailable[previousCancel + i] >> 8) & 0xff);
						bs = (byte)((versionAvailable[previousCancel + i]) & 0xff);

						ss = rc / 255.0;

						if (al != 255)
						{
							isa = al / 255.0;
							isa = isa + ss - (isa * ss);
							al = (byte)(isa * 255.0);
							ss = ss / isa;
						}

						iss = 1.0 - ss;
						bs = (byte)(bs * iss + bd * ss);
						gs = (byte)(gs * iss + gd * ss);
						rs = (byte)(rs * iss + rd * ss);

						versionAvailable[previousCancel + i] = (al << 24) + (rs << 16) + (gs << 8) + bs;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte quads: the source alpha is halved first, and coverage then enters as the
		/// double factor ss = m·a/255/255.
		/// </summary>
		internal override void EnableStore(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al, rs, gs, bs, ad, rd, gd, bd;

			double ss, iss, isa;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					ad = addressAvailable[currentCaption + (i * 4) + 3];
					ad /= 2;

					if (ad != 0)
					{
						rd = addressAvailable[currentCaption + (i * 4)];
						gd = addressAvailable[currentCaption + (i * 4) + 1];
						bd = addressAvailable[currentCaption + (i * 4) + 2];

						rs = versionAvailable[previousCancel + (i * 4)];
						gs = versionAvailable[previousCancel + (i * 4) + 1];
						bs = versionAvailable[previousCancel + (i * 4) + 2];
						al = versionAvailable[previousCancel + (i * 4) + 3];

						// The product is taken in int and then divided in double; m = 128 and ad =
						// 127 give 16256/65025 ≈ 0.25.
						ss = (handlerHandle[queryHeader + i] * ad / 255.0) / 255.0;

						if (al != 255)
						{
							isa = al / 255.0;
							isa = isa + ss - (isa * ss);
							al = (byte)(isa * 255.0);
							ss = ss / isa;
						}

						iss = 1.0 - ss;
						bs = (byte)(bs * iss + bd * ss);
						gs = (byte)(gs * iss + gd * ss);
						rs = (byte)(rs * iss + rd * ss);

						// Stores R, G, B and then A, in the order they were read.
						versionAvailable[previousCancel + (i * 4)] = rs;
						versionAvailable[previousCancel + (i * 4) + 1] = gs;
						versionAvailable[previousCancel + (i * 4) + 2] = bs;
						versionAvailable[previousCancel + (i * 4) + 3] = al;
					}
				}
			}
		}

		/// <summary>
		/// One packed colour over RGBA quads: the alpha is halved and then scaled by coverage with
		/// the integer (a·m + 255) &gt;&gt; 8 form.
		/// </summary>
		internal override void EnableStore(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al, rs, gs, bs, ad;

			byte rc = (byte)((addressAvailable >> 16) & 0xff);
			byte gc = (byte)((addressAvailable >> 8) & 0xff);
			byte bc = (byte)((addressAvailable) & 0xff);

			double ss, iss, isa;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					// Alpha is unpacked again for each pixel, unlike rc, gc and bc, because the
					// halving and scaling overwrite ad.
					ad = (byte)((addressAvailable >> 24) & 0xff);
					ad /= 2;

					if (ad != 0)
					{
						ad = (byte)((ad * currentCaption[handlerHandle + i] + 255) >> 8);

						if (ad == 255)
						{
							versionAvailable[previousCancel + (i * 4)] = rc;
							versionAvailable[previousCancel + (i * 4) + 1] = gc;
							versionAvailable[previousCancel + (i * 4) + 2] = bc;
							versionAvailable[previousCancel + (i * 4) + 3] = ad;
						}
						else
						{
							rs = versionAvailable[previousCancel + (i * 4)];
							gs = versionAvailable[previousCancel + (i * 4) + 1];
							bs = versionAvailable[previousCancel + (i * 4) + 2];
							al = versionAvailable[previousCancel + (i * 4) + 3];

							ss = ad / 255.0;

							if (al != 255)
							{
								isa = al / 255.0;
								isa = isa + ss - (isa * ss);
								al = (byte)(isa * 255.0);
								ss = ss / isa;
							}

							iss = 1.0 - ss;
							bs = (byte)(bs * iss + bc * ss);
							gs = (byte)(gs * iss + gc * ss);
							rs = (byte)(rs * iss + rc * ss);

							versionAvailable[previousCancel + (i * 4)] = rs;
							versionAvailable[previousCancel + (i * 4) + 1] = gs;
							versionAvailable[previousCancel + (i * 4) + 2] = bs;
							versionAvailable[previousCancel + (i * 4) + 3] = al;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination from two-byte source pixels (value, then alpha): plain
		/// interpolation, with no destination alpha to merge.
		/// </summary>
		internal override void TestAction(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al, ak, ad;
			double ss, iss;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					ak = addressAvailable[currentCaption + (i * 2) + 1];
					ak /= 2;

					if (ak != 0)
					{
						ad = addressAvailable[currentCaption + (i * 2)];
						al = versionAvailable[previousCancel + i];

						// Coverage 255 and source alpha 255 give ak = 127 and ss ≈ 0.498;
						// destination 0 and value 200 then give 99.6, which truncates to 99.
						ss = (handlerHandle[queryHeader + i] * ak / 255.0) / 255.0;
						iss = 1.0 - ss;
						al = (byte)(al * iss + ad * ss);

						versionAvailable[previousCancel + i] = al;
					}
				}
			}
		}

		/// <summary>
		/// One packed colour for a one-byte destination: bits 8–15 are the alpha and bits 0–7 the
		/// value, both read once before the loop.
		/// </summary>
		internal override void TestAction(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al, ak;

			byte ic = (byte)((addressAvailable >> 8) & 0xff);
			byte ac = (byte)((addressAvailable) & 0xff);

			double ss, iss;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					// ak is reset from ic on each pixel because the halving below changes it in
					// place.
					ak = ic;
					ak /= 2;

					if (ak != 0)
					{
						al = versionAvailable[previousCancel + i];
						ss = (currentCaption[handlerHandle + i] * ak / 255.0) / 255.0;
						iss = 1.0 - ss;
						al = (byte)(al * iss + ac * ss);

						versionAvailable[previousCancel + i] = al;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte destination pixels (value, alpha) from two-byte source pixels: the value is
		/// interpolated, and the destination alpha is merged as in the colour overloads.
		/// </summary>
		internal override void EnableDialog(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte al, rs, ad, ak;
			double ss, iss, isa;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					ak = addressAvailable[currentCaption + (i * 2) + 1];
					ak /= 2;

					if (ak != 0)
					{
						ad = addressAvailable[currentCaption + (i * 2)];
						rs = versionAvailable[previousCancel + (i * 2)];
						al = versionAvailable[previousCancel + (i * 2) + 1];

						ss = (handlerHandle[queryHeader + i] * ak / 255.0) / 255.0;

						// The same alpha union and weight renormalisation as the RGBA overloads,
						// applied to the second byte of each destination pair.
						if (al != 255)
						{
							isa = al / 255.0;
							isa = isa + ss - (isa * ss);
							al = (byte)(isa * 255.0);
							ss = ss / isa;
						}

						iss = 1.0 - ss;
						rs = (byte)(rs * iss + ad * ss);



						versionAvailable[previousCancel + (i * 2)] = rs;
						versionAvailable[previousCancel + (i * 2) + 1] = al;
					}
				}
			}
		}

		/// <summary>
		/// One packed colour, with alpha in bits 8–15 and the value in bits 0–7, over value/alpha
		/// byte pairs.
		/// </summary>
		internal override void EnableDialog(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte al, rs, ak;

			byte ic = (byte)((addressAvailable >> 8) & 0xff);
			byte ac = (byte)((addressAvailable) & 0xff);

			double ss, iss, isa;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					ak = ic;
					ak /= 2;

					if (ak != 0)
					{
						rs = versionAvailable[previousCancel + (i * 2)];
						al = versionAvailable[previousCancel + (i * 2) + 1];

						ss = (currentCaption[handlerHandle + i] * ak / 255.0) / 255.0;

						if (al != 255)
						{
							isa = al / 255.0;
							isa = isa + ss - (isa * ss);
							al = (byte)(isa * 255.0);
							ss = ss / isa;
						}

						iss = 1.0 - ss;
						rs = (byte)(rs * iss + ac * ss);

						versionAvailable[previousCancel + (i * 2)] = rs;
						versionAvailable[previousCancel + (i * 2) + 1] = al;
					}
				}
			}
		}

		/// <summary>
		/// RGBA source quads over RGB triples: the destination has no alpha, so there is no union
		/// step and ss is used directly.
		/// </summary>
		internal override void SaveMenu(byte[] versionAvailable, int previousCancel, int valuesID, byte[] addressAvailable, int currentCaption, byte[] handlerHandle, int queryHeader)
		{
			byte rs, gs, bs, ad, rd, gd, bd;
			double ss, iss;

			for (int i = 0; i < valuesID; i++)
			{
				if (handlerHandle[queryHeader + i] != 0)
				{
					ad = addressAvailable[currentCaption + (i * 4) + 3];
					ad /= 2;

					if (ad != 0)
					{
						rd = addressAvailable[currentCaption + (i * 4)];
						gd = addressAvailable[currentCaption + (i * 4) + 1];
						bd = addressAvailable[currentCaption + (i * 4) + 2];

						rs = versionAvailable[previousCancel + (i * 3)];
						gs = versionAvailable[previousCancel + (i * 3) + 1];
						bs = versionAvailable[previousCancel + (i * 3) + 2];

						ss = (handlerHandle[queryHeader + i] * ad / 255.0) / 255.0;
						iss = 1.0 - ss;
						bs = (byte)(bs * iss + bd * ss);
						gs = (byte)(gs * iss + gd * ss);
						rs = (byte)(rs * iss + rd * ss);

						versionAvailable[previousCancel + (i * 3)] = rs;
						versionAvailable[previousCancel + (i * 3) + 1] = gs;
						versionAvailable[previousCancel + (i * 3) + 2] = bs;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour over RGB triples; the colour bytes are unpacked once, and ak is
		/// reset from the colour's alpha ic on each pixel because the halving modifies it.
		/// </summary>
		internal override void SaveMenu(byte[] versionAvailable, int previousCancel, int valuesID, int addressAvailable, byte[] currentCaption, int handlerHandle)
		{
			byte rs, gs, bs, ak;

			byte ic = (byte)((addressAvailable >> 24) & 0xff);

			byte rd = (byte)((addressAvailable >> 16) & 0xff);
			byte gd = (byte)((addressAvailable >> 8) & 0xff);
			byte bd = (byte)((addressAvailable) & 0xff);

			double ss, iss;

			for (int i = 0; i < valuesID; i++)
			{
				if (currentCaption[handlerHandle + i] != 0)
				{
					ak = ic;
					ak /= 2;

					if (ak != 0)
					{
						rs = versionAvailable[previousCancel + (i * 3)];
						gs = versionAvailable[previousCancel + (i * 3) + 1];
						bs = versionAvailable[previousCancel + (i * 3) + 2];

						ss = (currentCaption[handlerHandle + i] * ak / 255.0) / 255.0;
						iss = 1.0 - ss;
						bs = (byte)(bs * iss + bd * ss);
						gs = (byte)(gs * iss + gd * ss);
						rs = (byte)(rs * iss + rd * ss);

						versionAvailable[previousCancel + (i * 3)] = rs;
						versionAvailable[previousCancel + (i * 3) + 1] = gs;
						versionAvailable[previousCancel + (i * 3) + 2] = bs;
					}
				}
			}
		}
	}
}
