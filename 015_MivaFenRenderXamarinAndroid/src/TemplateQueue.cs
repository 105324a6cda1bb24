/*
 * Blends source pixels into destination buffers in place under a per-pixel coverage mask. Each
 * color channel takes the smaller of the two alpha-weighted values plus each side's uncovered
 * share, so the darker value wins where both are opaque. ExtractActivator handles packed ARGB int
 * and four-byte R, G, B, A destinations, ExitTreeNode handles three-byte R, G, B destinations
 * without alpha, and EditDockingPane handles one-byte gray destinations fed by gray-plus-alpha
 * sources. Each comes as a buffer-source and a single-packed-color version. All skip zero
 * coverage, scale the source by coverage, write only when scaled alpha is nonzero, and treat
 * alpha-less destinations as opaque without storing alpha.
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
	/// Declares no fields of its own; every call depends only on the arrays, offsets and color it
	/// is given.
	/// </summary>
	sealed class TemplateQueue : AddinLayout
	{
		public TemplateQueue()
		{
		}
		/// <summary>
		/// fontHeader from pathCount and handlerID from wrapperHandle are packed ARGB ints, and
		/// idPosition from activeOptions holds one coverage byte per pixel; each offset plus
		/// previousReason must stay inside its array or indexing throws.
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

					// (c * m + 255) >> 8 scales by coverage, so c = 200 with m = 64 gives 13055 >>
					// 8 = 50; at m = 255 it returns c unchanged, which is why that case is
					// skipped.
					if (idPosition[activeOptions + i] < 255)
					{
						sr = (byte)(((sr * idPosition[activeOptions + i]) + 0xff) >> 8);
						sg = (byte)(((sg * idPosition[activeOptions + i]) + 0xff) >> 8);
						sb = (byte)(((sb * idPosition[activeOptions + i]) + 0xff) >> 8);
						sa = (byte)(((sa * idPosition[activeOptions + i]) + 0xff) >> 8);
					}

					// A source that scales to zero alpha would leave the pixel as it is, so
					// nothing is read or written.
					if (sa != 0)
					{
						da = (byte)((handlerID[wrapperHandle + i] >> 24) & 0xff);
						dr = (byte)((handlerID[wrapperHandle + i] >> 16) & 0xff);
						dg = (byte)((handlerID[wrapperHandle + i] >> 8) & 0xff);
						db = (byte)(handlerID[wrapperHandle + i] & 0xff);

						// sai and said are the parts of each side not covered by the other's
						// alpha; they carry the source through where the destination is
						// transparent and vice versa.
						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						// Channel = (min(s*da, d*sa) + s*sai + d*said + 255) >> 8; opaque s = 200
						// and d = 100 give min 25500, zero pass-through terms, and 25755 >> 8 =
						// 100, the darker value.
						dr = (byte)((Math.Min((int)(sr * da), (int)(dr * sa)) + ((sr * sai) + (dr * said)) + 0xff) >> 8);
						dg = (byte)((Math.Min((int)(sg * da), (int)(dg * sa)) + ((sg * sai) + (dg * said)) + 0xff) >> 8);
						db = (byte)((Math.Min((int)(sb * da), (int)(db * sa)) + ((sb * sai) + (db * said)) + 0xff) >> 8);
						// Result alpha is the union sa + da - sa*da/255, rounded the same way as
						// the channels.
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));

						handlerID[wrapperHandle + i] = ((da) << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color fontHeader is blended into every pixel; the mask is pathCount from
		/// idPosition.
		/// </summary>
		internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte sa, sr, sg, sb, da, dr, dg, db;
			for (int i = 0; i < previousReason; i++)
			{
				if (pathCount[idPosition + i] != 0)
				{
					// Unpacked per pixel because the coverage step overwrites these locals.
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

						dr = (byte)((Math.Min((int)(sr * da), (int)(dr * sa)) + ((sr * sai) + (dr * said)) + 0xff) >> 8);
						dg = (byte)((Math.Min((int)(sg * da), (int)(dg * sa)) + ((sg * sai) + (dg * said)) + 0xff) >> 8);
						db = (byte)((Math.Min((int)(sb * da), (int)(db * sa)) + ((sb * sai) + (db * said)) + 0xff) >> 8);
						da = (byte)((sa + da) - ((sa * da + 0xff) >> 8));
						handlerID[wrapperHandle + i] = ((da) << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Byte buffers with four bytes per pixel in R, G, B, A order, so source and destination
		/// step by 4*i and the mask by i.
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

						// With da = 0 and d = 0 the channel comes out as s exactly, since the min
						// term is 0 and (255*s + 255) >> 8 = s.
						dr = (byte)((Math.Min((int)(sr * da), (int)(dr * sa)) + ((sr * sai) + (dr * said)) + 0xff) >> 8);
						dg = (byte)((Math.Min((int)(sg * da), (int)(dg * sa)) + ((sg * sai) + (dg * said)) + 0xff) >> 8);
						db = (byte)((Math.Min((int)(sb * da), (int)(db * sa)) + ((sb * sai) + (db * said)) + 0xff) >> 8);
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
		/// Solid packed ARGB color over four-byte R, G, B, A destination pixels, with the mask in
		/// pathCount from idPosition.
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

						dr = (byte)((Math.Min((int)(sr * da), (int)(dr * sa)) + ((sr * sai) + (dr * said)) + 0xff) >> 8);
						dg = (byte)((Math.Min((int)(sg * da), (int)(dg * sa)) + ((sg * sai) + (dg * said)) + 0xff) >> 8);
						db = (byte)((Math.Min((int)(sb * da), (int)(db * sa)) + ((sb * sai) + (db * said)) + 0xff) >> 8);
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
		/// Four-byte R, G, B, A source over a three-byte R, G, B destination; the source steps by
		/// 4*i, the destination by 3*i and the mask by i.
		/// </summary>
		internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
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
						dr = handlerID[wrapperHandle + 3 * i];
						dg = handlerID[wrapperHandle + 3 * i + 1];
						db = handlerID[wrapperHandle + 3 * i + 2];
						// Fixing da at 255 treats the destination as opaque and makes sai 0, so
						// the source-only term drops out and no alpha needs to be computed or
						// stored.
						da = 0xff;

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						// With da = 255 this is (min(s*255, d*sa) + d*(255 - sa) + 255) >> 8; s =
						// 200, d = 100, sa = 128 give 12800 + 12700 + 255 = 25755, and >> 8 gives
						// 100.
						dr = (byte)((Math.Min((int)(sr * da), (int)(dr * sa)) + ((sr * sai) + (dr * said)) + 0xff) >> 8);
						dg = (byte)((Math.Min((int)(sg * da), (int)(dg * sa)) + ((sg * sai) + (dg * said)) + 0xff) >> 8);
						db = (byte)((Math.Min((int)(sb * da), (int)(db * sa)) + ((sb * sai) + (db * said)) + 0xff) >> 8);

						handlerID[wrapperHandle + 3 * i] = dr;
						handlerID[wrapperHandle + 3 * i + 1] = dg;
						handlerID[wrapperHandle + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB color over three-byte R, G, B pixels, with the mask read from
		/// pathCount at idPosition.
		/// </summary>
		internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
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
						dr = handlerID[wrapperHandle + 3 * i];
						dg = handlerID[wrapperHandle + 3 * i + 1];
						db = handlerID[wrapperHandle + 3 * i + 2];
						// Opaque destination as in the buffer form, so only the three color bytes
						// are read and written back.
						da = 0xff;

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						dr = (byte)((Math.Min((int)(sr * da), (int)(dr * sa)) + ((sr * sai) + (dr * said)) + 0xff) >> 8);
						dg = (byte)((Math.Min((int)(sg * da), (int)(dg * sa)) + ((sg * sai) + (dg * said)) + 0xff) >> 8);
						db = (byte)((Math.Min((int)(sb * da), (int)(db * sa)) + ((sb * sai) + (db * said)) + 0xff) >> 8);

						handlerID[wrapperHandle + 3 * i] = dr;
						handlerID[wrapperHandle + 3 * i + 1] = dg;
						handlerID[wrapperHandle + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte source pixels, gray then alpha, over a one-byte gray destination; the source
		/// steps by 2*i, the destination and mask by i, and da is fixed at 255 so sai is 0 on every
		/// pixel.
		/// </summary>
		internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
		{
			byte da = 0xff;
			byte sa, sagray, dagray;
			for (int i = 0; i < previousReason; i++)
			{
				if (idPosition[activeOptions + i] != 0)
				{
					sagray = fontHeader[pathCount + 2 * i];
					sa = fontHeader[pathCount + 2 * i + 1];

					// Gray and alpha are both scaled by the mask here.
					if (idPosition[activeOptions + i] < 255)
					{
						sagray = (byte)(((sagray * idPosition[activeOptions + i]) + 0xff) >> 8);
						sa = (byte)(((sa * idPosition[activeOptions + i]) + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dagray = handlerID[wrapperHandle + i];

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						// The same min-based formula on the single channel; with sai = 0 it
						// reduces to (min(g*255, d*sa) + d*(255 - sa) + 255) >> 8.
						dagray = (byte)((Math.Min((int)(sagray * da), (int)(dagray * sa)) + ((sagray * sai) + (dagray * said)) + 0xff) >> 8);

						handlerID[wrapperHandle + i] = dagray;
					}
				}
			}
		}

		/// <summary>
		/// Solid form: fontHeader carries gray in bits 0 to 7 and alpha in bits 8 to 15, higher
		/// bits are ignored, and the mask is pathCount from idPosition.
		/// </summary>
		internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
		{
			byte da = 0xff;
			byte sa, sagray, dagray;
			for (int i = 0; i < previousReason; i++)
			{
				if (pathCount[idPosition + i] != 0)
				{
					// Unpacked on each pixel because the coverage step below overwrites sa and
					// sagray.
					sa = (byte)((fontHeader >> 8) & 0xff);
					sagray = (byte)(fontHeader & 0xff);

					if (pathCount[idPosition + i] < 255)
					{
						sagray = (byte)(((sagray * pathCount[idPosition + i]) + 0xff) >> 8);
						sa = (byte)(((sa * pathCount[idPosition + i]) + 0xff) >> 8);
					}

					if (sa != 0)
					{
						dagray = handlerID[wrapperHandle + i];

						byte sai = (byte)(0xff - da);
						byte said = (byte)(0xff - sa);

						// The gray byte is the only value stored per pixel; the destination stays
						// implicitly opaque.
						dagray = (byte)((Math.Min((int)(sagray * da), (int)(dagray * sa)) + ((sagray * sai) + (dagray * said)) + 0xff) >> 8);

						handlerID[wrapperHandle + i] = dagray;
					}
				}
			}
		}
	}
}
