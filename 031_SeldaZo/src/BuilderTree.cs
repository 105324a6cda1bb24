/*
 * Composites a source onto a run of destination pixels with the overlay blend, done in
 * premultiplied form with integer arithmetic and weighted by one coverage byte per pixel. Each
 * overload walks childVersion pixels and skips those whose coverage is 0. When coverage is below
 * 255 it scales the source alpha, and a pixel is skipped again if that alpha is 0. The source is
 * either a second pixel run or one packed colour used for every pixel. Destinations are packed
 * ARGB ints, 4-byte RGBA, 3-byte RGB or single bytes, and those without an alpha channel are
 * treated as opaque.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SeldaZo
{
    /// <summary>
    /// Each overload writes its result into its first array argument in place and keeps no state
    /// between calls.
    /// </summary>
    internal class BuilderTree : BookmarkHelper
    {
        public BuilderTree() { }

        /// <summary>
        /// Blends packed ARGB source pixels from previousCaption, starting at activeSession, onto
        /// childVersion packed ARGB pixels of uriInitialized, starting at generatorDisposed.
        /// Coverage for pixel i is variableID[addressToken + i]. Both offsets count whole pixels,
        /// so each array needs at least offset + childVersion ints.
        /// </summary>
        internal override void AllocatePlugin(int[] uriInitialized, int generatorDisposed, int childVersion, int[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                // Pinning both arrays keeps them in place while the raw pointers walk them; the
                // two pointers step one int, one pixel, per iteration together with i.
                fixed (int* pixelsPtr = uriInitialized, maskPixelsPtr = previousCaption)
                {
                    int* dstPixelFixed = pixelsPtr + generatorDisposed;
                    int* maskPixelsFixed = maskPixelsPtr + activeSession;
                    int pixelsCount = childVersion;

                    byte maskA, maskR, maskG, maskB;
                    byte sR, sG, sB, dA, dR, dG, dB;
                    byte dR1, dG1, dB1;

                    byte a;

                    for (int i = 0; i < pixelsCount; i++, dstPixelFixed++, maskPixelsFixed++)
                    {
                        // A coverage byte of 0 leaves the destination pixel exactly as it was.
                        if (variableID[addressToken + i] != 0) //forward scan
                        {
                            // Unpacks the source pixel with alpha in bits 24–31, then red, green
                            // and blue in the lower bytes.
                            maskA = (byte)(((*maskPixelsFixed >> 24) & 0xff));
                            maskR = (byte)(((*maskPixelsFixed >> 16) & 0xff));
                            maskG = (byte)(((*maskPixelsFixed >> 8) & 0xff));
                            maskB = (byte)(((*maskPixelsFixed) & 0xff));

                            // (x*y + 255) >> 8 approximates x*y/255 with a shift. For example,
                            // alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100. Full
                            // coverage leaves alpha as it is.
                            if (variableID[addressToken + i] < 255)
                                maskA = (byte)((maskA * variableID[addressToken + i] + 255) >> 8);

                            // Only a source alpha of 0 can reach 0 here, because the +255 rounds
                            // any non-zero product up to at least 1. Such a pixel leaves the
                            // destination unchanged.
                            if (maskA != 0)
                            {
                                // Premultiplies the source colour by its scaled alpha, since the
                                // overlay formula works on premultiplied channels; red 200 at
                                // alpha 128 becomes (25600 + 255) >> 8 = 100.
                                sR = (byte)((maskR * maskA + 255) >> 8);
                                sG = (byte)((maskG * maskA + 255) >> 8);
                                sB = (byte)((maskB * maskA + 255) >> 8);

                                dA = (byte)(((*dstPixelFixed >> 24) & 0xff));
                                dR = (byte)(((*dstPixelFixed >> 16) & 0xff));
                                dG = (byte)(((*dstPixelFixed >> 8) & 0xff));
                                dB = (byte)(((*dstPixelFixed) & 0xff));

                                // Premultiplies the destination colour into dR1..dB1. dR, dG and
                                // dB keep their raw values, which are used only in the branch
                                // tests below.
                                dR1 = (byte)((dR * dA + 255) >> 8);
                                dG1 = (byte)((dG * dA + 255) >> 8);
                                dB1 = (byte)((dB * dA + 255) >> 8);

                                // 255 − alpha on each side is the weight that carries one layer
                                // through where the other is transparent.
                                byte dA1 = (byte)(255 - dA);
                                byte sA2 = (byte)(255 - maskA);

                                // Overlay per channel in premultiplied terms, with 1 written as
                                // 255. The first branch is 2·s·d + s·(1−dA) + d·(1−sA), and the
                                // second is s·(1+dA) + d·(1+sA) − 2·s·d − sA·dA. The sum is on a
                                // 255² scale, and >> 8 brings it back to a byte. The branch is
                                // chosen by comparing twice the destination channel with the
                                // destination alpha.
                                dR = (byte)(((2 * dR < dA) ?
                                        (2 * sR * dR1 + sR * dA1 + dR1 * sA2) :
                                        (sR * (255 + dA) + dR1 * (255 + maskA) - 2 * dR1 * sR - dA * maskA + 255)) >> 8);

                                // Worked case for an opaque white destination (dA = 255, d = d1 =
                                // 255): the second branch gives 510s + 255·(255+sA) − 510s −
                                // 255·sA + 255 = 65280, and 65280 >> 8 = 255, so white stays white
                                // whatever the source. An opaque black destination takes the first
                                // branch, every term is 0, and it stays black.
                                dG = (byte)(((2 * dG < dA) ?
                                        (2 * sG * dG1 + sG * dA1 + dG1 * sA2) :
                                        (sG * (255 + dA) + dG1 * (255 + maskA) - 2 * dG1 * sG - dA * maskA + 255)) >> 8);

                                dB = (byte)(((2 * dB < dA) ?
                                        (2 * sB * dB1 + sB * dA1 + dB1 * sA2) :
                                        (sB * (255 + dA) + dB1 * (255 + maskA) - 2 * dB1 * sB - dA * maskA + 255)) >> 8);

                                // The result alpha is the source-over union sA + dA − sA·dA/255;
                                // alphas of 128 and 128 give 128 + 128 − 64 = 192.
                                a = (byte)(maskA + dA - ((maskA * dA + 255) >> 8));

                                *dstPixelFixed = (a << 24) + (dR << 16) + (dG << 8) + dB;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same overlay blend, with the single packed ARGB colour previousCaption as the source for
        /// every pixel. Coverage for pixel i is activeSession[variableID + i].
        /// </summary>
        internal override void AllocatePlugin(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte maskA;
                // The colour channels are unpacked once, outside the loop, because only the alpha
                // changes from pixel to pixel.
                byte maskR = (byte)((previousCaption >> 16) & 0xff);
                byte maskG = (byte)((previousCaption >> 8) & 0xff);
                byte maskB = (byte)(previousCaption & 0xff);

                byte sR, sG, sB, dA, dR, dG, dB;
                byte dR1, dG1, dB1;

                byte a;

                fixed (int* pixelsPtr = uriInitialized)
                {
                    // Only the destination needs pinning here; it advances one pixel per
                    // iteration.
                    int* dstPixelFixed = pixelsPtr + generatorDisposed;

                    int pixelsCount = childVersion;

                    for (int i = 0; i < pixelsCount; i++, dstPixelFixed++) //forward scan
                    {
                        if (activeSession[variableID + i] != 0)
                        {
                            // Alpha is reloaded from the packed colour on every pixel because the
                            // coverage step overwrites maskA. Without the reload, each pixel's
                            // scaling would compound onto the previous one.
                            maskA = (byte)((previousCaption >> 24) & 0xff);

                            if (activeSession[variableID + i] < 255)
                                maskA = (byte)((maskA * activeSession[variableID + i] + 255) >> 8);

                            if (maskA != 0)
                            {
                                // The premultiplied source colour is recomputed per pixel because
                                // maskA varies with that pixel's coverage.
                                sR = (byte)((maskR * maskA + 255) >> 8);
                                sG = (byte)((maskG * maskA + 255) >> 8);
                                sB = (byte)((maskB * maskA + 255) >> 8);

                                dA = (byte)(((*dstPixelFixed >> 24) & 0xff));
                                dR = (byte)(((*dstPixelFixed >> 16) & 0xff));
                                dG = (byte)(((*dstPixelFixed >> 8) & 0xff));
                                dB = (byte)(((*dstPixelFixed) & 0xff));

                                dR1 = (byte)((dR * dA + 255) >> 8);
                                dG1 = (byte)((dG * dA + 255) >> 8);
                                dB1 = (byte)((dB * dA + 255) >> 8);

                                byte dA1 = (byte)(255 - dA);
                                byte sA2 = (byte)(255 - maskA);

                                dR = (byte)(((2 * dR < dA) ?
                                        (2 * sR * dR1 + sR * dA1 + dR1 * sA2) :
                                        (sR * (255 + dA) + dR1 * (255 + maskA) - 2 * dR1 * sR - dA * maskA + 255)) >> 8);

                                dG = (byte)(((2 * dG < dA) ?
                                        (2 * sG * dG1 + sG * dA1 + dG1 * sA2) :
                                        (sG * (255 + dA) + dG1 * (255 + maskA) - 2 * dG1 * sG - dA * maskA + 255)) >> 8);

                                dB = (byte)(((2 * dB < dA) ?
                                        (2 * sB * dB1 + sB * dA1 + dB1 * sA2) :
                                        (sB * (255 + dA) + dB1 * (255 + maskA) - 2 * dB1 * sB - dA * maskA + 255)) >> 8);

                                a = (byte)(maskA + dA - ((maskA * dA + 255) >> 8));

                                *dstPixelFixed = (a << 24) + (dR << 16) + (dG << 8) + dB;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the per-pixel overlay. Both runs hold 4 bytes per pixel in R, G, B, A
        /// order, so pixel i starts at offset + 4*i. Here the offsets count bytes, not pixels, and
        /// each array needs offset + 4*childVersion bytes.
        /// </summary>
        internal override void AllocatePlugin(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                byte sA, sR, sG, sB, dA, dR, dG, dB;
                byte sR1, sG1, sB1, dR1, dG1, dB1;

                byte a;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        // Source alpha is byte 3, after the three colour bytes.
                        sR = previousCaption[activeSession + 4 * i];
                        sG = previousCaption[activeSession + 4 * i + 1];
                        sB = previousCaption[activeSession + 4 * i + 2];
                        sA = previousCaption[activeSession + 4 * i + 3];

                        if (variableID[addressToken + i] < 255)
                            sA = (byte)((sA * variableID[addressToken + i] + 255) >> 8);

                        if (sA != 0)
                        {
                            sR1 = (byte)((sR * sA + 255) >> 8);
                            sG1 = (byte)((sG * sA + 255) >> 8);
                            sB1 = (byte)((sB * sA + 255) >> 8);

                            // Destination bytes are read in the same R, G, B, A order as the
                            // source.
                            dR = uriInitialized[generatorDisposed + 4 * i];
                            dG = uriInitialized[generatorDisposed + 4 * i + 1];
                            dB = uriInitialized[generatorDisposed + 4 * i + 2];
                            dA = uriInitialized[generatorDisposed + 4 * i + 3];

                            dR1 = (byte)((dR * dA + 255) >> 8);
                            dG1 = (byte)((dG * dA + 255) >> 8);
                            dB1 = (byte)((dB * dA + 255) >> 8);

                            byte dA1 = (byte)(255 - dA);
                            byte sA2 = (byte)(255 - sA);

                            // Same overlay formula as the packed-int version, with the source
                            // already premultiplied into sR1..sB1.
                            dR = (byte)(((2 * dR < dA) ?
                                    (2 * sR1 * dR1 + sR1 * dA1 + dR1 * sA2) :
                                    (sR1 * (255 + dA) + dR1 * (255 + sA) - 2 * dR1 * sR1 - dA * sA + 255)) >> 8);

                            dG = (byte)(((2 * dG < dA) ?
                                    (2 * sG1 * dG1 + sG1 * dA1 + dG1 * sA2) :
                                    (sG1 * (255 + dA) + dG1 * (255 + sA) - 2 * dG1 * sG1 - dA * sA + 255)) >> 8);

                            dB = (byte)(((2 * dB < dA) ?
                                    (2 * sB1 * dB1 + sB1 * dA1 + dB1 * sA2) :
                                    (sB1 * (255 + dA) + dB1 * (255 + sA) - 2 * dB1 * sB1 - dA * sA + 255)) >> 8);

                            a = (byte)(sA + dA - ((sA * dA + 255) >> 8));

                            // Stores the blended colours and the union alpha back in R, G, B, A
                            // order.
                            uriInitialized[generatorDisposed + 4 * i] = dR;
                            uriInitialized[generatorDisposed + 4 * i + 1] = dG;
                            uriInitialized[generatorDisposed + 4 * i + 2] = dB;
                            uriInitialized[generatorDisposed + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array destination with the packed ARGB colour previousCaption as the source for
        /// every pixel. Pixel i occupies bytes generatorDisposed + 4*i through +3.
        /// </summary>
        internal override void AllocatePlugin(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte sA, sR, sG, sB, dA, dR, dG, dB;
                byte sR1, sG1, sB1, dR1, dG1, dB1;

                byte a;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {
                        // All four source bytes are unpacked again for each pixel, so the coverage
                        // scaling of alpha never carries over between pixels.
                        sA = (byte)((previousCaption >> 24) & 0xff);
                        sR = (byte)((previousCaption >> 16) & 0xff);
                        sG = (byte)((previousCaption >> 8) & 0xff);
                        sB = (byte)(previousCaption & 0xff);

                        if (activeSession[variableID + i] < 255)
                            sA = (byte)((sA * activeSession[variableID + i] + 255) >> 8);

                        if (sA != 0)
                        {
                            sR1 = (byte)((sR * sA + 255) >> 8);
                            sG1 = (byte)((sG * sA + 255) >> 8);
                            sB1 = (byte)((sB * sA + 255) >> 8);

                            dR = uriInitialized[generatorDisposed + 4 * i];
                            dG = uriInitialized[generatorDisposed + 4 * i + 1];
                            dB = uriInitialized[generatorDisposed + 4 * i + 2];
                            dA = uriInitialized[generatorDisposed + 4 * i + 3];

                            dR1 = (byte)((dR * dA + 255) >> 8);
                            dG1 = (byte)((dG * dA + 255) >> 8);
                            dB1 = (byte)((dB * dA + 255) >> 8);

                            byte dA1 = (byte)(255 - dA);
                            byte sA2 = (byte)(255 - sA);

                            dR = (byte)(((2 * dR < dA) ?
                                    (2 * sR1 * dR1 + sR1 * dA1 + dR1 * sA2) :
                                    (sR1 * (255 + dA) + dR1 * (255 + sA) - 2 * dR1 * sR1 - dA * sA + 255)) >> 8);

                            dG = (byte)(((2 * dG < dA) ?
                                    (2 * sG1 * dG1 + sG1 * dA1 + dG1 * sA2) :
                                    (sG1 * (255 + dA) + dG1 * (255 + sA) - 2 * dG1 * sG1 - dA * sA + 255)) >> 8);

                            dB = (byte)(((2 * dB < dA) ?
                                    (2 * sB1 * dB1 + sB1 * dA1 + dB1 * sA2) :
                                    (sB1 * (255 + dA) + dB1 * (255 + sA) - 2 * dB1 * sB1 - dA * sA + 255)) >> 8);

                            a = (byte)(sA + dA - ((sA * dA + 255) >> 8));

                            uriInitialized[generatorDisposed + 4 * i] = dR;
                            uriInitialized[generatorDisposed + 4 * i + 1] = dG;
                            uriInitialized[generatorDisposed + 4 * i + 2] = dB;
                            uriInitialized[generatorDisposed + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overlay onto a 3-byte RGB destination, which has no alpha, from a 4-byte RGBA source
        /// run. Destination pixel i starts at generatorDisposed + 3*i and source pixel i at
        /// activeSession + 4*i.
        /// </summary>
        internal override void DisposeMemory(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                byte dR, dG, dB;
                // maskA fixes the destination alpha at 255, because RGB pixels carry none.
                byte maskA = 255;
                byte sA1, sR1, sG1, sB1;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        sR1 = previousCaption[activeSession + 4 * i];
                        sG1 = previousCaption[activeSession + 4 * i + 1];
                        sB1 = previousCaption[activeSession + 4 * i + 2];
                        sA1 = previousCaption[activeSession + 4 * i + 3];
                        sR1 = (byte)((sR1 * sA1 + 255) >> 8);
                        sG1 = (byte)((sG1 * sA1 + 255) >> 8);
                        sB1 = (byte)((sB1 * sA1 + 255) >> 8);

                        // The colour bytes are premultiplied by alpha above, and coverage scales
                        // all four source bytes, not only alpha.
                        if (variableID[addressToken + i] < 255)
                        {
                            // Scaling all four bytes by the same coverage keeps the colour
                            // premultiplied by the new alpha, since (s·a)·c and a·c share the
                            // factor c.
                            sR1 = (byte)((sR1 * variableID[addressToken + i] + 255) >> 8);
                            sG1 = (byte)((sG1 * variableID[addressToken + i] + 255) >> 8);
                            sB1 = (byte)((sB1 * variableID[addressToken + i] + 255) >> 8);
                            sA1 = (byte)((sA1 * variableID[addressToken + i] + 255) >> 8);
                        }

                        if (sA1 != 0)
                        {
                            // With an opaque destination, these raw bytes already equal their
                            // premultiplied values, so no premultiply step is needed.
                            dR = uriInitialized[generatorDisposed + 3 * i];
                            dG = uriInitialized[generatorDisposed + 3 * i + 1];
                            dB = uriInitialized[generatorDisposed + 3 * i + 2];

                            // Because the destination alpha is 255, maskA1 is 0, and the s·(1−dA)
                            // terms below vanish.
                            byte maskA1 = (byte)(255 - maskA);
                            byte sA2 = (byte)(255 - sA1);

                            // k1 is sA·dA from the overlay formula, here sA·255.
                            int k1 = sA1 * maskA;

                            // The upper branch is written as sA·dA − 2·(dA−d)·(sA−s) + s·(1−dA) +
                            // d·(1−sA), which expands to the same expression as the packed
                            // overloads. For example, s = 255, sA = 255 and d = 200 take this
                            // branch and give 65025 − 0 + 0 + 0 + 255 = 65280, and 65280 >> 8 =
                            // 255.
                            dR = (byte)(((2 * dR < maskA) ?
                                    (2 * sR1 * dR + sR1 * maskA1 + dR * sA2) :
                                    (k1 - 2 * (maskA - dR) * (sA1 - sR1) + sR1 * maskA1 + dR * sA2 + 255)) >> 8);

                            dG = (byte)(((2 * dG < maskA) ?
                                    (2 * sG1 * dG + sG1 * maskA1 + dG * sA2) :
                                    (k1 - 2 * (maskA - dG) * (sA1 - sG1) + sG1 * maskA1 + dG * sA2 + 255)) >> 8);

                            dB = (byte)(((2 * dB < maskA) ?
                                    (2 * sB1 * dB + sB1 * maskA1 + dB * sA2) :
                                    (k1 - 2 * (maskA - dB) * (sA1 - sB1) + sB1 * maskA1 + dB * sA2 + 255)) >> 8);

                            // Only the three colour bytes are written back; there is no alpha to
                            // update.
                            uriInitialized[generatorDisposed + 3 * i] = dR;
                            uriInitialized[generatorDisposed + 3 * i + 1] = dG;
                            uriInitialized[generatorDisposed + 3 * i + 2] = dB;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination with the packed ARGB colour previousCaption as the source for every
        /// pixel. Destination pixel i is 3 bytes at generatorDisposed + 3*i.
        /// </summary>
        internal override void DisposeMemory(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte dR, dG, dB;
                byte maskA = 255;

                byte sA, sR, sG, sB;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {
                        // All four bytes are unpacked per pixel because the coverage step below
                        // rewrites them.
                        sA = (byte)((previousCaption >> 24) & 0xff);
                        sR = (byte)((previousCaption >> 16) & 0xff);
                        sG = (byte)((previousCaption >> 8) & 0xff);
                        sB = (byte)(previousCaption & 0xff);
                        // The colour is premultiplied by alpha first, and then coverage scales all
                        // four bytes alike, as in the array-source version.
                        sR = (byte)((sR * sA + 255) >> 8);
                        sG = (byte)((sG * sA + 255) >> 8);
                        sB = (byte)((sB * sA + 255) >> 8);

                        if (activeSession[variableID + i] < 255)
                        {
                            sR = (byte)((sR * activeSession[variableID + i] + 255) >> 8);
                            sG = (byte)((sG * activeSession[variableID + i] + 255) >> 8);
                            sB = (byte)((sB * activeSession[variableID + i] + 255) >> 8);
                            sA = (byte)((sA * activeSession[variableID + i] + 255) >> 8);
                        }

                        if (sA != 0)
                        {
                            // As with the array source, the opaque destination needs no
                            // premultiplying.
                            dR = uriInitialized[generatorDisposed + 3 * i];
                            dG = uriInitialized[generatorDisposed + 3 * i + 1];
                            dB = uriInitialized[generatorDisposed + 3 * i + 2];

                            byte maskR1 = (byte)(255 - maskA);
                            byte sA2 = (byte)(255 - sA);

                            int k1 = sA * maskA;


                            // Same opaque-destination overlay as above, with maskR1 equal to 0, so
                            // the s·(1−dA) terms drop out.
                            dR = (byte)(((2 * dR < maskA) ?
                                    (2 * sR * dR + sR * maskR1 + dR * sA2) :
                                    (k1 - 2 * (maskA - dR) * (sA - sR) + sR * maskR1 + dR * sA2 + 255)) >> 8);

                            dG = (byte)(((2 * dG < maskA) ?
                                    (2 * sG * dG + sG * maskR1 + dG * sA2) :
                                    (k1 - 2 * (maskA - dG) * (sA - sG) + sG * maskR1 + dG * sA2 + 255)) >> 8);

                            dB = (byte)(((2 * dB < maskA) ?
                                    (2 * sB * dB + sB * maskR1 + dB * sA2) :
                                    (k1 - 2 * (maskA - dB) * (sA - sB) + sB * maskR1 + dB * sA2 + 255)) >> 8);

                            uriInitialized[generatorDisposed + 3 * i] = dR;
                            uriInitialized[generatorDisposed + 3 * i + 1] = dG;
                            uriInitialized[generatorDisposed + 3 * i + 2] = dB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overlay onto a single-byte destination from a 2-byte source run of value then alpha.
        /// Destination pixel i is at generatorDisposed + i and source pixel i at activeSession +
        /// 2*i, and the destination is treated as opaque.
        /// </summary>
        internal override void RegisterTemplate(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                byte dA;
                byte maskA = 255;
                byte sR, sA;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        // Byte 0 is the value and byte 1 its alpha; the value is premultiplied
                        // before coverage.
                        sR = previousCaption[activeSession + 2 * i];
                        sA = previousCaption[activeSession + 2 * i + 1];
                        sR = (byte)((sR * sA + 255) >> 8);

                        // The value is premultiplied by alpha, and coverage scales both value and
                        // alpha, keeping it premultiplied the way the formula expects.
                        if (variableID[addressToken + i] < 255)
                        {
                            sR = (byte)((sR * variableID[addressToken + i] + 255) >> 8);
                            sA = (byte)((sA * variableID[addressToken + i] + 255) >> 8);

                        }

                        if (sA != 0)
                        {
                            // The destination byte is treated as an opaque channel at alpha 255.
                            dA = uriInitialized[generatorDisposed + i];

                            byte maskA1 = (byte)(255 - maskA);
                            byte sA2 = (byte)(255 - sA);

                            int k1 = sA * maskA;

                            // The single-channel overlay with dA = 255 keeps the ends fixed. A
                            // destination of 0 takes the first branch and stays 0, and 255 takes
                            // the second and stays 255.
                            dA = (byte)(((2 * dA < maskA) ?
                                    (2 * sR * dA + sR * maskA1 + dA * sA2) :
                                    (k1 - 2 * (maskA - dA) * (sA - sR) + sR * maskA1 + dA * sA2 + 255)) >> 8);

                            uriInitialized[generatorDisposed + i] = dA;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Single-byte destination with a packed source, of which only the low 16 bits are read.
        /// </summary>
        internal override void RegisterTemplate(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte dA;
                byte maskA = 255;
                byte sR, sA;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {
                        // Here sR holds the alpha from bits 8–15 and sA holds the low-byte value
                        // premultiplied by it. The code below uses them in those roles: it tests
                        // sR for zero, uses 255 − sR as the complement and sets k1 to sR·255.
                        sR = (byte)((previousCaption >> 8) & 0xff);
                        sA = (byte)(((previousCaption & 0xff) * sR + 255) >> 8);

                        // Coverage scales both bytes, so the value stays premultiplied by the
                        // scaled alpha.
                        if (activeSession[variableID + i] < 255)
                        {
                            sA = (byte)((sA * activeSession[variableID + i] + 255) >> 8);
                            sR = (byte)((sR * activeSession[variableID + i] + 255) >> 8);
                        }

                        if (sR != 0)
                        {
                            dA = uriInitialized[generatorDisposed + i];

                            byte maskA1 = (byte)(255 - maskA);

                            byte sA2 = (byte)(255 - sR);

                            int k1 = sR * maskA;

                            // Same opaque single-channel overlay as the array-source version, with
                            // sA as the value and sR as the alpha.
                            dA = (byte)(((2 * dA < maskA) ?
                                    (2 * sA * dA + sA * maskA1 + dA * sA2) :
                                    (k1 - 2 * (maskA - dA) * (sR - sA) + sA * maskA1 + dA * sA2 + 255)) >> 8);

                            uriInitialized[generatorDisposed + i] = dA;
                        }
                    }
                }

            }
        }
    }
}
