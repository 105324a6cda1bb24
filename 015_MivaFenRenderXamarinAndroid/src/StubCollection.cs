/*
 * Composites source pixels into a destination buffer in place using the lighten blend: each result
 * channel is max(Sc·Da, Dc·Sa) + Sc·(1 − Da) + Dc·(1 − Sa) on premultiplied 0–255 values. Every
 * overload walks previousReason pixels, skips a pixel whose coverage byte is zero, and scales the
 * source alpha by coverage below 255 before blending. Each pixel format has two overloads: one
 * reads a per-pixel source array at an offset, the other blends one packed color int into every
 * pixel. Formats with a destination alpha merge it as Sa + Da − Sa·Da and divide the channels back
 * to straight values; the three-byte and one-byte formats treat the destination as opaque.
 * Products of two bytes are taken as (x·y + 255) >> 8 throughout.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the AddinLayout blend hooks; the constructor does no setup and the class keeps no
	/// fields, so no state carries between calls.
	/// </summary>
	internal class StubCollection : AddinLayout
	{
		public StubCollection()
		{
		}

		/// <summary>
		/// Blends packed ints (alpha in bits 24–31) from fontHeader at pathCount onto handlerID at
		/// wrapperHandle, with one coverage byte per pixel in idPosition from activeOptions;
		/// previousReason counts pixels in all three arrays.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte s, d, salt, dt;
			byte sa, sr, sg, sb;
			int source, target;

			for (int i = 0; i < previousReason; ++i)
			{
				// A zero coverage byte leaves the destination pixel, color and alpha, as it was.
				if (idPosition[activeOptions + i] != 0)
				{
					source = fontHeader[pathCount + i];
					s = (byte)((source >> 24) & 0xff);
					d = (byte)((source >> 16) & 0xff);
					dt = (byte)((source >> 8) & 0xff);
					salt = (byte)(source & 0xff);

					// Coverage 255 keeps the source alpha; smaller coverage scales it, e.g. alpha
					// 200 with coverage 128 gives (25600 + 255) >> 8 = 100.
					if (idPosition[activeOptions + i] < 0xff)
						s = (byte)((s * idPosition[activeOptions + i] + 0xff) >> 8);

					// When scaling drives the alpha to zero the pixel is left unchanged.
					if (s != 0)
					{
						// Premultiplies the source channels by the scaled alpha so they match the
						// premultiplied blend below.
						d = (byte)((d * s + 0xff) >> 8);
						dt = (byte)((dt * s + 0xff) >> 8);
						salt = (byte)((salt * s + 0xff) >> 8);

						target = handlerID[wrapperHandle + i];
						sa = (byte)((target >> 24) & 0xff);
						sr = (byte)((target >> 16) & 0xff);
						sg = (byte)((target >> 8) & 0xff);
						sb = (byte)(target & 0xff);
						// The destination is read as straight values, so its channels are
						// premultiplied by its own alpha before blending.
						byte sr1 = (byte)((sr * sa + 0xff) >> 8);
						byte sg1 = (byte)((sg * sa + 0xff) >> 8);
						byte sb1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						// Lighten formula per channel; with an opaque destination of 100, a
						// premultiplied source of 100 and s = 128: max(25500, 12800) + 0 + 100·127
						// = 38200, plus 255 shifted right 8 gives 150.
						sr = (byte)((Math.Max(d * sa, sr1 * s) + d * bar + sr1 * sar + 0xff) >> 8);
						sg = (byte)((Math.Max(dt * sa, sg1 * s) + dt * bar + sg1 * sar + 0xff) >> 8);
						sb = (byte)((Math.Max(salt * sa, sb1 * s) + salt * bar + sb1 * sar + 0xff) >> 8);
						// Union of the two alphas; for 128 and 128 the product term is (16384 +
						// 255) >> 8 = 64, giving 192. The product term never exceeds either alpha,
						// so the result is at least s and the division that follows is by a
						// nonzero value.
						sa = (byte)(s + sa - ((s * sa + 0xff) >> 8));

						// The channels are divided by the new alpha so they are stored back as
						// straight ARGB, matching how the backdrop is read.
						handlerID[wrapperHandle + i] = (sa << 24) | (Math.Min(0xff, sr * 0xff / sa) << 16) | (Math.Min(0xff, sg * 0xff / sa) << 8) | Math.Min(0xff, sb * 0xff / sa);
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the overload above, but one packed color fontHeader is used for every
		/// pixel, with coverage bytes read from pathCount starting at idPosition.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa, sr, sg, sb;
			byte bar;
			// Color channels are unpacked once outside the loop since they do not change per
			// pixel.
			byte d1 = (byte)((fontHeader >> 16) & 0xff);
			byte d2 = (byte)((fontHeader >> 8) & 0xff);
			byte d3 = (byte)(fontHeader & 0xff);
			byte s;

			byte dr;
			byte dg;
			byte salt;
			int target;

			for (int i = 0; i < previousReason; ++i)
			{
				if (pathCount[idPosition + i] != 0)
				{
					// The alpha is reloaded for each pixel because the coverage scaling below
					// overwrites s.
					s = (byte)((fontHeader >> 24) & 0xff);

					if (pathCount[idPosition + i] < 0xff)
						s = (byte)((s * pathCount[idPosition + i] + 0xff) >> 8);

					if (s != 0)
					{
						dr = (byte)((d1 * s + 0xff) >> 8);
						dg = (byte)((d2 * s + 0xff) >> 8);
						salt = (byte)((d3 * s + 0xff) >> 8);

						target = handlerID[wrapperHandle + i];
						sa = (byte)((target >> 24) & 0xff);
						sr = (byte)((target >> 16) & 0xff);
						sg = (byte)((target >> 8) & 0xff);
						sb = (byte)(target & 0xff);
						byte sr1 = (byte)((sr * sa + 0xff) >> 8);
						byte sg1 = (byte)((sg * sa + 0xff) >> 8);
						byte sb1 = (byte)((sb * sa + 0xff) >> 8);

						bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						sr = (byte)((Math.Max(dr * sa, sr1 * s) + dr * bar + sr1 * sar + 0xff) >> 8);
						sg = (byte)((Math.Max(dg * sa, sg1 * s) + dg * bar + sg1 * sar + 0xff) >> 8);
						sb = (byte)((Math.Max(salt * sa, sb1 * s) + salt * bar + sb1 * sar + 0xff) >> 8);
						sa = (byte)(s + sa - ((s * sa + 0xff) >> 8));

						handlerID[wrapperHandle + i] = (sa << 24) | (Math.Min(0xff, sr * 0xff / sa) << 16) | (Math.Min(0xff, sg * 0xff / sa) << 8) | Math.Min(0xff, sb * 0xff / sa);
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form of the first overload: four bytes per pixel in both buffers, alpha at
		/// index 3, and each of bytes 0–2 blended with the source byte at the same index. Offsets
		/// into the two color buffers count bytes, while previousReason and the coverage offset
		/// count pixels.
		/// </summary>
		internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte s, d, salt, dt;

			for (int i = 0; i < previousReason; ++i)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					salt = (byte)(fontHeader[pathCount + 4 * i] & 0xff);
					d = (byte)(fontHeader[pathCount + 4 * i + 1] & 0xff);
					dt = (byte)(fontHeader[pathCount + 4 * i + 2] & 0xff);
					s = (byte)(fontHeader[pathCount + 4 * i + 3] & 0xff);

					if (idPosition[activeOptions + i] < 0xff)
						s = (byte)((s * idPosition[activeOptions + i] + 0xff) >> 8);

					if (s != 0)
					{
						d = (byte)((d * s + 0xff) >> 8);
						dt = (byte)((dt * s + 0xff) >> 8);
						salt = (byte)((salt * s + 0xff) >> 8);

						byte sr = (byte)(handlerID[wrapperHandle + 4 * i] & 0xff);
						byte sg = (byte)(handlerID[wrapperHandle + 4 * i + 1] & 0xff);
						byte sb = (byte)(handlerID[wrapperHandle + 4 * i + 2] & 0xff);
						byte sa = (byte)(handlerID[wrapperHandle + 4 * i + 3] & 0xff);
						byte sr1 = (byte)((sr * sa + 0xff) >> 8);
						byte sg1 = (byte)((sg * sa + 0xff) >> 8);
						byte sb1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						sr = (byte)((Math.Max(salt * sa, sr1 * s) + salt * bar + sr1 * sar + 0xff) >> 8);
						sg = (byte)((Math.Max(d * sa, sg1 * s) + d * bar + sg1 * sar + 0xff) >> 8);
						sb = (byte)((Math.Max(dt * sa, sb1 * s) + dt * bar + sb1 * sar + 0xff) >> 8);
						sa = (byte)(s + sa - ((s * sa + 0xff) >> 8));

						// Each channel is divided back by the new alpha and clamped at 255; e.g.
						// 96 with alpha 192 gives 24480 / 192 = 127.
						handlerID[wrapperHandle + 4 * i] = (byte)Math.Min(0xff, sr * 0xff / sa);
						handlerID[wrapperHandle + 4 * i + 1] = (byte)Math.Min(0xff, sg * 0xff / sa);
						handlerID[wrapperHandle + 4 * i + 2] = (byte)Math.Min(0xff, sb * 0xff / sa);
						handlerID[wrapperHandle + 4 * i + 3] = sa;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form for four-byte pixels: bits 16–23 of fontHeader blend into byte 0, bits
		/// 8–15 into byte 1, bits 0–7 into byte 2, and bits 24–31 give the source alpha merged into
		/// byte 3.
		/// </summary>
		internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa, sr, sg, sb;
			byte bar;
			byte d1 = (byte)((fontHeader >> 16) & 0xff);
			byte d2 = (byte)((fontHeader >> 8) & 0xff);
			byte d3 = (byte)(fontHeader & 0xff);
			byte s;

			byte dr;
			byte dg;
			byte salt;

			for (int i = 0; i < previousReason; ++i)
			{
				if (pathCount[idPosition + i] != 0)
				{
					s = (byte)((fontHeader >> 24) & 0xff);

					if (pathCount[idPosition + i] < 0xff)
						s = (byte)((s * pathCount[idPosition + i] + 0xff) >> 8);

					if (s != 0)
					{
						dr = (byte)((d1 * s + 0xff) >> 8);
						dg = (byte)((d2 * s + 0xff) >> 8);
						salt = (byte)((d3 * s + 0xff) >> 8);

						sr = (byte)((handlerID[wrapperHandle + 4 * i] & 0xff));
						sg = (byte)((handlerID[wrapperHandle + 4 * i + 1] & 0xff));
						sb = (byte)((handlerID[wrapperHandle + 4 * i + 2] & 0xff));
						sa = (byte)((handlerID[wrapperHandle + 4 * i + 3] & 0xff));
						byte sr1 = (byte)((sr * sa + 0xff) >> 8);
						byte sg1 = (byte)((sg * sa + 0xff) >> 8);
						byte sb1 = (byte)((sb * sa + 0xff) >> 8);

						bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						sr = (byte)((Math.Max(dr * sa, sr1 * s) + dr * bar + sr1 * sar + 0xff) >> 8);
						sg = (byte)((Math.Max(dg * sa, sg1 * s) + dg * bar + sg1 * sar + 0xff) >> 8);
						sb = (byte)((Math.Max(salt * sa, sb1 * s) + salt * bar + sb1 * sar + 0xff) >> 8);
						sa = (byte)(s + sa - ((s * sa + 0xff) >> 8));

						handlerID[wrapperHandle + 4 * i] = (byte)Math.Min(0xff, sr * 0xff / sa);
						handlerID[wrapperHandle + 4 * i + 1] = (byte)Math.Min(0xff, sg * 0xff / sa);
						handlerID[wrapperHandle + 4 * i + 2] = (byte)Math.Min(0xff, sb * 0xff / sa);
						handlerID[wrapperHandle + 4 * i + 3] = sa;

					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte source pixels (alpha at index 3) into a three-byte destination without
		/// alpha, pairing each destination byte with the source byte at the same index.
		/// </summary>
		internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte salt, dt, d;
			// The destination counts as fully opaque: premultiplying by 255 leaves each byte as
			// is, since (x·255 + 255) >> 8 equals x for 0 to 255, bar is zero, and no alpha is
			// merged or divided out.
			byte sa = 0xff;
			byte s;

			byte sr, sg, sb;
			byte sr1, sg1, sb1;

			for (int i = 0; i < previousReason; ++i)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					salt = (byte)(fontHeader[pathCount + 4 * i] & 0xff);
					d = (byte)(fontHeader[pathCount + 4 * i + 1] & 0xff);
					dt = (byte)(fontHeader[pathCount + 4 * i + 2] & 0xff);
					s = (byte)(fontHeader[pathCount + 4 * i + 3] & 0xff);

					if (idPosition[activeOptions + i] < 0xff)
						s = (byte)((s * idPosition[activeOptions + i] + 0xff) >> 8);

					if (s != 0)
					{
						d = (byte)((d * s + 0xff) >> 8);
						dt = (byte)((dt * s + 0xff) >> 8);
						salt = (byte)((salt * s + 0xff) >> 8);

						// The locals sb, sr, sg name the bytes at indexes 0, 1, 2, which line up
						// with salt, d, dt from the source.
						sb = (byte)(handlerID[wrapperHandle + 3 * i] & 0xff);
						sr = (byte)(handlerID[wrapperHandle + 3 * i + 1] & 0xff);
						sg = (byte)(handlerID[wrapperHandle + 3 * i + 2] & 0xff);
						sr1 = (byte)((sr * sa + 0xff) >> 8);
						sg1 = (byte)((sg * sa + 0xff) >> 8);
						sb1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						// With sa at 255 this reduces to max(Sc·255, Dc·s) + Dc·(255 − s), so a
						// half-transparent darker source only pulls the byte part way toward its
						// own value.
						sr = (byte)((Math.Max(d * sa, sr1 * s) + d * bar + sr1 * sar + 0xff) >> 8);
						sg = (byte)((Math.Max(dt * sa, sg1 * s) + dt * bar + sg1 * sar + 0xff) >> 8);
						sb = (byte)((Math.Max(salt * sa, sb1 * s) + salt * bar + sb1 * sar + 0xff) >> 8);


						// Each byte goes back to the slot it was read from.
						handlerID[wrapperHandle + 3 * i] = sb;
						handlerID[wrapperHandle + 3 * i + 1] = sr;
						handlerID[wrapperHandle + 3 * i + 2] = sg;

					}
				}
			}
		}

		/// <summary>
		/// Solid-color form for three-byte opaque pixels: bits 16–23, 8–15 and 0–7 of fontHeader
		/// blend into bytes 0, 1 and 2, and bits 24–31 give the source alpha.
		/// </summary>
		internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa = 0xff;
			byte dr, dg, dbt;
			byte sb, sr, sg;
			byte sr1, sg1, sb1;
			byte d1 = (byte)((fontHeader >> 16) & 0xff);
			byte d2 = (byte)((fontHeader >> 8) & 0xff);
			byte d3 = (byte)(fontHeader & 0xff);
			byte s;

			for (int i = 0; i < previousReason; ++i)
			{
				if (pathCount[idPosition + i] != 0)
				{
					s = (byte)((fontHeader >> 24) & 0xff);

					if (pathCount[idPosition + i] < 0xff)
						s = (byte)((s * pathCount[idPosition + i] + 0xff) >> 8);

					if (s != 0)
					{
						dr = (byte)((d1 * s + 0xff) >> 8);
						dg = (byte)((d2 * s + 0xff) >> 8);
						dbt = (byte)((d3 * s + 0xff) >> 8);

						sr = (byte)((handlerID[wrapperHandle + 3 * i] & 0xff));
						sg = (byte)((handlerID[wrapperHandle + 3 * i + 1] & 0xff));
						sb = (byte)((handlerID[wrapperHandle + 3 * i + 2] & 0xff));
						sr1 = (byte)((sr * sa + 0xff) >> 8);
						sg1 = (byte)((sg * sa + 0xff) >> 8);
						sb1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						sr = (byte)((Math.Max(dr * sa, sr1 * s) + dr * bar + sr1 * sar + 0xff) >> 8);
						sg = (byte)((Math.Max(dg * sa, sg1 * s) + dg * bar + sg1 * sar + 0xff) >> 8);
						sb = (byte)((Math.Max(dbt * sa, sb1 * s) + dbt * bar + sb1 * sar + 0xff) >> 8);


						handlerID[wrapperHandle + 3 * i] = sr;
						handlerID[wrapperHandle + 3 * i + 1] = sg;
						handlerID[wrapperHandle + 3 * i + 2] = sb;

					}
				}
			}
		}

		/// <summary>
		/// Single-channel blend: the source holds two bytes per pixel, a value then its alpha, and
		/// the destination holds one opaque byte per pixel.
		/// </summary>
		internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte da;
			byte d;

			byte sa = 0xff;
			byte s;
			byte sb;

			for (int i = 0; i < previousReason; ++i)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					da = (byte)(fontHeader[pathCount + 2 * i] & 0xff);
					s = (byte)(fontHeader[pathCount + 2 * i + 1] & 0xff);

					if (idPosition[activeOptions + i] < 0xff)
						s = (byte)((s * idPosition[activeOptions + i] + 0xff) >> 8);

					if (s != 0)
					{
						d = (byte)((da * s + 0xff) >> 8);

						sb = (byte)(handlerID[wrapperHandle + i] & 0xff);

						// Premultiplying by the fixed 255 alpha leaves the destination byte
						// unchanged.
						byte sa1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						// E.g. destination 100, source value 200 with alpha 128: d = 100, so
						// max(25500, 12800) + 0 + 100·127 = 38200, and (38200 + 255) >> 8 = 150.
						sb = (byte)((Math.Max(d * sa, sa1 * s) + d * bar + sa1 * sar + 0xff) >> 8);

						handlerID[wrapperHandle + i] = sb;
					}
				}
			}
		}

		/// <summary>
		/// Solid form of the single-channel blend: the low byte of fontHeader is the value and bits
		/// 8–15 its alpha; here d holds the alpha and d1 the premultiplied value, the reverse of
		/// the array overload's naming.
		/// </summary>
		internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa = 0xff;
			byte sb;
			byte d;
			byte da = (byte)(fontHeader & 0xff);
			byte d1;

			for (int i = 0; i < previousReason; ++i)
			{
				if (pathCount[idPosition + i] != 0)
				{
					// Reloaded per pixel because coverage scaling below overwrites d.
					d = (byte)((fontHeader >> 8) & 0xff);

					if (pathCount[idPosition + i] < 0xff)
						d = (byte)((d * pathCount[idPosition + i] + 0xff) >> 8);

					if (d != 0)
					{
						d1 = (byte)((da * d + 0xff) >> 8);

						sb = (byte)((handlerID[wrapperHandle + i] & 0xff));

						byte sa1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - d);

						sb = (byte)((Math.Max(d1 * sa, sa1 * d) + d1 * bar + sa1 * sar + 0xff) >> 8);

						handlerID[wrapperHandle + i] = sb;

					}
				}
			}
		}

		/// <summary>
		/// Two bytes per pixel in both buffers, value then alpha; the alphas are merged and the
		/// value divided back by the new alpha.
		/// </summary>
		internal override void ReplaceVector(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte da;
			byte d;

			byte sa;
			byte s;
			byte sb;

			for (int i = 0; i < previousReason; ++i)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					da = (byte)(fontHeader[pathCount + 2 * i] & 0xff);
					s = (byte)(fontHeader[pathCount + 2 * i + 1] & 0xff);

					if (idPosition[activeOptions + i] < 0xff)
						s = (byte)((s * idPosition[activeOptions + i] + 0xff) >> 8);

					if (s != 0)
					{
						d = (byte)((da * s + 0xff) >> 8);

						// The destination alpha is read per pixel here rather than taken as
						// opaque.
						sb = (byte)(handlerID[wrapperHandle + 2 * i] & 0xff);
						sa = (byte)(handlerID[wrapperHandle + 2 * i + 1] & 0xff);

						byte sa1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - s);

						sb = (byte)((Math.Max(d * sa, sa1 * s) + d * bar + sa1 * sar + 0xff) >> 8);
						sa = (byte)(s + sa - ((s * sa + 0xff) >> 8));

						// The clamp keeps rounding from lifting the straight value past 255.
						handlerID[wrapperHandle + 2 * i] = (byte)Math.Min(0xff, sb * 0xff / sa);
						handlerID[wrapperHandle + 2 * i + 1] = sa;

					}
				}
			}
		}

		/// <summary>
		/// Solid form of the two-byte blend, with the value in the low byte of fontHeader and its
		/// alpha in bits 8–15, as in the single-channel overload.
		/// </summary>
		internal override void ReplaceVector(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa = 0xff;
			byte sb;
			byte d;
			byte da = (byte)(fontHeader & 0xff);
			byte d1;

			for (int i = 0; i < previousReason; ++i)
			{
				if (pathCount[idPosition + i] != 0)
				{
					d = (byte)((fontHeader >> 8) & 0xff);

					if (pathCount[idPosition + i] < 0xff)
						d = (byte)((d * pathCount[idPosition + i] + 0xff) >> 8);

					if (d != 0)
					{
						d1 = (byte)((da * d + 0xff) >> 8);

						sb = (byte)((handlerID[wrapperHandle + 2 * i] & 0xff));
						// The stored alpha replaces the 255 that sa starts with.
						sa = (byte)((handlerID[wrapperHandle + 2 * i + 1] & 0xff));

						byte sa1 = (byte)((sb * sa + 0xff) >> 8);

						byte bar = (byte)(0xff - sa);
						byte sar = (byte)(0xff - d);

						sb = (byte)((Math.Max(d1 * sa, sa1 * d) + d1 * bar + sa1 * sar + 0xff) >> 8);
						// Same alpha union as the array overload, using the coverage-scaled d as
						// the source alpha.
						sa = (byte)(d + sa - ((d * sa + 0xff) >> 8));

						handlerID[wrapperHandle + 2 * i] = (byte)Math.Min(0xff, sb * 0xff / sa);
						handlerID[wrapperHandle + 2 * i + 1] = sa;
					}
				}
			}
		}
	}
}
