/*
 * Composites source pixels into a destination buffer with the multiply blend, under a coverage
 * mask. Every overload walks nameInstance pixels from its offsets. A mask byte of 0 skips the
 * pixel, a byte below 255 scales only the source alpha, and a source alpha that ends at 0 leaves
 * the destination unchanged. The overloads differ in pixel layout: packed ints with alpha in the
 * top byte, four bytes with alpha last, three opaque bytes, one opaque byte, or a value byte with
 * its alpha. Each layout has a per-pixel source form and a single packed colour form.
 */
namespace MivaFen.Render.Win
{
    internal class ProjectInvoker: QueueType
    {
        public ProjectInvoker() { }

        /// <summary>
        /// Packed-int form with a per-pixel source. Both arrays hold one int per pixel, with alpha
        /// in bits 24-31 and colour channels in bits 16-23, 8-15 and 0-7. The source is read from
        /// outputID, the destination from nextUri and the mask from activeVariable, and all three
        /// advance by i.
        /// </summary>
        internal override void ReduceConnection(int[] namesList, int nextUri, int nameInstance, int[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte c1, c2, c3, c4, a2, a1, a3, k1, k2, l1, l2, d1, s3, c2x;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    a3 = (byte)((lineHeader[outputID + i] >> 24) & 0xff);
                    a2 = (byte)((lineHeader[outputID + i] >> 16) & 0xff);
                    a1 = (byte)((lineHeader[outputID + i] >> 8) & 0xff);
                    k1 = (byte)(lineHeader[outputID + i] & 0xff);

                    // (x*m + 255) >> 8 is the integer approximation of x*m/255 used throughout.
                    // Alpha 255 under mask 128 gives (32640 + 255) >> 8 = 128, and a zero factor
                    // always yields 0. A mask of 255 would leave the value as it is, so that case
                    // skips the multiply.
                    if (containerSet[activeVariable + i] < 255)
                    {
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        // Source channels are weighted by the masked source alpha here. l1, l2 and
                        // d1 are these alpha-weighted colours, which the blend below combines with
                        // the weighted destination.
                        l1 = (byte)((a2 * a3 + 0xff) >> 8);
                        l2 = (byte)((a1 * a3 + 0xff) >> 8);
                        d1 = (byte)((k1 * a3 + 0xff) >> 8);

                        s3 = (byte)((namesList[nextUri + i] >> 24) & 0xff);
                        c2x = (byte)((namesList[nextUri + i] >> 16) & 0xff);
                        c3 = (byte)((namesList[nextUri + i] >> 8) & 0xff);
                        k2 = (byte)(namesList[nextUri + i] & 0xff);

                        // If the destination is fully transparent there is nothing to multiply
                        // with, so the else branch writes the source channels unweighted together
                        // with the masked alpha.
                        if (s3 != 0)
                        {
                            // Destination channels are weighted by the destination alpha s3 in the
                            // same way, giving c1, c2 and c4.
                            c1 = (byte)((c2x * s3 + 0xff) >> 8);
                            c2 = (byte)((c3 * s3 + 0xff) >> 8);
                            c4 = (byte)((k2 * s3 + 0xff) >> 8);

                            // t0 is 255 minus the source alpha and t1 is 255 minus the destination
                            // alpha. These are the complements used in the blend terms.
                            var t0 = (byte)(0xff - a3);
                            var t1 = (byte)(0xff - s3);

                            // Each channel is source*dest + source*(255 - dest alpha) + dest*(255
                            // - source alpha), rescaled by >> 8. When both alphas are 255 the
                            // extra terms vanish: l1 = 255 and c1 = 128 give (32640 + 255) >> 8 =
                            // 128, so white leaves the destination unchanged.
                            c2x = (byte)((l1 * c1 + l1 * t1 + c1 * t0 + 0xff) >> 8);
                            c3 = (byte)((l2 * c2 + l2 * t1 + c2 * t0 + 0xff) >> 8);
                            k2 = (byte)((d1 * c4 + d1 * t1 + c4 * t0 + 0xff) >> 8);
                            // The result alpha is the union a + b - a*b/255. For example 128 and
                            // 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192, which always
                            // fits in a byte.
                            s3 = (byte)(a3 + s3 - ((a3 * s3 + 0xff) >> 8));
                        }
                        else
                        {
                            c2x = a2;
                            c3 = a1;
                            k2 = k1;
                            s3 = a3;
                        }

                        // Repacks the pixel with alpha in the top byte. An alpha of 128 or more
                        // makes the int negative, but it still carries the same bit pattern.
                        namesList[nextUri + i] = (s3 << 24) + (c2x << 16) + (c3 << 8) + k2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: lineHeader is one packed colour with alpha in bits 24-31, applied to
        /// every pixel. The mask is read from outputID starting at containerSet. The three colour
        /// bytes are unpacked once before the loop.
        /// </summary>
        internal override void ReduceConnection(int[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte c1, c2, c3, c4, a3, k2, l1, l2, d1, s3, c2x;
            byte k3 = (byte)((lineHeader >> 16) & 0xff);
            byte k4 = (byte)((lineHeader >> 8) & 0xff);
            byte k5 = (byte)(lineHeader & 0xff);
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    // The colour's alpha is read again for each pixel because the mask scaling
                    // below overwrites a3 in place.
                    a3 = (byte)((lineHeader >> 24) & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l1 = (byte)((k3 * a3 + 0xff) >> 8);
                        l2 = (byte)((k4 * a3 + 0xff) >> 8);
                        d1 = (byte)((k5 * a3 + 0xff) >> 8);

                        s3 = (byte)((namesList[nextUri + i] >> 24) & 0xff);
                        c2x = (byte)((namesList[nextUri + i] >> 16) & 0xff);
                        c3 = (byte)((namesList[nextUri + i] >> 8) & 0xff);
                        k2 = (byte)(namesList[nextUri + i] & 0xff);

                        if (s3 != 0)
                        {
                            c1 = (byte)((c2x * s3 + 0xff) >> 8);
                            c2 = (byte)((c3 * s3 + 0xff) >> 8);
                            c4 = (byte)((k2 * s3 + 0xff) >> 8);

                            var t0 = (byte)(0xff - a3);
                            var t1 = (byte)(0xff - s3);

                            c2x = (byte)((l1 * c1 + l1 * t1 + c1 * t0 + 0xff) >> 8);
                            c3 = (byte)((l2 * c2 + l2 * t1 + c2 * t0 + 0xff) >> 8);
                            k2 = (byte)((d1 * c4 + d1 * t1 + c4 * t0 + 0xff) >> 8);
                            s3 = (byte)(a3 + s3 - ((a3 * s3 + 0xff) >> 8));
                        }
                        else
                        {
                            // Transparent destination: the colour bytes are copied unweighted with
                            // the masked alpha.
                            c2x = k3;
                            c3 = k4;
                            k2 = k5;
                            s3 = a3;
                        }

                        namesList[nextUri + i] = (s3 << 24) + (c2x << 16) + (c3 << 8) + k2;
                    }

                }
            }
        }

        /// <summary>
        /// Byte form with four bytes per pixel in both buffers. Bytes 0 to 2 are colour channels
        /// and byte 3 is alpha, so pixel i starts at offset + 4*i. The mask still has one byte per
        /// pixel.
        /// </summary>
        internal override void ReduceConnection(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte c1, c3, a2, a1, a3, k1, k2, l1, l2, d1, s3, c2x;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    a2 = lineHeader[outputID + 4 * i];
                    a1 = lineHeader[outputID + 4 * i + 1];
                    k1 = lineHeader[outputID + 4 * i + 2];
                    a3 = lineHeader[outputID + 4 * i + 3];

                    if (containerSet[activeVariable + i] < 255)
                    {
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l1 = (byte)((a2 * a3 + 0xff) >> 8);
                        l2 = (byte)((a1 * a3 + 0xff) >> 8);
                        d1 = (byte)((k1 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + 4 * i];
                        c2x = namesList[nextUri + 4 * i + 1];
                        c3 = namesList[nextUri + 4 * i + 2];
                        s3 = namesList[nextUri + 4 * i + 3];

                        if (s3 != 0)
                        {
                            // The variable names rotate here. k2, c1 and c3 become the weighted
                            // destination bytes 0, 1 and 2, and the lines below pair them with l1,
                            // l2 and d1, so each byte blends with the source byte at the same
                            // position.
                            k2 = (byte)((c1 * s3 + 0xff) >> 8);
                            c1 = (byte)((c2x * s3 + 0xff) >> 8);
                            c3 = (byte)((c3 * s3 + 0xff) >> 8);

                            var t0 = (byte)(0xff - a3);
                            var t1 = (byte)(0xff - s3);

                            k1 = (byte)((l1 * k2 + l1 * t1 + k2 * t0 + 0xff) >> 8);
                            c1 = (byte)((l2 * c1 + l2 * t1 + c1 * t0 + 0xff) >> 8);
                            c3 = (byte)((d1 * c3 + d1 * t1 + c3 * t0 + 0xff) >> 8);
                            s3 = (byte)(a3 + s3 - ((a3 * s3 + 0xff) >> 8));
                        }
                        else
                        {
                            // c3 must take k1 (source byte 2) before k1 is overwritten with source
                            // byte 0. Swapping these two lines would write source byte 0 into both
                            // byte 0 and byte 2.
                            c3 = k1;
                            k1 = a2;
                            c1 = a1;
                            s3 = a3;
                        }

                        namesList[nextUri + 4 * i] = k1;
                        namesList[nextUri + 4 * i + 1] = c1;
                        namesList[nextUri + 4 * i + 2] = c3;
                        namesList[nextUri + 4 * i + 3] = s3;
                    }
                }

            }
        }

        /// <summary>
        /// Single-colour form for four-byte pixels. Bits 16-23 of the colour blend into byte 0,
        /// bits 8-15 into byte 1, bits 0-7 into byte 2, and bits 24-31 act as the source alpha.
        /// </summary>
        internal override void ReduceConnection(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte c1, c3, a3, k1, k2, l1, l2, d1, s3, c2x;
            byte k3 = (byte)((lineHeader >> 16) & 0xff);
            byte k4 = (byte)((lineHeader >> 8) & 0xff);
            byte k5 = (byte)(lineHeader & 0xff);
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 24) & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l1 = (byte)((k3 * a3 + 0xff) >> 8);
                        l2 = (byte)((k4 * a3 + 0xff) >> 8);
                        d1 = (byte)((k5 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + 4 * i];
                        c2x = namesList[nextUri + 4 * i + 1];
                        c3 = namesList[nextUri + 4 * i + 2];
                        s3 = namesList[nextUri + 4 * i + 3];

                        if (s3 != 0)
                        {
                            k2 = (byte)((c1 * s3 + 0xff) >> 8);
                            c1 = (byte)((c2x * s3 + 0xff) >> 8);
                            c3 = (byte)((c3 * s3 + 0xff) >> 8);

                            var t0 = (byte)(0xff - a3);
                            var t1 = (byte)(0xff - s3);

                            k1 = (byte)((l1 * k2 + l1 * t1 + k2 * t0 + 0xff) >> 8);
                            c1 = (byte)((l2 * c1 + l2 * t1 + c1 * t0 + 0xff) >> 8);
                            c3 = (byte)((d1 * c3 + d1 * t1 + c3 * t0 + 0xff) >> 8);
                            s3 = (byte)(a3 + s3 - ((a3 * s3 + 0xff) >> 8));
                        }
                        else
                        {
                            // Transparent destination: the unpacked colour bytes are written
                            // unweighted, in the same byte order as the blended path, with the
                            // masked alpha.
                            k1 = k3;
                            c1 = k4;
                            c3 = k5;
                            s3 = a3;
                        }

                        namesList[nextUri + 4 * i] = k1;
                        namesList[nextUri + 4 * i + 1] = c1;
                        namesList[nextUri + 4 * i + 2] = c3;
                        namesList[nextUri + 4 * i + 3] = s3;
                    }

                }
            }
        }

        /// <summary>
        /// Blends into a three-byte destination that has no alpha channel and is treated as opaque.
        /// t4 fixes the destination alpha at 255, so t1 is 0 and the source*(255 - dest alpha) term
        /// drops out. Source pixels are four bytes with alpha last, and no alpha is written back.
        /// </summary>
        internal override void JoinIcon(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte t4 = 0xff;
            byte c1, c2, c3, a2, a1, a3, k1, k2, l1, l2, d1, s3, c2x;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    a2 = lineHeader[outputID + 4 * i];
                    a1 = lineHeader[outputID + 4 * i + 1];
                    k1 = lineHeader[outputID + 4 * i + 2];
                    a3 = lineHeader[outputID + 4 * i + 3];

                    if (containerSet[activeVariable + i] < 255)
                    {
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l1 = (byte)((a2 * a3 + 0xff) >> 8);
                        l2 = (byte)((a1 * a3 + 0xff) >> 8);
                        d1 = (byte)((k1 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + 3 * i];
                        c2x = namesList[nextUri + 3 * i + 1];
                        c3 = namesList[nextUri + 3 * i + 2];
                        // Destination bytes enter the blend unweighted because their alpha is 255.
                        // k2, c2 and s3 keep copies of them for the formula.
                        k2 = c1;
                        c2 = c2x;
                        s3 = c3;

                        var t0 = (byte)(0xff - a3);
                        var t1 = (byte)(0xff - t4);

                        // With t1 = 0 each channel is (source*dest + dest*(255 - alpha) + 255) >>
                        // 8. An opaque black source (l1 = 0) gives 0 for any destination. An
                        // opaque white source keeps the destination: a destination of 100 gives
                        // (25500 + 255) >> 8 = 100.
                        c1 = (byte)((l1 * k2 + l1 * t1 + k2 * t0 + 0xff) >> 8);
                        c2x = (byte)((l2 * c2 + l2 * t1 + c2 * t0 + 0xff) >> 8);
                        c3 = (byte)((d1 * s3 + d1 * t1 + s3 * t0 + 0xff) >> 8);

                        namesList[nextUri + 3 * i] = c1;
                        namesList[nextUri + 3 * i + 1] = c2x;
                        namesList[nextUri + 3 * i + 2] = c3;

                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the three-byte blend. The packed colour's bytes are unpacked once,
        /// and its alpha is taken again for each pixel before masking.
        /// </summary>
        internal override void JoinIcon(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte t4 = 0xff;
            byte c1, c2, c3, a3, k2, l1, l2, d1, s3, c2x;
            byte k3 = (byte)((lineHeader >> 16) & 0xff);
            byte k4 = (byte)((lineHeader >> 8) & 0xff);
            byte k5 = (byte)(lineHeader & 0xff);
            int i;
            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 24) & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l1 = (byte)((k3 * a3 + 0xff) >> 8);
                        l2 = (byte)((k4 * a3 + 0xff) >> 8);
                        d1 = (byte)((k5 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + 3 * i];
                        c2x = namesList[nextUri + 3 * i + 1];
                        c3 = namesList[nextUri + 3 * i + 2];
                        k2 = c1;
                        c2 = c2x;
                        s3 = c3;

                        var t0 = (byte)(0xff - a3);
                        var t1 = (byte)(0xff - t4);

                        c1 = (byte)((l1 * k2 + l1 * t1 + k2 * t0 + 0xff) >> 8);
                        c2x = (byte)((l2 * c2 + l2 * t1 + c2 * t0 + 0xff) >> 8);
                        c3 = (byte)((d1 * s3 + d1 * t1 + s3 * t0 + 0xff) >> 8);

                        namesList[nextUri + 3 * i] = c1;
                        namesList[nextUri + 3 * i + 1] = c2x;
                        namesList[nextUri + 3 * i + 2] = c3;

                    }

                }
            }
        }

        /// <summary>
        /// Single-channel opaque destination, one byte per pixel. The source has two bytes per
        /// pixel: byte 0 is the value and byte 1 is its alpha. The blend is the three-byte formula
        /// reduced to one channel.
        /// </summary>
        internal override void DeleteControl(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte t4 = 0xff;
            byte c1, c3, a3, l2, k2;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    k2 = lineHeader[outputID + 2 * i];
                    a3 = lineHeader[outputID + 2 * i + 1];

                    if (containerSet[activeVariable + i] < 255)
                    {
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l2 = (byte)((k2 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + i];
                        c3 = c1;

                        var t0 = (byte)(0xff - a3);
                        var t1 = (byte)(0xff - t4);

                        // t1 is 0, so this is (l2*dest + dest*(255 - a3) + 255) >> 8. A value of 0
                        // at alpha 128 over a destination of 200 gives l2 = 0 and (200*127 + 255)
                        // >> 8 = 100.
                        c1 = (byte)((l2 * c3 + l2 * t1 + c3 * t0 + 0xff) >> 8);

                        namesList[nextUri + i] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: the low byte of lineHeader is the value and bits 8-15 are its alpha.
        /// Higher bits are not read.
        /// </summary>
        internal override void DeleteControl(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte t4 = 0xff;
            byte c1, c3, a3, l2;
            byte k2 = (byte)(lineHeader & 0xff);
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 8) & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l2 = (byte)((k2 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + i];
                        c3 = c1;

                        var t0 = (byte)(0xff - a3);
                        var t1 = (byte)(0xff - t4);

                        c1 = (byte)((l2 * c3 + l2 * t1 + c3 * t0 + 0xff) >> 8);

                        namesList[nextUri + i] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination holding a value and its alpha, with a two-byte source in the same
        /// layout. The destination alpha a1 sets the source*(255 - dest alpha) term and is then
        /// replaced by the union of both alphas.
        /// </summary>
        internal override void SelectConnection(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte c1, c3, a1, a3, l2, k2;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    k2 = lineHeader[outputID + 2 * i];
                    a3 = lineHeader[outputID + 2 * i + 1];

                    if (containerSet[activeVariable + i] < 255)
                    {
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l2 = (byte)((k2 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + 2 * i];
                        a1 = namesList[nextUri + 2 * i + 1];
                        // The destination value enters the blend as it is stored, without
                        // weighting by a1.
                        c3 = c1;

                        var t0 = (byte)(0xff - a3);
                        var t1 = (byte)(0xff - a1);

                        c1 = (byte)((l2 * c3 + l2 * t1 + c3 * t0 + 0xff) >> 8);
                        // Alpha union as in the four-channel forms. A transparent destination (a1
                        // = 0) ends with exactly the masked source alpha.
                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));

                        namesList[nextUri + 2 * i] = c1;
                        namesList[nextUri + 2 * i + 1] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the two-byte blend: the low byte is the value and bits 8-15 are
        /// the alpha, applied to every pixel.
        /// </summary>
        internal override void SelectConnection(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte c1, c3, a1, a3, l2;
            byte k2 = (byte)(lineHeader & 0xff);
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 8) & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        l2 = (byte)((k2 * a3 + 0xff) >> 8);

                        c1 = namesList[nextUri + 2 * i];
                        a1 = namesList[nextUri + 2 * i + 1];
                        c3 = c1;

                        var t0 = (byte)(0xff - a3);
                        var t1 = (byte)(0xff - a1);

                        c1 = (byte)((l2 * c3 + l2 * t1 + c3 * t0 + 0xff) >> 8);
                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));

                        namesList[nextUri + 2 * i] = c1;
                        namesList[nextUri + 2 * i + 1] = a1;
                    }
                }
            }

        }
    }
}
