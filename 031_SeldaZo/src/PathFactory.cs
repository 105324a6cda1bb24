/*
 * Blends source pixels into a target in place with the multiply formula on premultiplied channels,
 * s*d + s(255 - da) + d(255 - sa), and source-over for alpha. Every override skips a pixel whose
 * mask byte is zero, scales the source alpha by a mask byte below 255, and skips the pixel again
 * if that alpha is zero before premultiplying and combining. PrintForm covers four-channel targets
 * held as packed ints or four bytes, SortImage opaque three-byte targets, ShowStub opaque one-byte
 * gray targets and ConnectPath two-byte gray-plus-alpha targets. A four-channel target with zero
 * alpha takes the raw source colour and masked alpha instead of the blend.
 */
using System.Windows;

namespace SeldaZo
{
    /// <summary>
    /// Declares no fields; each override reads and writes only the arrays passed to it.
    /// </summary>
    internal class PathFactory : ActivityStack
    {
        public PathFactory()
        {
        }

        #region Overrides

        /// <summary>
        /// Int-packed four-channel pass: syncObjectLength[childName + i] is blended into
        /// generator[currentManager + i] under mask byte keywordsHandle[rootGenerator + i], for
        /// parentAddress pixels.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a, r, g, b, an3, r3, g3;

            byte n3, p3, n1, p1, an1, rBackground1, gBackground1;

            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    // Alpha comes from bits 24-31, and the colour bytes p3, n1 and p1 follow from
                    // high to low.
                    n3 = (byte)((syncObjectLength[childName + i] >> 24) & 0xff);
                    p3 = (byte)((syncObjectLength[childName + i] >> 16) & 0xff);
                    n1 = (byte)((syncObjectLength[childName + i] >> 8) & 0xff);
                    p1 = (byte)((syncObjectLength[childName + i] & 0xff));

