/*
 * Blends a source into a run of destination pixels with the exclusion formula and writes the
 * result back into the destination. The four PublishDevice overrides cover packed 32-bit int
 * pixels and 4-byte pixels, each with either a per-pixel source array or one solid int color. A
 * per-pixel mask byte gates every pixel: zero leaves it untouched, and values below 255 scale the
 * source before blending. The output alpha is the union dqm + ba - dqm*ba/255.
 */
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ContextEditor : RegistryTree
	{
		// Exclusion

		public ContextEditor ()
		{
		}

		/// <summary>
		/// Per-pixel source: pixel i reads timerList[colorToken + i] and mask
		/// categoryID[logDisposed + i], and rewrites rootSyncObject[childReason + i], for uriLength
		/// pixels. An index outside any array throws partway through, after earlier pixels are
		/// already written.
		/// </summary>
		internal override void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Exclusion
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (categoryID [logDisposed + i] != 0)
				{
					dqm = (byte)((timerList [colorToken + i] >> 24) & 0xff); //alpha
					sb = (byte)((timerList [colorToken + i] >> 16) & 0xff);
					sc = (byte)((timerList [colorToken + i] >> 8) & 0xff);
					sd = (byte)((timerList [colorToken + i]) & 0xff);

					// (x*m + 255) >> 8 approximates x*m/255, and with m = 255 it returns x
					// exactly, so this branch only saves work. Example: x = 200, m = 128 gives
					// (25600 + 255) >> 8 = 100.
					if (categoryID [logDisposed + i] < 255)
					{
						sb = (byte)((sb * categoryID [logDisposed + i] + 255) >> 8);
						sc = (byte)((sc * categoryID [logDisposed + i] + 255) >> 8);
						sd = (byte)((sd * categoryID [logDisposed + i] + 255) >> 8);
						dqm = (byte)((dqm * categoryID [logDisposed + i] + 255) >> 8);
					}

					// A source alpha of zero after scaling cannot change the destination, so the
					// read and the write are both skipped. The same holds for a zero mask byte.
					if (dqm != 0)
					{
						ba = (byte)((rootSyncObject [childReason + i] >> 24) & 0xff);
						bb = (byte)((rootSyncObject [childReason + i] >> 16) & 0xff);
						bc = (byte)((rootSyncObject [childReason + i] >> 8) & 0xff);
						bd = (byte)((rootSyncObject [childReason + i]) & 0xff);

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						// The pairs s*ba + s*(255 - ba) and b*dqm + b*(255 - dqm) each reduce to
						// 255 times the channel, leaving (255*s + 255*b - 2*s*b + 255) >> 8.
						// Example: s = 200, b = 100 gives (51000 + 25500 - 40000 + 255) >> 8 =
						// 143.
						bb = (byte)((sb * ba + bb * dqm - 2 * sb * bb + sb * dqe + bb * dqf + 255) >> 8);
						bc = (byte)((sc * ba + bc * dqm - 2 * sc * bc + sc * dqe + bc * dqf + 255) >> 8);
						bd = (byte)((sd * ba + bd * dqm - 2 * sd * bd + sd * dqe + bd * dqf + 255) >> 8);

						// Example: dqm = ba = 128 gives 128 + 128 - ((16384 + 255) >> 8) = 256 -
						// 64 = 192.
						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						// Repacks alpha into bits 24-31 and the channels into bits 16, 8 and 0,
						// the same layout the unpacking above reads.
						rootSyncObject [childReason + i] = (ba << 24) + (bb << 16) + (bc << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color overload: timerList is one packed color reused for every pixel, and
		/// colorToken with offset categoryID is the mask array, so only the mask varies per pixel.
		/// </summary>
		internal override void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Exclusion
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (colorToken [categoryID + i] != 0)
				{
					// The color is unpacked again for each pixel because a partial mask rescales
					// these locals in place.
					dqm = (byte)((timerList >> 24) & 0xff); //alpha
					sb = (byte)((timerList >> 16) & 0xff);
					sc = (byte)((timerList >> 8) & 0xff);
					sd = (byte)((timerList) & 0xff);

					if (colorToken [categoryID + i] < 255)
					{
						sb = (byte)((sb * colorToken [categoryID + i] + 255) >> 8);
						sc = (byte)((sc * colorToken [categoryID + i] + 255) >> 8);
						sd = (byte)((sd * colorToken [categoryID + i] + 255) >> 8);
						dqm = (byte)((dqm * colorToken [categoryID + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						ba = (byte)((rootSyncObject [childReason + i] >> 24) & 0xff);
						bb = (byte)((rootSyncObject [childReason + i] >> 16) & 0xff);
						bc = (byte)((rootSyncObject [childReason + i] >> 8) & 0xff);
						bd = (byte)((rootSyncObject [childReason + i]) & 0xff);

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						bb = (byte)((sb * ba + bb * dqm - 2 * sb * bb + sb * dqe + bb * dqf + 255) >> 8);
						bc = (byte)((sc * ba + bc * dqm - 2 * sc * bc + sc * dqe + bc * dqf + 255) >> 8);
						bd = (byte)((sd * ba + bd * dqm - 2 * sd * bd + sd * dqe + bd * dqf + 255) >> 8);

						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + i] = (ba << 24) + (bb << 16) + (bc << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Pixel i spans four bytes starting at offset + 4*i in both the source and the
		/// destination, with alpha in the fourth byte. The mask still advances one byte per pixel.
		/// </summary>
		internal override void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Exclusion
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (categoryID [logDisposed + i] != 0)
				{
					// The color bytes come first, in the order of bits 16, 8 and 0 of the int
					// layout.
					sb = timerList [colorToken + 4 * i];
					sc = timerList [colorToken + 4 * i + 1];
					sd = timerList [colorToken + 4 * i + 2];
					dqm = timerList [colorToken + 4 * i + 3];

					if (categoryID [logDisposed + i] < 255)
					{
						sb = (byte)((sb * categoryID [logDisposed + i] + 255) >> 8);
						sc = (byte)((sc * categoryID [logDisposed + i] + 255) >> 8);
						sd = (byte)((sd * categoryID [logDisposed + i] + 255) >> 8);
						dqm = (byte)((dqm * categoryID [logDisposed + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						bb = rootSyncObject [childReason + 4 * i];
						bc = rootSyncObject [childReason + 4 * i + 1];
						bd = rootSyncObject [childReason + 4 * i + 2];
						ba = rootSyncObject [childReason + 4 * i + 3];

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						bb = (byte)((sb * ba + bb * dqm - 2 * sb * bb + sb * dqe + bb * dqf + 255) >> 8);
						bc = (byte)((sc * ba + bc * dqm - 2 * sc * bc + sc * dqe + bc * dqf + 255) >> 8);
						bd = (byte)((sd * ba + bd * dqm - 2 * sd * bd + sd * dqe + bd * dqf + 255) >> 8);

						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + 4 * i] = bb;
						rootSyncObject [childReason + 4 * i + 1] = bc;
						rootSyncObject [childReason + 4 * i + 2] = bd;
						rootSyncObject [childReason + 4 * i + 3] = ba;
					}
				}
			}
		}

		/// <summary>
		/// Splits the solid int color by shifts as the int overloads do, then stores the result as
		/// three color bytes followed by alpha.
		/// </summary>
		internal override void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Exclusion
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (colorToken [categoryID + i] != 0)
				{
					dqm = (byte)((timerList >> 24) & 0xff); //alpha
					sb = (byte)((timerList >> 16) & 0xff);
					sc = (byte)((timerList >> 8) & 0xff);
					sd = (byte)((timerList) & 0xff);

					if (colorToken [categoryID + i] < 255)
					{
						sb = (byte)((sb * colorToken [categoryID + i] + 255) >> 8);
						sc = (byte)((sc * colorToken [categoryID + i] + 255) >> 8);
						sd = (byte)((sd * colorToken [categoryID + i] + 255) >> 8);
						dqm = (byte)((dqm * colorToken [categoryID + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						bb = rootSyncObject [childReason + 4 * i];
						bc = rootSyncObject [childReason + 4 * i + 1];
						bd = rootSyncObject [childReason + 4 * i + 2];
						ba = rootSyncObject [childReason + 4 * i + 3];

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						bb = (byte)((sb * ba + bb * dqm - 2 * sb * bb + sb * dqe + bb * dqf + 255) >> 8);
						bc = (byte)((sc * ba + bc * dqm - 2 * sc * bc + sc * dqe + bc * dqf + 255) >> 8);
						bd = (byte)((sd * ba + bd * dqm - 2 * sd * bd + sd * dqe + bd * dqf + 255) >> 8);

						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + 4 * i] = bb;
						rootSyncObject [childReason + 4 * i + 1] = bc;
						rootSyncObject [childReason + 4 * i + 2] = bd;
						rootSyncObject [childReason + 4 * i + 3] = ba;
					}
				}
			}
		}
	}
}
