/*
 * Paints a run of pixels onto a destination array with a multiply blend, gated by an 8-bit
 * coverage mask, across packed 32-bit, four-byte, three-byte opaque, one-byte gray and two-byte
 * gray-plus-alpha layouts. For each pixel the mask byte scales the source alpha and the source
 * colour is premultiplied by it. Each channel then becomes source·dest plus each side's share left
 * uncovered by the other. In the four CleanFunction overloads the destination is premultiplied
 * first, and a fully transparent destination instead takes the source colour and alpha. Overloads
 * pair a per-pixel source array with one packed colour, and no state is kept between calls.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has no fields, so each override depends only on its arguments.
    /// </summary>
    internal class ProcessConverter : StoreInfo
    {
        public ProcessConverter()
        {

        }

        /// <summary>
        /// Packed 32-bit pixels, alpha in bits 24–31 then red, green, blue, from basePost at
        /// serverVideo onto activeMessage at parentCaption, for nextHandler pixels, with coverage
        /// bytes in caption from headerSource. Every range must hold nextHandler entries past its
        /// start or the indexing throws.
        /// </summary>
        internal override void CleanFunction(int[] activeMessage, int parentCaption, int nextHandler, int[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ra, ga, ba, rr, rg, rb, ida;
            for (int i = 0; i < nextHandler; i++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (caption[headerSource + i] != 0)
                {
                    ida = (byte)((basePost[serverVideo + i] >> 24) & 0xFF);
                    rr = (byte)((basePost[serverVideo + i] >> 16) & 0xFF);
                    rg = (byte)((basePost[serverVideo + i] >> 8) & 0xFF);
                    rb = (byte)(basePost[serverVideo + i] & 0xFF);

                    // Full coverage skips the multiply; (x*255+255)>>8 would give x back anyway.
                    if (caption[headerSource + i] < 255)
                    {
                        ida = (byte)((ida * caption[headerSource + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        // Premultiplied source channels go into ra, ga, ba so that rr, rg, rb stay
                        // unscaled for the transparent-destination branch below.
                        ra = (byte)((rr * ida + 255) >> 8);
                        ga = (byte)((rg * ida + 255) >> 8);
                        ba = (byte)((rb * ida + 255) >> 8);

                        sa = (byte)((activeMessage[parentCaption + i] >> 24) & 0xFF);
                        sr = (byte)((activeMessage[parentCaption + i] >> 16) & 0xFF);
                        sg = (byte)((activeMessage[parentCaption + i] >> 8) & 0xFF);
                        sb = (byte)(activeMessage[parentCaption + i] & 0xFF);

                        // For a transparent destination the blend below would reduce to the
                        // premultiplied source ra; this branch instead writes the unscaled source
                        // colour rr, rg, rb together with the masked alpha ida.
                        if (sa != 0)
                        {
                            // Destination colour is premultiplied by its alpha before the
                            // multiply.
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);

                            byte inia = (byte)(0xFF - ida);
                            byte ina = (byte)(0xFF - sa);

                            // Multiply form: source·dest, plus the source where the destination
                            // leaves gaps and the destination where the source does. With ida and
                            // sa both 255, red 128 over red 200 gives (25600 + 255)>>8 = 100,
                            // about 128·200/255. Since ra ≤ ida and sr ≤ sa, the sum is at most
                            // 255·255 and the byte cast doesn't wrap.
                            dr = (byte)((ra * sr + ra * ina + sr * inia + 255) >> 8);
                            dg = (byte)((ga * sg + ga * ina + sg * inia + 255) >> 8);
                            db = (byte)((ba * sb + ba * ina + sb * inia + 255) >> 8);

                            // Merged alpha ida + sa − ida·sa, scaled back to a byte.
                            da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        }
                        else
                        {
                            dr = rr;
                            dg = rg;
                            db = rb;
                            da = ida;
                        }
                        // Repacked with alpha in the top byte; alpha of 128 or more gives a
                        // negative int.
                        activeMessage[parentCaption + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour for every pixel; serverVideo is the mask array and caption its start
        /// index. ra, rg, rb hold the unscaled red, green and blue, unpacked once before the loop.
        /// </summary>
        internal override void CleanFunction(int[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ida;
            byte ra = (byte)((basePost >> 16) & 0xFF);
            byte rg = (byte)((basePost >> 8) & 0xFF);
            byte rb = (byte)(basePost & 0xFF);
            byte ra2, rg2, rb2;

            for (int i = 0; i < nextHandler; i++)
            {
                if (serverVideo[caption + i] != 0)
                {
                    // Alpha is re-read per pixel because the mask scaling overwrites ida.
                    ida = (byte)((basePost >> 24) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        ida = (byte)((ida * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (ida != 0)
                    {
                        // ra2, rg2, rb2 are the channels premultiplied by this pixel's masked
                        // alpha.
                        ra2 = (byte)((ra * ida + 255) >> 8);
                        rg2 = (byte)((rg * ida + 255) >> 8);
                        rb2 = (byte)((rb * ida + 255) >> 8);

                        sa = (byte)((activeMessage[parentCaption + i] >> 24) & 0xFF);
                        sr = (byte)((activeMessage[parentCaption + i] >> 16) & 0xFF);
                        sg = (byte)((activeMessage[parentCaption + i] >> 8) & 0xFF);
                        sb = (byte)(activeMessage[parentCaption + i] & 0xFF);

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);

                            byte ina = (byte)(0xFF - sa);
                            byte inia = (byte)(0xFF - ida);

                            dr = (byte)((ra2 * sr + ra2 * ina + sr * inia + 255) >> 8);
                            dg = (byte)((rg2 * sg + rg2 * ina + sg * inia + 255) >> 8);
                            db = (byte)((rb2 * sb + rb2 * ina + sb * inia + 255) >> 8);

                            da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        }
                        else
                        {
                            // A transparent destination takes the unscaled packed colour, not ra2,
                            // rg2, rb2.
                            dr = ra;
                            dg = rg;
                            db = rb;
                            da = ida;
                        }

                        activeMessage[parentCaption + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in blue, green, red, alpha order at +0..+3 for both source and
        /// destination; pixel i starts at offset + 4*i.
        /// </summary>
        internal override void CleanFunction(byte[] activeMessage, int parentCaption, int nextHandler, byte[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ra, ga, ba, rr, rg, rb, ida;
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
                        ga = (byte)((rg * ida + 255) >> 8);
                        ba = (byte)((rb * ida + 255) >> 8);

                        sa = activeMessage[parentCaption + 4 * i + 3];
                        sr = activeMessage[parentCaption + 4 * i + 2];
                        sg = activeMessage[parentCaption + 4 * i + 1];
                        sb = activeMessage[parentCaption + 4 * i];

                        // Same transparent-destination branch as the packed-int overloads.
                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);

                            byte ina = (byte)(0xFF - sa);
                            byte inia = (byte)(0xFF - ida);

                            dr = (byte)((ra * sr + ra * ina + sr * inia + 255) >> 8);
                            dg = (byte)((ga * sg + ga * ina + sg * inia + 255) >> 8);
                            db = (byte)((ba * sb + ba * ina + sb * inia + 255) >> 8);

                            da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        }
                        else
                        {
                            dr = rr;
                            dg = rg;
                            db = rb;
                            da = ida;
                        }
                        // Written back in blue, green, red, alpha order, matching the read.
                        activeMessage[parentCaption + 4 * i + 3] = da;
                        activeMessage[parentCaption + 4 * i + 2] = dr;
                        activeMessage[parentCaption + 4 * i + 1] = dg;
                        activeMessage[parentCaption + 4 * i] = db;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour onto four-byte pixels whose byte 0 is read and written as red and byte
        /// 2 as blue, with alpha at byte 3; the mask is in serverVideo from index caption.
        /// </summary>
        internal override void CleanFunction(byte[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sa, sr, sg, sb, dr, dg, db, ida;
            byte ra = (byte)((basePost >> 16) & 0xFF);
            byte rg = (byte)((basePost >> 8) & 0xFF);
            byte rb = (byte)(basePost & 0xFF);

            byte ra2, rg2, rb2;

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
                        ra2 = (byte)((ra * ida + 255) >> 8);
                        rg2 = (byte)((rg * ida + 255) >> 8);
                        rb2 = (byte)((rb * ida + 255) >> 8);

                        // Byte 0 becomes sr and byte 2 becomes sb in this overload.
                        sa = activeMessage[parentCaption + 4 * i + 3];
                        sb = activeMessage[parentCaption + 4 * i + 2];
                        sg = activeMessage[parentCaption + 4 * i + 1];
                        sr = activeMessage[parentCaption + 4 * i];

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 255) >> 8);
                            sg = (byte)((sg * sa + 255) >> 8);
                            sb = (byte)((sb * sa + 255) >> 8);

                            byte ina = (byte)(0xFF - sa);
                            byte inia = (byte)(0xFF - ida);

                            dr = (byte)((ra2 * sr + ra2 * ina + sr * inia + 255) >> 8);
                            dg = (byte)((rg2 * sg + rg2 * ina + sg * inia + 255) >> 8);
                            db = (byte)((rb2 * sb + rb2 * ina + sb * inia + 255) >> 8);

                            da = (byte)(ida + sa - ((ida * sa + 255) >> 8)); ;
                        }
                        else
                        {
                            dr = ra;
                            dg = rg;
                            db = rb;
                            da = ida;
                        }

                        // Red goes back to byte 0 and blue to byte 2, where they were read from.
                        activeMessage[parentCaption + 4 * i + 3] = da;
                        activeMessage[parentCaption + 4 * i + 2] = db;
                        activeMessage[parentCaption + 4 * i + 1] = dg;
                        activeMessage[parentCaption + 4 * i] = dr;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte red, green, blue, alpha source pixels onto three-byte opaque red, green, blue
        /// destination pixels; source pixel i is at serverVideo + 4*i and destination pixel i at
        /// parentCaption + 3*i.
        /// </summary>
        internal override void CloseView(byte[] activeMessage, int parentCaption, int nextHandler, byte[] basePost, int serverVideo, byte[] caption, int headerSource)
        {
            byte da, sr, sg, sb, dr, dg, db, ra, rr, rg, rb, ida;
            // The destination stores no alpha, so it counts as 255 throughout.
            da = 0xFF;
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

                        // No premultiply step here: at alpha 255 it would return each value
                        // unchanged.
                        sr = activeMessage[parentCaption + 3 * i];
                        sg = activeMessage[parentCaption + 3 * i + 1];
                        sb = activeMessage[parentCaption + 3 * i + 2];

                        // ina is 0, which removes the source-only term.
                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - ida);

                        // Reduces to sr·(ra + 255 − ida)/255: an opaque white source (ra = ida =
                        // 255) keeps sr, and a black source at ida 128 over 200 gives (200·127 +
                        // 255)>>8 = 100.
                        dr = (byte)((ra * sr + ra * ina + sr * inia + 255) >> 8);
                        dg = (byte)((rg * sg + rg * ina + sg * inia + 255) >> 8);
                        db = (byte)((rb * sb + rb * ina + sb * inia + 255) >> 8);

                        // Only colour is written, since the destination has no alpha byte.
                        activeMessage[parentCaption + 3 * i] = dr;
                        activeMessage[parentCaption + 3 * i + 1] = dg;
                        activeMessage[parentCaption + 3 * i + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour form for three-byte opaque destinations; the mask is in serverVideo from
        /// index caption.
        /// </summary>
        internal override void CloseView(byte[] activeMessage, int parentCaption, int nextHandler, int basePost, byte[] serverVideo, int caption)
        {
            byte da, sr, sg, sb, dr, dg, db, ida;
            da = 0xFF;

            byte ra = (byte)((basePost >> 16) & 0xFF);
            byte rg = (byte)((basePost >> 8) & 0xFF);
            byte rb = (byte)(basePost & 0xFF);

            byte ra2, rg2, rb2;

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
                        // ra2, rg2, rb2 are this pixel's premultiplied colour.
                        ra2 = (byte)((ra * ida + 255) >> 8);
                        rg2 = (byte)((rg * ida + 255) >> 8);
                        rb2 = (byte)((rb * ida + 255) >> 8);

                        sr = activeMessage[parentCaption + 3 * i];
                        sg = activeMessage[parentCaption + 3 * i + 1];
                        sb = activeMessage[parentCaption + 3 * i + 2];

                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - ida);

                        dr = (byte)((ra2 * sr + ra2 * ina + sr * inia + 255) >> 8);
                        dg = (byte)((rg2 * sg + rg2 * ina + sg * inia + 255) >> 8);
                        db = (byte)((rb2 * sb + rb2 * ina + sb * inia + 255) >> 8);

                        activeMessage[parentCaption + 3 * i] = dr;
                        activeMessage[parentCaption + 3 * i + 1] = dg;
                        activeMessage[parentCaption + 3 * i + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte source pixels, value at +0 and alpha at +1, onto one-byte opaque destination
        /// values; pixel i reads the source at serverVideo + 2*i and the destination at
        /// parentCaption + i.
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
                        // Source value premultiplied by its masked alpha.
                        byte ra = (byte)((vr * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + i];

                        // With da fixed at 255, ina is 0 and the source-only term vanishes.
                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - vi);

                        // Single-channel multiply, ra·sa + sa·(255−vi): vr 0 with vi 255 over 180
                        // gives (0 + 0 + 255)>>8 = 0, so an opaque black source darkens the value
                        // fully.
                        sa = (byte)((ra * sa + ra * ina + sa * inia + 255) >> 8);

                        activeMessage[parentCaption + i] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Packed form: low byte value, bits 8–15 alpha; the mask is in serverVideo from index
        /// caption.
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
                    // Re-read per pixel because the mask scaling overwrites vi.
                    vi = (byte)((basePost >> 8) & 0xFF);
                    if (serverVideo[caption + i] < 255)
                    {
                        vi = (byte)((vi * serverVideo[caption + i] + 255) >> 8);
                    }

                    if (vi != 0)
                    {
                        byte ra2 = (byte)((ra * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + i];

                        byte ina = (byte)(0xFF - da);
                        byte inia = (byte)(0xFF - vi);

                        sa = (byte)((ra2 * sa + ra2 * ina + sa * inia + 255) >> 8);

                        activeMessage[parentCaption + i] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha pixels on both sides, value at +0 and alpha at +1. The stored
        /// destination value enters the multiply as read, with no scaling by its alpha, and the
        /// pixel gets the merged alpha.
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

                        // Destination alpha sits at the odd byte and the value at the even one.
                        sa = activeMessage[parentCaption + 2 * i + 1];
                        sg = activeMessage[parentCaption + 2 * i];

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - vi);

                        // ra·sg, plus ra where the destination is transparent, plus sg where the
                        // source is.
                        da2 = (byte)((ra * sg + ra * ina + sg * inia + 255) >> 8);

                        // Merged alpha vi + sa − vi·sa; with vi at 255 it comes out 255 for any
                        // sa.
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
                        // ra2 is the value premultiplied by this pixel's masked alpha.
                        byte ra2 = (byte)((ra * vi + 255) >> 8);

                        sa = activeMessage[parentCaption + 2 * i + 1];
                        sg = activeMessage[parentCaption + 2 * i];

                        byte ina = (byte)(0xFF - sa);
                        byte inia = (byte)(0xFF - vi);

                        da2 = (byte)((ra2 * sg + ra2 * ina + sg * inia + 255) >> 8);

                        da = (byte)(vi + sa - ((vi * sa + 255) >> 8));
                        activeMessage[parentCaption + 2 * i] = da2;
                        activeMessage[parentCaption + 2 * i + 1] = da;
                    }
                }
            }
        }
    }
}
