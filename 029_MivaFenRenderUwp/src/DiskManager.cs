/*
 * Composites a source span onto a destination span in place, one pixel at a time. Each source
 * pixel is first scaled by a coverage byte from cm, then mixed with the destination using the
 * premultiplied hard-light formula. Each channel's case is chosen by comparing twice the source
 * channel with the source alpha. The overloads differ only in pixel layout: packed 32-bit ARGB
 * ints, four-byte R,G,B,A runs, three-byte RGB destinations treated as opaque, and one-byte
 * destinations fed by value/alpha pairs. Each layout comes in a per-pixel source form and a single
 * packed-colour form, and no state is kept between calls.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has no fields, so every override depends only on its arguments and one instance can serve
    /// any number of calls.
    /// </summary>
    internal class DiskManager : StoreTable
    {
        public DiskManager() { }

        /// <summary>
        /// Blends cmd_len packed ARGB source pixels starting at cmdbstatus[data] into result
        /// starting at mi_dir, with pixel i weighted by cm[cm_index + i]. Both int arrays hold
        /// alpha in bits 24-31 and blue in bits 0-7, and all offsets count pixels, not bytes. Each
        /// of the three ranges must hold cmd_len entries, or the array access throws.
        /// </summary>
        internal override unsafe void ConnectPlugin(int[] result, int mi_dir, int cmd_len, int[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, dr, dg, db, sa, sr, sg, sb;
                for (int i = 0; i < cmd_len; ++i)
                {
                    // A zero coverage byte leaves the destination pixel untouched and skips all
                    // unpacking.
                    if (cm[cm_index + i] != 0)
                    {
                        // The & 0xFF after each shift keeps just that channel; for alpha it also
                        // discards the sign bits that a negative int shifts in.
                        sa = (byte)((cmdbstatus[data + i] >> 24) & 0xFF);
                        sr = (byte)((cmdbstatus[data + i] >> 16) & 0xFF);
                        sg = (byte)((cmdbstatus[data + i] >> 8) & 0xFF);
                        sb = (byte)((cmdbstatus[data + i]) & 0xFF);

                        // (x * m + 255) >> 8 approximates x * m / 255. For example, x = 255 and m
                        // = 128 give 32895 >> 8 = 128. With m = 255 the result equals x for every
                        // byte, so full coverage skips the multiply. Colour and alpha are scaled
                        // by the same factor, so colour keeps its ratio to alpha.
                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                            sg = (byte)((sg * cm[cm_index + i] + 0xFF) >> 8);
                            sr = (byte)((sr * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        // A source alpha of zero after scaling adds nothing, so the destination
                        // read and write are skipped.
                        if (sa != 0)
                        {
                            da = (byte)((result[mi_dir + i] >> 24) & 0xFF);
                            dr = (byte)((result[mi_dir + i] >> 16) & 0xFF);
                            dg = (byte)((result[mi_dir + i] >> 8) & 0xFF);
                            db = (byte)((result[mi_dir + i]) & 0xFF);

                            // The complements feed the terms s * (255 - da) and d * (255 - sa),
                            // which carry the part of each layer not covered by the other. sa * da
                            // is shared by all three channels, so it is computed once.
                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            // Per channel, when 2*s < sa the colours multiply; otherwise the
                            // screen-like branch is taken. Either way the sum, on a 255*255 scale,
                            // is shifted right by 8 as an approximate divide by 255. Example with
                            // an opaque destination (da = 255, so s*inv_da is 0) and sa = 255, sb
                            // = 100, db = 200: 200 < 255 picks the first branch, giving 2*100*200
                            // = 40000 plus 200*0, and 40000 >> 8 = 156.
                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);
                            dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * inv_da + dg * inv_sa : sa_mul_da - 2 * (da - dg) * (sa - sg) + sg * inv_da + dg * inv_sa + 0xFF) >> 8);
                            dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * inv_da + dr * inv_sa : sa_mul_da - 2 * (da - dr) * (sa - sr) + sr * inv_da + dr * inv_sa + 0xFF) >> 8);

                            // New alpha is the union sa + da - sa*da/255; for example, sa = 128
                            // and da = 128 give 256 - (16639 >> 8) = 256 - 64 = 192. It must be
                            // computed after the three colour lines, because they still need the
                            // old da.
                            da = (byte)(sa + da - ((sa * da + 0xFF)>> 8));

                            // Repacks in the same ARGB bit layout that was read; da << 24 can give
                            // a negative int, which still holds the same bits.
                            result[mi_dir + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but every pixel takes the one packed ARGB colour
        /// cmdbstatus, so only the coverage byte varies along the span and no source offset is
        /// needed.
        /// </summary>
        internal override unsafe void ConnectPlugin(int[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, dr, dg, db, sa, sr, sg, sb;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        // The colour is re-extracted on each covered pixel because the coverage
                        // scaling below overwrites sa, sr, sg and sb in place.
                        sa = (byte)((cmdbstatus >> 24) & 0xFF);
                        sr = (byte)((cmdbstatus >> 16) & 0xFF);
                        sg = (byte)((cmdbstatus >> 8) & 0xFF);
                        sb = (byte)((cmdbstatus) & 0xFF);

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                            sg = (byte)((sg * cm[cm_index + i] + 0xFF) >> 8);
                            sr = (byte)((sr * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            da = (byte)((result[mi_dir + i] >> 24) & 0xFF);
                            dr = (byte)((result[mi_dir + i] >> 16) & 0xFF);
                            dg = (byte)((result[mi_dir + i] >> 8) & 0xFF);
                            db = (byte)((result[mi_dir + i]) & 0xFF);

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);
                            dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * inv_da + dg * inv_sa : sa_mul_da - 2 * (da - dg) * (sa - sg) + sg * inv_da + dg * inv_sa + 0xFF) >> 8);
                            dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * inv_da + dr * inv_sa : sa_mul_da - 2 * (da - dr) * (sa - sr) + sr * inv_da + dr * inv_sa + 0xFF) >> 8);

                            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

                            result[mi_dir + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Byte-array form: each pixel is four consecutive bytes in both cmdbstatus and result, so
        /// mi_dir and data are byte offsets and pixel i starts at offset + 4*i. cm is still one
        /// byte per pixel, at cm_index + i.
        /// </summary>
        internal override unsafe void ConnectPlugin(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, dr, dg, db, sa, sr, sg, sb;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        // Byte order here is R, G, B, A, unlike the bit order of the packed-int
                        // overloads, where alpha is the top byte.
                        sr = cmdbstatus[data + 4 * i];
                        sg = cmdbstatus[data + 4 * i + 1];
                        sb = cmdbstatus[data + 4 * i + 2];
                        sa = cmdbstatus[data + 4 * i + 3];

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                            sg = (byte)((sg * cm[cm_index + i] + 0xFF) >> 8);
                            sr = (byte)((sr * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            dr = result[mi_dir + 4 * i];
                            dg = result[mi_dir + 4 * i + 1];
                            db = result[mi_dir + 4 * i + 2];
                            da = result[mi_dir + 4 * i + 3];

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);
                            dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * inv_da + dg * inv_sa : sa_mul_da - 2 * (da - dg) * (sa - sg) + sg * inv_da + dg * inv_sa + 0xFF) >> 8);
                            dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * inv_da + dr * inv_sa : sa_mul_da - 2 * (da - dr) * (sa - sr) + sr * inv_da + dr * inv_sa + 0xFF) >> 8);

                            // The arithmetic matches the int overloads exactly; only the loads and
                            // the four separate byte stores differ.
                            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

                            result[mi_dir + 4 * i] = dr;
                            result[mi_dir + 4 * i + 1] = dg;
                            result[mi_dir + 4 * i + 2] = db;
                            result[mi_dir + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour byte form: cmdbstatus is packed ARGB with alpha in the top byte, while
        /// result is R,G,B,A bytes. The colour is therefore unpacked by shifts but written through
        /// byte offsets.
        /// </summary>
        internal override unsafe void ConnectPlugin(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, dr, dg, db, sa, sr, sg, sb;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = (byte)((cmdbstatus >> 24) & 0xFF);
                        sr = (byte)((cmdbstatus >> 16) & 0xFF);
                        sg = (byte)((cmdbstatus >> 8) & 0xFF);
                        sb = (byte)((cmdbstatus) & 0xFF);

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                            sg = (byte)((sg * cm[cm_index + i] + 0xFF) >> 8);
                            sr = (byte)((sr * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            dr = result[mi_dir + 4 * i];
                            dg = result[mi_dir + 4 * i + 1];
                            db = result[mi_dir + 4 * i + 2];
                            da = result[mi_dir + 4 * i + 3];

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);
                            dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * inv_da + dg * inv_sa : sa_mul_da - 2 * (da - dg) * (sa - sg) + sg * inv_da + dg * inv_sa + 0xFF) >> 8);
                            dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * inv_da + dr * inv_sa : sa_mul_da - 2 * (da - dr) * (sa - sr) + sr * inv_da + dr * inv_sa + 0xFF) >> 8);

                            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

                            result[mi_dir + 4 * i] = dr;
                            result[mi_dir + 4 * i + 1] = dg;
                            result[mi_dir + 4 * i + 2] = db;
                            result[mi_dir + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R,G,B,A source pixels into a three-byte R,G,B destination, so result
        /// advances 3 bytes per pixel while cmdbstatus advances 4. The destination has no alpha
        /// channel, so da is fixed at 255 and no resulting alpha is computed or stored.
        /// </summary>
        internal override unsafe void CheckLine(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, sa, db, dg, dr, sr, sg, sb;
                // With da = 255, inv_da is 0, so every s*inv_da term drops out and sa*da is just
                // sa*255. The formula reduces to hard light over an opaque backdrop.
                da = 0xFF;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sr = cmdbstatus[data + 4 * i];
                        sg = cmdbstatus[data + 4 * i + 1];
                        sb = cmdbstatus[data + 4 * i + 2];
                        sa = cmdbstatus[data + 4 * i + 3];

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                            sg = (byte)((sg * cm[cm_index + i] + 0xFF) >> 8);
                            sr = (byte)((sr * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            // mi_dir + 3*i and data + 4*i advance at different rates, so the two
                            // offsets must describe the same starting pixel in their own layouts.
                            dr = result[mi_dir + 3 * i];
                            dg = result[mi_dir + 3 * i + 1];
                            db = result[mi_dir + 3 * i + 2];

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);
                            dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * inv_da + dg * inv_sa : sa_mul_da - 2 * (da - dg) * (sa - sg) + sg * inv_da + dg * inv_sa + 0xFF) >> 8);
                            dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * inv_da + dr * inv_sa : sa_mul_da - 2 * (da - dr) * (sa - sr) + sr * inv_da + dr * inv_sa + 0xFF) >> 8);

                            result[mi_dir + 3 * i] = dr;
                            result[mi_dir + 3 * i + 1] = dg;
                            result[mi_dir + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed-ARGB colour over a three-byte RGB destination; it combines the shift
        /// unpacking of the packed overloads with the 3-byte destination addressing above.
        /// </summary>
        internal override unsafe void CheckLine(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, sa, db, dg, dr, sr, sg, sb;
                da = 0xFF;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = (byte)((cmdbstatus >> 24) & 0xFF);
                        sr = (byte)((cmdbstatus >> 16) & 0xFF);
                        sg = (byte)((cmdbstatus >> 8) & 0xFF);
                        sb = (byte)((cmdbstatus) & 0xFF);

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                            sg = (byte)((sg * cm[cm_index + i] + 0xFF) >> 8);
                            sr = (byte)((sr * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            dr = result[mi_dir + 3 * i];
                            dg = result[mi_dir + 3 * i + 1];
                            db = result[mi_dir + 3 * i + 2];

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);
                            dg = (byte)((2 * sg < sa ? 2 * sg * dg + sg * inv_da + dg * inv_sa : sa_mul_da - 2 * (da - dg) * (sa - sg) + sg * inv_da + dg * inv_sa + 0xFF) >> 8);
                            dr = (byte)((2 * sr < sa ? 2 * sr * dr + sr * inv_da + dr * inv_sa : sa_mul_da - 2 * (da - dr) * (sa - sr) + sr * inv_da + dr * inv_sa + 0xFF) >> 8);

                            result[mi_dir + 3 * i] = dr;
                            result[mi_dir + 3 * i + 1] = dg;
                            result[mi_dir + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-channel form: each source pixel is two bytes at data + 2*i, and each destination
        /// pixel is one byte at mi_dir + i. The single channel goes through the same hard-light
        /// formula against a destination treated as opaque.
        /// </summary>
        internal override unsafe void Disable(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte sa, da, db, sb;
                da = 0xFF;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        // The first byte of each source pair is the value and the second is its
                        // alpha.
                        sb = cmdbstatus[data + 2 * i];
                        sa = cmdbstatus[data + 2 * i + 1];

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            db = result[mi_dir + i];

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);

                            result[mi_dir + i] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed one-channel form: bits 8-15 of cmdbstatus are the alpha and bits 0-7 the value;
        /// the upper 16 bits are never read.
        /// </summary>
        internal override unsafe void Disable(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte sa, da, db, sb;
                da = 0xFF;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = (byte)((cmdbstatus >> 8) & 0xFF);
                        sb = (byte)((cmdbstatus) & 0xFF);

                        if (cm[cm_index + i] < 255)
                        {
                            sa = (byte)((sa * cm[cm_index + i] + 0xFF) >> 8);
                            sb = (byte)((sb * cm[cm_index + i] + 0xFF) >> 8);
                        }
                        if (sa != 0)
                        {
                            db = result[mi_dir + i];

                            byte inv_da = (byte)(255 - da);
                            byte inv_sa = (byte)(255 - sa);
                            int sa_mul_da = sa * da;

                            // Example at full coverage with sa = 255, sb = 200, db = 100: 400 >=
                            // 255 takes the second branch. 65025 - 2*155*55 + 200*0 + 100*0 + 255
                            // = 65025 - 17050 + 255 = 48230, and 48230 >> 8 = 188.
                            db = (byte)((2 * sb < sa ? 2 * sb * db + sb * inv_da + db * inv_sa : sa_mul_da - 2 * (da - db) * (sa - sb) + sb * inv_da + db * inv_sa + 0xFF) >> 8);

                            result[mi_dir + i] = db;
                        }
                    }
                }
            }
        }

    }
}
