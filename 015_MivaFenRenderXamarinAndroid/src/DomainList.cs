/*
 * Blends a source into a run of destination pixels with the difference formula and updates the
 * destination in place. The four PublishDevice overrides follow the base class's shapes: packed
 * int pixels or 4-byte pixels, fed by a per-pixel source array or by one int color. For each
 * pixel, the mask byte first gates and scales the source. Each channel then becomes s + b -
 * 2*min(s*ba, b*dqm)/255, and alpha becomes dqm + ba - dqm*ba/255.
 */
using System;
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DomainList : RegistryTree
	{
		public DomainList ()
		{
		}

		/// <summary>
		/// For each of the uriLength pixels, pixel i reads source timerList[colorToken + i] and
		/// mask categoryID[logDisposed + i], and writes destination rootSyncObject[childReason +
		/// i]. The caller must size all three arrays for the whole run.
		/// </summary>
		internal override void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Difference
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

					// Color and alpha are scaled by the same mask factor. At 255 the formula would
					// return each value unchanged, so the branch is skipped.
					if (categoryID [logDisposed + i] < 255)
					{
						sb = (byte)((sb * categoryID [logDisposed + i] + 255) >> 8);
						sc = (byte)((sc * categoryID [logDisposed + i] + 255) >> 8);
						sd = (byte)((sd * categoryID [logDisposed + i] + 255) >> 8);
						dqm = (byte)((dqm * categoryID [logDisposed + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						ba = (byte)((rootSyncObject [childReason + i] >> 24) & 0xff);
						bb = (byte)((rootSyncObject [childReason + i] >> 16) & 0xff);
						bc = (byte)((rootSyncObject [childReason + i] >> 8) & 0xff);
						bd = (byte)((rootSyncObject [childReason + i]) & 0xff);

						// Each channel subtracts twice the smaller of source-times-backdrop-alpha
						// and backdrop-times-source-alpha. Example with both alphas 255: s = 200
						// and b = 100 give min(51000, 25500) = 25500, then 300 - ((51000 + 255) >>
						// 8) = 300 - 200 = 100, which is the absolute difference.
						bb = (byte)(sb + bb - ((2 * Math.Min (sb * ba, bb * dqm) + 255) >> 8));
						bc = (byte)(sc + bc - ((2 * Math.Min (sc * ba, bc * dqm) + 255) >> 8));
						bd = (byte)(sd + bd - ((2 * Math.Min (sd * ba, bd * dqm) + 255) >> 8));

						// Two opaque inputs give 255 + 255 - ((65025 + 255) >> 8) = 255, so an
						// opaque result stays opaque.
						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + i] = (ba << 24) + (bb << 16) + (bc << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color variant: timerList is a single packed color, and only the mask read from
		/// colorToken[categoryID + i] changes from pixel to pixel.
		/// </summary>
		internal override void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Difference
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (colorToken [categoryID + i] != 0)
				{
					// Unpacked for each pixel because a partial mask overwrites these locals.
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

						bb = (byte)(sb + bb - ((2 * Math.Min (sb * ba, bb * dqm) + 255) >> 8));
						bc = (byte)(sc + bc - ((2 * Math.Min (sc * ba, bc * dqm) + 255) >> 8));
						bd = (byte)(sd + bd - ((2 * Math.Min (sd * ba, bd * dqm) + 255) >> 8));

						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + i] = (ba << 24) + (bb << 16) + (bc << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel, starting at offset + 4*i in both the source and the destination,
		/// with alpha in the last byte. The mask array advances one byte per pixel.
		/// </summary>
		internal override void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Difference
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (categoryID [logDisposed + i] != 0)
				{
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

						bb = (byte)(sb + bb - ((2 * Math.Min (sb * ba, bb * dqm) + 255) >> 8));
						bc = (byte)(sc + bc - ((2 * Math.Min (sc * ba, bc * dqm) + 255) >> 8));
						bd = (byte)(sd + bd - ((2 * Math.Min (sd * ba, bd * dqm) + 255) >> 8));

						// Alpha is updated only after the three channels, because each channel
						// formula uses the old backdrop alpha ba.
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
		/// Blends one int color into 4-byte pixels. The color is split by shifts and written back
		/// as three color bytes followed by alpha.
		/// </summary>
		internal override void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Difference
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

						bb = (byte)(sb + bb - ((2 * Math.Min (sb * ba, bb * dqm) + 255) >> 8));
						bc = (byte)(sc + bc - ((2 * Math.Min (sc * ba, bc * dqm) + 255) >> 8));
						bd = (byte)(sd + bd - ((2 * Math.Min (sd * ba, bd * dqm) + 255) >> 8));

						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						// Writes back in the order it reads. Pixels whose mask or scaled alpha is
						// zero never reach here and keep their bytes.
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
