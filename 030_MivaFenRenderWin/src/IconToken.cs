/*
 * Paints a run of pixels onto a destination array with a lighten-style blend, gated by an 8-bit
 * coverage mask, in several pixel layouts. Each override walks a count of pixels from the given
 * start indexes. For each pixel the mask byte scales the source alpha, and the source and
 * destination colours are premultiplied by their alphas. Each channel then keeps the larger of the
 * two cross-weighted terms, and where the layout has alpha the two alphas are merged. Overloads
 * come in pairs that take either a per-pixel source array or one packed colour reused for every
 * pixel, and no fields are read or written, so calls don't depend on each other.
 */
using System;


namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has no state of its own and the constructor sets nothing up, so one instance can serve any
    /// number of calls.
    /// </summary>
    internal class IconToken : StoreInfo
    {
        public IconToken()
        {

        }

        /// <summary>
        /// Blends packed 32-bit pixels (alpha in bits 24–31, then red, green, blue) from basePost
        /// starting at serverVideo into activeMessage starting at parentCaption, for nextHandler
        /// pixels, with coverage bytes in caption starting at headerSource. Each range must hold
        /// nextHandler entries past its start or the indexing throws; a count of zero or less
        /// changes nothing.
        /// </summary>
        internal override void CleanFunction(int[] activeMessage, int parentCaption, int nextHandler, int[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ra, rr, rg, rb, ida;

            for (int i = 0; i < nextHandler; i++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was, and nothing is
                // read from the source for it.
                if (caption[headerSource + i] != 0)
                {
                    // Right shift on int is arithmetic, so for alpha of 128 or more the shifted
                    // value is negative; the & 0xFF keeps just the low byte before the cast.
                    ida = (byte)((basePost[serverVideo + i] >> 24) & 0xFF);
                    rr = (byte)((basePost[serverVideo + i] >> 16) & 0xFF);
                    rg = (byte)((basePost[serverVideo + i] >> 8) & 0xFF);
                    rb = (byte)(basePost[serverVideo + i] & 0xFF);

                    // Skipping the multiply at full coverage loses nothing: (x*255+255)>>8 equals
                    // x for every byte x, because 255(x+1) is 256(x+1) minus x+1, and x+1 is never
                    // more than 256.
                    if (caption[headerSource + i] < 255)
                    {
                        // (a*b+255)>>8 scales a byte product back to 0–255, mapping 0 to 0 and
                        // 255·255 to 255; for example alpha 200 under mask 128 gives
                        // (25600+255)>>8 = 100.
                        ida = (byte)((ida * caption[headerSource + i] + 255) >> 8);
                    }

                    // If mask and source alpha together leave no opacity, the pixel is skipped
                    // rather than rewritten.
                    if (ida != 0)
                    {
                        // Premultiplies the source colour by the masked alpha: ra takes red, while
                        // green and blue are overwritten in place. Each result is at most ida,
                        // since (255*ida+255)>>8 is ida.
                        ra = (byte)((rr * ida + 255) >> 8);
                        rg = (byte)((rg * ida + 255) >> 8);
                        rb = (byte)((rb * ida + 255) >> 8);

                        // Destination alpha and colour are read from the same packed layout as the
                        // source.
                        sa = (byte)((activeMessage[parentCaption + i] >> 24) & 0xFF);
                        sr = (byte)((activeMessage[parentCaption + i] >> 16) & 0xFF);
                        sg = (byte)((activeMessage[parentCaption + i] >> 8) & 0xFF);
                        sb = (byte)(activeMessage[parentCaption + i] & 0xFF);

                        // The destination colour is premultiplied by its own alpha so both sides
                        // of the blend are on the same scale.
                        sr = (byte)((sr * sa + 255) >> 8);
                        sg = (byte)((sg * sa + 255) >> 8);
                        sb = (byte)((sb * sa + 255) >> 8);

                        // Complements of each alpha: the share of one layer left uncovered by the
                        // other.
                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - ida);

                        // Per channel: the larger of source·destAlpha and dest·srcAlpha, plus the
                        // source where the destination is transparent and the destination where
                        // the source is, the premultiplied lighten form. Since ra ≤ ida and sr ≤
                        // sa, the sum is at most 255·255 − (255−ida)(255−sa), so after +255 and
                        // >>8 it stays within a byte and the cast doesn't wrap.
                        dr = (byte)((Math.Max(ra * sa, sr * ida) + ra * ina + sr * inia + 255) >> 8);
                        dg = (byte)((Math.Max(rg * sa, sg * ida) + rg * ina + sg * inia + 255) >> 8);
                        db = (byte)((Math.Max(rb * sa, sb * ida) + rb * ina + sb * inia + 255) >> 8);

                        // Merged alpha is a + b − a·b: with ida 128 and sa 128 it is 128 + 128 −
                        // ((16384+255)>>8) = 256 − 64 = 192.
                        da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        // Repacks into the same layout; a da of 128 or more lands in the sign bit
                        // and gives a negative int, which the & 0xFF on reading handles.
                        activeMessage[parentCaption + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour basePost used for every pixel. Here the names shift:
        /// serverVideo is the mask array and caption its start index. Red, green and blue are
        /// unpacked once before the loop.
        /// </summary>
        internal override void CleanFunction(int[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ida;
            byte ra = (byte)((basePost >> 16) & 0xFF);
            byte rg = (byte)((basePost >> 8) & 0xFF);
            byte rb = (byte)(basePost & 0xFF);

            byte rr, rt, rs;

            for (int i = 0; i < nextHandler; i++)
            {
                if (serverVideo[caption + i] != 0)
                {
                    // Alpha is re-read from basePost on each pixel because the mask scaling below
                    // overwrites ida.
                    ida = (byte)((basePost >> 24) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        ida = (byte)((ida * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        // rr, rt and rs are the premultiplied red, green and blue for this pixel,
                        // while ra, rg and rb keep the unscaled colour for the next one.
                        rr = (byte)((ra * ida + 255) >> 8);
                        rt = (byte)((rg * ida + 255) >> 8);
                        rs = (byte)((rb * ida + 255) >> 8);

                        sa = (byte)((activeMessage[parentCaption + i] >> 24) & 0xFF);
                        sr = (byte)((activeMessage[parentCaption + i] >> 16) & 0xFF);
                        sg = (byte)((activeMessage[parentCaption + i] >> 8) & 0xFF);
                        sb = (byte)(activeMessage[parentCaption + i] & 0xFF);

                        sr = (byte)((sr * sa + 255) >> 8);
                        sg = (byte)((sg * sa + 255) >> 8);
                        sb = (byte)((sb * sa + 255) >> 8);

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - ida);

                        // Same lighten form and the same byte bound as the per-pixel packed
                        // overload, since rr ≤ ida and sr ≤ sa.
                        dr = (byte)((Math.Max(rr * sa, sr * ida) + rr * ina + sr * inia + 255) >> 8);
                        dg = (byte)((Math.Max(rt * sa, sg * ida) + rt * ina + sg * inia + 255) >> 8);
                        db = (byte)((Math.Max(rs * sa, sb * ida) + rs * ina + sb * inia + 255) >> 8);

                        da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        activeMessage[parentCaption + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the blend with four bytes per pixel in blue, green, red, alpha order
        /// for both source and destination; pixel i starts at offset + 4*i, so each array needs
        /// 4*nextHandler bytes past its start.
        /// </summary>
        internal override void CleanFunction(byte[] activeMessage, int parentCaption, int nextHandler, byte[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ra, rr, rg, rb, ida;

            for (int i = 0; i < nextHandler; i++)
            {
                if (caption[headerSource + i] != 0)
                {
                    rb = basePost[serverVideo + 4 * i];
                    rg = basePost[serverVideo + 4 * i + 1];
                    rr = basePost[serverVideo + 4 * i + 2];
                    ida = basePost[serverVideo + 4 * i + 3];

                    if (caption[headerSource + i] < 255)
                    {
                        ida = (byte)((ida * caption[headerSource + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        ra = (byte)((rr * ida + 255) >> 8);
                        rg = (byte)((rg * ida + 255) >> 8);
                        rb = (byte)((rb * ida + 255) >> 8);

                        // Destination bytes are read in the same blue, green, red, alpha order as
                        // the source.
                        sa = activeMessage[parentCaption + 4 * i + 3];
                        sr = activeMessage[parentCaption + 4 * i + 2];
                        sg = activeMessage[parentCaption + 4 * i + 1];
                        sb = activeMessage[parentCaption + 4 * i];

                        sr = (byte)((sr * sa + 255) >> 8);
                        sg = (byte)((sg * sa + 255) >> 8);
                        sb = (byte)((sb * sa + 255) >> 8);

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - ida);

                        dr = (byte)((Math.Max(ra * sa, sr * ida) + ra * ina + sr * inia + 255) >> 8);
                        dg = (byte)((Math.Max(rg * sa, sg * ida) + rg * ina + sg * inia + 255) >> 8);
                        db = (byte)((Math.Max(rb * sa, sb * ida) + rb * ina + sb * inia + 255) >> 8);

                        da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        // Results go back in the order they were read, with alpha last at +3.
                        activeMessage[parentCaption + 4 * i + 3] = da;
                        activeMessage[parentCaption + 4 * i + 2] = dr;
                        activeMessage[parentCaption + 4 * i + 1] = dg;
                        activeMessage[parentCaption + 4 * i] = db;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour onto four-byte destination pixels whose byte 0 is read and written as
        /// red and byte 2 as blue, with alpha at byte 3; serverVideo is the mask and caption its
        /// start index.
        /// </summary>
        internal override void CleanFunction(byte[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ida;
            byte ra = (byte)((basePost >> 16) & 0xFF);
            byte rg = (byte)((basePost >> 8) & 0xFF);
            byte rb = (byte)(basePost & 0xFF);

            byte rr, rt, rs;

            for (int i = 0; i < nextHandler; i++)
            {
                if (serverVideo[caption + i] != 0)
                {
                    // Alpha comes from bits 24–31 of the colour and is rescaled per pixel by the
                    // mask byte.
                    ida = (byte)((basePost >> 24) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        ida = (byte)((ida * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        rr = (byte)((ra * ida + 255) >> 8);
                        rt = (byte)((rg * ida + 255) >> 8);
                        rs = (byte)((rb * ida + 255) >> 8);

                        // Byte 0 becomes sr and byte 2 becomes sb in this overload.
                        sa = activeMessage[parentCaption + 4 * i + 3];
                        sb = activeMessage[parentCaption + 4 * i + 2];
                        sg = activeMessage[parentCaption + 4 * i + 1];
                        sr = activeMessage[parentCaption + 4 * i];

                        sr = (byte)((sr * sa + 255) >> 8);
                        sg = (byte)((sg * sa + 255) >> 8);
                        sb = (byte)((sb * sa + 255) >> 8);

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - ida);

                        dr = (byte)((Math.Max(rr * sa, sr * ida) + rr * ina + sr * inia + 255) >> 8);
                        dg = (byte)((Math.Max(rt * sa, sg * ida) + rt * ina + sg * inia + 255) >> 8);
                        db = (byte)((Math.Max(rs * sa, sb * ida) + rs * ina + sb * inia + 255) >> 8);

                        da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        activeMessage[parentCaption + 4 * i + 3] = da;
                        activeMessage[parentCaption + 4 * i + 2] = db;
                        activeMessage[parentCaption + 4 * i + 1] = dg;
                        // Red and blue go back to the bytes they were read from, so the
                        // destination layout is kept.
                        activeMessage[parentCaption + 4 * i] = dr;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels (red, green, blue, alpha at +0..+3) onto three-byte red,
        /// green, blue destination pixels that store no alpha and are treated as opaque. Source
        /// pixel i sits at serverVideo + 4*i and destination pixel i at parentCaption + 3*i.
        /// </summary>
        internal override void CloseView(byte[] activeMessage, int parentCaption, int nextHandler, byte[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ra, rr, rg, rb, ida;
            // Destination alpha is fixed at 255 for every pixel because the layout stores none.
            da = 0xFF; ;

            for (int i = 0; i < nextHandler; i++)
            {
                if (caption[headerSource + i] != 0)
                {
                    rr = basePost[serverVideo + 4 * i];
                    rg = basePost[serverVideo + 4 * i + 1];
                    rb = basePost[serverVideo + 4 * i + 2];
                    ida = basePost[serverVideo + 4 * i + 3];

                    if (caption[headerSource + i] < 255)
                    {
                        ida = (byte)((ida * caption[headerSource + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        ra = (byte)((rr * ida + 255) >> 8);
                        rg = (byte)((rg * ida + 255) >> 8);
                        rb = (byte)((rb * ida + 255) >> 8);

                        sr = activeMessage[parentCaption + 3 * i];
                        sg = activeMessage[parentCaption + 3 * i + 1];
                        sb = activeMessage[parentCaption + 3 * i + 2];

                        // With da at 255, (s*255+255)>>8 equals s for every byte, so this leaves
                        // the destination colour as read.
                        sr = (byte)((sr * da + 255) >> 8);
                        sg = (byte)((sg * da + 255) >> 8);
                        sb = (byte)((sb * da + 255) >> 8);

                        // ina is 0, so the source-only term ra*ina drops out of the blend.
                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - ida);

                        // Reduces to max(255·ra, sr·ida) + sr·(255−ida); with ida 255 the brighter
                        // of source and destination wins outright, and since ra ≤ ida the sum
                        // never passes 255·255.
                        dr = (byte)((Math.Max(ra * da, sr * ida) + ra * ina + sr * inia + 255) >> 8);
                        dg = (byte)((Math.Max(rg * da, sg * ida) + rg * ina + sg * inia + 255) >> 8);
                        db = (byte)((Math.Max(rb * da, sb * ida) + rb * ina + sb * inia + 255) >> 8);

                        // Only colour is written; the destination has no alpha byte to update.
                        activeMessage[parentCaption + 3 * i] = dr;
                        activeMessage[parentCaption + 3 * i + 1] = dg;
                        activeMessage[parentCaption + 3 * i + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour onto three-byte opaque destination pixels, with the mask in
        /// serverVideo from index caption; bits 24–31 of the colour supply the alpha before
        /// masking.
        /// </summary>
        internal override void CloseView(byte[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ida;
            da = 0xFF;
            byte ra = (byte)((basePost >> 16) & 0xFF);
            byte rg = (byte)((basePost >> 8) & 0xFF);
            byte rb = (byte)(basePost & 0xFF);

            byte rr, rt, rs;

            for (int i = 0; i < nextHandler; i++)
            {
                if (serverVideo[caption + i] != 0)
                {
                    ida = (byte)((basePost >> 24) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        ida = (byte)((ida * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        rr = (byte)((ra * ida + 255) >> 8);
                        rt = (byte)((rg * ida + 255) >> 8);
                        rs = (byte)((rb * ida + 255) >> 8);

                        sr = activeMessage[parentCaption + 3 * i];
                        sg = activeMessage[parentCaption + 3 * i + 1];
                        sb = activeMessage[parentCaption + 3 * i + 2];

                        sr = (byte)((sr * da + 255) >> 8);
                        sg = (byte)((sg * da + 255) >> 8);
                        sb = (byte)((sb * da + 255) >> 8);

                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - ida);

                        dr = (byte)((Math.Max(rr * da, sr * ida) + rr * ina + sr * inia + 255) >> 8);
                        dg = (byte)((Math.Max(rt * da, sg * ida) + rt * ina + sg * inia + 255) >> 8);
                        db = (byte)((Math.Max(rs * da, sb * ida) + rs * ina + sb * inia + 255) >> 8);

                        activeMessage[parentCaption + 3 * i] = dr;
                        activeMessage[parentCaption + 3 * i + 1] = dg;
                        activeMessage[parentCaption + 3 * i + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pixels (value at +0, alpha at +1) onto one-byte destination
        /// values treated as opaque, using the lighten rule on a single channel. Pixel i reads the
        /// source at serverVideo + 2*i and the destination at parentCaption + i.
        /// </summary>
        internal override void GenerateActivity(byte[] activeMessage, int parentCaption, int nextHandler, byte[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, vr, vi;
            da = 0xFF;

            for (int i = 0; i < nextHandler; i++)
            {
                if (caption[headerSource + i] != 0)
                {
                    vr = basePost[serverVideo + 2 * i];
                    vi = basePost[serverVideo + 2 * i + 1];

                    if (caption[headerSource + i] < 255)
                    {
                        vi = (byte)((vi * caption[headerSource + i] + 255) >> 8);
                    }

                    if (vi != 0)
                    {
                        // Source value premultiplied by its masked alpha, so ra is at most vi.
                        byte ra = (byte)((vr * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + i];

                        // Multiplying by da = 255 returns sa unchanged, so the destination value
                        // is used as read.
                        sa = (byte)((sa * da + 255) >> 8);

                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - vi);

                        // Becomes max(255·ra, sa·vi) + sa·(255−vi): vr 200 with vi 255 over a
                        // destination of 100 gives ra 200 and (51000 + 255)>>8 = 200, the lighter
                        // value.
                        sa = (byte)((Math.Max(ra * da, sa * vi) + ra * ina + sa * inia + 255) >> 8);

                        activeMessage[parentCaption + i] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// One packed value for every pixel: the low byte is the value and bits 8–15 its alpha;
        /// serverVideo is the mask and caption its start index.
        /// </summary>
        internal override void GenerateActivity(byte[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, vi;
            byte ra = (byte)(basePost & 0xFF);
            da = 0xFF;

            for (int i = 0; i < nextHandler; i++)
            {
                if (serverVideo[caption + i] != 0)
                {
                    // Alpha is re-read per pixel because the mask scaling overwrites vi.
                    vi = (byte)((basePost >> 8) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        vi = (byte)((vi * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (vi != 0)
                    {
                        byte ra2 = (byte)((ra * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + i];

                        sa = (byte)((sa * da + 255) >> 8);

                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - vi);

                        sa = (byte)((Math.Max(ra2 * da, sa * vi) + ra2 * ina + sa * inia + 255) >> 8);

                        activeMessage[parentCaption + i] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha pixels on both sides, value at +0 and alpha at +1. The
        /// destination value is premultiplied by its alpha, blended with the lighten rule and
        /// written back with the merged alpha.
        /// </summary>
        internal override void HideConnection(byte[] activeMessage, int parentCaption, int nextHandler, byte[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, sg, da2, vr, vi;

            for (int i = 0; i < nextHandler; i++)
            {
                if (caption[headerSource + i] != 0)
                {
                    vr = basePost[serverVideo + 2 * i];
                    vi = basePost[serverVideo + 2 * i + 1];

                    if (caption[headerSource + i] < 255)
                    {
                        vi = (byte)((vi * caption[headerSource + i] + 255) >> 8);
                    }

                    if (vi != 0)
                    {
                        byte ra = (byte)((vr * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + 2 * i + 1];
                        sg = activeMessage[parentCaption + 2 * i];

                        // Scaling the stored value by its own alpha puts it on the same scale as
                        // ra.
                        sg = (byte)((sg * sa + 255) >> 8);

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - vi);

                        // Single-channel lighten; because ra ≤ vi and sg ≤ sa, the result stays
                        // within a byte.
                        da2 = (byte)((Math.Max(ra * sa, sg * vi) + ra * ina + sg * inia + 255) >> 8);

                        // Merged alpha vi + sa − vi·sa, computed as in the colour overloads.
                        da = (byte)(vi + sa - ((vi * sa + 255) >> 8));
                        activeMessage[parentCaption + 2 * i] = da2;
                        activeMessage[parentCaption + 2 * i + 1] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Packed form of the gray-plus-alpha blend: low byte value, bits 8–15 alpha, mask in
        /// serverVideo from index caption.
        /// </summary>
        internal override void HideConnection(byte[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, sg, da2, vi;
            byte ra = (byte)(basePost & 0xFF);

            for (int i = 0; i < nextHandler; i++)
            {
                if (serverVideo[caption + i] != 0)
                {
                    vi = (byte)((basePost >> 8) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        vi = (byte)((vi * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (vi != 0)
                    {
                        byte ra2 = (byte)((ra * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + 2 * i + 1];
                        sg = activeMessage[parentCaption + 2 * i];

                        sg = (byte)((sg * sa + 255) >> 8);

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - vi);

                        da2 = (byte)((Math.Max(ra2 * sa, sg * vi) + ra2 * ina + sg * inia + 255) >> 8);

                        da = (byte)(vi + sa - ((vi * sa + 255) >> 8));
                        activeMessage[parentCaption + 2 * i] = da2;
                        activeMessage[parentCaption + 2 * i + 1] = da;
                    }
                }
            }
        }
    }
}
