namespace MivaFen.Render.Win
{
	/// <summary>
	/// Exclusion blend mode renderer.
	/// </summary>
	internal class EditorSite : StoreInfo
	{
		#region Constructors and Destructors

		/// <summary>	Default constructor. </summary>
		public EditorSite()
		{
		}

		#endregion

		// Blends int ARGB source colors through a mask.
		internal override void CleanFunction(int[] activeMessage, int nextReason, int activeLock, int[] caption, int colorAvailable, byte[] @lock, int parentReason)
		{
			// The blend math below runs in int and is narrowed to byte only at each store. This
			// keeps channel products such as cr * da (up to 65025) from wrapping before the shift.
			byte dr, dg, db, da, cr, cg, cb, ca;

			// activeLock is a pixel count. The destination, source and mask are each read from
			// their own start offset (nextReason, colorAvailable, parentReason), one element per
			// pixel.
			for (int index = 0; index < activeLock; index++)
			{
				// A zero mask byte leaves the destination pixel untouched. None of its channels
				// are read or written.
				if (@lock[parentReason + index] != 0) // Check not fully transparent.
				{
					// Load color.
					ca = (byte) ((caption[colorAvailable + index] >> 0x18) & 0xFF);
					// Source channels come from a packed 0xAARRGGBB int. Each is shifted down and
					// masked to one byte, so the sign of the int does not matter.
					cr = (byte) ((caption[colorAvailable + index] >> 0x10) & 0xFF);
					cg = (byte) ((caption[colorAvailable + index] >> 0x08) & 0xFF);
					cb = (byte) (caption[colorAvailable + index] & 0xFF);

					// Apply mask.
					if (@lock[parentReason + index] < 0xFF) // Check not fully opaque.
					{
						// Reduce color for mask value.
						cr = (byte) (((cr * @lock[parentReason + index]) + 0xFF) >> 8);
						// All four source channels are scaled by the mask, not only alpha. Each
						// one becomes (c * m + 255) >> 8, for example 200 with mask 128 gives
						// (25600 + 255) >> 8 = 100.
						cg = (byte) (((cg * @lock[parentReason + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * @lock[parentReason + index]) + 0xFF) >> 8);
						ca = (byte) (((ca * @lock[parentReason + index]) + 0xFF) >> 8);
					}

					// A source alpha of zero, whether from the pixel itself or from mask scaling,
					// skips the pixel. The destination is then neither read nor rewritten.
					if (ca != 0) // Check not fully color transparent.
					{
						// Load destination.
						da = (byte) ((activeMessage[nextReason + index] >> 0x18) & 0xFF);
						dr = (byte) ((activeMessage[nextReason + index] >> 0x10) & 0xFF);
						dg = (byte) ((activeMessage[nextReason + index] >> 0x08) & 0xFF);
						db = (byte) (activeMessage[nextReason + index] & 0xFF);

						// invsa is 255 minus the destination alpha, despite its name. It weights
						// the source term where the destination is uncovered.
						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - ca);

						// Exclusion blend mode.
						dr = (byte) (((cr * da) + (dr * ca - (2 * cr * dr)) + cr * invsa + dr * invca + 0xFF) >> 8);
						dg = (byte) (((cg * da) + (dg * ca - (2 * cg * dg)) + cg * invsa + dg * invca + 0xFF) >> 8);
						db = (byte) (((cb * da) + (db * ca - (2 * cb * db)) + cb * invsa + db * invca + 0xFF) >> 8);
						// The result alpha is the union of the two coverages, ca + da - ca*da/255.
						// For example ca = da = 128 gives 128 + 128 - 64 = 192.
						da = (byte) (ca + da - ((ca * da + 0xFF) >> 8));

						// The result is repacked in the same ARGB bit layout it was read from.
						activeMessage[nextReason + index] = (da << 0x18) | (dr << 0x10) | (dg << 0x08) | db;
					}
				}
			}
		}

