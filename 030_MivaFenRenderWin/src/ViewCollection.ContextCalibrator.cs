/*
 * Blends source pixels into a destination buffer in place, with a per-pixel coverage mask. Each
 * color channel goes through a three-case soft-light style formula, and the result alpha is the
 * union of source and destination alpha. The AttachEditor overloads cover packed ARGB int buffers
 * and 4-byte RGBA byte buffers, each taking either a per-pixel source buffer or one solid packed
 * ARGB color. CloneStore writes into a 3-byte RGB destination that it treats as opaque. Every
 * method walks queryID pixels from its given offsets, skips pixels whose coverage or scaled source
 * alpha is zero, and works only on its arguments, so calls need no particular order.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Each override takes a destination array and its start offset, a pixel count, a source, and a
    /// one-byte-per-pixel coverage mask with its own offset. Each writes its result back into the
    /// destination array.
    /// </summary>
    internal class DeviceService : ViewCollection
    {
        /// <summary>
        /// Blends int source pixels at containerHeader[valuesSet + i] into int destination pixels
        /// at reasonSet[wrapperSet + i], for i from 0 up to queryID. Both are packed with alpha in
        /// bits 24-31, then red, green and blue, and dataPosition[messageMap + i] is the coverage
        /// for pixel i. An index past the end of any array throws IndexOutOfRangeException partway
        /// through, and pixels already written stay changed.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            double gr, gg, gb, ga;
            double cr, cg, cb;
            int temp;
            for (int i = 0; i < queryID; ++i)
            {
                // Zero coverage leaves the destination pixel exactly as it was.
                if (dataPosition[messageMap + i] == 0) continue;

                // The source is unpacked with alpha in the top byte; & 0xff keeps each channel in
                // 0..255 even when the packed int is negative.
                sa = (byte)((containerHeader[valuesSet + i] >> 24) & 0xff);
                sr = (byte)((containerHeader[valuesSet + i] >> 16) & 0xff);
                sg = (byte)((containerHeader[valuesSet + i] >> 8) & 0xff);
                sb = (byte)((containerHeader[valuesSet + i]) & 0xff);
                // Each source channel times coverage is brought into 0..1 by dividing by 255 *
                // 255. For example, sr = 255 with coverage 128 gives 32640 / 65025 ≈ 0.502. The
                // color is not multiplied by source alpha here; alpha only enters through ga.
                cr = ((double)sr * dataPosition[messageMap + i]) / (255.0 * 255);
                cg = ((double)sg * dataPosition[messageMap + i]) / (255.0 * 255);
                cb = ((double)sb * dataPosition[messageMap + i]) / (255.0 * 255);
                ga = ((double)sa * dataPosition[messageMap + i]) / (255.0 * 255);

                // With ga at zero the source adds nothing, so the pixel is skipped before any
                // destination read. A zero source alpha therefore never reaches the blend
                // branches.
                if (ga <= 0) continue;
                a = (byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                r = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                g = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                b = (byte)(reasonSet[wrapperSet + i] & 0xff);
                // Destination channels become 0..1 fractions as read, without dividing by
                // destination alpha.
                gr = ((double)r) / 255;
                gg = ((double)g) / 255;
                gb = ((double)b) / 255;
                // A zero destination alpha is replaced by 1, so ra is at least 1/255 and the gr /
                // ra divisions below never divide by zero. For example, a = 0 gives ra ≈ 0.0039
                // and a = 255 gives ra = 1. Only ra sees this substitution; the alpha union
                // further down still uses the original a.
                temp = a != 0 ? (int)a : 1;
                int rt = temp & 0xff;
                double ra = (double)rt / 255;

                // This scales source alpha by coverage, for the result alpha only. (sa * m + 255)
                // >> 8 approximates sa * m / 255; for example, sa = 255 and m = 128 give 32895 >>
                // 8 = 128. At m = 255 the formula returns sa unchanged, so the step is skipped.
                // Overwriting sa is harmless because the next pixel reads its own source alpha
                // afresh.
                if (dataPosition[messageMap + i] < 255)
                {
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                // The formula is picked per channel. When 2 * cr < ga the first branch applies.
                // Otherwise 8 * gr <= ra picks the cubic-factor branch for dark destinations, and
                // the rest use the square-root branch. Every branch adds cr * (1 - ra), source
                // showing where the destination is transparent, and gr * (1 - ga), destination
                // showing where the source is. For example, cr = 0.2 and ga = 0.8 give 0.4 < 0.8,
                // so the first branch runs.
                if (2.0 * cr < ga)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else if (8.0 * gr <= ra)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga) * (3 - 8.0 * gr / ra)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else
                    gr = gr * ga + (Math.Sqrt(gr / ra) * (ra) - gr) * (2.0 * cr - ga) + cr * (1.0 - ra) + gr * (1.0 - ga);

                // Green uses the same three cases as red, chosen independently, so the channels
                // can land in different branches for one pixel.
                if (2.0 * cg < ga)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else if (8.0 * gg <= ra)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga) * (3 - 8.0 * gg / ra)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else
                    gg = gg * ga + (Math.Sqrt(gg / ra) * (ra) - gg) * (2.0 * cg - ga) + cg * (1.0 - ra) + gg * (1.0 - ga);

                // Blue uses the same three cases, chosen from cb and gb.
                if (2.0 * cb < ga)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else if (8.0 * gb <= ra)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga) * (3 - 8.0 * gb / ra)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else
                    gb = gb * ga + (Math.Sqrt(gb / ra) * (ra) - gb) * (2.0 * cb - ga) + cb * (1.0 - ra) + gb * (1.0 - ga);

                // Adding 0.5 before the byte cast rounds to nearest; gr = 0.5 gives 128.0, which
                // becomes 128.
                r = (byte)(gr * 255 + 0.5);
                g = (byte)(gg * 255 + 0.5);
                b = (byte)(gb * 255 + 0.5);
                // The result alpha is sa + a - sa * a / 255 with the same rounding trick. For
                // example, sa = 128 and a = 128 give 256 - (16639 >> 8) = 256 - 64 = 192. With sa
                // = a = 255 it gives 510 - 255 = 255.
                a = (byte)(sa + a - ((sa * a + 255) >> 8));
                // This repacks the pixel as ARGB. An alpha of 128 or more sets the int's sign bit,
                // which matches how channels are unpacked with >> and & 0xff.
                reasonSet[wrapperSet + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// This is the same blend with one solid source color: containerHeader is a packed ARGB
        /// value, and valuesSet holds coverage bytes from dataPosition.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            double gr, gg, gb, ga;
            double cr, cg, cb;
            int temp;
            // The solid color is unpacked once before the loop because it is the same for every
            // pixel.
            sa = (byte)((containerHeader >> 24) & 0xff);
            sr = (byte)((containerHeader >> 16) & 0xff);
            sg = (byte)((containerHeader >> 8) & 0xff);
            sb = (byte)((containerHeader) & 0xff);
            for (int i = 0; i < queryID; ++i)
            {
                if (valuesSet[dataPosition + i] == 0) continue;
                cr = ((double)sr * valuesSet[dataPosition + i]) / (255.0 * 255);
                cg = ((double)sg * valuesSet[dataPosition + i]) / (255.0 * 255);
                cb = ((double)sb * valuesSet[dataPosition + i]) / (255.0 * 255);
                ga = ((double)sa * valuesSet[dataPosition + i]) / (255.0 * 255);

                if (ga <= 0) continue;
                a = (byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                r = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                g = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                b = (byte)(reasonSet[wrapperSet + i] & 0xff);
                gr = ((double)r) / 255;
                gg = ((double)g) / 255;
                gb = ((double)b) / 255;
                temp = a != 0 ? (int)a : 1;
                int rt = temp & 0xff;
                double ra = (double)rt / 255;
                // ma is a per-pixel copy of sa, so coverage scaling does not build up. Scaling sa
                // in place would shrink the source alpha again for every later pixel in the loop.
                byte ma = sa;
                if (valuesSet[dataPosition + i] < 255)
                {
                    ma = (byte)((ma * valuesSet[dataPosition + i] + 255) >> 8);
                }
                if (2.0 * cr < ga)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else if (8.0 * gr <= ra)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga) * (3 - 8.0 * gr / ra)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else
                    gr = gr * ga + (Math.Sqrt(gr / ra) * (ra) - gr) * (2.0 * cr - ga) + cr * (1.0 - ra) + gr * (1.0 - ga);

                if (2.0 * cg < ga)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else if (8.0 * gg <= ra)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga) * (3 - 8.0 * gg / ra)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else
                    gg = gg * ga + (Math.Sqrt(gg / ra) * (ra) - gg) * (2.0 * cg - ga) + cg * (1.0 - ra) + gg * (1.0 - ga);

                if (2.0 * cb < ga)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else if (8.0 * gb <= ra)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga) * (3 - 8.0 * gb / ra)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else
                    gb = gb * ga + (Math.Sqrt(gb / ra) * (ra) - gb) * (2.0 * cb - ga) + cb * (1.0 - ra) + gb * (1.0 - ga);

                r = (byte)(gr * 255 + 0.5);
                g = (byte)(gg * 255 + 0.5);
                b = (byte)(gb * 255 + 0.5);
                a = (byte)(ma + a - ((ma * a + 255) >> 8));
                reasonSet[wrapperSet + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// In this byte-buffer variant, destination and source hold 4 bytes per pixel in red,
        /// green, blue, alpha order, so pixel i starts at offset + 4 * i. The mask still has one
        /// byte per pixel, at messageMap + i.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            double gr, gg, gb, ga;
            double cr, cg, cb;
            int temp;
            for (int i = 0; i < queryID; ++i)
            {
                if (dataPosition[messageMap + i] == 0) continue;
                // Source channels are read in R, G, B, A byte order, unlike the int variants where
                // alpha is the top byte.
                sr = containerHeader[valuesSet + 4 * i];
                sg = containerHeader[valuesSet + 4 * i + 1];
                sb = containerHeader[valuesSet + 4 * i + 2];
                sa = containerHeader[valuesSet + 4 * i + 3];
                cr = ((double)sr * dataPosition[messageMap + i]) / (255.0 * 255);
                cg = ((double)sg * dataPosition[messageMap + i]) / (255.0 * 255);
                cb = ((double)sb * dataPosition[messageMap + i]) / (255.0 * 255);
                ga = ((double)sa * dataPosition[messageMap + i]) / (255.0 * 255);

                if (ga <= 0) continue;
                // The destination pixel is read in the same 4-byte order; its alpha byte feeds ra
                // and the alpha union.
                r = reasonSet[wrapperSet + 4 * i];
                g = reasonSet[wrapperSet + 4 * i + 1];
                b = reasonSet[wrapperSet + 4 * i + 2];
                a = reasonSet[wrapperSet + 4 * i + 3];
                gr = ((double)r) / 255;
                gg = ((double)g) / 255;
                gb = ((double)b) / 255;
                temp = a != 0 ? (int)a : 1;
                int rt = temp & 0xff;
                double ra = (double)rt / 255;

                if (dataPosition[messageMap + i] < 255)
                {
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                if (2.0 * cr < ga)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else if (8.0 * gr <= ra)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga) * (3 - 8.0 * gr / ra)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else
                    gr = gr * ga + (Math.Sqrt(gr / ra) * (ra) - gr) * (2.0 * cr - ga) + cr * (1.0 - ra) + gr * (1.0 - ga);

                if (2.0 * cg < ga)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else if (8.0 * gg <= ra)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga) * (3 - 8.0 * gg / ra)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else
                    gg = gg * ga + (Math.Sqrt(gg / ra) * (ra) - gg) * (2.0 * cg - ga) + cg * (1.0 - ra) + gg * (1.0 - ga);

                if (2.0 * cb < ga)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else if (8.0 * gb <= ra)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga) * (3 - 8.0 * gb / ra)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else
                    gb = gb * ga + (Math.Sqrt(gb / ra) * (ra) - gb) * (2.0 * cb - ga) + cb * (1.0 - ra) + gb * (1.0 - ga);

                r = (byte)(gr * 255 + 0.5);
                g = (byte)(gg * 255 + 0.5);
                b = (byte)(gb * 255 + 0.5);
                a = (byte)(sa + a - ((sa * a + 255) >> 8));
                // Channels are written back in the order they were read, so the buffer keeps its
                // R, G, B, A layout.
                reasonSet[wrapperSet + 4 * i] = r;
                reasonSet[wrapperSet + 4 * i + 1] = g;
                reasonSet[wrapperSet + 4 * i + 2] = b;
                reasonSet[wrapperSet + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// This writes to a 4-byte RGBA destination from one solid color. The color arrives as a
        /// packed int with alpha in the top byte, even though the buffer stores alpha as the last
        /// byte of each pixel.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            double gr, gg, gb, ga;
            double cr, cg, cb;
            int temp;
            // The packed color is unpacked once outside the loop, so its channels must not be
            // changed inside it.
            sa = (byte)((containerHeader >> 24) & 0xff);
            sr = (byte)((containerHeader >> 16) & 0xff);
            sg = (byte)((containerHeader >> 8) & 0xff);
            sb = (byte)((containerHeader) & 0xff);
            for (int i = 0; i < queryID; ++i)
            {
                if (valuesSet[dataPosition + i] == 0) continue;
                cr = ((double)sr * valuesSet[dataPosition + i]) / (255.0 * 255);
                cg = ((double)sg * valuesSet[dataPosition + i]) / (255.0 * 255);
                cb = ((double)sb * valuesSet[dataPosition + i]) / (255.0 * 255);
                ga = ((double)sa * valuesSet[dataPosition + i]) / (255.0 * 255);

                if (ga <= 0) continue;
                r = reasonSet[wrapperSet + 4 * i];
                g = reasonSet[wrapperSet + 4 * i + 1];
                b = reasonSet[wrapperSet + 4 * i + 2];
                a = reasonSet[wrapperSet + 4 * i + 3];
                gr = ((double)r) / 255;
                gg = ((double)g) / 255;
                gb = ((double)b) / 255;
                temp = a != 0 ? (int)a : 1;
                int rt = temp & 0xff;
                double ra = (double)rt / 255;

                // As in the int solid-color overload, the copy keeps sa fixed across pixels while
                // each pixel's coverage scales only ma.
                byte ma = sa;
                if (valuesSet[dataPosition + i] < 255)
                {
                    ma = (byte)((ma * valuesSet[dataPosition + i] + 255) >> 8);
                }
                if (2.0 * cr < ga)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else if (8.0 * gr <= ra)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga) * (3 - 8.0 * gr / ra)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else
                    gr = gr * ga + (Math.Sqrt(gr / ra) * (ra) - gr) * (2.0 * cr - ga) + cr * (1.0 - ra) + gr * (1.0 - ga);

                if (2.0 * cg < ga)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else if (8.0 * gg <= ra)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga) * (3 - 8.0 * gg / ra)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else
                    gg = gg * ga + (Math.Sqrt(gg / ra) * (ra) - gg) * (2.0 * cg - ga) + cg * (1.0 - ra) + gg * (1.0 - ga);

                if (2.0 * cb < ga)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else if (8.0 * gb <= ra)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga) * (3 - 8.0 * gb / ra)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else
                    gb = gb * ga + (Math.Sqrt(gb / ra) * (ra) - gb) * (2.0 * cb - ga) + cb * (1.0 - ra) + gb * (1.0 - ga);

                r = (byte)(gr * 255 + 0.5);
                g = (byte)(gg * 255 + 0.5);
                b = (byte)(gb * 255 + 0.5);
                a = (byte)((ma + a - ((ma * a + 255) >> 8)));
                reasonSet[wrapperSet + 4 * i] = r;
                reasonSet[wrapperSet + 4 * i + 1] = g;
                reasonSet[wrapperSet + 4 * i + 2] = b;
                reasonSet[wrapperSet + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels into a 3-byte RGB destination with no alpha. Pixel i
        /// starts at wrapperSet + 3 * i in reasonSet and at valuesSet + 4 * i in containerHeader.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            // k fixes the destination alpha at 255 for every pixel. That makes ra exactly 1, so
            // the cr * (1 - ra) terms below drop to zero.
            byte k = 255, r, g, b;
            byte sr, sg, sb, sa;
            double gr, gg, gb, ga;
            double cr, cg, cb;
            int temp;
            for (int i = 0; i < queryID; ++i)
            {
                if (dataPosition[messageMap + i] == 0) continue;
                sr = containerHeader[valuesSet + 4 * i];
                sg = containerHeader[valuesSet + 4 * i + 1];
                sb = containerHeader[valuesSet + 4 * i + 2];
                sa = containerHeader[valuesSet + 4 * i + 3];
                cr = ((double)sr * dataPosition[messageMap + i]) / (255.0 * 255);
                cg = ((double)sg * dataPosition[messageMap + i]) / (255.0 * 255);
                cb = ((double)sb * dataPosition[messageMap + i]) / (255.0 * 255);
                ga = ((double)sa * dataPosition[messageMap + i]) / (255.0 * 255);

                if (ga <= 0) continue;
                // Three bytes per destination pixel; there is no fourth byte to read as alpha.
                r = reasonSet[wrapperSet + 3 * i];
                g = reasonSet[wrapperSet + 3 * i + 1];
                b = reasonSet[wrapperSet + 3 * i + 2];
                gr = ((double)r) / 255;
                gg = ((double)g) / 255;
                gb = ((double)b) / 255;
                // Since k is 255, temp is always 255 and ra is 1.0, so gr / ra is gr itself.
                temp = k != 0 ? (int)k : 1;
                int rt = temp & 0xff;
                double ra = (double)rt / 255;

                if (dataPosition[messageMap + i] < 255)
                {
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                // The same three-case formula as the 4-byte variants, with ra = 1. For example,
                // with gr = 0.1, 8 * gr = 0.8 <= 1 selects the cubic-factor branch whenever 2 * cr
                // >= ga.
                if (2.0 * cr < ga)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else if (8.0 * gr <= ra)
                    gr = gr * (ga + (1.0 - gr / ra) * (2.0 * cr - ga) * (3 - 8.0 * gr / ra)) + cr * (1.0 - ra) + gr * (1.0 - ga);
                else
                    gr = gr * ga + (Math.Sqrt(gr / ra) * (ra) - gr) * (2.0 * cr - ga) + cr * (1.0 - ra) + gr * (1.0 - ga);

                if (2.0 * cg < ga)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else if (8.0 * gg <= ra)
                    gg = gg * (ga + (1.0 - gg / ra) * (2.0 * cg - ga) * (3 - 8.0 * gg / ra)) + cg * (1.0 - ra) + gg * (1.0 - ga);
                else
                    gg = gg * ga + (Math.Sqrt(gg / ra) * (ra) - gg) * (2.0 * cg - ga) + cg * (1.0 - ra) + gg * (1.0 - ga);

                if (2.0 * cb < ga)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else if (8.0 * gb <= ra)
                    gb = gb * (ga + (1.0 - gb / ra) * (2.0 * cb - ga) * (3 - 8.0 * gb / ra)) + cb * (1.0 - ra) + gb * (1.0 - ga);
                else
                    gb = gb * ga + (Math.Sqrt(gb / ra) * (ra) - gb) * (2.0 * cb - ga) + cb * (1.0 - ra) + gb * (1.0 - ga);

                r = (byte)(gr * 255 + 0.5);
                g = (byte)(gg * 255 + 0.5);
                b = (byte)(gb * 255 + 0.5);
                // Only the three color bytes are written; the destination has no alpha to update.
                reasonSet[wrapperSet + 3 * i] = r;
                reasonSet[wrapperSet + 3 * i + 1] = g;
                reasonSet[wrapperSet + 3 * i + 2] = b;
            }
        }
    }
}
