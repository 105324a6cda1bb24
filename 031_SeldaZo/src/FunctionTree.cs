/*
 * Blends source pixels into a target buffer in place with the overlay formula on premultiplied
 * channels; each channel's branch is chosen by whether the premultiplied target value lies below
 * half the target alpha. Each override walks parentAddress pixels and skips a pixel whose mask
 * byte is zero. When that byte is below 255 it scales the source alpha by it, and it skips the
 * pixel again if the scaled alpha is zero. PrintForm handles four-channel targets held as packed
 * ints or as four bytes per pixel, SortImage handles opaque three-byte targets and ShowStub
 * handles opaque one-byte gray targets. Each has an overload that reads a source buffer at an
 * offset and one that applies a single packed colour to every pixel.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides the blending members of ActivityStack and declares no fields, so each call works
    /// only on the arrays and offsets passed to it.
    /// </summary>
    internal class FunctionTree : ActivityStack
    {
        public FunctionTree()
        {
        }

        #region Overrides

        /// <summary>
        /// Int-packed four-channel pass: syncObjectLength[childName + i] is blended into
        /// generator[currentManager + i] under mask byte keywordsHandle[rootGenerator + i], for i
        /// from 0 to parentAddress - 1. Both ints keep alpha in bits 24-31, followed by three
        /// colour bytes from high to low.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a0, r0, g0, b0, r1, g1, b1;
            byte n0, n1, n2, n4, n5, n6;
            for (int i = 0; i < parentAddress; i++)
            {
                // A zero mask byte leaves the target pixel untouched, and a parentAddress of zero
                // or less runs no iterations at all.
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    n4 = (byte)((syncObjectLength[childName + i] >> 24) & 0xff);
                    n5 = (byte)((syncObjectLength[childName + i] >> 16) & 0xff);
                    n6 = (byte)((syncObjectLength[childName + i] >> 8) & 0xff);
                    n2 = (byte)((syncObjectLength[childName + i] & 0xff));

                    // A mask of 255 keeps the source alpha, and smaller values scale it; for
                    // example, alpha 200 under mask 128 gives (25600 + 255) >> 8 = 100. Only alpha
                    // is scaled here, and the colour picks up the mask through the
                    // premultiplication below.
                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        n4 = (byte)(((n4 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    // This is zero only when the source alpha was zero, because any nonzero
                    // product plus 255 is at least 256; such a pixel is skipped.
                    if (n4 != 0)
                    {
                        // Premultiplies the source colour by the mask-scaled alpha. Since (c * a +
                        // 255) >> 8 never exceeds a, each result stays at or below n4; for
                        // example, 255 at alpha 128 gives 32895 >> 8 = 128.
                        n0 = (byte)(n5 * n4 + 255 >> 8);
                        n1 = (byte)(n6 * n4 + 255 >> 8);
                        n2 = (byte)(n2 * n4 + 255 >> 8);

                        a0 = (byte)((generator[currentManager + i] >> 24) & 0xff);
                        r0 = (byte)((generator[currentManager + i] >> 16) & 0xff);
                        g0 = (byte)((generator[currentManager + i] >> 8) & 0xff);
                        b0 = (byte)((generator[currentManager + i] & 0xff));

                        // The target colour is premultiplied by its alpha. The branch test below
                        // uses these premultiplied r1, g1 and b1.
                        r1 = (byte)((r0 * a0 + 255) >> 8);
                        g1 = (byte)((g0 * a0 + 255) >> 8);
                        b1 = (byte)((b0 * a0 + 255) >> 8);

                        // Inverse alphas for the source-outside-target and target-outside-source
                        // terms of the blend.
                        byte a0d7 = (byte)(255 - a0);
                        byte a0d6 = (byte)(255 - n4);

                        // Below half the target alpha the result is 2sd + s(255 - da) + d(255 -
                        // sa); otherwise it is sa*da - 2(da - d)(sa - s) + s(255 - da) + d(255 -
                        // sa), written out expanded. Example with both alphas 255, s = 200, d =
                        // 50: 100 < 255 picks the first branch, the inverse-alpha terms are zero,
                        // and 20000 >> 8 gives 78.
                        r0 = (byte)(((2 * r1 < a0 ? (2 * n0 * r1 + n0 * a0d7 + r1 * a0d6) : (n0 * (255 + a0) + r1 * (255 + n4) - 2 * r1 * n0 - a0 * n4 + 255))) >> 8);
                        g0 = (byte)(((2 * g1 < a0 ? (2 * n1 * g1 + n1 * a0d7 + g1 * a0d6) : (n1 * (255 + a0) + g1 * (255 + n4) - 2 * g1 * n1 - a0 * n4 + 255))) >> 8);
                        b0 = (byte)(((2 * b1 < a0 ? (2 * n2 * b1 + n2 * a0d7 + b1 * a0d6) : (n2 * (255 + a0) + b1 * (255 + n4) - 2 * b1 * n2 - a0 * n4 + 255))) >> 8);
                        // Source-over alpha, sa + da - sa*da/255; for example, alphas 128 and 128
                        // give 256 - (16639 >> 8) = 256 - 64 = 192.
                        a0 = (byte)((n4 + a0) - (((n4 * a0) + 255) >> 8));

                        // Repacks the pixel with alpha on top. The four fields do not overlap, so
                        // the additions act as a bitwise OR, and an alpha of 128 or more sets the
                        // int's sign bit.
                        generator[currentManager + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but one packed colour, syncObjectLength, is used for every pixel; the mask
        /// bytes come from childName starting at keywordsHandle.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a0, r0, g0, b0, r1, g1, b1;

            byte n4, n5, n6, n2, n0, n1;

            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    // The colour is unpacked again for each pixel because n4 and n2 are
                    // overwritten below by the mask scaling and the premultiplication.
                    n4 = (byte)((syncObjectLength >> 24) & 0xff);
                    n5 = (byte)((syncObjectLength >> 16) & 0xff);
                    n6 = (byte)((syncObjectLength >> 8) & 0xff);
                    n2 = (byte)((syncObjectLength & 0xff));

                    if (childName[keywordsHandle + i] < 255)
                    {
                        n4 = (byte)(((n4 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n4 != 0)
                    {
                        n0 = (byte)(n5 * n4 + 255 >> 8);
                        n1 = (byte)(n6 * n4 + 255 >> 8);
                        n2 = (byte)(n2 * n4 + 255 >> 8);

                        a0 = (byte)((generator[currentManager + i] >> 24) & 0xff);
                        r0 = (byte)((generator[currentManager + i] >> 16) & 0xff);
                        g0 = (byte)((generator[currentManager + i] >> 8) & 0xff);
                        b0 = (byte)((generator[currentManager + i] & 0xff));

                        r1 = (byte)((r0 * a0 + 255) >> 8);
                        g1 = (byte)((g0 * a0 + 255) >> 8);
                        b1 = (byte)((b0 * a0 + 255) >> 8);

                        byte a0d7 = (byte)(255 - a0);
                        byte a0d6 = (byte)(255 - n4);

                        r0 = (byte)(((2 * r1 < a0 ? (2 * n0 * r1 + n0 * a0d7 + r1 * a0d6) : (n0 * (255 + a0) + r1 * (255 + n4) - 2 * r1 * n0 - a0 * n4 + 255))) >> 8);
                        g0 = (byte)(((2 * g1 < a0 ? (2 * n1 * g1 + n1 * a0d7 + g1 * a0d6) : (n1 * (255 + a0) + g1 * (255 + n4) - 2 * g1 * n1 - a0 * n4 + 255))) >> 8);
                        b0 = (byte)(((2 * b1 < a0 ? (2 * n2 * b1 + n2 * a0d7 + b1 * a0d6) : (n2 * (255 + a0) + b1 * (255 + n4) - 2 * b1 * n2 - a0 * n4 + 255))) >> 8);
                        a0 = (byte)((n4 + a0) - (((n4 * a0) + 255) >> 8));
                        generator[currentManager + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer four-channel pass: source and target use four bytes per pixel, at childName
        /// + 4i and currentManager + 4i, with the first three bytes as colour and the fourth as
        /// alpha. The mask advances one byte per pixel.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            {
                byte a0, r0, g0, b0, r1, g1, b1;

                byte n4, n5, n6, n2, n0, n1;

                for (int i = 0; i < parentAddress; i++)
                {
                    if (keywordsHandle[rootGenerator + i] != 0)
                    {
                        n5 = syncObjectLength[childName + (4 * i)];
                        n6 = syncObjectLength[childName + (4 * i) + 1];
                        n2 = syncObjectLength[childName + (4 * i) + 2];

                        // APHA
                        n4 = syncObjectLength[childName + (4 * i) + 3];

                        if (keywordsHandle[rootGenerator + i] < 255)
                        {
                            n4 = (byte)(((n4 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                        }

                        if (n4 != 0)
                        {
                            n0 = (byte)(n5 * n4 + 255 >> 8);
                            n1 = (byte)(n6 * n4 + 255 >> 8);
                            n2 = (byte)(n2 * n4 + 255 >> 8);

                            // The target uses the same byte order as the source, so the results go
                            // back into the same four slots below.
                            r0 = generator[currentManager + (4 * i)];
                            g0 = generator[currentManager + (4 * i) + 1];
                            b0 = generator[currentManager + (4 * i) + 2];

                            // APHA
                            a0 = generator[currentManager + (4 * i) + 3];

                            r1 = (byte)((r0 * a0 + 255) >> 8);
                            g1 = (byte)((g0 * a0 + 255) >> 8);
                            b1 = (byte)((b0 * a0 + 255) >> 8);

                            byte a0d7 = (byte)(255 - a0);
                            byte a0d6 = (byte)(255 - n4);

                            r0 = (byte)(((2 * r1 < a0 ? (2 * n0 * r1 + n0 * a0d7 + r1 * a0d6) : (n0 * (255 + a0) + r1 * (255 + n4) - 2 * r1 * n0 - a0 * n4 + 255))) >> 8);
                            g0 = (byte)(((2 * g1 < a0 ? (2 * n1 * g1 + n1 * a0d7 + g1 * a0d6) : (n1 * (255 + a0) + g1 * (255 + n4) - 2 * g1 * n1 - a0 * n4 + 255))) >> 8);
                            b0 = (byte)(((2 * b1 < a0 ? (2 * n2 * b1 + n2 * a0d7 + b1 * a0d6) : (n2 * (255 + a0) + b1 * (255 + n4) - 2 * b1 * n2 - a0 * n4 + 255))) >> 8);
                            a0 = (byte)((n4 + a0) - (((n4 * a0) + 255) >> 8));

                            generator[currentManager + (4 * i)] = r0;
                            generator[currentManager + (4 * i) + 1] = g0;
                            generator[currentManager + (4 * i) + 2] = b0;
                            generator[currentManager + (4 * i) + 3] = a0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour variant for four-byte targets. The byte in bits 16-23 of the packed colour
        /// pairs with the first target slot, bits 8-15 with the second, the low byte with the
        /// third, and the top byte is the source alpha.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte a0, r0, g0, b0, r1, g1, b1;

                byte n4, n5, n6, n2, n0, n1;

                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] != 0)
                    {
                        // Unpacked for each pixel because the mask scaling and premultiplication
                        // overwrite n4 and n2.
                        n4 = (byte)((syncObjectLength >> 24) & 0xff);
                        n5 = (byte)((syncObjectLength >> 16) & 0xff);
                        n6 = (byte)((syncObjectLength >> 8) & 0xff);
                        n2 = (byte)((syncObjectLength & 0xff));

                        if (childName[keywordsHandle + i] < 255)
                        {
                            n4 = (byte)(((n4 * childName[keywordsHandle + i]) + 255) >> 8);
                        }

                        if (n4 != 0)
                        {
                            n0 = (byte)(n5 * n4 + 255 >> 8);
                            n1 = (byte)(n6 * n4 + 255 >> 8);
                            n2 = (byte)(n2 * n4 + 255 >> 8);

                            r0 = generator[currentManager + (4 * i)];
                            g0 = generator[currentManager + (4 * i) + 1];
                            b0 = generator[currentManager + (4 * i) + 2];
                            a0 = generator[currentManager + (4 * i) + 3];

                            r1 = (byte)((r0 * a0 + 255) >> 8);
                            g1 = (byte)((g0 * a0 + 255) >> 8);
                            b1 = (byte)((b0 * a0 + 255) >> 8);

                            byte a0d7 = (byte)(255 - a0);
                            byte a0d6 = (byte)(255 - n4);

                            // Same two overlay branches as the other overloads, with r1, g1 and b1
                            // as the premultiplied target and n0, n1 and n2 as the premultiplied
                            // source.
                            r0 = (byte)(((2 * r1 < a0 ? (2 * n0 * r1 + n0 * a0d7 + r1 * a0d6) : (n0 * (255 + a0) + r1 * (255 + n4) - 2 * r1 * n0 - a0 * n4 + 255))) >> 8);
                            g0 = (byte)(((2 * g1 < a0 ? (2 * n1 * g1 + n1 * a0d7 + g1 * a0d6) : (n1 * (255 + a0) + g1 * (255 + n4) - 2 * g1 * n1 - a0 * n4 + 255))) >> 8);
                            b0 = (byte)(((2 * b1 < a0 ? (2 * n2 * b1 + n2 * a0d7 + b1 * a0d6) : (n2 * (255 + a0) + b1 * (255 + n4) - 2 * b1 * n2 - a0 * n4 + 255))) >> 8);
                            a0 = (byte)((n4 + a0) - (((n4 * a0) + 255) >> 8));

                            // All four slots are rewritten, including the source-over alpha in the
                            // fourth byte.
                            generator[currentManager + (4 * i)] = r0;
                            generator[currentManager + (4 * i) + 1] = g0;
                            generator[currentManager + (4 * i) + 2] = b0;
                            generator[currentManager + (4 * i) + 3] = a0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opaque 3-byte target (a = 255, so ppd0 is 0). The source colour is multiplied by its
        /// own alpha, then the mask scales source colour and alpha together.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            // a stays 255 because the target has no alpha channel; it feeds the 255 - a and n4 * a
            // terms below.
            byte a = 0xff;
            byte r, g, b;
            byte n0, n1, n2, n4;
            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    // The source has four bytes per pixel while the target at 3i has three, so the
                    // two buffers advance at different strides.
                    r = syncObjectLength[childName + (4 * i)];
                    g = syncObjectLength[childName + (4 * i) + 1];
                    b = syncObjectLength[childName + (4 * i) + 2];

                    n4 = syncObjectLength[childName + (4 * i) + 3];

                    // The colour is premultiplied before masking, so a mask below 255 then scales
                    // colour and alpha by the same factor. For example, colour 200, alpha 255 and
                    // mask 128 give 200, then (25600 + 255) >> 8 = 100, and alpha 128.
                    r = (byte)(((r * n4) + 255) >> 8);
                    g = (byte)(((g * n4) + 255) >> 8);
                    b = (byte)(((b * n4) + 255) >> 8);

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        r = (byte)(((r * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                        g = (byte)(((g * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                        b = (byte)(((b * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                        n4 = (byte)(((n4 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    if (n4 != 0)
                    {
                        n0 = generator[currentManager + (3 * i)];
                        n1 = generator[currentManager + (3 * i) + 1];
                        n2 = generator[currentManager + (3 * i) + 2];

                        byte ppd0 = (byte)(255 - a);
                        byte ppd1 = (byte)(255 - n4);
                        // r1d3 is the sa * da product used by the upper branch, shared by all
                        // three channels.
                        var r1d3 = n4 * a;

                        // With ad = 255, the test 2*d < 255 picks the lower half. The second
                        // branch subtracts 2*(255 - d)*(as - s), which is not negative because s
                        // does not exceed as.
                        n0 = (byte)(((2 * n0 < a ? ((2 * r) * n0) + (r * ppd0) + (n0 * ppd1) : r1d3 - ((2 * (a - n0)) * (n4 - r)) + ((r * ppd0) + (n0 * ppd1)) + 255)) >> 8);
                        n1 = (byte)(((2 * n1 < a ? ((2 * g) * n1) + (g * ppd0) + (n1 * ppd1) : r1d3 - ((2 * (a - n1)) * (n4 - g)) + ((g * ppd0) + (n1 * ppd1)) + 255)) >> 8);
                        n2 = (byte)(((2 * n2 < a ? ((2 * b) * n2) + (b * ppd0) + (n2 * ppd1) : r1d3 - ((2 * (a - n2)) * (n4 - b)) + ((b * ppd0) + (n2 * ppd1)) + 255)) >> 8);

                        // Only colour is written back; the target stores no alpha.
                        generator[currentManager + (3 * i)] = n0;
                        generator[currentManager + (3 * i) + 1] = n1;
                        generator[currentManager + (3 * i) + 2] = n2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour opaque three-byte variant. It premultiplies the packed colour (bits 16-23,
        /// 8-15 and 0-7) by its top-byte alpha, then scales colour and alpha together by each mask
        /// byte below 255.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a = 255;
            byte r, g, b;
            byte n4, n5, n6, n2;
            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    // Unpacked per pixel because the four values are overwritten by
                    // premultiplication and masking.
                    n4 = (byte)((syncObjectLength >> 24) & 0xff);
                    n5 = (byte)((syncObjectLength >> 16) & 0xff);
                    n6 = (byte)((syncObjectLength >> 8) & 0xff);
                    n2 = (byte)((syncObjectLength & 0xff));

                    n5 = (byte)(((n5 * n4) + 255) >> 8);
                    n6 = (byte)(((n6 * n4) + 255) >> 8);
                    n2 = (byte)(((n2 * n4) + 255) >> 8);

                    if (childName[keywordsHandle + i] < 255)
                    {
                        n5 = (byte)(((n5 * childName[keywordsHandle + i]) + 255) >> 8);
                        n6 = (byte)(((n6 * childName[keywordsHandle + i]) + 255) >> 8);
                        n2 = (byte)(((n2 * childName[keywordsHandle + i]) + 255) >> 8);
                        n4 = (byte)(((n4 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n4 != 0)
                    {
                        r = generator[currentManager + (3 * i)];
                        g = generator[currentManager + (3 * i) + 1];
                        b = generator[currentManager + (3 * i) + 2];

                        byte ppd0 = (byte)(255 - a);
                        byte ppd1 = (byte)(255 - n4);
                        var r1d3 = n4 * a;
                        // Example with source alpha 255, source colour 0 and target 200: 400 >=
                        // 255 picks the second branch, 65025 - 2*55*255 + 0 + 0 + 255 = 37230, and
                        // >> 8 gives 145.
                        r = (byte)(((2 * r < a ? ((2 * n5) * r) + (n5 * ppd0) + (r * ppd1) : r1d3 - ((2 * (a - r)) * (n4 - n5)) + ((n5 * ppd0) + (r * ppd1)) + 255)) >> 8);
                        g = (byte)(((2 * g < a ? ((2 * n6) * g) + (n6 * ppd0) + (g * ppd1) : r1d3 - ((2 * (a - g)) * (n4 - n6)) + ((n6 * ppd0) + (g * ppd1)) + 255)) >> 8);
                        b = (byte)(((2 * b < a ? ((2 * n2) * b) + (n2 * ppd0) + (b * ppd1) : r1d3 - ((2 * (a - b)) * (n4 - n2)) + ((n2 * ppd0) + (b * ppd1)) + 255)) >> 8);

                        // Only colour is written back, into the three target bytes that were read.
                        generator[currentManager + (3 * i)] = r;
                        generator[currentManager + (3 * i) + 1] = g;
                        generator[currentManager + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Gray target, opaque, 1 byte per pixel. The source is gray then alpha, both scaled by
        /// coverage, after the gray is multiplied by its own alpha.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            // Opaque gray target, so a stays 255.
            byte a = 255;
            byte g, n6, n2;
            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    // The source uses two bytes per pixel, gray then alpha, while the target
                    // advances one byte per pixel.
                    n2 = syncObjectLength[childName + (2 * i)];
                    n6 = syncObjectLength[childName + (2 * i) + 1];
                    n2 = (byte)(((n2 * n6) + 255) >> 8);

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        n2 = (byte)(((n2 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                        n6 = (byte)(((n6 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    // n6 is the mask-scaled alpha here, which is zero only when the source alpha
                    // is zero.
                    if (n6 != 0)
                    {
                        g = generator[currentManager + i];
                        byte ppd0 = (byte)(255 - a);
                        byte ppd1 = (byte)(255 - n6);
                        var r1d3 = n6 * a;

                        // The same two overlay branches on a single channel, with n2 as s, n6 as
                        // sa and the target gray as d.
                        g = (byte)(((2 * g < a ? ((2 * n2) * g) + (n2 * ppd0) + (g * ppd1) : r1d3 - ((2 * (a - g)) * (n6 - n2)) + ((n2 * ppd0) + (g * ppd1)) + 255)) >> 8);

                        generator[currentManager + i] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour gray variant: alpha comes from bits 8-15 of the packed colour and gray
        /// from the low byte, and the upper two bytes are not read.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a = 255;
            byte g, n6, n2;

            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    // Unpacked per pixel because premultiplication and masking overwrite n2 and
                    // n6.
                    n6 = (byte)((syncObjectLength >> 8) & 0xff);
                    n2 = (byte)((syncObjectLength & 0xff));
                    n2 = (byte)(((n2 * n6) + 255) >> 8);

                    if (childName[keywordsHandle + i] < 255)
                    {
                        n2 = (byte)(((n2 * childName[keywordsHandle + i]) + 255) >> 8);
                        n6 = (byte)(((n6 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n6 != 0)
                    {
                        g = generator[currentManager + i];
                        byte ppd0 = (byte)(255 - a);
                        byte ppd1 = (byte)(255 - n6);
                        var r1d3 = n6 * a;
                        // Same single-channel branches as the array overload; only the one gray
                        // byte is written back.
                        g = (byte)(((2 * g < a ? ((2 * n2) * g) + (n2 * ppd0) + (g * ppd1) : r1d3 - ((2 * (a - g)) * (n6 - n2)) + ((n2 * ppd0) + (g * ppd1)) + 255)) >> 8);

                        generator[currentManager + i] = g;
                    }
                }
            }
        }

        #endregion
    }
}
