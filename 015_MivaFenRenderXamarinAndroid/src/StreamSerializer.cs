/*
 * Blends source pixels into a destination buffer in place under a per-pixel coverage mask. Each
 * color channel becomes source plus destination minus twice the smaller of the two alpha-weighted
 * products, which for opaque pixels is their absolute difference. The four ExtractActivator
 * overrides differ only in layout: the destination is packed ARGB ints or four-byte R, G, B, A
 * arrays, and the source is a matching buffer or one packed ARGB color. Each walks previousReason
 * pixels, skips zero coverage, scales the source by coverage, and leaves the destination alone
 * when the scaled source alpha is 0.
 */
using System;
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
	/// Declares no fields of its own; each call works only on the arrays, offsets and color it
	/// receives.
	/// </summary>
	sealed class StreamSerializer : AddinLayout
	{
		public StreamSerializer()
		{
		}
		/// <summary>
		/// handlerID from wrapperHandle and fontHeader from pathCount are packed ARGB ints, one per
		/// pixel, and idPosition from activeOptions gives one coverage byte per pixel; an index
		/// past any array's end throws IndexOutOfRangeException.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					sa = (byte)((fontHeader[pathCount + i] >> 24) & 0xff);
					sr = (byte)((fontHeader[pathCount + i] >> 16) & 0xff);
					sg = (byte)((fontHeader[pathCount + i] >> 8) & 0xff);
					sb = (byte)(fontHeader[pathCount + i] & 0xff);

					// Scaling rounds as (c * m + 255) >> 8; at m = 255 that returns c unchanged,
					// so the full-coverage case skips it.
					if (idPosition[activeOptions + i] < 255)
					{
						sr = (byte)(((sr * idPosition[activeOptions + i]) + 0xff) >> 8);
						sg = (byte)(((sg * idPosition[activeOptions + i]) + 0xff) >> 8);
						sb = (byte)(((sb * idPosition[activeOptions + i]) + 0xff) >> 8);
						sa = (byte)(((sa * idPosition[activeOptions + i]) + 0xff) >> 8);
					}

					// With scaled source alpha 0 the result would equal the destination, so the
					// pixel is skipped.
					if (sa != 0)
					{
						da = (byte)((handlerID[wrapperHandle + i] >> 24) & 0xff);
						dr = (byte)((handlerID[wrapperHandle + i] >> 16) & 0xff);
						dg = (byte)((handlerID[wrapperHandle + i] >> 8) & 0xff);
						db = (byte)(handlerID[wrapperHandle + i] & 0xff);

						// The shift binds after the addition, so this is (s + d) - ((2*min(s*da,
						// d*sa) + 255) >> 8); opaque s = 200, d = 100 give min 25500, doubled plus
						// 255 is 51255, >> 8 is 200, and 300 - 200 = 100.
						dr = (byte)((sr + dr) - ((2 * Math.Min((int)(sr * da), (int)(dr * sa))) + 0xff >> 8));
						dg = (byte)((sg + dg) - ((2 * Math.Min((int)(sg * da), (int)(dg * sa))) + 0xff >> 8));
						db = (byte)((sb + db) - ((2 * Math.Min((int)(sb * da), (int)(db * sa))) + 0xff >> 8));
						// Alpha uses the union rule sa + da - sa*da/255, rounded like the
						// channels.
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));

						// Alpha is repacked into bits 24 to 31 to match the unpacking above.
						handlerID[wrapperHandle + i] = ((da) << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color fontHeader applies to every pixel; the mask is pathCount starting
		/// at idPosition.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				if (pathCount[idPosition + i] != 0)
				{
					// Unpacked inside the loop because the coverage step replaces these locals on
					// each pixel.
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

						dr = (byte)((sr + dr) - ((2 * Math.Min((int)(sr * da), (int)(dr * sa))) + 0xff >> 8));
						dg = (byte)((sg + dg) - ((2 * Math.Min((int)(sg * da), (int)(dg * sa))) + 0xff >> 8));
						db = (byte)((sb + db) - ((2 * Math.Min((int)(sb * da), (int)(db * sa))) + 0xff >> 8));
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));
						handlerID[wrapperHandle + i] = ((da) << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold four bytes per pixel in R, G, B, A order, hence the 4*i stride; the
		/// mask advances one byte per pixel.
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

						// Same min-based formula as the packed forms; with a transparent
						// destination (da = 0) the min term is 0, so the channel becomes s + d.
						dr = (byte)((sr + dr) - ((2 * Math.Min((int)(sr * da), (int)(dr * sa))) + 0xff >> 8));
						dg = (byte)((sg + dg) - ((2 * Math.Min((int)(sg * da), (int)(dg * sa))) + 0xff >> 8));
						db = (byte)((sb + db) - ((2 * Math.Min((int)(sb * da), (int)(db * sa))) + 0xff >> 8));
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));

						handlerID[wrapperHandle + 4 * i] = dr;
						handlerID[wrapperHandle + 4 * i + 1] = dg;
						handlerID[wrapperHandle + 4 * i + 2] = db;
						handlerID[wrapperHandle + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color over four-byte R, G, B, A pixels, unpacked per pixel since the
		/// coverage step overwrites the source locals.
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

						dr = (byte)((sr + dr) - ((2 * Math.Min((int)(sr * da), (int)(dr * sa))) + 0xff >> 8));
						dg = (byte)((sg + dg) - ((2 * Math.Min((int)(sg * da), (int)(dg * sa))) + 0xff >> 8));
						db = (byte)((sb + db) - ((2 * Math.Min((int)(sb * da), (int)(db * sa))) + 0xff >> 8));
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
