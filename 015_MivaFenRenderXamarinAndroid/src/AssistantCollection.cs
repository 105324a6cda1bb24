/*
 * Blends source pixels into a destination buffer in place with the overlay mode, using the same
 * pixel layouts, parameter order, coverage handling and (x*y+255)>>8 products as the multiply
 * overrides beside it. Each colour channel picks one of two formulas by comparing twice the
 * premultiplied destination with the destination alpha: below half, 2*S*D + S*(1-Da) + D*(1-Sa);
 * otherwise S*(1+Da) + D*(1+Sa) - 2*S*D - Sa*Da. The ARGB and RGBA overloads have no special case
 * for a transparent destination and finish by taking the union alpha and dividing it back out. The
 * opaque RGB and grey overloads premultiply the source before coverage and write no alpha.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overlay-mode implementation of the ActivityService overrides; it declares no fields.
	/// </summary>
	internal class AssistantCollection : ActivityService
	{
		public AssistantCollection()
		{
		}

		/// <summary>
		/// Per-pixel ARGB source into ARGB destination ints; offsets and bit layout are as in the
		/// multiply version, and each covered pixel is rewritten in place.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte sa, sr, sg, sb;
			byte da, dr, dg, db;
			byte dpr, dpg, dpb;
			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sa = (byte)((pathToken[messagePosition + i] >> 24) & 0xff);
					sr = (byte)((pathToken[messagePosition + i] >> 16) & 0xff);
					sg = (byte)((pathToken[messagePosition + i] >> 8) & 0xff);
					sb = (byte)(pathToken[messagePosition + i] & 0xff);

					if (variableCollection[nodePosition + i] < 255)
					{
						// Coverage scales alpha as in the multiply version: alpha 200 at coverage
						// 128 becomes 100.
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sr * sa + 0xff) >> 8);
						var spg = (byte)((sg * sa + 0xff) >> 8);
						var spb = (byte)((sb * sa + 0xff) >> 8);
						// No zero-alpha shortcut: a transparent destination yields dp* of 0, fails
						// the 2*dp<da test, and the second formula reduces to (spr*255+255)>>8 =
						// spr. Example: sr 200 at sa 128 gives spr 100, union alpha 128, and
						// 100*255/128 = 199, so the source comes through nearly unchanged.
						da = (byte)((timerPosition[parentContainer + i] >> 24) & 0xff);
						dr = (byte)((timerPosition[parentContainer + i] >> 16) & 0xff);
						dg = (byte)((timerPosition[parentContainer + i] >> 8) & 0xff);
						db = (byte)(timerPosition[parentContainer + i] & 0xff);
						// Premultiplied destination channels; the straight dr, dg, db are then
						// free to hold the results.
						dpr = (byte)((dr * da + 0xff) >> 8);
						dpg = (byte)((dg * da + 0xff) >> 8);
						dpb = (byte)((db * da + 0xff) >> 8);

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						// Sa*Da is kept in the 255-squared scale of the other products, so it is
						// subtracted before the final >>8 like them.
						var i_s_a = sa * da;
						// The branch compares the premultiplied destination channel against alpha,
						// as the formulas use the premultiplied dp* values.
						if (2 * dpr < da)
							dr = (byte)((2 * spr * dpr + spr * i_da + dpr * i_sa) >> 8);
						else
							dr = (byte)((spr * (0xff + da) + dpr * (0xff + sa) - 2 * dpr * spr - i_s_a + 0xff) >> 8);
						// Green and blue repeat the red rule. Example for red with sa = da = 255,
						// spr 100, dpr 50: 100 < 255 picks the first formula, which gives 10000>>8
						// = 39, close to 2*100*50/255.
						if (2 * dpg < da)
							dg = (byte)((2 * spg * dpg + spg * i_da + dpg * i_sa) >> 8);
						else
							dg = (byte)((spg * (0xff + da) + dpg * (0xff + sa) - 2 * dpg * spg - i_s_a + 0xff) >> 8);
						if (2 * dpb < da)
							db = (byte)((2 * spb * dpb + spb * i_da + dpb * i_sa) >> 8);
						else
							db = (byte)((spb * (0xff + da) + dpb * (0xff + sa) - 2 * dpb * spb - i_s_a + 0xff) >> 8);
						// Union of alphas, as in normal compositing. The premultiplied result is
						// divided by it, as the target is read as straight colour.
						da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
						// The union alpha is never below sa, which is nonzero here, so these
						// divisions never divide by zero; Min caps overshoot at 255.
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						// Repack as ARGB with alpha in the top byte.
						timerPosition[parentContainer + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant: pathToken is packed ARGB for every pixel and coverage bytes come
		/// from messagePosition at offset variableCollection.
		/// </summary>
		internal override void RebuildResource(int[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte sa, sr, sg, sb;
			byte da, dr, dg, db;
			byte dpr, dpg, dpb;

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					// All four channels are unpacked again for each pixel; only alpha is then
					// changed by coverage.
					sa = (byte)((pathToken >> 24) & 0xff);
					sr = (byte)((pathToken >> 16) & 0xff);
					sg = (byte)((pathToken >> 8) & 0xff);
					sb = (byte)(pathToken & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						var spr = (byte)((sr * sa + 0xff) >> 8);
						var spg = (byte)((sg * sa + 0xff) >> 8);
						var spb = (byte)((sb * sa + 0xff) >> 8);
						da = (byte)((timerPosition[parentContainer + i] >> 24) & 0xff);
						dr = (byte)((timerPosition[parentContainer + i] >> 16) & 0xff);
						dg = (byte)((timerPosition[parentContainer + i] >> 8) & 0xff);
						db = (byte)(timerPosition[parentContainer + i] & 0xff);
						dpr = (byte)((dr * da + 0xff) >> 8);
						dpg = (byte)((dg * da + 0xff) >> 8);
						dpb = (byte)((db * da + 0xff) >> 8);

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						if (2 * dpr < da)
							dr = (byte)((2 * spr * dpr + spr * i_da + dpr * i_sa) >> 8);
						else
							dr = (byte)((spr * (0xff + da) + dpr * (0xff + sa) - 2 * dpr * spr - i_s_a + 0xff) >> 8);
						if (2 * dpg < da)
							dg = (byte)((2 * spg * dpg + spg * i_da + dpg * i_sa) >> 8);
						else
							dg = (byte)((spg * (0xff + da) + dpg * (0xff + sa) - 2 * dpg * spg - i_s_a + 0xff) >> 8);
						if (2 * dpb < da)
							db = (byte)((2 * spb * dpb + spb * i_da + dpb * i_sa) >> 8);
						else
							db = (byte)((spb * (0xff + da) + dpb * (0xff + sa) - 2 * dpb * spb - i_s_a + 0xff) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						timerPosition[parentContainer + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Byte RGBA version: 4 bytes per pixel in R, G, B, A order for source and destination, one
		/// coverage byte per pixel.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			byte sr, sg, sb, sa;
			byte dr, dg, db, da;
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
						dr = timerPosition[parentContainer + 4 * i];
						dg = timerPosition[parentContainer + 4 * i + 1];
						db = timerPosition[parentContainer + 4 * i + 2];
						da = timerPosition[parentContainer + 4 * i + 3];
						dpr = (byte)((dr * da + 0xff) >> 8);
						dpg = (byte)((dg * da + 0xff) >> 8);
						dpb = (byte)((db * da + 0xff) >> 8);

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						if (2 * dpr < da)
							dr = (byte)((2 * spr * dpr + spr * i_da + dpr * i_sa) >> 8);
						else
							dr = (byte)((spr * (0xff + da) + dpr * (0xff + sa) - 2 * dpr * spr - i_s_a + 0xff) >> 8);
						if (2 * dpg < da)
							dg = (byte)((2 * spg * dpg + spg * i_da + dpg * i_sa) >> 8);
						else
							dg = (byte)((spg * (0xff + da) + dpg * (0xff + sa) - 2 * dpg * spg - i_s_a + 0xff) >> 8);
						if (2 * dpb < da)
							db = (byte)((2 * spb * dpb + spb * i_da + dpb * i_sa) >> 8);
						else
							db = (byte)((spb * (0xff + da) + dpb * (0xff + sa) - 2 * dpb * spb - i_s_a + 0xff) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						// Stored in the order the bytes were read.
						timerPosition[parentContainer + 4 * i] = dr;
						timerPosition[parentContainer + 4 * i + 1] = dg;
						timerPosition[parentContainer + 4 * i + 2] = db;
						timerPosition[parentContainer + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant for byte RGBA destinations, with pathToken packed ARGB.
		/// </summary>
		internal override void RebuildResource(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			byte sr, sg, sb, sa;
			byte dr, dg, db, da;
			byte dpr, dpg, dpb;
			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					sa = (byte)((pathToken >> 24) & 0xff);
					sr = (byte)((pathToken >> 16) & 0xff);
					sg = (byte)((pathToken >> 8) & 0xff);
					sb = (byte)(pathToken & 0xff);

					if (messagePosition[variableCollection + i] < 255)
					{
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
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
						dpr = (byte)((dr * da + 0xff) >> 8);
						dpg = (byte)((dg * da + 0xff) >> 8);
						dpb = (byte)((db * da + 0xff) >> 8);

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						if (2 * dpr < da)
							dr = (byte)((2 * spr * dpr + spr * i_da + dpr * i_sa) >> 8);
						else
							dr = (byte)((spr * (0xff + da) + dpr * (0xff + sa) - 2 * dpr * spr - i_s_a + 0xff) >> 8);
						if (2 * dpg < da)
							dg = (byte)((2 * spg * dpg + spg * i_da + dpg * i_sa) >> 8);
						else
							dg = (byte)((spg * (0xff + da) + dpg * (0xff + sa) - 2 * dpg * spg - i_s_a + 0xff) >> 8);
						if (2 * dpb < da)
							db = (byte)((2 * spb * dpb + spb * i_da + dpb * i_sa) >> 8);
						else
							db = (byte)((spb * (0xff + da) + dpb * (0xff + sa) - 2 * dpb * spb - i_s_a + 0xff) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
						dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
						dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
						db = (byte)System.Math.Min(0xff, db * 0xff / da);

						timerPosition[parentContainer + 4 * i] = dr;
						timerPosition[parentContainer + 4 * i + 1] = dg;
						timerPosition[parentContainer + 4 * i + 2] = db;
						timerPosition[parentContainer + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// RGBA source into an opaque RGB destination. Here the coverage scales the colour channels
		/// as well as alpha, after the source colour is premultiplied by its own alpha.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			// With the destination fixed opaque, i_da is 0, Sa*Da reduces to sa*255, and the
			// stored channels already equal their premultiplied values, so they feed the formulas
			// directly.
			const byte da = 0xff;
			byte sr, sg, sb, sa;
			byte dr, dg, db;

			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sr = pathToken[messagePosition + 4 * i];
					sg = pathToken[messagePosition + 4 * i + 1];
					sb = pathToken[messagePosition + 4 * i + 2];
					sa = pathToken[messagePosition + 4 * i + 3];
					// Premultiply before coverage, so the later scaling applies to colour and
					// alpha alike and keeps them in proportion.
					sr = (byte)((sr * sa + 0xff) >> 8);
					sg = (byte)((sg * sa + 0xff) >> 8);
					sb = (byte)((sb * sa + 0xff) >> 8);

					if (variableCollection[nodePosition + i] < 255)
					{
						// Coverage scales each premultiplied channel and alpha by the same factor;
						// e.g. at coverage 128 a premultiplied 200 becomes 100.
						sr = (byte)((sr * variableCollection[nodePosition + i] + 0xff) >> 8);
						sg = (byte)((sg * variableCollection[nodePosition + i] + 0xff) >> 8);
						sb = (byte)((sb * variableCollection[nodePosition + i] + 0xff) >> 8);
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dr = timerPosition[parentContainer + 3 * i];
						dg = timerPosition[parentContainer + 3 * i + 1];
						db = timerPosition[parentContainer + 3 * i + 2];

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						// With da 255 the test picks the first formula for destination values up
						// to 127 and the second from 128 upward. The second formula is the ARGB
						// one rearranged as Sa*Da - 2*(Da-D)*(Sa-S) + S*(1-Da) + D*(1-Sa).
						if (2 * dr < da)
							dr = (byte)((2 * sr * dr + sr * i_da + dr * i_sa) >> 8);
						else
							dr = (byte)((i_s_a - 2 * (da - dr) * (sa - sr) + sr * i_da + dr * i_sa + 0xff) >> 8);
						if (2 * dg < da)
							dg = (byte)((2 * sg * dg + sg * i_da + dg * i_sa) >> 8);
						else
							dg = (byte)((i_s_a - 2 * (da - dg) * (sa - sg) + sg * i_da + dg * i_sa + 0xff) >> 8);
						if (2 * db < da)
							db = (byte)((2 * sb * db + sb * i_da + db * i_sa) >> 8);
						else
							db = (byte)((i_s_a - 2 * (da - db) * (sa - sb) + sb * i_da + db * i_sa + 0xff) >> 8);

						// This layout has no alpha byte, so only the three colour bytes are
						// written.
						timerPosition[parentContainer + 3 * i] = dr;
						timerPosition[parentContainer + 3 * i + 1] = dg;
						timerPosition[parentContainer + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour variant for opaque RGB destinations; pathToken is packed ARGB and is
		/// unpacked and premultiplied again for each pixel.
		/// </summary>
		internal override void DetachCondition(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			const byte da = 0xff;
			byte sr, sg, sb, sa;
			byte dr, dg, db;

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					sa = (byte)((pathToken >> 24) & 0xff);
					sr = (byte)((pathToken >> 16) & 0xff);
					sg = (byte)((pathToken >> 8) & 0xff);
					sb = (byte)(pathToken & 0xff);
					sr = (byte)((sr * sa + 0xff) >> 8);
					sg = (byte)((sg * sa + 0xff) >> 8);
					sb = (byte)((sb * sa + 0xff) >> 8);

					if (messagePosition[variableCollection + i] < 255)
					{
						sr = (byte)((sr * messagePosition[variableCollection + i] + 0xff) >> 8);
						sg = (byte)((sg * messagePosition[variableCollection + i] + 0xff) >> 8);
						sb = (byte)((sb * messagePosition[variableCollection + i] + 0xff) >> 8);
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dr = timerPosition[parentContainer + 3 * i];
						dg = timerPosition[parentContainer + 3 * i + 1];
						db = timerPosition[parentContainer + 3 * i + 2];

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						if (2 * dr < da)
							dr = (byte)((2 * sr * dr + sr * i_da + dr * i_sa) >> 8);
						else
							dr = (byte)((i_s_a - 2 * (da - dr) * (sa - sr) + sr * i_da + dr * i_sa + 0xff) >> 8);
						if (2 * dg < da)
							dg = (byte)((2 * sg * dg + sg * i_da + dg * i_sa) >> 8);
						else
							dg = (byte)((i_s_a - 2 * (da - dg) * (sa - sg) + sg * i_da + dg * i_sa + 0xff) >> 8);
						if (2 * db < da)
							db = (byte)((2 * sb * db + sb * i_da + db * i_sa) >> 8);
						else
							db = (byte)((i_s_a - 2 * (da - db) * (sa - sb) + sb * i_da + db * i_sa + 0xff) >> 8);

						timerPosition[parentContainer + 3 * i] = dr;
						timerPosition[parentContainer + 3 * i + 1] = dg;
						timerPosition[parentContainer + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Grey form of the opaque RGB overload: one destination byte per pixel and a two-byte
		/// source, value then alpha.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, byte[] pathToken, int messagePosition, byte[] variableCollection, int nodePosition)
		{
			const byte da = 0xff;
			byte sa, sv;
			byte dv;

			for (var i = 0; i < uriCount; ++i)
			{
				if (variableCollection[nodePosition + i] != 0)
				{
					sv = pathToken[messagePosition + 2 * i];
					sa = pathToken[messagePosition + 2 * i + 1];
					// Premultiply the grey value before coverage, as in the RGB overload.
					sv = (byte)((sv * sa + 0xff) >> 8);

					if (variableCollection[nodePosition + i] < 255)
					{
						sv = (byte)((sv * variableCollection[nodePosition + i] + 0xff) >> 8);
						sa = (byte)((sa * variableCollection[nodePosition + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dv = timerPosition[parentContainer + i];

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						// Same threshold as RGB: values up to 127 take the first formula.
						if (2 * dv < da)
							dv = (byte)((2 * sv * dv + sv * i_da + dv * i_sa) >> 8);
						else
							dv = (byte)((i_s_a - 2 * (da - dv) * (sa - sv) + sv * i_da + dv * i_sa + 0xff) >> 8);

						timerPosition[parentContainer + i] = dv;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour grey variant; pathToken holds alpha in bits 8–15 and the value in bits
		/// 0–7.
		/// </summary>
		internal override void GenerateWindow(byte[] timerPosition, int parentContainer, int uriCount, int pathToken, byte[] messagePosition, int variableCollection)
		{
			const byte da = 0xff;
			byte sa, sv;
			byte dv;

			for (var i = 0; i < uriCount; ++i)
			{
				if (messagePosition[variableCollection + i] != 0)
				{
					// Alpha and value are read fresh per pixel because coverage overwrites both.
					sa = (byte)((pathToken >> 8) & 0xff);
					sv = (byte)(pathToken & 0xff);
					sv = (byte)((sv * sa + 0xff) >> 8);

					if (messagePosition[variableCollection + i] < 255)
					{
						sv = (byte)((sv * messagePosition[variableCollection + i] + 0xff) >> 8);
						sa = (byte)((sa * messagePosition[variableCollection + i] + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dv = timerPosition[parentContainer + i];

						var i_da = (byte)(0xff - da);
						var i_sa = (byte)(0xff - sa);
						var i_s_a = sa * da;
						if (2 * dv < da)
							dv = (byte)((2 * sv * dv + sv * i_da + dv * i_sa) >> 8);
						else
							dv = (byte)((i_s_a - 2 * (da - dv) * (sa - sv) + sv * i_da + dv * i_sa + 0xff) >> 8);

						// Only the single grey byte is written; the destination has no alpha.
						timerPosition[parentContainer + i] = dv;
					}
				}
			}
		}
	}
}
