/*
 * Blends source pixels or one colour into destination pixels with the premultiplied hard-light
 * rule on 8-bit channels. Each call walks count pixels and weights the source by a coverage byte
 * from mask. The UpdateStub overloads write packed ARGB ints or 4-byte R, G, B, A runs and also
 * composite alpha source-over. ShowSymbol writes 3-byte R, G, B runs treated as opaque, and
 * JoinBuilder blends a single value channel. Every overload repeats the same steps: skip zero
 * coverage, scale the source by partial coverage, skip a transparent result, then blend each
 * channel.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeldaZo
{
    /// <summary>
    /// Keeps no state: the constructor does nothing and every override writes only into dest, so
    /// one instance can serve calls in any order.
    /// </summary>
    internal class CommandContext : ActivatorResolver
    {
        #region Constructors

        public CommandContext()
        {
        }

        #endregion

        #region Methods
        
		/// <summary>
		/// Each int is one pixel with alpha in bits 24 to 31, then red, green and blue. src and
		/// dest are read at the same index i, and mask at maskOffset + i. A count of zero or less
		/// leaves dest untouched. An index past an array end throws IndexOutOfRangeException, and
		/// pixels already blended stay written.
		/// </summary>
		internal override void UpdateStub(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Zero coverage leaves the destination pixel exactly as it was.
				if (mask[maskOffset + i] != 0)
				{
					byte da, sa, sr, sg, sb, dr, dg, db;
					// The & 0xff is needed because >> on a negative int, which is any pixel with
					// alpha 128 or more, shifts in sign bits.
					sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
					sr = (byte)((src[srcOffset + i] >> 16) & 0xff);
					sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
					sb = (byte)(src[srcOffset + i] & 0xff);
					// Worked numbers for the scaling below: sa 255 at coverage 128 gives (32640 +
					// 255) >> 8 = 128, and coverage 1 still gives 1, so nonzero coverage of an
					// opaque source never rounds to zero.
					if (mask[maskOffset + i] < 255)
					{
						// Coverage-scaled source alpha and colour with a rounding bias. Full
						// coverage is left unscaled.
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
						sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
						sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
						sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
					}
					// A source that is fully transparent after scaling cannot change the pixel, so
					// the read, blend and write are skipped and the destination alpha is kept as
					// well.
					if (sa != 0)
					{
						da = (byte)((dest[destOffset + i] >> 24) & 0xff);
						dr = (byte)((dest[destOffset + i] >> 16) & 0xff);
						dg = (byte)((dest[destOffset + i] >> 8) & 0xff);
						db = (byte)(dest[destOffset + i] & 0xff);
						// Da and Sa are the complements 255 - alpha, which weight the part of each
						// pixel that the other one does not cover.
						byte Da = (byte)(255 - da);
						byte Sa = (byte)(255 - sa);
						int sa_da = sa * da;
						// Per channel, when twice the source value is below sa the rule multiplies
						// (2·s·d). Otherwise it screens (sa·da − 2·(da − d)·(sa − s)). Both
						// branches add s·Da + d·Sa and divide by 256 with >> 8, and only the
						// screen branch adds 255 first. Opaque example with sr 200 and dr 100:
						// (65025 − 2·155·55 + 255) >> 8 = 188. With sr 50 instead: (2·50·100) >> 8
						// = 39.
						dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
						dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * Da + dg * Sa : sa_da - 2 * (da - dg) * (sa - sg) + sg * Da + dg * Sa + 255) >> 8);
						db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * Da + db * Sa : sa_da - 2 * (da - db) * (sa - sb) + sb * Da + db * Sa + 255) >> 8);
						// Alpha is composited source-over, sa + da − sa·da/255 rounded up. For
						// example, sa 128 over da 255 gives 383 − 128 = 255.
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						// An alpha of 128 or more makes the stored int negative, and the masks
						// used when reading pixels undo that.
						dest[destOffset + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
					}
				}
			}
		}
		
        /// <summary>
        /// Works like the int[] source overload, but one ARGB colour replaces src, so only coverage
        /// varies between pixels. The colour is unpacked again for every pixel because the coverage
        /// scaling overwrites the channel locals.
        /// </summary>
        internal override void UpdateStub(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte da, sa, sr, sg, sb, dr, dg, db;
                    sa = (byte)((color >> 24) & 0xff);
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)(color & 0xff);
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        da = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        dr = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        dg = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        db = (byte)(dest[destOffset + i] & 0xff);
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * Da + dg * Sa : sa_da - 2 * (da - dg) * (sa - sg) + sg * Da + dg * Sa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * Da + db * Sa : sa_da - 2 * (da - db) * (sa - sb) + sb * Da + db * Sa + 255) >> 8);
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        dest[destOffset + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                    }
                }
            }
        }
        
        /// <summary>
        /// In byte form each pixel takes four bytes in R, G, B, A order, unlike the ints whose
        /// alpha is the high byte. Pixel i therefore starts at offset + 4·i in both src and dest,
        /// while mask still advances one byte per pixel.
        /// </summary>
        internal override void UpdateStub(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte da, sa, sr, sg, sb, dr, dg, db;
                    sr = src[srcOffset + 4 * i];
                    sg = src[srcOffset + 4 * i + 1];
                    sb = src[srcOffset + 4 * i + 2];
                    sa = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + 4 * i];
                        dg = dest[destOffset + 4 * i + 1];
                        db = dest[destOffset + 4 * i + 2];
                        da = dest[destOffset + 4 * i + 3];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * Da + dg * Sa : sa_da - 2 * (da - dg) * (sa - sg) + sg * Da + dg * Sa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * Da + db * Sa : sa_da - 2 * (da - db) * (sa - sb) + sb * Da + db * Sa + 255) >> 8);
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        // All four bytes are written back, including the composited alpha.
                        dest[destOffset + 4 * i] = dr;
                        dest[destOffset + 4 * i + 1] = dg;
                        dest[destOffset + 4 * i + 2] = db;
                        dest[destOffset + 4 * i + 3] = da;
                    }
                }
            }
        }
        
        /// <summary>
        /// The colour is packed as ARGB like in the int overloads, but the result is stored in R,
        /// G, B, A byte order.
        /// </summary>
        internal override void UpdateStub(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte da, sa, sr, sg, sb, dr, dg, db;
                    sa = (byte)((color >> 24) & 0xff);
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)(color & 0xff);
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + 4 * i];
                        dg = dest[destOffset + 4 * i + 1];
                        db = dest[destOffset + 4 * i + 2];
                        da = dest[destOffset + 4 * i + 3];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * Da + dg * Sa : sa_da - 2 * (da - dg) * (sa - sg) + sg * Da + dg * Sa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * Da + db * Sa : sa_da - 2 * (da - db) * (sa - sb) + sb * Da + db * Sa + 255) >> 8);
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
        /// The destination has three bytes per pixel and no alpha. It is blended as opaque, and
        /// only its R, G and B bytes are written.
        /// </summary>
        internal override void ShowSymbol(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Destination alpha is fixed at 255 because dest holds none. As a result Da is 0, the
            // s·Da terms drop out and sa_da becomes sa·255.
            byte da = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte sa, sr, sg, sb, dr, dg, db;
                    sr = src[srcOffset + 4 * i];
                    sg = src[srcOffset + 4 * i + 1];
                    sb = src[srcOffset + 4 * i + 2];
                    sa = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        // Destination pixel i starts at 3·i while source pixel i starts at 4·i.
                        dr = dest[destOffset + 3 * i];
                        dg = dest[destOffset + 3 * i + 1];
                        db = dest[destOffset + 3 * i + 2];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * Da + dg * Sa : sa_da - 2 * (da - dg) * (sa - sg) + sg * Da + dg * Sa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * Da + db * Sa : sa_da - 2 * (da - db) * (sa - sb) + sb * Da + db * Sa + 255) >> 8);
                        dest[destOffset + 3 * i] = dr;
                        dest[destOffset + 3 * i + 1] = dg;
                        dest[destOffset + 3 * i + 2] = db;
                    }
                }
            }
        }
        
        /// <summary>
        /// Uniform-colour form of the opaque 3-byte blend. The colour's alpha, scaled by coverage,
        /// still decides whether each pixel is touched.
        /// </summary>
        internal override void ShowSymbol(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte sa, sr, sg, sb, dr, dg, db;
                    sa = (byte)((color >> 24) & 0xff);
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)(color & 0xff);
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                        sg = (byte)((sg * mask[maskOffset + i] + 255) >> 8);
                        sb = (byte)((sb * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + 3 * i];
                        dg = dest[destOffset + 3 * i + 1];
                        db = dest[destOffset + 3 * i + 2];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * Da + dg * Sa : sa_da - 2 * (da - dg) * (sa - sg) + sg * Da + dg * Sa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * Da + db * Sa : sa_da - 2 * (da - db) * (sa - sb) + sb * Da + db * Sa + 255) >> 8);
                        dest[destOffset + 3 * i] = dr;
                        dest[destOffset + 3 * i + 1] = dg;
                        dest[destOffset + 3 * i + 2] = db;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends one channel. src holds two bytes per pixel, a value and then its alpha, and dest
        /// holds one value byte per pixel, treated as opaque with da fixed at 255.
        /// </summary>
        internal override void JoinBuilder(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte sa, sr, dr;
                    sr = src[srcOffset + 2 * i];
                    sa = src[srcOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + i];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        // With Da 0, the case sr 50, sa 255 and dr 100 takes the multiply branch
                        // and gives (2·50·100) >> 8 = 39.
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dest[destOffset + i] = dr;
                    }
                }

            }
        }
        
        /// <summary>
        /// The value comes from the low byte of color and the alpha from the next byte up. The
        /// upper 16 bits are never read.
        /// </summary>
        internal override void JoinBuilder(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte sa, sr, dr;
                    sa = (byte)((color >> 8) & 0xff);
                    sr = (byte)(color & 0xff);
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
                        sr = (byte)((sr * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + i];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int sa_da = sa * da;
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * Da + dr * Sa : sa_da - 2 * (da - dr) * (sa - sr) + sr * Da + dr * Sa + 255) >> 8);
                        dest[destOffset + i] = dr;
                    }
                }
            }
        }
        #endregion
    }
}
