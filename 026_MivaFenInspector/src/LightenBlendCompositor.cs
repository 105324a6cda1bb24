using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Blends a source onto one row of destination pixels, weighted per pixel by a coverage byte.
	/// Every overload follows the same rule: C = max(Sc*Da, Dc*Sa) + Sc*(1-Da) + Dc*(1-Sa), with
	/// channels premultiplied first. Alpha is combined as Sa + Da - Sa*Da.
	/// </summary>
	internal class LightenBlendCompositor : BlendCompositor
	{
		/// <summary>
		/// Packed 32-bit form. Source and destination hold alpha in bits 24-31, then three 8-bit
		/// channels down to bit 0. The row runs over activeMessage pixels, starting at the given
		/// offsets.
		/// </summary>
		internal override void BlendRgba (int[] lineAvailable, int managerInitialized, int activeMessage, int[] lastPropStore, int childVariable, byte[] messageCollection, int activeManager)
		{
			for (int i = 0; i < activeMessage; i++)
			{
				// A coverage of zero leaves the destination pixel untouched. The byte compare can
				// only be true at exactly 0.
				if (messageCollection[activeManager + i] <= 0)
				{
					continue;
				}

				byte a = (byte)((lastPropStore[childVariable + i] >> 24) & 0xff);
				byte r = (byte)((lastPropStore[childVariable + i] >> 16) & 0xff);
				byte g = (byte)((lastPropStore[childVariable + i] >> 8) & 0xff);
				byte b = (byte)((lastPropStore[childVariable + i]) & 0xff);

				// Full coverage (255) keeps the source alpha unchanged. Any other coverage scales
				// it: a=200, coverage 128 gives (25600+127)>>8 = 100.
				if (messageCollection[activeManager + i] < 255)
				{
					// (x*y + 127) >> 8 is the rounded product used in place of dividing by 255. It
					// can fall one short at the top end: 255*255 gives 254.
					a = (byte)((a * messageCollection[activeManager + i] + 127) >> 8);
				}

				// Scaling can round a small alpha down to 0. The pixel is then skipped, so no
				// division or blend is done with a zero weight.
				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((r * a + 127) >> 8);
				byte pr = (byte)((g * a + 127) >> 8);
				byte pg = (byte)((b * a + 127) >> 8);

				byte da = (byte)((lineAvailable[managerInitialized + i] >> 24) & 0xff);
				byte dr = (byte)((lineAvailable[managerInitialized + i] >> 16) & 0xff);
				byte dg = (byte)((lineAvailable[managerInitialized + i] >> 8) & 0xff);
				byte db = (byte)((lineAvailable[managerInitialized + i]) & 0xff);

				byte ida = (byte)((dr * da + 127) >> 8);
				byte idr = (byte)((dg * da + 127) >> 8);
				byte idg = (byte)((db * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				// The Math.Max term keeps whichever of the two cross products is larger. The other
				// two terms add the parts of each layer not covered by the other. With a=255 and
				// da=255, both recip factors are 0 and only the max term remains.
				dr = (byte)((Math.Max(pa * da, ida * a) + pa * recipa + ida * recip + 127) >> 8);
				dg = (byte)((Math.Max(pr * da, idr * a) + pr * recipa + idr * recip + 127) >> 8);
				db = (byte)((Math.Max(pg * da, idg * a) + pg * recipa + idg * recip + 127) >> 8);
				// This is the alpha union. For a=128 and da=128 it gives 128 + 128 -
				// ((16384+127)>>8 = 64) = 192. For a=255 and da=255 it gives 256, so it is capped
				// at 255.
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				// The four bytes are reassembled in the same bit positions they were read from.
				// The shifted values do not overlap, so + acts like |.
				lineAvailable[managerInitialized + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
			}
		}

		/// <summary>
		/// Solid-colour form of the packed blend. The three colour channels are decoded once before
		/// the loop, because they do not change per pixel.
		/// </summary>
		internal override void BlendRgba (int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable, int messageCollection)
		{
			byte pm = (byte)((lastPropStore >> 16) & 0xff);
			byte pr = (byte)((lastPropStore >> 8) & 0xff);
			byte pg = (byte)(lastPropStore & 0xff);

			for (int i = 0; i < activeMessage; i++)
			{
				if (childVariable[messageCollection + i] <= 0)
				{
					continue;
				}

				// Alpha is re-read for each pixel because the coverage scaling below replaces it.
				byte a = (byte)((lastPropStore >> 24) & 0xff);
				if (childVariable[messageCollection + i] < 255)
				{
					a = (byte)((a * childVariable[messageCollection + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((pm * a + 127) >> 8);
				byte pr1 = (byte)((pr * a + 127) >> 8);
				byte pg1 = (byte)((pg * a + 127) >> 8);

				byte da = (byte)((lineAvailable[managerInitialized + i] >> 24) & 0xff);
				byte dr = (byte)((lineAvailable[managerInitialized + i] >> 16) & 0xff);
				byte dg = (byte)((lineAvailable[managerInitialized + i] >> 8) & 0xff);
				byte db = (byte)((lineAvailable[managerInitialized + i]) & 0xff);

				byte ida = (byte)((dr * da + 127) >> 8);
				byte idr = (byte)((dg * da + 127) >> 8);
				byte idg = (byte)((db * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				dr = (byte)((Math.Max(pa * da, ida * a) + pa * recipa + ida * recip + 127) >> 8);
				dg = (byte)((Math.Max(pr1 * da, idr * a) + pr1 * recipa + idr * recip + 127) >> 8);
				db = (byte)((Math.Max(pg1 * da, idg * a) + pg1 * recipa + idg * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				lineAvailable[managerInitialized + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
			}
		}

		/// <summary>
		/// 4-byte form. Each pixel is stored as B, G, R, A in consecutive bytes, so pixel i starts
		/// at offset + 4*i in both arrays.
		/// </summary>
		internal override void BlendRgba (byte[] lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, byte[] messageCollection, int activeManager)
		{
			for (int i = 0; i < activeMessage; i++)
			{
				if (messageCollection[activeManager + i] <= 0)
				{
					continue;
				}

				byte b = lastPropStore[childVariable + 4 * i];
				byte g = lastPropStore[childVariable + 4 * i + 1];
				byte r = lastPropStore[childVariable + 4 * i + 2];
				byte a = lastPropStore[childVariable + 4 * i + 3];

				if (messageCollection[activeManager + i] < 255)
				{
					a = (byte)((a * messageCollection[activeManager + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb = (byte)((b * a + 127) >> 8);
				byte pg = (byte)((g * a + 127) >> 8);
				byte pr = (byte)((r * a + 127) >> 8);

				byte db = lineAvailable[managerInitialized + 4 * i];
				byte dg = lineAvailable[managerInitialized + 4 * i + 1];
				byte dr = lineAvailable[managerInitialized + 4 * i + 2];
				byte da = lineAvailable[managerInitialized + 4 * i + 3];

				byte idb = (byte)((db * da + 127) >> 8);
				byte idg = (byte)((dg * da + 127) >> 8);
				byte idr = (byte)((dr * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb * da, idb * a) + pb * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg * da, idg * a) + pg * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr * da, idr * a) + pr * recipa + idr * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				// All four bytes are written back, including the combined alpha.
				lineAvailable[managerInitialized + 4 * i] = db;
				lineAvailable[managerInitialized + 4 * i + 1] = dg;
				lineAvailable[managerInitialized + 4 * i + 2] = dr;
				lineAvailable[managerInitialized + 4 * i + 3] = da;
			}
		}

		/// <summary>
		/// Solid-colour 4-byte form. The colour is packed in an int, and its alpha is taken per
		/// pixel from bits 24-31.
		/// </summary>
		internal override void BlendRgba (byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable, int messageCollection)
		{
			byte pb = (byte)((lastPropStore >> 16) & 0xff);
			byte pg = (byte)((lastPropStore >> 8) & 0xff);
			byte pr = (byte)(lastPropStore & 0xff);

			for (int i = 0; i < activeMessage; i++)
			{
				if (childVariable[messageCollection + i] <= 0)
				{
					continue;
				}

				byte a = (byte)((lastPropStore >> 24) & 0xff);
				if (childVariable[messageCollection + i] < 255)
				{
					a = (byte)((a * childVariable[messageCollection + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb1 = (byte)((pb * a + 127) >> 8);
				byte pg1 = (byte)((pg * a + 127) >> 8);
				byte pr1 = (byte)((pr * a + 127) >> 8);

				byte db = lineAvailable[managerInitialized + 4 * i];
				byte dg = lineAvailable[managerInitialized + 4 * i + 1];
				byte dr = lineAvailable[managerInitialized + 4 * i + 2];
				byte da = lineAvailable[managerInitialized + 4 * i + 3];

				byte idb = (byte)((db * da + 127) >> 8);
				byte idg = (byte)((dg * da + 127) >> 8);
				byte idr = (byte)((dr * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb1 * da, idb * a) + pb1 * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg1 * da, idg * a) + pg1 * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr1 * da, idr * a) + pr1 * recipa + idr * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				lineAvailable[managerInitialized + 4 * i] = db;
				lineAvailable[managerInitialized + 4 * i + 1] = dg;
				lineAvailable[managerInitialized + 4 * i + 2] = dr;
				lineAvailable[managerInitialized + 4 * i + 3] = da;
			}
		}

		/// <summary>
		/// 3-channel form. Source pixels are 4 bytes with alpha at +3. The destination uses the
		/// same 4-byte stride, but its fourth byte is neither read nor written.
		/// </summary>
		internal override void BlendRgb (byte[] lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, byte[] messageCollection, int activeManager)
		{
			// The destination is treated as fully opaque. This makes recipa 0, so the Sc*(1-Da)
			// term drops out and only source alpha weights the blend.
			byte isrc = 255;

			for (int i = 0; i < activeMessage; i++)
			{
				if (messageCollection[activeManager + i] <= 0)
				{
					continue;
				}

				byte pb1 = lastPropStore[childVariable + 4 * i];
				byte pg1 = lastPropStore[childVariable + 4 * i + 1];
				byte pr1 = lastPropStore[childVariable + 4 * i + 2];
				byte a = lastPropStore[childVariable + 4 * i + 3];

				if (messageCollection[activeManager + i] < 255)
				{
					a = (byte)((a * messageCollection[activeManager + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb = (byte)((pb1 * a + 127) >> 8);
				byte pg = (byte)((pg1 * a + 127) >> 8);
				byte pr = (byte)((pr1 * a + 127) >> 8);

				byte db = lineAvailable[managerInitialized + 4 * i];
				byte dg = lineAvailable[managerInitialized + 4 * i + 1];
				byte dr = lineAvailable[managerInitialized + 4 * i + 2];

				// Multiplying by isrc = 255 gives (d*255 + 127) >> 8. For d=255 this is 254.
				byte idb = (byte)((db * isrc + 127) >> 8);
				byte idg = (byte)((dg * isrc + 127) >> 8);
				byte idr = (byte)((dr * isrc + 127) >> 8);
				byte recipa = (byte)(255 - isrc);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb * isrc, idb * a) + pb * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg * isrc, idg * a) + pg * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr * isrc, idr * a) + pr * recipa + idr * recip + 127) >> 8);

				lineAvailable[managerInitialized + 4 * i] = db;
				lineAvailable[managerInitialized + 4 * i + 1] = dg;
				lineAvailable[managerInitialized + 4 * i + 2] = dr;
			}
		}

		/// <summary>
		/// Solid-colour 3-channel form. The three channels are decoded once, and the alpha is taken
		/// per pixel from bits 24-31.
		/// </summary>
		internal override void BlendRgb (byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable, int messageCollection)
		{
			byte isrc = 255;

			byte pm = (byte)((lastPropStore >> 16) & 0xff);
			byte pr = (byte)((lastPropStore >> 8) & 0xff);
			byte pg = (byte)(lastPropStore & 0xff);

			for (int i = 0; i < activeMessage; i++)
			{
				if (childVariable[messageCollection + i] <= 0)
				{
					continue;
				}

				byte a = (byte)((lastPropStore >> 24) & 0xff);
				if (childVariable[messageCollection + i] < 255)
				{
					a = (byte)((a * childVariable[messageCollection + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pb = (byte)((pm * a + 127) >> 8);
				byte pg1 = (byte)((pr * a + 127) >> 8);
				byte pr1 = (byte)((pg * a + 127) >> 8);

				byte db = lineAvailable[managerInitialized + 4 * i];
				byte dg = lineAvailable[managerInitialized + 4 * i + 1];
				byte dr = lineAvailable[managerInitialized + 4 * i + 2];

				byte idb = (byte)((db * isrc + 127) >> 8);
				byte idg = (byte)((dg * isrc + 127) >> 8);
				byte idr = (byte)((dr * isrc + 127) >> 8);
				byte recipa = (byte)(255 - isrc);
				byte recip = (byte)(255 - a);

				db = (byte)((Math.Max(pb * isrc, idb * a) + pb * recipa + idb * recip + 127) >> 8);
				dg = (byte)((Math.Max(pg1 * isrc, idg * a) + pg1 * recipa + idg * recip + 127) >> 8);
				dr = (byte)((Math.Max(pr1 * isrc, idr * a) + pr1 * recipa + idr * recip + 127) >> 8);

				lineAvailable[managerInitialized + 4 * i] = db;
				lineAvailable[managerInitialized + 4 * i + 1] = dg;
				lineAvailable[managerInitialized + 4 * i + 2] = dr;
			}
		}

		/// <summary>
		/// Grey form. The source keeps a 4-byte stride and only bytes 0 and 3 are used. The
		/// destination is one byte per pixel, so it is indexed by offset + i, not 4*i.
		/// </summary>
		internal override void BlendGray (byte[] lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, byte[] messageCollection, int activeManager)
		{
			byte isrc = 255;

			for (int i = 0; i < activeMessage; i++)
			{
				if (messageCollection[activeManager + i] <= 0)
				{
					continue;
				}

				byte pm = lastPropStore[childVariable + 4 * i];
				byte a = lastPropStore[childVariable + 4 * i + 3];

				if (messageCollection[activeManager + i] < 255)
				{
					a = (byte)((a * messageCollection[activeManager + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((pm * a + 127) >> 8);

				byte m = lineAvailable[managerInitialized + i];
				byte ima = (byte)((m * isrc + 127) >> 8);
				byte ida = (byte)(255 - isrc);
				byte recipa = (byte)(255 - a);

				// With isrc = 255, ida is 0, so only the max term and the destination term
				// weighted by 1 - a contribute.
				m = (byte)((Math.Max(pa * isrc, ima * a) + pa * ida + ima * recipa + 127) >> 8);
				lineAvailable[managerInitialized + i] = m;
			}
		}

		/// <summary>
		/// Solid grey form. Here the low byte of the packed value is the channel value. The top
		/// byte is the weight that coverage scales.
		/// </summary>
		internal override void BlendGray (byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable, int messageCollection)
		{
			byte isrc = 255;
			byte a = (byte)(lastPropStore & 0xff);

			for (int i = 0; i < activeMessage; i++)
			{
				if (childVariable[messageCollection + i] <= 0)
				{
					continue;
				}

				// The top byte is reloaded for each pixel because scaling it by coverage
				// overwrites pm.
				byte pm = (byte)((lastPropStore >> 24) & 0xff);
				if (childVariable[messageCollection + i] < 255)
				{
					pm = (byte)((pm * childVariable[messageCollection + i] + 127) >> 8);
				}

				if (pm == 0)
				{
					continue;
				}

				// The value is premultiplied by the coverage-scaled top byte.
				byte pa = (byte)((a * pm + 127) >> 8);

				byte m = lineAvailable[managerInitialized + i];
				byte ima = (byte)((m * isrc + 127) >> 8);
				byte ida = (byte)(255 - isrc);
				byte recipa = (byte)(255 - pm);

				m = (byte)((Math.Max(pa * isrc, ima * pm) + pa * ida + ima * recipa + 127) >> 8);
				lineAvailable[managerInitialized + i] = m;
			}
		}

		/// <summary>
		/// Grey-with-alpha form. Both arrays use 2 bytes per pixel: the value, then its alpha.
		/// </summary>
		internal override void BlendGrayAlpha (byte[] lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, byte[] messageCollection, int activeManager)
		{
			for (int i = 0; i < activeMessage; i++)
			{
				if (messageCollection[activeManager + i] <= 0)
				{
					continue;
				}

				byte pm = lastPropStore[childVariable + 2 * i];
				byte a = lastPropStore[childVariable + 2 * i + 1];

				if (messageCollection[activeManager + i] < 255)
				{
					a = (byte)((a * messageCollection[activeManager + i] + 127) >> 8);
				}

				if (a == 0)
				{
					continue;
				}

				byte pa = (byte)((pm * a + 127) >> 8);

				byte m = lineAvailable[managerInitialized + 2 * i];
				// The destination alpha weights both the destination value and the source term. It
				// is then replaced by the combined alpha, so it must be read before the blend.
				byte da = lineAvailable[managerInitialized + 2 * i + 1];

				byte im = (byte)((m * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - a);

				m = (byte)((Math.Max(pa * da, im * a) + pa * recipa + im * recip + 127) >> 8);
				da = (byte)Math.Min(255, a + da - ((a * da + 127) >> 8));

				lineAvailable[managerInitialized + 2 * i] = m;
				lineAvailable[managerInitialized + 2 * i + 1] = da;
			}
		}

		/// <summary>
		/// Solid grey-with-alpha form. The low byte is the value. The top byte, scaled by coverage,
		/// serves as the source alpha.
		/// </summary>
		internal override void BlendGrayAlpha (byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable, int messageCollection)
		{
			byte a = (byte)(lastPropStore & 0xff);

			for (int i = 0; i < activeMessage; i++)
			{
				if (childVariable[messageCollection + i] <= 0)
				{
					continue;
				}

				byte pm = (byte)((lastPropStore >> 24) & 0xff);
				if (childVariable[messageCollection + i] < 255)
				{
					pm = (byte)((pm * childVariable[messageCollection + i] + 127) >> 8);
				}

				if (pm == 0)
				{
					continue;
				}

				byte pa = (byte)((a * pm + 127) >> 8);

				byte m = lineAvailable[managerInitialized + 2 * i];
				byte da = lineAvailable[managerInitialized + 2 * i + 1];

				byte im = (byte)((m * da + 127) >> 8);
				byte recipa = (byte)(255 - da);
				byte recip = (byte)(255 - pm);

				m = (byte)((Math.Max(pa * da, im * pm) + pa * recipa + im * recip + 127) >> 8);
				// The alpha union here uses the coverage-scaled top byte as the source alpha. For
				// pm=128 and da=128 it gives 192.
				da = (byte)Math.Min(255, pm + da - ((pm * da + 127) >> 8));

				lineAvailable[managerInitialized + 2 * i] = m;
				lineAvailable[managerInitialized + 2 * i + 1] = da;
			}
		}
	}
}
