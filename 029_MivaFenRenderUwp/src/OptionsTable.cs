/*
 * Blends a source color into destination pixels under per-pixel coverage with the multiply formula
 * s·(1 − da) + s·d + d·(1 − sa), computed on premultiplied values. It then divides the result by
 * the new alpha, so stored pixels stay straight (not premultiplied). Coverage scales only the
 * source alpha, and each side's color is multiplied by its own alpha just before blending.
 * Destinations come as packed ARGB ints or four bytes (ExtractDirectory), three opaque color bytes
 * (BatchBuildIcon), one opaque gray byte (RegisterContext) or gray plus alpha (UpdateImage), each
 * with a per-pixel source or one packed color.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal class OptionsTable : ActivatorEditor
	{
		/// <summary>
		/// Packed ints with alpha in bits 24–31: destination at logCollection[childUrl + i], source
		/// at addressList[nameInstance + i] and coverage at timerHandle[currentGenerator + i], for
		/// keywordsEnabled pixels.
		/// </summary>
		internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != timerHandle[currentGenerator + i])
				{
					byte qa = (byte)((addressList[nameInstance + i] >> 24) & 0xff);
					byte qd = (byte)((addressList[nameInstance + i] >> 16) & 0xff);
					byte qe = (byte)((addressList[nameInstance + i] >> 8) & 0xff);
					byte qf = (byte)((addressList[nameInstance + i]) & 0xff);

					// Only alpha is scaled by coverage, because the color channels are straight
					// and are premultiplied below from this scaled alpha.
					if (255 > timerHandle[currentGenerator + i])
					{
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						// Premultiplies the source color; qd = 255 with qa = 128 gives (32640 +
						// 255) >> 8 = 128.
						byte qg = (byte)((((qd * qa) + 0xff) >> 8));
						byte qh = (byte)((((qe * qa) + 0xff) >> 8));
						byte qi = (byte)((((qf * qa) + 0xff) >> 8));

						byte db = (byte)((logCollection[childUrl + i] >> 24) & 0xff);
						byte dd = (byte)((logCollection[childUrl + i] >> 16) & 0xff);
						byte de = (byte)((logCollection[childUrl + i] >> 8) & 0xff);
						byte df = (byte)((logCollection[childUrl + i]) & 0xff);

						// A fully transparent destination has no color to multiply with, and the
						// un-premultiply step would divide by zero. This case therefore copies the
						// straight source color and its coverage-scaled alpha.
						if (0 != db)
						{
							byte dg = (byte)((((dd * db) + 0xff) >> 8));
							byte dh = (byte)((((de * db) + 0xff) >> 8));
							byte di = (byte)((((df * db) + 0xff) >> 8));

							// Complements of the two alphas, the (1 − sa) and (1 − da) factors of
							// the formula.
							byte qldb = (byte)(255 - qa);
							byte dqlb = (byte)(255 - db);

							// With both sides opaque the outer terms vanish and this reduces to
							// s·d/255; for example, 200 and 100 give (20000 + 255) >> 8 = 79.
							dd = ((byte)((((qg * dqlb) + (qg * dg) + (dg * qldb)) + 0xff) >> 8));
							de = ((byte)((((qh * dqlb) + (qh * dh) + (dh * qldb)) + 0xff) >> 8));
							df = ((byte)((((qi * dqlb) + (qi * di) + (di * qldb)) + 0xff) >> 8));

							// The new alpha is never below qa, because (qa·db + 255) >> 8 ≤ db.
							// Since qa is nonzero here, the divisions below never have a zero
							// divisor.
							db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));
							// Undoes premultiplication, with Min clamping values that rounding
							// pushes past 255; a color of 100 at alpha 128 becomes 100·255/128 =
							// 199.
							dd = (byte)System.Math.Min(255, dd * 255 / db);
							de = (byte)System.Math.Min(255, de * 255 / db);
							df = (byte)System.Math.Min(255, df * 255 / db);
						}
						else
						{
							dd = qd;
							de = qe;
							df = qf;
							db = qa;
						}

						// Stored in the same ARGB layout, still as straight color.
						logCollection[childUrl + i] = ((db << 24) + (dd << 16) + (de << 8) + df);
					}
				}
			}
		}

		/// <summary>
		/// Uses one packed source color for every pixel; its three color bytes are unpacked once
		/// before the loop because only alpha changes per pixel.
		/// </summary>
		internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			byte qa;
			byte db, dd, de, df;

			byte qd = (byte)((addressList >> 16) & 0xff);
			byte qe = (byte)((addressList >> 8) & 0xff);
			byte qf = (byte)((addressList) & 0xff);

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					// Reloaded for each pixel because coverage scaling overwrites qa.
					qa = (byte)((addressList >> 24) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						byte qg = (byte)((((qd * qa) + 0xff) >> 8));
						byte qh = (byte)((((qe * qa) + 0xff) >> 8));
						byte qi = (byte)((((qf * qa) + 0xff) >> 8));

						db = (byte)((logCollection[childUrl + i] >> 24) & 0xff);
						dd = (byte)((logCollection[childUrl + i] >> 16) & 0xff);
						de = (byte)((logCollection[childUrl + i] >> 8) & 0xff);
						df = (byte)((logCollection[childUrl + i]) & 0xff);

						if (0 != db)
						{
							byte dg = (byte)((((dd * db) + 0xff) >> 8));
							byte dh = (byte)((((de * db) + 0xff) >> 8));
							byte di = (byte)((((df * db) + 0xff) >> 8));

							byte qldb = (byte)(255 - qa);
							byte dqlb = (byte)(255 - db);

							dd = ((byte)((((qg * dqlb) + (qg * dg) + (dg * qldb)) + 0xff) >> 8));
							de = ((byte)((((qh * dqlb) + (qh * dh) + (dh * qldb)) + 0xff) >> 8));
							df = ((byte)((((qi * dqlb) + (qi * di) + (di * qldb)) + 0xff) >> 8));

							db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));
							dd = (byte)System.Math.Min(255, dd * 255 / db);
							de = (byte)System.Math.Min(255, de * 255 / db);
							df = (byte)System.Math.Min(255, df * 255 / db);
						}
						else
						{
							dd = qd;
							de = qe;
							df = qf;
							db = qa;
						}

						logCollection[childUrl + i] = ((db << 24) + (dd << 16) + (de << 8) + df);
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel for source and destination, with color at offsets 0–2 and alpha at
		/// offset 3; coverage stays one byte per pixel.
		/// </summary>
		internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != timerHandle[currentGenerator + i])
				{
					byte qd = addressList[nameInstance + 4 * i];
					byte qe = addressList[nameInstance + 4 * i + 1];
					byte qf = addressList[nameInstance + 4 * i + 2];
					byte qa = addressList[nameInstance + 4 * i + 3];

					if (255 > timerHandle[currentGenerator + i])
					{
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						byte qg = (byte)((((qd * qa) + 0xff) >> 8));
						byte qh = (byte)((((qe * qa) + 0xff) >> 8));
						byte qi = (byte)((((qf * qa) + 0xff) >> 8));

						byte dd = logCollection[childUrl + 4 * i];
						byte de = logCollection[childUrl + 4 * i + 1];
						byte df = logCollection[childUrl + 4 * i + 2];
						byte db = logCollection[childUrl + 4 * i + 3];

						if (0 != db)
						{
							byte dg = (byte)((((dd * db) + 0xff) >> 8));
							byte dh = (byte)((((de * db) + 0xff) >> 8));
							byte di = (byte)((((df * db) + 0xff) >> 8));

							byte qldb = (byte)(255 - qa);
							byte dqlb = (byte)(255 - db);

							dd = ((byte)((((qg * dqlb) + (qg * dg) + (dg * qldb)) + 0xff) >> 8));
							de = ((byte)((((qh * dqlb) + (qh * dh) + (dh * qldb)) + 0xff) >> 8));
							df = ((byte)((((qi * dqlb) + (qi * di) + (di * qldb)) + 0xff) >> 8));

							db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));
							dd = (byte)System.Math.Min(255, dd * 255 / db);
							de = (byte)System.Math.Min(255, de * 255 / db);
							df = (byte)System.Math.Min(255, df * 255 / db);
						}
						else
						{
							dd = qd;
							de = qe;
							df = qf;
							db = qa;
						}

						logCollection[childUrl + 4 * i] = dd;
						logCollection[childUrl + 4 * i + 1] = de;
						logCollection[childUrl + 4 * i + 2] = df;
						logCollection[childUrl + 4 * i + 3] = db;
					}
				}
			}
		}

		/// <summary>
		/// Blends a single packed color (alpha in the top byte, color in the low three bytes) into
		/// four-byte pixels whose alpha sits at offset 3.
		/// </summary>
		internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			byte qa;
			byte dd, de, df, db;

			var qd = (byte)((addressList >> 16) & 0xff);
			var qe = (byte)((addressList >> 8) & 0xff);
			var qf = (byte)((addressList) & 0xff);

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					qa = (byte)((addressList >> 24) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						byte qg = (byte)((((qd * qa) + 0xff) >> 8));
						byte qh = (byte)((((qe * qa) + 0xff) >> 8));
						byte qi = (byte)((((qf * qa) + 0xff) >> 8));

						dd = logCollection[childUrl + 4 * i];
						de = logCollection[childUrl + 4 * i + 1];
						df = logCollection[childUrl + 4 * i + 2];
						db = logCollection[childUrl + 4 * i + 3];

						if (0 != db)
						{
							byte dg = (byte)((((dd * db) + 0xff) >> 8));
							byte dh = (byte)((((de * db) + 0xff) >> 8));
							byte di = (byte)((((df * db) + 0xff) >> 8));

							byte qldb = (byte)(255 - qa);
							byte dqlb = (byte)(255 - db);

							dd = ((byte)((((qg * dqlb) + (qg * dg) + (dg * qldb)) + 0xff) >> 8));
							de = ((byte)((((qh * dqlb) + (qh * dh) + (dh * qldb)) + 0xff) >> 8));
							df = ((byte)((((qi * dqlb) + (qi * di) + (di * qldb)) + 0xff) >> 8));

							db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));
							dd = (byte)System.Math.Min(255, dd * 255 / db);
							de = (byte)System.Math.Min(255, de * 255 / db);
							df = (byte)System.Math.Min(255, df * 255 / db);
						}
						else
						{
							dd = qd;
							de = qe;
							df = qf;
							db = qa;
						}

						logCollection[childUrl + 4 * i] = dd;
						logCollection[childUrl + 4 * i + 1] = de;
						logCollection[childUrl + 4 * i + 2] = df;
						logCollection[childUrl + 4 * i + 3] = db;
					}
				}
			}
		}

		/// <summary>
		/// The destination is three color bytes per pixel with no alpha, so it is treated as
		/// opaque. Fixing db at 255 makes dieb zero, which drops the s·(1 − da) term, and no alpha
		/// or un-premultiply step is needed. The source is four bytes per pixel with alpha at
		/// offset 3.
		/// </summary>
		internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			const byte db = (byte)(255);
			byte dd, de, df, dj, dk, dl;
			byte qg, qh, qi, qa;

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != timerHandle[currentGenerator + i])
				{
					qg = addressList[nameInstance + 4 * i];
					qh = addressList[nameInstance + 4 * i + 1];
					qi = addressList[nameInstance + 4 * i + 2];
					qa = addressList[nameInstance + 4 * i + 3];

					if (255 > timerHandle[currentGenerator + i])
					{
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						// Premultiplied source color; the opaque destination color is used as
						// stored.
						var qdb = (byte)((((qg * qa) + 0xff) >> 8));
						var qeb = (byte)((((qh * qa) + 0xff) >> 8));
						var qfb = (byte)((((qi * qa) + 0xff) >> 8));

						dd = logCollection[childUrl + 3 * i];
						de = logCollection[childUrl + 3 * i + 1];
						df = logCollection[childUrl + 3 * i + 2];

						// dj, dk and dl hold the destination color for the d·(1 − sa) term.
						dj = dd;
						dk = de;
						dl = df;

						var didb = (byte)(255 - qa);
						var dieb = (byte)(255 - db);

						// For white source (qg = 255) at qa = 128, qdb is 128, so d = 100 gives
						// (12800 + 0 + 100·127 + 255) >> 8 = 100: multiplying by white keeps the
						// destination.
						dd = ((byte)(((qdb * (int)(dd)) + (qdb * dieb) + (dj * didb) + 0xff) >> 8));
						de = ((byte)(((qeb * (int)(de)) + (qeb * dieb) + (dk * didb) + 0xff) >> 8));
						df = ((byte)(((qfb * (int)(df)) + (qfb * dieb) + (dl * didb) + 0xff) >> 8));

						logCollection[childUrl + 3 * i] = dd;
						logCollection[childUrl + 3 * i + 1] = de;
						logCollection[childUrl + 3 * i + 2] = df;
					}
				}
			}
		}

		/// <summary>
		/// Uses the same opaque three-byte destination with one packed source color, whose color
		/// bytes are unpacked once before the loop.
		/// </summary>
		internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			const byte db = (byte)(255);
			byte dd, de, df, dj, dk, dl;
			byte qg, qh, qi, qa;

			byte qj = (byte)((addressList >> 16) & 0xff);
			byte qk = (byte)((addressList >> 8) & 0xff);
			byte ql = (byte)((addressList) & 0xff);

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					qa = (byte)((addressList >> 24) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						qg = (byte)((((qj * qa) + 0xff) >> 8));
						qh = (byte)((((qk * qa) + 0xff) >> 8));
						qi = (byte)((((ql * qa) + 0xff) >> 8));

						dd = logCollection[childUrl + 3 * i];
						de = logCollection[childUrl + 3 * i + 1];
						df = logCollection[childUrl + 3 * i + 2];

						dj = dd;
						dk = de;
						dl = df;

						var didb = (byte)(255 - qa);
						var dieb = (byte)(255 - db);

						dd = ((byte)(((qg * (int)(dd)) + (qg * dieb) + (dj * didb) + 0xff) >> 8));
						de = ((byte)(((qh * (int)(de)) + (qh * dieb) + (dk * didb) + 0xff) >> 8));
						df = ((byte)(((qi * (int)(df)) + (qi * dieb) + (dl * didb) + 0xff) >> 8));

						logCollection[childUrl + 3 * i] = dd;
						logCollection[childUrl + 3 * i + 1] = de;
						logCollection[childUrl + 3 * i + 2] = df;
					}
				}
			}
		}

		/// <summary>
		/// The destination is one gray byte per pixel, treated as opaque (db = 255); the source is
		/// two bytes per pixel, gray then alpha.
		/// </summary>
		internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			const byte db = (byte)(255);
			byte qk;

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != timerHandle[currentGenerator + i])
				{
					qk = addressList[nameInstance + 2 * i];
					byte qa = addressList[nameInstance + 2 * i + 1];

					if (255 > timerHandle[currentGenerator + i])
					{
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						// Premultiplied source gray.
						var dmb = (byte)((((qk * qa) + 0xff) >> 8));

						var dd = logCollection[childUrl + i];
						var dm = dd;

						byte qldb = (byte)(255 - qa);
						byte dqlb = (byte)(255 - db);

						// Same multiply as the color versions; with dqlb zero, the s·(1 − da) term
						// drops out.
						dd = ((byte)(((dmb * (int)(dm)) + (dmb * dqlb) + (dm * qldb) + 0xff) >> 8));

						logCollection[childUrl + i] = dd;
					}
				}
			}
		}

		/// <summary>
		/// Single packed gray source, with gray in the low byte and alpha in bits 8–15.
		/// </summary>
		internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			const byte db = (byte)(255);
			byte dd;
			byte qa;

			var qk = (byte)((addressList) & 0xff);

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					// Reloaded for each pixel because coverage scaling overwrites qa.
					qa = (byte)((addressList >> 8) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						var dmb = (byte)((((qk * qa) + 0xff) >> 8));

						var qldb = (byte)(255 - qa);

						dd = logCollection[childUrl + i];
						var dm = dd;

						byte dqlb = (byte)(255 - db);

						dd = ((byte)(((dmb * (int)(dm)) + (dmb * dqlb) + (dm * qldb) + 0xff) >> 8));

						logCollection[childUrl + i] = dd;
					}
				}
			}
		}

		/// <summary>
		/// Source and destination are both two bytes per pixel, gray then alpha. Because the
		/// destination alpha is stored, the full formula and the un-premultiply step apply, as in
		/// the four-channel ExtractDirectory.
		/// </summary>
		internal override void UpdateImage(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			byte dd, da;
			byte qk;

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != timerHandle[currentGenerator + i])
				{
					qk = addressList[nameInstance + 2 * i];
					byte qa = addressList[nameInstance + 2 * i + 1];

					if (255 > timerHandle[currentGenerator + i])
					{
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						var dmb = (byte)((((qk * qa) + 0xff) >> 8));

						dd = logCollection[childUrl + 2 * i];
						da = logCollection[childUrl + 2 * i + 1];

						// Zero destination alpha copies the straight source gray and the scaled
						// alpha, which also keeps the division below away from zero.
						if (0 != da)
						{
							var dm = (byte)((((dd * da) + 0xff) >> 8));

							byte qldb = (byte)(255 - qa);
							// Because destination alpha is real here, the s*(1-da) term can be
							// non-zero.
							byte dqlb = (byte)(255 - da);

							dd = ((byte)(((dmb * (int)(dm)) + (dmb * dqlb) + (dm * qldb) + 0xff) >> 8));

							// The new alpha is at least qa, which is nonzero here, so the division
							// that follows never divides by zero.
							da = (byte)(((qa) + (da) - ((((qa) * (da)) + 0xff) >> 8)));
							dd = (byte)System.Math.Min(255, dd * 255 / da);
						}
						else
						{
							dd = qk;
							da = qa;
						}

						logCollection[childUrl + 2 * i] = dd;
						logCollection[childUrl + 2 * i + 1] = da;
					}
				}
			}
		}

		/// <summary>
		/// Single packed gray source (gray in the low byte, alpha in bits 8–15) over two-byte
		/// gray-alpha destination pixels.
		/// </summary>
		internal override void UpdateImage(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			byte da;
			byte dd;

			var qk = (byte)((addressList) & 0xff);

			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					byte qa = (byte)((addressList >> 8) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						var dmb = (byte)((((qk * qa) + 0xff) >> 8));

						dd = logCollection[childUrl + 2 * i];
						da = logCollection[childUrl + 2 * i + 1];

						// Zero destination alpha falls through to copying the straight source gray
						// and scaled alpha.
						if (0 != da)
						{
							var dm = (byte)((((dd * da) + 0xff) >> 8));

							byte qldb = (byte)(255 - qa);
							byte dqlb = (byte)(255 - da);

							dd = ((byte)(((dmb * (int)(dm)) + (dmb * dqlb) + (dm * qldb) + 0xff) >> 8));

							da = (byte)(((qa) + (da) - ((((qa) * (da)) + 0xff) >> 8)));
							dd = (byte)System.Math.Min(255, dd * 255 / da);
						}
						else
						{
							dd = qk;
							da = qa;
						}

						logCollection[childUrl + 2 * i] = dd;
						logCollection[childUrl + 2 * i + 1] = da;
					}
				}
			}
		}
	}
}