		// Blends a single ARGB color into int pixels through a mask.
		internal override void CleanFunction(int[] activeMessage, int nextReason, int activeLock, int caption, byte[] colorAvailable, int @lock)
		{
			byte dr, dg, db, da, cr, cg, cb, ca;

			// The same loop is used with one fixed color for every pixel. Only the mask varies per
			// pixel.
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
						// Reduce color for mask value.
						cr = (byte) (((cr * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * colorAvailable[@lock + index]) + 0xFF) >> 8);
						ca = (byte) (((ca * colorAvailable[@lock + index]) + 0xFF) >> 8);
					}

					if (ca != 0) // Check not fully color transparent.
					{
						da = (byte) ((activeMessage[nextReason + index] >> 0x18) & 0xFF);
						dr = (byte) ((activeMessage[nextReason + index] >> 0x10) & 0xFF);
						dg = (byte) ((activeMessage[nextReason + index] >> 0x08) & 0xFF);
						db = (byte) (activeMessage[nextReason + index] & 0xFF);

						byte invsa = (byte) (0xFF - da);
						byte invca = (byte) (0xFF - ca);

						// Exclusion blend mode.
						dr = (byte) (((cr * da) + (dr * ca - (2 * cr * dr)) + (cr * invsa) + (dr * invca) + 0xFF) >> 8);
						dg = (byte) (((cg * da) + (dg * ca - (2 * cg * dg)) + (cg * invsa) + (dg * invca) + 0xFF) >> 8);
						db = (byte) (((cb * da) + (db * ca - (2 * cb * db)) + (cb * invsa) + (db * invca) + 0xFF) >> 8);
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

			// For byte buffers every pixel is 4 bytes, so the pixel offset is index * 4. The mask
			// stays 1 byte per pixel.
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
						// Reduce color for mask value.
						cr = (byte) (((cr * @lock[parentReason + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * @lock[parentReason + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * @lock[parentReason + index]) + 0xFF) >> 8);
						ca = (byte) (((ca * @lock[parentReason + index]) + 0xFF) >> 8);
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

						// Exclusion blend mode.
						dr = (byte) (((cr * da) + (dr * ca - (2 * cr * dr)) + cr * invsa + dr * invca + 0xFF) >> 8);
						dg = (byte) (((cg * da) + (dg * ca - (2 * cg * dg)) + cg * invsa + dg * invca + 0xFF) >> 8);
						db = (byte) (((cb * da) + (db * ca - (2 * cb * db)) + cb * invsa + db * invca + 0xFF) >> 8);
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

			// One ARGB color is blended into RGBA bytes. The int color is unpacked from its A, R,
			// G, B bit positions and stored in R, G, B, A byte order.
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
						// Reduce color for mask value.
						cr = (byte) (((cr * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cg = (byte) (((cg * colorAvailable[@lock + index]) + 0xFF) >> 8);
						cb = (byte) (((cb * colorAvailable[@lock + index]) + 0xFF) >> 8);
						ca = (byte) (((ca * colorAvailable[@lock + index]) + 0xFF) >> 8);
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

						// Exclusion blend mode.
						dr = (byte) (((cr * da) + (dr * ca - (2 * cr * dr)) + cr * invsa + dr * invca + 0xFF) >> 8);
						dg = (byte) (((cg * da) + (dg * ca - (2 * cg * dg)) + cg * invsa + dg * invca + 0xFF) >> 8);
						db = (byte) (((cb * da) + (db * ca - (2 * cb * db)) + cb * invsa + db * invca + 0xFF) >> 8);
						da = (byte) (ca + da - ((ca * da + 0xFF) >> 8));

						activeMessage[nextReason + index * 4] = dr;
						activeMessage[nextReason + index * 4 + 1] = dg;
						activeMessage[nextReason + index * 4 + 2] = db;
						activeMessage[nextReason + index * 4 + 3] = da;
					}
				}
			}
		}
	}
}
