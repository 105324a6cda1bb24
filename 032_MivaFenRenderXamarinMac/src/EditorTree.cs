/*
 * Blends source pixels onto a destination buffer in place with the colour-burn formula, one pixel
 * per loop step, for several layouts: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB over an
 * opaque destination, 1-byte gray and 2-byte gray-plus-alpha. Each layout has two overloads. One
 * reads a source array pixel by pixel. The other applies one packed colour to every pixel. Both
 * take a one-byte-per-pixel coverage mask that scales the source alpha or, at 0, skips the pixel.
 * The methods override ViewQueue's virtual entry points and keep no state between calls.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Has no fields. Every method writes only into the destination array firstTimer it is given.
    /// </summary>
    internal class EditorTree : ViewQueue
    {
        public EditorTree()
        {
        }

        #region ViewQueue Methods

        /// <summary>
        /// Blends packed ARGB ints from windowHeader (from colorEnabled) onto packed ARGB ints in
        /// firstTimer (from versionMap) for outputToken pixels. windowDisposed from lineLength
        /// gives each pixel's coverage. Alpha sits in bits 24–31 and blue in bits 0–7 of both
        /// arrays. Each array must hold outputToken entries past its offset, or indexing throws.
        /// </summary>
        internal override void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;

            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            byte invDstA;
            byte invSrcA;

            int dstRTerm;
            int dstGTerm;
            int dstBTerm;

            int srcRTerm;
            int srcGTerm;
            int srcBTerm;

            int alphaTerm;

            int srcColor;
            int dstColor;

            for (var i = 0; i < outputToken; i++)
            {
                // Zero coverage leaves the destination pixel untouched without reading the source.
                if (windowDisposed[lineLength + i] == 0) continue;

                srcColor = windowHeader[colorEnabled + i];
                // The & 0xff drops the sign bits that >> copies down from a negative int, so an
                // alpha of 128 or more still decodes into 0–255.
                srcA = (byte)((srcColor >> 24) & 0xff);
                srcR = (byte)((srcColor >> 16) & 0xff);
                srcG = (byte)((srcColor >> 8) & 0xff);
                srcB = (byte)(srcColor & 0xff);

                // Full coverage (255) keeps the source alpha as is. Partial coverage scales it by
                // about coverage/255, with the added 0xff rounding up before >> 8. Example: srcA
                // 200 with coverage 128 gives (25600 + 255) >> 8 = 100.
                if (windowDisposed[lineLength + i] < 0xff)
                {
                    srcA = (byte)(srcA * windowDisposed[lineLength + i] + 0xff >> 8);
                }

                // A source that ends fully transparent cannot change the destination, so the pixel
                // is skipped.
                if (srcA == 0) continue;

                dstColor = firstTimer[versionMap + i];
                dstA = (byte)((dstColor >> 24) & 0xff);
                dstR = (byte)((dstColor >> 16) & 0xff);
                dstG = (byte)((dstColor >> 8) & 0xff);
                dstB = (byte)(dstColor & 0xff);

                // These are 255 minus each alpha: the weights for the part of one layer not
                // covered by the other.
                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                // Each channel is scaled by the other layer's alpha, so both sides of the
                // comparison below share alphaTerm's 0–65025 range.
                dstRTerm = dstR * srcA;
                dstGTerm = dstG * srcA;
                dstBTerm = dstB * srcA;

                srcRTerm = srcR * dstA;
                srcGTerm = srcG * dstA;
                srcBTerm = srcB * dstA;

                alphaTerm = srcA * dstA;

                // Colour burn per channel. When srcR is 0, or srcR·dstA + dstR·srcA ≤ srcA·dstA,
                // the overlap adds nothing and only srcR·invDstA + dstR·invSrcA remains. Otherwise
                // srcA·(sum − alphaTerm)/srcR is added. The srcR == 0 test keeps the division off
                // zero, and Min caps the total at 0xffff so >> 8 fits a byte. Example, both alphas
                // 255, srcR 200, dstR 200: 255·36975/200 = 47143, plus 255 = 47398, >> 8 = 185.
                dstR = (byte)((srcR == 0 || srcRTerm + dstRTerm <= alphaTerm ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaTerm) / srcR + srcR * invDstA + dstR * invSrcA + 0xff, 0xffff)) >> 8);
                dstG = (byte)((srcG == 0 || srcGTerm + dstGTerm <= alphaTerm ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaTerm) / srcG + srcG * invDstA + dstG * invSrcA + 0xff, 0xffff)) >> 8);
                dstB = (byte)((srcB == 0 || srcBTerm + dstBTerm <= alphaTerm ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaTerm) / srcB + srcB * invDstA + dstB * invSrcA + 0xff, 0xffff)) >> 8);

                // Source-over alpha, srcA + dstA − srcA·dstA/255. Example: 128 over 128 gives 128
                // + 128 − 64 = 192.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

                // A byte of 128 or more shifted into bits 24–31 makes a negative int, which holds
                // the same bits as the unsigned ARGB value.
                firstTimer[versionMap + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
            }

        }

        /// <summary>
        /// Same blend as the overload above, but every pixel takes the single packed ARGB colour
        /// windowHeader. colorEnabled, starting at windowDisposed, is the coverage mask.
        /// </summary>
        internal override void ViewWindow(int[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;
            byte srcA;

            byte invDstA;
            byte invSrcA;

            // The colour channels are decoded once before the loop because they never change. Only
            // the alpha varies with coverage.
            var srcR = (byte)((windowHeader >> 16) & 0xff);
            var srcG = (byte)((windowHeader >> 8) & 0xff);
            var srcB = (byte)(windowHeader & 0xff);

            int dstRTerm;
            int dstGTerm;
            int dstBTerm;

            int srcRTerm;
            int srcGTerm;
            int srcBTerm;

            int alphaTerm;

            int dstColor;

            for (var i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] == 0) continue;

                // srcA is decoded afresh for every pixel because the coverage scaling below
                // overwrites it. Carrying over the previous pixel's value would compound the
                // scaling.
                srcA = (byte)((windowHeader >> 24) & 0xff);

                if (colorEnabled[windowDisposed + i] < 0xff)
                {
                    srcA = (byte)(srcA * colorEnabled[windowDisposed + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstColor = firstTimer[versionMap + i];
                dstA = (byte)((dstColor >> 24) & 0xff);
                dstR = (byte)((dstColor >> 16) & 0xff);
                dstG = (byte)((dstColor >> 8) & 0xff);
                dstB = (byte)(dstColor & 0xff);

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstRTerm = dstR * srcA;
                dstGTerm = dstG * srcA;
                dstBTerm = dstB * srcA;

                srcRTerm = srcR * dstA;
                srcGTerm = srcG * dstA;
                srcBTerm = srcB * dstA;

                alphaTerm = srcA * dstA;

                dstR = (byte)((srcR == 0 || srcRTerm + dstRTerm <= alphaTerm ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaTerm) / srcR + srcR * invDstA + dstR * invSrcA + 0xff, 0xffff)) >> 8);
                dstG = (byte)((srcG == 0 || srcGTerm + dstGTerm <= alphaTerm ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaTerm) / srcG + srcG * invDstA + dstG * invSrcA + 0xff, 0xffff)) >> 8);
                dstB = (byte)((srcB == 0 || srcBTerm + dstBTerm <= alphaTerm ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaTerm) / srcB + srcB * invDstA + dstB * invSrcA + 0xff, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

                firstTimer[versionMap + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
            }
        }

        /// <summary>
        /// Byte-array form of the blend, four bytes per pixel in R, G, B, A order. Pixel i starts
        /// at offset + i·4 (i &lt;&lt; 2) in both firstTimer and windowHeader. The coverage mask
        /// windowDisposed still has one byte per pixel, from lineLength.
        /// </summary>
        internal override void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;

            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            byte invDstA;
            byte invSrcA;

            int dstRTerm;
            int dstGTerm;
            int dstBTerm;

            int srcRTerm;
            int srcGTerm;
            int srcBTerm;

            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] == 0) continue;

                srcR = windowHeader[colorEnabled + (i << 2)];
                srcG = windowHeader[colorEnabled + (i << 2) + 1];
                srcB = windowHeader[colorEnabled + (i << 2) + 2];

                srcA = windowHeader[colorEnabled + (i << 2) + 3];

                if (windowDisposed[lineLength + i] < 0xff)
                {
                    srcA = (byte)(srcA * windowDisposed[lineLength + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstR = firstTimer[versionMap + (i << 2)];
                dstG = firstTimer[versionMap + (i << 2) + 1];
                dstB = firstTimer[versionMap + (i << 2) + 2];
                dstA = firstTimer[versionMap + (i << 2) + 3];

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstRTerm = dstR * srcA;
                dstGTerm = dstG * srcA;
                dstBTerm = dstB * srcA;

                srcRTerm = srcR * dstA;
                srcGTerm = srcG * dstA;
                srcBTerm = srcB * dstA;

                alphaTerm = srcA * dstA;

                // Same channel formula as the packed-int version. The results are stored straight
                // back as bytes instead of being repacked.
                dstR = (byte)((srcR == 0 || srcRTerm + dstRTerm <= alphaTerm ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaTerm) / srcR + srcR * invDstA + dstR * invSrcA + 0xff, 0xffff)) >> 8);
                dstG = (byte)((srcG == 0 || srcGTerm + dstGTerm <= alphaTerm ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaTerm) / srcG + srcG * invDstA + dstG * invSrcA + 0xff, 0xffff)) >> 8);
                dstB = (byte)((srcB == 0 || srcBTerm + dstBTerm <= alphaTerm ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaTerm) / srcB + srcB * invDstA + dstB * invSrcA + 0xff, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

                firstTimer[versionMap + (i << 2)] = dstR;
                firstTimer[versionMap + (i << 2) + 1] = dstG;
                firstTimer[versionMap + (i << 2) + 2] = dstB;
                firstTimer[versionMap + (i << 2) + 3] = dstA;
            }
        }

        /// <summary>
        /// Solid-colour form of the RGBA byte blend. The channels of the packed ARGB int
        /// windowHeader are blended into firstTimer's R, G, B, A bytes, with colorEnabled from
        /// windowDisposed as coverage.
        /// </summary>
        internal override void ViewWindow(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;
            byte srcA;

            byte invDstA;
            byte invSrcA;

            var srcR = (byte)((windowHeader >> 16) & 0xff);
            var srcG = (byte)((windowHeader >> 8) & 0xff);
            var srcB = (byte)(windowHeader & 0xff);

            int dstRTerm;
            int dstGTerm;
            int dstBTerm;

            int srcRTerm;
            int srcGTerm;
            int srcBTerm;

            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] == 0) continue;

                srcA = (byte)((windowHeader >> 24) & 0xff);

                if (colorEnabled[windowDisposed + i] < 0xff)
                {
                    srcA = (byte)(srcA * colorEnabled[windowDisposed + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstR = firstTimer[versionMap + (i << 2)];
                dstG = firstTimer[versionMap + (i << 2) + 1];
                dstB = firstTimer[versionMap + (i << 2) + 2];
                dstA = firstTimer[versionMap + (i << 2) + 3];

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstRTerm = dstR * srcA;
                dstGTerm = dstG * srcA;
                dstBTerm = dstB * srcA;

                srcRTerm = srcR * dstA;
                srcGTerm = srcG * dstA;
                srcBTerm = srcB * dstA;

                alphaTerm = srcA * dstA;

                dstR = (byte)((srcR == 0 || srcRTerm + dstRTerm <= alphaTerm ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRTerm + dstRTerm - alphaTerm) / srcR + srcR * invDstA + dstR * invSrcA + 0xff, 0xffff)) >> 8);
                dstG = (byte)((srcG == 0 || srcGTerm + dstGTerm <= alphaTerm ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGTerm + dstGTerm - alphaTerm) / srcG + srcG * invDstA + dstG * invSrcA + 0xff, 0xffff)) >> 8);
                dstB = (byte)((srcB == 0 || srcBTerm + dstBTerm <= alphaTerm ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBTerm + dstBTerm - alphaTerm) / srcB + srcB * invDstA + dstB * invSrcA + 0xff, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

                firstTimer[versionMap + (i << 2)] = dstR;
                firstTimer[versionMap + (i << 2) + 1] = dstG;
                firstTimer[versionMap + (i << 2) + 2] = dstB;
                firstTimer[versionMap + (i << 2) + 3] = dstA;
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha
        /// channel. The destination is treated as fully opaque, and no alpha is read from it or
        /// written to it. Pixel i's source starts at colorEnabled + i·4 and its destination at
        /// versionMap + i·3.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            // With dstA fixed at 255, invDstA is 0. The srcR·invDstA terms therefore drop out,
            // leaving only the destination's uncovered share dstR·invSrcA.
            byte dstA = 0xff;

            byte dstR;
            byte dstG;
            byte dstB;

            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            byte invDstA;
            byte invSrcA;

            int dstRTerm;
            int dstGTerm;
            int dstBTerm;

            int srcRTerm;
            int srcGTerm;
            int srcBTerm;

            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] == 0) continue;

                srcR = windowHeader[colorEnabled + (i << 2)];
                srcG = windowHeader[colorEnabled + (i << 2) + 1];
                srcB = windowHeader[colorEnabled + (i << 2) + 2];

                srcA = windowHeader[colorEnabled + (i << 2) + 3];

                if (windowDisposed[lineLength + i] < 0xff)
                {
                    srcA = (byte)(srcA * windowDisposed[lineLength + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                // Destination pixels are three bytes apart, so the step is i·3 rather than i << 2.
                dstR = firstTimer[versionMap + (i * 3)];
                dstG = firstTimer[versionMap + (i * 3) + 1];
                dstB = firstTimer[versionMap + (i * 3) + 2];

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstRTerm = dstR * srcA;
                dstGTerm = dstG * srcA;
                dstBTerm = dstB * srcA;

                srcRTerm = srcR * dstA;
                srcGTerm = srcG * dstA;
                srcBTerm = srcB * dstA;

                alphaTerm = srcA * dstA;

                // No srcR == 0 test or Min cap is needed here. With dstA 255, a zero srcR makes
                // srcRTerm 0, and dstR·srcA never exceeds 255·srcA, so the division branch is
                // never reached. The other branch is at most 255·srcA + dstR·(255 − srcA) + 255 ≤
                // 65280, which still shifts down to 255.
                dstR = (byte)((srcRTerm + dstRTerm <= alphaTerm ? srcR * invDstA + dstR * invSrcA : srcA * (srcRTerm + dstRTerm - alphaTerm) / srcR + srcR * invDstA + dstR * invSrcA + 0xff) >> 8);
                dstG = (byte)((srcGTerm + dstGTerm <= alphaTerm ? srcG * invDstA + dstG * invSrcA : srcA * (srcGTerm + dstGTerm - alphaTerm) / srcG + srcG * invDstA + dstG * invSrcA + 0xff) >> 8);
                dstB = (byte)((srcBTerm + dstBTerm <= alphaTerm ? srcB * invDstA + dstB * invSrcA : srcA * (srcBTerm + dstBTerm - alphaTerm) / srcB + srcB * invDstA + dstB * invSrcA + 0xff) >> 8);

                firstTimer[versionMap + (i * 3)] = dstR;
                firstTimer[versionMap + (i * 3) + 1] = dstG;
                firstTimer[versionMap + (i * 3) + 2] = dstB;
            }
        }

        /// <summary>
        /// Solid-colour form of the RGB blend. windowHeader is packed ARGB, and colorEnabled from
        /// windowDisposed is the coverage.
        /// </summary>
        internal override void OpenDomain(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstA = 0xff;

            byte dstR;
            byte dstG;
            byte dstB;

            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            byte invDstA;
            byte invSrcA;

            int dstRTerm;
            int dstGTerm;
            int dstBTerm;

            int srcRTerm;
            int srcGTerm;
            int srcBTerm;

            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] == 0) continue;

                // All four channels are decoded for each pixel because the coverage step below may
                // overwrite every one of them.
                srcA = (byte)((windowHeader >> 24) & 0xff);
                srcR = (byte)((windowHeader >> 16) & 0xff);
                srcG = (byte)((windowHeader >> 8) & 0xff);
                srcB = (byte)(windowHeader & 0xff);

                // Unlike the other solid-colour overloads, partial coverage here scales R, G and B
                // as well as alpha, each by coverage/255 with the same round-up. At full coverage
                // the packed channels are used unchanged.
                if (colorEnabled[windowDisposed + i] < 0xff)
                {
                    srcR = (byte)(srcR * colorEnabled[windowDisposed + i] + 0xff >> 8);
                    srcG = (byte)(srcG * colorEnabled[windowDisposed + i] + 0xff >> 8);
                    srcB = (byte)(srcB * colorEnabled[windowDisposed + i] + 0xff >> 8);

                    srcA = (byte)(srcA * colorEnabled[windowDisposed + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstR = firstTimer[versionMap + (i * 3)];
                dstG = firstTimer[versionMap + (i * 3) + 1];
                dstB = firstTimer[versionMap + (i * 3) + 2];

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstRTerm = dstR * srcA;
                dstGTerm = dstG * srcA;
                dstBTerm = dstB * srcA;

                srcRTerm = srcR * dstA;
                srcGTerm = srcG * dstA;
                srcBTerm = srcB * dstA;

                alphaTerm = srcA * dstA;

                dstR = (byte)((srcRTerm + dstRTerm <= alphaTerm ? srcR * invDstA + dstR * invSrcA : srcA * (srcRTerm + dstRTerm - alphaTerm) / srcR + srcR * invDstA + dstR * invSrcA + 0xff) >> 8);
                dstG = (byte)((srcGTerm + dstGTerm <= alphaTerm ? srcG * invDstA + dstG * invSrcA : srcA * (srcGTerm + dstGTerm - alphaTerm) / srcG + srcG * invDstA + dstG * invSrcA + 0xff) >> 8);
                dstB = (byte)((srcBTerm + dstBTerm <= alphaTerm ? srcB * invDstA + dstB * invSrcA : srcA * (srcBTerm + dstBTerm - alphaTerm) / srcB + srcB * invDstA + dstB * invSrcA + 0xff) >> 8);

                firstTimer[versionMap + (i * 3)] = dstR;
                firstTimer[versionMap + (i * 3) + 1] = dstG;
                firstTimer[versionMap + (i * 3) + 2] = dstB;
            }
        }

        /// <summary>
        /// Blends 2-byte gray-plus-alpha source pixels (gray first, at colorEnabled + i·2) onto a
        /// 1-byte gray destination treated as opaque. The same channel formula is applied to the
        /// single gray value.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstA = 0xff;
            byte srcA;
            byte srcGray;

            byte dstGray;
            byte invDstA;
            byte invSrcA;

            int dstTerm;
            int srcTerm;
            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] == 0) continue;

                srcGray = windowHeader[colorEnabled + (i << 1)];
                srcA = windowHeader[colorEnabled + (i << 1) + 1];

                if (windowDisposed[lineLength + i] < 0xff)
                {
                    srcA = (byte)(srcA * windowDisposed[lineLength + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstGray = firstTimer[versionMap + i];
                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstTerm = dstGray * srcA;
                srcTerm = srcGray * dstA;
                alphaTerm = srcA * dstA;

                // As in the RGB case over an opaque destination, a zero srcGray always takes the
                // first branch, so no division by zero occurs. Example, srcA 255, srcGray 128,
                // dstGray 64: 32640 + 16320 ≤ 65025, so the result is (128·0 + 64·0) >> 8 = 0.
                dstGray = (byte)((srcTerm + dstTerm <= alphaTerm ? srcGray * invDstA + dstGray * invSrcA : srcA * (srcTerm + dstTerm - alphaTerm) / srcGray + srcGray * invDstA + dstGray * invSrcA + 0xff) >> 8);

                firstTimer[versionMap + i] = dstGray;
            }
        }

        /// <summary>
        /// Solid gray form. The low byte of windowHeader is the gray value and the next byte is its
        /// alpha. colorEnabled from windowDisposed is the coverage.
        /// </summary>
        internal override void FreePage(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstA = 0xff;
            byte srcA;
            var srcGray = (byte)(windowHeader & 0xff);

            byte dstGray;
            byte invDstA;
            byte invSrcA;

            int dstTerm;
            int srcTerm;
            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] == 0) continue;

                // Re-read for each pixel because the coverage scaling below overwrites srcA.
                srcA = (byte)((windowHeader >> 8) & 0xff);

                if (colorEnabled[windowDisposed + i] < 0xff)
                {
                    srcA = (byte)(srcA * colorEnabled[windowDisposed + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstGray = firstTimer[versionMap + i];
                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstTerm = dstGray * srcA;
                srcTerm = srcGray * dstA;
                alphaTerm = srcA * dstA;

                dstGray = (byte)((srcTerm + dstTerm <= alphaTerm ? srcGray * invDstA + dstGray * invSrcA : srcA * (srcTerm + dstTerm - alphaTerm) / srcGray + srcGray * invDstA + dstGray * invSrcA + 0xff) >> 8);

                firstTimer[versionMap + i] = dstGray;
            }
        }

        /// <summary>
        /// Blends gray-plus-alpha onto gray-plus-alpha, two bytes per pixel (gray, then alpha) in
        /// both arrays. Unlike FreePage, the destination alpha is read, used in the formula and
        /// updated by source-over.
        /// </summary>
        internal override void UncheckAction(byte[] firstTimer, int versionMap, int outputToken, byte[] windowHeader, int colorEnabled, byte[] windowDisposed, int lineLength)
        {
            byte dstA;
            byte srcA;

            byte dstGray;
            byte srcGray;
            byte invDstA;
            byte invSrcA;

            int dstTerm;
            int srcTerm;
            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (windowDisposed[lineLength + i] == 0) continue;

                srcGray = windowHeader[colorEnabled + (i << 1)];
                srcA = windowHeader[colorEnabled + (i << 1) + 1];

                if (windowDisposed[lineLength + i] < 0xff)
                {
                    srcA = (byte)(srcA * windowDisposed[lineLength + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstGray = firstTimer[versionMap + (i << 1)];
                dstA = firstTimer[versionMap + (i << 1) + 1];

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstTerm = dstGray * srcA;
                srcTerm = srcGray * dstA;
                alphaTerm = srcA * dstA;

                // dstA varies here, so the srcGray == 0 test and the 0xffff cap are kept, as in
                // the colour versions with a destination alpha.
                dstGray = (byte)((srcGray == 0 || srcTerm + dstTerm <= alphaTerm ? srcGray * invDstA + dstGray * invSrcA : System.Math.Min(srcA * (srcTerm + dstTerm - alphaTerm) / srcGray + srcGray * invDstA + dstGray * invSrcA + 0xff, 0xffff)) >> 8);

                dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

                firstTimer[versionMap + (i << 1)] = dstGray;
                firstTimer[versionMap + (i << 1) + 1] = dstA;
            }
        }

        /// <summary>
        /// Solid form of the gray-plus-alpha blend. Gray comes from bits 0–7 of windowHeader and
        /// alpha from bits 8–15. Coverage comes from colorEnabled at windowDisposed.
        /// </summary>
        internal override void UncheckAction(byte[] firstTimer, int versionMap, int outputToken, int windowHeader, byte[] colorEnabled, int windowDisposed)
        {
            byte dstA;
            byte srcA;
            var srcGray = (byte)(windowHeader & 0xff);

            byte dstGray;
            byte invDstA;
            byte invSrcA;

            int dstTerm;
            int srcTerm;
            int alphaTerm;

            for (var i = 0; i < outputToken; i++)
            {
                if (colorEnabled[windowDisposed + i] == 0) continue;

                srcA = (byte)((windowHeader >> 8) & 0xff);

                if (colorEnabled[windowDisposed + i] < 0xff)
                {
                    srcA = (byte)(srcA * colorEnabled[windowDisposed + i] + 0xff >> 8);
                }

                if (srcA == 0) continue;

                dstGray = firstTimer[versionMap + (i << 1)];
                dstA = firstTimer[versionMap + (i << 1) + 1];

                invDstA = (byte)(0xff - dstA);
                invSrcA = (byte)(0xff - srcA);

                dstTerm = dstGray * srcA;
                srcTerm = srcGray * dstA;
                alphaTerm = srcA * dstA;

                dstGray = (byte)((srcGray == 0 || srcTerm + dstTerm <= alphaTerm ? srcGray * invDstA + dstGray * invSrcA : System.Math.Min(srcA * (srcTerm + dstTerm - alphaTerm) / srcGray + srcGray * invDstA + dstGray * invSrcA + 0xff, 0xffff)) >> 8);

                // Example: srcA 255 over any dstA gives 255, because (255·dstA + 255) >> 8 equals
                // dstA for every value from 0 to 255.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 0xff >> 8));

                firstTimer[versionMap + (i << 1)] = dstGray;
                firstTimer[versionMap + (i << 1) + 1] = dstA;
            }
        }

        #endregion
    }
}
