/*
 * Blends a source color into a span of destination pixels under a per-pixel coverage byte. Color
 * channels use the premultiplied difference formula d' = s + d − 2·min(s·da, d·sa)/255, and alpha
 * becomes sa + da − sa·da/255. The four ExtractDirectory overloads differ only in storage: the
 * destination is packed ints with alpha in the top byte or four bytes per pixel with alpha last,
 * and the source is either a parallel span or one packed int color reused for every pixel. Each
 * call reads coverage and source and writes the destination in place, leaving pixels with zero
 * coverage or zero scaled source alpha untouched.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Source and destination are both treated as premultiplied: coverage scales all four source
	/// channels, and destination channels enter the formula without being multiplied by their
	/// alpha.
	/// </summary>
	internal class DomainResolver : ActivatorEditor
	{
		/// <summary>
		/// Handles keywordsEnabled pixels: destination at logCollection[childUrl + i], source at
		/// addressList[nameInstance + i], coverage at timerHandle[currentGenerator + i]; each span
		/// must hold that many entries past its offset.
		/// </summary>
		internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
		{
			for (int i = 0; i < keywordsEnabled; ++i)
			{
				// Zero coverage skips the pixel, so the destination keeps its old value.
				if (0 != timerHandle[currentGenerator + i])
				{
					byte qa = (byte)((addressList[nameInstance + i] >> 24) & 0xff);
					byte qd = (byte)((addressList[nameInstance + i] >> 16) & 0xff);
					byte qe = (byte)((addressList[nameInstance + i] >> 8) & 0xff);
					byte qf = (byte)((addressList[nameInstance + i]) & 0xff);

					// Full coverage (255) skips scaling, which would change nothing anyway,
					// because (x·255 + 255) >> 8 equals x for every byte x, e.g. 200 → 51255 >> 8
					// = 200.
					if (255 > timerHandle[currentGenerator + i])
					{
						// (x·c + 255) >> 8 approximates x·c/255; for x = 200 and c = 128, 25855 >>
						// 8 = 100.
						qd = (byte)((((qd * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qe = (byte)((((qe * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qf = (byte)((((qf * timerHandle[currentGenerator + i]) + 0xff) >> 8));
						qa = (byte)((((qa * timerHandle[currentGenerator + i]) + 0xff) >> 8));
					}

					// A source whose alpha is zero after coverage cannot change the pixel, so it
					// is skipped.
					if (0 != qa)
					{
						byte db = (byte)((logCollection[childUrl + i] >> 24) & 0xff);
						byte dd = (byte)((logCollection[childUrl + i] >> 16) & 0xff);
						byte de = (byte)((logCollection[childUrl + i] >> 8) & 0xff);
						byte df = (byte)((logCollection[childUrl + i]) & 0xff);

						// With opaque source and destination (qa = db = 255), qd = 200 and dd = 50
						// give 250 − ((2·12750 + 255) >> 8) = 250 − 100 = 150, the absolute
						// difference of the two channels.
						dd = (byte)(((qd) + (dd) - (((2 * System.Math.Min(qd * (int)(db), dd * (int)(qa))) + 0xff) >> 8)));
						de = (byte)(((qe) + (de) - (((2 * System.Math.Min(qe * (int)(db), de * (int)(qa))) + 0xff) >> 8)));
						df = (byte)(((qf) + (df) - (((2 * System.Math.Min(qf * (int)(db), df * (int)(qa))) + 0xff) >> 8)));

						// Union of the alphas; for qa = db = 128 this is 256 − ((16384 + 255) >>
						// 8) = 256 − 64 = 192.
						db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));

						// Repacked in the layout it was read in: alpha in bits 24–31, then the
						// three color channels.
						logCollection[childUrl + i] = ((db << 24) + (dd << 16) + (de << 8) + df);
					}
				}
			}
		}

		/// <summary>
		/// Applies the same blend with one packed source color (alpha in the top byte) to every
		/// pixel; here nameInstance is the coverage span, starting at timerHandle.
		/// </summary>
		internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
		{
			for (int i = 0; i < keywordsEnabled; ++i)
			{
				if (0 != nameInstance[timerHandle + i])
				{
					// Unpacked inside the loop because coverage scaling overwrites these locals
					// for each pixel.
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

						dd = (byte)(((qd) + (dd) - (((2 * System.Math.Min(qd * (int)(db), dd * (int)(qa))) + 0xff) >> 8)));
						de = (byte)(((qe) + (de) - (((2 * System.Math.Min(qe * (int)(db), de * (int)(qa))) + 0xff) >> 8)));
						df = (byte)(((qf) + (df) - (((2 * System.Math.Min(qf * (int)(db), df * (int)(qa))) + 0xff) >> 8)));

						db = (byte)(((qa) + (db) - ((((qa) * (db)) + 0xff) >> 8)));

						logCollection[childUrl + i] = ((db << 24) + (dd << 16) + (de << 8) + df);
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel for both source and destination, with color at offsets 0–2 and
		/// alpha at offset 3, so pixel i starts 4·i past each offset; coverage stays one byte per
		/// pixel.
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

						dd = (byte)(((qd) + (dd) - (((2 * System.Math.Min(qd * (int)(db), dd * (int)(qa))) + 0xff) >> 8)));
						de = (byte)(((qe) + (de) - (((2 * System.Math.Min(qe * (int)(db), de * (int)(qa))) + 0xff) >> 8)));
						df = (byte)(((qf) + (df) - (((2 * System.Math.Min(qf * (int)(db), df * (int)(qa))) + 0xff) >> 8)));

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
		/// Blends a single packed source color (alpha in the top byte) into four-byte destination
		/// pixels; that top byte ends up in the alpha slot at offset 3.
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

						dd = (byte)(((qd) + (dd) - (((2 * System.Math.Min(qd * (int)(db), dd * (int)(qa))) + 0xff) >> 8)));
						de = (byte)(((qe) + (de) - (((2 * System.Math.Min(qe * (int)(db), de * (int)(qa))) + 0xff) >> 8)));
						df = (byte)(((qf) + (df) - (((2 * System.Math.Min(qf * (int)(db), df * (int)(qa))) + 0xff) >> 8)));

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
