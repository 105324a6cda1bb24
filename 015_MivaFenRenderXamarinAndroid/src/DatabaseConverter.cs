/*
 * Blends a run of source pixels into a destination buffer in place under a per-pixel coverage
 * mask. Each color channel becomes source plus destination minus twice their product, plus
 * alpha-weighted terms for the parts each side leaves uncovered. The four ExtractActivator
 * overrides cover two destination layouts: packed ints with alpha in the top byte, and byte arrays
 * holding R, G, B, A per pixel. Each layout is fed either by a matching source buffer or by one
 * packed ARGB color. Every override walks previousReason pixels, skips zero coverage, scales the
 * source by coverage, and writes back only when the scaled source alpha is nonzero.
 */
using Android.Graphics;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.ColorSpaces;
using MivaFen.Graphics.Design;
using MivaFen.Graphics.Patterns;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Declares no fields of its own; every result depends only on the arrays, offsets and color
	/// handed to each call.
	/// </summary>
	sealed class DatabaseConverter : AddinLayout
	{
		public DatabaseConverter()
		{
		}
		/// <summary>
		/// Reads previousReason packed ARGB pixels from fontHeader at pathCount and mask bytes from
		/// idPosition at activeOptions, and blends them into handlerID at wrapperHandle; all three
		/// indices advance by one per pixel, and only handlerID is written.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				// Zero coverage leaves the destination pixel exactly as it was.
				if (idPosition[activeOptions + i] != 0)
				{
					sa = (byte)((fontHeader[pathCount + i] >> 24) & 0xff);
					sr = (byte)((fontHeader[pathCount + i] >> 16) & 0xff);
					sg = (byte)((fontHeader[pathCount + i] >> 8) & 0xff);
					sb = (byte)(fontHeader[pathCount + i] & 0xff);

					// Coverage scaling is (c * m + 255) >> 8, so c = 200 with m = 128 gives 25855
					// >> 8 = 100; at m = 255 the formula returns c unchanged for every c in
					// 0..255, so this branch only saves the multiplies.
					if (idPosition[activeOptions + i] < 255)
					{
						sr = (byte)(((sr * idPosition[activeOptions + i]) + 0xff) >> 8);
						sg = (byte)(((sg * idPosition[activeOptions + i]) + 0xff) >> 8);
						sb = (byte)(((sb * idPosition[activeOptions + i]) + 0xff) >> 8);
						sa = (byte)(((sa * idPosition[activeOptions + i]) + 0xff) >> 8);
					}

					// A source scaled down to zero alpha would not change the pixel, so the
					// destination is neither read nor written.
					if (sa != 0)
					{
						da = (byte)((handlerID[wrapperHandle + i] >> 24) & 0xff);
						dr = (byte)((handlerID[wrapperHandle + i] >> 16) & 0xff);
						dg = (byte)((handlerID[wrapperHandle + i] >> 8) & 0xff);
						db = (byte)(handlerID[wrapperHandle + i] & 0xff);

						// sai is 255 minus destination alpha and said is 255 minus source alpha;
						// each is 0 when the matching alpha is 255, which drops the pass-through
						// term for that side.
						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						// Each channel is (s*da + d*sa - 2*s*d + s*sai + d*said + 255) >> 8, with
						// every term in 255-squared units; opaque s = 200 and d = 100 give 51000 +
						// 25500 - 40000 + 255 = 36755, and >> 8 gives 143, close to 200 + 100 -
						// 2*200*100/255.
						dr = (byte)((((sr * da) + (dr * sa)) - (2 * sr * dr) + (sr * sai) + (dr * said) + 0xff) >> 8);
						dg = (byte)((((sg * da) + (dg * sa)) - (2 * sg * dg) + (sg * sai) + (dg * said) + 0xff) >> 8);
						db = (byte)((((sb * da) + (db * sa)) - (2 * sb * db) + (sb * sai) + (db * said) + 0xff) >> 8);
						// Result alpha is the union sa + da - sa*da/255 with the same rounding; sa
						// = da = 128 gives 256 - 64 = 192, and sa = da = 255 stays 255.
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));

						// Alpha goes back into bits 24 to 31; an alpha of 128 or more makes the
						// int negative, which the shift-and-mask unpacking reads back correctly.
						handlerID[wrapperHandle + i] = ((da) << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Solid-color form: fontHeader is one packed ARGB value used for every pixel, and the mask
		/// is pathCount read from idPosition.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				if (pathCount[idPosition + i] != 0)
				{
					// The color is unpacked again on each pixel because the coverage step below
					// overwrites sa, sr, sg and sb.
					sa = (byte)((fontHeader >> 24) & 0xff);
					sr = (byte)((fontHeader >> 16) & 0xff);
					sg = (byte)((fontHeader >> 8) & 0xff);
					sb = (byte)(fontHeader & 0xff);

					if (pathCount[idPosition + i] < 255)
					{
						sr = (byte)(((sr * pathCount[idPosition + i]) + 0xff) >> 8);
						sg = (byte)(((sg * pathCount[idPosition + i]) + 0xff) >> 8);
						sb = (byte)(((sb * pathCount[idPosition + i]) + 0xff) >> 8);
						sa = (byte)(((sa * pathCount[idPosition + i]) + 0xff) >> 8);
					}

					if (sa != 0)
					{
						da = (byte)((handlerID[wrapperHandle + i] >> 24) & 0xff);
						dr = (byte)((handlerID[wrapperHandle + i] >> 16) & 0xff);
						dg = (byte)((handlerID[wrapperHandle + i] >> 8) & 0xff);
						db = (byte)(handlerID[wrapperHandle + i] & 0xff);

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						dr = (byte)((((sr * da) + (dr * sa)) - (2 * sr * dr) + (sr * sai) + (dr * said) + 0xff) >> 8);
						dg = (byte)((((sg * da) + (dg * sa)) - (2 * sg * dg) + (sg * sai) + (dg * said) + 0xff) >> 8);
						db = (byte)((((sb * da) + (db * sa)) - (2 * sb * db) + (sb * sai) + (db * said) + 0xff) >> 8);
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));
						handlerID[wrapperHandle + i] = ((da) << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form: source and destination hold four bytes per pixel in R, G, B, A order,
		/// so they step by 4*i while the mask still steps by i.
		/// </summary>
		internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					sr = fontHeader[pathCount + 4 * i];
					sg = fontHeader[pathCount + 4 * i + 1];
					sb = fontHeader[pathCount + 4 * i + 2];
					sa = fontHeader[pathCount + 4 * i + 3];

					if (idPosition[activeOptions + i] < 255)
					{
						sr = (byte)(((sr * idPosition[activeOptions + i]) + 0xff) >> 8);
						sg = (byte)(((sg * idPosition[activeOptions + i]) + 0xff) >> 8);
						sb = (byte)(((sb * idPosition[activeOptions + i]) + 0xff) >> 8);
						sa = (byte)(((sa * idPosition[activeOptions + i]) + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dr = handlerID[wrapperHandle + 4 * i];
						dg = handlerID[wrapperHandle + 4 * i + 1];
						db = handlerID[wrapperHandle + 4 * i + 2];
						da = handlerID[wrapperHandle + 4 * i + 3];

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						dr = (byte)((((sr * da) + (dr * sa)) - (2 * sr * dr) + (sr * sai) + (dr * said) + 0xff) >> 8);
						dg = (byte)((((sg * da) + (dg * sa)) - (2 * sg * dg) + (sg * sai) + (dg * said) + 0xff) >> 8);
						db = (byte)((((sb * da) + (db * sa)) - (2 * sb * db) + (sb * sai) + (db * said) + 0xff) >> 8);
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));

						// Channels are stored in the same R, G, B, A order they were read in.
						handlerID[wrapperHandle + 4 * i] = dr;
						handlerID[wrapperHandle + 4 * i + 1] = dg;
						handlerID[wrapperHandle + 4 * i + 2] = db;
						handlerID[wrapperHandle + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color over a four-byte R, G, B, A destination; the color is split by
		/// shifts, so its layout differs from the destination's byte order without needing any
		/// reordering.
		/// </summary>
		internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				if (pathCount[idPosition + i] != 0)
				{
					sa = (byte)((fontHeader >> 24) & 0xff);
					sr = (byte)((fontHeader >> 16) & 0xff);
					sg = (byte)((fontHeader >> 8) & 0xff);
					sb = (byte)(fontHeader & 0xff);

					if (pathCount[idPosition + i] < 255)
					{
						sr = (byte)(((sr * pathCount[idPosition + i]) + 0xff) >> 8);
						sg = (byte)(((sg * pathCount[idPosition + i]) + 0xff) >> 8);
						sb = (byte)(((sb * pathCount[idPosition + i]) + 0xff) >> 8);
						sa = (byte)(((sa * pathCount[idPosition + i]) + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dr = handlerID[wrapperHandle + 4 * i];
						dg = handlerID[wrapperHandle + 4 * i + 1];
						db = handlerID[wrapperHandle + 4 * i + 2];
						da = handlerID[wrapperHandle + 4 * i + 3];

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						dr = (byte)((((sr * da) + (dr * sa)) - (2 * sr * dr) + (sr * sai) + (dr * said) + 0xff) >> 8);
						dg = (byte)((((sg * da) + (dg * sa)) - (2 * sg * dg) + (sg * sai) + (dg * said) + 0xff) >> 8);
						db = (byte)((((sb * da) + (db * sa)) - (2 * sb * db) + (sb * sai) + (db * said) + 0xff) >> 8);
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));
						handlerID[wrapperHandle + 4 * i] = dr;
						handlerID[wrapperHandle + 4 * i + 1] = dg;
						handlerID[wrapperHandle + 4 * i + 2] = db;
						handlerID[wrapperHandle + 4 * i + 3] = da;
					}
				}
			}
		}
	}
}
