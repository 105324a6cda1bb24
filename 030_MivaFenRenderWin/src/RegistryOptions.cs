/*
 * Composites source pixels onto a destination with a difference-style blend. It has overloads for
 * packed int pixels and for four-byte pixels, each taking either a source span or one packed
 * colour. Per pixel it skips zero coverage, scales the source by partial coverage and skips a zero
 * scaled alpha. It then blends the unmultiplied channels of both sides, weighting each by the
 * other side's alpha, and writes the result in place.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has no fields. Unlike the screen variants, no override here premultiplies either side before
    /// blending.
    /// </summary>
    class RegistryOptions : MemoryToken
    {
        /// <summary>
        /// Packed int spans use alpha in bits 24-31, then b, g and r down to bits 0-7, for both
        /// reading and writing.
        /// </summary>
        internal override void CloseOutline(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    sb = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    sr = (byte)((src[srcOffset + i]) & 0xff);

                    // Partial coverage scales all four source channels by coverage / 256, rounding
                    // up. Example: sa 255 at coverage 64 gives (16320 + 255) >> 8 = 64.
                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    // Only a source pixel with alpha left after coverage scaling changes dst.
                    if (sa > 0)
                    {
                        ga = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                        gb = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                        gg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                        gr = (byte)((dst[dstOffset + i]) & 0xff);

                        //difference blend: Cs + Cd - 2 · min(Cs · ad, Cd · as)
                        gb = (byte)(sb + gb - (((2 * Math.Min(sb * ga, gb * sa)) + 255) >> 8));
                        // Example for the blue line above, with both alphas 255, sb 200 and gb
                        // 100: the min is 25500, (51000 + 255) >> 8 = 200, so the result is 200 +
                        // 100 - 200 = 100, the distance between the two values.
                        gg = (byte)(sg + gg - (((2 * Math.Min(sg * ga, gg * sa)) + 255) >> 8));
                        gr = (byte)(sr + gr - (((2 * Math.Min(sr * ga, gr * sa)) + 255) >> 8));
                        // The colour lines above read the old ga, so this line must stay after
                        // them because it replaces ga.
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + i] = (ga << 24) + (gb << 16) + (gg << 8) + gr;
                    }
                }
            }
        }

        /// <summary>
        /// The same blend, using one packed colour for all count pixels. It is unpacked on every
        /// pixel because coverage scaling overwrites the unpacked channels.
        /// </summary>
        internal override void CloseOutline(int[] dst, int dstOffset, int count, int src, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src >> 24) & 0xff);
                    sb = (byte)((src >> 16) & 0xff);
                    sg = (byte)((src >> 8) & 0xff);
                    sr = (byte)((src) & 0xff);

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        ga = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                        gb = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                        gg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                        gr = (byte)((dst[dstOffset + i]) & 0xff);

                        //difference blend: Cs + Cd - 2 · min(Cs · ad, Cd · as)
                        gb = (byte)(sb + gb - (((2 * Math.Min(sb * ga, gb * sa)) + 255) >> 8));
                        gg = (byte)(sg + gg - (((2 * Math.Min(sg * ga, gg * sa)) + 255) >> 8));
                        gr = (byte)(sr + gr - (((2 * Math.Min(sr * ga, gr * sa)) + 255) >> 8));
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + i] = (ga << 24) + (gb << 16) + (gg << 8) + gr;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte variant: pixel i starts at offset + 4 * i with r, g, b, a at bytes 0 to 3 in
        /// both arrays, and coverage advances one byte per pixel.
        /// </summary>
        internal override void CloseOutline(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = src[srcOffset + 4 * i + 3];
                    sb = src[srcOffset + 4 * i + 2];
                    sg = src[srcOffset + 4 * i + 1];
                    sr = src[srcOffset + 4 * i];

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        // The destination alpha read here weights the source channels in the min
                        // terms below.
                        gb = dst[dstOffset + 4 * i + 2];
                        gg = dst[dstOffset + 4 * i + 1];
                        gr = dst[dstOffset + 4 * i];
                        ga = dst[dstOffset + 4 * i + 3];

                        //difference blend: Cs + Cd - 2 · min(Cs · ad, Cd · as)
                        gb = (byte)(sb + gb - (((2 * Math.Min(sb * ga, gb * sa)) + 255) >> 8));
                        gg = (byte)(sg + gg - (((2 * Math.Min(sg * ga, gg * sa)) + 255) >> 8));
                        gr = (byte)(sr + gr - (((2 * Math.Min(sr * ga, gr * sa)) + 255) >> 8));
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + 4 * i + 2] = gb;
                        dst[dstOffset + 4 * i + 1] = gg;
                        dst[dstOffset + 4 * i] = gr;
                        dst[dstOffset + 4 * i + 3] = ga;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour source written to a four-byte destination. The colour is split with alpha
        /// in bits 24-31, and result bytes are stored at offsets 0 to 3 of each pixel.
        /// </summary>
        internal override void CloseOutline(byte[] dst, int dstOffset, int count, int src, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src >> 24) & 0xff);
                    sb = (byte)((src >> 16) & 0xff);
                    sg = (byte)((src >> 8) & 0xff);
                    sr = (byte)((src) & 0xff);

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        gb = dst[dstOffset + 4 * i + 2];
                        gg = dst[dstOffset + 4 * i + 1];
                        gr = dst[dstOffset + 4 * i];
                        ga = dst[dstOffset + 4 * i + 3];

                        //difference blend: Cs + Cd - 2 · min(Cs · ad, Cd · as)
                        gb = (byte)(sr + gb - (((2 * Math.Min(sr * ga, gb * sa)) + 255) >> 8));
                        gg = (byte)(sg + gg - (((2 * Math.Min(sg * ga, gg * sa)) + 255) >> 8));
                        gr = (byte)(sb + gr - (((2 * Math.Min(sb * ga, gr * sa)) + 255) >> 8));
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + 4 * i + 2] = gb;
                        dst[dstOffset + 4 * i + 1] = gg;
                        dst[dstOffset + 4 * i] = gr;
                        dst[dstOffset + 4 * i + 3] = ga;
                    }
                }
            }
        }
    }
}
