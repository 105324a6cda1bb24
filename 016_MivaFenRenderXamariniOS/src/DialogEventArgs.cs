/*
 * Composites source pixels onto a target pixel buffer in place, using the premultiplied multiply
 * blend: each channel becomes source times target, plus each side's colour where the other does
 * not cover it. Every method walks urlCount pixels, skips those whose coverage byte is zero,
 * scales the source alpha by that coverage, and rewrites only the target array. The methods come
 * in pairs: one reads a source buffer from an offset, the other blends one packed colour, and both
 * take a per-pixel coverage array. CheckClient serves targets with alpha, OrderPage opaque RGB,
 * AttachDevice opaque gray and LoadConfig gray with alpha.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// PDF rendering utility class.
    /// </summary>
    internal class DialogEventArgs : TreeNodeSerializer
    {
        /// <summary>
        /// The constructor does nothing; all work happens in the overridden blend methods, which
        /// read no fields, so calls are independent of each other.
        /// </summary>
        public DialogEventArgs()
        {
        }

        /// <summary>
        /// Blends packed ARGB ints from rootQuery at address onto packed ARGB ints in wrapperHeader
        /// at syncObjectCollection, with one coverage byte per pixel from childPath at firstId.
        /// Both buffers are stored unpremultiplied, so both sides are premultiplied before the
        /// blend and the result is divided back by the new alpha.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte dstPremRed;
            byte srcPremBlue;
            byte srcPremGreen;
            byte srcPremRed;
            byte srcBlue;
            byte srcGreen;
            byte srcRed;
            byte srcAlpha;
            byte dstPremBlue;
            byte dstPremGreen;

            // A urlCount of zero or less writes nothing; index i addresses the same pixel in all
            // three arrays, so each must hold urlCount entries past its offset.
            for (int i = 0; i < urlCount; i++)
            {
                // A zero coverage byte leaves the target pixel untouched and skips all the
                // arithmetic for it.
                if (childPath[firstId + i] != 0)
                {
                    // Shifting right and then masking with 0xFF extracts each channel whatever the
                    // sign, so an int whose alpha is 128 or more, and therefore negative, still
                    // yields the right byte.
                    srcAlpha = (byte)((rootQuery[address + i] >> 24) & 0xFF);
                    srcRed = (byte)((rootQuery[address + i] >> 16) & 0xFF);
                    srcGreen = (byte)((rootQuery[address + i] >> 8) & 0xFF);
                    srcBlue = (byte)((rootQuery[address + i]) & 0xFF);

                    // Coverage below 255 scales the source alpha: (a * c + 255) >> 8 approximates
                    // a * c / 255, so alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                    // Full coverage is skipped because this formula would return the same alpha
                    // anyway.
                    if (childPath[firstId + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * childPath[firstId + i] + 0xFF) >> 8);

                    // A source alpha of zero, whether stored or produced by coverage scaling,
                    // contributes nothing, so the target pixel is left as it was.
                    if (srcAlpha != 0)
                    {
                        // Premultiply the source with the same rounding shift; red 200 at alpha
                        // 128 becomes (25600 + 255) >> 8 = 100.
                        srcPremRed = (byte)((srcRed * srcAlpha + 0xFF) >> 8);
                        srcPremGreen = (byte)((srcGreen * srcAlpha + 0xFF) >> 8);
                        srcPremBlue = (byte)((srcBlue * srcAlpha + 0xFF) >> 8);

                        dstAlpha = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        dstRed = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        dstGreen = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        dstBlue = (byte)((wrapperHeader[syncObjectCollection + i]) & 0xFF);

                        // A target with alpha zero has no colour to mix with, so the else branch
                        // copies the source channels and the coverage-scaled alpha as they are.
                        if (dstAlpha != 0)
                        {
                            dstPremRed = (byte)((dstRed * dstAlpha + 0xFF) >> 8);
                            dstPremGreen = (byte)((dstGreen * dstAlpha + 0xFF) >> 8);
                            dstPremBlue = (byte)((dstBlue * dstAlpha + 0xFF) >> 8);

                            // The inverse alphas are the uncovered share of each side, 255 meaning
                            // fully uncovered.
                            byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                            byte invDstAlpha = (byte)(0xFF - dstAlpha);

                            // Each channel is srcPrem * dstPrem + srcPrem * (255 - dstAlpha) +
                            // dstPrem * (255 - srcAlpha), scaled back by >> 8. Over an opaque
                            // target red of 200, an opaque black source gives (0 + 255) >> 8 = 0,
                            // while opaque white gives (255 * 200 + 255) >> 8 = 200 and leaves it
                            // unchanged.
                            dstRed = (byte)((srcPremRed * dstPremRed + srcPremRed * invDstAlpha + dstPremRed * invSrcAlpha + 0xFF) >> 8);
                            dstGreen = (byte)((srcPremGreen * dstPremGreen + srcPremGreen * invDstAlpha + dstPremGreen * invSrcAlpha + 0xFF) >> 8);
                            dstBlue = (byte)((srcPremBlue * dstPremBlue + srcPremBlue * invDstAlpha + dstPremBlue * invSrcAlpha + 0xFF) >> 8);

                            // The new alpha is the union s + d - s * d / 255; two alphas of 128
                            // give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192. It is at least the
                            // larger input, so it is never zero in this branch and the divisions
                            // below are defined.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xFF) >> 8));
                            // Unpremultiply with rounding as (c * 255 + a / 2) / a; premultiplied
                            // 60 at alpha 192 gives (15300 + 96) / 192 = 80. Math.Min caps any
                            // rounding overshoot at 255 before the byte cast.
                            dstRed = (byte)System.Math.Min(0xFF, (dstRed * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstGreen = (byte)System.Math.Min(0xFF, (dstGreen * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstBlue = (byte)System.Math.Min(0xFF, (dstBlue * 0xFF + dstAlpha / 2) / dstAlpha);
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = srcAlpha;
                        }

                        // Repack as ARGB; the byte values promote to int before shifting, and the
                        // four fields do not overlap, so the additions act like a bitwise or.
                        wrapperHeader[syncObjectCollection + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array form above, but the source is one packed ARGB colour, rootQuery,
        /// painted through the coverage bytes of address starting at childPath.
        /// </summary>
        internal override void CheckClient(int[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte dstPremRed;
            byte dstPremGreen;
            byte dstPremBlue;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcPremRed;
            byte srcPremGreen;
            byte srcPremBlue;
            byte srcAlpha;

            // The colour channels are the same for every pixel, so they are unpacked once before
            // the loop.
            srcRed = ((byte)((rootQuery >> 16) & 0xFF));
            srcGreen = ((byte)((rootQuery >> 8) & 0xFF));
            srcBlue = ((byte)(rootQuery & 0xFF));

            for (int i = 0; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Alpha is re-read from the colour on each pixel because the coverage scaling
                    // below overwrites srcAlpha for the current pixel only.
                    srcAlpha = (byte)((rootQuery >> 24) & 0xFF);

                    if (address[childPath + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * address[childPath + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremRed = (byte)((srcRed * srcAlpha + 0xFF) >> 8);
                        srcPremGreen = (byte)((srcGreen * srcAlpha + 0xFF) >> 8);
                        srcPremBlue = (byte)((srcBlue * srcAlpha + 0xFF) >> 8);

                        dstAlpha = (byte)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF);
                        dstRed = (byte)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF);
                        dstGreen = (byte)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF);
                        dstBlue = (byte)((wrapperHeader[syncObjectCollection + i]) & 0xFF);

                        // Premultiplying the target and dividing afterwards is only needed here; a
                        // transparent target just receives the colour with its scaled alpha.
                        if (dstAlpha != 0)
                        {
                            dstPremRed = (byte)((dstRed * dstAlpha + 0xFF) >> 8);
                            dstPremGreen = (byte)((dstGreen * dstAlpha + 0xFF) >> 8);
                            dstPremBlue = (byte)((dstBlue * dstAlpha + 0xFF) >> 8);

                            byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                            byte invDstAlpha = (byte)(0xFF - dstAlpha);

                            dstRed = (byte)((srcPremRed * dstPremRed + srcPremRed * invDstAlpha + dstPremRed * invSrcAlpha + 0xFF) >> 8);
                            dstGreen = (byte)((srcPremGreen * dstPremGreen + srcPremGreen * invDstAlpha + dstPremGreen * invSrcAlpha + 0xFF) >> 8);
                            dstBlue = (byte)((srcPremBlue * dstPremBlue + srcPremBlue * invDstAlpha + dstPremBlue * invSrcAlpha + 0xFF) >> 8);

                            dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xFF) >> 8));
                            dstRed = (byte)System.Math.Min(0xFF, (dstRed * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstGreen = (byte)System.Math.Min(0xFF, (dstGreen * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstBlue = (byte)System.Math.Min(0xFF, (dstBlue * 0xFF + dstAlpha / 2) / dstAlpha);
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = srcAlpha;
                        }

                        // The result goes back in the same ARGB layout the target was read in,
                        // alpha included, so later blends onto this pixel see the combined
                        // coverage.
                        wrapperHeader[syncObjectCollection + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the first method: source and target hold four bytes per pixel in the
        /// order red, green, blue, alpha, so pixel i starts at offset + 4 * i, while coverage stays
        /// one byte per pixel at firstId + i.
        /// </summary>
        internal override void CheckClient(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte dstGreen;
            byte dstRed;
            byte dstPremRed;
            byte dstAlpha;
            byte dstBlue;
            byte srcPremBlue;
            byte srcPremGreen;
            byte srcPremRed;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcAlpha;
            byte dstPremGreen;
            byte dstPremBlue;

            for (int i = 0; i < urlCount; i++)
            {
                if (childPath[firstId + i] != 0)
                {
                    // Source channels are plain bytes here, so no shifting or masking is needed.
                    srcRed = (rootQuery[address + 4 * i]);
                    srcGreen = (rootQuery[address + 4 * i + 1]);
                    srcBlue = (rootQuery[address + 4 * i + 2]);
                    srcAlpha = (rootQuery[address + 4 * i + 3]);

                    if (childPath[firstId + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * childPath[firstId + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremRed = (byte)((srcRed * srcAlpha + 0xFF) >> 8);
                        srcPremGreen = (byte)((srcGreen * srcAlpha + 0xFF) >> 8);
                        srcPremBlue = (byte)((srcBlue * srcAlpha + 0xFF) >> 8);

                        // The target is read with the same stride and channel order as the source.
                        dstRed = wrapperHeader[syncObjectCollection + 4 * i];
                        dstGreen = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        dstBlue = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        dstAlpha = wrapperHeader[syncObjectCollection + 4 * i + 3];

                        if (dstAlpha != 0)
                        {
                            dstPremRed = (byte)((dstRed * dstAlpha + 0xFF) >> 8);
                            dstPremGreen = (byte)((dstGreen * dstAlpha + 0xFF) >> 8);
                            dstPremBlue = (byte)((dstBlue * dstAlpha + 0xFF) >> 8);

                            byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                            byte invDstAlpha = (byte)(0xFF - dstAlpha);

                            // Same blend terms as the packed-int form, so results match for equal
                            // channel values whichever buffer layout holds them.
                            dstRed = (byte)((srcPremRed * dstPremRed + srcPremRed * invDstAlpha + dstPremRed * invSrcAlpha + 0xFF) >> 8);
                            dstGreen = (byte)((srcPremGreen * dstPremGreen + srcPremGreen * invDstAlpha + dstPremGreen * invSrcAlpha + 0xFF) >> 8);
                            dstBlue = (byte)((srcPremBlue * dstPremBlue + srcPremBlue * invDstAlpha + dstPremBlue * invSrcAlpha + 0xFF) >> 8);

                            dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xFF) >> 8));
                            dstRed = (byte)System.Math.Min(0xFF, (dstRed * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstGreen = (byte)System.Math.Min(0xFF, (dstGreen * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstBlue = (byte)System.Math.Min(0xFF, (dstBlue * 0xFF + dstAlpha / 2) / dstAlpha);
                        }
                        else
                        {
                            // A transparent target takes the source colour unchanged together with
                            // its coverage-scaled alpha.
                            dstRed = (srcRed);
                            dstGreen = (srcGreen);
                            dstBlue = (srcBlue);
                            dstAlpha = (srcAlpha);
                        }

                        // All four bytes are written, alpha last, in the order they were read.
                        wrapperHeader[syncObjectCollection + 4 * i] = dstRed;
                        wrapperHeader[syncObjectCollection + 4 * i + 1] = dstGreen;
                        wrapperHeader[syncObjectCollection + 4 * i + 2] = dstBlue;
                        wrapperHeader[syncObjectCollection + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for RGBA byte targets; the colour argument stays packed as ARGB in an
        /// int even though the target stores red first.
        /// </summary>
        internal override void CheckClient(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte dstRed;
            byte dstGreen;
            byte dstPremRed;
            byte dstAlpha;
            byte dstBlue;
            byte dstPremGreen;
            byte dstPremBlue;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcPremBlue;
            byte srcPremGreen;
            byte srcPremRed;
            byte srcAlpha;

            // Unpacked once, as the colour does not change across the span.
            srcRed = (byte)((rootQuery >> 16) & 0xFF);
            srcGreen = (byte)((rootQuery >> 8) & 0xFF);
            srcBlue = (byte)(rootQuery & 0xFF);

            for (int i = 0; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Re-read per pixel because the coverage scaling on the previous pixel
                    // replaced srcAlpha.
                    srcAlpha = (byte)((rootQuery >> 24) & 0xFF);

                    if (address[childPath + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * address[childPath + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremRed = (byte)((srcRed * srcAlpha + 0xFF) >> 8);
                        srcPremGreen = (byte)((srcGreen * srcAlpha + 0xFF) >> 8);
                        srcPremBlue = (byte)((srcBlue * srcAlpha + 0xFF) >> 8);

                        dstRed = wrapperHeader[syncObjectCollection + 4 * i];
                        dstGreen = wrapperHeader[syncObjectCollection + 4 * i + 1];
                        dstBlue = wrapperHeader[syncObjectCollection + 4 * i + 2];
                        dstAlpha = wrapperHeader[syncObjectCollection + 4 * i + 3];

                        // A nonzero target alpha takes the full blend; zero alpha falls through to
                        // copying the colour.
                        if (dstAlpha != 0)
                        {
                            dstPremRed = (byte)((dstRed * dstAlpha + 0xFF) >> 8);
                            dstPremGreen = (byte)((dstGreen * dstAlpha + 0xFF) >> 8);
                            dstPremBlue = (byte)((dstBlue * dstAlpha + 0xFF) >> 8);

                            byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                            byte invDstAlpha = (byte)(0xFF - dstAlpha);

                            dstRed = (byte)((srcPremRed * dstPremRed + srcPremRed * invDstAlpha + dstPremRed * invSrcAlpha + 0xFF) >> 8);
                            dstGreen = (byte)((srcPremGreen * dstPremGreen + srcPremGreen * invDstAlpha + dstPremGreen * invSrcAlpha + 0xFF) >> 8);
                            dstBlue = (byte)((srcPremBlue * dstPremBlue + srcPremBlue * invDstAlpha + dstPremBlue * invSrcAlpha + 0xFF) >> 8);

                            dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xFF) >> 8));
                            dstRed = (byte)System.Math.Min(0xFF, (dstRed * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstGreen = (byte)System.Math.Min(0xFF, (dstGreen * 0xFF + dstAlpha / 2) / dstAlpha);
                            dstBlue = (byte)System.Math.Min(0xFF, (dstBlue * 0xFF + dstAlpha / 2) / dstAlpha);
                        }
                        else
                        {
                            dstRed = srcRed;
                            dstGreen = srcGreen;
                            dstBlue = srcBlue;
                            dstAlpha = srcAlpha;
                        }

                        // Channels are written back at offset + 4 * i in red, green, blue, alpha
                        // order.
                        wrapperHeader[syncObjectCollection + 4 * i] = dstRed;
                        wrapperHeader[syncObjectCollection + 4 * i + 1] = dstGreen;
                        wrapperHeader[syncObjectCollection + 4 * i + 2] = dstBlue;
                        wrapperHeader[syncObjectCollection + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends red, green, blue, alpha source bytes onto a three-byte RGB target that has no
        /// alpha channel; the target is treated as opaque, so its channels serve directly as
        /// premultiplied values.
        /// </summary>
        internal override void OrderPage(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            // With the target alpha pinned at 255, invDstAlpha is zero, so the middle term of the
            // blend vanishes and no alpha union or division is needed afterwards.
            byte dstAlpha = 0xFF;

            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte origRed;
            byte origGreen;
            byte origBlue;
            byte srcPremBlue;
            byte srcPremGreen;
            byte srcPremRed;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte srcAlpha;

            for (int i = 0; i < urlCount; i++)
            {
                // Pixels with zero coverage keep their target colour.
                if (childPath[firstId + i] != 0)
                {
                    srcRed = (rootQuery[address + 4 * i]);
                    srcGreen = (rootQuery[address + 4 * i + 1]);
                    srcBlue = (rootQuery[address + 4 * i + 2]);
                    srcAlpha = (rootQuery[address + 4 * i + 3]);

                    if (childPath[firstId + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * childPath[firstId + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremRed = (byte)((srcRed * srcAlpha + 0xFF) >> 8);
                        srcPremGreen = (byte)((srcGreen * srcAlpha + 0xFF) >> 8);
                        srcPremBlue = (byte)((srcBlue * srcAlpha + 0xFF) >> 8);

                        // Target pixels are three bytes apart while source pixels are four, so the
                        // two buffers use different strides for the same i.
                        dstRed = wrapperHeader[syncObjectCollection + 3 * i];
                        dstGreen = wrapperHeader[syncObjectCollection + 3 * i + 1];
                        dstBlue = wrapperHeader[syncObjectCollection + 3 * i + 2];
                        // The original target values are kept separately and feed every term of
                        // the formula.
                        origRed = dstRed;
                        origGreen = dstGreen;
                        origBlue = dstBlue;

                        byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                        byte invDstAlpha = (byte)(0xFF - dstAlpha);

                        // Source red 0 at alpha 128 over target red 200 gives srcPrem 0,
                        // invSrcAlpha 127 and (200 * 127 + 255) >> 8 = 100, halving the target.
                        dstRed = (byte)((srcPremRed * origRed + srcPremRed * invDstAlpha + origRed * invSrcAlpha + 0xFF) >> 8);
                        dstGreen = (byte)((srcPremGreen * origGreen + srcPremGreen * invDstAlpha + origGreen * invSrcAlpha + 0xFF) >> 8);
                        dstBlue = (byte)((srcPremBlue * origBlue + srcPremBlue * invDstAlpha + origBlue * invSrcAlpha + 0xFF) >> 8);

                        // Only the three colour bytes are written; the target stays opaque by
                        // construction.
                        wrapperHeader[syncObjectCollection + 3 * i] = dstRed;
                        wrapperHeader[syncObjectCollection + 3 * i + 1] = dstGreen;
                        wrapperHeader[syncObjectCollection + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour onto the opaque three-byte RGB target, through the coverage
        /// bytes of address from childPath.
        /// </summary>
        internal override void OrderPage(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte dstAlpha = 0xFF;

            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte origRed;
            byte origGreen;
            byte srcPremBlue;
            byte srcPremGreen;
            byte srcPremRed;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte origBlue;
            byte srcAlpha;

            // The colour channels are fixed for the whole span, so they are taken out once.
            srcRed = ((byte)((rootQuery >> 16) & 0xFF));
            srcGreen = ((byte)((rootQuery >> 8) & 0xFF));
            srcBlue = ((byte)(rootQuery & 0xFF));

            for (int i = 0; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Alpha is re-read each pixel since the coverage scaling below overwrites it.
                    srcAlpha = (byte)((rootQuery >> 24) & 0xFF);

                    if (address[childPath + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * address[childPath + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremRed = (byte)((srcRed * srcAlpha + 0xFF) >> 8);
                        srcPremGreen = (byte)((srcGreen * srcAlpha + 0xFF) >> 8);
                        srcPremBlue = (byte)((srcBlue * srcAlpha + 0xFF) >> 8);

                        // Three-byte stride for the RGB target.
                        dstRed = wrapperHeader[syncObjectCollection + 3 * i];
                        dstGreen = wrapperHeader[syncObjectCollection + 3 * i + 1];
                        dstBlue = wrapperHeader[syncObjectCollection + 3 * i + 2];
                        origRed = dstRed;
                        origGreen = dstGreen;
                        origBlue = dstBlue;

                        byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                        byte invDstAlpha = (byte)(0xFF - dstAlpha);

                        // With invDstAlpha zero only the product term and the target's uncovered
                        // share remain, so opaque white leaves a channel as it was and opaque
                        // black sets it to zero.
                        dstRed = (byte)((srcPremRed * origRed + srcPremRed * invDstAlpha + origRed * invSrcAlpha + 0xFF) >> 8);
                        dstGreen = (byte)((srcPremGreen * origGreen + srcPremGreen * invDstAlpha + origGreen * invSrcAlpha + 0xFF) >> 8);
                        dstBlue = (byte)((srcPremBlue * origBlue + srcPremBlue * invDstAlpha + origBlue * invSrcAlpha + 0xFF) >> 8);

                        // The blended channels overwrite the target in place.
                        wrapperHeader[syncObjectCollection + 3 * i] = dstRed;
                        wrapperHeader[syncObjectCollection + 3 * i + 1] = dstGreen;
                        wrapperHeader[syncObjectCollection + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a gray-plus-alpha source, two bytes per pixel with gray first, onto an opaque
        /// one-byte gray target; it is the RGB target blend reduced to a single channel.
        /// </summary>
        internal override void AttachDevice(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte dstAlpha = 0xFF;

            byte dstGray;
            byte origGray;
            byte srcPremGray;
            byte srcGray;
            byte srcAlpha;

            for (int i = 0; i < urlCount; i++)
            {
                if (childPath[firstId + i] != 0)
                {
                    // Source pairs are indexed at 2 * i, while the target and the coverage use i.
                    srcGray = (rootQuery[address + 2 * i]);
                    srcAlpha = (rootQuery[address + 2 * i + 1]);

                    if (childPath[firstId + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * childPath[firstId + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremGray = (byte)((srcGray * srcAlpha + 0xFF) >> 8);
                        // The target gray is taken as opaque and so is already its own
                        // premultiplied value.
                        dstGray = wrapperHeader[syncObjectCollection + i];
                        origGray = dstGray;

                        byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                        byte invDstAlpha = (byte)(0xFF - dstAlpha);

                        // This reduces to (srcPremGray * gray + gray * (255 - srcAlpha) + 255) >>
                        // 8; opaque white leaves a gray of g at (255 * (g + 1)) >> 8 = g, and
                        // opaque black gives zero.
                        dstGray = (byte)((srcPremGray * origGray + srcPremGray * invDstAlpha + origGray * invSrcAlpha + 0xFF) >> 8);

                        // Only the gray byte is written; the target carries no alpha.
                        wrapperHeader[syncObjectCollection + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Single gray colour packed in an int with gray in bits 0 to 7 and alpha in bits 8 to 15,
        /// not in bits 24 to 31 as in the colour methods.
        /// </summary>
        internal override void AttachDevice(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte dstAlpha = 0xFF;

            byte srcPremGray;
            byte dstGray;
            byte origGray;
            byte srcAlpha;
            // The gray value is constant across the span, so it is read once.
            byte srcGray = (byte)(rootQuery & 0xFF);

            for (int i = 0; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Alpha comes from bits 8 to 15 and is re-read per pixel because coverage
                    // scaling overwrites it.
                    srcAlpha = (byte)((rootQuery >> 8) & 0xFF);

                    if (address[childPath + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * address[childPath + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremGray = (byte)((srcGray * srcAlpha + 0xFF) >> 8);

                        dstGray = wrapperHeader[syncObjectCollection + i];
                        origGray = dstGray;

                        byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                        byte invDstAlpha = (byte)(0xFF - dstAlpha);

                        // Same reduced single-channel formula as the array form, applied to the
                        // fixed gray.
                        dstGray = (byte)((srcPremGray * origGray + srcPremGray * invDstAlpha + origGray * invSrcAlpha + 0xFF) >> 8);

                        // The result replaces the target gray in place.
                        wrapperHeader[syncObjectCollection + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a gray-plus-alpha source onto a gray-plus-alpha target, both two bytes per pixel
        /// with gray first; it follows the RGBA path with one colour channel.
        /// </summary>
        internal override void LoadConfig(byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
        {
            byte dstGray;
            byte dstAlpha;
            byte origGray;
            byte srcPremGray;
            byte srcGray;
            byte srcAlpha;

            for (int i = 0; i < urlCount; i++)
            {
                if (childPath[firstId + i] != 0)
                {
                    // Source gray and alpha are read as a pair at address + 2 * i.
                    srcGray = (rootQuery[address + 2 * i]);
                    srcAlpha = (rootQuery[address + 2 * i + 1]);

                    // Coverage scales the source alpha just as in the colour paths.
                    if (childPath[firstId + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * childPath[firstId + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremGray = (byte)((srcGray * srcAlpha + 0xFF) >> 8);

                        // The target gray is multiplied by the target alpha, as in the colour
                        // targets that carry alpha; a transparent target takes the source as is.
                        dstGray = wrapperHeader[syncObjectCollection + 2 * i];
                        dstAlpha = wrapperHeader[syncObjectCollection + 2 * i + 1];
                        if (dstAlpha != 0)
                        {
                            origGray = (byte)((dstGray * dstAlpha + 0xFF) >> 8);

                            byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                            byte invDstAlpha = (byte)(0xFF - dstAlpha);

                            dstGray = (byte)((srcPremGray * origGray + srcPremGray * invDstAlpha + origGray * invSrcAlpha + 0xFF) >> 8);
                            // Same alpha union as the colour paths.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xFF) >> 8));
                            // Unpremultiply the gray against the union alpha: premultiplied 60 at
                            // alpha 192 gives (15300 + 96) / 192 = 80, and Math.Min caps overshoot
                            // at 255.
                            dstGray = (byte)System.Math.Min(0xFF, (dstGray * 0xFF + dstAlpha / 2) / dstAlpha);
                        }
                        else
                        {
                            // A transparent target takes the source gray unchanged with its
                            // coverage-scaled alpha.
                            dstGray = srcGray;
                            dstAlpha = srcAlpha;
                        }

                        // Gray and alpha are written back as a pair at the same offsets they were
                        // read from.
                        wrapperHeader[syncObjectCollection + 2 * i] = dstGray;
                        wrapperHeader[syncObjectCollection + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single gray colour, gray in bits 0 to 7 and alpha in bits 8 to 15, onto a
        /// gray-plus-alpha target through the coverage bytes of address from childPath.
        /// </summary>
        internal override void LoadConfig(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
        {
            byte dstGray;
            byte dstAlpha;
            byte origGray;
            byte srcPremGray;
            byte srcAlpha;
            byte srcGray = (byte)(rootQuery & 0xFF);

            for (int i = 0; i < urlCount; i++)
            {
                if (address[childPath + i] != 0)
                {
                    // Alpha is taken fresh from the colour each pixel because the coverage scaling
                    // below replaces it.
                    srcAlpha = (byte)((rootQuery >> 8) & 0xFF);

                    if (address[childPath + i] < 0xFF)
                        srcAlpha = (byte)((srcAlpha * address[childPath + i] + 0xFF) >> 8);

                    if (srcAlpha != 0)
                    {
                        srcPremGray = (byte)((srcGray * srcAlpha + 0xFF) >> 8);

                        // The target pair is read at syncObjectCollection + 2 * i, gray first.
                        dstGray = wrapperHeader[syncObjectCollection + 2 * i];
                        dstAlpha = wrapperHeader[syncObjectCollection + 2 * i + 1];
                        if (dstAlpha != 0)
                        {
                            // The target gray is premultiplied by its own alpha before blending.
                            origGray = (byte)((dstGray * dstAlpha + 0xFF) >> 8);

                            byte invSrcAlpha = (byte)(0xFF - srcAlpha);
                            byte invDstAlpha = (byte)(0xFF - dstAlpha);

                            dstGray = (byte)((srcPremGray * origGray + srcPremGray * invDstAlpha + origGray * invSrcAlpha + 0xFF) >> 8);
                            // Alpha union; two alphas of 128 give 192, and the result is never
                            // below the larger input, so the next division is defined.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xFF) >> 8));
                            // Rounded unpremultiply back to a stored gray, capped at 255.
                            dstGray = (byte)System.Math.Min(0xFF, (dstGray * 0xFF + dstAlpha / 2) / dstAlpha);
                        }
                        else
                        {
                            dstGray = srcGray;
                            dstAlpha = srcAlpha;
                        }

                        // Both bytes of the pair are rewritten, so the target's alpha accumulates
                        // coverage across successive blends.
                        wrapperHeader[syncObjectCollection + 2 * i] = dstGray;
                        wrapperHeader[syncObjectCollection + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }
    }
}
