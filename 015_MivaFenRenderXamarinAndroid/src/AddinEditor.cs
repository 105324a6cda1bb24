/*
 * Blends source pixels into a destination buffer in place with the multiply mode, each overload
 * handling one pixel layout: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB with an opaque
 * destination, 1-byte grey with an opaque destination, and 2-byte grey plus alpha. Every overload
 * comes in a per-pixel-source form and a single-colour form, and all read one coverage byte per
 * pixel: coverage 0 leaves the pixel untouched, 255 keeps the source alpha, and anything between
 * scales it. Channel products use (x*y+255)>>8 as an integer approximation of x*y/255, and a pixel
 * whose effective alpha ends at 0 is not written.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Multiply-mode implementation of the ActivityService overrides; it declares no fields, so
	/// calls share no data.
	/// </summary>
	internal class AddinEditor : ActivityService
	{
		public AddinEditor()
		{
		}

		/// <summary>
		/// Per-pixel source into packed ARGB destination ints: for uriCount pixels it reads
		/// destination ints from parentContainer, source ints from messagePosition and coverage
		/// bytes from nodePosition, and rewrites each covered destination int in place. In both
		/// arrays alpha sits in bits 24–31, red in 16–23, green in 8–15 and blue in 0–7.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte sa, sr, sg, sb;
			byte da, dr, dg, db;
			for (var i = 0; i < uriCount; ++i)
			{
				// Zero coverage leaves the destination pixel exactly as it was.
				if (variableCollection[nodePosition + i] != 0)
				{
					sa = (byte)((pathToken[messagePosition + i] >> 24) & 0xff);
					sr = (byte)((pathToken[messagePosition + i] >> 16) & 0xff);
					sg = (byte)((pathToken[messagePosition + i] >> 8) & 0xff);
					sb = (byte)(pathToken[messagePosition + i] & 0xff);

					// Full coverage keeps the source alpha; partial coverage scales it, e.g. alpha
					// 200 at coverage 128 gives (25600+255)>>8 = 100.
					if (variableCollection[nodePosition + i] < 255)
					{
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					// A source made fully transparent by coverage changes nothing, so the write
					// below is skipped.
					if (sa != 0)
					{
						// Premultiply source colour by the effective alpha; (x*y+255)>>8 maps
						// 255*255 back to 255, so full opaque channels come through unchanged.
						var spr = (byte)((sr * sa + 0xff) >> 8);
						var spg = (byte)((sg * sa + 0xff) >> 8);
						var spb = (byte)((sb * sa + 0xff) >> 8);
						da = (byte)((timerPosition[parentContainer + i] >> 24) & 0xff);
						dr = (byte)((timerPosition[parentContainer + i] >> 16) & 0xff);
						dg = (byte)((timerPosition[parentContainer + i] >> 8) & 0xff);
						db = (byte)(timerPosition[parentContainer + i] & 0xff);
						// With a transparent destination there is nothing to blend with, so the
						// source colour is stored straight with its effective alpha.
						if (da != 0)
						{
							// Premultiply the destination too, so both sides of the formula below
							// use the same representation.
							dr = (byte)((dr * da + 0xff) >> 8);
							dg = (byte)((dg * da + 0xff) >> 8);
							db = (byte)((db * da + 0xff) >> 8);

							var i_sa = (byte)(0xff - sa);
							var i_da = (byte)(0xff - da);

							// Computes S*D + S*(1-Da) + D*(1-Sa) on premultiplied values. The
							// result is converted back to straight colour below, once the new
							// alpha is known.
							dr = (byte)((spr * dr + spr * i_da + dr * i_sa + 0xff) >> 8);
							dg = (byte)((spg * dg + spg * i_da + dg * i_sa + 0xff) >> 8);
							db = (byte)((spb * db + spb * i_da + db * i_sa + 0xff) >> 8);

							// Union of the two alphas, sa+da-sa*da/255; e.g. 128 and 128 give
							// 128+128-64 = 192. The subtracted term never exceeds da, so the
							// result is at least sa, which is nonzero here, and the divisions
							// below never divide by zero.
							da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
							// Undo premultiplication against the new alpha; e.g. a premultiplied
							// 100 over alpha 192 becomes 25500/192 = 132. Min caps any rounding
							// overshoot at 255.
							dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
							dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
							db = (byte)System.Math.Min(0xff, db * 0xff / da);
						}
						else
						{
							dr = sr;
							dg = sg;
							db = sb;
							da = sa;
						}

						// Repack as ARGB; an alpha of 128 or more lands in the sign bit, so the
						// stored int is negative.
						timerPosition[parentContainer + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant: pathToken is one packed ARGB colour used for every pixel,
		/// messagePosition is the coverage array and variableCollection its start offset; the
		/// blending steps match the per-pixel overload.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte sa;
			byte da, dr, dg, db;
			// The colour channels are fixed for the whole run, so they are unpacked once before
			// the loop.
			var sra = (byte)((pathToken >> 16) & 0xff);
			var sga = (byte)((pathToken >> 8) & 0xff);
			var sba = (byte)(pathToken & 0xff);

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					// Alpha is reloaded for every pixel because the coverage step below overwrites
					// sa with a scaled value.
					sa = (byte)((pathToken >> 24) & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sra * sa + 0xff) >> 8);
						var spg = (byte)((sga * sa + 0xff) >> 8);
						var spb = (byte)((sba * sa + 0xff) >> 8);
						da = (byte)((timerPosition[parentContainer + i] >> 24) & 0xff);
						dr = (byte)((timerPosition[parentContainer + i] >> 16) & 0xff);
						dg = (byte)((timerPosition[parentContainer + i] >> 8) & 0xff);
						db = (byte)(timerPosition[parentContainer + i] & 0xff);
						if (da != 0)
						{
							dr = (byte)((dr * da + 0xff) >> 8);
							dg = (byte)((dg * da + 0xff) >> 8);
							db = (byte)((db * da + 0xff) >> 8);

							var i_sa = (byte)(0xff - sa);
							var i_da = (byte)(0xff - da);

							dr = (byte)((spr * dr + spr * i_da + dr * i_sa + 0xff) >> 8);
							dg = (byte)((spg * dg + spg * i_da + dg * i_sa + 0xff) >> 8);
							db = (byte)((spb * db + spb * i_da + db * i_sa + 0xff) >> 8);

							da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
							dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
							dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
							db = (byte)System.Math.Min(0xff, db * 0xff / da);
						}
						else
						{
							// A transparent destination takes the colour's straight channels and
							// the effective alpha.
							dr = sra;
							dg = sga;
							db = sba;
							da = sa;
						}

						timerPosition[parentContainer + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Per-pixel source into a byte RGBA destination: both arrays hold 4 bytes per pixel in R,
		/// G, B, A order, starting at parentContainer and messagePosition, while coverage stays one
		/// byte per pixel from nodePosition.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte sr, sg, sb, sa;
			byte dr, dg, db, da;

			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sr = pathToken[messagePosition + 4 * i];
					sg = pathToken[messagePosition + 4 * i + 1];
					sb = pathToken[messagePosition + 4 * i + 2];
					sa = pathToken[messagePosition + 4 * i + 3];

					if (variableCollection[nodePosition + i] < 255)
					{
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sr * sa + 0xff) >> 8);
						var spg = (byte)((sg * sa + 0xff) >> 8);
						var spb = (byte)((sb * sa + 0xff) >> 8);
						dr = timerPosition[parentContainer + 4 * i];
						dg = timerPosition[parentContainer + 4 * i + 1];
						db = timerPosition[parentContainer + 4 * i + 2];
						da = timerPosition[parentContainer + 4 * i + 3];
						if (da != 0)
						{
							dr = (byte)((dr * da + 0xff) >> 8);
							dg = (byte)((dg * da + 0xff) >> 8);
							db = (byte)((db * da + 0xff) >> 8);

							var i_sa = (byte)(0xff - sa);
							var i_da = (byte)(0xff - da);

							dr = (byte)((spr * dr + spr * i_da + dr * i_sa + 0xff) >> 8);
							dg = (byte)((spg * dg + spg * i_da + dg * i_sa + 0xff) >> 8);
							db = (byte)((spb * db + spb * i_da + db * i_sa + 0xff) >> 8);

							da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
							dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
							dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
							db = (byte)System.Math.Min(0xff, db * 0xff / da);
						}
						else
						{
							dr = sr;
							dg = sg;
							db = sb;
							da = sa;
						}

						// Written back in the same R, G, B, A order the pixel was read in.
						timerPosition[parentContainer + 4 * i] = dr;
						timerPosition[parentContainer + 4 * i + 1] = dg;
						timerPosition[parentContainer + 4 * i + 2] = db;
						timerPosition[parentContainer + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant for byte RGBA destinations; pathToken is packed ARGB and
		/// messagePosition holds the coverage bytes from offset variableCollection.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte sa;
			byte dr, dg, db, da;
			var sra = (byte)((pathToken >> 16) & 0xff);
			var sga = (byte)((pathToken >> 8) & 0xff);
			var sba = (byte)(pathToken & 0xff);

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					sa = (byte)((pathToken >> 24) & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sra * sa + 0xff) >> 8);
						var spg = (byte)((sga * sa + 0xff) >> 8);
						var spb = (byte)((sba * sa + 0xff) >> 8);
						dr = timerPosition[parentContainer + 4 * i];
						dg = timerPosition[parentContainer + 4 * i + 1];
						db = timerPosition[parentContainer + 4 * i + 2];
						da = timerPosition[parentContainer + 4 * i + 3];
						if (da != 0)
						{
							dr = (byte)((dr * da + 0xff) >> 8);
							dg = (byte)((dg * da + 0xff) >> 8);
							db = (byte)((db * da + 0xff) >> 8);

							var i_sa = (byte)(0xff - sa);
							var i_da = (byte)(0xff - da);
							dr = (byte)((spr * dr + spr * i_da + dr * i_sa + 0xff) >> 8);
							dg = (byte)((spg * dg + spg * i_da + dg * i_sa + 0xff) >> 8);
							db = (byte)((spb * db + spb * i_da + db * i_sa + 0xff) >> 8);

							da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
							dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
							dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
							db = (byte)System.Math.Min(0xff, db * 0xff / da);
						}
						else
						{
							dr = sra;
							dg = sga;
							db = sba;
							da = sa;
						}

						timerPosition[parentContainer + 4 * i] = dr;
						timerPosition[parentContainer + 4 * i + 1] = dg;
						timerPosition[parentContainer + 4 * i + 2] = db;
						timerPosition[parentContainer + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Per-pixel RGBA source into a 3-byte RGB destination treated as opaque: da is fixed at
		/// 255, so no destination alpha is read or written and no un-premultiply step follows.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			const byte da = 0xff;
			byte sr, sg, sb, sa;
			byte dr, dg, db;
			byte dpr, dpg, dpb;

			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sr = pathToken[messagePosition + 4 * i];
					sg = pathToken[messagePosition + 4 * i + 1];
					sb = pathToken[messagePosition + 4 * i + 2];
					sa = pathToken[messagePosition + 4 * i + 3];

					if (variableCollection[nodePosition + i] < 255)
					{
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sr * sa + 0xff) >> 8);
						var spg = (byte)((sg * sa + 0xff) >> 8);
						var spb = (byte)((sb * sa + 0xff) >> 8);
						dr = timerPosition[parentContainer + 3 * i];
						dg = timerPosition[parentContainer + 3 * i + 1];
						db = timerPosition[parentContainer + 3 * i + 2];
						dpr = dr;
						dpg = dg;
						dpb = db;
						var i_sa = (byte)(0xff - sa);
						// This is 0, so the S*(1-Da) term of the formula drops out.
						var i_da = (byte)(0xff - da);
						// Example: an opaque white source (spr 255, i_sa 0) over a channel of 100
						// gives (25500+255)>>8 = 100, leaving the destination as it was.
						dr = (byte)((spr * dpr + spr * i_da + dpr * i_sa + 0xff) >> 8);
						dg = (byte)((spg * dpg + spg * i_da + dpg * i_sa + 0xff) >> 8);
						db = (byte)((spb * dpb + spb * i_da + dpb * i_sa + 0xff) >> 8);
						timerPosition[parentContainer + 3 * i] = dr;
						timerPosition[parentContainer + 3 * i + 1] = dg;
						timerPosition[parentContainer + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant for opaque RGB destinations; pathToken is packed ARGB and coverage
		/// comes from messagePosition at offset variableCollection.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			const byte da = 0xff;
			byte sa;
			byte dr, dg, db;
			byte dpr, dpg, dpb;
			var sra = (byte)((pathToken >> 16) & 0xff);
			var sga = (byte)((pathToken >> 8) & 0xff);
			var sba = (byte)(pathToken & 0xff);

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					sa = (byte)((pathToken >> 24) & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sra * sa + 0xff) >> 8);
						var spg = (byte)((sga * sa + 0xff) >> 8);
						var spb = (byte)((sba * sa + 0xff) >> 8);
						dr = timerPosition[parentContainer + 3 * i];
						dg = timerPosition[parentContainer + 3 * i + 1];
						db = timerPosition[parentContainer + 3 * i + 2];
						dpr = dr;
						dpg = dg;
						dpb = db;
						var i_sa = (byte)(0xff - sa);
						var i_da = (byte)(0xff - da);
						dr = (byte)((spr * dpr + spr * i_da + dpr * i_sa + 0xff) >> 8);
						dg = (byte)((spg * dpg + spg * i_da + dpg * i_sa + 0xff) >> 8);
						db = (byte)((spb * dpb + spb * i_da + dpb * i_sa + 0xff) >> 8);
						timerPosition[parentContainer + 3 * i] = dr;
						timerPosition[parentContainer + 3 * i + 1] = dg;
						timerPosition[parentContainer + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// One-byte grey destination treated as opaque, with a two-byte-per-pixel source, value
		/// then alpha; the steps are those of the RGB overload on a single channel.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			const byte da = 0xff;
			byte sa, sv;
			byte dv, dpv;

			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sv = pathToken[messagePosition + 2 * i];
					sa = pathToken[messagePosition + 2 * i + 1];

					if (variableCollection[nodePosition + i] < 255)
					{
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spv = (byte)((sv * sa + 0xff) >> 8);
						dv = timerPosition[parentContainer + i];
						dpv = dv;
						var i_sa = (byte)(0xff - sa);
						var i_da = (byte)(0xff - da);
						dv = (byte)((spv * dpv + spv * i_da + dpv * i_sa + 0xff) >> 8);
						timerPosition[parentContainer + i] = dv;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour grey variant: the low byte of pathToken is the value and the next byte is
		/// alpha; higher bits are not read.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			const byte da = 0xff;
			byte sa;
			byte dv, dpv;
			var sav = (byte)(pathToken & 0xff);

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					sa = (byte)((pathToken >> 8) & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spv = (byte)((sav * sa + 0xff) >> 8);
						dv = timerPosition[parentContainer + i];
						dpv = dv;
						var i_sa = (byte)(0xff - sa);
						var i_da = (byte)(0xff - da);
						dv = (byte)((spv * dpv + spv * i_da + dpv * i_sa + 0xff) >> 8);
						timerPosition[parentContainer + i] = dv;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte grey-plus-alpha destination, value then alpha, with a matching two-byte source.
		/// The destination value enters the formula as stored, without premultiplying by its alpha,
		/// and the result is stored without dividing back; only the alpha is combined by union.
		/// </summary>
		internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte sa, sv;
			byte dv, dpv, da;

			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sv = pathToken[messagePosition + 2 * i];
					sa = pathToken[messagePosition + 2 * i + 1];

					if (variableCollection[nodePosition + i] < 255)
					{
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spv = (byte)((sv * sa + 0xff) >> 8);
						dv = timerPosition[parentContainer + 2 * i];
						da = timerPosition[parentContainer + 2 * i + 1];
						dpv = dv;
						var i_sa = (byte)(0xff - sa);
						var i_da = (byte)(0xff - da);
						dv = (byte)((spv * dpv + spv * i_da + dpv * i_sa + 0xff) >> 8);
						// Union of alphas as in the ARGB overloads; e.g. sa 128 over da 128 stores
						// 192.
						da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
						timerPosition[parentContainer + 2 * i] = dv;
						timerPosition[parentContainer + 2 * i + 1] = da;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant of the grey-plus-alpha blend; pathToken packs alpha in bits 8–15
		/// and the value in bits 0–7.
		/// </summary>
		internal override void EnablePartition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte sa;
			byte dv, dpv, da;
			var sav = (byte)(pathToken & 0xff);

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					sa = (byte)((pathToken >> 8) & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spv = (byte)((sav * sa + 0xff) >> 8);
						dv = timerPosition[parentContainer + 2 * i];
						da = timerPosition[parentContainer + 2 * i + 1];
						dpv = dv;
						var i_sa = (byte)(0xff - sa);
						var i_da = (byte)(0xff - da);
						dv = (byte)((spv * dpv + spv * i_da + dpv * i_sa + 0xff) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
						timerPosition[parentContainer + 2 * i] = dv;
						timerPosition[parentContainer + 2 * i + 1] = da;
					}
				}
			}
		}
	}
}
