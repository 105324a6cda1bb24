/*
 * Blends pixels from a source buffer, or from one solid colour, into a destination buffer under a
 * per-pixel byte coverage mask. It applies a three-case light/dark curve to each colour channel
 * and a union rule to alpha. Each overload walks count pixels from the given offsets and skips any
 * pixel whose mask byte is zero or whose mask-scaled source alpha is zero. For every other pixel
 * it reads the destination, computes new channels as doubles on a 0..1 scale, rounds them back to
 * bytes and writes the pixel in place. The int overloads hold one ARGB pixel per int, the byte
 * overloads hold four bytes per pixel in R, G, B, A order, and UpdateXmlFile writes into a
 * three-byte RGB destination with no alpha. The class keeps no fields, so calls share no state and
 * may come in any order.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Overrides the blending hooks of ProjectStack; in every method the mask array is indexed once
    /// per pixel, even where the colour buffers are indexed four or three bytes per pixel.
    /// </summary>
    internal class PageService : ProjectStack
    {
        /// <summary>
        /// Nothing to set up, since every method works only on its arguments.
        /// </summary>
        public PageService()
        {

        }

        /// <summary>
        /// Blends an int ARGB source span into an int ARGB destination span: source pixel i lands
        /// on dest pixel i, with mask byte i as coverage, where 0 leaves the pixel untouched and
        /// 255 means full coverage.
        /// </summary>
        internal override void TestAspect(int[] dest, int destOffset, int count, int[] source,
            int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            byte as1;
            byte rs;
            byte gs;
            byte bs;

            // No bounds are checked here, so the caller must make sure dest, source and mask each
            // hold count entries past their offsets; otherwise an array access throws partway
            // through, after earlier pixels have already been written.
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte means no coverage, so the destination pixel stays exactly as it
                // was.
                if ((mask[maskOffset + i]) != 0)
                {
                    // Unpacks the source pixel as alpha in bits 24-31, red in 16-23, green in 8-15
                    // and blue in 0-7.
                    as1 = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    rs = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    gs = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    bs = (byte)((source[sourceOffset + i]) & 0xFF);

                    // Each source channel times the mask, divided by 255*255 = 65025, gives a 0..1
                    // value already weighted by coverage; for example rs = 255 with mask 128 gives
                    // 32640 / 65025, about 0.502.
                    double rss = (rs*mask[maskOffset + i])/65025.0;
                    double gss = (gs*mask[maskOffset + i])/65025.0;
                    double bss = (bs*mask[maskOffset + i])/65025.0;
                    double ass = (as1*mask[maskOffset + i])/65025.0;

                    // A source that is transparent after masking (ass == 0) changes nothing, so
                    // both the destination read and the write are skipped.
                    if (ass > 0)
                    {
                        a = (byte)((dest[destOffset + i] >> 24) & 0xFF);
                        r = (byte)((dest[destOffset + i] >> 16) & 0xFF);
                        g = (byte)((dest[destOffset + i] >> 8) & 0xFF);
                        b = (byte)((dest[destOffset + i]) & 0xFF);
                        // Destination channels are scaled to 0..1 without dividing by destination
                        // alpha; the curve below divides by abs wherever it needs the channel
                        // relative to alpha.
                        double rb = r/255.0;
                        double gb = g/255.0;
                        double bb = b/255.0;
                        // A zero destination alpha is read as 1/255, but only for abs, so rb / abs
                        // never divides by zero; the raw a = 0 still feeds the alpha result at the
                        // end.
                        double abs = (a > 0 ? a : 1)/255.0;

                        // The integer source alpha used for the output alpha is scaled by coverage
                        // only when the mask is partial: (as1*mask + 255) >> 8 approximates
                        // as1*mask/255, so 200 and 128 give 25855 >> 8 = 100. The colour curve
                        // uses ass instead.
                        if ((mask[maskOffset + i]) < 255)
                        {
                            as1 = (byte)((((as1) * (mask[maskOffset + i])) + (255)) >> 8);
                        }

                        #region Overlay
                        // Each channel picks one of three cases. If the weighted source is below
                        // half its alpha (2*rss < ass), the destination is scaled by a factor
                        // below ass. Otherwise, if the destination is dark relative to its alpha
                        // (8*rb <= abs), the (3 - 8*rb/abs) correction applies; otherwise a square
                        // root lightens it. The trailing rss*(1 - abs) + rb*(1 - ass) terms add
                        // source where the destination is transparent and keep destination where
                        // the source is.
                        if ((2.0 * rss < ass))
                        {
                            // Example with opaque source and destination (ass = abs = 1), rb = 0.5
                            // and rss = 0.25: 0.5 * (1 + 0.5 * (0.5 - 1)) = 0.375, a darker
                            // channel.
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else if ((8.0 * rb <= abs))
                        {
                            // Example with ass = abs = 1, rb = 0.1 and rss = 0.75: 8*0.1 = 0.8 <=
                            // 1, so this case gives 0.1 * (1 + 0.9 * 0.5 * 2.2) = 0.199.
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass) * (3.0 - 8.0 * rb / abs)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else
                        {
                            // Example with ass = abs = 1, rb = 0.25 and rss = 0.75: 8*0.25 = 2 >
                            // 1, so this case gives 0.25 + (0.5 - 0.25) * 0.5 = 0.375, a lighter
                            // channel.
                            rb = rb * ass + (Math.Sqrt(rb / abs) * abs - rb) * (2.0 * rss - ass) + rss * (1 - abs) + rb * (1 - ass);
                        }

                        // Green and blue run the same three cases on their own channel values,
                        // each choosing its case independently.
                        if ((2.0 * gss < ass))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else if ((8.0 * gb <= abs))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass) * (3.0 - 8.0 * gb / abs)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else
                        {
                            gb = gb * ass + (Math.Sqrt(gb / abs) * abs - gb) * (2.0 * gss - ass) + gss * (1 - abs) + gb * (1 - ass);
                        }

                        if ((2.0 * bss < ass))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else if ((8.0 * bb <= abs))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass) * (3.0 - 8.0 * bb / abs)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else
                        {
                            bb = bb * ass + (Math.Sqrt(bb / abs) * abs - bb) * (2.0 * bss - ass) + bss * (1 - abs) + bb * (1 - ass);
                        }

                        // Adding 0.5 before the cast rounds to the nearest byte, so 0.375 * 255 =
                        // 95.625 becomes 96.
                        b = (byte)(bb * 255.0 + 0.5);
                        g = (byte)(gb * 255.0 + 0.5);
                        r = (byte)(rb * 255.0 + 0.5);
                        #endregion Overlay

                        // Output alpha is the union of the coverage-scaled source alpha and the
                        // destination alpha, sa + a - sa*a/255, using the same +255 >> 8 rounding.
                        // For example, 128 and 128 give 256 - 64 = 192, and an opaque destination
                        // stays 255.
                        a = (byte)((as1) + (a) - (((as1) * (a) + (255)) >> 8));
                        // Repacks in the same ARGB bit order; an alpha of 128 or more sets the
                        // sign bit, so the int is negative while the bit pattern is the intended
                        // one.
                        dest[destOffset + i] = (a << 24) + (r << 16) + (g << 8) + (b);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the first overload, but every pixel takes its source from the single ARGB
        /// colour, so only the mask varies along the span.
        /// </summary>
        internal override void TestAspect(int[] dest, int destOffset, int count, int color,
            byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            // The colour is unpacked once before the loop, and these four values must stay
            // unchanged for every pixel.
            byte as1 = (byte)((color >> 24) & 0xFF);
            byte rs = (byte)((color >> 16) & 0xFF);
            byte gs = (byte)((color >> 8) & 0xFF);
            byte bs = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if ((mask[maskOffset + i]) != 0)
                {
                    double rss = (rs*mask[maskOffset + i])/65025.0;
                    double gss = (gs*mask[maskOffset + i])/65025.0;
                    double bss = (bs*mask[maskOffset + i])/65025.0;
                    double ass = (as1*mask[maskOffset + i])/65025.0;

                    if (ass > 0)
                    {
                        a = (byte)((dest[destOffset + i] >> 24) & 0xFF);
                        r = (byte)((dest[destOffset + i] >> 16) & 0xFF);
                        g = (byte)((dest[destOffset + i] >> 8) & 0xFF);
                        b = (byte)((dest[destOffset + i]) & 0xFF);

                        double rb = r / 255.0;
                        double gb = g / 255.0;
                        double bb = b / 255.0;
                        double abs = (a > 0 ? a : 1) / 255.0;

                        // Coverage scaling goes into the copy sa, because scaling as1 itself would
                        // compound across pixels: with as1 = 200 and two pixels at mask 128, the
                        // second pixel would see 100 scaled again to 50.
                        byte sa = as1;
                        if ((mask[maskOffset + i]) < 255)
                        {
                            sa = (byte)((((sa) * (mask[maskOffset + i])) + (255)) >> 8);
                        }

                        #region Overlay
                        if ((2.0 * rss < ass))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else if ((8.0 * rb <= abs))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass) * (3.0 - 8.0 * rb / abs)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else
                        {
                            rb = rb * ass + (Math.Sqrt(rb / abs) * abs - rb) * (2.0 * rss - ass) + rss * (1 - abs) + rb * (1 - ass);
                        }

                        if ((2.0 * gss < ass))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else if ((8.0 * gb <= abs))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass) * (3.0 - 8.0 * gb / abs)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else
                        {
                            gb = gb * ass + (Math.Sqrt(gb / abs) * abs - gb) * (2.0 * gss - ass) + gss * (1 - abs) + gb * (1 - ass);
                        }

                        if ((2.0 * bss < ass))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else if ((8.0 * bb <= abs))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass) * (3.0 - 8.0 * bb / abs)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else
                        {
                            bb = bb * ass + (Math.Sqrt(bb / abs) * abs - bb) * (2.0 * bss - ass) + bss * (1 - abs) + bb * (1 - ass);
                        }

                        b = (byte)(bb * 255.0 + 0.5);
                        g = (byte)(gb * 255.0 + 0.5);
                        r = (byte)(rb * 255.0 + 0.5);
                        #endregion Overlay

                        a = (byte)((sa) + (a) - (((sa) * (a) + (255)) >> 8));
                        dest[destOffset + i] = (a << 24) + (r << 16) + (g << 8) + (b);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the first overload: source and dest hold four bytes per pixel in R,
        /// G, B, A order, so pixel i starts at offset + 4*i, while the mask is still indexed by i
        /// alone.
        /// </summary>
        internal override void TestAspect(byte[] dest, int destOffset, int count, byte[] source,
            int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            byte as1;
            byte rs;
            byte gs;
            byte bs;

            for (int i = 0; i < count; i++)
            {
                if ((mask[maskOffset + i]) != 0)
                {
                    // Channels are read by position, so alpha is the last byte here, unlike the
                    // int layout where alpha is the top byte.
                    rs = source[sourceOffset + 0 + (4 * i)];
                    gs = source[sourceOffset + 1 + (4 * i)];
                    bs = source[sourceOffset + 2 + (4 * i)];
                    as1 = source[sourceOffset + 3 + (4 * i)];

                    double rss = (rs * mask[maskOffset + i]) / 65025.0;
                    double gss = (gs * mask[maskOffset + i]) / 65025.0;
                    double bss = (bs * mask[maskOffset + i]) / 65025.0;
                    double ass = (as1 * mask[maskOffset + i]) / 65025.0;

                    if (ass > 0)
                    {
                        r = dest[destOffset + 0 + (4 * i)];
                        g  = dest[destOffset + 1 + (4 * i)];
                        b  = dest[destOffset + 2 + (4 * i)];
                        a   = dest[destOffset + 3 + (4 * i)];

                        double rb = r / 255.0;
                        double gb = g / 255.0;
                        double bb = b / 255.0;
                        double abs = (a > 0 ? a : 1) / 255.0;

                        // Reassigning as1 here does not leak into later pixels, because it is
                        // reloaded from source on each pass.
                        if ((mask[maskOffset + i]) < 255)
                        {
                            as1 = (byte)((((as1) * (mask[maskOffset + i])) + (255)) >> 8);
                        }

                        #region Overlay
                        if ((2.0 * rss < ass))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else if ((8.0 * rb <= abs))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass) * (3.0 - 8.0 * rb / abs)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else
                        {
                            rb = rb * ass + (Math.Sqrt(rb / abs) * abs - rb) * (2.0 * rss - ass) + rss * (1 - abs) + rb * (1 - ass);
                        }

                        if ((2.0 * gss < ass))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else if ((8.0 * gb <= abs))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass) * (3.0 - 8.0 * gb / abs)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else
                        {
                            gb = gb * ass + (Math.Sqrt(gb / abs) * abs - gb) * (2.0 * gss - ass) + gss * (1 - abs) + gb * (1 - ass);
                        }

                        if ((2.0 * bss < ass))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else if ((8.0 * bb <= abs))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass) * (3.0 - 8.0 * bb / abs)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else
                        {
                            bb = bb * ass + (Math.Sqrt(bb / abs) * abs - bb) * (2.0 * bss - ass) + bss * (1 - abs) + bb * (1 - ass);
                        }

                        b = (byte)(bb * 255.0 + 0.5);
                        g = (byte)(gb * 255.0 + 0.5);
                        r = (byte)(rb * 255.0 + 0.5);
                        #endregion Overlay

                        a = (byte)((as1) + (a) - (((as1) * (a) + (255)) >> 8));
                        // Writes all four bytes back, including the union alpha, to the same
                        // positions they were read from.
                        dest[destOffset + 0 + (4 * i)]  = r;
                        dest[destOffset + 1 + (4 * i)]  = g;
                        dest[destOffset + 2 + (4 * i)]  = b;
                        dest[destOffset + 3 + (4 * i)]  = a;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the solid-colour overload; the colour argument still uses the int
        /// ARGB bit layout, even though dest bytes are R, G, B, A.
        /// </summary>
        internal override void TestAspect(byte[] dest, int destOffset, int count, int color,
            byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            byte as1 = (byte)((color >> 24) & 0xFF);
            byte rs = (byte)((color >> 16) & 0xFF);
            byte gs = (byte)((color >> 8) & 0xFF);
            byte bs = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if ((mask[maskOffset + i]) != 0)
                {
                    double rss = (rs * mask[maskOffset + i]) / 65025.0;
                    double gss = (gs * mask[maskOffset + i]) / 65025.0;
                    double bss = (bs * mask[maskOffset + i]) / 65025.0;
                    double ass = (as1 * mask[maskOffset + i]) / 65025.0;

                    if (ass > 0)
                    {
                        r = dest[destOffset + 0 + (4 * i)];
                        g = dest[destOffset + 1 + (4 * i)];
                        b = dest[destOffset + 2 + (4 * i)];
                        a = dest[destOffset + 3 + (4 * i)];

                        double rb = r / 255.0;
                        double gb = g / 255.0;
                        double bb = b / 255.0;
                        double abs = (a > 0 ? a : 1) / 255.0;

                        // As in the int solid-colour overload, the scaled alpha goes into a
                        // per-pixel copy so that as1 stays intact for later pixels.
                        byte sa = as1;
                        if ((mask[maskOffset + i]) < 255)
                        {
                            sa = (byte)((((sa) * (mask[maskOffset + i])) + (255)) >> 8);
                        }

                        #region Overlay
                        if ((2.0 * rss < ass))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else if ((8.0 * rb <= abs))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass) * (3.0 - 8.0 * rb / abs)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else
                        {
                            rb = rb * ass + (Math.Sqrt(rb / abs) * abs - rb) * (2.0 * rss - ass) + rss * (1 - abs) + rb * (1 - ass);
                        }

                        if ((2.0 * gss < ass))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else if ((8.0 * gb <= abs))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass) * (3.0 - 8.0 * gb / abs)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else
                        {
                            gb = gb * ass + (Math.Sqrt(gb / abs) * abs - gb) * (2.0 * gss - ass) + gss * (1 - abs) + gb * (1 - ass);
                        }

                        if ((2.0 * bss < ass))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else if ((8.0 * bb <= abs))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass) * (3.0 - 8.0 * bb / abs)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else
                        {
                            bb = bb * ass + (Math.Sqrt(bb / abs) * abs - bb) * (2.0 * bss - ass) + bss * (1 - abs) + bb * (1 - ass);
                        }

                        b = (byte)(bb * 255.0 + 0.5);
                        g = (byte)(gb * 255.0 + 0.5);
                        r = (byte)(rb * 255.0 + 0.5);
                        #endregion Overlay

                        a = (byte)((sa) + (a) - (((sa) * (a) + (255)) >> 8));
                        dest[destOffset + 0 + (4 * i)]  = r;
                        dest[destOffset + 1 + (4 * i)]  = g;
                        dest[destOffset + 2 + (4 * i)]  = b;
                        dest[destOffset + 3 + (4 * i)]  = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source onto a three-byte R, G, B destination with the same
        /// curve; the destination has no alpha bytes, so it is treated as opaque and only colour is
        /// written.
        /// </summary>
        internal override void UpdateXmlFile(byte[] dest, int destOffset, int count, 
            byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            byte as1;
            byte rs;
            byte gs;
            byte bs;

            for (int i = 0; i < count; i++)
            {
                if ((mask[maskOffset + i]) != 0)
                {
                    // Source pixel i starts at sourceOffset + 4*i but destination pixel i starts
                    // at destOffset + 3*i, so the two spans advance at different rates.
                    rs = source[sourceOffset + 0 + (4 * i)];
                    gs = source[sourceOffset + 1 + (4 * i)];
                    bs = source[sourceOffset + 2 + (4 * i)];
                    as1 = source[sourceOffset + 3 + (4 * i)];
                    double rss = (rs * mask[maskOffset + i]) / 65025.0;
                    double gss = (gs * mask[maskOffset + i]) / 65025.0;
                    double bss = (bs * mask[maskOffset + i]) / 65025.0;
                    double ass = (as1 * mask[maskOffset + i]) / 65025.0;

                    if (ass > 0)
                    {
                        r = dest[destOffset + 0 + (3 * i)];
                        g = dest[destOffset + 1 + (3 * i)];
                        b = dest[destOffset + 2 + (3 * i)];
                        // With a fixed at 255, abs is exactly 1, so the rss*(1 - abs) terms drop
                        // out, rb / abs is just rb, and each curve takes its opaque-destination
                        // form.
                        a = 255;

                        double rb = r / 255.0;
                        double gb = g / 255.0;
                        double bb = b / 255.0;
                        double abs = (a > 0 ? a : 1) / 255.0;

                        if ((mask[maskOffset + i]) < 255)
                        {
                            as1 = (byte)((((as1) * (mask[maskOffset + i])) + (255)) >> 8);
                        }

                        #region Overlay
                        if ((2.0 * rss < ass))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else if ((8.0 * rb <= abs))
                        {
                            rb = rb * (ass + (1.0 - rb / abs) * (2.0 * rss - ass) * (3.0 - 8.0 * rb / abs)) + rss * (1 - abs) + rb * (1 - ass);
                        }
                        else
                        {
                            rb = rb * ass + (Math.Sqrt(rb / abs) * abs - rb) * (2.0 * rss - ass) + rss * (1 - abs) + rb * (1 - ass);
                        }

                        if ((2.0 * gss < ass))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else if ((8.0 * gb <= abs))
                        {
                            gb = gb * (ass + (1.0 - gb / abs) * (2.0 * gss - ass) * (3.0 - 8.0 * gb / abs)) + gss * (1 - abs) + gb * (1 - ass);
                        }
                        else
                        {
                            gb = gb * ass + (Math.Sqrt(gb / abs) * abs - gb) * (2.0 * gss - ass) + gss * (1 - abs) + gb * (1 - ass);
                        }

                        if ((2.0 * bss < ass))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else if ((8.0 * bb <= abs))
                        {
                            bb = bb * (ass + (1.0 - bb / abs) * (2.0 * bss - ass) * (3.0 - 8.0 * bb / abs)) + bss * (1 - abs) + bb * (1 - ass);
                        }
                        else
                        {
                            bb = bb * ass + (Math.Sqrt(bb / abs) * abs - bb) * (2.0 * bss - ass) + bss * (1 - abs) + bb * (1 - ass);
                        }

                        b = (byte)(bb * 255.0 + 0.5);
                        g = (byte)(gb * 255.0 + 0.5);
                        r = (byte)(rb * 255.0 + 0.5);
                        #endregion Overlay

                        // Only the three colour bytes are stored; source alpha affects the result
                        // solely through ass in the curve.
                        dest[destOffset + 0 + (3 * i)] = r;
                        dest[destOffset + 1 + (3 * i)] = g;
                        dest[destOffset + 2 + (3 * i)] = b;
                    }
                }
            }
        }
    }
}
