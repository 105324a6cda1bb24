/*
 * Blends source pixels or one colour into destination pixels with the premultiplied colour-dodge
 * rule on 8-bit channels. Each call walks count pixels under a coverage byte from mask. The
 * UpdateStub overloads handle packed ARGB ints and 4-byte R, G, B, A runs and composite alpha
 * source-over. ShowSymbol handles opaque 3-byte R, G, B destinations, and JoinBuilder a single
 * value channel with its alpha. Coverage here scales only the source alpha and leaves the source
 * colour values at full strength. No state is kept between calls.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeldaZo
{
    /// <summary>
    /// Every override works only on its arguments and writes only into dest, so one instance can
    /// serve calls in any order.
    /// </summary>
    internal class ComponentContext : ActivatorResolver
    {
        #region Constructors

        public ComponentContext()
        {
        }

        #endregion

        #region Methods
        
		/// <summary>
		/// Each int holds alpha in bits 24 to 31, then red, green and blue, and the &amp; 0xff
		/// masks strip the sign bits that &gt;&gt; brings in for alpha of 128 or more. src, dest
		/// and mask advance one element per pixel. A count of zero or less changes nothing, and an
		/// index past an array end throws IndexOutOfRangeException after earlier pixels are already
		/// written.
		/// </summary>
		internal override void UpdateStub(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					byte da, sa, sr, sg, sb, dr, dg, db;
					sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
					sr = (byte)((src[srcOffset + i] >> 16) & 0xff);
					sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
					sb = (byte)(src[srcOffset + i] & 0xff);
					// Partial coverage scales sa only, while sr, sg and sb keep their full values.
					// For example, sa 255 at coverage 64 becomes (16320 + 255) >> 8 = 64.
					if (mask[maskOffset + i] < 255)
					{
						sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);
					}
					// Skipping a zero alpha leaves the pixel unchanged, and it also keeps the
					// divisions by sa below from dividing by zero.
					if (sa != 0)
					{
						da = (byte)((dest[destOffset + i] >> 24) & 0xff);
						dr = (byte)((dest[destOffset + i] >> 16) & 0xff);
						dg = (byte)((dest[destOffset + i] >> 8) & 0xff);
						db = (byte)(dest[destOffset + i] & 0xff);
						byte Da = (byte)(255 - da);
						byte Sa = (byte)(255 - sa);
						// dr_Sa, dg_Sa and db_Sa hold the destination value times source alpha.
						// dr_da, dg_da and db_da hold the source value times destination alpha.
						// The sum of the two, compared with sa_da, picks the branch for each
						// channel.
						int dr_Sa = dr * sa;
						int dg_Sa = dg * sa;
						int db_Sa = db * sa;
						int dr_da = sr * da;
						int dg_da = sg * da;
						int db_da = sb * da;
						int sa_da = sa * da;
						// When s·da + d·sa reaches sa·da the channel saturates to sa·da plus the
						// uncovered terms s·Da + d·Sa. Otherwise it divides d·sa by 255 −
						// (s·256)/sa and adds those terms, rounded. The else branch needs s·da <
						// sa·da, so s < sa, (s << 8)/sa is at most 254, and the divisor is at
						// least 1. When da is 0 the first branch is always taken.
						dr = (byte)((dr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
						// Opaque example with sr 100 and dr 100: 25500 + 25500 = 51000 is below
						// 65025, so the result is 25500 / (255 − 100) = 164. With sr 200 the sum
						// is 76500, which saturates to (65025 + 255) >> 8 = 255.
						dg = (byte)((dg_da + dg_Sa >= sa_da) ? (sa_da + sg * Da + dg * Sa + 255) >> 8 : dg_Sa / (255 - ((sg << 8) / sa)) + ((sg * Da + dg * Sa + 255) >> 8));
						db = (byte)((db_da + db_Sa >= sa_da) ? (sa_da + sb * Da + db * Sa + 255) >> 8 : db_Sa / (255 - ((sb << 8) / sa)) + ((sb * Da + db * Sa + 255) >> 8));
						// Alpha is composited source-over, rounded up. For example, sa 64 over da
						// 128 gives 192 − (8192 + 255) >> 8 = 192 − 32 = 160.
						da = (byte)(sa + da - ((sa * da + 255) >> 8));
						// An alpha byte of 128 or more makes the packed int negative, which the
						// masks undo on the next read.
						dest[destOffset + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
					}
				}
			}
		}
		
        /// <summary>
        /// Same dodge as the int[] source overload, but one ARGB colour supplies every pixel. Its
        /// alpha is unpacked and scaled again for each pixel, so coverage alone varies.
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
                    }
                    if (sa != 0)
                    {
                        da = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        dr = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        dg = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        db = (byte)(dest[destOffset + i] & 0xff);
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int dg_Sa = dg * sa;
                        int db_Sa = db * sa;
                        int dr_da = sr * da;
                        int dg_da = sg * da;
                        int db_da = sb * da;
                        int sa_da = sa * da;
                        dr = (byte)((dr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dg = (byte)((dg_da + dg_Sa >= sa_da) ? (sa_da + sg * Da + dg * Sa + 255) >> 8 : dg_Sa / (255 - ((sg << 8) / sa)) + ((sg * Da + dg * Sa + 255) >> 8));
                        db = (byte)((db_da + db_Sa >= sa_da) ? (sa_da + sb * Da + db * Sa + 255) >> 8 : db_Sa / (255 - ((sb << 8) / sa)) + ((sb * Da + db * Sa + 255) >> 8));
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        dest[destOffset + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                    }
                }
            }
        }
        
        /// <summary>
        /// Each pixel takes four bytes in R, G, B, A order at offset + 4·i in both src and dest,
        /// while mask advances one byte per pixel.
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
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + 4 * i];
                        dg = dest[destOffset + 4 * i + 1];
                        db = dest[destOffset + 4 * i + 2];
                        da = dest[destOffset + 4 * i + 3];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int dg_Sa = dg * sa;
                        int db_Sa = db * sa;
                        int dr_da = sr * da;
                        int dg_da = sg * da;
                        int db_da = sb * da;
                        int sa_da = sa * da;
                        dr = (byte)((dr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dg = (byte)((dg_da + dg_Sa >= sa_da) ? (sa_da + sg * Da + dg * Sa + 255) >> 8 : dg_Sa / (255 - ((sg << 8) / sa)) + ((sg * Da + dg * Sa + 255) >> 8));
                        db = (byte)((db_da + db_Sa >= sa_da) ? (sa_da + sb * Da + db * Sa + 255) >> 8 : db_Sa / (255 - ((sb << 8) / sa)) + ((sb * Da + db * Sa + 255) >> 8));
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));
                        dest[destOffset + 4 * i] = dr;
                        dest[destOffset + 4 * i + 1] = dg;
                        dest[destOffset + 4 * i + 2] = db;
                        // The composited alpha is stored in the fourth byte, after the three
                        // colour bytes.
                        dest[destOffset + 4 * i + 3] = da;
                    }
                }
            }
        }
        
        /// <summary>
        /// The colour is packed as ARGB in an int, but the destination is read and written in R, G,
        /// B, A byte order.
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
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + 4 * i];
                        dg = dest[destOffset + 4 * i + 1];
                        db = dest[destOffset + 4 * i + 2];
                        da = dest[destOffset + 4 * i + 3];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int dg_Sa = dg * sa;
                        int db_Sa = db * sa;
                        int dr_da = sr * da;
                        int dg_da = sg * da;
                        int db_da = sb * da;
                        int sa_da = sa * da;
                        dr = (byte)((dr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dg = (byte)((dg_da + dg_Sa >= sa_da) ? (sa_da + sg * Da + dg * Sa + 255) >> 8 : dg_Sa / (255 - ((sg << 8) / sa)) + ((sg * Da + dg * Sa + 255) >> 8));
                        db = (byte)((db_da + db_Sa >= sa_da) ? (sa_da + sb * Da + db * Sa + 255) >> 8 : db_Sa / (255 - ((sb << 8) / sa)) + ((sb * Da + db * Sa + 255) >> 8));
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
        /// dest has three bytes per pixel and no alpha, while src has four. The destination is
        /// blended as opaque and its alpha is never written.
        /// </summary>
        internal override void ShowSymbol(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // With da fixed at 255, Da is 0 and the uncovered term s·Da vanishes, so each channel
            // saturates once s·255 + d·sa reaches sa·255.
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
                    }
                    if (sa != 0)
                    {
                        // Destination pixel i starts at 3·i while source pixel i starts at 4·i.
                        dr = dest[destOffset + 3 * i];
                        dg = dest[destOffset + 3 * i + 1];
                        db = dest[destOffset + 3 * i + 2];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int dg_Sa = dg * sa;
                        int db_Sa = db * sa;
                        int dr_da = sr * da;
                        int dg_da = sg * da;
                        int db_da = sb * da;
                        int sa_da = sa * da;
                        dr = (byte)((dr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dg = (byte)((dg_da + dg_Sa >= sa_da) ? (sa_da + sg * Da + dg * Sa + 255) >> 8 : dg_Sa / (255 - ((sg << 8) / sa)) + ((sg * Da + dg * Sa + 255) >> 8));
                        db = (byte)((db_da + db_Sa >= sa_da) ? (sa_da + sb * Da + db * Sa + 255) >> 8 : db_Sa / (255 - ((sb << 8) / sa)) + ((sb * Da + db * Sa + 255) >> 8));
                        dest[destOffset + 3 * i] = dr;
                        dest[destOffset + 3 * i + 1] = dg;
                        dest[destOffset + 3 * i + 2] = db;
                    }
                }
            }
        }
        
        /// <summary>
        /// Uniform-colour form of the opaque 3-byte dodge. The coverage-scaled colour alpha decides
        /// whether each pixel is touched.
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
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + 3 * i];
                        dg = dest[destOffset + 3 * i + 1];
                        db = dest[destOffset + 3 * i + 2];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int dg_Sa = dg * sa;
                        int db_Sa = db * sa;
                        int dr_da = sr * da;
                        int dg_da = sg * da;
                        int db_da = sb * da;
                        int sa_da = sa * da;
                        dr = (byte)((dr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dg = (byte)((dg_da + dg_Sa >= sa_da) ? (sa_da + sg * Da + dg * Sa + 255) >> 8 : dg_Sa / (255 - ((sg << 8) / sa)) + ((sg * Da + dg * Sa + 255) >> 8));
                        db = (byte)((db_da + db_Sa >= sa_da) ? (sa_da + sb * Da + db * Sa + 255) >> 8 : db_Sa / (255 - ((sb << 8) / sa)) + ((sb * Da + db * Sa + 255) >> 8));
                        dest[destOffset + 3 * i] = dr;
                        dest[destOffset + 3 * i + 1] = dg;
                        dest[destOffset + 3 * i + 2] = db;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends one channel. src holds a value byte then an alpha byte for each pixel, and dest
        /// holds one value byte per pixel, treated as opaque.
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
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + i];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int sr_da = sr * da;
                        int sa_da = sa * da;
                        // For example, sr 100 and sa 255 over dr 100 stays below 65025 and gives
                        // 25500 / 155 = 164. Here the rounded term (0 + 100·0 + 255) >> 8 adds 0.
                        dr = (byte)((sr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dest[destOffset + i] = dr;
                    }
                }

            }
        }
        
        /// <summary>
        /// The value comes from the low byte of color and the alpha from the next byte up, and the
        /// upper 16 bits are ignored. Coverage scales only that alpha.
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
                    }
                    if (sa != 0)
                    {
                        dr = dest[destOffset + i];
                        byte Da = (byte)(255 - da);
                        byte Sa = (byte)(255 - sa);
                        int dr_Sa = dr * sa;
                        int sr_da = sr * da;
                        int sa_da = sa * da;
                        dr = (byte)((sr_da + dr_Sa >= sa_da) ? (sa_da + sr * Da + dr * Sa + 255) >> 8 : dr_Sa / (255 - ((sr << 8) / sa)) + ((sr * Da + dr * Sa + 255) >> 8));
                        dest[destOffset + i] = dr;
                    }
                }
            }
        }
        #endregion
    }
}
