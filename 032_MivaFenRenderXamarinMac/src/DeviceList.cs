/*
 * Blends a run of pixels into a destination row in place using a color-dodge rule that brightens
 * the destination by the source. Per channel, when Sc·Da + Dc·Sa reaches Sa·Da the result
 * saturates to Sa·Da plus the non-overlap terms Sc·(255−Da) + Dc·(255−Sa). Otherwise Dc·Sa is
 * divided by 255 − Sc·256/Sa and the non-overlap terms are added. Alpha combines as a union. The
 * eight overrides cover the same four destination layouts and two source forms as DeploymentList,
 * but here coverage scales only the source alpha.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Color-dodge variant of ViewQueue. Per pixel it skips zero coverage, scales alpha by partial
    /// coverage, skips zero alpha, then blends and writes back.
    /// </summary>
    internal class DeviceList : ViewQueue
    {
        public DeviceList()
        {
        }

        /// <summary>
        /// Packed ARGB ints in firstTimer (from versionMap) and windowHeader (from colorEnabled),
        /// with one coverage byte per pixel in windowDisposed (from lineLength), for outputToken
        /// pixels.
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
            for (int i = 0; i < outputToken; i++)
            {
                // Coverage 0 leaves the destination int unread and unchanged.
                if (windowDisposed[lineLength + i] != 0)
                {
                    // The mask after each shift removes the sign bits that an alpha of 128 or more
                    // brings into the shifted int.
                    srcAlpha = (byte)(windowHeader[colorEnabled + i] >> 24 & 255);
                    srcRed = (byte)(windowHeader[colorEnabled + i] >> 16 & 255);
                    srcGreen = (byte)(windowHeader[colorEnabled + i] >> 8 & 255);
                    srcBlue = (byte)(windowHeader[colorEnabled + i] & 255);
                    // Only alpha is scaled by partial coverage here. The color bytes keep their
                    // stored values, so with coverage below 255 a channel can exceed the scaled
                    // alpha. Alpha 200 at coverage 64 becomes (12800 + 255) >> 8 = 50.
                    if (windowDisposed[lineLength + i] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    // The +255 rounding keeps a nonzero alpha nonzero under nonzero coverage, and
                    // this check guarantees Sa is never 0 when it is used as a divisor below.
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(firstTimer[versionMap + i] >> 24 & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // These are Dc·Sa, the destination color weighted by source alpha; the
                        // src-scaled values below are Sc·Da.
                        int dstRedScaled = (int)((byte)(firstTimer[versionMap + i] >> 16 & 255)) * srcAlpha;
                        int dstGreenScaled = (int)((byte)(firstTimer[versionMap + i] >> 8 & 255)) * srcAlpha;
                        int dstBlueScaled = (int)((byte)(firstTimer[versionMap + i] & 255)) * srcAlpha;
                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;
                        // alphaProduct = Sa·Da is both the saturation threshold and the amount a
                        // saturated channel contributes before the non-overlap terms.
                        int alphaProduct = srcAlpha * dstAlpha;
                        // If Sc·Da + Dc·Sa ≥ Sa·Da the channel saturates: opaque Sc = 200, Dc =
                        // 100 gives 51000 + 25500 ≥ 65025, so (65025 + 255) >> 8 = 255. Otherwise
                        // Dc·Sa is divided by 255 − (Sc << 8)/Sa: opaque Sc = 128, Dc = 64 gives
                        // 32768/255 = 128, then 16320/127 = 128, plus (0 + 0 + 255) >> 8 = 0, so
                        // 128.
                        dstRed = (byte)(srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 16 & 255) * invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 16 & 255) * invSrcAlpha + 255 >> 8));
                        dstGreen = (byte)(srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 8 & 255) * invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 8 & 255) * invSrcAlpha + 255 >> 8));
                        dstBlue = (byte)(srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + (byte)(firstTimer[versionMap + i] & 255) * invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + (byte)(firstTimer[versionMap + i] & 255) * invSrcAlpha + 255 >> 8));
                        // Alpha is replaced only after all three color lines, which still need the
                        // pre-blend destination alpha.
                        dstAlpha = (byte)((srcAlpha + dstAlpha - ((srcAlpha * dstAlpha) + 255 >> 8)));
                        // Repacked in A-R-G-B bit order; + works like | because the fields do not
                        // overlap.
                        firstTimer[versionMap + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form. The single ARGB color in windowHeader is dodged into each pixel of
        /// firstTimer whose coverage byte in colorEnabled, from windowDisposed, is nonzero.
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
                    // Re-read on each covered pixel because the coverage step reassigns srcAlpha.
                    // Only alpha actually needs restoring, but all four channels are unpacked
                    // together.
                    srcAlpha = (byte)(windowHeader >> 24 & 255);
                    srcRed = (byte)(windowHeader >> 16 & 255);
                    srcGreen = (byte)(windowHeader >> 8 & 255);
                    srcBlue = (byte)(windowHeader & 255);
                    if (colorEnabled[windowDisposed + i] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(firstTimer[versionMap + i] >> 24 & 255);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = (int)((byte)(firstTimer[versionMap + i] >> 16 & 255)) * srcAlpha;
                        int dstGreenScaled = (int)((byte)(firstTimer[versionMap + i] >> 8 & 255)) * srcAlpha;
                        int dstBlueScaled = (int)((byte)(firstTimer[versionMap + i] & 255)) * srcAlpha;
                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;
                        int alphaProduct = srcAlpha * dstAlpha;
                        // The else path needs Sc·Da + Dc·Sa < Sa·Da, which requires Da > 0 and Sc
                        // < Sa. That keeps (Sc << 8)/Sa at most 254, so the divisor stays at least
                        // 1. With Da = 0, alphaProduct is 0 and the first branch is always taken.
                        dstRed = (byte)(srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + srcRed * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 16 & 255) * invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 16 & 255) * invSrcAlpha + 255 >> 8));
                        dstGreen = (byte)(srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + srcGreen * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 8 & 255) * invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + (byte)(firstTimer[versionMap + i] >> 8 & 255) * invSrcAlpha + 255 >> 8));
                        dstBlue = (byte)(srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + srcBlue * invDstAlpha + (byte)(firstTimer[versionMap + i] & 255) * invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + (byte)(firstTimer[versionMap + i] & 255) * invSrcAlpha + 255 >> 8));
                        dstAlpha = (byte)((srcAlpha + dstAlpha - ((srcAlpha * dstAlpha) + 255 >> 8)));
                        firstTimer[versionMap + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA buffers. Pixel i is R, G, B, A at versionMap + 4·i in firstTimer and at
        /// colorEnabled + 4·i in windowHeader; coverage is windowDisposed[lineLength + i].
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
                    srcRed = windowHeader[colorEnabled + (4 * i)];
                    srcGreen = windowHeader[colorEnabled + (4 * i) + 1];
                    srcBlue = windowHeader[colorEnabled + (4 * i) + 2];
                    srcAlpha = windowHeader[colorEnabled + (4 * i) + 3];
                    if (windowDisposed[lineLength + i] < 255)
                    {
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The stored destination alpha feeds both the saturation threshold and the
                        // inverse weight on the source color.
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
                        // Partial example with Sa = 128, Da = 255, Sc = 64, Dc = 100: 16320 +
                        // 12800 = 29120, which is below 32640, so the else branch runs.
                        int alphaProduct = srcAlpha * dstAlpha;

                        // Continuing that example: (64 << 8)/128 = 128, 12800/(255 − 128) = 100,
                        // and (0 + 100·127 + 255) >> 8 = 50, so red becomes 150. The quotient is
                        // already in 0–255 units, which is why only the non-overlap sum is
                        // shifted.
                        dstRed = (byte)(srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (srcRed * invDstAlpha) + dstRed * invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
                        dstGreen = (byte)(srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (srcGreen * invDstAlpha) + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
                        dstBlue = (byte)(srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (srcBlue * invDstAlpha) + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
                        // Union alpha goes to byte 3 of the pixel. When both alphas are 255 it
                        // stays 255.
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
        /// Solid ARGB color into the RGBA byte buffer. The color is split from its packed bit order
        /// into separate bytes, and the blended result is stored byte by byte.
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
                        int alphaProduct = srcAlpha * dstAlpha;

                        dstRed = (byte)(srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (srcRed * invDstAlpha) + dstRed * invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
                        dstGreen = (byte)(srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (srcGreen * invDstAlpha) + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
                        dstBlue = (byte)(srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (srcBlue * invDstAlpha) + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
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
        /// Three-byte opaque RGB destination at versionMap + 3·i with a four-byte RGBA source at
        /// colorEnabled + 4·i. No alpha is read from or written to the destination.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            // Fixed at 255 for the whole call, so invDstAlpha is 0 and alphaProduct equals Sa·255.
            // The saturation test becomes Sc·255 + Dc·Sa ≥ Sa·255.
            byte dstAlpha = (byte)255;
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
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = firstTimer[versionMap + (3 * i)];
                        dstGreen = firstTimer[versionMap + (3 * i) + 1];
                        dstBlue = firstTimer[versionMap + (3 * i) + 2];
                        // invDstAlpha is 0, so the Sc·(255−Da) term adds nothing in either branch.
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = dstRed * srcAlpha;
                        int dstGreenScaled = dstGreen * srcAlpha;
                        int dstBlueScaled = dstBlue * srcAlpha;

                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;
                        int alphaProduct = srcAlpha * dstAlpha;

                        // A black source leaves the channel unchanged. Sc = 0, Sa = 255, Dc = 90
                        // takes the else branch: 0/255 = 0, 22950/255 = 90, and the remaining
                        // terms shift down to 0, giving 90.
                        dstRed = (byte)(srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (srcRed * invDstAlpha) + dstRed * invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
                        dstGreen = (byte)(srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (srcGreen * invDstAlpha) + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
                        dstBlue = (byte)(srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (srcBlue * invDstAlpha) + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
                        // Only three bytes are written back, so the row keeps no alpha.
                        firstTimer[versionMap + (3 * i)] = dstRed;
                        firstTimer[versionMap + (3 * i) + 1] = dstGreen;
                        firstTimer[versionMap + (3 * i) + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed color over the three-byte row. After coverage scaling, its alpha alone
        /// decides how strongly the dodge applies.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstAlpha = 255;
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
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstRed = firstTimer[versionMap + (3 * i)];
                        dstGreen = firstTimer[versionMap + (3 * i) + 1];
                        dstBlue = firstTimer[versionMap + (3 * i) + 2];
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int dstRedScaled = dstRed * srcAlpha;
                        int dstGreenScaled = dstGreen * srcAlpha;
                        int dstBlueScaled = dstBlue * srcAlpha;

                        int srcRedScaled = srcRed * dstAlpha;
                        int srcGreenScaled = srcGreen * dstAlpha;
                        int srcBlueScaled = srcBlue * dstAlpha;
                        int alphaProduct = srcAlpha * dstAlpha;

                        // A saturated channel under half alpha is capped by the destination's
                        // remaining weight. Sa = 128, Sc = 100, Dc = 200 gives 25500 + 25600 ≥
                        // 32640, so (32640 + 25400 + 255) >> 8 = 227 rather than 255.
                        dstRed = (byte)(srcRedScaled + dstRedScaled >= alphaProduct ? alphaProduct + (srcRed * invDstAlpha) + dstRed * invSrcAlpha + 255 >> 8 : dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8));
                        dstGreen = (byte)(srcGreenScaled + dstGreenScaled >= alphaProduct ? alphaProduct + (srcGreen * invDstAlpha) + dstGreen * invSrcAlpha + 255 >> 8 : dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8));
                        dstBlue = (byte)(srcBlueScaled + dstBlueScaled >= alphaProduct ? alphaProduct + (srcBlue * invDstAlpha) + dstBlue * invSrcAlpha + 255 >> 8 : dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8));
                        firstTimer[versionMap + (3 * i)] = dstRed;
                        firstTimer[versionMap + (3 * i) + 1] = dstGreen;
                        firstTimer[versionMap + (3 * i) + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-with-alpha source, two bytes per pixel at colorEnabled + 2·i, dodged into an opaque
        /// one-byte gray row at versionMap + i.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            // Constant 255, so only the source alpha weights the blend.
            byte dstAlpha = 255;
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] != 0)
                {
                    srcGray = windowHeader[colorEnabled + (2 * i)];
                    srcAlpha = windowHeader[colorEnabled + (2 * i) + 1];

                    if (windowDisposed[lineLength + i] < 255)
                    {
                        // Coverage again scales alpha only; srcGray is used at full strength.
                        srcAlpha = (byte)(((srcAlpha * windowDisposed[lineLength + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = firstTimer[versionMap + i];
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);

                        int srcGrayScaled = srcGray * dstAlpha;
                        // Saturation threshold for this one-channel dodge; with the opaque row it
                        // is Sa·255.
                        int alphaProduct = srcAlpha * dstAlpha;

                        int dstGrayScaled = dstGray * srcAlpha;

                        // Sg = 64, Sa = 255, Dg = 120: 16320 + 30600 is below 65025, so the else
                        // branch runs. (64 << 8)/255 = 64 and 30600/191 = 160, so gray 120
                        // brightens to 160.
                        dstGray = (byte)(srcGrayScaled + dstGrayScaled >= alphaProduct ? alphaProduct + (srcGray * invDstAlpha) + dstGray * invSrcAlpha + 255 >> 8 : dstGrayScaled / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8));
                        firstTimer[versionMap + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form. Bits 0–7 of windowHeader are gray and bits 8–15 are alpha; higher bits
        /// are ignored.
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
                        srcAlpha = (byte)(((srcAlpha * colorEnabled[windowDisposed + i]) + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        dstGray = firstTimer[versionMap + i];
                        int invDstAlpha = 255 - dstAlpha;
                        byte invSrcAlpha = (byte)(255 - srcAlpha);

                        int srcGrayScaled = srcGray * dstAlpha;
                        int alphaProduct = srcAlpha * dstAlpha;

                        int dstGrayScaled = dstGray * srcAlpha;

                        // Same one-channel dodge as the array form. The written byte is the only
                        // output, and no alpha is stored.
                        dstGray = (byte)(srcGrayScaled + dstGrayScaled >= alphaProduct ? alphaProduct + (srcGray * invDstAlpha) + dstGray * invSrcAlpha + 255 >> 8 : dstGrayScaled / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8));
                        firstTimer[versionMap + i] = dstGray;
                    }
                }
            }
        }
    }
}
