/*
 * Composites source pixels onto runs of destination pixels using the premultiplied colour-burn
 * formula, with each source alpha scaled by a per-pixel coverage mask. The overloads differ only
 * in pixel layout: packed ARGB ints, four-byte R,G,B,A arrays, opaque three-byte R,G,B
 * destinations, opaque one-byte gray destinations and two-byte gray-plus-alpha destinations, and
 * each layout takes either a source array or one constant colour. Every overload walks count
 * pixels from the given offsets, skips pixels whose mask or scaled alpha is zero, and writes
 * results back into dest in place.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Mono
{
	internal class DirectoryInvoker : IconAttribute
	{
		public DirectoryInvoker()
		{
		}

		/// <summary>
		/// Blends packed ARGB ints (alpha in bits 24-31, then red, green and blue) from source into
		/// dest, reading source[sourceOffset + i], dest[destOffset + i] and mask[maskOffset + i]
		/// for pixel i, so all three arrays must hold count entries past their offsets.
		/// </summary>
		internal override void PublishDisk(int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte da;
			byte dr;
			byte dg;
			byte db;
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			for (int i = 0; i < count; i++)
			{
				// A mask of 0 leaves the destination pixel untouched, and a mask of 255 keeps the
				// source alpha as read.
				if (mask[maskOffset + i] != 0)
				{
					sa = (byte)(source[sourceOffset + i] >> 24 & 255);
					sr = (byte)(source[sourceOffset + i] >> 16 & 255);
					sg = (byte)(source[sourceOffset + i] >> 8 & 255);
					sb = (byte)(source[sourceOffset + i] & 255);
					if (mask[maskOffset + i] < 255)
					{
						// Scales alpha by mask/256 with a +255 bias, so sa 200 and mask 128 give
						// (25600 + 255) >> 8 = 100; because of the bias, any non-zero alpha stays
						// at least 1, and only a source alpha of 0 is skipped below.
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
					}
					if (sa != 0)
					{
						da = (byte)(dest[destOffset + i] >> 24 & 255);
						dr = (byte)(dest[destOffset + i] >> 16 & 255);
						dg = (byte)(dest[destOffset + i] >> 8 & 255);
						db = (byte)(dest[destOffset + i] & 255);
						// invDa and invSa are 1 - alpha in byte units; each product of two bytes
						// is at most 65025, and the later >> 8 maps it back to a byte.
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int drSa = dr * sa;
						int dgSa = dg * sa;
						int dbSa = db * sa;
						int srDa = sr * da;
						int sgDa = sg * da;
						int sbDa = sb * da;
						int saDa = sa * da;
						// The division by sr is reached only when sr is non-zero and srDa + drSa >
						// saDa. A colour channel of zero takes the first branch, even when the
						// destination channel exceeds its alpha. The sum is capped at
						// 0xFFFF so the shifted value fits the byte cast.
						dr = (byte)((sr == 0 || srDa + drSa <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						// Green and blue repeat red's test. With sa = da = 255, sr = 100 and dr =
						// 200, the sum 76500 exceeds 65025, so red becomes (255 * 11475 / 100 =
						// 29261, plus 0 + 0 + 255 = 29516) >> 8 = 115; with sr = 200 and dr = 50,
						// the sum 63750 does not exceed 65025 and the first branch gives 0.
						dg = (byte)((sg == 0 || sgDa + dgSa <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || sbDa + dbSa <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						// Result alpha is sa + da - sa*da/256, rounded up: sa = da = 128 gives 128
						// + 128 - ((16384 + 255) >> 8 = 64) = 192. It is computed after the colour
						// channels because their formulas read the old da.
						da = (byte)(sa + da - (sa * da + 255 >> 8));
						// The four byte fields do not overlap, so the additions act as a bitwise
						// OR; an alpha of 128 or more makes the int negative.
						dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one constant ARGB colour as the source of every pixel; only alpha varies
		/// with the mask, so the colour channels are unpacked once before the loop.
		/// </summary>
		internal override void PublishDisk(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da;
			byte dr;
			byte dg;
			byte db;
			byte sa;
			byte sr = (byte)(color >> 16 & 255);
			byte sg = (byte)(color >> 8 & 255);
			byte sb = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is reread from color on each pixel because the mask scaling below
					// overwrites sa.
					sa = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
					}
					if (sa != 0)
					{
						da = (byte)(dest[destOffset + i] >> 24 & 255);
						dr = (byte)(dest[destOffset + i] >> 16 & 255);
						dg = (byte)(dest[destOffset + i] >> 8 & 255);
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
						dr = (byte)((sr == 0 || srDa + drSa <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || sgDa + dgSa <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || sbDa + dbSa <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - (sa * da + 255 >> 8));
						dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form of the ARGB blend: each pixel takes four bytes in R, G, B, A order at
		/// offset + 4 * i in both source and dest, while the mask still holds one byte per pixel.
		/// </summary>
		internal override void PublishDisk(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte da;
			byte dr;
			byte dg;
			byte db;
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sr = source[sourceOffset + 4 * i];
					sg = source[sourceOffset + 4 * i + 1];
					sb = source[sourceOffset + 4 * i + 2];
					sa = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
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
						dr = (byte)((sr == 0 || srDa + drSa <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || sgDa + dgSa <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || sbDa + dbSa <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - (sa * da + 255 >> 8));
						dest[destOffset + 4 * i] = dr;
						dest[destOffset + 4 * i + 1] = dg;
						dest[destOffset + 4 * i + 2] = db;
						dest[destOffset + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Blends one constant ARGB int into four-byte R, G, B, A destination pixels, writing the
		/// channels in byte order R, G, B, A.
		/// </summary>
		internal override void PublishDisk(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte da;
			byte dr;
			byte dg;
			byte db;
			byte sa;
			byte sr = (byte)(color >> 16 & 255);
			byte sg = (byte)(color >> 8 & 255);
			byte sb = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sa = (byte)(color >> 24 & 255);
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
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
						dr = (byte)((sr == 0 || srDa + drSa <= saDa ? sr * invDa + dr * invSa : System.Math.Min(sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255, 0xffff)) >> 8);
						dg = (byte)((sg == 0 || sgDa + dgSa <= saDa ? sg * invDa + dg * invSa : System.Math.Min(sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255, 0xffff)) >> 8);
						db = (byte)((sb == 0 || sbDa + dbSa <= saDa ? sb * invDa + db * invSa : System.Math.Min(sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - (sa * da + 255 >> 8));
						dest[destOffset + 4 * i] = dr;
						dest[destOffset + 4 * i + 1] = dg;
						dest[destOffset + 4 * i + 2] = db;
						dest[destOffset + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Blends four-byte R, G, B, A source pixels onto an opaque three-byte R, G, B destination,
		/// with pixel i at 4 * i in source and 3 * i in dest; no destination alpha is read or
		/// written.
		/// </summary>
		internal override void RegisterAspect(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dr;
			byte dg;
			byte db;
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			// Destination alpha is fixed at 255, so invDa is 0. With sr = 0 the test reduces to dr
			// * sa <= sa * 255, which always holds, so the division never sees a zero divisor. The
			// second branch is at most sa * 255 + dr * (255 - sa) + 255 <= 65280, so its shifted
			// value still fits a byte.
			byte da = 255;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sr = source[sourceOffset + 4 * i];
					sg = source[sourceOffset + 4 * i + 1];
					sb = source[sourceOffset + 4 * i + 2];
					sa = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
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
						dr = (byte)((srDa + drSa <= saDa ? sr * invDa + dr * invSa : sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255) >> 8);
						dg = (byte)((sgDa + dgSa <= saDa ? sg * invDa + dg * invSa : sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255) >> 8);
						db = (byte)((sbDa + dbSa <= saDa ? sb * invDa + db * invSa : sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255) >> 8);
						dest[destOffset + 3 * i] = dr;
						dest[destOffset + 3 * i + 1] = dg;
						dest[destOffset + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Constant-colour form of the RGB blend: the colour channels are unpacked from the ARGB
		/// int once, and the alpha byte is reread on each pixel.
		/// </summary>
		internal override void RegisterAspect(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dr;
			byte dg;
			byte db;
			byte sa;
			byte sr;
			byte sg;
			byte sb;
			byte da = 255;
			byte colorRed = (byte)(color >> 16 & 255);
			byte colorGreen = (byte)(color >> 8 & 255);
			byte colorBlue = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sa = (byte)(color >> 24 & 255);
					sr = colorRed;
					sg = colorGreen;
					sb = colorBlue;
					// Here a partial mask scales the colour channels as well as alpha, with the
					// same rounding; mask 128 turns a channel of 100 into (12800 + 255) >> 8 = 50.
					if (mask[maskOffset + i] < 255)
					{
						sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
						sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
						sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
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
						dr = (byte)((srDa + drSa <= saDa ? sr * invDa + dr * invSa : sa * (srDa + drSa - saDa) / sr + sr * invDa + dr * invSa + 255) >> 8);
						dg = (byte)((sgDa + dgSa <= saDa ? sg * invDa + dg * invSa : sa * (sgDa + dgSa - saDa) / sg + sg * invDa + dg * invSa + 255) >> 8);
						db = (byte)((sbDa + dbSa <= saDa ? sb * invDa + db * invSa : sa * (sbDa + dbSa - saDa) / sb + sb * invDa + db * invSa + 255) >> 8);
						dest[destOffset + 3 * i] = dr;
						dest[destOffset + 3 * i + 1] = dg;
						dest[destOffset + 3 * i + 2] = db;
					}
				}
			}
		}

		/// <summary>
		/// Blends two-byte gray-plus-alpha source pixels (gray at 2 * i, alpha at 2 * i + 1) onto
		/// an opaque one-byte gray destination. The fixed destination alpha of 255 keeps sc = 0 out
		/// of the division and bounds the result, as in the RGB overloads.
		/// </summary>
		internal override void PrintGroup(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dc;
			byte sc;
			byte sa;
			byte da = 255;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sc = source[sourceOffset + 2 * i];
					sa = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + i];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						dc = (byte)((scDa + dcSa <= saDa ? sc * invDa + dc * invSa : sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255) >> 8);
						dest[destOffset + i] = dc;
					}
				}
			}
		}

		/// <summary>
		/// In this int, gray sits in bits 0-7 and alpha in bits 8-15, and the upper 16 bits are not
		/// read.
		/// </summary>
		internal override void PrintGroup(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dc;
			byte sa;
			byte da = 255;
			byte colorAlpha = (byte)(color >> 8 & 255);
			byte sc = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sa = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + i];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						dc = (byte)((scDa + dcSa <= saDa ? sc * invDa + dc * invSa : sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255) >> 8);
						dest[destOffset + i] = dc;
					}
				}
			}
		}

		/// <summary>
		/// Blends gray-plus-alpha source pixels onto a two-byte gray-plus-alpha destination at the
		/// same 2 * i stride. Because the destination alpha here is real, this overload keeps the
		/// sc == 0 guard and the 0xFFFF cap, and it updates alpha as sa + da - sa*da/256.
		/// </summary>
		internal override void SplitEmulator(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte dc;
			byte sa;
			byte sc;
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sc = source[sourceOffset + 2 * i];
					sa = source[sourceOffset + 2 * i + 1];
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
					}
					if (sa != 0)
					{
						dc = dest[destOffset + 2 * i];
						byte da = dest[destOffset + 2 * i + 1];
						byte invDa = (byte)(255 - da);
						byte invSa = (byte)(255 - sa);
						int dcSa = dc * sa;
						int scDa = sc * da;
						int saDa = sa * da;
						dc = (byte)((sc == 0 || scDa + dcSa <= saDa ? sc * invDa + dc * invSa : System.Math.Min(sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - (sa * da + 255 >> 8));
						dest[destOffset + 2 * i] = dc;
						dest[destOffset + 2 * i + 1] = da;
					}
				}
			}
		}

		/// <summary>
		/// Constant gray-plus-alpha colour onto the two-byte destination, using the
		/// gray-in-bits-0-7, alpha-in-bits-8-15 int layout.
		/// </summary>
		internal override void SplitEmulator(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte dc;
			byte da;
			byte sa;
			byte colorAlpha = (byte)(color >> 8 & 255);
			byte sc = (byte)(color & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					sa = colorAlpha;
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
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
						dc = (byte)((sc == 0 || scDa + dcSa <= saDa ? sc * invDa + dc * invSa : System.Math.Min(sa * (scDa + dcSa - saDa) / sc + sc * invDa + dc * invSa + 255, 0xffff)) >> 8);
						da = (byte)(sa + da - (sa * da + 255 >> 8));
						dest[destOffset + 2 * i] = dc;
						dest[destOffset + 2 * i + 1] = da;
					}
				}
			}
		}
	}
}
