/*
 * Blends a run of pixels onto a destination with an overlay formula, with one overload per pixel
 * layout: packed 32-bit ints with alpha in the top byte, 4-byte pixels with alpha last, opaque
 * 3-byte pixels and opaque 1-byte gray. Each method walks queryID pixels from a destination
 * offset. It takes source colour either from a parallel array or from one packed colour. A
 * per-pixel coverage byte skips the pixel at 0, scales source alpha below 255 and leaves it whole
 * at 255. Colours are premultiplied before blending, and where the destination keeps alpha the
 * result is divided back out. The methods keep no state between calls, so calls can come in any
 * order.
 */
namespace MivaFen.Render.Win {
    /// <summary>
    /// Overrides the ViewCollection blend entry points and declares no fields, so one instance can
    /// be reused for any number of calls.
    /// </summary>
    internal class FileQueue : ViewCollection {
        public FileQueue() {
        }
        /// <summary>
        /// Blends queryID source pixels from containerHeader (starting at valuesSet) onto reasonSet
        /// (starting at wrapperSet). Both arrays pack alpha in bits 24-31 and three channels in
        /// bits 16-23, 8-15 and 0-7. dataPosition from messageMap holds one coverage byte per
        /// pixel. Every offset must leave queryID elements in its array, or indexing throws
        /// IndexOutOfRangeException partway through the run and leaves earlier pixels already
        /// written.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            {
                byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha, srcChannel1, srcChannel2, srcChannel3, srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    // Zero coverage leaves the destination pixel exactly as it was, and nothing is
                    // read from the source for it.
                    if (dataPosition[messageMap + index] != 0) {
                        srcAlpha = (byte)(containerHeader[valuesSet + index] >> 24 & 255);
                        srcChannel1 = (byte)(containerHeader[valuesSet + index] >> 16 & 255);
                        srcChannel2 = (byte)(containerHeader[valuesSet + index] >> 8 & 255);
                        srcChannel3 = (byte)(containerHeader[valuesSet + index] & 255);
                        // Coverage below 255 scales source alpha with a rounded divide by 256. For
                        // example, alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100. The
                        // channels are not scaled here; they are premultiplied by the scaled alpha
                        // below.
                        if (dataPosition[messageMap + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        // Because 255 is added before the shift, a nonzero alpha times nonzero
                        // coverage stays at least 1. So this test only skips pixels whose own
                        // alpha is 0. It also guarantees the combined alpha used as a divisor
                        // later is not zero.
                        if (srcAlpha != 0) {
                            // Premultiply with the same rounded divide: channel 200 at alpha 128
                            // becomes (25600 + 255) >> 8 = 100.
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstAlpha = (byte)(reasonSet[wrapperSet + index] >> 24 & 255);
                            dstChannel1 = (byte)(reasonSet[wrapperSet + index] >> 16 & 255);
                            dstChannel2 = (byte)(reasonSet[wrapperSet + index] >> 8 & 255);
                            dstChannel3 = (byte)(reasonSet[wrapperSet + index] & 255);
                            // The destination is premultiplied the same way. A destination alpha
                            // of 0 makes all three premultiplied values 0.
                            dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                            dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                            dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                            // The inverse alphas weight the part of each side that lies over the
                            // other side's transparent area.
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            // Overlay per channel in premultiplied form. When twice the
                            // unpremultiplied destination channel is below destination alpha, it
                            // multiplies (2*s*d). Otherwise it screens, written out as s*(255+da)
                            // + d*(255+sa) - 2*s*d - da*sa. The multiply branch also adds
                            // s*(255-da) + d*(255-sa), and >> 8 brings either sum back to byte
                            // range. With destination alpha 0 the test 2*c < 0 never holds, and
                            // the second branch reduces to (s*255 + 255) >> 8, about the source
                            // value.
                            dstChannel1 = (byte)(((2 * dstChannel1 < dstAlpha) ? 2 * srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse : srcPremul1 * (255 + dstAlpha) + dstPremul1 * (255 + srcAlpha) - 2 * dstPremul1 * srcPremul1 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel2 = (byte)(((2 * dstChannel2 < dstAlpha) ? 2 * srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse : srcPremul2 * (255 + dstAlpha) + dstPremul2 * (255 + srcAlpha) - 2 * dstPremul2 * srcPremul2 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel3 = (byte)(((2 * dstChannel3 < dstAlpha) ? 2 * srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse : srcPremul3 * (255 + dstAlpha) + dstPremul3 * (255 + srcAlpha) - 2 * dstPremul3 * srcPremul3 - dstAlpha * srcAlpha + 255) >> 8);
                            // Combined alpha is the union sa + da - sa*da/256, with rounding: 128
                            // and 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192. With
                            // srcAlpha at least 1 the result is at least 1 and at most 255.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            // Un-premultiplies each channel by multiplying by 255 and dividing by
                            // the combined alpha, clamped to 255 against rounding overshoot; for
                            // example, 96 at alpha 192 gives 24480 / 192 = 127. Alpha is repacked
                            // into the top byte.
                            reasonSet[wrapperSet + index] = (dstAlpha << 24) + (System.Math.Min(255, dstChannel1 * 255 / dstAlpha) << 16) + (System.Math.Min(255, dstChannel2 * 255 / dstAlpha) << 8) + System.Math.Min(255, dstChannel3 * 255 / dstAlpha);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same overlay as the packed-array overload, but every pixel takes its colour from the
        /// single packed value containerHeader, laid out as alpha in bits 24-31 and channels below.
        /// valuesSet from dataPosition supplies the coverage bytes.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            {
                byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha, srcChannel1, srcChannel2, srcChannel3, srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        // The colour is unpacked again on every covered pixel, because the
                        // coverage step below overwrites srcAlpha.
                        srcAlpha = (byte)(containerHeader >> 24 & 255);
                        srcChannel1 = (byte)(containerHeader >> 16 & 255);
                        srcChannel2 = (byte)(containerHeader >> 8 & 255);
                        srcChannel3 = (byte)(containerHeader & 255);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstAlpha = (byte)(reasonSet[wrapperSet + index] >> 24 & 255);
                            dstChannel1 = (byte)(reasonSet[wrapperSet + index] >> 16 & 255);
                            dstChannel2 = (byte)(reasonSet[wrapperSet + index] >> 8 & 255);
                            dstChannel3 = (byte)(reasonSet[wrapperSet + index] & 255);
                            dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                            dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                            dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            // Same branch test and sums as the array overload; only the origin of
                            // the source values differs.
                            dstChannel1 = (byte)(((2 * dstChannel1 < dstAlpha) ? 2 * srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse : srcPremul1 * (255 + dstAlpha) + dstPremul1 * (255 + srcAlpha) - 2 * dstPremul1 * srcPremul1 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel2 = (byte)(((2 * dstChannel2 < dstAlpha) ? 2 * srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse : srcPremul2 * (255 + dstAlpha) + dstPremul2 * (255 + srcAlpha) - 2 * dstPremul2 * srcPremul2 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel3 = (byte)(((2 * dstChannel3 < dstAlpha) ? 2 * srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse : srcPremul3 * (255 + dstAlpha) + dstPremul3 * (255 + srcAlpha) - 2 * dstPremul3 * srcPremul3 - dstAlpha * srcAlpha + 255) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            reasonSet[wrapperSet + index] = (dstAlpha << 24) + (System.Math.Min(255, dstChannel1 * 255 / dstAlpha) << 16) + (System.Math.Min(255, dstChannel2 * 255 / dstAlpha) << 8) + System.Math.Min(255, dstChannel3 * 255 / dstAlpha);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array form of the overlay. Each pixel is four bytes, three channels followed by
        /// alpha, so pixel i starts at offset + 4*i in both source and destination. The coverage
        /// array still advances one byte per pixel.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            {
                byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha, srcChannel1, srcChannel2, srcChannel3, srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcChannel1 = containerHeader[valuesSet + 4 * index];
                        srcChannel2 = containerHeader[valuesSet + 4 * index + 1];
                        srcChannel3 = containerHeader[valuesSet + 4 * index + 2];
                        // Alpha is the fourth byte in this layout, not the top byte as in the int
                        // overloads.
                        srcAlpha = containerHeader[valuesSet + 4 * index + 3];
                        if (dataPosition[messageMap + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstChannel1 = reasonSet[wrapperSet + 4 * index];
                            dstChannel2 = reasonSet[wrapperSet + 4 * index + 1];
                            dstChannel3 = reasonSet[wrapperSet + 4 * index + 2];
                            dstAlpha = reasonSet[wrapperSet + 4 * index + 3];
                            dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                            dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                            dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            // Overlay with the same two branches as the packed-int overload, using
                            // channels and alpha read from the byte layout.
                            dstChannel1 = (byte)(((2 * dstChannel1 < dstAlpha) ? 2 * srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse : srcPremul1 * (255 + dstAlpha) + dstPremul1 * (255 + srcAlpha) - 2 * dstPremul1 * srcPremul1 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel2 = (byte)(((2 * dstChannel2 < dstAlpha) ? 2 * srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse : srcPremul2 * (255 + dstAlpha) + dstPremul2 * (255 + srcAlpha) - 2 * dstPremul2 * srcPremul2 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel3 = (byte)(((2 * dstChannel3 < dstAlpha) ? 2 * srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse : srcPremul3 * (255 + dstAlpha) + dstPremul3 * (255 + srcAlpha) - 2 * dstPremul3 * srcPremul3 - dstAlpha * srcAlpha + 255) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            // Writes back into the same four bytes after dividing out the combined
                            // alpha, which is nonzero here as in the int overload; the Min keeps
                            // rounding from producing 256.
                            reasonSet[wrapperSet + 4 * index] = (byte)System.Math.Min(255, dstChannel1 * 255 / dstAlpha);
                            reasonSet[wrapperSet + 4 * index + 1] = (byte)System.Math.Min(255, dstChannel2 * 255 / dstAlpha);
                            reasonSet[wrapperSet + 4 * index + 2] = (byte)System.Math.Min(255, dstChannel3 * 255 / dstAlpha);
                            reasonSet[wrapperSet + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed colour onto 4-byte pixels. Bits 16-23, 8-15 and 0-7 of containerHeader
        /// are blended with destination bytes 0, 1 and 2. Bits 24-31 give source alpha, matched
        /// against byte 3.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            {
                byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha, srcChannel1, srcChannel2, srcChannel3, srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 24 & 255);
                        srcChannel1 = (byte)(containerHeader >> 16 & 255);
                        srcChannel2 = (byte)(containerHeader >> 8 & 255);
                        srcChannel3 = (byte)(containerHeader & 255);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstChannel1 = reasonSet[wrapperSet + 4 * index];
                            dstChannel2 = reasonSet[wrapperSet + 4 * index + 1];
                            dstChannel3 = reasonSet[wrapperSet + 4 * index + 2];
                            dstAlpha = reasonSet[wrapperSet + 4 * index + 3];
                            dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                            dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                            dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            // Same overlay and un-premultiply steps as the byte-array overload, so
                            // both give equal results for equal inputs.
                            dstChannel1 = (byte)(((2 * dstChannel1 < dstAlpha) ? 2 * srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse : srcPremul1 * (255 + dstAlpha) + dstPremul1 * (255 + srcAlpha) - 2 * dstPremul1 * srcPremul1 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel2 = (byte)(((2 * dstChannel2 < dstAlpha) ? 2 * srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse : srcPremul2 * (255 + dstAlpha) + dstPremul2 * (255 + srcAlpha) - 2 * dstPremul2 * srcPremul2 - dstAlpha * srcAlpha + 255) >> 8);
                            dstChannel3 = (byte)(((2 * dstChannel3 < dstAlpha) ? 2 * srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse : srcPremul3 * (255 + dstAlpha) + dstPremul3 * (255 + srcAlpha) - 2 * dstPremul3 * srcPremul3 - dstAlpha * srcAlpha + 255) >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            reasonSet[wrapperSet + 4 * index] = (byte)System.Math.Min(255, dstChannel1 * 255 / dstAlpha);
                            reasonSet[wrapperSet + 4 * index + 1] = (byte)System.Math.Min(255, dstChannel2 * 255 / dstAlpha);
                            reasonSet[wrapperSet + 4 * index + 2] = (byte)System.Math.Min(255, dstChannel3 * 255 / dstAlpha);
                            reasonSet[wrapperSet + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overlay into opaque 3-byte pixels. Here the source colour bytes are multiplied by
        /// source alpha and then used as premultiplied values.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            // The 3-byte destination has no alpha, so it is treated as fully opaque. This makes
            // dstInverse 0, and every term weighted by it drops out.
            byte dstAlpha = 255;
            {
                byte dstChannel1, dstChannel2, dstChannel3, srcAlpha, srcChannel1, srcChannel2, srcChannel3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcChannel1 = containerHeader[valuesSet + 4 * index];
                        srcChannel2 = containerHeader[valuesSet + 4 * index + 1];
                        srcChannel3 = containerHeader[valuesSet + 4 * index + 2];
                        srcAlpha = containerHeader[valuesSet + 4 * index + 3];
                        // Here the source channels are premultiplied by their own alpha first. The
                        // coverage step then scales channels and alpha together, so they stay in
                        // the same ratio.
                        srcChannel1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                        srcChannel2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                        srcChannel3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                        // Coverage example: premultiplied channel 100 and alpha 128 at coverage
                        // 128 become 50 and 64.
                        if (dataPosition[messageMap + index] < 255) {
                            srcChannel1 = (byte)(srcChannel1 * dataPosition[messageMap + index] + 255 >> 8);
                            srcChannel2 = (byte)(srcChannel2 * dataPosition[messageMap + index] + 255 >> 8);
                            srcChannel3 = (byte)(srcChannel3 * dataPosition[messageMap + index] + 255 >> 8);
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        // A covered pixel whose own alpha is 0 is skipped. A nonzero alpha cannot
                        // be rounded to 0 by the coverage scale.
                        if (srcAlpha != 0) {
                            dstChannel1 = reasonSet[wrapperSet + 3 * index];
                            dstChannel2 = reasonSet[wrapperSet + 3 * index + 1];
                            dstChannel3 = reasonSet[wrapperSet + 3 * index + 2];
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            // With da fixed at 255, alphaProduct is 255*sa. The screen branch is
                            // written as sa*da - 2*(da-d)*(sa-s) so that it stays in premultiplied
                            // terms.
                            int alphaProduct = srcAlpha * dstAlpha;
                            // With dstAlpha 255 the test is 2*d < 255: destination values 0-127
                            // multiply and 128-255 screen. Example with s=100, sa=128, d=200:
                            // 32640 - 2*55*28 + 0 + 200*127 + 255 = 55215, and 55215 >> 8 = 215.
                            dstChannel1 = (byte)(((2 * dstChannel1 < dstAlpha) ? 2 * srcChannel1 * dstChannel1 + srcChannel1 * dstInverse + dstChannel1 * srcInverse : alphaProduct - 2 * (dstAlpha - dstChannel1) * (srcAlpha - srcChannel1) + srcChannel1 * dstInverse + dstChannel1 * srcInverse + 255) >> 8);
                            dstChannel2 = (byte)(((2 * dstChannel2 < dstAlpha) ? 2 * srcChannel2 * dstChannel2 + srcChannel2 * dstInverse + dstChannel2 * srcInverse : alphaProduct - 2 * (dstAlpha - dstChannel2) * (srcAlpha - srcChannel2) + srcChannel2 * dstInverse + dstChannel2 * srcInverse + 255) >> 8);
                            dstChannel3 = (byte)(((2 * dstChannel3 < dstAlpha) ? 2 * srcChannel3 * dstChannel3 + srcChannel3 * dstInverse + dstChannel3 * srcInverse : alphaProduct - 2 * (dstAlpha - dstChannel3) * (srcAlpha - srcChannel3) + srcChannel3 * dstInverse + dstChannel3 * srcInverse + 255) >> 8);
                            // The destination is opaque, so the blended value is stored without
                            // un-premultiplying, and only three bytes per pixel are written.
                            reasonSet[wrapperSet + 3 * index] = dstChannel1;
                            reasonSet[wrapperSet + 3 * index + 1] = dstChannel2;
                            reasonSet[wrapperSet + 3 * index + 2] = dstChannel3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form of the 3-byte overlay. containerHeader gives alpha in bits 24-31, and
        /// bits 16-23, 8-15 and 0-7 go to byte offsets 0, 1 and 2. valuesSet from dataPosition is
        /// the coverage.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha = 255;
            {
                byte dstChannel1, dstChannel2, dstChannel3, srcAlpha, srcChannel1, srcChannel2, srcChannel3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 24 & 255);
                        srcChannel1 = (byte)(containerHeader >> 16 & 255);
                        srcChannel2 = (byte)(containerHeader >> 8 & 255);
                        srcChannel3 = (byte)(containerHeader & 255);
                        // Premultiply comes before the coverage scale, as in the array overload,
                        // so coverage 255 leaves the premultiplied colour unchanged.
                        srcChannel1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                        srcChannel2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                        srcChannel3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcChannel1 = (byte)(srcChannel1 * valuesSet[dataPosition + index] + 255 >> 8);
                            srcChannel2 = (byte)(srcChannel2 * valuesSet[dataPosition + index] + 255 >> 8);
                            srcChannel3 = (byte)(srcChannel3 * valuesSet[dataPosition + index] + 255 >> 8);
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            dstChannel1 = reasonSet[wrapperSet + 3 * index];
                            dstChannel2 = reasonSet[wrapperSet + 3 * index + 1];
                            dstChannel3 = reasonSet[wrapperSet + 3 * index + 2];
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            // Same opaque overlay as the array overload: with dstInverse 0, only
                            // the multiply or screen term and d*(255-sa) remain.
                            dstChannel1 = (byte)(((2 * dstChannel1 < dstAlpha) ? 2 * srcChannel1 * dstChannel1 + srcChannel1 * dstInverse + dstChannel1 * srcInverse : alphaProduct - 2 * (dstAlpha - dstChannel1) * (srcAlpha - srcChannel1) + srcChannel1 * dstInverse + dstChannel1 * srcInverse + 255) >> 8);
                            dstChannel2 = (byte)(((2 * dstChannel2 < dstAlpha) ? 2 * srcChannel2 * dstChannel2 + srcChannel2 * dstInverse + dstChannel2 * srcInverse : alphaProduct - 2 * (dstAlpha - dstChannel2) * (srcAlpha - srcChannel2) + srcChannel2 * dstInverse + dstChannel2 * srcInverse + 255) >> 8);
                            dstChannel3 = (byte)(((2 * dstChannel3 < dstAlpha) ? 2 * srcChannel3 * dstChannel3 + srcChannel3 * dstInverse + dstChannel3 * srcInverse : alphaProduct - 2 * (dstAlpha - dstChannel3) * (srcAlpha - srcChannel3) + srcChannel3 * dstInverse + dstChannel3 * srcInverse + 255) >> 8);
                            reasonSet[wrapperSet + 3 * index] = dstChannel1;
                            reasonSet[wrapperSet + 3 * index + 1] = dstChannel2;
                            reasonSet[wrapperSet + 3 * index + 2] = dstChannel3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overlay onto one-byte opaque gray. The source is two bytes per pixel, gray then alpha,
        /// at valuesSet + 2*i. The destination advances one byte per pixel at wrapperSet + i. The
        /// steps are those of the 3-byte CloneStore with a single channel.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            byte dstAlpha = 255;
            {
                byte dstGray, srcAlpha, srcGray;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcGray = containerHeader[valuesSet + 2 * index];
                        srcAlpha = containerHeader[valuesSet + 2 * index + 1];
                        // Gray is premultiplied by its own alpha before the coverage scale, so
                        // gray and alpha shrink together.
                        srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                        if (dataPosition[messageMap + index] < 255) {
                            srcGray = (byte)(srcGray * dataPosition[messageMap + index] + 255 >> 8);
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            dstGray = reasonSet[wrapperSet + index];
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            // Example: destination 60 gives 120 < 255, so the multiply branch
                            // runs: (2*s*60 + 60*(255-sa)) >> 8. A destination of 128 or more
                            // takes the screen branch.
                            dstGray = (byte)(((2 * dstGray < dstAlpha) ? 2 * srcGray * dstGray + srcGray * dstInverse + dstGray * srcInverse : alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * dstInverse + dstGray * srcInverse + 255) >> 8);
                            reasonSet[wrapperSet + index] = dstGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray form: containerHeader carries alpha in bits 8-15 and gray in bits 0-7, and
        /// its higher bits are not read.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha = 255;
            {
                byte dstGray, srcAlpha, srcGray;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 8 & 255);
                        srcGray = (byte)(containerHeader & 255);
                        // Premultiply and coverage scaling run in the same order as the array
                        // overload, redone per pixel because srcGray and srcAlpha are overwritten.
                        srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcGray = (byte)(srcGray * valuesSet[dataPosition + index] + 255 >> 8);
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            dstGray = reasonSet[wrapperSet + index];
                            byte dstInverse = (byte)(255 - dstAlpha);
                            byte srcInverse = (byte)(255 - srcAlpha);
                            int alphaProduct = srcAlpha * dstAlpha;
                            // Same single-channel overlay as the array overload, with the
                            // destination treated as opaque.
                            dstGray = (byte)(((2 * dstGray < dstAlpha) ? 2 * srcGray * dstGray + srcGray * dstInverse + dstGray * srcInverse : alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * dstInverse + dstGray * srcInverse + 255) >> 8);
                            reasonSet[wrapperSet + index] = dstGray;
                        }
                    }
                }
            }
        }
    }
}
