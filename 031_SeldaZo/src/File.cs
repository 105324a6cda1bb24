/*
 * Blends a source into a run of destination pixels as a linear mix at half the source alpha,
 * weighted by one coverage byte per pixel. Each overload derives a weight k from coverage and the
 * halved alpha, then sets each channel to dest·(1−k) + source·k, truncated to a byte. Where the
 * destination has alpha below 255, that alpha becomes the union of itself and k, and k is divided
 * by the union before mixing. The source is either a second pixel run or one packed colour.
 * Destinations are packed ARGB ints, 4-byte RGBA, 3-byte RGB, 2-byte value-alpha or single bytes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SeldaZo
{
    /// <summary>
    /// Each method writes its results into its first array argument in place and keeps no state
    /// between calls.
    /// </summary>
    internal class File : BookmarkHelper
    {
        public File() { }

        /// <summary>
        /// Mixes packed ARGB source pixels from previousCaption, starting at activeSession, into
        /// childVersion packed ARGB pixels of uriInitialized, starting at generatorDisposed.
        /// Offsets count whole pixels, and coverage for pixel i is variableID[addressToken + i].
        /// </summary>
        internal override void AllocatePlugin(int[] uriInitialized, int generatorDisposed, int childVersion, int[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                // Pinning keeps both arrays in place while the pointers step one pixel per
                // iteration.
                fixed (int* pixelsPtr = uriInitialized, maskPixelsPtr = previousCaption)
                {
                    int* dstPixelFixed = pixelsPtr + generatorDisposed;
                    int* maskPixelFixed = maskPixelsPtr + activeSession;
                    int pixelCount = childVersion;

                    byte maskA, maskR, maskG, maskB;
                    byte dA, dR, dG, dB;
                    double k, acumulatedK, kCompl;

                    for (int i = 0; i < pixelCount; i++, dstPixelFixed++, maskPixelFixed++)
                    {
                        // Coverage is multiplied in without a separate zero test, because coverage
                        // 0 gives (0 + 255) >> 8 = 0, which the maskA check skips. Alpha 255 at
                        // coverage 255 gives 255, which is then halved to 127.
                        maskA = (byte)((((*maskPixelFixed >> 24) & 0xff) * variableID[addressToken + i] + 255) >> 8);
                        maskA /= 2;

                        if (maskA != 0)
                        {
                            if (maskA == 255)
                            {
                                *dstPixelFixed = *maskPixelFixed;
                            }
                            else
                            {
                                maskR = (byte)((*maskPixelFixed >> 16) & 0xff);
                                maskG = (byte)((*maskPixelFixed >> 8) & 0xff);
                                maskB = (byte)((*maskPixelFixed) & 0xff);

                                dA = (byte)((*dstPixelFixed >> 24) & 0xff);
                                dR = (byte)((*dstPixelFixed >> 16) & 0xff);
                                dG = (byte)((*dstPixelFixed >> 8) & 0xff);
                                dB = (byte)((*dstPixelFixed) & 0xff);

                                // k is the source weight between 0 and 1; 127 gives about 0.498.
                                k = maskA / 255.0;

                                // For a non-opaque destination, the alpha becomes the union dA + k
                                // − dA·k, and k is divided by that union so the colour mixes by
                                // the source's share of it. With dA = 0, the union equals k, k
                                // becomes 1, and the source colour replaces the destination
                                // outright.
                                if (dA != 255)    //premultiplied
                                {
                                    acumulatedK = dA / 255.0;
                                    acumulatedK = acumulatedK + k - (acumulatedK * k);
                                    // Casting a double to byte truncates toward zero, so the
                                    // stored alpha rounds down.
                                    dA = (byte)(acumulatedK * 255.0);
                                    k /= acumulatedK;
                                }

                                // Linear mix per channel; k = 0.5 with d = 100 and s = 200 gives
                                // 50 + 100 = 150.
                                kCompl = 1 - k;
                                dB = (byte)((dB * kCompl) + maskB * k);
                                dG = (byte)((dG * kCompl) + maskG * k);
                                dR = (byte)((dR * kCompl) + maskR * k);

                                *dstPixelFixed = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Packed ARGB destination with the single colour previousCaption as the source for every
        /// pixel. Coverage for pixel i is activeSession[variableID + i].
        /// </summary>
        internal override void AllocatePlugin(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                // All four channels are unpacked once; the per-pixel alpha goes into rA, so sA
                // itself never changes.
                byte sA = (byte)((previousCaption >> 24) & 0xff);
                byte sR = (byte)((previousCaption >> 16) & 0xff);
                byte sG = (byte)((previousCaption >> 8) & 0xff);
                byte sB = (byte)(previousCaption & 0xff);

                fixed (int* pixelsPtr = uriInitialized)
                {
                    int* dstPixelFixed = pixelsPtr + generatorDisposed;
                    int pixelCount = childVersion;

                    byte dA, dB, dG, dR;
                    byte rA;
                    double k, acumulatedK, kCompl;

                    for (int i = 0; i < pixelCount; i++, dstPixelFixed++)
                    {
                        // Coverage scales alpha first, and the result is halved afterwards, the
                        // same order as the pixel-run version.
                        rA = (byte)((sA * activeSession[variableID + i] + 255) >> 8);
                        rA /= 2;

                        if (rA != 0)
                        {
                            if (rA == 255)
                            {
                                *dstPixelFixed = previousCaption;
                            }
                            else
                            {
                                dA = (byte)((*dstPixelFixed >> 24) & 0xff);
                                dR = (byte)((*dstPixelFixed >> 16) & 0xff);
                                dG = (byte)((*dstPixelFixed >> 8) & 0xff);
                                dB = (byte)((*dstPixelFixed) & 0xff);

                                k = rA / 255.0;

                                // The same union step as above: a transparent destination takes
                                // the source colour fully, and an opaque one keeps alpha 255 and
                                // k.
                                if (dA != 255)    //premultiplied
                                {
                                    acumulatedK = dA / 255.0;
                                    acumulatedK = acumulatedK + k - (acumulatedK * k);
                                    dA = (byte)(acumulatedK * 255.0);
                                    k /= acumulatedK;
                                }

                                kCompl = 1 - k;
                                dB = (byte)((dB * kCompl) + sB * k);
                                dG = (byte)((dG * kCompl) + sG * k);
                                dR = (byte)((dR * kCompl) + sR * k);

                                *dstPixelFixed = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                            }

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Mixes a 4-byte RGBA source run into a 4-byte RGBA destination. Pixel i starts at offset
        /// + 4*i in each array, and offsets count bytes.
        /// </summary>
        internal override void AllocatePlugin(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                double k, acumulatedK, kCompl;
                byte sA, sR, sG, sB, dA, dR, dG, dB;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        sA = previousCaption[activeSession + 4 * i + 3];
                        // Alpha is halved before coverage enters, so the weight tops out near 0.5.
                        sA /= 2;

                        if (sA != 0)
                        {
                            sR = previousCaption[activeSession + 4 * i];
                            sG = previousCaption[activeSession + 4 * i + 1];
                            sB = previousCaption[activeSession + 4 * i + 2];

                            dR = uriInitialized[generatorDisposed + 4 * i];
                            dG = uriInitialized[generatorDisposed + 4 * i + 1];
                            dB = uriInitialized[generatorDisposed + 4 * i + 2];
                            dA = uriInitialized[generatorDisposed + 4 * i + 3];

                            // coverage·sA is an int product, and dividing by 255.0 twice turns it
                            // into a weight from 0 to 1 without byte rounding. Coverage 255 with
                            // halved alpha 127 gives 32385 / 65025 ≈ 0.498.
                            k = variableID[addressToken + i] * sA / 255.0 / 255.0;


                            // The union step: for dA = 128 and k = 0.25, the union is about 0.627,
                            // dA becomes 159, and k becomes about 0.399.
                            if (dA != 255)    //premultiplied
                            {
                                acumulatedK = dA / 255.0;
                                acumulatedK = acumulatedK + k - (acumulatedK * k);
                                dA = (byte)(acumulatedK * 255.0);
                                k /= acumulatedK;
                            }

                            kCompl = 1 - k;
                            dB = (byte)((dB * kCompl) + sB * k);
                            dG = (byte)((dG * kCompl) + sG * k);
                            dR = (byte)((dR * kCompl) + sR * k);

                            uriInitialized[generatorDisposed + 4 * i] = dR;
                            uriInitialized[generatorDisposed + 4 * i + 1] = dG;
                            uriInitialized[generatorDisposed + 4 * i + 2] = dB;
                            uriInitialized[generatorDisposed + 4 * i + 3] = dA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte RGBA destination with the packed colour previousCaption as the source for every
        /// pixel. Coverage for pixel i is activeSession[variableID + i].
        /// </summary>
        internal override void AllocatePlugin(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte sR = (byte)((previousCaption >> 16) & 0xff);
                byte sG = (byte)((previousCaption >> 8) & 0xff);
                byte sB = (byte)(previousCaption & 0xff);

                byte rA;

                double k, acumulatedK, kCompl;

                byte dA, dB, dG, dR;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {

                        // rA is reloaded from the packed colour on each pixel because the coverage
                        // step below overwrites it.
                        rA = (byte)((previousCaption >> 24) & 0xff);

                        rA /= 2;

                        if (rA != 0)
                        {
                            // Here the alpha is halved before coverage scales it with (x·y + 255)
                            // >> 8; the packed-int version applies the two steps in the opposite
                            // order.
                            rA = (byte)((rA * activeSession[variableID + i] + 255) >> 8);

                            if (rA == 255)
                            {
                                uriInitialized[generatorDisposed + 4 * i] = sR;
                                uriInitialized[generatorDisposed + 4 * i + 1] = sG;
                                uriInitialized[generatorDisposed + 4 * i + 2] = sB;
                                uriInitialized[generatorDisposed + 4 * i + 3] = rA;
                            }
                            else
                            {

                                // Pixel bytes are in R, G, B, A order, with alpha last.
                                dR = uriInitialized[generatorDisposed + 4 * i];
                                dG = uriInitialized[generatorDisposed + 4 * i + 1];
                                dB = uriInitialized[generatorDisposed + 4 * i + 2];
                                dA = uriInitialized[generatorDisposed + 4 * i + 3];

                                k = rA / 255.0;

                                // For a non-opaque destination, alpha takes the union with k, and
                                // k is rescaled by that union before the colour mix.
                                if (dA != 255)    //premultiplied
                                {
                                    acumulatedK = dA / 255.0;
                                    acumulatedK = acumulatedK + k - (acumulatedK * k);
                                    dA = (byte)(acumulatedK * 255.0);
                                    k /= acumulatedK;
                                }

                                kCompl = 1 - k;
                                dB = (byte)((dB * kCompl) + sB * k);
                                dG = (byte)((dG * kCompl) + sG * k);
                                dR = (byte)((dR * kCompl) + sR * k);

                                uriInitialized[generatorDisposed + 4 * i] = dR;
                                uriInitialized[generatorDisposed + 4 * i + 1] = dG;
                                uriInitialized[generatorDisposed + 4 * i + 2] = dB;
                                uriInitialized[generatorDisposed + 4 * i + 3] = dA;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Mixes a 2-byte source run, value then alpha, into a single-byte destination. Destination
        /// pixel i is at generatorDisposed + i and source pixel i at activeSession + 2*i.
        /// </summary>
        internal override void RegisterTemplate(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                byte dA, sA, s;
                double k, kCompl;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        sA = previousCaption[activeSession + 2 * i + 1];

                        sA /= 2;

                        if (sA != 0)
                        {
                            s = previousCaption[activeSession + 2 * i];

                            // The destination has no alpha, so there is no union step and the byte
                            // simply moves toward the source value.
                            dA = uriInitialized[generatorDisposed + i];

                            // For coverage 255, halved alpha 127 and a destination of 0, k ≈
                            // 0.498, and a source of 200 yields (byte)99.6 = 99.
                            k = variableID[addressToken + i] * sA / 255.0 / 255.0;

                            kCompl = 1 - k;
                            dA = (byte)((dA * kCompl) + s * k);

                            uriInitialized[generatorDisposed + i] = dA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination with a packed source. Bits 8–15 (s) supply the weight, and the
        /// low byte (sA) is the value mixed in.
        /// </summary>
        internal override void RegisterTemplate(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte s, rA, sA;
                double k, kCompl;

                s = (byte)((previousCaption >> 8) & 0xff);

                sA = (byte)(previousCaption & 0xff);

                byte dA;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {

                        rA = s;

                        // The weight is halved as in every overload; a weight byte of 1 halves to
                        // 0, and that pixel is skipped.
                        rA /= 2;

                        if (rA != 0)
                        {
                            dA = uriInitialized[generatorDisposed + i];

                            k = activeSession[variableID + i] * rA / 255.0 / 255.0;


                            kCompl = 1 - k;
                            // The destination moves toward the low-byte value by k, with no alpha
                            // bookkeeping.
                            dA = (byte)((dA * kCompl) + sA * k);

                            uriInitialized[generatorDisposed + i] = dA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mixes a 2-byte source run into a 2-byte destination, each laid out as value then alpha,
        /// so pixel i starts at offset + 2*i.
        /// </summary>
        internal override void UnregisterPane(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {
            unsafe
            {
                byte dR, dA, sR, sA;
                double kScaled, acumulatedK, kCompl;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        sA = previousCaption[activeSession + 2 * i + 1];

                        sA /= 2;

                        if (sA != 0)
                        {
                            sR = previousCaption[activeSession + 2 * i];

                            dR = uriInitialized[generatorDisposed + 2 * i];
                            dA = uriInitialized[generatorDisposed + 2 * i + 1];

                            kScaled = variableID[addressToken + i] * sA / 255.0 / 255.0;


                            // The union step acts on the destination's own alpha byte. When the
                            // destination is transparent, k becomes 1 and the value is taken
                            // straight from the source.
                            if (dA != 255)    //premultiplied
                            {
                                acumulatedK = dA / 255.0;
                                acumulatedK = acumulatedK + kScaled - (acumulatedK * kScaled);
                                dA = (byte)(acumulatedK * 255.0);
                                kScaled /= acumulatedK;
                            }

                            kCompl = 1 - kScaled;
                            dR = (byte)((dR * kCompl) + sR * kScaled);

                            // Writes the mixed value and the updated alpha back as a pair.
                            uriInitialized[generatorDisposed + 2 * i] = dR;
                            uriInitialized[generatorDisposed + 2 * i + 1] = dA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 2-byte destination with a packed source. The low byte (sR) is the value and bits 8–15
        /// (sA) the alpha, the same value-then-alpha order as the byte layout.
        /// </summary>
        internal override void UnregisterPane(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte dR, dA;
                byte sR, sA, rA;

                double kScaled, acumulatedK, kCompl;

                sR = (byte)(previousCaption & 0xff);

                sA = (byte)((previousCaption >> 8) & 0xff);

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {
                        rA = sA;

                        rA /= 2;

                        if (rA != 0)
                        {
                            dR = uriInitialized[generatorDisposed + 2 * i];
                            dA = uriInitialized[generatorDisposed + 2 * i + 1];

                            // The weight is coverage times the halved alpha, divided by 255², as
                            // in the array-source version.
                            kScaled = activeSession[variableID + i] * rA / 255.0 / 255.0;


                            // The same union step on the destination alpha byte as the
                            // array-source version.
                            if (dA != 255)    //premultiplied
                            {
                                acumulatedK = dA / 255.0;
                                acumulatedK = acumulatedK + kScaled - (acumulatedK * kScaled);
                                dA = (byte)(acumulatedK * 255.0);
                                kScaled /= acumulatedK;
                            }

                            kCompl = 1 - kScaled;
                            dR = (byte)((dR * kCompl) + sR * kScaled);

                            uriInitialized[generatorDisposed + 2 * i] = dR;
                            uriInitialized[generatorDisposed + 2 * i + 1] = dA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mixes a 4-byte RGBA source run into a 3-byte RGB destination. Destination pixel i starts
        /// at generatorDisposed + 3*i and source pixel i at activeSession + 4*i.
        /// </summary>
        internal override void DisposeMemory(byte[] uriInitialized, int generatorDisposed, int childVersion, byte[] previousCaption, int activeSession, byte[] variableID, int addressToken)
        {

            unsafe
            {
                byte dR, dG, dB, sA, sR, sG, sB;
                double kScaled, kCompl;

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (variableID[addressToken + i] != 0)
                    {
                        sA = previousCaption[activeSession + 4 * i + 3];

                        sA /= 2;

                        if (sA != 0)
                        {
                            sR = previousCaption[activeSession + 4 * i];
                            sG = previousCaption[activeSession + 4 * i + 1];
                            sB = previousCaption[activeSession + 4 * i + 2];

                            // The RGB destination carries no alpha, so the mix below has no union
                            // step.
                            dR = uriInitialized[generatorDisposed + 3 * i];
                            dG = uriInitialized[generatorDisposed + 3 * i + 1];
                            dB = uriInitialized[generatorDisposed + 3 * i + 2];


                            // Coverage 128 with halved alpha 100 gives 12800 / 65025 ≈ 0.197.
                            kScaled = variableID[addressToken + i] * sA / 255.0 / 255.0;

                            kCompl = 1 - kScaled;
                            dB = (byte)((dB * kCompl) + sB * kScaled);
                            dG = (byte)((dG * kCompl) + sG * kScaled);
                            dR = (byte)((dR * kCompl) + sR * kScaled);

                            // Only the three colour bytes are stored; the source alpha does not
                            // appear in the output.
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
        /// pixel. Coverage for pixel i is activeSession[variableID + i].
        /// </summary>
        internal override void DisposeMemory(byte[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession, int variableID)
        {
            unsafe
            {
                byte dR, dG, dB;
                byte sA, sR, sG, sB, rA;

                double kScaled, kCompl;

                // The colour is unpacked once, and rA takes the halved alpha per pixel, so sA
                // stays unchanged.
                sA = (byte)((previousCaption >> 24) & 0xff);
                sR = (byte)((previousCaption >> 16) & 0xff);
                sG = (byte)((previousCaption >> 8) & 0xff);
                sB = (byte)(previousCaption & 0xff);

                for (int i = 0; i < childVersion; i++) //forward scan
                {
                    if (activeSession[variableID + i] != 0)
                    {
                        rA = sA;

                        rA /= 2;

                        if (rA != 0)
                        {

                            dR = uriInitialized[generatorDisposed + 3 * i];
                            dG = uriInitialized[generatorDisposed + 3 * i + 1];
                            dB = uriInitialized[generatorDisposed + 3 * i + 2];

                            // The coverage and halved-alpha weight is the same as in the
                            // array-source version; the RGB destination needs no union step.
                            kScaled = activeSession[variableID + i] * rA / 255.0 / 255.0;

                            kCompl = 1 - kScaled;
                            dB = (byte)((dB * kCompl) + sB * kScaled);
                            dG = (byte)((dG * kCompl) + sG * kScaled);
                            dR = (byte)((dR * kCompl) + sR * kScaled);

                            uriInitialized[generatorDisposed + 3 * i] = dR;
                            uriInitialized[generatorDisposed + 3 * i + 1] = dG;
                            uriInitialized[generatorDisposed + 3 * i + 2] = dB;
                        }
                    }
                }
            }
        }
    }
}
