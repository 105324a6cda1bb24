/*
 * Applies a hard-light blend to runs of pixels under an 8-bit coverage mask, changing the
 * destination buffer in place. The eight overrides cover four destination layouts, each with one
 * version that reads a per-pixel source array and one that uses a single packed source color. The
 * layouts are packed ints with alpha in the top byte, four bytes per pixel, three bytes per pixel
 * with no alpha, and one byte per pixel. Per pixel, every version skips zero coverage, scales the
 * source by partial coverage, and skips again if the scaled source alpha is zero. It then blends
 * each channel and, where the destination has alpha, merges the alphas. The class declares no
 * fields, so results depend only on the arguments.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Blends with the hard-light formula. The source value picks the branch: multiply when 2*Sc
    /// &lt; Sa, screen otherwise. As in exclusion, the source color channels are scaled by the mask
    /// as well as the source alpha.
    /// </summary>
    internal class MenuItemAttribute : ToolbarSerializer
    {
        public MenuItemAttribute()
        {
        }

        /// <summary>
        /// Blends versionInitialized pixels of messageLength, starting at uriCount, into
        /// lineInstance starting at sessionMap, with coverage taken from firstCancel starting at
        /// logInstance. Both pixel arrays hold one int per pixel with alpha in bits 24-31, then
        /// red, green and blue. All three arrays share the index i, so each needs
        /// versionInitialized entries past its offset.
        /// </summary>
        internal override void SelectReference(int[] lineInstance, int sessionMap, int versionInitialized, int[] messageLength, int uriCount, byte[] firstCancel, int logInstance)
        {
            byte a, vr, vg, vb, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                // A zero coverage byte leaves the destination pixel untouched, so pixels outside
                // the mask cost only this test.
                if (firstCancel[logInstance + i] != 0)
                {
                    // The & 0xff keeps just the wanted byte; >> on an int copies the sign bit in
                    // when the alpha is 128 or more.
                    sa = (byte)((messageLength[uriCount + i] >> 24) & 0xff);
                    sr = (byte)((messageLength[uriCount + i] >> 16) & 0xff);
                    sg = (byte)((messageLength[uriCount + i] >> 8) & 0xff);
                    sb = (byte)(messageLength[uriCount + i] & 0xff);

                    // Full coverage of 255 skips the scaling, so an opaque mask keeps source
                    // values exact. Otherwise (x * m + 255) >> 8 approximates x * m / 255: sa 200
                    // at coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (firstCancel[logInstance + i] < 255)
                    {
                        // Color channels take the coverage with alpha, as in the exclusion blend.
                        sa = (byte)((sa * firstCancel[logInstance + i] + 0xff) >> 8);
                        sr = (byte)((sr * firstCancel[logInstance + i] + 0xff) >> 8);
                        sg = (byte)((sg * firstCancel[logInstance + i] + 0xff) >> 8);
                        sb = (byte)((sb * firstCancel[logInstance + i] + 0xff) >> 8);
                    }

                    // A source whose alpha is zero after masking cannot change the pixel, so the
                    // destination is neither read nor written.
                    if (sa != 0)
                    {
                        a = (byte)((lineInstance[sessionMap + i] >> 24) & 0xff);
                        vr = (byte)((lineInstance[sessionMap + i] >> 16) & 0xff);
                        vg = (byte)((lineInstance[sessionMap + i] >> 8) & 0xff);
                        vb = (byte)(lineInstance[sessionMap + i] & 0xff);

                        // invVa and invSa are 255 minus each alpha, the 8-bit form of 1 - Da and 1
                        // - Sa. They weight the terms that keep the part of each layer the other
                        // does not cover.
                        byte invVa = (byte)(0xff - a);
                        byte invSa = (byte)(0xff - sa);

                        // rm is Sa*Da, used by the screen branch of all three channels.
                        int rm = sa * a;
                        // Both branches build a value scaled by 256 and shift it down; the screen
                        // branch adds 255 before the shift. With sa = a = 255, sr = 200 and vr =
                        // 100, 400 is not below 255, so the screen branch gives (65025 - 2*155*55
                        // + 0 + 0 + 255) >> 8 = 48230 >> 8 = 188. With sr = 50, the multiply
                        // branch gives (2*50*100) >> 8 = 39.
                        vr = (byte)((2 * sr < sa) ? (2 * sr * vr + sr * invVa + vr * invSa) >> 8 : (rm - 2 * (a - vr) * (sa - sr) + sr * invVa + vr * invSa + 0xff) >> 8); 
                        vg = (byte)((2 * sg < sa) ? (2 * sg * vg + sg * invVa + vg * invSa) >> 8 : (rm - 2 * (a - vg) * (sa - sg) + sg * invVa + vg * invSa + 0xff) >> 8); 
                        vb = (byte)((2 * sb < sa) ? (2 * sb * vb + sb * invVa + vb * invSa) >> 8 : (rm - 2 * (a - vb) * (sa - sb) + sb * invVa + vb * invSa + 0xff) >> 8); 

                        // Result alpha is Sa + Da - Sa*Da. With sa = a = 255 it gives 510 - (65280
                        // >> 8) = 255, and a destination with a = 0 takes sa unchanged.
                        a = (byte)(((sa + a) - ((sa * a + 0xff) >> 8)));
                        // Repacks in the same alpha, red, green, blue order used to read. For
                        // alpha of 128 or more, a << 24 sets the sign bit, so the stored int is
                        // negative, and it unpacks the same way next time.
                        lineInstance[sessionMap + i] = (a << 24) | (vr << 16) | (vg << 8) | (vb);
                    }
                }
            }
        }

        /// <summary>
        /// Works like the array overload, but every pixel uses the single packed color
        /// messageLength, with coverage from uriCount starting at firstCancel. The color is
        /// unpacked again on each pixel because the masked copy in sa..sb is overwritten.
        /// </summary>
        internal override void SelectReference(int[] lineInstance, int sessionMap, int versionInitialized, int messageLength, byte[] uriCount, int firstCancel)
        {
            byte a, vr, vg, vb, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (uriCount[firstCancel + i] != 0)
                {
                    sa = (byte)((messageLength >> 24) & 0xff);
                    sr = (byte)((messageLength >> 16) & 0xff);
                    sg = (byte)((messageLength >> 8) & 0xff);
                    sb = (byte)(messageLength & 0xff);

                    if (uriCount[firstCancel + i] < 255)
                    {
                        sa = (byte)((sa * uriCount[firstCancel + i] + 0xff) >> 8);
                        sr = (byte)((sr * uriCount[firstCancel + i] + 0xff) >> 8);
                        sg = (byte)((sg * uriCount[firstCancel + i] + 0xff) >> 8);
                        sb = (byte)((sb * uriCount[firstCancel + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = (byte)((lineInstance[sessionMap + i] >> 24) & 0xff);
                        vr = (byte)((lineInstance[sessionMap + i] >> 16) & 0xff);
                        vg = (byte)((lineInstance[sessionMap + i] >> 8) & 0xff);
                        vb = (byte)(lineInstance[sessionMap + i] & 0xff);

                        byte invVa = (byte)(0xff - a);
                        byte invSa = (byte)(0xff - sa);

                        int rm = sa * a;
                        vr = (byte)((2 * sr < sa) ? (2 * sr * vr + sr * invVa + vr * invSa) >> 8 : (rm - 2 * (a - vr) * (sa - sr) + sr * invVa + vr * invSa + 0xff) >> 8); 
                        vg = (byte)((2 * sg < sa) ? (2 * sg * vg + sg * invVa + vg * invSa) >> 8 : (rm - 2 * (a - vg) * (sa - sg) + sg * invVa + vg * invSa + 0xff) >> 8); 
                        vb = (byte)((2 * sb < sa) ? (2 * sb * vb + sb * invVa + vb * invSa) >> 8 : (rm - 2 * (a - vb) * (sa - sb) + sb * invVa + vb * invSa + 0xff) >> 8); 

                        a = (byte)(((sa + a) - ((sa * a + 0xff) >> 8)));
                        lineInstance[sessionMap + i] = (a << 24) | (vr << 16) | (vg << 8) | (vb);
                    }
                }
            }
        }

        /// <summary>
        /// Each pixel is four bytes in both source and destination: blue at offset 0, green at 1,
        /// red at 2 and alpha at 3. Pixel i starts at offset + 4*i, while coverage stays one byte
        /// per pixel. Here vb holds the destination red, vc green and vd blue, matched with sr, sg
        /// and sb.
        /// </summary>
        internal override void SelectReference(byte[] lineInstance, int sessionMap, int versionInitialized, byte[] messageLength, int uriCount, byte[] firstCancel, int logInstance)
        {
            byte va, vb, vc, vd, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (firstCancel[logInstance + i] != 0)
                {
                    sa = messageLength[uriCount + 4 * i + 3];
                    sr = messageLength[uriCount + 4 * i + 2];
                    sg = messageLength[uriCount + 4 * i + 1];
                    sb = messageLength[uriCount + 4 * i + 0];

                    if (firstCancel[logInstance + i] < 255)
                    {
                        sa = (byte)((sa * firstCancel[logInstance + i] + 0xff) >> 8);
                        sr = (byte)((sr * firstCancel[logInstance + i] + 0xff) >> 8);
                        sg = (byte)((sg * firstCancel[logInstance + i] + 0xff) >> 8);
                        sb = (byte)((sb * firstCancel[logInstance + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        va = lineInstance[sessionMap + 4 * i + 3];
                        vc = lineInstance[sessionMap + 4 * i + 1];
                        vd = lineInstance[sessionMap + 4 * i + 0];
                        vb = lineInstance[sessionMap + 4 * i + 2];

                        byte invVa = (byte)(0xff - va);
                        byte invSa = (byte)(0xff - sa);

                        // Uses the same hard-light arithmetic as the packed-int overload, with va
                        // as the destination alpha.
                        int rm = sa * va;
                        vb = (byte)((2 * sr < sa) ? (2 * sr * vb + sr * invVa + vb * invSa) >> 8 : (rm - 2 * (va - vb) * (sa - sr) + sr * invVa + vb * invSa + 0xff) >> 8); 
                        vc = (byte)((2 * sg < sa) ? (2 * sg * vc + sg * invVa + vc * invSa) >> 8 : (rm - 2 * (va - vc) * (sa - sg) + sg * invVa + vc * invSa + 0xff) >> 8); 
                        vd = (byte)((2 * sb < sa) ? (2 * sb * vd + sb * invVa + vd * invSa) >> 8 : (rm - 2 * (va - vd) * (sa - sb) + sb * invVa + vd * invSa + 0xff) >> 8); 

                        va = (byte)(((sa + va) - ((sa * va + 0xff) >> 8)));
                        // Each byte goes back to the offset it was read from, so the order of
                        // these writes does not matter.
                        lineInstance[sessionMap + 4 * i + 3] = va;
                        lineInstance[sessionMap + 4 * i + 1] = vc;
                        lineInstance[sessionMap + 4 * i + 0] = vd;
                        lineInstance[sessionMap + 4 * i + 2] = vb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for four-byte pixels. Alpha is read from offset 3, but the destination
        /// colors are read as red at offset 0, green at 1 and blue at 2, and written back to those
        /// same offsets.
        /// </summary>
        internal override void SelectReference(byte[] lineInstance, int sessionMap, int versionInitialized, int messageLength, byte[] uriCount, int firstCancel)
        {
            byte a, vr, vg, vb, sa, sr, sg, sb;
            for (int i = 0; i < versionInitialized; i++)
            {
                if (uriCount[firstCancel + i] != 0)
                {
                    sa = (byte)((messageLength >> 24) & 0xff);
                    sr = (byte)((messageLength >> 16) & 0xff);
                    sg = (byte)((messageLength >> 8) & 0xff);
                    sb = (byte)(messageLength & 0xff);

                    if (uriCount[firstCancel + i] < 255)
                    {
                        sa = (byte)((sa * uriCount[firstCancel + i] + 0xff) >> 8);
                        sr = (byte)((sr * uriCount[firstCancel + i] + 0xff) >> 8);
                        sg = (byte)((sg * uriCount[firstCancel + i] + 0xff) >> 8);
                        sb = (byte)((sb * uriCount[firstCancel + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = lineInstance[sessionMap + 4 * i + 3];
                        vr = lineInstance[sessionMap + 4 * i + 0];
                        vg = lineInstance[sessionMap + 4 * i + 1];
                        vb = lineInstance[sessionMap + 4 * i + 2];

                        byte invVa = (byte)(0xff - a);
                        byte invSa = (byte)(0xff - sa);

                        int rm = sa * a;
                        vr = (byte)((2 * sr < sa) ? (2 * sr * vr + sr * invVa + vr * invSa) >> 8 : (rm - 2 * (a - vr) * (sa - sr) + sr * invVa + vr * invSa + 0xff) >> 8); 
                        vg = (byte)((2 * sg < sa) ? (2 * sg * vg + sg * invVa + vg * invSa) >> 8 : (rm - 2 * (a - vg) * (sa - sg) + sg * invVa + vg * invSa + 0xff) >> 8); 
                        vb = (byte)((2 * sb < sa) ? (2 * sb * vb + sb * invVa + vb * invSa) >> 8 : (rm - 2 * (a - vb) * (sa - sb) + sb * invVa + vb * invSa + 0xff) >> 8);

                        a = (byte)(((sa + a) - ((sa * a + 0xff) >> 8)));
                        lineInstance[sessionMap + 4 * i + 3] = a;
                        lineInstance[sessionMap + 4 * i + 2] = vb;
                        lineInstance[sessionMap + 4 * i + 1] = vg;
                        lineInstance[sessionMap + 4 * i] = vr;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels, laid out as in the byte-array SelectReference, into
        /// destination pixels of three bytes each: blue, green and red at offsets 0 to 2, with no
        /// alpha.
        /// </summary>
        internal override void LoadBitmap(byte[] lineInstance, int sessionMap, int versionInitialized, byte[] messageLength, int uriCount, byte[] firstCancel, int logInstance)
        {
            byte r, g, b;
            byte sr, sg, sb, sa;

            // The destination has no alpha, so a1 treats it as opaque. inv becomes 0, which drops
            // the source-only term, and rm becomes sa*255.
            byte a1 = 0xff;
            for (int i = 0; i < versionInitialized; i ++)
            {
                if (firstCancel[logInstance + i] != 0)
                {
                    sr = messageLength[uriCount + 4 * i + 2];
                    sg = messageLength[uriCount + 4 * i + 1];
                    sb = messageLength[uriCount + 4 * i + 0];
                    sa = messageLength[uriCount + 4 * i + 3];

                    if (firstCancel[logInstance + i] < 255)
                    {
                        sa = (byte)((sa * firstCancel[logInstance + i] + 0xff) >> 8);
                        sr = (byte)((sr * firstCancel[logInstance + i] + 0xff) >> 8);
                        sg = (byte)((sg * firstCancel[logInstance + i] + 0xff) >> 8);
                        sb = (byte)((sb * firstCancel[logInstance + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        b = lineInstance[sessionMap + 3 * i];
                        g = lineInstance[sessionMap + 3 * i + 1];
                        r = lineInstance[sessionMap + 3 * i + 2];

                        // Example with a1 = 255, sa = 128, sr = 100 and r = 200: 200 is not below
                        // 128, so the screen branch gives (32640 - 2*55*28 + 0 + 200*127 + 255) >>
                        // 8 = 55215 >> 8 = 215.
                        byte inv = (byte)(255 - a1);
                        byte inv1 = (byte)(255 - sa);
                        int rm = sa * a1;
                        r = (byte)((2 * sr < sa) ? (2 * sr * r +  sr * inv + r * inv1) >> 8 : (rm - 2 * (a1 - r) * (sa - sr) +  sr * inv + r * inv1 + 0xff) >> 8); 
                        g = (byte)((2 * sg < sa) ? (2 * sg * g +  sg * inv + g * inv1) >> 8 : (rm - 2 * (a1 - g) * (sa - sg) +  sg * inv + g * inv1 + 0xff) >> 8); 
                        b = (byte)((2 * sb < sa) ? (2 * sb * b +  sb * inv + b * inv1) >> 8 : (rm - 2 * (a1 - b) * (sa - sb) +  sb * inv + b * inv1 + 0xff) >> 8);

                        // No alpha is written; the three color bytes go back to the offsets they
                        // came from.
                        lineInstance[sessionMap + 3 * i] = b;
                        lineInstance[sessionMap + 3 * i + 1] = g;
                        lineInstance[sessionMap + 3 * i + 2] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for three-byte pixels. Here the destination is read with red at offset
        /// 0, green at 1 and blue at 2, and the color's red and blue bytes are blended with those
        /// offsets.
        /// </summary>
        internal override void LoadBitmap(byte[] lineInstance, int sessionMap, int versionInitialized, int messageLength, byte[] uriCount, int firstCancel)
        {
            byte r, g, b;

            byte a1 = 0xff;
            for (int i = 0; i < versionInitialized; i ++)
            {
                if (uriCount[firstCancel + i] != 0)
                {
                    byte sa = (byte)((messageLength >> 24) & 0xff);
                    byte sr = (byte)((messageLength >> 16) & 0xff);
                    byte sg = (byte)((messageLength >> 8) & 0xff);
                    byte sb = (byte)(messageLength & 0xff);

                    if (uriCount[firstCancel + i] < 255)
                    {
                        sa = (byte)((sa * uriCount[firstCancel + i] + 0xff) >> 8);
                        sr = (byte)((sr * uriCount[firstCancel + i] + 0xff) >> 8);
                        sg = (byte)((sg * uriCount[firstCancel + i] + 0xff) >> 8);
                        sb = (byte)((sb * uriCount[firstCancel + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        r = lineInstance[sessionMap + 3 * i];
                        g = lineInstance[sessionMap + 3 * i + 1];
                        b = lineInstance[sessionMap + 3 * i + 2];

                        byte inv = (byte)(255 - a1);
                        byte inv1 = (byte)(255 - sa);
                        int rm = sa * a1;
                        r = (byte)((2 * sr < sa) ? (2 * sr * r +  sr * inv + r * inv1) >> 8 : (rm - 2 * (a1 - r) * (sa - sr) +  sr * inv + r * inv1 + 0xff) >> 8); 
                        g = (byte)((2 * sg < sa) ? (2 * sg * g +  sg * inv + g * inv1) >> 8 : (rm - 2 * (a1 - g) * (sa - sg) +  sg * inv + g * inv1 + 0xff) >> 8); 
                        b = (byte)((2 * sb < sa) ? (2 * sb * b +  sb * inv + b * inv1) >> 8 : (rm - 2 * (a1 - b) * (sa - sb) +  sb * inv + b * inv1 + 0xff) >> 8);

                        lineInstance[sessionMap + 3 * i] = r;
                        lineInstance[sessionMap + 3 * i + 1] = g;
                        lineInstance[sessionMap + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// One-channel form. The destination holds one byte per pixel, and the source holds two
        /// bytes per pixel: the level at offset 0 and the alpha at offset 1. As in the three-byte
        /// form, a1 treats the destination as opaque.
        /// </summary>
        internal override void SaveOptions(byte[] lineInstance, int sessionMap, int versionInitialized, byte[] messageLength, int uriCount, byte[] firstCancel, int logInstance)
        {
            byte a;
            byte sa;

            byte a1 = 0xff;
            for (int i = 0; i < versionInitialized; i ++)
            {
                if (firstCancel[logInstance + i] != 0)
                {
                    sa = messageLength[uriCount + 2 * i + 1];
                    byte sl = messageLength[uriCount + 2 * i + 0];

                    if (firstCancel[logInstance + i] < 255)
                    {
                        sa = (byte)((sa * firstCancel[logInstance + i] + 0xff) >> 8);
                        sl = (byte)((sl * firstCancel[logInstance + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = lineInstance[sessionMap + i];

                        byte inv = (byte)(255 - a1);
                        byte inv1 = (byte)(255 - sa);
                        int rm = sa * a1;
                        // Hard light on the single level. With a = 100, sa = 255 and sl = 50, the
                        // multiply branch is taken, since inv and inv1 are both 0: (2*50*100) >> 8
                        // = 39.
                        a = (byte)((2 * sl < sa) ? (2 * sl * a +  sl * inv + a * inv1) >> 8 : (rm - 2 * (a1 - a) * (sa - sl) +  sl * inv + a * inv1 + 0xff) >> 8); 

                        lineInstance[sessionMap + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form of the one-channel blend. Alpha comes from bits 8-15 of messageLength and the
        /// level from bits 0-7; the upper 16 bits are not read.
        /// </summary>
        internal override void SaveOptions(byte[] lineInstance, int sessionMap, int versionInitialized, int messageLength, byte[] uriCount, int firstCancel)
        {
            byte a;
            byte sa;

            byte a1 = 0xff;
            for (int i = 0; i < versionInitialized; i ++)
            {
                if (uriCount[firstCancel + i] != 0)
                {
                    sa = (byte)((messageLength >> 8) & 0xff);
                    byte sl = (byte)(messageLength & 0xff);

                    if (uriCount[firstCancel + i] < 255)
                    {
                        sa = (byte)((sa * uriCount[firstCancel + i] + 0xff) >> 8);
                        sl = (byte)((sl * uriCount[firstCancel + i] + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = lineInstance[sessionMap + i];

                        byte inv = (byte)(255 - a1);
                        byte inv1 = (byte)(255 - sa);
                        int rm = sa * a1;
                        a = (byte)((2 * sl < sa) ? (2 * sl * a +  sl * inv + a * inv1) >> 8 : (rm - 2 * (a1 - a) * (sa - sl) +  sl * inv + a * inv1 + 0xff) >> 8); 

                        lineInstance[sessionMap + i] = a;
                    }
                }
            }
        }
    }
}
