/*
 * Blends source pixels into a destination buffer in place using a multiply combination on
 * premultiplied values. Each result channel is s*d + s*(255 - dstAlpha) + d*(255 - srcAlpha),
 * divided by 256 and rounded up. Where both sides are opaque the colours multiply, and the
 * transparent part of each side lets the other side through. Coverage bytes scale only the source
 * alpha (or the second source byte), never the colour, and a coverage of zero skips the pixel.
 * EditStore handles 32-bit pixels as packed ints or four bytes, DeleteBookmark three-byte
 * destinations treated as opaque, RebuildConfig one-byte destinations and DeployPartition two-byte
 * destinations. Each comes as a per-pixel source-array overload and a single-packed-colour
 * overload, and no state is shared between them.
 */
namespace SeldaZo
{
    /// <summary>
    /// Supplies multiply-blend overrides of DomainTable's methods; the class holds no fields.
    /// </summary>
    internal class DeploymentAttribute : DomainTable
    {
        public DeploymentAttribute()
        {

        }
        /// <summary>
        /// Per-pixel packed ARGB blend. Source ints come from dataCount at managerDisposed + i,
        /// destination ints are in activeCancel at optionsHandle + i, and coverage bytes come from
        /// currentGenerator at rootKeywords + i. A count of zero or less writes nothing.
        /// </summary>
        internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB, rl, gl, bl;

            for (int i = 0; i < handlerToken; i++)
            {
                if (currentGenerator[rootKeywords + i] != 0)
                {
                    srcA = (byte)((dataCount[managerDisposed + i] >> 24) & 0xFF);
                    srcR = (byte)((dataCount[managerDisposed + i] >> 16) & 0xFF);
                    srcG = (byte)((dataCount[managerDisposed + i] >> 8) & 0xFF);
                    srcB = (byte)((dataCount[managerDisposed + i]) & 0xFF);

                    // Only alpha is scaled by coverage; the colour stays as read, and the
                    // premultiply step below applies the scaled alpha to it. For example, alpha
                    // 200 at coverage 128 becomes (25600 + 255) >> 8 = 100.
                    if (currentGenerator[rootKeywords + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + i] + 0xFF) >> 8);
                    }

                    // Zero alpha after scaling leaves the destination unchanged.
                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstA = (byte)((activeCancel[optionsHandle + i] >> 24) & 0xFF);
                        dstR = (byte)((activeCancel[optionsHandle + i] >> 16) & 0xFF);
                        dstG = (byte)((activeCancel[optionsHandle + i] >> 8) & 0xFF);
                        dstB = (byte)((activeCancel[optionsHandle + i]) & 0xFF);

                        // A fully transparent destination has nothing to multiply, so the else
                        // branch copies the source instead.
                        if (dstA != 0)
                        {
                            // nca, ncr and ncg are the destination red, green and blue
                            // premultiplied by the destination alpha.
                            byte nca = (byte)((dstA * dstR + 0xFF) >> 8);
                            byte ncr = (byte)((dstA * dstG + 0xFF) >> 8);
                            byte ncg = (byte)((dstA * dstB + 0xFF) >> 8);

                            // srcAc and dstAc are the transparencies, 255 minus the alpha of each
                            // side.
                            byte srcAc = (byte)(255 - srcA);
                            byte dstAc = (byte)(255 - dstA);
                            // With both alphas at 255 both transparency terms are zero, so this is
                            // a plain multiply: source red 255 onto destination red 128 gives
                            // (32640 + 255) >> 8 = 128. As dstA falls, more of the source colour
                            // passes through; as srcA falls, more of the destination colour does.
                            dstR = (byte)((rl * nca + rl * dstAc + nca * srcAc + 0xFF) >> 8);
                            dstG = (byte)((gl * ncr + gl * dstAc + ncr * srcAc + 0xFF) >> 8);
                            dstB = (byte)((bl * ncg + bl * dstAc + ncg * srcAc + 0xFF) >> 8);

                            // Alpha union, as in the screen blend; if either alpha is 255, the
                            // result is 255.
                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        }
                        else
                        {
                            // Stores the unpremultiplied source colour with its coverage-scaled
                            // alpha, whereas the other branch stores premultiplied results.
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }

