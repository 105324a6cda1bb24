/*
 * Blends a source into a destination in place with a color dodge formula, across three destination
 * layouts. PublishDevice handles 4-byte or packed-int pixels that carry alpha, FreeBitmap handles
 * 3-byte pixels taken as opaque, and ListMethod handles 1-byte single-channel pixels taken as
 * opaque. Each method loops over a run of pixels and skips a pixel when its mask byte or its
 * scaled source alpha is zero. Otherwise it chooses, per channel, between a saturating branch and
 * a divide branch. Here the mask scales only the source alpha, never the color bytes.
 */
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds no state; every override reads and writes only its arguments.
	/// </summary>
	internal class ServerContext : RegistryTree
	{
		public ServerContext ()
		{
		}

		/// <summary>
		/// Packed-int run: pixel i reads timerList[colorToken + i] and mask categoryID[logDisposed
		/// + i], and rewrites rootSyncObject[childReason + i].
		/// </summary>
		internal override void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Color dodge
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

					// Only alpha is scaled by a partial mask; sb, sc and sd are used as read. At
					// 255 the scaling would be an identity, so it is skipped.
					if (categoryID [logDisposed + i] < 255)
					{
						dqm = (byte)((dqm * categoryID [logDisposed + i] + 255) >> 8);
					}

					// Besides skipping pixels with no visible effect, this test keeps the later
					// division by dqm from seeing zero.
					if (dqm != 0)
					{
						ba = (byte)((rootSyncObject [childReason + i] >> 24) & 0xff);
						bb = (byte)((rootSyncObject [childReason + i] >> 16) & 0xff);
						bc = (byte)((rootSyncObject [childReason + i] >> 8) & 0xff);
						bd = (byte)((rootSyncObject [childReason + i]) & 0xff);

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						// These products feed both the branch test and the results. xdm to xdo are
						// backdrop channels times source alpha, xdp to xdr are source channels
						// times backdrop alpha, and xds is the product of the two alphas.
						int xdm = bb * dqm;
						int xdn = bc * dqm;
						int xdo = bd * dqm;

						int xdp = sb * ba;
						int xdq = sc * ba;
						int xdr = sd * ba;

						int xds = dqm * ba;

						// When s*ba + b*dqm reaches dqm*ba, the channel is (dqm*ba + s*(255 - ba)
						// + b*(255 - dqm) + 255) >> 8. Otherwise it is b*dqm / (255 - s*256/dqm)
						// plus the two tail terms. Example with both alphas 255: s = 200, b = 100
						// gives 76500 >= 65025, so the result is (65025 + 255) >> 8 = 255. s =
						// 100, b = 100 gives 51000 < 65025, so the result is 25500 / (255 - 100) =
						// 164.
						bb = (byte)((xdp + xdm) >= xds ? ((xds + sb * dqe + bb * dqf + 255) >> 8) : (xdm / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bb * dqf + 255) >> 8)));
						bc = (byte)((xdq + xdn) >= xds ? ((xds + sc * dqe + bc * dqf + 255) >> 8) : (xdn / (255 - ((sc << 8) / dqm)) + ((sc * dqe + bc * dqf + 255) >> 8)));
						bd = (byte)((xdr + xdo) >= xds ? ((xds + sd * dqe + bd * dqf + 255) >> 8) : (xdo / (255 - ((sd << 8) / dqm)) + ((sd * dqe + bd * dqf + 255) >> 8)));

						// For dqm = 255 this yields 255 whatever ba was, because (255*ba + 255) >>
						// 8 equals ba.
						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + i] = (ba << 24) + (bb << 16) + (bc << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form: one packed color in timerList applies to the whole run, and
		/// colorToken[categoryID + i] supplies each pixel's mask.
		/// </summary>
		internal override void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Color dodge
			byte ba, bb, bc, bd, sb, sc, sd;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (colorToken [categoryID + i] != 0)
				{
					// Unpacked inside the loop so that one pixel's mask-scaled alpha does not
					// carry over to the next pixel.
					dqm = (byte)((timerList >> 24) & 0xff); //alpha
					sb = (byte)((timerList >> 16) & 0xff);
					sc = (byte)((timerList >> 8) & 0xff);
					sd = (byte)((timerList) & 0xff);

					if (colorToken [categoryID + i] < 255)
					{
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

						int xdm = bb * dqm;
						int xdn = bc * dqm;
						int xdo = bd * dqm;

						int xdp = sb * ba;
						int xdq = sc * ba;
						int xdr = sd * ba;

						int xds = dqm * ba;

						// The divide branch runs only when s*ba + b*dqm < dqm*ba, which needs ba >
						// 0 and s < dqm. In that case s*256/dqm is at most 254, so the divisor
						// stays between 1 and 255.
						bb = (byte)((xdp + xdm) >= xds ? ((xds + sb * dqe + bb * dqf + 255) >> 8) : (xdm / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bb * dqf + 255) >> 8)));
						bc = (byte)((xdq + xdn) >= xds ? ((xds + sc * dqe + bc * dqf + 255) >> 8) : (xdn / (255 - ((sc << 8) / dqm)) + ((sc * dqe + bc * dqf + 255) >> 8)));
						bd = (byte)((xdr + xdo) >= xds ? ((xds + sd * dqe + bd * dqf + 255) >> 8) : (xdo / (255 - ((sd << 8) / dqm)) + ((sd * dqe + bd * dqf + 255) >> 8)));

						ba = (byte)(dqm + ba - ((dqm * ba + 255) >> 8));

						rootSyncObject [childReason + i] = (ba << 24) + (bb << 16) + (bc << 8) + bd;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte pixels: source and destination pixel i both start at offset + 4*i, with alpha
		/// in the fourth byte. The mask advances one byte per pixel.
		/// </summary>
		internal override void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Color dodge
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

						int xdm = bb * dqm;
						int xdn = bc * dqm;
						int xdo = bd * dqm;

						int xdp = sb * ba;
						int xdq = sc * ba;
						int xdr = sd * ba;

						int xds = dqm * ba;

						bb = (byte)((xdp + xdm) >= xds ? ((xds + sb * dqe + bb * dqf + 255) >> 8) : (xdm / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bb * dqf + 255) >> 8)));
						bc = (byte)((xdq + xdn) >= xds ? ((xds + sc * dqe + bc * dqf + 255) >> 8) : (xdn / (255 - ((sc << 8) / dqm)) + ((sc * dqe + bc * dqf + 255) >> 8)));
						bd = (byte)((xdr + xdo) >= xds ? ((xds + sd * dqe + bd * dqf + 255) >> 8) : (xdo / (255 - ((sd << 8) / dqm)) + ((sd * dqe + bd * dqf + 255) >> 8)));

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
		/// Takes the channels of the solid int color by shifts 16, 8 and 0 and stores them as bytes
		/// 0, 1 and 2, with alpha going to byte 3.
		/// </summary>
		internal override void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Color dodge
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

						int xdm = bb * dqm;
						int xdn = bc * dqm;
						int xdo = bd * dqm;

						int xdp = sb * ba;
						int xdq = sc * ba;
						int xdr = sd * ba;

						int xds = dqm * ba;

						bb = (byte)((xdp + xdm) >= xds ? ((xds + sb * dqe + bb * dqf + 255) >> 8) : (xdm / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bb * dqf + 255) >> 8)));
						bc = (byte)((xdq + xdn) >= xds ? ((xds + sc * dqe + bc * dqf + 255) >> 8) : (xdn / (255 - ((sc << 8) / dqm)) + ((sc * dqe + bc * dqf + 255) >> 8)));
						bd = (byte)((xdr + xdo) >= xds ? ((xds + sd * dqe + bd * dqf + 255) >> 8) : (xdo / (255 - ((sd << 8) / dqm)) + ((sd * dqe + bd * dqf + 255) >> 8)));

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
		/// Opaque-backdrop form for 3-byte destination pixels with no alpha byte. Destination pixel
		/// i starts at childReason + 3*i, while the source still uses 4 bytes at colorToken + 4*i.
		/// </summary>
		internal override void FreeBitmap (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			// Color dodge with opaque backdrop
			byte ba = 255, bb, bc, bd, sb, sc, sd;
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
						dqm = (byte)((dqm * categoryID [logDisposed + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						bb = rootSyncObject [childReason + 3 * i];
						bc = rootSyncObject [childReason + 3 * i + 1];
						bd = rootSyncObject [childReason + 3 * i + 2];

						// ba is fixed at 255, so dqe is 0 and every s*(255 - ba) term vanishes.
						// Since the destination holds no alpha, no merged alpha is computed.
						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						int xdm = bb * dqm;
						int xdn = bc * dqm;
						int xdo = bd * dqm;

						int xdp = sb * ba;
						int xdq = sc * ba;
						int xdr = sd * ba;

						int xds = dqm * ba;

						bb = (byte)((xdp + xdm) >= xds ? ((xds + sb * dqe + bb * dqf + 255) >> 8) : (xdm / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bb * dqf + 255) >> 8)));
						bc = (byte)((xdq + xdn) >= xds ? ((xds + sc * dqe + bc * dqf + 255) >> 8) : (xdn / (255 - ((sc << 8) / dqm)) + ((sc * dqe + bc * dqf + 255) >> 8)));
						bd = (byte)((xdr + xdo) >= xds ? ((xds + sd * dqe + bd * dqf + 255) >> 8) : (xdo / (255 - ((sd << 8) / dqm)) + ((sd * dqe + bd * dqf + 255) >> 8)));

						rootSyncObject [childReason + 3 * i] = bb;
						rootSyncObject [childReason + 3 * i + 1] = bc;
						rootSyncObject [childReason + 3 * i + 2] = bd;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color variant of the opaque 3-byte form. The mask still advances one byte per
		/// pixel at categoryID + i.
		/// </summary>
		internal override void FreeBitmap (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			// Color dodge with opaque backdrop
			byte ba = 255, bb, bc, bd, sb, sc, sd;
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
						dqm = (byte)((dqm * colorToken [categoryID + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						bb = rootSyncObject [childReason + 3 * i];
						bc = rootSyncObject [childReason + 3 * i + 1];
						bd = rootSyncObject [childReason + 3 * i + 2];

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						int xdm = bb * dqm;
						int xdn = bc * dqm;
						int xdo = bd * dqm;

						int xdp = sb * ba;
						int xdq = sc * ba;
						int xdr = sd * ba;

						int xds = dqm * ba;

						bb = (byte)((xdp + xdm) >= xds ? ((xds + sb * dqe + bb * dqf + 255) >> 8) : (xdm / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bb * dqf + 255) >> 8)));
						bc = (byte)((xdq + xdn) >= xds ? ((xds + sc * dqe + bc * dqf + 255) >> 8) : (xdn / (255 - ((sc << 8) / dqm)) + ((sc * dqe + bc * dqf + 255) >> 8)));
						bd = (byte)((xdr + xdo) >= xds ? ((xds + sd * dqe + bd * dqf + 255) >> 8) : (xdo / (255 - ((sd << 8) / dqm)) + ((sd * dqe + bd * dqf + 255) >> 8)));

						// Only the three color bytes are stored; a pixel skipped above keeps its
						// bytes unchanged.
						rootSyncObject [childReason + 3 * i] = bb;
						rootSyncObject [childReason + 3 * i + 1] = bc;
						rootSyncObject [childReason + 3 * i + 2] = bd;
					}
				}
			}
		}

		/// <summary>
		/// Single-channel form: the source has two bytes per pixel, value then alpha, at colorToken
		/// + 2*i. The destination has one byte per pixel at childReason + i and is taken as opaque.
		/// </summary>
		internal override void ListMethod (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			byte ba = 255, bc, sb;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (categoryID [logDisposed + i] != 0)
				{
					sb = timerList [colorToken + 2 * i];
					dqm = timerList [colorToken + 2 * i + 1];

					if (categoryID [logDisposed + i] < 255)
					{
						dqm = (byte)((dqm * categoryID [logDisposed + i] + 255) >> 8);
					}

					if (dqm != 0)
					{
						bc = rootSyncObject [childReason + i];

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						int xd = bc * dqm;
						int xs = sb * ba;
						int xds = dqm * ba;

						// The same dodge choice as the multi-channel forms, with ba = 255.
						// Example: s = 50, dqm = 255 and backdrop 100 give 12750 + 25500 < 65025,
						// so the result is 25500 / (255 - 12800/255) = 25500 / 205 = 124.
						bc = (byte)((xs + xd) >= xds ? ((xds + sb * dqe + bc * dqf + 255) >> 8) : (xd / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bc * dqf + 255) >> 8)));

						rootSyncObject [childReason + i] = bc;
					}
				}
			}
		}

		/// <summary>
		/// Solid single-channel form: timerList carries alpha in bits 8-15 and the value in bits
		/// 0-7, and any higher bits are ignored.
		/// </summary>
		internal override void ListMethod (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			byte ba = 255, bc, sb;
			byte dqm;

			for (int i = 0; i < uriLength; i++)
			{
				if (colorToken [categoryID + i] != 0)
				{
					dqm = (byte)((timerList >> 8) & 0xff);
					sb = (byte)((timerList) & 0xff);

					if (colorToken [categoryID + i] < 255)
					{
						dqm = (byte)((dqm * colorToken [categoryID + i] + 255) >> 8);
					}

					// A zero alpha leaves this pixel's byte unchanged and keeps the division by
					// dqm below from seeing zero.
					if (dqm != 0)
					{
						bc = rootSyncObject [childReason + i];

						byte dqe = (byte)(255 - ba);
						byte dqf = (byte)(255 - dqm);

						int xd = bc * dqm;
						int xs = sb * ba;
						int xds = dqm * ba;

						bc = (byte)((xs + xd) >= xds ? ((xds + sb * dqe + bc * dqf + 255) >> 8) : (xd / (255 - ((sb << 8) / dqm)) + ((sb * dqe + bc * dqf + 255) >> 8)));

						rootSyncObject [childReason + i] = bc;
					}
				}
			}
		}
	}
}
