/*
 * Blends a source color into destination pixels under per-pixel coverage with the exclusion
 * formula s·da + d·sa − 2·s·d + s·(1 − da) + d·(1 − sa). Per color channel this simplifies to s +
 * d − 2·s·d/255, and alpha becomes sa + da − sa·da/255. Both sides are premultiplied: coverage
 * scales all four source channels, and destination color is used without multiplying by its alpha.
 * The four ExtractDirectory overloads cover a packed-int or four-byte destination, each with
 * either a per-pixel source span or one packed color. Pixels with zero coverage or zero scaled
 * source alpha stay unchanged.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal class WindowConverter : ActivatorEditor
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

					// Scaling all four channels keeps the source premultiplied; (x·c + 255) >> 8
					// approximates x·c/255, and coverage 255 is skipped because it would return x
					// unchanged.
					if (255 > timerHandle[currentGenerator + i])
					{
						qd = (byte)((((qd * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qe = (byte)((((qe * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qf = (byte)((((qf * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					// Zero scaled source alpha leaves the pixel as it was.
					if (0 != qa)
					{
						byte db = (byte)((logCollection[childUrl + i] >> 24) & 0xff);
						byte dd = (byte)((logCollection[childUrl + i] >> 16) & 0xff);
						byte de = (byte)((logCollection[childUrl + i] >> 8) & 0xff);
						byte df = (byte)((logCollection[childUrl + i]) & 0xff);

						// The (1 − da) and (1 − sa) factors for the terms that keep each side's
						// color where the other side is transparent.
						var didb = (byte)(255 - db);
						var dieb = (byte)(255 - qa);

						// With both sides opaque, qd = 200 and dd = 100 give 51000 + 25500 − 40000
						// + 255 = 36755, and 36755 >> 8 = 143, matching 200 + 100 − 2·200·100/255
						// ≈ 143.
						dd = ((byte)(((qd * (int)(db)) + (dd * qa) - (2 * qd * dd) + (qd * didb) + (dd * dieb) + 0xff) >> 8));
						de = ((byte)(((qe * (int)(db)) + (de * qa) - (2 * qe * de) + (qe * didb) + (de * dieb) + 0xff) >> 8));
						df = ((byte)(((qf * (int)(db)) + (df * qa) - (2 * qf * df) + (qf * didb) + (df * dieb) + 0xff) >> 8));

						// Union of the alphas; the result is never below qa.
						db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));

						// Repacked alpha-first, in the layout it was read in.
						logCollection[childUrl + i] = ((db << 24) + (dd << 16) + (de << 8) + df);
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed source color (alpha in the top byte) into every pixel; it is unpacked
		/// inside the loop because coverage scaling overwrites the locals.
		/// </summary>
		internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					byte qa = (byte)((addressList >> 24) & 0xff);
					byte qd = (byte)((addressList >> 16) & 0xff);
					byte qe = (byte)((addressList >> 8) & 0xff);
					byte qf = (byte)((addressList) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qd = (byte)((((qd * nameInstance[timerHandle + i]) + 0xff) >> 8));
						qe = (byte)((((qe * nameInstance[timerHandle + i]) + 0xff) >> 8));
						qf = (byte)((((qf * nameInstance[timerHandle + i]) + 0xff) >> 8));
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						byte db = (byte)((logCollection[childUrl + i] >> 24) & 0xff);
						byte dd = (byte)((logCollection[childUrl + i] >> 16) & 0xff);
						byte de = (byte)((logCollection[childUrl + i] >> 8) & 0xff);
						byte df = (byte)((logCollection[childUrl + i]) & 0xff);

						var didb = (byte)(255 - db);
						var dieb = (byte)(255 - qa);

						dd = ((byte)(((qd * (int)(db)) + (dd * qa) - (2 * qd * dd) + (qd * didb) + (dd * dieb) + 0xff) >> 8));
						de = ((byte)(((qe * (int)(db)) + (de * qa) - (2 * qe * de) + (qe * didb) + (de * dieb) + 0xff) >> 8));
						df = ((byte)(((qf * (int)(db)) + (df * qa) - (2 * qf * df) + (qf * didb) + (df * dieb) + 0xff) >> 8));

						db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));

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
						qd = (byte)((((qd * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qe = (byte)((((qe * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qf = (byte)((((qf * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						byte dd = logCollection[childUrl + 4 * i];
						byte de = logCollection[childUrl + 4 * i + 1];
						byte df = logCollection[childUrl + 4 * i + 2];
						byte db = logCollection[childUrl + 4 * i + 3];

						var didb = (byte)(255 - db);
						var dieb = (byte)(255 - qa);

						dd = ((byte)(((qd * (int)(db)) + (dd * qa) - (2 * qd * dd) + (qd * didb) + (dd * dieb) + 0xff) >> 8));
						de = ((byte)(((qe * (int)(db)) + (de * qa) - (2 * qe * de) + (qe * didb) + (de * dieb) + 0xff) >> 8));
						df = ((byte)(((qf * (int)(db)) + (df * qa) - (2 * qf * df) + (qf * didb) + (df * dieb) + 0xff) >> 8));

						db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));

						// Written back in the order it was read, with alpha last.
						logCollection[childUrl + 4 * i] = dd;
						logCollection[childUrl + 4 * i + 1] = de;
						logCollection[childUrl + 4 * i + 2] = df;
						logCollection[childUrl + 4 * i + 3] = db;
					}
				}
			}
		}

		/// <summary>
		/// Blends a single packed color (alpha in the top byte) into four-byte destination pixels
		/// with alpha at offset 3.
		/// </summary>
		internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					byte qa = (byte)((addressList >> 24) & 0xff);
					byte qd = (byte)((addressList >> 16) & 0xff);
					byte qe = (byte)((addressList >> 8) & 0xff);
					byte qf = (byte)((addressList) & 0xff);

					if (255 > nameInstance[timerHandle + i])
					{
						qd = (byte)((((qd * nameInstance[timerHandle + i]) + 0xff) >> 8));
						qe = (byte)((((qe * nameInstance[timerHandle + i]) + 0xff) >> 8));
						qf = (byte)((((qf * nameInstance[timerHandle + i]) + 0xff) >> 8));
						qa = (byte)((((qa * nameInstance[timerHandle + i]) + 0xff) >> 8));
					}

					if (0 != qa)
					{
						byte dd = logCollection[childUrl + 4 * i];
						byte de = logCollection[childUrl + 4 * i + 1];
						byte df = logCollection[childUrl + 4 * i + 2];
						byte db = logCollection[childUrl + 4 * i + 3];

						var didb = (byte)(255 - db);
						var dieb = (byte)(255 - qa);

						dd = ((byte)(((qd * (int)(db)) + (dd * qa) - (2 * qd * dd) + (qd * didb) + (dd * dieb) + 0xff) >> 8));
						de = ((byte)(((qe * (int)(db)) + (de * qa) - (2 * qe * de) + (qe * didb) + (de * dieb) + 0xff) >> 8));
						df = ((byte)(((qf * (int)(db)) + (df * qa) - (2 * qf * df) + (qf * didb) + (df * dieb) + 0xff) >> 8));

						db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));

						logCollection[childUrl + 4 * i] = dd;
						logCollection[childUrl + 4 * i + 1] = de;
						logCollection[childUrl + 4 * i + 2] = df;
						logCollection[childUrl + 4 * i + 3] = db;
					}
				}
			}
		}
	}
}
