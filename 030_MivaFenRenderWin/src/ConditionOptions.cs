/*
 * Blends source pixels into a destination buffer with the premultiplied soft-light formula,
 * weighting each pixel by a coverage byte from a mask. The SplitReference overloads cover
 * ARGB-packed int destinations and four-byte RGBA byte destinations. Each is fed either by a
 * source buffer walked in step with the destination or by one packed ARGB color used for every
 * pixel. IncreaseXmlFile blends an RGBA byte source into a three-byte RGB destination that it
 * treats as opaque. Every method takes the same per-pixel path: skip the pixel when coverage or
 * covered source alpha is zero, convert to doubles in 0..1, pick one of three branches per color
 * channel, round back to bytes and write the pixel in place.
 */
using System;





using System.Drawing.Imaging;

using System.Drawing.Drawing2D;

using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides of TemplateScope for the soft-light mode; the class declares no fields, so each
    /// call works only on the arrays it is given.
    /// </summary>
    internal class ConditionOptions : TemplateScope
    {
        public ConditionOptions() { }

        /// <summary>
        /// Blends count pixels of an ARGB-packed int source into an ARGB-packed int destination.
        /// Source, destination and mask are all indexed by the same i from their own offsets, with
        /// one mask byte per pixel.
        /// </summary>
        internal override void SplitReference(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, r, g, b;

            byte rs, gs, bs;

            byte alpha;

            int i;

            for (i = 0; i < count; i++)
            {

                // A zero mask byte leaves the destination pixel exactly as it was and skips all
                // arithmetic for it.
                if (mask[maskOffset + i] != 0)
                {

                    // Alpha sits in the top byte of the packed int, with red, green and blue in
                    // the three bytes below it.
                    alpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);

                    rs = (byte)((source[sourceOffset + i] >> 16) & 0xff);

                    gs = (byte)((source[sourceOffset + i] >> 8) & 0xff);

                    bs = (byte)(source[sourceOffset + i] & 0xff);

                    // Each channel is multiplied by coverage and divided by 255 twice, giving 0..1
                    // with the mask already applied. For example, red 255 with mask 128 gives 255
                    // * 128 / 65025, about 0.502.
                    double fsrc = ((double)rs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsg = ((double)gs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsb = ((double)bs * mask[maskOffset + i]) / (255.0 * 255.0);

                    // fsa is source alpha times coverage and plays the role of Sa in the formula.
                    // The color terms above are not multiplied by alpha here, so the formula uses
                    // them directly as premultiplied Sca values.
                    double fsa = ((double)alpha * mask[maskOffset + i]) / (255.0 * 255.0);



                    // A covered source alpha of zero means the source contributes nothing, so the
                    // destination pixel is left untouched.
                    if (fsa > 0)

                    {

                        // The destination uses the same ARGB layout as the source and is read from
                        // the slot it is later written back to.
                        a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);

                        r = (byte)((destination[destinationOffset + i] >> 16) & 0xff);

                        g = (byte)((destination[destinationOffset + i] >> 8) & 0xff);

                        b = (byte)(destination[destinationOffset + i] & 0xff);

                        double fdr = (double)r / 255;

                        double fdg = (double)g / 255;

                        double fdb = (double)b / 255;

                        // A zero destination alpha is replaced by 1/255 so the Dca / Da divisions
                        // below never divide by zero. The color values are not changed by this.
                        double fda = (a != 0 ? (double)a : 1) / 255;



                        // The byte alpha is scaled by coverage only to build the output alpha.
                        // Here (x + 255) >> 8 stands in for division by 255; for example, alpha
                        // 200 and mask 128 give (25600 + 255) >> 8 = 100. At mask 255 the result
                        // would equal alpha anyway, since (255 * 255 + 255) >> 8 = 255, so that
                        // case skips the step.
                        if (mask[maskOffset + i] < 255)

                        {

                            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);

                        }



                        // Each channel picks one of three branches. The first applies when the
                        // source is under half its alpha (2 * Sca < Sa). The second applies when
                        // the destination is at most a quarter of its alpha (8 * Dca <= Da). The
                        // third covers all other cases. Every branch adds Sca * (1 - Da) + Dca *
                        // (1 - Sa) for the parts where only one layer is present.
                        if (2 * fsrc < fsa)

                        {

                            // Here (2 * Sca - Sa) is negative, so the destination is darkened in
                            // proportion to (1 - Dca / Da); a destination already at its full
                            // alpha is not darkened at all.
                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else if (8 * fdr <= fda)

                        {

                            // For dark destinations the lift is stretched by (3 - 8 * Dca / Da),
                            // which is 3 at Dca = 0 and falls to 1 at Dca = Da / 4, where it meets
                            // the third branch.
                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa) * (3 - 8 * fdr / fda)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else

                        {

                            // Brighter destinations are lifted by sqrt(Dca / Da) * Da - Dca. For
                            // example, Dca 0.64 with Da 1 gives 0.8 - 0.64 = 0.16, which is then
                            // multiplied by (2 * Sca - Sa).
                            fdr = fdr * fsa + (Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsrc - fsa) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }



                        // Green and blue repeat the same test independently, so the three channels
                        // of one pixel can each take a different branch.
                        if (2 * fsg < fsa)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else if (8 * fdg <= fda)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else

                        {

                            fdg = fdg * fsa + (Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }



                        if (2 * fsb < fsa)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else if (8 * fdb <= fda)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else

                        {

                            fdb = fdb * fsa + (Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }



                        // Channels are scaled back to 0..255 and rounded by adding 0.5 before the
                        // truncating cast; for example, 0.5 becomes 127.5 + 0.5 = 128.
                        r = (byte)((fdr * 255.0) + 0.5);

                        g = (byte)((fdg * 255.0) + 0.5);

                        b = (byte)((fdb * 255.0) + 0.5);



                        // Output alpha is the byte form of Sa + Da - Sa * Da, again dividing by
                        // 255 with + 255 >> 8. For example, covered alpha 100 over destination
                        // alpha 128 gives 228 - ((12800 + 255) >> 8) = 228 - 50 = 178.
                        a = (byte)(alpha + a - ((alpha * a + 255) >> 8));



                        // The pixel is repacked as ARGB; a top byte of 128 or more makes the int
                        // negative, which only reflects the packed bits.
                        destination[destinationOffset + i] = (a << 24) | (r << 16) | (g << 8) | b;

                    }

                }

            }

        }



        /// <summary>
        /// Same blend as the array overload, but every pixel uses one packed ARGB color, and only
        /// the mask byte varies per pixel.
        /// </summary>
        internal override void SplitReference(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, r, g, b;

            byte colorAlpha, rs, gs, bs;

            byte alpha;

            int i;



            // The color is split into bytes once, before the loop, instead of once per pixel.
            colorAlpha = (byte)((color >> 24) & 0xff);

            rs = (byte)((color >> 16) & 0xff);

            gs = (byte)((color >> 8) & 0xff);

            bs = (byte)(color & 0xff);



            for (i = 0; i < count; i++)

            {

                if (mask[maskOffset + i] != 0)

                {

                    // alpha must be restored from colorAlpha on every pass because the coverage
                    // scaling below overwrites it. Without this reset, each later pixel would
                    // start from an already reduced alpha.
                    alpha = colorAlpha;

                    double fsrc = ((double)rs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsg = ((double)gs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsb = ((double)bs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsa = ((double)alpha * mask[maskOffset + i]) / (255.0 * 255.0);



                    // A color with zero alpha makes fsa zero for every pixel, so the whole call
                    // then leaves the destination unchanged.
                    if (fsa > 0)

                    {

                        a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);

                        r = (byte)((destination[destinationOffset + i] >> 16) & 0xff);

                        g = (byte)((destination[destinationOffset + i] >> 8) & 0xff);

                        b = (byte)(destination[destinationOffset + i] & 0xff);

                        double fdr = (double)r / 255;

                        double fdg = (double)g / 255;

                        double fdb = (double)b / 255;

                        double fda = (a != 0 ? (double)a : 1) / 255;



                        if (mask[maskOffset + i] < 255)

                        {

                            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);

                        }



                        // The channel branches match the source-array overload; only the Sca
                        // values differ, coming from the fixed color scaled by each pixel's
                        // coverage.
                        if (2 * fsrc < fsa)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else if (8 * fdr <= fda)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa) * (3 - 8 * fdr / fda)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else

                        {

                            fdr = fdr * fsa + (Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsrc - fsa) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }



                        if (2 * fsg < fsa)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else if (8 * fdg <= fda)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else

                        {

                            fdg = fdg * fsa + (Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }



                        if (2 * fsb < fsa)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else if (8 * fdb <= fda)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else

                        {

                            fdb = fdb * fsa + (Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }



                        r = (byte)((fdr * 255.0) + 0.5);

                        g = (byte)((fdg * 255.0) + 0.5);

                        b = (byte)((fdb * 255.0) + 0.5);



                        // The output alpha combines the coverage-scaled color alpha with the
                        // destination alpha, just as the array version does.
                        a = (byte)(alpha + a - ((alpha * a + 255) >> 8));



                        destination[destinationOffset + i] = (a << 24) | (r << 16) | (g << 8) | b;

                    }

                }

            }

        }



        /// <summary>
        /// Byte-array version in which source and destination hold four bytes per pixel in R, G, B,
        /// A order. Pixel i therefore starts at offset + 4 * i, while the mask still has one byte
        /// per pixel at maskOffset + i.
        /// </summary>
        internal override void SplitReference(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, r, g, b;

            byte rs, gs, bs;

            byte alpha;

            int i;



            for (i = 0; i < count; i++)

            {

                if (mask[maskOffset + i] != 0)

                {

                    // In this layout alpha is the last byte of each group, not the high byte it
                    // occupies in the int overloads.
                    rs = source[sourceOffset + 4 * i];

                    gs = source[sourceOffset + 4 * i + 1];

                    bs = source[sourceOffset + 4 * i + 2];

                    alpha = source[sourceOffset + 4 * i + 3];

                    double fsrc = ((double)rs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsg = ((double)gs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsb = ((double)bs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsa = ((double)alpha * mask[maskOffset + i]) / (255.0 * 255.0);



                    // A pixel that fails this test or the mask test keeps all four destination
                    // bytes.
                    if (fsa > 0)

                    {

                        // Destination channels are read in place and overwritten with the blended
                        // result once all three channels and the alpha are computed.
                        r = destination[destinationOffset + 4 * i];

                        g = destination[destinationOffset + 4 * i + 1];

                        b = destination[destinationOffset + 4 * i + 2];

                        a = destination[destinationOffset + 4 * i + 3];

                        double fdr = (double)r / 255;

                        double fdg = (double)g / 255;

                        double fdb = (double)b / 255;

                        double fda = (a != 0 ? (double)a : 1) / 255;



                        if (mask[maskOffset + i] < 255)

                        {

                            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);

                        }



                        if (2 * fsrc < fsa)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else if (8 * fdr <= fda)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa) * (3 - 8 * fdr / fda)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else

                        {

                            fdr = fdr * fsa + (Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsrc - fsa) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }



                        if (2 * fsg < fsa)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else if (8 * fdg <= fda)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else

                        {

                            fdg = fdg * fsa + (Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }



                        if (2 * fsb < fsa)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else if (8 * fdb <= fda)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else

                        {

                            fdb = fdb * fsa + (Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }



                        r = (byte)((fdr * 255.0) + 0.5);

                        g = (byte)((fdg * 255.0) + 0.5);

                        b = (byte)((fdb * 255.0) + 0.5);



                        a = (byte)(alpha + a - ((alpha * a + 255) >> 8));



                        // The result is written back in the same R, G, B, A order it was read in.
                        destination[destinationOffset + 4 * i] = r;

                        destination[destinationOffset + 4 * i + 1] = g;

                        destination[destinationOffset + 4 * i + 2] = b;

                        destination[destinationOffset + 4 * i + 3] = a;

                    }

                }

            }

        }



        /// <summary>
        /// Single-color version for the four-byte RGBA destination. The packed int is read as ARGB
        /// with alpha in the high byte, but each pixel is written in R, G, B, A byte order.
        /// </summary>
        internal override void SplitReference(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, r, g, b;

            byte colorAlpha, rs, gs, bs;

            byte alpha;

            int i;



            colorAlpha = (byte)((color >> 24) & 0xff);

            rs = (byte)((color >> 16) & 0xff);

            gs = (byte)((color >> 8) & 0xff);

            bs = (byte)(color & 0xff);



            for (i = 0; i < count; i++)

            {

                if (mask[maskOffset + i] != 0)

                {

                    // Restoring alpha here keeps one pixel's coverage scaling from carrying into
                    // the next pixel.
                    alpha = colorAlpha;

                    double fsrc = ((double)rs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsg = ((double)gs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsb = ((double)bs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsa = ((double)alpha * mask[maskOffset + i]) / (255.0 * 255.0);



                    // As in the other overloads, a zero covered alpha skips the pixel.
                    if (fsa > 0)

                    {

                        r = destination[destinationOffset + 4 * i];

                        g = destination[destinationOffset + 4 * i + 1];

                        b = destination[destinationOffset + 4 * i + 2];

                        a = destination[destinationOffset + 4 * i + 3];

                        double fdr = (double)r / 255;

                        double fdg = (double)g / 255;

                        double fdb = (double)b / 255;

                        double fda = (a != 0 ? (double)a : 1) / 255;



                        if (mask[maskOffset + i] < 255)

                        {

                            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);

                        }



                        if (2 * fsrc < fsa)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else if (8 * fdr <= fda)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa) * (3 - 8 * fdr / fda)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else

                        {

                            fdr = fdr * fsa + (Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsrc - fsa) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }



                        if (2 * fsg < fsa)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else if (8 * fdg <= fda)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else

                        {

                            fdg = fdg * fsa + (Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }



                        if (2 * fsb < fsa)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else if (8 * fdb <= fda)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else

                        {

                            fdb = fdb * fsa + (Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }



                        r = (byte)((fdr * 255.0) + 0.5);

                        g = (byte)((fdg * 255.0) + 0.5);

                        b = (byte)((fdb * 255.0) + 0.5);



                        a = (byte)(alpha + a - ((alpha * a + 255) >> 8));



                        destination[destinationOffset + 4 * i] = r;

                        destination[destinationOffset + 4 * i + 1] = g;

                        destination[destinationOffset + 4 * i + 2] = b;

                        destination[destinationOffset + 4 * i + 3] = a;

                    }

                }

            }

        }



        /// <summary>
        /// Blends a four-byte RGBA byte source into a destination with three bytes per pixel (R, G,
        /// B) and no alpha. The source advances 4 * i per pixel and the destination advances 3 * i.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a, r, g, b;

            byte rs, gs, bs;

            byte alpha;

            int i;

            for (i = 0; i < count; i++)

            {

                if (mask[maskOffset + i] != 0)

                {

                    // The source is read as R, G, B, A, just as in the RGBA byte overload.
                    rs = source[sourceOffset + 4 * i];

                    gs = source[sourceOffset + 4 * i + 1];

                    bs = source[sourceOffset + 4 * i + 2];

                    alpha = source[sourceOffset + 4 * i + 3];

                    double fsrc = ((double)rs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsg = ((double)gs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsb = ((double)bs * mask[maskOffset + i]) / (255.0 * 255.0);

                    double fsa = ((double)alpha * mask[maskOffset + i]) / (255.0 * 255.0);

                    if (fsa > 0)

                    {

                        r = destination[destinationOffset + 3 * i];

                        g = destination[destinationOffset + 3 * i + 1];

                        b = destination[destinationOffset + 3 * i + 2];

                        // The destination is taken as fully opaque: a = 255 makes Da exactly 1, so
                        // Sca * (1 - Da) drops out and dividing by Da changes nothing.
                        a = 255;

                        double fdr = (double)r / 255;

                        double fdg = (double)g / 255;

                        double fdb = (double)b / 255;

                        double fda = (a != 0 ? (double)a : 1) / 255;

                        if (mask[maskOffset + i] < 255)

                        {

                            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);

                        }

                        // With Da = 1 the branch tests reduce to comparing the source with half
                        // its alpha and the destination value with 0.25.
                        if (2 * fsrc < fsa)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else if (8 * fdr <= fda)

                        {

                            fdr = fdr * (fsa + (1 - fdr / fda) * (2 * fsrc - fsa) * (3 - 8 * fdr / fda)) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        else

                        {

                            fdr = fdr * fsa + (Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsrc - fsa) + fsrc * (1 - fda) + fdr * (1 - fsa);

                        }

                        if (2 * fsg < fsa)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else if (8 * fdg <= fda)

                        {

                            fdg = fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        else

                        {

                            fdg = fdg * fsa + (Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa);

                        }

                        if (2 * fsb < fsa)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else if (8 * fdb <= fda)

                        {

                            fdb = fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        else

                        {

                            fdb = fdb * fsa + (Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa);

                        }

                        // Channels are rounded back to bytes in the same way as in the other
                        // overloads.
                        r = (byte)((fdr * 255.0) + 0.5);

                        g = (byte)((fdg * 255.0) + 0.5);

                        b = (byte)((fdb * 255.0) + 0.5);

                        // Only the three color bytes are written back, so this destination carries
                        // no alpha.
                        destination[destinationOffset + 3 * i] = r;

                        destination[destinationOffset + 3 * i + 1] = g;

                        destination[destinationOffset + 3 * i + 2] = b;

                    }

                }

            }

        }

    }

}