                    // Only alpha is scaled by the mask; for example, alpha 255 under mask 64 gives
                    // (16320 + 255) >> 8 = 64.
                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        n3 = (byte)(((n3 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    // This is zero only when the source alpha was zero, since a nonzero product
                    // plus 255 is at least 256.
                    if (n3 != 0)
                    {
                        // Premultiplied source colour; each value stays at or below n3.
                        an3 = (byte)(((p3 * n3) + 255) >> 8);
                        r3 = (byte)(((n1 * n3) + 255) >> 8);
                        g3 = (byte)(((p1 * n3) + 255) >> 8);

                        a = (byte)((generator[currentManager + i] >> 24) & 0xff);
                        r = (byte)((generator[currentManager + i] >> 16) & 0xff);
                        g = (byte)((generator[currentManager + i] >> 8) & 0xff);
                        b = (byte)((generator[currentManager + i] & 0xff));

                        // A fully transparent target has nothing to multiply with, so the else
                        // branch copies the raw source colour and the mask-scaled alpha. Without
                        // that branch the blend would store the premultiplied source colour
                        // instead.
                        if (a != 0)
                        {
                            an1 = (byte)(((r * a) + 255) >> 8);
                            rBackground1 = (byte)(((g * a) + 255) >> 8);
                            gBackground1 = (byte)(((b * a) + 255) >> 8);


                            byte pd13 = (byte)(255 - n3);
                            byte pd15 = (byte)(255 - a);

                            // Example with both alphas 255: a white source of 255 over a target of
                            // 100 gives 25500 + 0 + 0 + 255 = 25755, and >> 8 gives 100, so white
                            // leaves the target unchanged; a black source gives 0.
                            r = (byte)((((an3 * an1) + (an3 * pd15) + (an1 * pd13)) + 255) >> 8);
                            g = (byte)((((r3 * rBackground1) + (r3 * pd15) + (rBackground1 * pd13)) + 255) >> 8);
                            b = (byte)((((g3 * gBackground1) + (g3 * pd15) + (gBackground1 * pd13)) + 255) >> 8);
                            // Source-over alpha; for example, 128 over 128 gives 256 - 64 = 192.
                            a = (byte)((n3 + a) - (((n3 * a) + 255) >> 8));
                        }
                        else
                        {
                            r = p3;
                            g = n1;
                            b = p1;
                            a = n3;
                        }
                        // Repacks with alpha in the top byte; the fields do not overlap, so the
                        // additions act as a bitwise OR.
                        generator[currentManager + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour int variant. The three colour bytes are unpacked once before the loop
        /// because nothing changes them, while the alpha n3 is read again for each pixel since the
        /// mask scaling overwrites it.
        /// </summary>
        internal override void PrintForm(int[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a, r, g, b, an3, r3, g3;

            byte p3 = (byte)((syncObjectLength >> 16) & 0xff);
            byte n1 = (byte)((syncObjectLength >> 8) & 0xff);
            byte p1 = (byte)((syncObjectLength & 0xff));

            byte n3, an1, rBackground1, gBackground1;

            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    // Reset from the packed colour for each pixel so the previous pixel's mask
                    // does not carry over.
                    n3 = (byte)((syncObjectLength >> 24) & 0xff);
                    if (childName[keywordsHandle + i] < 255)
                    {
                        n3 = (byte)(((n3 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n3 != 0)
                    {
                        an3 = (byte)(((p3 * n3) + 255) >> 8);
                        r3 = (byte)(((n1 * n3) + 255) >> 8);
                        g3 = (byte)(((p1 * n3) + 255) >> 8);

                        a = (byte)((generator[currentManager + i] >> 24) & 0xff);
                        r = (byte)((generator[currentManager + i] >> 16) & 0xff);
                        g = (byte)((generator[currentManager + i] >> 8) & 0xff);
                        b = (byte)((generator[currentManager + i] & 0xff));

                        if (a != 0)
                        {
                            an1 = (byte)(((r * a) + 255) >> 8);
                            rBackground1 = (byte)(((g * a) + 255) >> 8);
                            gBackground1 = (byte)(((b * a) + 255) >> 8);


                            byte pd1 = (byte)(255 - n3);
                            byte pd3 = (byte)(255 - a);

                            r = (byte)((((an3 * an1) + (an3 * pd3) + (an1 * pd1)) + 255) >> 8);
                            g = (byte)((((r3 * rBackground1) + (r3 * pd3) + (rBackground1 * pd1)) + 255) >> 8);
                            b = (byte)((((g3 * gBackground1) + (g3 * pd3) + (gBackground1 * pd1)) + 255) >> 8);
                            a = (byte)((n3 + a) - (((n3 * a) + 255) >> 8));
                        }
                        else
                        {
                            r = p3;
                            g = n1;
                            b = p1;
                            a = n3;
                        }
                        generator[currentManager + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer four-channel pass: source and target use four bytes per pixel at childName +
        /// 4i and currentManager + 4i, with colour first and alpha in the fourth byte; the mask
        /// advances one byte per pixel.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a, r, g, b, an3, r3, g3;

            byte n3, p3, n1, p1, an1, rBackground1, gBackground1;

            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    p3 = syncObjectLength[childName + (4 * i)];
                    n1 = syncObjectLength[childName + (4 * i) + 1];
                    p1 = syncObjectLength[childName + (4 * i) + 2];

                    // APHA
                    n3 = syncObjectLength[childName + (4 * i) + 3];

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        n3 = (byte)(((n3 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    if (n3 != 0)
                    {
                        an3 = (byte)(((p3 * n3) + 255) >> 8);
                        r3 = (byte)(((n1 * n3) + 255) >> 8);
                        g3 = (byte)(((p1 * n3) + 255) >> 8);

                        r = generator[currentManager + (4 * i)];
                        g = generator[currentManager + (4 * i) + 1];
                        b = generator[currentManager + (4 * i) + 2];

                        // APHA
                        a = generator[currentManager + (4 * i) + 3];

                        // A target alpha of zero takes the raw source bytes, as in the int
                        // overload.
                        if (a != 0)
                        {
                            an1 = (byte)(((r * a) + 255) >> 8);
                            rBackground1 = (byte)(((g * a) + 255) >> 8);
                            gBackground1 = (byte)(((b * a) + 255) >> 8);


                            byte pd13 = (byte)(255 - n3);
                            byte pd15 = (byte)(255 - a);

                            r = (byte)((((an3 * an1) + (an3 * pd15) + (an1 * pd13)) + 255) >> 8);
                            g = (byte)((((r3 * rBackground1) + (r3 * pd15) + (rBackground1 * pd13)) + 255) >> 8);
                            b = (byte)((((g3 * gBackground1) + (g3 * pd15) + (gBackground1 * pd13)) + 255) >> 8);
                            a = (byte)((n3 + a) - (((n3 * a) + 255) >> 8));
                        }
                        else
                        {
                            r = p3;
                            g = n1;
                            b = p1;
                            a = n3;
                        }

                        // All four target bytes are rewritten, including the combined alpha.
                        generator[currentManager + (4 * i)] = r;
                        generator[currentManager + (4 * i) + 1] = g;
                        generator[currentManager + (4 * i) + 2] = b;
                        generator[currentManager + (4 * i) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour variant for four-byte targets. The bytes in bits 16-23, 8-15 and 0-7 pair
        /// with the first three target slots, and the top byte is the alpha, re-read per pixel.
        /// </summary>
        internal override void PrintForm(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            {
                byte a, r, g, b, an3, r3, g3;

                byte p3 = (byte)((syncObjectLength >> 16) & 0xff);
                byte n1 = (byte)((syncObjectLength >> 8) & 0xff);
                byte p1 = (byte)((syncObjectLength & 0xff));

                byte n3, an1, rBackground1, gBackground1;

                for (int i = 0; i < parentAddress; i++)
                {
                    if (childName[keywordsHandle + i] != 0)
                    {
                        // Reset for each pixel because the mask scaling overwrites it.
                        n3 = (byte)((syncObjectLength >> 24) & 0xff);
                        if (childName[keywordsHandle + i] < 255)
                        {
                            n3 = (byte)(((n3 * childName[keywordsHandle + i]) + 255) >> 8);
                        }

                        if (n3 != 0)
                        {
                            an3 = (byte)(((p3 * n3) + 255) >> 8);
                            r3 = (byte)(((n1 * n3) + 255) >> 8);
                            g3 = (byte)(((p1 * n3) + 255) >> 8);

                            r = generator[currentManager + (4 * i)];
                            g = generator[currentManager + (4 * i) + 1];
                            b = generator[currentManager + (4 * i) + 2];

                            // APHA
                            a = generator[currentManager + (4 * i) + 3];

                            if (a != 0)
                            {
                                an1 = (byte)(((r * a) + 255) >> 8);
                                rBackground1 = (byte)(((g * a) + 255) >> 8);
                                gBackground1 = (byte)(((b * a) + 255) >> 8);


                                byte pd1 = (byte)(255 - n3);
                                byte pd3 = (byte)(255 - a);

                                r = (byte)((((an3 * an1) + (an3 * pd3) + (an1 * pd1)) + 255) >> 8);
                                g = (byte)((((r3 * rBackground1) + (r3 * pd3) + (rBackground1 * pd1)) + 255) >> 8);
                                b = (byte)((((g3 * gBackground1) + (g3 * pd3) + (gBackground1 * pd1)) + 255) >> 8);
                                a = (byte)((n3 + a) - (((n3 * a) + 255) >> 8));
                            }
                            else
                            {
                                r = p3;
                                g = n1;
                                b = p1;
                                a = n3;
                            }

                            generator[currentManager + (4 * i)] = r;
                            generator[currentManager + (4 * i) + 1] = g;
                            generator[currentManager + (4 * i) + 2] = b;
                            generator[currentManager + (4 * i) + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opaque three-byte target with a four-byte source. With a at 255, ppd1 is 0 and the
        /// target needs no premultiplication, so the result reduces to s*d + d(255 - sa). There is
        /// no zero-alpha branch because the target alpha is fixed.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a = 0xff;
            byte r, g, b, r1, g1, b1, an3, r3, g3;
            byte n3, n1, n2, n4;
            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    n3 = syncObjectLength[childName + (4 * i)];
                    n1 = syncObjectLength[childName + (4 * i) + 1];
                    n2 = syncObjectLength[childName + (4 * i) + 2];

                    // APHA
                    n4 = syncObjectLength[childName + (4 * i) + 3];

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        // Only the source alpha is scaled by the mask; the colour picks the mask
                        // up when it is premultiplied below.
                        n4 = (byte)(((n4 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    if (n4 != 0)
                    {
                        an3 = (byte)(((n3 * n4) + 255) >> 8);
                        r3 = (byte)(((n1 * n4) + 255) >> 8);
                        g3 = (byte)(((n2 * n4) + 255) >> 8);

                        r = generator[currentManager + (3 * i)];
                        g = generator[currentManager + (3 * i) + 1];
                        b = generator[currentManager + (3 * i) + 2];

                        // r1, g1 and b1 keep the old target values because r, g and b are
                        // reassigned with the results.
                        r1 = r;
                        g1 = g;
                        b1 = b;

                        byte ppd0 = (byte)(255 - n4);
                        byte ppd1 = (byte)(255 - a);

                        // Example with source alpha 255: target 200 and source 128 give 128*200 +
                        // 0 + 0 + 255 = 25855, and >> 8 gives 100.
                        r = (byte)((((an3 * r1) + (an3 * ppd1) + (r1 * ppd0)) + 255) >> 8);
                        g = (byte)((((r3 * g1) + (r3 * ppd1) + (g1 * ppd0)) + 255) >> 8);
                        b = (byte)((((g3 * b1) + (g3 * ppd1) + (b1 * ppd0)) + 255) >> 8);

                        // Only three bytes are written back; the target keeps no alpha.
                        generator[currentManager + (3 * i)] = r;
                        generator[currentManager + (3 * i) + 1] = g;
                        generator[currentManager + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour opaque three-byte variant. The colour bytes from bits 16-23, 8-15 and 0-7
        /// are unpacked once before the loop, while the top-byte alpha is read again for each pixel
        /// because the mask overwrites it.
        /// </summary>
        internal override void SortImage(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a = 255;
            byte r, g, b, r1, g1, b1, an3, r3, g3;
            byte n3 = (byte)((syncObjectLength >> 16) & 0xff);
            byte n1 = (byte)((syncObjectLength >> 8) & 0xff);
            byte n2 = (byte)((syncObjectLength & 0xff));
            byte n4;
            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    n4 = (byte)((syncObjectLength >> 24) & 0xff);

                    if (childName[keywordsHandle + i] < 255)
                    {
                        n4 = (byte)(((n4 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n4 != 0)
                    {
                        an3 = (byte)(((n3 * n4) + 255) >> 8);
                        r3 = (byte)(((n1 * n4) + 255) >> 8);
                        g3 = (byte)(((n2 * n4) + 255) >> 8);

                        r = generator[currentManager + (3 * i)];
                        g = generator[currentManager + (3 * i) + 1];
                        b = generator[currentManager + (3 * i) + 2];

                        r1 = r;
                        g1 = g;
                        b1 = b;

                        byte ppd0 = (byte)(255 - n4);
                        byte ppd1 = (byte)(255 - a);
                        r = (byte)((((an3 * r1) + (an3 * ppd1) + (r1 * ppd0)) + 255) >> 8);
                        g = (byte)((((r3 * g1) + (r3 * ppd1) + (g1 * ppd0)) + 255) >> 8);
                        b = (byte)((((g3 * b1) + (g3 * ppd1) + (b1 * ppd0)) + 255) >> 8);

                        generator[currentManager + (3 * i)] = r;
                        generator[currentManager + (3 * i) + 1] = g;
                        generator[currentManager + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque gray target with a two-byte gray-then-alpha source. The gray is premultiplied
        /// only after the mask has scaled alpha n1, so the mask reaches the gray through that
        /// alpha.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a = 0xff;
            byte g, g1, n1, n2, n3;
            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    n3 = syncObjectLength[childName + (2 * i)];
                    n1 = syncObjectLength[childName + (2 * i) + 1];

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        n1 = (byte)(((n1 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    if (n1 != 0)
                    {

                        // Premultiplied source gray, never above n1.
                        n2 = (byte)(((n3 * n1) + 255) >> 8);
                        g = generator[currentManager + i];
                        g1 = g;

                        byte ppd0 = (byte)(255 - n1);
                        byte ppd1 = (byte)(255 - a);
                        // With a at 255, ppd1 is 0 and this reduces to s*d + d(255 - sa); for
                        // example, s = 255 at full alpha leaves d unchanged.
                        g = (byte)((((n2 * g1) + (n2 * ppd1) + (g1 * ppd0)) + 255) >> 8);

                        generator[currentManager + i] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour gray variant: gray from the low byte of the packed colour, read once, and
        /// alpha from bits 8-15, read again per pixel because the mask overwrites n1.
        /// </summary>
        internal override void ShowStub(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a = (byte)(255);
            byte g, g1, n1, n2;
            byte n3 = (byte)((syncObjectLength & 0xff));

            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    n1 = (byte)((syncObjectLength >> 8) & 0xff);

                    if (childName[keywordsHandle + i] < 255)
                    {
                        n1 = (byte)(((n1 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n1 != 0)
                    {
                        n2 = (byte)(((n3 * n1) + 255) >> 8);
                        g = generator[currentManager + i];
                        g1 = g;

                        byte ppd0 = (byte)(255 - n1);
                        byte ppd1 = (byte)(255 - a);
                        g = (byte)((((n2 * g1) + (n2 * ppd1) + (g1 * ppd0)) + 255) >> 8);

                        generator[currentManager + i] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-plus-alpha target, two bytes per pixel at currentManager + 2i with gray first and
        /// alpha second; the source uses the same layout. There is no zero-alpha branch: a target
        /// with alpha 0 gives g = 0 and ppd1 = 255, so the result is the premultiplied source gray;
        /// for example, n2 = 100 gives (25500 + 255) &gt;&gt; 8 = 100.
        /// </summary>
        internal override void ConnectPath(byte[] generator, int currentManager, int parentAddress, byte[] syncObjectLength, int childName, byte[] keywordsHandle, int rootGenerator)
        {
            byte a, r, g, n1, n2, n3;

            for (int i = 0; i < parentAddress; i++)
            {
                if (keywordsHandle[rootGenerator + i] != 0)
                {
                    n3 = syncObjectLength[childName + (2 * i)];
                    n1 = syncObjectLength[childName + (2 * i) + 1];

                    if (keywordsHandle[rootGenerator + i] < 255)
                    {
                        n1 = (byte)(((n1 * keywordsHandle[rootGenerator + i]) + 255) >> 8);
                    }

                    if (n1 != 0)
                    {
                        // Source gray premultiplied by the mask-scaled alpha.
                        n2 = (byte)(((n3 * n1) + 255) >> 8);

                        r = generator[currentManager + (2 * i)];
                        a = generator[currentManager + (2 * i) + 1];
                        // g holds the old target gray because r receives the result. The target
                        // gray is premultiplied by its alpha.
                        g = (byte)(((r * a) + 255) >> 8);

                        byte ppd0 = (byte)(255 - n1);
                        byte ppd1 = (byte)(255 - a);
                        r = (byte)((((n2 * g) + (n2 * ppd1) + (g * ppd0)) + 255) >> 8);
                        // Source-over alpha; for example, source alpha 255 over any target alpha
                        // gives 255 + a - a = 255.
                        a = (byte)((n1 + a) - (((n1 * a) + 255) >> 8));

                        // Gray and alpha are written back to the two slots they were read from.
                        generator[currentManager + (2 * i)] = r;
                        generator[currentManager + (2 * i) + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour variant for gray-plus-alpha targets: gray from the low byte, read once,
        /// and alpha from bits 8-15, read again per pixel because the mask scaling overwrites n1.
        /// </summary>
        internal override void ConnectPath(byte[] generator, int currentManager, int parentAddress, int syncObjectLength, byte[] childName, int keywordsHandle)
        {
            byte a, r, g, n1, n2;
            byte n3 = (byte)((syncObjectLength & 0xff));

            for (int i = 0; i < parentAddress; i++)
            {
                if (childName[keywordsHandle + i] != 0)
                {
                    n1 = (byte)((syncObjectLength >> 8) & 0xff);

                    if (childName[keywordsHandle + i] < 255)
                    {
                        n1 = (byte)(((n1 * childName[keywordsHandle + i]) + 255) >> 8);
                    }

                    if (n1 != 0)
                    {
                        n2 = (byte)(((n3 * n1) + 255) >> 8);

                        r = generator[currentManager + (2 * i)];
                        a = generator[currentManager + (2 * i) + 1];
                        // The target gray is premultiplied into g, and r is reused for the result,
                        // as in the array overload.
                        g = (byte)(((r * a) + 255) >> 8);

                        byte ppd0 = (byte)(255 - n1);
                        byte ppd1 = (byte)(255 - a);
                        r = (byte)((((n2 * g) + (n2 * ppd1) + (g * ppd0)) + 255) >> 8);
                        a = (byte)((n1 + a) - (((n1 * a) + 255) >> 8));

                        generator[currentManager + (2 * i)] = r;
                        generator[currentManager + (2 * i) + 1] = a;
                    }
                }
            }
        }

        #endregion
    }
}
