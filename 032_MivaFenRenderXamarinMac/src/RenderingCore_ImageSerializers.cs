/*
 * Blends runs of count pixels into destination buffers with the color burn mode, weighting each
 * pixel by a coverage byte. BlendModeBlender declares one virtual entry point per buffer layout
 * and source kind: either a per-pixel source array or a single packed color for the whole run. Its
 * bodies throw NotSupportedException, except BlendRgb with a color, which does nothing.
 * ColorBurnBlender overrides every one of them with the same per-pixel arithmetic: scale source
 * alpha by coverage, skip pixels left with no alpha, burn each channel, then combine the alphas
 * where the destination stores one. The layouts differ only in stride and in whether destination
 * alpha is read or fixed at 255.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class BlendModeBlender
	{
		public BlendModeBlender()
		{
		}
		internal virtual void BlendRgba(int[] dest, int destOffset,
			int count, int[] source, int sourceOffset,
			byte[] coverage, int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendRgba(int[] dest, int destOffset,
			int count, int color, byte[] coverage, int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendRgba(byte[] dest, int destOffset,
			int count, byte[] source, int sourceOffset, byte[] coverage,
			int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendRgba(byte[] dest, int destOffset,
			int count, int color, byte[] coverage, int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendGray(byte[] dest, int destOffset, int count, byte[] source,
			int sourceOffset, byte[] coverage, int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendGray(byte[] dest, int destOffset, int count, int color,
			byte[] coverage, int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendGrayAlpha(byte[] dest, int destOffset, int count,
			byte[] source, int sourceOffset, byte[] coverage,
			int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendGrayAlpha(byte[] dest, int destOffset,
			int count, int color, byte[] coverage,
			int coverageOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void BlendRgb(byte[] dest, int destOffset,
			int count, byte[] source, int sourceOffset,
			byte[] coverage, int coverageOffset)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Unlike its siblings, this overload returns without touching dest, so a call that is not
		/// overridden leaves the destination unchanged instead of throwing.
		/// </summary>
		internal virtual void BlendRgb(byte[] dest, int destOffset,
			int count, int color, byte[] coverage,
			int coverageOffset)
		{
		}
	}
	class ColorBurnBlender : BlendModeBlender
	{
		public ColorBurnBlender()
		{
		}
		/// <summary>
		/// Source and destination hold one packed pixel per int, with alpha in bits 24-31 and then
		/// red, green and blue. Pixel i reads source[sourceOffset + i], dest[destOffset + i] and
		/// coverage[coverageOffset + i].
		/// </summary>
		internal override void BlendRgba(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte da, dr, dg, db, sa, sr, sg, sb;
			for (int i = 0; i < count; i++)
			{
				// Zero coverage leaves the destination pixel untouched.
				if (coverage[coverageOffset + i] != 0)
				{
					sa = (byte)((source[sourceOffset + i] >> 24) & 255);
					sr = (byte)((source[sourceOffset + i] >> 16) & 255);
					sg = (byte)((source[sourceOffset + i] >> 8) & 255);
					sb = (byte)(source[sourceOffset + i] & 255);
					if (coverage[coverageOffset + i] < 255)
					{
						// Coverage below 255 scales source alpha with rounding up; for example,
						// alpha 255 at coverage 128 gives (32640 + 255) >> 8 = 128.
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					// A source made fully transparent, by coverage or by its own alpha, is
					// skipped, so no channel math runs on it.
					if (sa != 0)
					{
						da = (byte)((dest[destOffset + i] >> 24) & 255);
						dr = (byte)((dest[destOffset + i] >> 16) & 255);
						dg = (byte)((dest[destOffset + i] >> 8) & 255);
						db = (byte)(dest[destOffset + i] & 255);
						// The inverse alphas weight the cross terms: source color counts where the
						// destination is transparent, and destination color counts where the
						// source is.
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						// When the sum stays at or under sa*da the burn term is zero and only the
						// cross terms remain; otherwise the burn term divides by the source
						// channel, which is nonzero here since a zero channel takes the first
						// branch. Results, capped at 0xFFFF, are scaled by 256 and shifted down.
						dr = (byte)((sr == 0 || (srDa + drSa) <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || (sgDa + dgSa) <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || (sbDa + dbSa) <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						// Union of the two alphas, sa + da - sa*da/255 with rounding. For example,
						// sa 128 over da 0 gives 128, and over da 255 gives 128 + 255 - 128 = 255.
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						// Each channel is a byte, so the shifted parts do not overlap and the sum
						// rebuilds the packed pixel.
						dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}
		/// <summary>
		/// Same math as the per-pixel int overload, with the color channels unpacked once before
		/// the loop. Source alpha is re-read from color on each pixel because coverage may have
		/// scaled it on the previous one.
		/// </summary>
		internal override void BlendRgba(int[] dest, int destOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte da, dr, dg, db, sa;
			byte sr = (byte)((color >> 16) & 255);
			byte sg = (byte)((color >> 8) & 255);
			byte sb = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sa = (byte)((color >> 24) & 255);
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						da = (byte)((dest[destOffset + i] >> 24) & 255);
						dr = (byte)((dest[destOffset + i] >> 16) & 255);
						dg = (byte)((dest[destOffset + i] >> 8) & 255);
						db = (byte)(dest[destOffset + i] & 255);
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						// Worked example with both pixels opaque, sr 128 and dr 200: 32640 + 51000
						// = 83640 exceeds 65025, so the burn term is 255 * 18615 / 128 = 37084.
						// The cross terms are 0, and (37084 + 255) >> 8 gives 145. With sr 50 and
						// dr 100 the sum 38250 stays under 65025, and the channel burns to 0.
						dr = (byte)((sr == 0 || (srDa + drSa) <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || (sgDa + dgSa) <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || (sbDa + dbSa) <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}
		/// <summary>
		/// Byte RGBA layout: pixel i occupies four bytes at offset + 4*i, in red, green, blue,
		/// alpha order, in both source and dest. Coverage still steps one byte per pixel.
		/// </summary>
		internal override void BlendRgba(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte da, dr, dg, db, sa, sr, sg, sb;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sr = source[sourceOffset + 4 * i];
					sg = source[sourceOffset + 4 * i + 1];
					sb = source[sourceOffset + 4 * i + 2];
					sa = source[sourceOffset + 4 * i + 3];
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dr = dest[destOffset + 4 * i];
						dg = dest[destOffset + 4 * i + 1];
						db = dest[destOffset + 4 * i + 2];
						da = dest[destOffset + 4 * i + 3];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						dr = (byte)((sr == 0 || (srDa + drSa) <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || (sgDa + dgSa) <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || (sbDa + dbSa) <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						dest[destOffset + 4 * i] = dr;
						dest[destOffset + 4 * i + 1] = dg;
						dest[destOffset + 4 * i + 2] = db;
						dest[destOffset + 4 * i + 3] = da;
					}
				}
			}
		}
		/// <summary>
		/// A uniform packed color, with alpha in bits 24-31, is blended into a byte RGBA
		/// destination. Apart from the source, this follows the byte-array overload.
		/// </summary>
		internal override void BlendRgba(byte[] dest, int destOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte da, dr, dg, db, sa;
			byte sr = (byte)((color >> 16) & 255);
			byte sg = (byte)((color >> 8) & 255);
			byte sb = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sa = (byte)((color >> 24) & 255);
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dr = dest[destOffset + 4 * i];
						dg = dest[destOffset + 4 * i + 1];
						db = dest[destOffset + 4 * i + 2];
						da = dest[destOffset + 4 * i + 3];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						dr = (byte)((sr == 0 || (srDa + drSa) <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || (sgDa + dgSa) <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || (sbDa + dbSa) <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						dest[destOffset + 4 * i] = dr;
						dest[destOffset + 4 * i + 1] = dg;
						dest[destOffset + 4 * i + 2] = db;
						dest[destOffset + 4 * i + 3] = da;
					}
				}
			}
		}
		/// <summary>
		/// The destination has three bytes per pixel and no alpha, so da is fixed at 255 and invDa
		/// is 0, which drops the source-only cross term. The source is still read as four-byte
		/// RGBA.
		/// </summary>
		internal override void BlendRgb(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte da = 255;
			byte dr, dg, db, sa, sr, sg, sb;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sr = source[sourceOffset + 4 * i];
					sg = source[sourceOffset + 4 * i + 1];
					sb = source[sourceOffset + 4 * i + 2];
					sa = source[sourceOffset + 4 * i + 3];
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dr = dest[destOffset + 3 * i];
						dg = dest[destOffset + 3 * i + 1];
						db = dest[destOffset + 3 * i + 2];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						// No zero-channel guard or cap is needed here. With da at 255, a zero
						// source channel gives srDa 0 and drSa at most saDa, so it takes the first
						// branch. The second branch works out to at most 255*sa -
						// sa*sa*(255-dr)/sr + dr*(255-sa) + 255, which is at most 65280, so the
						// shifted result fits a byte.
						dr = (byte)(((srDa + drSa) <= saDa ? sr * invDa + dr * invSa : sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255) >> 8);
						dg = (byte)(((sgDa + dgSa) <= saDa ? sg * invDa + dg * invSa : sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255) >> 8);
						db = (byte)(((sbDa + dbSa) <= saDa ? sb * invDa + db * invSa : sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255) >> 8);
						dest[destOffset + 3 * i] = dr;
						dest[destOffset + 3 * i + 1] = dg;
						dest[destOffset + 3 * i + 2] = db;
					}
				}
			}
		}
		/// <summary>
		/// A uniform RGB color, packed with alpha in bits 24-31, is blended into a three-byte
		/// destination. Here coverage below 255 scales the color channels along with alpha, so all
		/// four are unpacked inside the loop.
		/// </summary>
		internal override void BlendRgb(byte[] dest, int destOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte da = 255;
			byte dr, dg, db, sa, sr, sg, sb;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sa = (byte)((color >> 24) & 255);
					sr = (byte)((color >> 16) & 255);
					sg = (byte)((color >> 8) & 255);
					sb = (byte)(color & 255);
					if (coverage[coverageOffset + i] < 255)
					{
						sr = (byte)(((sr * coverage[coverageOffset + i]) + 255) >> 8);
						sg = (byte)(((sg * coverage[coverageOffset + i]) + 255) >> 8);
						sb = (byte)(((sb * coverage[coverageOffset + i]) + 255) >> 8);
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dr = dest[destOffset + 3 * i];
						dg = dest[destOffset + 3 * i + 1];
						db = dest[destOffset + 3 * i + 2];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						// Scaled channels keep the same bounds as in the array overload, so a
						// channel scaled down to zero still takes the first branch and never
						// divides.
						dr = (byte)(((srDa + drSa) <= saDa ? sr * invDa + dr * invSa : sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255) >> 8);
						dg = (byte)(((sgDa + dgSa) <= saDa ? sg * invDa + dg * invSa : sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255) >> 8);
						db = (byte)(((sbDa + dbSa) <= saDa ? sb * invDa + db * invSa : sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255) >> 8);
						dest[destOffset + 3 * i] = dr;
						dest[destOffset + 3 * i + 1] = dg;
						dest[destOffset + 3 * i + 2] = db;
					}
				}
			}
		}
		/// <summary>
		/// The gray destination has one byte per pixel, with alpha fixed at 255. The source has two
		/// bytes per pixel, gray then alpha.
		/// </summary>
		internal override void BlendGray(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte da = 255;
			byte dc, sa, sc;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sc = source[sourceOffset + 2 * i];
					sa = source[sourceOffset + 2 * i + 1];
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + i];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						// For an opaque source, the channel burns to 0 whenever sc + dc is at most
						// 255. For example, with sc 100 and dc 200, 25500 + 51000 exceeds 65025,
						// giving 255 * 11475 / 100 = 29261, and (29261 + 255) >> 8 = 115.
						dc = (byte)(((scDa + dcSa) <= saDa ? sc * invDa + dc * invSa : sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255) >> 8);
						dest[destOffset + i] = dc;
					}
				}
			}
		}
		/// <summary>
		/// The uniform gray color is packed with gray in the low byte and alpha in bits 8-15.
		/// </summary>
		internal override void BlendGray(byte[] dest, int destOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte da = 255;
			byte dc;
			byte sa;
			byte sc = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sa = (byte)((color >> 8) & 255);
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + i];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						dc = (byte)(((scDa + dcSa) <= saDa ? sc * invDa + dc * invSa : sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255) >> 8);
						dest[destOffset + i] = dc;
					}
				}
			}
		}
		/// <summary>
		/// Gray-plus-alpha layout: two bytes per pixel, gray then alpha, in both source and dest.
		/// Destination alpha is read here, so the zero-channel guard and the 0xFFFF cap return as
		/// in the RGBA overloads.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte da, dc, sa, sc;
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sc = source[sourceOffset + 2 * i];
					sa = source[sourceOffset + 2 * i + 1];
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + 2 * i];
						da = dest[destOffset + 2 * i + 1];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						dc = (byte)((sc == 0 || (scDa + dcSa) <= saDa ? sc * invDa + dc * invSa : System.Math.Min(sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255, 0xffff)) >> 8);
						// Alphas combine by the same rounded union as in the RGBA overloads.
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						dest[destOffset + 2 * i] = dc;
						dest[destOffset + 2 * i + 1] = da;
					}
				}
			}
		}
		/// <summary>
		/// A uniform gray-alpha color, with gray in the low byte and alpha in bits 8-15, is blended
		/// into a destination with two bytes per pixel. Only alpha is re-read per pixel, because
		/// coverage scaling overwrites it.
		/// </summary>
		internal override void BlendGrayAlpha(byte[] dest, int destOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte da;
			byte dc;
			byte sa;
			byte sc = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (coverage[coverageOffset + i] != 0)
				{
					sa = (byte)((color >> 8) & 255);
					if (coverage[coverageOffset + i] < 255)
					{
						sa = (byte)(((sa * coverage[coverageOffset + i]) + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + 2 * i];
						da = dest[destOffset + 2 * i + 1];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						dc = (byte)((sc == 0 || (scDa + dcSa) <= saDa ? sc * invDa + dc * invSa : System.Math.Min(sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						dest[destOffset + 2 * i] = dc;
						dest[destOffset + 2 * i + 1] = da;
					}
				}
			}
		}
	}
}
