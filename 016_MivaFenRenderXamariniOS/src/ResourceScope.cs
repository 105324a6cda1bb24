/*
 * Performs the same in-place, coverage-weighted blends over the same buffer layouts as
 * GroupSettings, but with a hard-light-style formula whose branch is chosen by the source channel
 * instead of the destination. Channels go into the formula as read. The source is not
 * premultiplied here, and the destination is neither premultiplied nor divided by the new alpha
 * afterwards. As in GroupSettings, each method has an array form and a single packed-colour form,
 * and pixels with zero coverage or zero scaled alpha keep their old value.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ResourceScope : ConditionLayout
	{
		public ResourceScope()
		{
		}

		/// <summary>
		/// Packed ARGB ints on both sides. Pixel i is at previousGenerator[firstHandler + i] and
		/// queryPosition[lastFont + i], with coverage at syncObjectAvailable[syncObjectToken + i];
		/// an activeSyncObject of zero or less changes nothing.
		/// </summary>
		internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						byte sa = (byte)((previousGenerator[firstHandler + i] >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator[firstHandler + i] >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator[firstHandler + i] >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator[firstHandler + i] & 0xFF));

						// Partial coverage scales alpha and the colour channels alike, so colours
						// never exceed alpha. A full 0xFF mask skips the multiply, so opaque pixels keep their
						// exact alpha. Example: sa 200 with mask 128 gives (25600 + 255) >> 8 =
						// 100.
						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sr = (byte)(((sr * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sg = (byte)(((sg * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sb = (byte)(((sb * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						// A source alpha of zero after coverage means the pixel is left as it was.
						if (sa != 0)
						{
							// The destination is read in the same ARGB layout as the source.
							byte da = (byte)((queryPosition[lastFont + i] >> 24) & 0xFF);
							byte dr = (byte)((queryPosition[lastFont + i] >> 16) & 0xFF);
							byte dg = (byte)((queryPosition[lastFont + i] >> 8) & 0xFF);
							byte db = (byte)((queryPosition[lastFont + i] & 0xFF));

							// The complements weight each side's colour where the other side has
							// no alpha.
							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							// tmpa is Sa·Da at a scale of 255², the base of the bright branch.
							int tmpa = sa * da;
							// The branch compares the source channel with half the source alpha,
							// the mirror of GroupSettings. Example: opaque black (sr 0, sa 255)
							// takes the first branch and gives 0 + 0 + dr · 0 = 0. Opaque mid grey
							// sr 128 over opaque dr 100 takes the second branch, since 256 is not
							// below 255, and gives 65025 − 2 · 155 · 127 + 0 + 0 + 255 = 25910,
							// and >> 8 = 101, so the destination is almost kept.
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * sg) < sa ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * sb) < sa ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							// Alpha is updated only after the three colours, which still need the
							// old da. The union sa + da − sa·da/255 turns 128 over 128 into 192.
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							// Stored in ARGB order without dividing by the new alpha.
							queryPosition[lastFont + i] = ((da << 24) | (dr << 16) | (dg << 8) | db);
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form: previousGenerator is one packed ARGB colour for every pixel,
		/// firstHandler the coverage array and syncObjectAvailable its offset.
		/// </summary>
		internal override void DisconnectGroup(int[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					// Zero coverage leaves the pixel unchanged.
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						// Unpacking stays inside the loop because partial coverage overwrites sa and the colours,
						// so every pixel must start again from the unscaled values.
						byte sa = (byte)((previousGenerator >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator & 0xFF));

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sr = (byte)(((sr * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sg = (byte)(((sg * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sb = (byte)(((sb * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte da = (byte)((queryPosition[lastFont + i] >> 24) & 0xFF);
							byte dr = (byte)((queryPosition[lastFont + i] >> 16) & 0xFF);
							byte dg = (byte)((queryPosition[lastFont + i] >> 8) & 0xFF);
							byte db = (byte)((queryPosition[lastFont + i] & 0xFF));

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * sg) < sa ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * sb) < sa ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							queryPosition[lastFont + i] = ((da << 24) | (dr << 16) | (dg << 8) | db);
						}
					}
				}
			}
		}

		/// <summary>
		/// RGBA bytes on both sides, four bytes per pixel, so i &lt;&lt; 2 gives the byte offset
		/// from lastFont and firstHandler; coverage stays one byte per pixel.
		/// </summary>
		internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						// Alpha is the fourth byte here, where the packed int keeps it in the top
						// byte.
						byte sr = previousGenerator[firstHandler + (i << 2)];
						byte sg = previousGenerator[firstHandler + (i << 2) + 1];
						byte sb = previousGenerator[firstHandler + (i << 2) + 2];
						byte sa = previousGenerator[firstHandler + (i << 2) + 3];

						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sr = (byte)(((sr * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sg = (byte)(((sg * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sb = (byte)(((sb * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + (i << 2)]);
							byte dg = (byte)(queryPosition[lastFont + (i << 2) + 1]);
							byte db = (byte)(queryPosition[lastFont + (i << 2) + 2]);
							byte da = (byte)(queryPosition[lastFont + (i << 2) + 3]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * sg) < sa ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * sb) < sa ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							// As in the packed form, alpha changes only after the colours have
							// used the old value.
							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							queryPosition[lastFont + (i << 2)] = dr;
							queryPosition[lastFont + (i << 2) + 1] = dg;
							queryPosition[lastFont + (i << 2) + 2] = db;
							queryPosition[lastFont + (i << 2) + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB colour over RGBA bytes: it is unpacked in int order and written in
		/// byte order.
		/// </summary>
		internal override void DisconnectGroup(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						byte sa = (byte)((previousGenerator >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator & 0xFF));

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sr = (byte)(((sr * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sg = (byte)(((sg * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sb = (byte)(((sb * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + (i << 2)]);
							byte dg = (byte)(queryPosition[lastFont + (i << 2) + 1]);
							byte db = (byte)(queryPosition[lastFont + (i << 2) + 2]);
							byte da = (byte)(queryPosition[lastFont + (i << 2) + 3]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * sg) < sa ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * sb) < sa ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							da = (byte)(sa + da - ((sa * da + 255) >> 8));
							queryPosition[lastFont + (i << 2)] = dr;
							queryPosition[lastFont + (i << 2) + 1] = dg;
							queryPosition[lastFont + (i << 2) + 2] = db;
							queryPosition[lastFont + (i << 2) + 3] = da;
						}
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination with alpha fixed at 255 and never stored; the RGBA byte
		/// source enters the formula with only coverage applied.
		/// </summary>
		internal override void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						byte sr = previousGenerator[firstHandler + (i << 2)];
						byte sg = previousGenerator[firstHandler + (i << 2) + 1];
						byte sb = previousGenerator[firstHandler + (i << 2) + 2];
						byte sa = previousGenerator[firstHandler + (i << 2) + 3];

						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sr = (byte)(((sr * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sg = (byte)(((sg * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sb = (byte)(((sb * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + (3 * i)]);
							byte dg = (byte)(queryPosition[lastFont + (3 * i) + 1]);
							byte db = (byte)(queryPosition[lastFont + (3 * i) + 2]);

							// Since da is 255, invda is 0 and the
							// source-over-uncovered-destination term is always zero.
							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							// Same source-driven branch as the four-channel forms. Over an opaque
							// destination the second branch reduces to 255·sa − 2(255 − dr)(sa −
							// sr) + dr·invsa + 255.
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * sg) < sa ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * sb) < sa ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							queryPosition[lastFont + (3 * i)] = dr;
							queryPosition[lastFont + (3 * i) + 1] = dg;
							queryPosition[lastFont + (3 * i) + 2] = db;
						}
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB colour over three-byte RGB; firstHandler is the coverage array and
		/// syncObjectAvailable its offset.
		/// </summary>
		internal override void UncheckEmulator(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						byte sa = (byte)((previousGenerator >> 24) & 0xFF);
						byte sr = (byte)((previousGenerator >> 16) & 0xFF);
						byte sg = (byte)((previousGenerator >> 8) & 0xFF);
						byte sb = (byte)((previousGenerator & 0xFF));

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sr = (byte)(((sr * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sg = (byte)(((sg * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sb = (byte)(((sb * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + (3 * i)]);
							byte dg = (byte)(queryPosition[lastFont + (3 * i) + 1]);
							byte db = (byte)(queryPosition[lastFont + (3 * i) + 2]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);
							dg = (byte)(((2 * sg) < sa ? ((2 * sg * dg) + (sg * invda) + (dg * invsa)) : (tmpa - 2 * (da - dg) * (sa - sg) + (sg * invda) + (dg * invsa) + 255)) >> 8);
							db = (byte)(((2 * sb) < sa ? ((2 * sb * db) + (sb * invda) + (db * invsa)) : (tmpa - 2 * (da - db) * (sa - sb) + (sb * invda) + (db * invsa) + 255)) >> 8);

							queryPosition[lastFont + (3 * i)] = dr;
							queryPosition[lastFont + (3 * i) + 1] = dg;
							queryPosition[lastFont + (3 * i) + 2] = db;
						}
					}
				}
			}
		}

		/// <summary>
		/// A two-byte grey-and-alpha source (i &lt;&lt; 1) over a one-byte destination treated as
		/// opaque. Unlike GroupSettings, the grey is not multiplied by its alpha before coverage is
		/// applied.
		/// </summary>
		internal override void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, byte[] previousGenerator, int firstHandler, byte[] syncObjectAvailable, int syncObjectToken)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (syncObjectAvailable[syncObjectToken + i] != 0)
					{
						byte sr = previousGenerator[firstHandler + (i << 1)];
						byte sa = previousGenerator[firstHandler + (i << 1) + 1];

						if (syncObjectAvailable[syncObjectToken + i] < 0xFF)
						{
							sa = (byte)(((sa * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
							sr = (byte)(((sr * syncObjectAvailable[syncObjectToken + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + i]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							// Example: opaque white (sr 255, sa 255) takes the second branch and
							// gives 65025 − 0 + 0 + 0 + 255 = 65280, and >> 8 = 255 for any dr,
							// while opaque black takes the first branch and gives 0.
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);

							// Only the single grey byte is written, since this buffer has no
							// alpha.
							queryPosition[lastFont + i] = dr;
						}
					}
				}
			}
		}

		/// <summary>
		/// Packed form: grey comes from the low byte and alpha from bits 8 to 15, with coverage
		/// read from firstHandler at syncObjectAvailable + i.
		/// </summary>
		internal override void ShowControl(byte[] queryPosition, int lastFont, int activeSyncObject, int previousGenerator, byte[] firstHandler, int syncObjectAvailable)
		{
			unchecked
			{
				const byte da = 0xFF;
				for (int i = 0; i < activeSyncObject; i++)
				{
					if (firstHandler[syncObjectAvailable + i] != 0)
					{
						byte sa = (byte)((previousGenerator >> 8) & 0xFF);
						byte sr = (byte)((previousGenerator & 0xFF));

						if (firstHandler[syncObjectAvailable + i] < 0xFF)
						{
							sa = (byte)(((sa * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
							sr = (byte)(((sr * firstHandler[syncObjectAvailable + i]) + 255) >> 8);
						}

						if (sa != 0)
						{
							byte dr = (byte)(queryPosition[lastFont + i]);

							byte invda = (byte)(255 - da);
							byte invsa = (byte)(255 - sa);

							int tmpa = sa * da;
							dr = (byte)(((2 * sr) < sa ? ((2 * sr * dr) + (sr * invda) + (dr * invsa)) : (tmpa - 2 * (da - dr) * (sa - sr) + (sr * invda) + (dr * invsa) + 255)) >> 8);

							queryPosition[lastFont + i] = dr;
						}
					}
				}
			}
		}
	}
}
