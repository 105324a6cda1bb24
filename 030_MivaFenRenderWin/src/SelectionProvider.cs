/*
 * Hard-light compositing of source pixels onto destination buffers under a coverage mask. Unlike
 * ProjectInvoker, a partial mask scales the source colour bytes as well as the alpha, and no
 * colour is weighted by alpha inside the loop: the bytes go into the formula as they are stored.
 * Each channel picks one of two formulas by comparing twice the source channel with the source
 * alpha. The pixel layouts match ProjectInvoker's: packed ints, four bytes with alpha last, three
 * opaque bytes, and one opaque byte.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Hard-light blending of a source into a destination under a per-pixel coverage mask. Each
    /// overload takes a destination array and offset, a pixel count, a source (per-pixel array or
    /// one packed colour), and a mask array and offset. A mask byte of 0 skips the pixel, and 255
    /// uses the source unscaled.
    /// </summary>
    internal class SelectionProvider: QueueType
    {
        public SelectionProvider() { }

        /// <summary>
        /// Packed-int form with a per-pixel source. In both arrays alpha is in bits 24-31 and the
        /// channels are in bits 16-23, 8-15 and 0-7. The destination alpha is read into c2.
        /// </summary>
        internal override void ReduceConnection(int[] namesList, int nextUri, int nameInstance, int[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte c1, c2, c3, a2, a1, a3, k1, k2;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    a3 = (byte)((lineHeader[outputID + i] >> 24) & 0xff);
                    a2 = (byte)((lineHeader[outputID + i] >> 16) & 0xff);
                    a1 = (byte)((lineHeader[outputID + i] >> 8) & 0xff);
                    k1 = (byte)(lineHeader[outputID + i] & 0xff);

                    // All four source bytes are scaled by the mask, so channel and alpha keep
                    // their ratio. Alpha 255 and channel 200 under mask 128 become 128 and (25600
                    // + 255) >> 8 = 100.
                    if (containerSet[activeVariable + i] < 255)
                    {
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * containerSet[activeVariable + i] + 0xff) >> 8);
                        a1 = (byte)((a1 * containerSet[activeVariable + i] + 0xff) >> 8);
                        k1 = (byte)((k1 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        c2 = (byte)((namesList[nextUri + i] >> 24) & 0xff);
                        c1 = (byte)((namesList[nextUri + i] >> 16) & 0xff);
                        c3 = (byte)((namesList[nextUri + i] >> 8) & 0xff);
                        k2 = (byte)(namesList[nextUri + i] & 0xff);

                        // t0 is 255 minus the destination alpha and t1 is 255 minus the source
                        // alpha. t2, the product of the two alphas, is used only by the second
                        // branch.
                        var t0 = (byte)(0xff - c2);
                        var t1 = (byte)(0xff - a3);
                        var t2 = a3 * c2;
                        // If twice the source channel is below the source alpha, the channel is
                        // multiplied with the destination; otherwise it is screened. With both
                        // opaque and a destination of 128, a source of 100 gives 2*100*128 >> 8 =
                        // 100, and a source of 200 gives (65025 - 2*127*55 + 255) >> 8 = 200.
                        c1 = (byte)((2 * a2 < a3 ? 2 * a2 * c1 + a2 * t0 + c1 * t1 : t2 - 2 * (c2 - c1) * (a3 - a2) + a2 * t0 + c1 * t1 + 0xff) >> 8);
                        c3 = (byte)((2 * a1 < a3 ? 2 * a1 * c3 + a1 * t0 + c3 * t1 : t2 - 2 * (c2 - c3) * (a3 - a1) + a1 * t0 + c3 * t1 + 0xff) >> 8);
                        k2 = (byte)((2 * k1 < a3 ? 2 * k1 * k2 + k1 * t0 + k2 * t1 : t2 - 2 * (c2 - k2) * (a3 - k1) + k1 * t0 + k2 * t1 + 0xff) >> 8);
                        // The result alpha is the union of both alphas, so 128 over 128 gives 192.
                        c2 = (byte)(a3 + c2 - ((a3 * c2 + 0xff) >> 8));
                        namesList[nextUri + i] = (c2 << 24) + (c1 << 16) + (c3 << 8) + k2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form. The packed colour is unpacked again for every pixel because the mask
        /// scaling overwrites all four of its bytes.
        /// </summary>
        internal override void ReduceConnection(int[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte c1, c2, c3, a2, a1, a3, k1, k2;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 24) & 0xff);
                    a2 = (byte)((lineHeader >> 16) & 0xff);
                    a1 = (byte)((lineHeader >> 8) & 0xff);
                    k1 = (byte)(lineHeader & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * outputID[containerSet + i] + 0xff) >> 8);
                        a1 = (byte)((a1 * outputID[containerSet + i] + 0xff) >> 8);
                        k1 = (byte)((k1 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        c2 = (byte)((namesList[nextUri + i] >> 24) & 0xff);
                        c1 = (byte)((namesList[nextUri + i] >> 16) & 0xff);
                        c3 = (byte)((namesList[nextUri + i] >> 8) & 0xff);
                        k2 = (byte)(namesList[nextUri + i] & 0xff);

                        var t0 = (byte)(0xff - c2);
                        var t1 = (byte)(0xff - a3);
                        var t2 = a3 * c2;
                        c1 = (byte)((2 * a2 < a3 ? 2 * a2 * c1 + a2 * t0 + c1 * t1 : t2 - 2 * (c2 - c1) * (a3 - a2) + a2 * t0 + c1 * t1 + 0xff) >> 8);
                        c3 = (byte)((2 * a1 < a3 ? 2 * a1 * c3 + a1 * t0 + c3 * t1 : t2 - 2 * (c2 - c3) * (a3 - a1) + a1 * t0 + c3 * t1 + 0xff) >> 8);
                        k2 = (byte)((2 * k1 < a3 ? 2 * k1 * k2 + k1 * t0 + k2 * t1 : t2 - 2 * (c2 - k2) * (a3 - k1) + k1 * t0 + k2 * t1 + 0xff) >> 8);
                        c2 = (byte)(a3 + c2 - ((a3 * c2 + 0xff) >> 8));
                        namesList[nextUri + i] = (c2 << 24) + (c1 << 16) + (c3 << 8) + k2;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in both buffers, with channels in bytes 0-2 and alpha in byte 3.
        /// Pixel i starts at offset + 4*i, while the mask advances one byte per pixel.
        /// </summary>
        internal override void ReduceConnection(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte c1, c2, c3, a2, a1, a3, k1, k2;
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
                        a2 = (byte)((a2 * containerSet[activeVariable + i] + 0xff) >> 8);
                        a1 = (byte)((a1 * containerSet[activeVariable + i] + 0xff) >> 8);
                        k1 = (byte)((k1 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        c1 = namesList[nextUri + 4 * i];
                        c3 = namesList[nextUri + 4 * i + 1];
                        k2 = namesList[nextUri + 4 * i + 2];
                        c2 = namesList[nextUri + 4 * i + 3];

                        var t0 = (byte)(0xff - c2);
                        var t1 = (byte)(0xff - a3);
                        var t2 = a3 * c2;
                        c1 = (byte)((2 * a2 < a3 ? 2 * a2 * c1 + a2 * t0 + c1 * t1 : t2 - 2 * (c2 - c1) * (a3 - a2) + a2 * t0 + c1 * t1 + 0xff) >> 8);
                        c3 = (byte)((2 * a1 < a3 ? 2 * a1 * c3 + a1 * t0 + c3 * t1 : t2 - 2 * (c2 - c3) * (a3 - a1) + a1 * t0 + c3 * t1 + 0xff) >> 8);
                        k2 = (byte)((2 * k1 < a3 ? 2 * k1 * k2 + k1 * t0 + k2 * t1 : t2 - 2 * (c2 - k2) * (a3 - k1) + k1 * t0 + k2 * t1 + 0xff) >> 8);
                        c2 = (byte)(a3 + c2 - ((a3 * c2 + 0xff) >> 8));

                        namesList[nextUri + 4 * i] = c1;
                        namesList[nextUri + 4 * i + 1] = c3;
                        namesList[nextUri + 4 * i + 2] = k2;
                        namesList[nextUri + 4 * i + 3] = c2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for four-byte pixels. Bits 16-23 of the colour blend with byte 0,
        /// bits 8-15 with byte 1, bits 0-7 with byte 2, and bits 24-31 are the source alpha.
        /// </summary>
        internal override void ReduceConnection(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte c1, c2, c3, a2, a1, a3, k1, k2;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 24) & 0xff);
                    a2 = (byte)((lineHeader >> 16) & 0xff);
                    a1 = (byte)((lineHeader >> 8) & 0xff);
                    k1 = (byte)(lineHeader & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * outputID[containerSet + i] + 0xff) >> 8);
                        a1 = (byte)((a1 * outputID[containerSet + i] + 0xff) >> 8);
                        k1 = (byte)((k1 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        c1 = namesList[nextUri + 4 * i];
                        c3 = namesList[nextUri + 4 * i + 1];
                        k2 = namesList[nextUri + 4 * i + 2];
                        c2 = namesList[nextUri + 4 * i + 3];

                        var t0 = (byte)(0xff - c2);
                        var t1 = (byte)(0xff - a3);
                        var t2 = a3 * c2;

                        c1 = (byte)((2 * a2 < a3 ? 2 * a2 * c1 + a2 * t0 + c1 * t1 : t2 - 2 * (c2 - c1) * (a3 - a2) + a2 * t0 + c1 * t1 + 0xff) >> 8);
                        c3 = (byte)((2 * a1 < a3 ? 2 * a1 * c3 + a1 * t0 + c3 * t1 : t2 - 2 * (c2 - c3) * (a3 - a1) + a1 * t0 + c3 * t1 + 0xff) >> 8);
                        k2 = (byte)((2 * k1 < a3 ? 2 * k1 * k2 + k1 * t0 + k2 * t1 : t2 - 2 * (c2 - k2) * (a3 - k1) + k1 * t0 + k2 * t1 + 0xff) >> 8);
                        c2 = (byte)(a3 + c2 - ((a3 * c2 + 0xff) >> 8));

                        namesList[nextUri + 4 * i] = c1;
                        namesList[nextUri + 4 * i + 1] = c3;
                        namesList[nextUri + 4 * i + 2] = k2;
                        namesList[nextUri + 4 * i + 3] = c2;
                    }
                }

            }
        }

        /// <summary>
        /// Three-byte opaque destination. t4 fixes the destination alpha at 255, so t0 is 0, the
        /// source*(255 - dest alpha) term vanishes, and t2 is the source alpha times 255. No alpha
        /// is written back.
        /// </summary>
        internal override void JoinIcon(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte t4 = 0xff;
            byte c1, c2, c3, a2, a1, a3, k1, k2;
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
                        a2 = (byte)((a2 * containerSet[activeVariable + i] + 0xff) >> 8);
                        a1 = (byte)((a1 * containerSet[activeVariable + i] + 0xff) >> 8);
                        k1 = (byte)((k1 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        c1 = namesList[nextUri + 3 * i];
                        c3 = namesList[nextUri + 3 * i + 1];
                        k2 = namesList[nextUri + 3 * i + 2];

                        var t0 = (byte)(0xff - t4);
                        var t1 = (byte)(0xff - a3);
                        var t2 = a3 * t4;
                        // An opaque white source always yields 255: it takes the second branch,
                        // (255 - dest)*(255 - 255) is 0, and (65025 + 255) >> 8 = 255. An opaque
                        // black source takes the first branch and yields 0.
                        c1 = (byte)((2 * a2 < a3 ? 2 * a2 * c1 + a2 * t0 + c1 * t1 : t2 - 2 * (t4 - c1) * (a3 - a2) + a2 * t0 + c1 * t1 + 0xff) >> 8);
                        c3 = (byte)((2 * a1 < a3 ? 2 * a1 * c3 + a1 * t0 + c3 * t1 : t2 - 2 * (t4 - c3) * (a3 - a1) + a1 * t0 + c3 * t1 + 0xff) >> 8);
                        k2 = (byte)((2 * k1 < a3 ? 2 * k1 * k2 + k1 * t0 + k2 * t1 : t2 - 2 * (t4 - k2) * (a3 - k1) + k1 * t0 + k2 * t1 + 0xff) >> 8);

                        namesList[nextUri + 3 * i] = c1;
                        namesList[nextUri + 3 * i + 1] = c3;
                        namesList[nextUri + 3 * i + 2] = k2;

                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the three-byte blend. The colour is unpacked and masked again for
        /// each pixel.
        /// </summary>
        internal override void JoinIcon(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte t4 = 0xff;
            byte c1, c2, c3, a2, a1, a3, k1, k2;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    a3 = (byte)((lineHeader >> 24) & 0xff);
                    a2 = (byte)((lineHeader >> 16) & 0xff);
                    a1 = (byte)((lineHeader >> 8) & 0xff);
                    k1 = (byte)(lineHeader & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * outputID[containerSet + i] + 0xff) >> 8);
                        a1 = (byte)((a1 * outputID[containerSet + i] + 0xff) >> 8);
                        k1 = (byte)((k1 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        c1 = namesList[nextUri + 3 * i];
                        c3 = namesList[nextUri + 3 * i + 1];
                        k2 = namesList[nextUri + 3 * i + 2];

                        var t0 = (byte)(0xff - t4);
                        var t1 = (byte)(0xff - a3);
                        var t2 = a3 * t4;
                        c1 = (byte)((2 * a2 < a3 ? 2 * a2 * c1 + a2 * t0 + c1 * t1 : t2 - 2 * (t4 - c1) * (a3 - a2) + a2 * t0 + c1 * t1 + 0xff) >> 8);
                        c3 = (byte)((2 * a1 < a3 ? 2 * a1 * c3 + a1 * t0 + c3 * t1 : t2 - 2 * (t4 - c3) * (a3 - a1) + a1 * t0 + c3 * t1 + 0xff) >> 8);
                        k2 = (byte)((2 * k1 < a3 ? 2 * k1 * k2 + k1 * t0 + k2 * t1 : t2 - 2 * (t4 - k2) * (a3 - k1) + k1 * t0 + k2 * t1 + 0xff) >> 8);

                        namesList[nextUri + 3 * i] = c1;
                        namesList[nextUri + 3 * i + 1] = c3;
                        namesList[nextUri + 3 * i + 2] = k2;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte opaque destination with a two-byte source. Here a3 holds the source value (byte
        /// 0) and c3 holds its alpha (byte 1), so the pixel is skipped when the masked c3 is 0.
        /// </summary>
        internal override void DeleteControl(byte[] namesList, int nextUri, int nameInstance, byte[] lineHeader, int outputID, byte[] containerSet, int activeVariable)
        {
            byte t4 = 0xff;
            byte c1, c3, a3;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (containerSet[activeVariable + i] != 0)
                {
                    a3 = lineHeader[outputID + 2 * i];
                    c3 = lineHeader[outputID + 2 * i + 1];

                    if (containerSet[activeVariable + i] < 255)
                    {
                        c3 = (byte)((c3 * containerSet[activeVariable + i] + 0xff) >> 8);
                        a3 = (byte)((a3 * containerSet[activeVariable + i] + 0xff) >> 8);
                    }

                    if (c3 != 0)
                    {
                        c1 = namesList[nextUri + i];
                        var t0 = (byte)(0xff - t4);
                        var t1 = (byte)(0xff - c3);
                        var t2 = c3 * t4;

                        // The same two-branch rule on one channel. An opaque value of 64 over a
                        // destination of 200 takes the first branch, since 128 < 255, and gives
                        // 2*64*200 >> 8 = 100.
                        c1 = (byte)((2 * a3 < c3 ? 2 * a3 * c1 + a3 * t0 + c1 * t1 : t2 - 2 * (t4 - c1) * (c3 - a3) + a3 * t0 + c1 * t1 + 0xff) >> 8);

                        namesList[nextUri + i] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: bits 8-15 of lineHeader are the alpha and the low byte is the value,
        /// and both are scaled by the mask for each pixel.
        /// </summary>
        internal override void DeleteControl(byte[] namesList, int nextUri, int nameInstance, int lineHeader, byte[] outputID, int containerSet)
        {
            byte t4 = 0xff;
            byte c1, c3, a3;
            int i;

            for (i = 0; i < nameInstance; i++)
            {
                if (outputID[containerSet + i] != 0)
                {
                    c3 = (byte)((lineHeader >> 8) & 0xff);
                    a3 = (byte)(lineHeader & 0xff);

                    if (outputID[containerSet + i] < 255)
                    {
                        c3 = (byte)((c3 * outputID[containerSet + i] + 0xff) >> 8);
                        a3 = (byte)((a3 * outputID[containerSet + i] + 0xff) >> 8);
                    }

                    if (c3 != 0)
                    {
                        c1 = namesList[nextUri + i];
                        var t0 = (byte)(0xff - t4);
                        var t1 = (byte)(0xff - c3);
                        var t2 = c3 * t4;

                        c1 = (byte)((2 * a3 < c3 ? 2 * a3 * c1 + a3 * t0 + c1 * t1 : t2 - 2 * (t4 - c1) * (c3 - a3) + a3 * t0 + c1 * t1 + 0xff) >> 8);

                        namesList[nextUri + i] = c1;
                    }
                }
            }
        }
    }
}
