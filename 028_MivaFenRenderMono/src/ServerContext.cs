/*
 * Blends source pixels into a destination buffer under a per-pixel coverage mask, and converts PDF
 * number arrays into plain numeric arrays. ServerContext overrides DeviceAttribute with eight
 * overloads grouped by destination layout. DisposeFunction handles four-channel pixels, either
 * packed ARGB ints or RGBA byte quadruples. DisconnectConfig handles three-byte RGB destinations
 * treated as opaque, and TestAddin handles one-byte destinations fed by a two-byte value/alpha
 * source. Each layout has one overload that reads a source buffer and one that blends a single
 * packed color into every masked pixel. Every loop runs the same steps: skip a zero mask, scale
 * the source by the mask, skip a zero alpha, apply the premultiplied hard-light formula, then
 * write back.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono;

/// <summary>
/// Each overload walks count pixels from the given offsets, with destination, source and mask
/// advancing together. The mask is always one byte per pixel, whatever the pixel width. All three
/// buffers must hold count pixels past their offsets, because only the runtime's array bounds
/// checks guard them.
/// </summary>
internal class ServerContext : DeviceAttribute {
    /// <summary>
    /// Packed-int variant: source and destination hold one ARGB pixel per int, with alpha in the
    /// top byte and blue in the low byte.
    /// </summary>
    internal override void DisposeFunction(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
        byte r0;
        byte g0;
        byte b0;
        byte a0;
        byte pr;
        byte pg;
        byte pb;
        byte pa;
        // Each iteration reads and writes only pixel i, so pixels are independent of each other.
        for (int i = 0; i < count; i++) {

            // A zero mask byte leaves the destination pixel untouched.
            if (mask[maskOffset + i] != 0) {
                pa = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                pr = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                pg = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                pb = (byte)(source[sourceOffset + i] & 0xff);

                // Partial coverage scales all four source channels by the mask, so colour stays
                // consistent with the reduced alpha. (p*m+255)>>8 approximates p*m/255; for
                // example pa=200 and m=128 give (25600+255)>>8 = 100. A mask of 255 skips the
                // scaling and uses the source as is.
                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                    pg = (byte)((pg * mask[maskOffset + i] + 0xff) >> 8);
                    pb = (byte)((pb * mask[maskOffset + i] + 0xff) >> 8);
                }
                // A source that is fully transparent after masking would contribute nothing, so
                // the destination is not even read.
                if (pa == 0)
                    continue;

                a0 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                r0 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                g0 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                b0 = (byte)(destination[destinationOffset + i] & 0xff);



                // r0_inv is 255 minus destination alpha and pr_inv is 255 minus source alpha. They
                // weight the part of each layer that the other layer does not cover.
                byte r0_inv = (byte)(0xff - a0);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * a0;
                // Hard-light blend in premultiplied form, branching on the source channel. If 2*pr
                // < pa the result is 2*pr*r0 plus the uncovered terms; otherwise it is pa*a0 -
                // 2*(a0-r0)*(pa-pr) plus the same terms, plus 255 for rounding. The >>8 divides by
                // 256 as an approximation of 255. With both alphas at 255: r0=200 and pr=64 take
                // the first branch, giving 25600>>8 = 100; r0=100 and pr=192 take the second,
                // giving (65025-19530+255)>>8 = 178.
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (a0 - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);

                g0 = (byte)((((2 * pg < pa) ? 2 * pg * g0 + pg * r0_inv + g0 * pr_inv : pa_a0 - 2 * (a0 - g0) * (pa - pg) + pg * r0_inv + g0 * pr_inv + 255)) >> 8);

                b0 = (byte)((((2 * pb < pa) ? 2 * pb * b0 + pb * r0_inv + b0 * pr_inv : pa_a0 - 2 * (a0 - b0) * (pa - pb) + pb * r0_inv + b0 * pr_inv + 255)) >> 8);

                // Alpha is updated only after the three colour channels, because their formulas
                // need the old destination alpha. The result is the union pa + a0 - pa*a0/255; for
                // example 128 and 128 give 256 - ((16384+255)>>8) = 192.
                a0 = (byte)(pa + a0 - ((pa * a0 + 255) >> 8));


                // a0 << 24 is negative for alphas of 128 and above, but the int sum still carries
                // the right bit pattern because the four terms occupy separate bytes.
                destination[destinationOffset + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
            }
        }
    }

    /// <summary>
    /// Same blend, with one packed ARGB color as the source for every pixel. The color is unpacked
    /// again for each masked pixel because the mask scaling overwrites the channel variables.
    /// </summary>
    internal override void DisposeFunction(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
        byte r0;
        byte g0;
        byte b0;
        byte a0;
        byte pr;
        byte pg;
        byte pb;
        byte pa;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pa = (byte)((color >> 24) & 0xff);
                pr = (byte)((color >> 16) & 0xff);
                pg = (byte)((color >> 8) & 0xff);
                pb = (byte)(color & 0xff);

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                    pg = (byte)((pg * mask[maskOffset + i] + 0xff) >> 8);
                    pb = (byte)((pb * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                a0 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                r0 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                g0 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                b0 = (byte)(destination[destinationOffset + i] & 0xff);



                byte r0_inv = (byte)(0xff - a0);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * a0;
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (a0 - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);

                g0 = (byte)((((2 * pg < pa) ? 2 * pg * g0 + pg * r0_inv + g0 * pr_inv : pa_a0 - 2 * (a0 - g0) * (pa - pg) + pg * r0_inv + g0 * pr_inv + 255)) >> 8);

                b0 = (byte)((((2 * pb < pa) ? 2 * pb * b0 + pb * r0_inv + b0 * pr_inv : pa_a0 - 2 * (a0 - b0) * (pa - pb) + pb * r0_inv + b0 * pr_inv + 255)) >> 8);

                a0 = (byte)(pa + a0 - ((pa * a0 + 255) >> 8));


                destination[destinationOffset + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
            }
        }
    }

    /// <summary>
    /// Byte variant: four bytes per pixel in R, G, B, A order for both source and destination.
    /// Pixel i starts at offset + 4*i, while the mask advances one byte per pixel.
    /// </summary>
    internal override void DisposeFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
        byte r0;
        byte g0;
        byte b0;
        byte a0;
        byte pr;
        byte pg;
        byte pb;
        byte pa;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pr = source[sourceOffset + 4 * i];
                pg = source[sourceOffset + 4 * i + 1];
                pb = source[sourceOffset + 4 * i + 2];
                pa = source[sourceOffset + 4 * i + 3];

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                    pg = (byte)((pg * mask[maskOffset + i] + 0xff) >> 8);
                    pb = (byte)((pb * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                r0 = destination[destinationOffset + 4 * i];
                g0 = destination[destinationOffset + 4 * i + 1];
                b0 = destination[destinationOffset + 4 * i + 2];
                a0 = destination[destinationOffset + 4 * i + 3];



                byte r0_inv = (byte)(0xff - a0);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * a0;
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (a0 - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);

                g0 = (byte)((((2 * pg < pa) ? 2 * pg * g0 + pg * r0_inv + g0 * pr_inv : pa_a0 - 2 * (a0 - g0) * (pa - pg) + pg * r0_inv + g0 * pr_inv + 255)) >> 8);

                b0 = (byte)((((2 * pb < pa) ? 2 * pb * b0 + pb * r0_inv + b0 * pr_inv : pa_a0 - 2 * (a0 - b0) * (pa - pb) + pb * r0_inv + b0 * pr_inv + 255)) >> 8);

                a0 = (byte)(pa + a0 - ((pa * a0 + 255) >> 8));


                // Written back in the same RGBA byte order it was read in.
                destination[destinationOffset + 4 * i] = r0;
                destination[destinationOffset + 4 * i + 1] = g0;
                destination[destinationOffset + 4 * i + 2] = b0;
                destination[destinationOffset + 4 * i + 3] = a0;
            }
        }
    }

    /// <summary>
    /// Solid color onto RGBA bytes: the color argument is still packed ARGB, unlike the R, G, B, A
    /// byte order of the destination.
    /// </summary>
    internal override void DisposeFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
        byte r0;
        byte g0;
        byte b0;
        byte a0;
        byte pr;
        byte pg;
        byte pb;
        byte pa;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pa = (byte)((color >> 24) & 0xff);
                pr = (byte)((color >> 16) & 0xff);
                pg = (byte)((color >> 8) & 0xff);
                pb = (byte)(color & 0xff);

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                    pg = (byte)((pg * mask[maskOffset + i] + 0xff) >> 8);
                    pb = (byte)((pb * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                r0 = destination[destinationOffset + 4 * i];
                g0 = destination[destinationOffset + 4 * i + 1];
                b0 = destination[destinationOffset + 4 * i + 2];
                a0 = destination[destinationOffset + 4 * i + 3];



                byte r0_inv = (byte)(0xff - a0);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * a0;
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (a0 - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);

                g0 = (byte)((((2 * pg < pa) ? 2 * pg * g0 + pg * r0_inv + g0 * pr_inv : pa_a0 - 2 * (a0 - g0) * (pa - pg) + pg * r0_inv + g0 * pr_inv + 255)) >> 8);

                b0 = (byte)((((2 * pb < pa) ? 2 * pb * b0 + pb * r0_inv + b0 * pr_inv : pa_a0 - 2 * (a0 - b0) * (pa - pb) + pb * r0_inv + b0 * pr_inv + 255)) >> 8);

                a0 = (byte)(pa + a0 - ((pa * a0 + 255) >> 8));


                destination[destinationOffset + 4 * i] = r0;
                destination[destinationOffset + 4 * i + 1] = g0;
                destination[destinationOffset + 4 * i + 2] = b0;
                destination[destinationOffset + 4 * i + 3] = a0;
            }
        }
    }

    /// <summary>
    /// Three-byte RGB destination with no alpha channel and a stride of 3, while the source keeps
    /// its four-byte RGBA stride.
    /// </summary>
    internal override void DisconnectConfig(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
        byte r0;
        byte g0;
        byte b0;
        byte pr;
        byte pg;
        byte pb;
        byte pa;
        // ir fixes destination alpha at 255, so the destination is treated as opaque. r0_inv
        // becomes 0, the pr*r0_inv terms drop out, and no alpha is computed or stored.
        byte ir = 0xff;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pr = source[sourceOffset + 4 * i];
                pg = source[sourceOffset + 4 * i + 1];
                pb = source[sourceOffset + 4 * i + 2];
                pa = source[sourceOffset + 4 * i + 3];

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                    pg = (byte)((pg * mask[maskOffset + i] + 0xff) >> 8);
                    pb = (byte)((pb * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                // The destination's R, G, B bytes sit at 3*i, so count pixels need 3*count bytes
                // from destinationOffset.
                r0 = destination[destinationOffset + 3 * i];
                g0 = destination[destinationOffset + 3 * i + 1];
                b0 = destination[destinationOffset + 3 * i + 2];



                byte r0_inv = (byte)(0xff - ir);
                byte pr_inv = (byte)(0xff - pa);

                // With ir = 255, the second branch reduces to 255*pa - 2*(255-r0)*(pa-pr) +
                // r0*(255-pa) + 255.
                int pa_a0 = pa * ir;
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (ir - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);

                g0 = (byte)((((2 * pg < pa) ? 2 * pg * g0 + pg * r0_inv + g0 * pr_inv : pa_a0 - 2 * (ir - g0) * (pa - pg) + pg * r0_inv + g0 * pr_inv + 255)) >> 8);

                b0 = (byte)((((2 * pb < pa) ? 2 * pb * b0 + pb * r0_inv + b0 * pr_inv : pa_a0 - 2 * (ir - b0) * (pa - pb) + pb * r0_inv + b0 * pr_inv + 255)) >> 8);



                destination[destinationOffset + 3 * i] = r0;
                destination[destinationOffset + 3 * i + 1] = g0;
                destination[destinationOffset + 3 * i + 2] = b0;
            }
        }
    }

    /// <summary>
    /// Solid packed ARGB color onto a three-byte RGB destination; the color's alpha only weights
    /// the blend and is never stored.
    /// </summary>
    internal override void DisconnectConfig(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
        byte r0;
        byte g0;
        byte b0;
        byte pr;
        byte pg;
        byte pb;
        byte pa;
        byte ir = 0xff;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pa = (byte)((color >> 24) & 0xff);
                pr = (byte)((color >> 16) & 0xff);
                pg = (byte)((color >> 8) & 0xff);
                pb = (byte)(color & 0xff);

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                    pg = (byte)((pg * mask[maskOffset + i] + 0xff) >> 8);
                    pb = (byte)((pb * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                r0 = destination[destinationOffset + 3 * i];
                g0 = destination[destinationOffset + 3 * i + 1];
                b0 = destination[destinationOffset + 3 * i + 2];



                byte r0_inv = (byte)(0xff - ir);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * ir;
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (ir - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);

                g0 = (byte)((((2 * pg < pa) ? 2 * pg * g0 + pg * r0_inv + g0 * pr_inv : pa_a0 - 2 * (ir - g0) * (pa - pg) + pg * r0_inv + g0 * pr_inv + 255)) >> 8);

                b0 = (byte)((((2 * pb < pa) ? 2 * pb * b0 + pb * r0_inv + b0 * pr_inv : pa_a0 - 2 * (ir - b0) * (pa - pb) + pb * r0_inv + b0 * pr_inv + 255)) >> 8);



                destination[destinationOffset + 3 * i] = r0;
                destination[destinationOffset + 3 * i + 1] = g0;
                destination[destinationOffset + 3 * i + 2] = b0;
            }
        }
    }

    /// <summary>
    /// Single-channel variant: the source gives two bytes per pixel, value then alpha, and the
    /// destination has one byte per pixel, treated as opaque as in the RGB case.
    /// </summary>
    internal override void TestAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
        byte r0;
        byte pr;
        byte pa;
        byte ir = 0xff;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pr = source[sourceOffset + 2 * i];
                pa = source[sourceOffset + 2 * i + 1];

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                r0 = destination[destinationOffset + i];



                byte r0_inv = (byte)(0xff - ir);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * ir;
                // Example: pa=128, pr=32 and r0=100 take the first branch, since 64 < 128. That
                // gives 2*32*100 + 0 + 100*127 = 19100, and 19100>>8 = 74.
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (ir - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);


                destination[destinationOffset + i] = r0;
            }
        }
    }

    /// <summary>
    /// Single-channel solid color: the value comes from the low byte of color and the alpha from
    /// bits 8 to 15; the higher bits are ignored.
    /// </summary>
    internal override void TestAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
        byte r0;
        byte pr;
        byte pa;
        byte ir = 0xff;
        for (int i = 0; i < count; i++) {

            if (mask[maskOffset + i] != 0) {
                pa = (byte)((color >> 8) & 0xff);
                pr = (byte)(color & 0xff);

                if (mask[maskOffset + i] < 0xff) {
                    pa = (byte)((pa * mask[maskOffset + i] + 0xff) >> 8);
                    pr = (byte)((pr * mask[maskOffset + i] + 0xff) >> 8);
                }
                if (pa == 0)
                    continue;

                r0 = destination[destinationOffset + i];



                byte r0_inv = (byte)(0xff - ir);
                byte pr_inv = (byte)(0xff - pa);

                int pa_a0 = pa * ir;
                r0 = (byte)((((2 * pr < pa) ? 2 * pr * r0 + pr * r0_inv + r0 * pr_inv : pa_a0 - 2 * (ir - r0) * (pa - pr) + pr * r0_inv + r0 * pr_inv + 255)) >> 8);


                destination[destinationOffset + i] = r0;
            }
        }
    }
}

/// <summary>
/// Static helpers that copy the numbers of a PdfCosArray into plain arrays, one element per entry,
/// in array order.
/// </summary>
internal class FormSerializer {
    /// <summary>
    /// Each entry is read as a PdfCosNumber and cast to int, which drops any fraction: 2.9 becomes
    /// 2 and -2.9 becomes -2. An entry of another type makes the as-cast yield null, and reading
    /// Value then throws. A null array throws at array.Length, unlike TestAddin below.
    /// </summary>
    internal static int[] DisposeFunction(PdfCosArray array) {
        int[] subscriptStream = new int[array.Length];

        for (int i = 0; i < subscriptStream.Length; i++) {
            PdfCosNumber e = array[i] as PdfCosNumber;
            subscriptStream[i] = (int)(e.Value);
        }

        return subscriptStream;
    }

    /// <summary>
    /// Same copy into doubles, with no rounding. A null array yields an empty array instead of
    /// throwing, but a non-number entry still throws when Value is read.
    /// </summary>
    internal static double[] TestAddin(PdfCosArray array) {
        if (array != null) {
            double[] protectedRules = new double[array.Length];

            for (int i = 0; i < protectedRules.Length; i++) {
                PdfCosNumber e = array[i] as PdfCosNumber;
                protectedRules[i] = (e.Value);
            }

            return protectedRules;
        }

        return new double[0];
    }
}