                        // Repacks as ARGB; the parts do not overlap, so + acts as a bitwise or.
                        activeCancel[optionsHandle + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form. The colour channels are unpacked once before the loop because only
        /// alpha changes from pixel to pixel.
        /// </summary>
        internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte dstA, dstR, dstG, dstB, srcA, rl, gl, bl;

            byte srcR = (byte)((dataCount >> 16) & 0xFF);
            byte srcG = (byte)((dataCount >> 8) & 0xFF);
            byte srcB = (byte)((dataCount) & 0xFF);

            for (int i = 0; i < handlerToken; i++)
            {

                if (managerDisposed[currentGenerator + i] != 0)
                {
                    // srcA is reloaded for each pixel because the coverage step below overwrites
                    // it.
                    srcA = (byte)((dataCount >> 24) & 0xFF);

                    if (managerDisposed[currentGenerator + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstA = (byte)((activeCancel[optionsHandle + i] >> 24) & 0xFF);
                        dstR = (byte)((activeCancel[optionsHandle + i] >> 16) & 0xFF);
                        dstG = (byte)((activeCancel[optionsHandle + i] >> 8) & 0xFF);
                        dstB = (byte)((activeCancel[optionsHandle + i]) & 0xFF);

                        if (dstA != 0)
                        {
                            byte nca = (byte)((dstA * dstR + 0xFF) >> 8);
                            byte ncr = (byte)((dstA * dstG + 0xFF) >> 8);
                            byte ncg = (byte)((dstA * dstB + 0xFF) >> 8);

                            byte srcAc = (byte)(255 - srcA);
                            byte dstAc = (byte)(255 - dstA);
                            dstR = (byte)((rl * nca + rl * dstAc + nca * srcAc + 0xFF) >> 8);
                            dstG = (byte)((gl * ncr + gl * dstAc + ncr * srcAc + 0xFF) >> 8);
                            dstB = (byte)((bl * ncg + bl * dstAc + ncg * srcAc + 0xFF) >> 8);

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }

                        activeCancel[optionsHandle + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte form: both pixel arrays hold blue, green, red, alpha at base + 4j, while
        /// coverage steps one byte per pixel.
        /// </summary>
        internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB, rl, gl, bl;
            int j, j4, i4;

            for (j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    j4 = j * 4;
                    srcB = dataCount[managerDisposed + j4];
                    srcG = dataCount[managerDisposed + j4 + 1];
                    srcR = dataCount[managerDisposed + j4 + 2];
                    srcA = dataCount[managerDisposed + j4 + 3];

                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        // The destination pixel uses the same byte offset as the source, measured
                        // from optionsHandle.
                        i4 = optionsHandle + j4;
                        dstB = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstR = activeCancel[i4 + 2];
                        dstA = activeCancel[i4 + 3];

                        if (dstA != 0)
                        {
                            byte nca = (byte)((dstA * dstR + 0xFF) >> 8);
                            byte ncr = (byte)((dstA * dstG + 0xFF) >> 8);
                            byte ncg = (byte)((dstA * dstB + 0xFF) >> 8);

                            byte srcAc = (byte)(255 - srcA);
                            byte dstAc = (byte)(255 - dstA);
                            dstR = (byte)((rl * nca + rl * dstAc + nca * srcAc + 0xFF) >> 8);
                            dstG = (byte)((gl * ncr + gl * dstAc + ncr * srcAc + 0xFF) >> 8);
                            dstB = (byte)((bl * ncg + bl * dstAc + ncg * srcAc + 0xFF) >> 8);
                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }

                        // Stored back in the blue-first order used when reading.
                        activeCancel[i4] = dstB;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstR;
                        activeCancel[i4 + 3] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form for four-byte destinations. Unlike the per-pixel overload above, it
        /// reads and writes each destination pixel as red, green, blue, alpha at optionsHandle +
        /// 4i.
        /// </summary>
        internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte dstA, dstR, dstG, dstB, srcA, rl, gl, bl;
            int i, i4;

            byte srcR = (byte)((dataCount >> 16) & 0xFF);
            byte srcG = (byte)((dataCount >> 8) & 0xFF);
            byte srcB = (byte)((dataCount) & 0xFF);

            for (i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] != 0)
                {
                    // Reloaded for each pixel because coverage scaling overwrites it.
                    srcA = (byte)((dataCount >> 24) & 0xFF);

                    if (managerDisposed[currentGenerator + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        i4 = optionsHandle + i * 4;
                        dstR = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstB = activeCancel[i4 + 2];
                        dstA = activeCancel[i4 + 3];

                        if (dstA != 0)
                        {
                            byte nca = (byte)((dstA * dstR + 0xFF) >> 8);
                            byte ncr = (byte)((dstA * dstG + 0xFF) >> 8);
                            byte ncg = (byte)((dstA * dstB + 0xFF) >> 8);

                            byte srcAc = (byte)(255 - srcA);
                            byte dstAc = (byte)(255 - dstA);
                            dstR = (byte)((rl * nca + rl * dstAc + nca * srcAc + 0xFF) >> 8);
                            dstG = (byte)((gl * ncr + gl * dstAc + ncr * srcAc + 0xFF) >> 8);
                            dstB = (byte)((bl * ncg + bl * dstAc + ncg * srcAc + 0xFF) >> 8);

                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }

                        activeCancel[i4] = dstR;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstB;
                        activeCancel[i4 + 3] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// Multiply blend of four-byte BGRA source pixels onto a three-byte destination (blue,
        /// green, red) that has no alpha. Source pixel j is at managerDisposed + 4j and destination
        /// pixel j is at optionsHandle + 3j.
        /// </summary>
        internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte srcA, dstR, dstG, dstB, srcR, srcG, srcB, nca, ncr, ncg;
            // resA = 255 treats the destination as opaque, which makes dstAc zero so the s*(255 -
            // dstAlpha) term drops out.
            byte resA = 0xFF;
            int j, j4, i4;

            for (j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    j4 = j * 4;
                    srcB = dataCount[managerDisposed + j4];
                    srcG = dataCount[managerDisposed + j4 + 1];
                    srcR = dataCount[managerDisposed + j4 + 2];
                    srcA = dataCount[managerDisposed + j4 + 3];

                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // Here the source colour locals themselves are overwritten with
                        // premultiplied values.
                        srcR = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcG = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcB = (byte)((srcB * srcA + 0xFF) >> 8);

                        i4 = optionsHandle + j * 3;
                        dstB = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstR = activeCancel[i4 + 2];

                        // The destination bytes serve directly as premultiplied colour, since its
                        // alpha is taken as 255.
                        nca = dstR;
                        ncr = dstG;
                        ncg = dstB;

                        byte srcAc = (byte)(255 - srcA);
                        byte dstAc = (byte)(255 - resA);
                        // Example with srcA 255: premultiplied source 128 onto destination 200
                        // gives (25600 + 255) >> 8 = 100. With srcA below 255, the nca*srcAc term
                        // lets part of the destination show through.
                        dstR = (byte)((srcR * nca + srcR * dstAc + nca * srcAc + 0xFF) >> 8);
                        dstG = (byte)((srcG * ncr + srcG * dstAc + ncr * srcAc + 0xFF) >> 8);
                        dstB = (byte)((srcB * ncg + srcB * dstAc + ncg * srcAc + 0xFF) >> 8);

                        // The destination keeps three bytes per pixel; no alpha is written.
                        activeCancel[i4] = dstB;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstR;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form of the three-byte blend. resR, resG and resB keep the unpremultiplied
        /// colour across pixels, while srcR, srcG and srcB receive premultiplied values for each
        /// pixel. The destination is read and written as red, green, blue at optionsHandle + 3i.
        /// </summary>
        internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte srcA, dstR, dstG, dstB, srcR, srcG, srcB, nca, ncr, ncg;
            byte resA = 0xFF;
            int i, i4;

            byte resR = (byte)((dataCount >> 16) & 0xFF);
            byte resG = (byte)((dataCount >> 8) & 0xFF);
            byte resB = (byte)((dataCount) & 0xFF);
            for (i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] != 0)
                {
                    // Reloaded for each pixel because coverage scaling overwrites it.
                    srcA = (byte)((dataCount >> 24) & 0xFF);
                    if (managerDisposed[currentGenerator + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcR = (byte)((resR * srcA + 0xFF) >> 8);
                        srcG = (byte)((resG * srcA + 0xFF) >> 8);
                        srcB = (byte)((resB * srcA + 0xFF) >> 8);

                        i4 = optionsHandle + i * 3;
                        dstR = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstB = activeCancel[i4 + 2];

                        nca = dstR;
                        ncr = dstG;
                        ncg = dstB;

                        byte srcAc = (byte)(255 - srcA);
                        byte dstAc = (byte)(255 - resA);
                        dstR = (byte)((srcR * nca + srcR * dstAc + nca * srcAc + 0xFF) >> 8);
                        dstG = (byte)((srcG * ncr + srcG * dstAc + ncr * srcAc + 0xFF) >> 8);
                        dstB = (byte)((srcB * ncg + srcB * dstAc + ncg * srcAc + 0xFF) >> 8);

                        activeCancel[i4] = dstR;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstB;
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination with a two-byte source: the first source byte is a value and the
        /// second is its weight, and only the weight is scaled by coverage. The weighted value
        /// multiplies the destination byte, and the part of the destination not covered by the
        /// weight passes through. Pixel j reads the source at managerDisposed + 2j and the
        /// destination at optionsHandle + j.
        /// </summary>
        internal override void RebuildConfig(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte srcA, dstA, resA, dstG, srcG;
            // resG = 255 treats the destination as fully weighted, so dstAc is zero.
            byte resG = 0xFF;
            for (int j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    int j2 = j * 2;
                    srcA = dataCount[managerDisposed + j2];
                    srcG = dataCount[managerDisposed + j2 + 1];

                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        srcG = (byte)((srcG * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    // A zero weight leaves the destination unchanged.
                    if (srcG != 0)
                    {
                        resA = (byte)((srcA * srcG + 0xFF) >> 8);

                        dstA = activeCancel[optionsHandle + j];
                        dstG = dstA;

                        byte srcAc = (byte)(255 - srcG);
                        byte dstAc = (byte)(255 - resG);
                        // Reduces to (resA*dstG + dstG*(255 - srcG) + 255) >> 8. Examples: value
                        // 255 with weight 255 onto 100 gives (25500 + 255) >> 8 = 100, leaving it
                        // unchanged; value 0 with weight 255 gives 0.
                        dstA = (byte)((resA * dstG + resA * dstAc + dstG * srcAc + 0xFF) >> 8);
                        activeCancel[optionsHandle + j] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form: the value is the low byte of dataCount, read once into resA2. The weight is
        /// bits 8-15, re-read for each pixel because coverage overwrites srcG.
        /// </summary>
        internal override void RebuildConfig(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte dstA, resA, dstG, srcG;
            byte resG = 0xFF;
            byte resA2 = (byte)(dataCount & 0xFF);
            for (int j = 0; j < handlerToken; j++)
            {
                if (managerDisposed[currentGenerator + j] != 0)
                {
                    srcG = (byte)((dataCount >> 8) & 0xFF);

                    if (managerDisposed[currentGenerator + j] < 0xFF)
                    {
                        srcG = (byte)((srcG * managerDisposed[currentGenerator + j] + 0xFF) >> 8);
                    }

                    if (srcG != 0)
                    {
                        resA = (byte)((resA2 * srcG + 0xFF) >> 8);

                        dstA = activeCancel[optionsHandle + j];
                        dstG = dstA;

                        byte srcAc = (byte)(255 - srcG);
                        byte dstAc = (byte)(255 - resG);
                        dstA = (byte)((resA * dstG + resA * dstAc + dstG * srcAc + 0xFF) >> 8);
                        activeCancel[optionsHandle + j] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte source and two-byte destination, each holding a value byte then a weight byte,
        /// with pixel j at base + 2j in both arrays. The values are combined with the multiply
        /// formula, using the destination weight in dstAc, and the weights are combined as a union.
        /// </summary>
        internal override void DeployPartition(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte srcA, dstA, resA, dstG, srcG;
            for (int j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    int j2 = j * 2;
                    srcA = dataCount[managerDisposed + j2];
                    srcG = dataCount[managerDisposed + j2 + 1];

                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        // Only the weight byte is scaled by coverage.
                        srcG = (byte)((srcG * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    if (srcG != 0)
                    {
                        resA = (byte)((srcA * srcG + 0xFF) >> 8);

                        // The destination value is used as stored, without multiplying it by its
                        // weight.
                        dstA = activeCancel[optionsHandle + j2];
                        dstG = activeCancel[optionsHandle + j2 + 1];

                        byte srcAc = (byte)(255 - srcG);
                        byte dstAc = (byte)(255 - dstG);
                        // Example with both weights 255: value 100 onto 200 gives (20000 + 255) >>
                        // 8 = 79. With a destination weight of 0, dstAc is 255 and the resA*dstAc
                        // term carries the source value through.
                        dstA = (byte)((resA * dstA + resA * dstAc + dstA * srcAc + 0xFF) >> 8);
                        // Weight union: for example, 128 and 128 give 256 - ((16384 + 255) >> 8) =
                        // 192.
                        dstG = (byte)(srcG + dstG - ((srcG * dstG + 0xFF) >> 8));

                        activeCancel[optionsHandle + j2] = dstA;
                        activeCancel[optionsHandle + j2 + 1] = dstG;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form: the low byte of dataCount is the value, read once, and bits 8-15 are the
        /// weight, re-read for each pixel. Destination pixel j occupies bytes optionsHandle + 2j
        /// and + 2j + 1.
        /// </summary>
        internal override void DeployPartition(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte dstA, resA, dstG, srcG;
            byte resA2 = (byte)(dataCount & 0xFF);
            for (int j = 0; j < handlerToken; j++)
            {
                if (managerDisposed[currentGenerator + j] != 0)
                {
                    srcG = (byte)((dataCount >> 8) & 0xFF);

                    if (managerDisposed[currentGenerator + j] < 0xFF)
                    {
                        srcG = (byte)((srcG * managerDisposed[currentGenerator + j] + 0xFF) >> 8);
                    }

                    if (srcG != 0)
                    {
                        resA = (byte)((resA2 * srcG + 0xFF) >> 8);

                        dstA = activeCancel[optionsHandle + j * 2];
                        dstG = activeCancel[optionsHandle + j * 2 + 1];

                        byte srcAc = (byte)(255 - srcG);
                        byte dstAc = (byte)(255 - dstG);
                        dstA = (byte)((resA * dstA + resA * dstAc + dstA * srcAc + 0xFF) >> 8);
                        // The weights combine by union, as in the per-pixel overload.
                        dstG = (byte)(srcG + dstG - ((srcG * dstG + 0xFF) >> 8));

                        activeCancel[optionsHandle + j * 2] = dstA;
                        activeCancel[optionsHandle + j * 2 + 1] = dstG;
                    }
                }
            }
        }
    }
}
