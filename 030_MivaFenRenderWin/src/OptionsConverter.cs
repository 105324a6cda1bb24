namespace MivaFen.Render.Win
{
	/// <summary>
	/// Hard light blend mode renderer.
	/// </summary>
	internal class OptionsConverter : StoreInfo
	{
		#region Constructors and Destructors

		/// <summary>	Default constructor. </summary>
		public OptionsConverter()
		{
		}

		#endregion

		// Blends int ARGB source colors through a mask.
		internal override void CleanFunction(int[] activeMessage, int nextReason, int activeLock, int[] caption, int colorAvailable, byte[] @lock, int parentReason)
		{
			// This is the hard light renderer. As in exclusion, the mask scales the color
			// channels as well as the source alpha.
			byte dr, dg, db, da, cr, cg, cb, ca;

			for (int index = 0; index < activeLock; index++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (@lock[parentReason + index] != 0) // Check not fully transparent.
				{
					// Load color.
					ca = (byte) ((caption[colorAvailable + index] >> 0x18) & 0xFF);
					cr = (byte) ((caption[colorAvailable + index] >> 0x10) & 0xFF);
					cg = (byte) ((caption[colorAvailable + index] >> 0x08) & 0xFF);
					cb = (byte) (caption[colorAvailable + index] & 0xFF);

					// Apply mask.
					if (@lock[parentReason + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						ca = (byte) (((ca * @lock[parentReason + index]) + 0xFF) >> 8);
						cr = (byte) (((cr * @lock[parentReason + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * @lock[parentReason + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * @lock[parentReason + index]) + 0xFF) >> 8);
					}

					// A source alpha that reaches zero after masking skips the pixel without
					// reading the destination.
					if (ca != 0) // Check not fully color transparent.
					{
						// Load destination.
						da = (byte) ((activeMessage[nextReason + index] >> 0x18) & 0xFF);
						dr = (byte) ((activeMessage[nextReason + index] >> 0x10) & 0xFF);
						dg = (byte) ((activeMessage[nextReason + index] >> 0x08) & 0xFF);
						db = (byte) (activeMessage[nextReason + index] & 0xFF);

						// invsa is 255 minus the destination alpha, and invca is 255 minus the
						// source alpha.
						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - ca);

						// Hard light blend mode.
						int eaa_ca = ca * da;

						// The test 2*c < ca selects the multiply branch for the darker half of the
						// source relative to its alpha. Otherwise the screen form ca*da - 2*(da -
						// d)*(ca - c) is used. The uncovered terms c*(255-da) and d*(255-ca) are
						// added in both branches.
						dr = (byte) (((2 * cr < ca) ? ((2 * cr * dr) + (cr * invsa) + (dr * invca)) : (eaa_ca - (2 * (da - dr) * (ca - cr))) + (cr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((2 * cg < ca) ? ((2 * cg * dg) + (cg * invsa) + (dg * invca)) : (eaa_ca - (2 * (da - dg) * (ca - cg))) + (cg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((2 * cb < ca) ? ((2 * cb * db) + (cb * invsa) + (db * invca)) : (eaa_ca - (2 * (da - db) * (ca - cb))) + (cb * invsa) + (db * invca) + 0xFF) >> 8);
						// The result alpha is the coverage union, ca + da - ca*da/255, the same as
						// in exclusion.
						da = (byte) (ca + da - ((ca * da + 0xFF) >> 8));

						activeMessage[nextReason + index] = (da << 0x18) | (dr << 0x10) | (dg << 0x08) | db;
					}
				}
			}
		}

		// Blends a single ARGB color into int pixels through a mask.
		internal override void CleanFunction(int[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
		{
			byte dr, dg, db, da, cr, cg, cb, ca;

			// This is the fixed-color variant of the hard light blend into packed ARGB ints. Only
			// the mask changes per pixel.
			for (int index = 0; index < activeLock; index++)
			{
				if (colorAvailable[@lock + index] != 0) // Check not fully transparent.
				{
					// Load color.
					ca = (byte) ((caption >> 0x18) & 0xFF);
					cr = (byte) ((caption >> 0x10) & 0xFF);
					cg = (byte) ((caption >> 0x08) & 0xFF);
					cb = (byte) (caption & 0xFF);

					// Apply mask.
					if (colorAvailable[@lock + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						ca = (byte) (((ca * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cr = (byte) (((cr * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * colorAvailable[@lock + index]) + 0xFF) >> 8);
					}

					if (ca != 0) // Check not fully color transparent.
					{
						da = (byte) ((activeMessage[nextReason + index] >> 0x18) & 0xFF);
						dr = (byte) ((activeMessage[nextReason + index] >> 0x10) & 0xFF);
						dg = (byte) ((activeMessage[nextReason + index] >> 0x08) & 0xFF);
						db = (byte) (activeMessage[nextReason + index] & 0xFF);

						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - ca);

						// Hard light blend mode.
						int eaa_ca = ca * da;

						// This is the same two-branch hard light formula as the per-pixel source
						// path.
						dr = (byte) (((2 * cr < ca) ? ((2 * cr * dr) + (cr * invsa) + (dr * invca)) : (eaa_ca - (2 * (da - dr) * (ca - cr))) + (cr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((2 * cg < ca) ? ((2 * cg * dg) + (cg * invsa) + (dg * invca)) : (eaa_ca - (2 * (da - dg) * (ca - cg))) + (cg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((2 * cb < ca) ? ((2 * cb * db) + (cb * invsa) + (db * invca)) : (eaa_ca - (2 * (da - db) * (ca - cb))) + (cb * invsa) + (db * invca) + 0xFF) >> 8);
						da = (byte) (ca + da - ((ca * da + 0xFF) >> 8));

						activeMessage[nextReason + index] = (da << 0x18) | (dr << 0x10) | (dg << 0x08) | db;
					}
				}
			}
		}

		// Blends RGBA byte source colors through a mask.
		internal override void CleanFunction(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
		{
			byte dr, dg, db, da, cr, cg, cb, ca;

			// Each RGBA byte pixel is 4 bytes, and the mask is one byte per pixel.
			for (int index = 0; index < activeLock; index++)
			{
				if (@lock[parentReason + index] != 0) // Check not fully transparent.
				{
					// Load color.
					ca = caption[colorAvailable + index * 4 + 3];
					cr = caption[colorAvailable + index * 4];
					cg = caption[colorAvailable + index * 4 + 1];
					cb = caption[colorAvailable + index * 4 + 2];

					// Apply mask.
					if (@lock[parentReason + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						ca = (byte) (((ca * @lock[parentReason + index]) + 0xFF) >> 8);
						cr = (byte) (((cr * @lock[parentReason + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * @lock[parentReason + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * @lock[parentReason + index]) + 0xFF) >> 8);
					}

					if (ca != 0) // Check not fully color transparent.
					{
						// Load destination.
						dr = activeMessage[nextReason + index * 4];
						dg = activeMessage[nextReason + index * 4 + 1];
						db = activeMessage[nextReason + index * 4 + 2];
						da = activeMessage[nextReason + index * 4 + 3];


						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - ca);

						// Hard light blend mode.
						int eaa_ca = ca * da;

						// This is the hard light blend on byte channels. The branch is chosen per
						// channel, so R, G and B can take different branches in the same pixel.
						dr = (byte) (((2 * cr < ca) ? ((2 * cr * dr) + (cr * invsa) + (dr * invca)) : (eaa_ca - (2 * (da - dr) * (ca - cr))) + (cr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((2 * cg < ca) ? ((2 * cg * dg) + (cg * invsa) + (dg * invca)) : (eaa_ca - (2 * (da - dg) * (ca - cg))) + (cg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((2 * cb < ca) ? ((2 * cb * db) + (cb * invsa) + (db * invca)) : (eaa_ca - (2 * (da - db) * (ca - cb))) + (cb * invsa) + (db * invca) + 0xFF) >> 8);
						da = (byte) (ca + da - ((ca * da + 0xFF) >> 8));

						activeMessage[nextReason + index * 4] = dr;
						activeMessage[nextReason + index * 4 + 1] = dg;
						activeMessage[nextReason + index * 4 + 2] = db;
						activeMessage[nextReason + index * 4 + 3] = da;
					}
				}
			}
		}

		// Blends a single ARGB color into RGBA byte pixels through a mask.
		internal override void CleanFunction(byte[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
		{
			byte dr, dg, db, da, cr, cg, cb, ca;

			// A single packed ARGB color is blended into RGBA bytes with hard light.
			for (int index = 0; index < activeLock; index++)
			{
				if (colorAvailable[@lock + index] != 0) // Check not fully transparent.
				{
					// Load color.
					ca = (byte) ((caption >> 0x18) & 0xFF);
					cr = (byte) ((caption >> 0x10) & 0xFF);
					cg = (byte) ((caption >> 0x08) & 0xFF);
					cb = (byte) (caption & 0xFF);

					// Apply mask.
					if (colorAvailable[@lock + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						ca = (byte) (((ca * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cr = (byte) (((cr * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * colorAvailable[@lock + index]) + 0xFF) >> 8);
					}

					if (ca != 0) // Check not fully color transparent.
					{
						dr = activeMessage[nextReason + index * 4];
						dg = activeMessage[nextReason + index * 4 + 1];
						db = activeMessage[nextReason + index * 4 + 2];
						da = activeMessage[nextReason + index * 4 + 3];

						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - ca);

						// Hard light blend mode.
						int eaa_ca = ca * da;

						dr = (byte) (((2 * cr < ca) ? ((2 * cr * dr) + (cr * invsa) + (dr * invca)) : (eaa_ca - (2 * (da - dr) * (ca - cr))) + (cr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((2 * cg < ca) ? ((2 * cg * dg) + (cg * invsa) + (dg * invca)) : (eaa_ca - (2 * (da - dg) * (ca - cg))) + (cg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((2 * cb < ca) ? ((2 * cb * db) + (cb * invsa) + (db * invca)) : (eaa_ca - (2 * (da - db) * (ca - cb))) + (cb * invsa) + (db * invca) + 0xFF) >> 8);
						da = (byte) (ca + da - ((ca * da + 0xFF) >> 8));

						activeMessage[nextReason + index * 4] = dr;
						activeMessage[nextReason + index * 4 + 1] = dg;
						activeMessage[nextReason + index * 4 + 2] = db;
						activeMessage[nextReason + index * 4 + 3] = da;
					}
				}
			}
		}

		// Blends RGBA byte source colors into opaque RGB byte pixels through a mask.
		internal override void CloseView(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
		{
			// The RGB target has no alpha channel, so the destination alpha is fixed at 255. This
			// makes invsa 0 and drops the source-only term.
			byte da = 0xFF;
			byte dr, dg, db, sa, sr, sg, sb;

			// The RGB destination is 3 bytes per pixel, the RGBA source is 4 bytes per pixel, and
			// the mask is 1 byte per pixel.
			for (int index = 0; index < activeLock; index++)
			{
				if (@lock[parentReason + index] != 0) // Check not fully transparent.
				{
					// Load color.
					sr = caption[colorAvailable + index * 4];
					sg = caption[colorAvailable + index * 4 + 1];
					sb = caption[colorAvailable + index * 4 + 2];
					sa = caption[colorAvailable + index * 4 + 3];

					// Apply mask.
					if (@lock[parentReason + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						sa = (byte) (((sa * @lock[parentReason + index]) + 0xFF) >> 8);
						sr = (byte) (((sr * @lock[parentReason + index]) + 0xFF) >> 8);
						sg = (byte) (((sg * @lock[parentReason + index]) + 0xFF) >> 8);
						sb = (byte) (((sb * @lock[parentReason + index]) + 0xFF) >> 8);
					}

					// With a fully opaque destination, no alpha is written. Only the three color
					// bytes change.
					if (sa != 0) // Check not fully color transparent.
					{
						// Load destination.
						dr = activeMessage[nextReason + index * 3];
						dg = activeMessage[nextReason + index * 3 + 1];
						db = activeMessage[nextReason + index * 3 + 2];

						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - sa);

						// Hard light blend mode.
						int eaa_ca = sa * da;

						// Because da is 255, eaa_ca equals sa * 255, and the screen branch reduces
						// to sa*255 - 2*(255 - d)*(sa - s) plus d*(255 - sa).
						dr = (byte) (((2 * sr < sa) ? ((2 * sr * dr) + (sr * invsa) + (dr * invca)) : (eaa_ca - (2 * (da - dr) * (sa - sr))) + (sr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((2 * sg < sa) ? ((2 * sg * dg) + (sg * invsa) + (dg * invca)) : (eaa_ca - (2 * (da - dg) * (sa - sg))) + (sg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((2 * sb < sa) ? ((2 * sb * db) + (sb * invsa) + (db * invca)) : (eaa_ca - (2 * (da - db) * (sa - sb))) + (sb * invsa) + (db * invca) + 0xFF) >> 8);

						activeMessage[nextReason + index * 3] = dr;
						activeMessage[nextReason + index * 3 + 1] = dg;
						activeMessage[nextReason + index * 3 + 2] = db;
					}
				}
			}
		}

		// Blends a single ARGB color into opaque RGB byte pixels through a mask.
		internal override void CloseView(byte[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
		{
			// One ARGB color is blended into an opaque RGB buffer, with the destination alpha
			// again fixed at 255.
			byte da = 0xFF;
			byte dr, dg, db, sa, sr, sg, sb;

			// Only the three color bytes of each 3-byte pixel are read and written.
			for (int index = 0; index < activeLock; index++)
			{
				if (colorAvailable[@lock + index] != 0) // Check not fully transparent.
				{
					// Load color.
					sa = (byte) ((caption >> 0x18) & 0xFF);
					sr = (byte) ((caption >> 0x10) & 0xFF);
					sg = (byte) ((caption >> 0x08) & 0xFF);
					sb = (byte) (caption & 0xFF);

					// Apply mask.
					if (colorAvailable[@lock + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						sa = (byte) (((sa * colorAvailable[@lock + index]) + 0xFF) >> 8);
						sr = (byte) (((sr * colorAvailable[@lock + index]) + 0xFF) >> 8);
						sg = (byte) (((sg * colorAvailable[@lock + index]) + 0xFF) >> 8);
						sb = (byte) (((sb * colorAvailable[@lock + index]) + 0xFF) >> 8);
					}

					if (sa != 0) // Check not fully color transparent.
					{
						// Load destination.
						dr = activeMessage[nextReason + index * 3];
						dg = activeMessage[nextReason + index * 3 + 1];
						db = activeMessage[nextReason + index * 3 + 2];

						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - sa);

						// Hard light blend mode.
						int eaa_ca = sa * da;

						dr = (byte) (((2 * sr < sa) ? ((2 * sr * dr) + (sr * invsa) + (dr * invca)) : (eaa_ca - (2 * (da - dr) * (sa - sr))) + (sr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((2 * sg < sa) ? ((2 * sg * dg) + (sg * invsa) + (dg * invca)) : (eaa_ca - (2 * (da - dg) * (sa - sg))) + (sg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((2 * sb < sa) ? ((2 * sb * db) + (sb * invsa) + (db * invca)) : (eaa_ca - (2 * (da - db) * (sa - sb))) + (sb * invsa) + (db * invca) + 0xFF) >> 8);

						activeMessage[nextReason + index * 3] = dr;
						activeMessage[nextReason + index * 3 + 1] = dg;
						activeMessage[nextReason + index * 3 + 2] = db;
					}
				}
			}
		}

		// Blends gray-alpha byte source values into opaque gray pixels through a mask.
		internal override void GenerateActivity(byte[] activeMessage, int nextReason, int activeLock, byte[] caption, int colorAvailable, byte[] @lock, int parentReason)
		{
			// The gray target is treated as opaque, one byte per pixel, with da fixed at 255.
			byte da = 0xFF;

			// Each source pixel is 2 bytes: sa is read from offset +0 and ss from +1. The mask
			// scales ss, and the loop skips on ss being zero.
			for (int index = 0; index < activeLock; index++)
			{
				if (@lock[parentReason + index] != 0) // Check not fully transparent.
				{
					// Load color.
					byte sa = caption[colorAvailable + index * 2];
					byte ss = caption[colorAvailable + index * 2 + 1];

					// Apply mask.
					if (@lock[parentReason + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						ss = (byte) (((ss * @lock[parentReason + index]) + 0xFF) >> 8);
					}

					// The pixel is skipped when the mask-scaled ss is zero.
					if (ss != 0) // Check not fully color transparent.
					{
						// Load destination.
						byte ds = activeMessage[nextReason + index];

						// With da fixed at 255, invda is always 0, so the sa * invda term adds
						// nothing.
						byte invda = (byte) (0xFF - da);
						byte invss = (byte) (0xFF - ss);

						// Hard light blend mode.
						int eaa_ss = ss * da;

						// The branch test compares 2*sa against ss, with ss in the alpha role,
						// which mirrors the color-channel formula above.
						ds = (byte) (((2 * sa < ss) ? ((2 * sa) * ds + sa * invda + ds * invss) : (eaa_ss - (2 * ((da - ds) * (ss - sa)))) + sa * invda + ds * invss + 0xFF) >> 8);

						activeMessage[nextReason + index] = ds;
					}
				}
			}
		}

		// Blends a single gray-alpha value into opaque gray pixels through a mask.
		internal override void GenerateActivity(byte[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
		{
			// The fixed-value gray variant packs sa in bits 0 to 7 and ss in bits 8 to 15 of the
			// int.
			byte da = 0xFF;

			for (int index = 0; index < activeLock; index++)
			{
				if (colorAvailable[@lock + index] != 0) // Check not fully transparent.
				{
					// Load color.
					byte sa = (byte) (caption & 0xFF);
					// Bits above 15 of the value are ignored.
					byte ss = (byte) ((caption >> 0x8) & 0xFF);

					// Apply mask.
					if (colorAvailable[@lock + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce alpha for mask value.
						ss = (byte) (((ss * colorAvailable[@lock + index]) + 0xFF) >> 8);
					}

					// The pixel is skipped when the mask-scaled ss is zero, as in the per-pixel
					// source variant.
					if (ss != 0) // Check not fully color transparent.
					{
						// Load destination.
						byte ds = activeMessage[nextReason + index];

						byte invda = (byte) (0xFF - da);
						byte invss = (byte) (0xFF - ss);

						// Hard light blend mode.
						int eaa_ss = ss * da;

						// This is the same single-channel hard light formula as the per-pixel gray
						// source path.
						ds = (byte) (((2 * sa < ss) ? ((2 * sa) * ds + sa * invda + ds * invss) : (eaa_ss - (2 * ((da - ds) * (ss - sa)))) + sa * invda + ds * invss + 0xFF) >> 8);

						activeMessage[nextReason + index] = ds;
					}
				}
			}
		}
	}
}
