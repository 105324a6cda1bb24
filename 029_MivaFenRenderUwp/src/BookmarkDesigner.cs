/*
 * Blends a source color into destination pixel rows in place with a screen-style combination, s +
 * d − s·d, where each pixel is weighted by a coverage byte. The overloads cover four row layouts:
 * packed 32-bit ARGB ints, 4-byte RGBA rows, 3-byte RGB rows with an implied opaque destination,
 * and single-byte rows fed by two-byte source pairs. Each layout has a variant that takes one
 * source color per pixel and a variant that takes a single color. Each one works on manager pixels
 * of activeCategory starting at nextLine. A pixel is skipped when its coverage byte is 0 or when
 * the scaled source byte that gates the write is 0. Throughout, (x·y + 255) >> 8 approximates x·y
 * / 255, so 255·255 gives 255.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Holds no state and every overload reads only its arguments, so one instance can serve any
	/// number of rows in any order.
	/// </summary>
	class BookmarkDesigner : NodeDesigner
	{
		public BookmarkDesigner()
			: base()
		{
		}

		/// <summary>
		/// idToken[userDataToken + i] holds one packed source color per pixel, with A in bits
		/// 24–31, R in 16–23, G in 8–15 and B in 0–7, the same layout as the destination. The
		/// coverage byte is lastReason[captionMap + i]. No bounds are checked, so every array must
		/// hold its offset plus manager entries or indexing throws.
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte r, g, b, a, dr, dg, db, da, tr, tg, tb, ta;
			int i;
			for (i = 0; i < manager; i++)
			{
				// A coverage of 0 leaves the destination pixel exactly as it was and skips all
				// arithmetic.
				if (lastReason[captionMap + i] != 0)
				{
					// Masking with 0xff after the shift keeps the alpha byte correct even when the
					// packed int is negative.
					ta = (byte)((idToken[userDataToken + i] >> 24) & 0xff);
					tr = (byte)((idToken[userDataToken + i] >> 16) & 0xff);
					tg = (byte)((idToken[userDataToken + i] >> 8) & 0xff);
					tb = (byte)(idToken[userDataToken + i] & 0xff);
					// This branch is only a shortcut, because (x·255 + 255) >> 8 returns x for
					// every byte value and so full coverage would change nothing.
					if (lastReason[captionMap + i] < 255)
					{
						// Coverage scales all four channels, for example tr 200 at coverage 128
						// gives (25600 + 255) >> 8 = 100.
						tr = (byte)((tr * lastReason[captionMap + i] + 0xff) >> 8);
						tg = (byte)((tg * lastReason[captionMap + i] + 0xff) >> 8);
						tb = (byte)((tb * lastReason[captionMap + i] + 0xff) >> 8);
						ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
					}
					// Scaling cannot turn a nonzero alpha into 0, so this skips only sources that
					// are fully transparent. A nonzero ta also keeps the combined alpha at 1 or
					// more, which makes the divisions further down safe.
					if (ta != 0)
					{
						// The source color is premultiplied by its own alpha so that it can be
						// combined with the premultiplied destination.
						r = (byte)(((tr * ta) + 0xff) >> 8);
						g = (byte)(((tg * ta) + 0xff) >> 8);
						b = (byte)(((tb * ta) + 0xff) >> 8);

						da = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
						dr = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
						dg = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
						db = (byte)(activeCategory[nextLine + i] & 0xff);
						// The destination color is premultiplied by the destination alpha, and tr,
						// tg and tb are reused as scratch for it.
						tr = (byte)(((dr * da) + 0xff) >> 8);
						tg = (byte)(((dg * da) + 0xff) >> 8);
						tb = (byte)(((db * da) + 0xff) >> 8);
						
						// Screen on premultiplied values, for example 100 and 100 give 200 −
						// ((10000 + 255) >> 8) = 160, and the result never exceeds 255.
						dr = (byte)(r + tr - ((r * tr + 0xff) >> 8));
						dg = (byte)(g + tg - ((g * tg + 0xff) >> 8));
						db = (byte)(b + tb - ((b * tb + 0xff) >> 8));
						// The new alpha is the union ta + da − ta·da, for example 128 and 128 give
						// 192. If da was 0 the result is ta, which is at least 1.
						da = (byte)(ta + da - ((ta * da + 0xff) >> 8));
						// Dividing by the new alpha undoes the premultiplication, for example 160
						// · 255 / 192 = 212. Min clamps cases where rounding pushes the quotient
						// above 255.
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						// The result is divided by the new alpha and written back in place; da is
						// shifted into the top byte, so an alpha above 127 makes the int negative,
						// and this is expected.
						activeCategory[nextLine + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}

		}


		/// <summary>
		/// Applies one packed ARGB color to every pixel, and each pixel's coverage is
		/// userDataToken[lastReason + i].
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte r, g, b, a, dr, dg, db, da, tr, tg, tb, ta;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (userDataToken[lastReason + i] != 0)
				{
					// The color is unpacked again inside the loop because coverage scaling
					// overwrites ta and tr–tb. Unpacking it once would compound the scaling across
					// pixels.
					ta = (byte)((idToken >> 24) & 0xff);
					tr = (byte)((idToken >> 16) & 0xff);
					tg = (byte)((idToken >> 8) & 0xff);
					tb = (byte)(idToken & 0xff);
					if (userDataToken[lastReason + i] < 255)
					{
						tr = (byte)((tr * userDataToken[lastReason + i] + 0xff) >> 8);
						tg = (byte)((tg * userDataToken[lastReason + i] + 0xff) >> 8);
						tb = (byte)((tb * userDataToken[lastReason + i] + 0xff) >> 8);
						ta = (byte)((ta * userDataToken[lastReason + i] + 0xff) >> 8);
					}
					if (ta != 0)
					{
						r = (byte)(((tr * ta) + 0xff) >> 8);
						g = (byte)(((tg * ta) + 0xff) >> 8);
						b = (byte)(((tb * ta) + 0xff) >> 8);

						da = (byte)((activeCategory[nextLine + i] >> 24) & 0xff);
						dr = (byte)((activeCategory[nextLine + i] >> 16) & 0xff);
						dg = (byte)((activeCategory[nextLine + i] >> 8) & 0xff);
						db = (byte)(activeCategory[nextLine + i] & 0xff);
						tr = (byte)(((dr * da) + 0xff) >> 8);
						tg = (byte)(((dg * da) + 0xff) >> 8);
						tb = (byte)(((db * da) + 0xff) >> 8);

						dr = (byte)(r + tr - ((r * tr + 0xff) >> 8));
						dg = (byte)(g + tg - ((g * tg + 0xff) >> 8));
						db = (byte)(b + tb - ((b * tb + 0xff) >> 8));
						da = (byte)(ta + da - ((ta * da + 0xff) >> 8));
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						// The color bytes are divided back by the new alpha and packed in the same
						// ARGB order they were read in.
						activeCategory[nextLine + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}

		}

		/// <summary>
		/// Each pixel takes four bytes in R, G, B, A order, so alpha is last here, unlike the
		/// packed ints. nextLine and userDataToken count bytes, while captionMap counts pixels.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte r, g, b, a, dr, dg, db, da, tr, tg, tb, ta;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (lastReason[captionMap + i] != 0)
				{
					tr = idToken[userDataToken + 4*i];
					tg = idToken[userDataToken + 4*i+1];
					tb = idToken[userDataToken + 4*i+2];
					ta = idToken[userDataToken + 4*i+3];
					if (lastReason[captionMap + i] < 255)
					{
						tr = (byte)((tr * lastReason[captionMap + i] + 0xff) >> 8);
						tg = (byte)((tg * lastReason[captionMap + i] + 0xff) >> 8);
						tb = (byte)((tb * lastReason[captionMap + i] + 0xff) >> 8);
						ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
					}
					if (ta != 0)
					{
						r = (byte)(((tr * ta) + 0xff) >> 8);
						g = (byte)(((tg * ta) + 0xff) >> 8);
						b = (byte)(((tb * ta) + 0xff) >> 8);

						dr = activeCategory[nextLine + 4*i];
						dg = activeCategory[nextLine + 4*i+1];
						db = activeCategory[nextLine + 4*i+2];
						da = activeCategory[nextLine + 4*i+3];
						tr = (byte)(((dr * da) + 0xff) >> 8);
						tg = (byte)(((dg * da) + 0xff) >> 8);
						tb = (byte)(((db * da) + 0xff) >> 8);

						dr = (byte)(r + tr - ((r * tr + 0xff) >> 8));
						dg = (byte)(g + tg - ((g * tg + 0xff) >> 8));
						db = (byte)(b + tb - ((b * tb + 0xff) >> 8));
						da = (byte)(ta + da - ((ta * da + 0xff) >> 8));
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						// All four bytes are written back, including the combined alpha.
						activeCategory[nextLine + 4*i] = dr;
						activeCategory[nextLine + 4*i + 1] = dg;
						activeCategory[nextLine + 4*i + 2] = db;
						activeCategory[nextLine + 4*i + 3] = da;
					}
				}
			}

		}


		/// <summary>
		/// The single color is still a packed ARGB int, and its top byte ends up in byte 3 of each
		/// RGBA pixel.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte r, g, b, a, dr, dg, db, da, tr, tg, tb, ta;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (userDataToken[lastReason + i] != 0)
				{
					ta = (byte)((idToken >> 24) & 0xff);
					tr = (byte)((idToken >> 16) & 0xff);
					tg = (byte)((idToken >> 8) & 0xff);
					tb = (byte)(idToken & 0xff);
					if (userDataToken[lastReason + i] < 255)
					{
						tr = (byte)((tr * userDataToken[lastReason + i] + 0xff) >> 8);
						tg = (byte)((tg * userDataToken[lastReason + i] + 0xff) >> 8);
						tb = (byte)((tb * userDataToken[lastReason + i] + 0xff) >> 8);
						ta = (byte)((ta * userDataToken[lastReason + i] + 0xff) >> 8);
					}
					if (ta != 0)
					{
						r = (byte)(((tr * ta) + 0xff) >> 8);
						g = (byte)(((tg * ta) + 0xff) >> 8);
						b = (byte)(((tb * ta) + 0xff) >> 8);

						dr = activeCategory[nextLine + 4 * i];
						dg = activeCategory[nextLine + 4 * i + 1];
						db = activeCategory[nextLine + 4 * i + 2];
						da = activeCategory[nextLine + 4 * i + 3];
						tr = (byte)(((dr * da) + 0xff) >> 8);
						tg = (byte)(((dg * da) + 0xff) >> 8);
						tb = (byte)(((db * da) + 0xff) >> 8);

						dr = (byte)(r + tr - ((r * tr + 0xff) >> 8));
						dg = (byte)(g + tg - ((g * tg + 0xff) >> 8));
						db = (byte)(b + tb - ((b * tb + 0xff) >> 8));
						da = (byte)(ta + da - ((ta * da + 0xff) >> 8));
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						activeCategory[nextLine + 4 * i] = dr;
						activeCategory[nextLine + 4 * i + 1] = dg;
						activeCategory[nextLine + 4 * i + 2] = db;
						activeCategory[nextLine + 4 * i + 3] = da;
					}
				}
			}

		}

		/// <summary>
		/// The destination has three bytes per pixel with no alpha channel, while the source keeps
		/// four RGBA bytes per pixel. The destination is treated as opaque through a = 0xff, so
		/// nothing needs dividing and no alpha is stored.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte r, g, b, a = 0xff, dr, dg, db, tr, tg, tb, ta;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (lastReason[captionMap + i] != 0)
				{
					tr = idToken[userDataToken + 4*i];
					tg = idToken[userDataToken + 4*i+1];
					tb = idToken[userDataToken + 4*i+2];
					ta = idToken[userDataToken + 4*i+3];
					if (lastReason[captionMap + i] < 255)
					{
						tr = (byte)((tr * lastReason[captionMap + i] + 0xff) >> 8);
						tg = (byte)((tg * lastReason[captionMap + i] + 0xff) >> 8);
						tb = (byte)((tb * lastReason[captionMap + i] + 0xff) >> 8);
						ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
					}
					if (ta != 0)
					{
						r = (byte)(((tr * ta) + 0xff) >> 8);
						g = (byte)(((tg * ta) + 0xff) >> 8);
						b = (byte)(((tb * ta) + 0xff) >> 8);

						dr = activeCategory[nextLine + 3*i];
						dg = activeCategory[nextLine + 3*i+1];
						db = activeCategory[nextLine + 3*i+2];
						// Multiplying by a = 255 leaves each destination byte unchanged, because
						// (dr·255 + 255) >> 8 equals dr for 0–255, for example 100 stays 100.
						tr = (byte)(((dr * a) + 0xff) >> 8);
						tg = (byte)(((dg * a) + 0xff) >> 8);
						tb = (byte)(((db * a) + 0xff) >> 8);
						
						// Only the screened color bytes are kept, because an opaque destination
						// stays opaque.
						dr = (byte)(r + tr - ((r * tr + 0xff) >> 8));
						dg = (byte)(g + tg - ((g * tg + 0xff) >> 8));
						db = (byte)(b + tb - ((b * tb + 0xff) >> 8));

						activeCategory[nextLine + 3*i]	  = dr;
						activeCategory[nextLine + 3*i + 1] = dg;
						activeCategory[nextLine + 3*i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// This is the single-color form for 3-byte RGB rows, and the color is unpacked per pixel
		/// for the same reason as in the packed-int variant.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte r, g, b, a=0xff, dr, dg, db, tr, tg, tb, ta;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (userDataToken[lastReason + i] != 0)
				{
					ta = (byte)((idToken >> 24) & 0xff);
					tr = (byte)((idToken >> 16) & 0xff);
					tg = (byte)((idToken >> 8) & 0xff);
					tb = (byte)(idToken & 0xff);
					if (userDataToken[lastReason + i] < 255)
					{
						tr = (byte)((tr * userDataToken[lastReason + i] + 0xff) >> 8);
						tg = (byte)((tg * userDataToken[lastReason + i] + 0xff) >> 8);
						tb = (byte)((tb * userDataToken[lastReason + i] + 0xff) >> 8);
						ta = (byte)((ta * userDataToken[lastReason + i] + 0xff) >> 8);
					}
					if (ta != 0)
					{
						r = (byte)(((tr * ta) + 0xff) >> 8);
						g = (byte)(((tg * ta) + 0xff) >> 8);
						b = (byte)(((tb * ta) + 0xff) >> 8);

						dr = activeCategory[nextLine + 3 * i];
						dg = activeCategory[nextLine + 3 * i + 1];
						db = activeCategory[nextLine + 3 * i + 2];
						tr = (byte)(((dr * a) + 0xff) >> 8);
						tg = (byte)(((dg * a) + 0xff) >> 8);
						tb = (byte)(((db * a) + 0xff) >> 8);

						dr = (byte)(r + tr - ((r * tr + 0xff) >> 8));
						dg = (byte)(g + tg - ((g * tg + 0xff) >> 8));
						db = (byte)(b + tb - ((b * tb + 0xff) >> 8));

						activeCategory[nextLine + 3 * i] = dr;
						activeCategory[nextLine + 3 * i + 1] = dg;
						activeCategory[nextLine + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Each destination pixel is one byte, and each source pixel is a pair at userDataToken +
		/// 2i. The second byte of the pair gates the write and multiplies the first, and the
		/// product is screened onto the destination byte.
		/// </summary>
		internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte r, g, b, a = 0xff, da, dr, ta, tr;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (lastReason[captionMap + i] != 0)
				{
					ta = idToken[userDataToken + 2*i];
					tr = idToken[userDataToken + 2*i + 1];
					if (lastReason[captionMap + i] < 255)
					{
						ta = (byte)((ta * lastReason[captionMap + i] + 0xff) >> 8);
						tr = (byte)((tr * lastReason[captionMap + i] + 0xff) >> 8);
					}
					// Only the second byte of the pair decides whether the pixel is touched.
					if (tr != 0)
					{
						// The first byte is multiplied by the second, for example 200 and 128 give
						// (25600 + 255) >> 8 = 100.
						r = (byte)(((ta * tr) + 0xff) >> 8);
						dr = activeCategory[nextLine + i];
						// Multiplying by a = 255 returns the destination byte unchanged, so the
						// next line is a plain screen of r over it.
						g = (byte)(((dr * a) + 0xff) >> 8);
						dr = (byte)(r + g - ((r * g + 0xff) >> 8));
						activeCategory[nextLine + i] = dr;
					}
				}
			}

		}

		/// <summary>
		/// Bits 8–15 of idToken play the role of the pair's second byte and bits 0–7 the first, and
		/// the upper 16 bits are ignored.
		/// </summary>
		internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte r, g, b, a = 0xff, da, ta, tr;
			int i;
			for (i = 0; i < manager; i++)
			{
				if (userDataToken[lastReason + i] != 0)
				{
					tr = (byte)((idToken >> 8) & 0xff);
					ta = (byte)(idToken & 0xff);
					if (userDataToken[lastReason + i] < 255)
					{
						ta = (byte)((ta * userDataToken[lastReason + i] + 0xff) >> 8);
						tr = (byte)((tr * userDataToken[lastReason + i] + 0xff) >> 8);
					}
					if (tr != 0)
					{
						r = (byte)(((ta * tr) + 0xff) >> 8);
						da = activeCategory[nextLine + i];
						g = (byte)(((da * a) + 0xff) >> 8);
						da = (byte)(r + g - ((r * g + 0xff) >> 8));
						activeCategory[nextLine + i] = da;
					}
				}
			}

		}
	}
}
