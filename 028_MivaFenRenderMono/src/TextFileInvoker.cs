/*
 * Composites source pixels, or one packed color, onto a destination span under an 8-bit per-pixel
 * mask, using a lighten rule on premultiplied values. Every overload runs the same steps for each
 * pixel: skip a zero mask byte, scale the source alpha by the mask when it is below 255, skip if
 * that alpha is 0, premultiply both sides, blend each channel, and, where the destination stores
 * alpha, write back the union of the two alphas. The overloads cover packed ARGB ints, 4-byte
 * B,G,R,A bytes, 3-byte and 1-byte destinations with no alpha (treated as opaque), and 2-byte
 * value-plus-alpha pixels. The methods keep no state between calls.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Declares no fields, so each override works only on the arrays passed to it, and one instance
    /// can serve any number of calls in any order.
    /// </summary>
    class TextFileInvoker : TreeNodeHelper
    {
        public TextFileInvoker()
        { }

        /// <summary>
        /// Each int is read as A in bits 24-31, R in 16-23, G in 8-15 and B in 0-7, and is written
        /// back with the same packing. Pixel k is read at offset + k in src, dest and mask, so each
        /// array must hold its offset plus count entries or indexing throws.
        /// </summary>
        internal override void DisableToolbox(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db;
            byte sa, sr, sg, sb;
            byte pdr, pdg, pdb;
            byte psr, psg, psb;

            for (int k = 0; k < count; k++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (mask[maskOffset + k] != 0)
                {
                    sa = (byte)(src[srcOffset + k] >> 24 & 0xFF);
                    sr = (byte)(src[srcOffset + k] >> 16 & 0xFF);
                    sg = (byte)(src[srcOffset + k] >> 8 & 0xFF);
                    sb = (byte)(src[srcOffset + k] & 0xFF);

                    // Mask 255 keeps the source alpha unchanged. Lower values scale it with
                    // (x*m+255)>>8, a fast near-division by 255: sa 200 with mask 128 gives
                    // (25600+255)>>8 = 100.
                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    // The +255 rounding keeps any nonzero product at 1 or more, so sa is 0 here
                    // only when the source alpha itself was 0, and those pixels leave dest
                    // untouched.
                    if (sa > 0)
                    {
                        // Premultiplies the source color by its alpha using the same rounding, so
                        // full stays full: 255 with alpha 255 gives (65025+255)>>8 = 255.
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        da = (byte)(dest[destOffset + k] >> 24 & 0xFF);
                        dr = (byte)(dest[destOffset + k] >> 16 & 0xFF);
                        dg = (byte)(dest[destOffset + k] >> 8 & 0xFF);
                        db = (byte)(dest[destOffset + k] & 0xFF);

                        // Destination color is premultiplied by its own alpha in the same way, so
                        // both sides enter the blend on equal terms.
                        pdr = (byte)((dr * da + 255) >> 8);
                        pdg = (byte)((dg * da + 255) >> 8);
                        pdb = (byte)((db * da + 255) >> 8);

                        // The inverse alphas weight each side's color where the other side is
                        // absent.
                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        // For each channel the result is the larger of
                        // source-times-destination-alpha and destination-times-source-alpha, plus
                        // the source where dest is transparent and dest where the source is
                        // transparent, then divided by about 255. With both sides opaque (ida =
                        // isa = 0), psr 100 and pdr 180 give (max(25500, 45900)+255)>>8 = 180, the
                        // lighter value.
                        dr = (byte)((System.Math.Max(psr * da, pdr * sa) + psr * ida + pdr * isa + 255) >> 8);
                        dg = (byte)((System.Math.Max(psg * da, pdg * sa) + psg * ida + pdg * isa + 255) >> 8);
                        db = (byte)((System.Math.Max(psb * da, pdb * sa) + psb * ida + pdb * isa + 255) >> 8);

                        // Result alpha is the union sa + da - sa*da/255. For example, sa 128 over
                        // da 128 gives 128 + 128 - ((16384+255)>>8) = 256 - 64 = 192, and it never
                        // exceeds 255.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        // Shifting da into bits 24-31 makes the int negative when da is 128 or
                        // more; the packed bit pattern is still the intended ARGB value.
                        dest[destOffset + k] = (da << 24) | (dr << 16) | (dg << 8) | db;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into every masked pixel. The color's R, G and B bytes are
        /// unpacked once before the loop.
        /// </summary>
        internal override void DisableToolbox(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db;
            byte sa;
            byte pdr, pdg, pdb;
            byte psr, psg, psb;

            byte sr = (byte)(color >> 16 & 0xFF);
            byte sg = (byte)(color >> 8 & 0xFF);
            byte sb = (byte)(color & 0xFF);

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    // Alpha is read again from color on every pixel because the mask step below
                    // overwrites sa. Reading it once outside the loop would compound the scaling
                    // from pixel to pixel.
                    sa = (byte)(color >> 24 & 0xFF);

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        da = (byte)(dest[destOffset + k] >> 24 & 0xFF);
                        dr = (byte)(dest[destOffset + k] >> 16 & 0xFF);
                        dg = (byte)(dest[destOffset + k] >> 8 & 0xFF);
                        db = (byte)(dest[destOffset + k] & 0xFF);

                        pdr = (byte)((dr * da + 255) >> 8);
                        pdg = (byte)((dg * da + 255) >> 8);
                        pdb = (byte)((db * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        dr = (byte)((System.Math.Max(psr * da, pdr * sa) + psr * ida + pdr * isa + 255) >> 8);
                        dg = (byte)((System.Math.Max(psg * da, pdg * sa) + psg * ida + pdg * isa + 255) >> 8);
                        db = (byte)((System.Math.Max(psb * da, pdb * sa) + psb * ida + pdb * isa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        dest[destOffset + k] = (da << 24) | (dr << 16) | (dg << 8) | db;
                    }
                }
            }
        }


        /// <summary>
        /// Same blend over byte arrays with 4 bytes per pixel in B, G, R, A order. Pixel k starts
        /// at offset + 4*k in src and dest, while mask still has one byte per pixel.
        /// </summary>
        internal override void DisableToolbox(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db;
            byte sa, sr, sg, sb;
            byte pdr, pdg, pdb;
            byte psr, psg, psb;

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    sb = src[srcOffset + 4 * k];
                    sg = src[srcOffset + 4 * k + 1];
                    sr = src[srcOffset + 4 * k + 2];
                    sa = src[srcOffset + 4 * k + 3];

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psb = (byte)((sb * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psr = (byte)((sr * sa + 255) >> 8);

                        db = dest[destOffset + 4 * k];
                        dg = dest[destOffset + 4 * k + 1];
                        dr = dest[destOffset + 4 * k + 2];
                        da = dest[destOffset + 4 * k + 3];

                        pdb = (byte)((db * da + 255) >> 8);
                        pdg = (byte)((dg * da + 255) >> 8);
                        pdr = (byte)((dr * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        // Channels are blended and stored in the arrays' B, G, R order, and alpha
                        // is updated after all three so each channel uses the old da.
                        db = (byte)((System.Math.Max(psb * da, pdb * sa) + psb * ida + pdb * isa + 255) >> 8);
                        dg = (byte)((System.Math.Max(psg * da, pdg * sa) + psg * ida + pdg * isa + 255) >> 8);
                        dr = (byte)((System.Math.Max(psr * da, pdr * sa) + psr * ida + pdr * isa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        dest[destOffset + 4 * k] = db;
                        dest[destOffset + 4 * k + 1] = dg;
                        dest[destOffset + 4 * k + 2] = dr;
                        dest[destOffset + 4 * k + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a packed ARGB color into a byte destination with 4 bytes per pixel in B, G, R, A
        /// order. The color bytes come from bits 16-23, 8-15 and 0-7, unpacked once before the
        /// loop.
        /// </summary>
        internal override void DisableToolbox(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db;
            byte sa;
            byte pdr, pdg, pdb;
            byte psr, psg, psb;

            byte sr = (byte)(color >> 16 & 0xFF);
            byte sg = (byte)(color >> 8 & 0xFF);
            byte sb = (byte)(color & 0xFF);

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    // Reset on every pixel, since the mask scaling below replaces sa.
                    sa = (byte)(color >> 24 & 0xFF);

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psr = (byte)((sr * sa + 255) >> 8);
                        psg = (byte)((sg * sa + 255) >> 8);
                        psb = (byte)((sb * sa + 255) >> 8);

                        db = dest[destOffset + 4 * k];
                        dg = dest[destOffset + 4 * k + 1];
                        dr = dest[destOffset + 4 * k + 2];
                        da = dest[destOffset + 4 * k + 3];

                        pdb = (byte)((db * da + 255) >> 8);
                        pdg = (byte)((dg * da + 255) >> 8);
                        pdr = (byte)((dr * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        db = (byte)((System.Math.Max(psr * da, pdb * sa) + psr * ida + pdb * isa + 255) >> 8);
                        dg = (byte)((System.Math.Max(psg * da, pdg * sa) + psg * ida + pdg * isa + 255) >> 8);
                        dr = (byte)((System.Math.Max(psb * da, pdr * sa) + psb * ida + pdr * isa + 255) >> 8);

                        // Alpha union is computed after the channels, because they need the
                        // destination's old alpha.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        dest[destOffset + 4 * k] = db;
                        dest[destOffset + 4 * k + 1] = dg;
                        dest[destOffset + 4 * k + 2] = dr;
                        dest[destOffset + 4 * k + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Source has 4 bytes per pixel with alpha in byte 3, and destination has 3 bytes per pixel
        /// with no alpha. The destination is treated as opaque by fixing da at 255, and only its
        /// three color bytes are rewritten.
        /// </summary>
        internal override void ViewPath(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte d0, d1, d2;
            byte s0, s1, s2, sa;
            byte pd0, pd1, pd2;
            byte ps0, ps1, ps2;

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    s0 = src[srcOffset + 4 * k];
                    s1 = src[srcOffset + 4 * k + 1];
                    s2 = src[srcOffset + 4 * k + 2];
                    sa = src[srcOffset + 4 * k + 3];

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        ps0 = (byte)((s0 * sa + 255) >> 8);
                        ps1 = (byte)((s1 * sa + 255) >> 8);
                        ps2 = (byte)((s2 * sa + 255) >> 8);

                        d0 = dest[destOffset + 3 * k];
                        d1 = dest[destOffset + 3 * k + 1];
                        d2 = dest[destOffset + 3 * k + 2];

                        pd0 = (byte)((d0 * da + 255) >> 8);
                        pd1 = (byte)((d1 * da + 255) >> 8);
                        pd2 = (byte)((d2 * da + 255) >> 8);

                        // With da at 255, ida is 0, so the source-only term drops out and each
                        // channel reduces to max(ps*255, pd*sa) plus pd*(255-sa).
                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        // Example with sa 128, s0 200 and d0 100: ps0 = (25600+255)>>8 = 100, pd0
                        // = (25500+255)>>8 = 100, isa = 127, and d0 becomes (25500 + 12700 +
                        // 255)>>8 = 150.
                        d0 = (byte)((System.Math.Max(ps0 * da, pd0 * sa) + ps0 * ida + pd0 * isa + 255) >> 8);
                        d1 = (byte)((System.Math.Max(ps1 * da, pd1 * sa) + ps1 * ida + pd1 * isa + 255) >> 8);
                        d2 = (byte)((System.Math.Max(ps2 * da, pd2 * sa) + ps2 * ida + pd2 * isa + 255) >> 8);

                        dest[destOffset + 3 * k] = d0;
                        dest[destOffset + 3 * k + 1] = d1;
                        dest[destOffset + 3 * k + 2] = d2;
                    }
                }
            }
        }

        /// <summary>
        /// The color's bits 16-23, 8-15 and 0-7 feed destination bytes 0, 1 and 2. Alpha comes from
        /// bits 24-31, and the 3-byte destination is again treated as opaque.
        /// </summary>
        internal override void ViewPath(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte d0, d1, d2;
            byte sa;
            byte pd0, pd1, pd2;
            byte ps0, ps1, ps2;

            byte s0 = (byte)(color >> 16 & 0xFF);
            byte s1 = (byte)(color >> 8 & 0xFF);
            byte s2 = (byte)(color & 0xFF);

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    // Reset on every pixel, since the mask scaling below replaces sa.
                    sa = (byte)(color >> 24 & 0xFF);

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        ps0 = (byte)((s0 * sa + 255) >> 8);
                        ps1 = (byte)((s1 * sa + 255) >> 8);
                        ps2 = (byte)((s2 * sa + 255) >> 8);

                        d0 = dest[destOffset + 3 * k];
                        d1 = dest[destOffset + 3 * k + 1];
                        d2 = dest[destOffset + 3 * k + 2];

                        pd0 = (byte)((d0 * da + 255) >> 8);
                        pd1 = (byte)((d1 * da + 255) >> 8);
                        pd2 = (byte)((d2 * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        d0 = (byte)((System.Math.Max(ps0 * da, pd0 * sa) + ps0 * ida + pd0 * isa + 255) >> 8);
                        d1 = (byte)((System.Math.Max(ps1 * da, pd1 * sa) + ps1 * ida + pd1 * isa + 255) >> 8);
                        d2 = (byte)((System.Math.Max(ps2 * da, pd2 * sa) + ps2 * ida + pd2 * isa + 255) >> 8);

                        dest[destOffset + 3 * k] = d0;
                        dest[destOffset + 3 * k + 1] = d1;
                        dest[destOffset + 3 * k + 2] = d2;
                    }
                }
            }
        }


        /// <summary>
        /// Source has 2 bytes per pixel (value, then alpha), and destination has 1 byte per pixel
        /// with no alpha. So da is fixed at 255 and only the value byte is rewritten.
        /// </summary>
        internal override void CleanServer(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte dv, pdv;
            byte sv, sa, psv;

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    sv = src[srcOffset + 2 * k];
                    sa = src[srcOffset + 2 * k + 1];

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psv = (byte)((sv * sa + 255) >> 8);

                        dv = dest[destOffset + k];
                        pdv = (byte)((dv * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        // An opaque source makes isa 0 and keeps the larger value: sv 90 over dv
                        // 60 gives psv 90, pdv 60 and (22950+255)>>8 = 90.
                        dv = (byte)((System.Math.Max(psv * da, pdv * sa) + psv * ida + pdv * isa + 255) >> 8);

                        dest[destOffset + k] = dv;
                    }
                }
            }
        }


        /// <summary>
        /// Value comes from the color's low byte and alpha from bits 8-15. Bits above 15 are
        /// ignored.
        /// </summary>
        internal override void CleanServer(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            byte dv, pdv;
            byte sa, psv;
            byte sv = (byte)(color & 0xFF);

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    // Reset on every pixel, since the mask scaling below replaces sa.
                    sa = (byte)(color >> 8 & 0xFF);

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psv = (byte)((sv * sa + 255) >> 8);

                        dv = dest[destOffset + k];
                        pdv = (byte)((dv * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        dv = (byte)((System.Math.Max(psv * da, pdv * sa) + psv * ida + pdv * isa + 255) >> 8);

                        dest[destOffset + k] = dv;
                    }
                }
            }
        }


        /// <summary>
        /// Source and destination both hold 2 bytes per pixel, value then alpha. Unlike
        /// CleanServer, the destination alpha is read, used in the blend and updated.
        /// </summary>
        internal override void SortActivator(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da, dv, pdv;
            byte sv, sa, psv;

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    sv = src[srcOffset + 2 * k];
                    sa = src[srcOffset + 2 * k + 1];

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psv = (byte)((sv * sa + 255) >> 8);

                        dv = dest[destOffset + 2 * k];
                        da = dest[destOffset + 2 * k + 1];

                        // Destination value is premultiplied by its stored alpha, so a destination
                        // alpha of 0 contributes no color and the source passes through via ida.
                        pdv = (byte)((dv * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        dv = (byte)((System.Math.Max(psv * da, pdv * sa) + psv * ida + pdv * isa + 255) >> 8);

                        // Alpha union is taken after the value blend, which needs the old da; sa
                        // 255 always yields 255.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        dest[destOffset + 2 * k] = dv;
                        dest[destOffset + 2 * k + 1] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Value comes from the color's low byte and alpha from bits 8-15, blended into 2-byte
        /// value-plus-alpha destination pixels.
        /// </summary>
        internal override void SortActivator(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dv, pdv;
            byte sa, psv;
            byte sv = (byte)(color & 0xFF);

            for (int k = 0; k < count; k++)
            {
                if (mask[maskOffset + k] != 0)
                {
                    // Reset on every pixel, since the mask scaling below replaces sa.
                    sa = (byte)(color >> 8 & 0xFF);

                    if (mask[maskOffset + k] < 255)
                        sa = (byte)((sa * mask[maskOffset + k] + 255) >> 8);

                    if (sa > 0)
                    {
                        psv = (byte)((sv * sa + 255) >> 8);

                        dv = dest[destOffset + 2 * k];
                        da = dest[destOffset + 2 * k + 1];

                        pdv = (byte)((dv * da + 255) >> 8);

                        byte ida = (byte)(255 - da);
                        byte isa = (byte)(255 - sa);

                        dv = (byte)((System.Math.Max(psv * da, pdv * sa) + psv * ida + pdv * isa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        dest[destOffset + 2 * k] = dv;
                        dest[destOffset + 2 * k + 1] = da;
                    }
                }
            }
        }

    }
}
