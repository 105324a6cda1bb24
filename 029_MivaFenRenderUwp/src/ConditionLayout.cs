/*
 * Blends a source color into destination pixel rows in place with a three-branch soft-light
 * formula computed in double precision, where each pixel is weighted by a coverage byte. Each
 * overload scales channels to 0–1, picks one of the three branches for each channel from the
 * source and destination ratios, and rounds the results back to bytes. Where the row stores alpha,
 * alpha is combined with the integer union a + b − a·b. The overloads cover packed ARGB int rows
 * and 4-byte RGBA rows, each with a per-pixel or a single source color, plus 3-byte RGB rows whose
 * destination is treated as opaque. Pixels with zero coverage or zero source alpha are left
 * untouched.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Holds no state, and each overload reads only its arguments.
	/// </summary>
	class ConditionLayout : NodeDesigner
	{
		public ConditionLayout()
			: base()
		{
		}

		/// <summary>
		/// Source colors are packed ARGB ints, one per pixel at idToken[userDataToken + i], and the
		/// coverage byte for each pixel is lastReason[captionMap + i].
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte dr, dg, db, da;
			byte r, g, b, a, tr, tg, tb, ta;
			for (int i = 0; i < manager; i++)
			{
				if (lastReason[captionMap + i] != 0)
				{
					ta = (byte)((idToken[userDataToken + i] >> 24) & 0xff);
					tr = (byte)((idToken[userDataToken + i] >> 16) & 0xff);
					tg = (byte)((idToken[userDataToken + i] >> 8) & 0xff);
					tb = (byte)(idToken[userDataToken + i] & 0xff);

					// Coverage is folded in here in double precision, so each S value lies in 0–1.
					// For example tr 255 at coverage 255 gives 1.0, and tr 200 at coverage 128
					// gives 25600 / 65025 ≈ 0.394.
					double Sr = tr * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sg = tg * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sb = tb * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sa = ta * lastReason[captionMap + i] / (255.0 * 255.0);

					// Sa is above 0 only when both the source alpha and the coverage are nonzero.
					if (Sa > 0)
					{
						da = (byte)((activeCategory[nextLine+i] >> 24) & 0xff);
						dr = (byte)((activeCategory[nextLine+i] >> 16) & 0xff);
						dg = (byte)((activeCategory[nextLine+i] >> 8) & 0xff);
						db = (byte)(activeCategory[nextLine+i] & 0xff);

						// The destination color is only divided by 255 and is not multiplied or
						// divided by its alpha.
						double Dr = dr / 255.0;
						double Dg = dg / 255.0;
						double Db = db / 255.0;

						// A zero alpha is raised to 1/255 so that D/Da in the branches stays
						// finite, for example da 0 with dr 10 gives Dr/Da = 10.
						double Da = (da != 0 ? da : 0x01) / 255.0;

						// This integer-scaled ta feeds only the alpha union further down. Scaling
						// it in place is harmless because ta is reloaded for each pixel.
						if (lastReason[captionMap + i] < 255)
						{
							ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
						}

						//Hsoft
						if (2 * Sr < Sa) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else if (8 * Dr <= Da) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa) * (3 - 8 * Dr / Da)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else Dr = Dr * Sa + (Math.Sqrt(Dr / Da) * Da - Dr) * (2 * Sr - Sa) + Sr * (1 - Da) + Dr * (1 - Sa);

						// The same three-way choice is made for red above and blue below. The
						// first branch is taken when 2·S < Sa, the second when 8·D ≤ Da, and the
						// square-root branch otherwise, and every branch adds S·(1 − Da) + D·(1 −
						// Sa). For example Sa = Da = 1, Sg = 0.2 and Dg = 0.5 take the first
						// branch and give 0.5 · (1 + 0.5 · (0.4 − 1)) = 0.35.
						if (2 * Sg < Sa) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else if (8 * Dg <= Da) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa) * (3 - 8 * Dg / Da)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else Dg = Dg * Sa + (Math.Sqrt(Dg / Da) * Da - Dg) * (2 * Sg - Sa) + Sg * (1 - Da) + Dg * (1 - Sa);

						// Worked example of the square-root branch: Sa = Da = 1, Sb = 0.75 and Db
						// = 0.25 fail both tests, because 1.5 ≥ 1 and 2 > 1. They give 0.25 + (0.5
						// − 0.25) · 0.5 = 0.375.
						if (2 * Sb < Sa) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa)) + Sb * (1 - Da) + Db * (1 - Sa);
						else if (8 * Db <= Da) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa) * (3 - 8 * Db / Da)) + Sb * (1 - Da) + Db * (1 - Sa);
						else Db = Db * Sa + (Math.Sqrt(Db / Da) * Da - Db) * (2 * Sb - Sa) + Sb * (1 - Da) + Db * (1 - Sa);

						// Adding 0.5 before the cast rounds to the nearest byte, for example 0.35
						// · 255 = 89.25 becomes 89.
						dr = (byte)(Dr * 255.0 + 0.5);
						dg = (byte)(Dg * 255.0 + 0.5);
						db = (byte)(Db * 255.0 + 0.5);

						// A fully opaque scaled source gives alpha 255 whatever da is, because
						// (255·da + 255) >> 8 equals da.
						da = (byte)(ta + da - ((ta * da + 0xff) >> 8));

						// The pixel is repacked as ARGB, so an alpha above 127 makes the stored
						// int negative.
						activeCategory[nextLine+i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}

		}


		/// <summary>
		/// The single packed color is unpacked once before the loop, and every pixel shares it.
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte dr, dg, db, da;
			byte r, g, b, a, tr, tg, tb, ta;
			ta = (byte)((idToken >> 24) & 0xff);
			tr = (byte)((idToken >> 16) & 0xff);
			tg = (byte)((idToken >> 8) & 0xff);
			tb = (byte)(idToken & 0xff);

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[lastReason + i] != 0)
				{
					double Sr = tr * userDataToken[lastReason + i] / (255.0 * 255.0);
					double Sg = tg* userDataToken[lastReason + i] / (255.0 * 255.0);
					double Sb = tb * userDataToken[lastReason + i] / (255.0 * 255.0);
					double Sa = ta * userDataToken[lastReason + i] / (255.0 * 255.0);

					if (Sa > 0)
					{
						da = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
						dr = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
						dg = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
						db = (byte)(activeCategory[nextLine + i] & 0xff);

						double Dr = dr / 255.0;
						double Dg = dg / 255.0;
						double Db = db / 255.0;
						double Da = (da != 0 ? da : 0x01) / 255.0;

						// The copy into pa keeps ta unscaled for later pixels. Scaling ta in place
						// would compound the coverage across iterations.
						byte pa = ta;
						if (userDataToken[lastReason + i] < 255)
						{
							pa = (byte)((ta * userDataToken[lastReason + i] + 0xff) >> 8);
						}

						//Hsoft
						if (2 * Sr < Sa) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else if (8 * Dr <= Da) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa) * (3 - 8 * Dr / Da)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else Dr = Dr * Sa + (Math.Sqrt(Dr / Da) * Da - Dr) * (2 * Sr - Sa) + Sr * (1 - Da) + Dr * (1 - Sa);

						if (2 * Sg < Sa) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else if (8 * Dg <= Da) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa) * (3 - 8 * Dg / Da)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else Dg = Dg * Sa + (Math.Sqrt(Dg / Da) * Da - Dg) * (2 * Sg - Sa) + Sg * (1 - Da) + Dg * (1 - Sa);

						if (2 * Sb < Sa) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa)) + Sb * (1 - Da) + Db * (1 - Sa);
						else if (8 * Db <= Da) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa) * (3 - 8 * Db / Da)) + Sb * (1 - Da) + Db * (1 - Sa);
						else Db = Db * Sa + (Math.Sqrt(Db / Da) * Da - Db) * (2 * Sb - Sa) + Sb * (1 - Da) + Db * (1 - Sa);

						dr = (byte)(Dr * 255.0 + 0.5);
						dg = (byte)(Dg * 255.0 + 0.5);
						db = (byte)(Db * 255.0 + 0.5);

						// The alpha union uses pa, the alpha for this pixel after coverage
						// scaling.
						da = (byte)(pa + da - ((pa * da + 0xff) >> 8));

						activeCategory[nextLine + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}

		}

		/// <summary>
		/// Each pixel takes four bytes in R, G, B, A order for both source and destination, and
		/// coverage is indexed per pixel rather than per byte.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte dr, dg, db, da;
			byte r, g, b, a, tr, tg, tb, ta;
			for (int i = 0; i < manager; i++)
			{
				if (lastReason[captionMap + i] != 0)
				{
					tr = idToken[userDataToken +4*i];
					tg = idToken[userDataToken +4*i+1];
					tb = idToken[userDataToken +4*i+2];
					ta = idToken[userDataToken +4*i+3];

					double Sr = tr * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sg = tg * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sb = tb * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sa = ta * lastReason[captionMap + i] / (255.0 * 255.0);

					if (Sa > 0)
					{
						dr = activeCategory[nextLine+4*i];
						dg = activeCategory[nextLine+4*i+1];
						db = activeCategory[nextLine+4*i+2];
						da = activeCategory[nextLine+4*i+3];

						double Dr = dr / 255.0;
						double Dg = dg / 255.0;
						double Db = db / 255.0;

						double Da = (da != 0 ? da : 0x01) / 255.0;

						if (lastReason[captionMap + i] < 255)
						{
							ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
						}

						//Hsoft
						if (2 * Sr < Sa) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else if (8 * Dr <= Da) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa) * (3 - 8 * Dr / Da)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else Dr = Dr * Sa + (Math.Sqrt(Dr / Da) * Da - Dr) * (2 * Sr - Sa) + Sr * (1 - Da) + Dr * (1 - Sa);

						if (2 * Sg < Sa) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else if (8 * Dg <= Da) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa) * (3 - 8 * Dg / Da)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else Dg = Dg * Sa + (Math.Sqrt(Dg / Da) * Da - Dg) * (2 * Sg - Sa) + Sg * (1 - Da) + Dg * (1 - Sa);

						if (2 * Sb < Sa) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa)) + Sb * (1 - Da) + Db * (1 - Sa);
						else if (8 * Db <= Da) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa) * (3 - 8 * Db / Da)) + Sb * (1 - Da) + Db * (1 - Sa);
						else Db = Db * Sa + (Math.Sqrt(Db / Da) * Da - Db) * (2 * Sb - Sa) + Sb * (1 - Da) + Db * (1 - Sa);

						dr = (byte)(Dr * 255.0 + 0.5);
						dg = (byte)(Dg * 255.0 + 0.5);
						db = (byte)(Db * 255.0 + 0.5);

						da = (byte)(ta + da - ((ta * da + 0xff) >> 8));

						// All four bytes are written back, including the combined alpha.
						activeCategory[nextLine+ 4*i] = dr;
						activeCategory[nextLine+ 4*i + 1] = dg;
						activeCategory[nextLine+ 4*i + 2] = db;
						activeCategory[nextLine+ 4*i + 3] = da;
					}
				}
			}

		}


		/// <summary>
		/// The single packed ARGB color is applied to RGBA byte rows, with its top byte treated as
		/// the alpha stored in byte 3.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte dr, dg, db, da;
			byte r, g, b, a, tr, tg, tb, ta;
			ta = (byte)((idToken >> 24) & 0xff);
			tr = (byte)((idToken >> 16) & 0xff);
			tg = (byte)((idToken >> 8) & 0xff);
			tb = (byte)(idToken & 0xff);

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[lastReason + i] != 0)
				{
					double Sr = tr * userDataToken[lastReason + i] / (255.0 * 255.0);
					double Sg = tg * userDataToken[lastReason + i] / (255.0 * 255.0);
					double Sb = tb * userDataToken[lastReason + i] / (255.0 * 255.0);
					double Sa = ta * userDataToken[lastReason + i] / (255.0 * 255.0);

					if (Sa > 0)
					{
						dr = activeCategory[nextLine+4*i];
						dg = activeCategory[nextLine+4*i+1];
						db = activeCategory[nextLine+4*i+2];
						da = activeCategory[nextLine+4*i+3];

						double Dr = dr / 255.0;
						double Dg = dg / 255.0;
						double Db = db / 255.0;

						double Da = (da != 0 ? da : 0x01) / 255.0;

						// pa again keeps the shared ta from being scaled more than once across
						// pixels.
						byte pa = ta;
						if (userDataToken[lastReason + i] < 255)
						{
							pa = (byte)((ta * userDataToken[lastReason + i] + 0xff) >> 8);
						}

						//Hsoft
						if (2 * Sr < Sa) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else if (8 * Dr <= Da) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa) * (3 - 8 * Dr / Da)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else Dr = Dr * Sa + (Math.Sqrt(Dr / Da) * Da - Dr) * (2 * Sr - Sa) + Sr * (1 - Da) + Dr * (1 - Sa);

						if (2 * Sg < Sa) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else if (8 * Dg <= Da) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa) * (3 - 8 * Dg / Da)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else Dg = Dg * Sa + (Math.Sqrt(Dg / Da) * Da - Dg) * (2 * Sg - Sa) + Sg * (1 - Da) + Dg * (1 - Sa);

						if (2 * Sb < Sa) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa)) + Sb * (1 - Da) + Db * (1 - Sa);
						else if (8 * Db <= Da) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa) * (3 - 8 * Db / Da)) + Sb * (1 - Da) + Db * (1 - Sa);
						else Db = Db * Sa + (Math.Sqrt(Db / Da) * Da - Db) * (2 * Sb - Sa) + Sb * (1 - Da) + Db * (1 - Sa);

						dr = (byte)(Dr * 255.0 + 0.5);
						dg = (byte)(Dg * 255.0 + 0.5);
						db = (byte)(Db * 255.0 + 0.5);

						da = (byte)(pa + da - ((pa * da + 0xff) >> 8));

						activeCategory[nextLine + 4*i] = (byte)dr;
						activeCategory[nextLine + 4*i + 1] = (byte)dg;
						activeCategory[nextLine + 4*i + 2] = (byte)db;
						activeCategory[nextLine + 4*i + 3] = (byte)da;
					}
				}
			}

		}

		/// <summary>
		/// The destination has three bytes per pixel with no alpha, and the source keeps four RGBA
		/// bytes per pixel.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte dr, dg, db, da;
			byte r, g, b, a, tr, tg, tb, ta;
			for (int i = 0; i < manager; i++)
			{
				if (lastReason[captionMap + i] != 0)
				{
					tr = idToken[userDataToken +4*i];
					tg = idToken[userDataToken +4*i+1];
					tb = idToken[userDataToken +4*i+2];
					ta = idToken[userDataToken +4*i+3];

					double Sr = tr * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sg = tg * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sb = tb * lastReason[captionMap + i] / (255.0 * 255.0);
					double Sa = ta * lastReason[captionMap + i] / (255.0 * 255.0);

					if (Sa > 0)
					{
						dr = activeCategory[nextLine+3*i];
						dg = activeCategory[nextLine+3*i+1];
						db = activeCategory[nextLine+3*i+2];
						// Fixing da at 0xff makes Da exactly 1.0, so every S·(1 − Da) term drops
						// out and D/Da is simply D.
						da = 0xff;

						double Dr = dr / 255.0;
						double Dg = dg / 255.0;
						double Db = db / 255.0;

						double Da = (da != 0 ? da : 0x01) / 255.0;

						if (lastReason[captionMap + i] < 255)
						{
							ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
						}

						//Hsoft
						if (2 * Sr < Sa) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else if (8 * Dr <= Da) Dr = Dr * (Sa + (1 - Dr / Da) * (2 * Sr - Sa) * (3 - 8 * Dr / Da)) + Sr * (1 - Da) + Dr * (1 - Sa);
						else Dr = Dr * Sa + (Math.Sqrt(Dr / Da) * Da - Dr) * (2 * Sr - Sa) + Sr * (1 - Da) + Dr * (1 - Sa);

						if (2 * Sg < Sa) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else if (8 * Dg <= Da) Dg = Dg * (Sa + (1 - Dg / Da) * (2 * Sg - Sa) * (3 - 8 * Dg / Da)) + Sg * (1 - Da) + Dg * (1 - Sa);
						else Dg = Dg * Sa + (Math.Sqrt(Dg / Da) * Da - Dg) * (2 * Sg - Sa) + Sg * (1 - Da) + Dg * (1 - Sa);

						if (2 * Sb < Sa) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa)) + Sb * (1 - Da) + Db * (1 - Sa);
						else if (8 * Db <= Da) Db = Db * (Sa + (1 - Db / Da) * (2 * Sb - Sa) * (3 - 8 * Db / Da)) + Sb * (1 - Da) + Db * (1 - Sa);
						else Db = Db * Sa + (Math.Sqrt(Db / Da) * Da - Db) * (2 * Sb - Sa) + Sb * (1 - Da) + Db * (1 - Sa);

						// Only the color bytes are rounded and stored, because there is no alpha
						// byte to update.
						dr = (byte)(Dr * 255.0 + 0.5);
						dg = (byte)(Dg * 255.0 + 0.5);
						db = (byte)(Db * 255.0 + 0.5);

						activeCategory[nextLine+ 3*i] = dr;
						activeCategory[nextLine+ 3*i + 1] = dg;
						activeCategory[nextLine+ 3*i + 2] = db;
					}
				}
			}

		}
	}
}
