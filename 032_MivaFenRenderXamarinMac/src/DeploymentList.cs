/*
 * Blends a run of pixels into a destination row in place using a darken rule. Each color channel
 * becomes min(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa), scaled back to 0–255, and alpha becomes
 * the union Sa + Da − Sa·Da/255. Each destination layout (packed ARGB ints, 4-byte RGBA, 3-byte
 * opaque RGB, 1-byte opaque gray) has one override that reads a per-pixel source and one that
 * paints a single packed color. A per-pixel coverage byte gates the work: 0 leaves the pixel
 * alone, 255 uses the source unchanged, and values in between scale every source channel. The
 * class keeps no state between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Darken variant of ViewQueue. Every override below runs the same per-pixel sequence (skip on
    /// zero coverage, scale by partial coverage, skip on zero alpha, blend, write back) and differs
    /// only in how pixels are laid out in the buffers.
    /// </summary>
    internal class DeploymentList : ViewQueue
    {
        public DeploymentList()
        {
        }

        /// <summary>
        /// Packed-to-packed form. firstTimer from versionMap and windowHeader from colorEnabled
        /// hold one ARGB int per pixel, and windowDisposed from lineLength holds one coverage byte
        /// per pixel, for outputToken pixels. An index past any array's end throws
        /// IndexOutOfRangeException after the earlier pixels have already been written.
        /// </summary>
        internal override void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;

            // An outputToken of 0 or less skips the loop and leaves firstTimer untouched.
            for (int i = 0; i < outputToken; i++)
            {
                // Zero coverage means the destination int is neither read nor rewritten for this
                // pixel.
                if (windowDisposed[lineLength + i] != 0)
                {
                    // The & 255 after each shift matters: an int whose alpha byte is 128 or more
                    // is negative, and >> copies the sign bit into the high bits, which the mask
                    // strips off.
                    srcAlpha = (byte)(windowHeader[colorEnabled + i] >> 24 & 255);
                    srcRed = (byte)(windowHeader[colorEnabled + i] >> 16 & 255);
                    srcGreen = (byte)(windowHeader[colorEnabled + i] >> 8 & 255);
                    srcBlue = (byte)(windowHeader[colorEnabled + i] & 255);
                    // Partial coverage scales all four source channels, so color stays in
                    // proportion to alpha. (x·c + 255) >> 8 approximates x·c/255 rounding up: 200
                    // at coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (windowDisposed[lineLength + i] < 255)
                    {
                        srcRed = (byte)(((srcRed * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    // Because the +255 rounds up, a nonzero alpha under nonzero coverage stays at
                    // least 1 ((1·1 + 255) >> 8 = 1), so this check only skips sources that were
                    // fully transparent to begin with.
                    if (srcAlpha != 0)
                    {
                        // Only the destination alpha is unpacked up front; each destination color
                        // channel is re-extracted inline from the stored int in the next three
                        // lines.
                        dstAlpha = (byte)(firstTimer[versionMap + i] >> 24 & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Addition binds tighter than >> in C#, so the whole sum plus 255 is
                        // shifted. Opaque example with Sa = Da = 255, Sc = 100, Dc = 50:
                        // min(25500, 12750) = 12750, both inverse terms are 0, and (12750 + 255)
                        // >> 8 = 50, so the darker channel survives.
                        dstRed = (byte)(Math.Min(srcRed * dstAlpha, (byte)(firstTimer[versionMap + i] >> 16 & 255) * srcAlpha) + srcRed * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 16 & 255) * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Min(srcGreen * dstAlpha, (byte)(firstTimer[versionMap + i] >> 8 & 255) * srcAlpha) + srcGreen * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 8 & 255) * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Min(srcBlue * dstAlpha, (byte)(firstTimer[versionMap + i] & 255) * srcAlpha) + srcBlue * invDstAlpha + (byte)(firstTimer[versionMap + i] & 255) * invSrcAlpha + 255 >> 8);
                        // Union of the two alphas: Sa = Da = 128 gives 128 + 128 − ((16384 + 255)
                        // >> 8) = 128 + 128 − 64 = 192. If either side is 255, the result is
                        // exactly 255.
                        dstAlpha = (byte)((srcAlpha + dstAlpha - ((srcAlpha * dstAlpha) + 255 >> 8)));
                        // The four bytes occupy separate bit ranges, so + packs them as | would.
                        // An alpha of 128 or more yields a negative int, which the masked reads
                        // decode correctly on the next pass.
                        firstTimer[versionMap + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the packed-int blend. windowHeader is one ARGB color applied to
        /// every pixel, colorEnabled from windowDisposed supplies the coverage bytes, and
        /// firstTimer from versionMap receives outputToken results.
        /// </summary>
        internal override void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;

            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    // The color is unpacked again for each covered pixel because the coverage
                    // scaling below overwrites these locals. Hoisting the unpack out of the loop
                    // would carry one pixel's scaled values into the next.
                    srcAlpha = (byte)(windowHeader >> 24 & 255);
                    srcRed = (byte)(windowHeader >> 16 & 255);
                    srcGreen = (byte)(windowHeader >> 8 & 255);
                    srcBlue = (byte)(windowHeader & 255);
                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        srcRed = (byte)(((srcRed * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(firstTimer[versionMap + i] >> 24 & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // With a transparent destination (Da = 0) the min term is 0 and the source
                        // color is taken at full weight: Sc = 80 over transparent black gives
                        // (20400 + 255) >> 8 = 80.
                        dstRed = (byte)(Math.Min(srcRed * dstAlpha, (byte)(firstTimer[versionMap + i] >> 16 & 255) * srcAlpha) + srcRed * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 16 & 255) * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Min(srcGreen * dstAlpha, (byte)(firstTimer[versionMap + i] >> 8 & 255) * srcAlpha) + srcGreen * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 8 & 255) * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Min(srcBlue * dstAlpha, (byte)(firstTimer[versionMap + i] & 255) * srcAlpha) + srcBlue * invDstAlpha + (byte)(firstTimer[versionMap + i] & 255) * invSrcAlpha + 255 >> 8);
                        dstAlpha = (byte)((srcAlpha + dstAlpha - ((srcAlpha * dstAlpha) + 255 >> 8)));
                        firstTimer[versionMap + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form. firstTimer and windowHeader store each pixel as four bytes R, G, B, A
        /// starting at versionMap + 4·i and colorEnabled + 4·i, while coverage stays one byte per
        /// pixel at lineLength + i. outputToken counts pixels, not bytes.
        /// </summary>
        internal override void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] != 0)
                {
                    // Channel order here is R, G, B, A by byte offset, unlike the A-R-G-B bit
                    // order of the packed ints.
                    srcRed = windowHeader[colorEnabled + (4 * i)];
                    srcGreen = windowHeader[colorEnabled + (4 * i) + 1];
                    srcBlue = windowHeader[colorEnabled + (4 * i) + 2];
                    srcAlpha = windowHeader[colorEnabled + (4 * i) + 3];
                    if (windowDisposed[lineLength + i] < 255)
                    {
                        srcRed = (byte)(((srcRed * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination's own stored alpha is used, so a partly transparent
                        // destination gives more weight to the Sc·(255−Da) term.
                        dstRed = firstTimer[versionMap + (4 * i)];
                        dstGreen = firstTimer[versionMap + (4 * i) + 1];
                        dstBlue = firstTimer[versionMap + (4 * i) + 2];
                        dstAlpha = firstTimer[versionMap + (4 * i) + 3];

                        // invDstAlpha is an int and invSrcAlpha a byte. Both stay within 0–255 and
                        // the products promote to int either way, so the type difference does not
                        // change results.
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Each scaled product is at most 255·255 = 65025, and a whole channel sum
                        // stays below 2·65025 = 130050, well within int range.
                        int dstRedScaled = dstRed * srcAlpha;
                        int dstGreenScaled = dstGreen * srcAlpha;
                        int dstBlueScaled = dstBlue * srcAlpha;

                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;

                        // Partial-alpha example with Sa = 128, Da = 255, Sc = 50, Dc = 200:
                        // min(12750, 25600) = 12750, plus 200·127 = 25400, gives (38150 + 255) >>
                        // 8 = 150. A half-transparent darker source pulls 200 down to 150.
                        dstRed = (byte)(Math.Min(srcRedScaled, dstRedScaled) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Min(srcGreenScaled, dstGreenScaled) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Min(srcBlueScaled, dstBlueScaled) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8);
                        // This must stay after the three color lines, because they still need the
                        // pre-blend dstAlpha that this line overwrites.
                        dstAlpha = (byte)(((srcAlpha + dstAlpha) - ((srcAlpha * dstAlpha) + 255 >> 8)));
                        firstTimer[versionMap + (4 * i)] = dstRed;
                        firstTimer[versionMap + (4 * i) + 1] = dstGreen;
                        firstTimer[versionMap + (4 * i) + 2] = dstBlue;
                        firstTimer[versionMap + (4 * i) + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed color painted into a four-byte RGBA buffer. The color's A-R-G-B bits are
        /// split into separate bytes, and results are written back in R, G, B, A order at
        /// versionMap + 4·i.
        /// </summary>
        internal override void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    srcAlpha = (byte)(windowHeader >> 24 & 255);
                    srcRed = (byte)(windowHeader >> 16 & 255);
                    srcGreen = (byte)(windowHeader >> 8 & 255);
                    srcBlue = (byte)(windowHeader & 255);
                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        srcRed = (byte)(((srcRed * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = firstTimer[versionMap + (4 * i)];
                        dstGreen = firstTimer[versionMap + (4 * i) + 1];
                        dstBlue = firstTimer[versionMap + (4 * i) + 2];
                        dstAlpha = firstTimer[versionMap + (4 * i) + 3];

                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = dstRed * srcAlpha;
                        int dstGreenScaled = dstGreen * srcAlpha;
                        int dstBlueScaled = dstBlue * srcAlpha;

                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;

                        dstRed = (byte)(Math.Min(srcRedScaled, dstRedScaled) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Min(srcGreenScaled, dstGreenScaled) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Min(srcBlueScaled, dstBlueScaled) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8);
                        dstAlpha = (byte)(((srcAlpha + dstAlpha) - ((srcAlpha * dstAlpha) + 255 >> 8)));
                        firstTimer[versionMap + (4 * i)] = dstRed;
                        firstTimer[versionMap + (4 * i) + 1] = dstGreen;
                        firstTimer[versionMap + (4 * i) + 2] = dstBlue;
                        firstTimer[versionMap + (4 * i) + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque three-byte destination. Each pixel is R, G, B at versionMap + 3·i, while the
        /// source still uses four bytes per pixel at colorEnabled + 4·i. The destination has no
        /// stored alpha, so it is treated as fully opaque and no alpha is written.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] != 0)
                {
                    srcRed = windowHeader[colorEnabled + (4 * i)];
                    srcGreen = windowHeader[colorEnabled + (4 * i) + 1];
                    srcBlue = windowHeader[colorEnabled + (4 * i) + 2];
                    srcAlpha = windowHeader[colorEnabled + (4 * i) + 3];
                    if (windowDisposed[lineLength + i] < 255)
                    {
                        srcRed = (byte)(((srcRed * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = firstTimer[versionMap + (3 * i)];
                        dstGreen = firstTimer[versionMap + (3 * i) + 1];
                        dstBlue = firstTimer[versionMap + (3 * i) + 2];
                        // With dstAlpha fixed at 255, invDstAlpha is 0, so the Sc·(255−Da) term
                        // drops out and srcRedScaled equals Sc·255.
                        dstAlpha = byte.MaxValue;

                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = dstRed * srcAlpha;
                        int dstGreenScaled = dstGreen * srcAlpha;
                        int dstBlueScaled = dstBlue * srcAlpha;

                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;

                        // With an opaque source the result is just the smaller channel: Sc = 30,
                        // Dc = 90 gives min(7650, 22950) = 7650, and (7650 + 255) >> 8 = 30.
                        dstRed = (byte)(Math.Min(srcRedScaled, dstRedScaled) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Min(srcGreenScaled, dstGreenScaled) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Min(srcBlueScaled, dstBlueScaled) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8);
                        // Only three bytes are written back, so the row stays opaque by
                        // construction.
                        firstTimer[versionMap + (3 * i)] = dstRed;
                        firstTimer[versionMap + (3 * i) + 1] = dstGreen;
                        firstTimer[versionMap + (3 * i) + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed color over the three-byte RGB row. After coverage scaling, the color's
        /// alpha byte is the only alpha that weights the result.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstAlpha;
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    srcAlpha = (byte)(windowHeader >> 24 & 255);
                    srcRed = (byte)(windowHeader >> 16 & 255);
                    srcGreen = (byte)(windowHeader >> 8 & 255);
                    srcBlue = (byte)(windowHeader & 255);
                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        srcRed = (byte)(((srcRed * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcGreen = (byte)(((srcGreen * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcBlue = (byte)(((srcBlue * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = firstTimer[versionMap + (3 * i)];
                        dstGreen = firstTimer[versionMap + (3 * i) + 1];
                        dstBlue = firstTimer[versionMap + (3 * i) + 2];
                        dstAlpha = byte.MaxValue;

                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = dstRed * srcAlpha;
                        int dstGreenScaled = dstGreen * srcAlpha;
                        int dstBlueScaled = dstBlue * srcAlpha;

                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;

                        dstRed = (byte)(Math.Min(srcRedScaled, dstRedScaled) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Min(srcGreenScaled, dstGreenScaled) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Min(srcBlueScaled, dstBlueScaled) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8);
                        firstTimer[versionMap + (3 * i)] = dstRed;
                        firstTimer[versionMap + (3 * i) + 1] = dstGreen;
                        firstTimer[versionMap + (3 * i) + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-with-alpha source onto an opaque one-byte gray row; coverage scales both the
        /// gray value and alpha.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            // Fixed at 255 outside the loop, which makes invDstAlpha 0 and srcGrayScaled equal to
            // srcGray·255 for every pixel.
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] != 0)
                {
                    // Source pixels are two bytes, gray then alpha, at colorEnabled + 2·i.
                    // Destination and coverage are one byte per pixel, at versionMap + i and
                    // lineLength + i.
                    srcGray = windowHeader[colorEnabled + (2 * i)];
                    srcAlpha = windowHeader[colorEnabled + (2 * i) + 1];

                    if (windowDisposed[lineLength + i] < 255)
                    {
                        srcGray = (byte)(((srcGray * windowDisposed[lineLength + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = firstTimer[versionMap + i];
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);

                        int srcGrayScaled = srcGray * dstAlpha;
                        int dstGrayScaled = dstGray * srcAlpha;

                        // This is the same darken sum on a single channel. With Sa = 255 it
                        // reduces to min(Sg, Dg): Sg = 40, Dg = 180 gives (10200 + 255) >> 8 = 40.
                        dstGray = (byte)(Math.Min(srcGrayScaled, dstGrayScaled) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8);
                        firstTimer[versionMap + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form. windowHeader carries gray in bits 0–7 and alpha in bits 8–15; any
        /// higher bits are masked off and unused.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] != 0)
                {
                    srcAlpha = (byte)((windowHeader >> 8 & 255));
                    srcGray = (byte)((windowHeader & 255));

                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        srcGray = (byte)(((srcGray * colorEnabled[windowDisposed + i]) + 255) >> 8);
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = firstTimer[versionMap + i];
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);

                        int srcGrayScaled = srcGray * dstAlpha;
                        int dstGrayScaled = dstGray * srcAlpha;

                        dstGray = (byte)(Math.Min(srcGrayScaled, dstGrayScaled) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8);
                        firstTimer[versionMap + i] = dstGray;
                    }
                }
            }
        }
    }
}
