/*
 * Blends a run of pixels onto a destination with a multiply formula, (s*d + s*(255-da) +
 * d*(255-sa) + 255) >> 8. It covers packed 32-bit ints, 4-byte pixels with alpha last, opaque
 * 3-byte pixels, opaque 1-byte gray and 2-byte gray with alpha. Each overload runs queryID pixels
 * from a destination offset, with source values from a parallel array or one packed colour. A
 * per-pixel coverage byte skips the pixel at 0 and scales source alpha below 255. Source colour is
 * premultiplied by the scaled source alpha before blending, and results are stored without
 * dividing alpha back out. No state is kept between calls.
 */
namespace MivaFen.Render.Win {
    /// <summary>
    /// Overrides the ViewCollection blend entry points with a multiply blend and declares no
    /// fields.
    /// </summary>
    internal class RegistryInvoker : ViewCollection {
        public RegistryInvoker() {
        }
        /// <summary>
        /// Multiply blend of packed source pixels onto packed destination pixels, both with alpha
        /// in bits 24-31 and three channels below. The destination is premultiplied by its own
        /// alpha before blending. dataPosition from messageMap gives one coverage byte per pixel.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            {
                byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha, srcChannel1, srcChannel2, srcChannel3, srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcAlpha = (byte)(containerHeader[valuesSet + index] >> 24 & 255);
                        srcChannel1 = (byte)(containerHeader[valuesSet + index] >> 16 & 255);
                        srcChannel2 = (byte)(containerHeader[valuesSet + index] >> 8 & 255);
                        srcChannel3 = (byte)(containerHeader[valuesSet + index] & 255);
                        // Only alpha is scaled by coverage here; the channels are premultiplied
                        // afterwards by the scaled alpha. For example, alpha 200 at coverage 128
                        // gives 100.
                        if (dataPosition[messageMap + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        // A nonzero alpha with nonzero coverage rounds to at least 1, so only
                        // pixels whose own alpha is 0 are skipped.
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstAlpha = (byte)(reasonSet[wrapperSet + index] >> 24 & 255);
                            dstChannel1 = (byte)(reasonSet[wrapperSet + index] >> 16 & 255);
                            dstChannel2 = (byte)(reasonSet[wrapperSet + index] >> 8 & 255);
                            dstChannel3 = (byte)(reasonSet[wrapperSet + index] & 255);
                            // A fully transparent destination has nothing to multiply with. The
                            // else branch then stores the source channels unpremultiplied, with
                            // the coverage-scaled alpha.
                            if (dstAlpha != 0) {
                                dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                                dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                                dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                                byte srcInverse = (byte)(255 - srcAlpha);
                                byte dstInverse = (byte)(255 - dstAlpha);
                                // Multiply in premultiplied form: the product s*d plus each side
                                // over the other's transparent part. Example with s=100
                                // (premultiplied), d=200, sa=128, da=255: 20000 + 0 + 25400 + 255
                                // = 45655, and 45655 >> 8 = 178.
                                dstChannel1 = (byte)(srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse + 255 >> 8);
                                dstChannel2 = (byte)(srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse + 255 >> 8);
                                dstChannel3 = (byte)(srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse + 255 >> 8);
                                // Union of alphas with rounding, for example 128 and 128 give 192.
                                // When either alpha is 255 the result is 255.
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            }
                            else {
                                dstChannel1 = srcChannel1;
                                dstChannel2 = srcChannel2;
                                dstChannel3 = srcChannel3;
                                dstAlpha = srcAlpha;
                            }
                            // The blended channels are packed as computed, with no division by the
                            // combined alpha. The copy branch packs the straight source channels.
                            reasonSet[wrapperSet + index] = (dstAlpha << 24) + (dstChannel1 << 16) + (dstChannel2 << 8) + dstChannel3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form: the three channels of containerHeader are unpacked once before the
        /// loop because they never change. Alpha is read again per pixel because the coverage scale
        /// overwrites srcAlpha.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha;
            byte srcChannel1 = (byte)(containerHeader >> 16 & 255);
            byte srcChannel2 = (byte)(containerHeader >> 8 & 255);
            byte srcChannel3 = (byte)(containerHeader & 255);
            {
                byte srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 24 & 255);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        // The test and blend match the packed-array overload; only the origin of
                        // the source channels differs.
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstAlpha = (byte)(reasonSet[wrapperSet + index] >> 24 & 255);
                            dstChannel1 = (byte)(reasonSet[wrapperSet + index] >> 16 & 255);
                            dstChannel2 = (byte)(reasonSet[wrapperSet + index] >> 8 & 255);
                            dstChannel3 = (byte)(reasonSet[wrapperSet + index] & 255);
                            if (dstAlpha != 0) {
                                dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                                dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                                dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                                byte srcInverse = (byte)(255 - srcAlpha);
                                byte dstInverse = (byte)(255 - dstAlpha);
                                dstChannel1 = (byte)(srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse + 255 >> 8);
                                dstChannel2 = (byte)(srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse + 255 >> 8);
                                dstChannel3 = (byte)(srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse + 255 >> 8);
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            }
                            else {
                                dstChannel1 = srcChannel1;
                                dstChannel2 = srcChannel2;
                                dstChannel3 = srcChannel3;
                                dstAlpha = srcAlpha;
                            }
                            reasonSet[wrapperSet + index] = (dstAlpha << 24) + (dstChannel1 << 16) + (dstChannel2 << 8) + dstChannel3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 4-byte form: each pixel holds three channels and then alpha, at offset + 4*i in both
        /// arrays. Coverage advances one byte per pixel.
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
                            // Alpha is the fourth byte here rather than the top byte of an int.
                            dstAlpha = reasonSet[wrapperSet + 4 * index + 3];
                            // A zero destination alpha again copies the source channels and scaled
                            // alpha instead of blending.
                            if (dstAlpha != 0) {
                                dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                                dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                                dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                                byte srcInverse = (byte)(255 - srcAlpha);
                                byte dstInverse = (byte)(255 - dstAlpha);
                                dstChannel1 = (byte)(srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse + 255 >> 8);
                                dstChannel2 = (byte)(srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse + 255 >> 8);
                                dstChannel3 = (byte)(srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse + 255 >> 8);
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            }
                            else {
                                dstChannel1 = srcChannel1;
                                dstChannel2 = srcChannel2;
                                dstChannel3 = srcChannel3;
                                dstAlpha = srcAlpha;
                            }
                            // Stores the four bytes back in the same order they were read.
                            reasonSet[wrapperSet + 4 * index] = dstChannel1;
                            reasonSet[wrapperSet + 4 * index + 1] = dstChannel2;
                            reasonSet[wrapperSet + 4 * index + 2] = dstChannel3;
                            reasonSet[wrapperSet + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed colour onto 4-byte pixels. Bits 16-23, 8-15 and 0-7 pair with
        /// destination bytes 0, 1 and 2, and bits 24-31 give source alpha against byte 3. The
        /// channels are hoisted out of the loop; alpha is not.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha, dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha;
            byte srcChannel1 = (byte)(containerHeader >> 16 & 255);
            byte srcChannel2 = (byte)(containerHeader >> 8 & 255);
            byte srcChannel3 = (byte)(containerHeader & 255);
            {
                byte srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 24 & 255);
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
                            if (dstAlpha != 0) {
                                dstPremul1 = (byte)(dstChannel1 * dstAlpha + 255 >> 8);
                                dstPremul2 = (byte)(dstChannel2 * dstAlpha + 255 >> 8);
                                dstPremul3 = (byte)(dstChannel3 * dstAlpha + 255 >> 8);
                                byte srcInverse = (byte)(255 - srcAlpha);
                                byte dstInverse = (byte)(255 - dstAlpha);
                                // Same multiply as the other 4-byte overload, with constant source
                                // channels premultiplied per pixel by that pixel's scaled alpha.
                                dstChannel1 = (byte)(srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse + 255 >> 8);
                                dstChannel2 = (byte)(srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse + 255 >> 8);
                                dstChannel3 = (byte)(srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse + 255 >> 8);
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            }
                            else {
                                dstChannel1 = srcChannel1;
                                dstChannel2 = srcChannel2;
                                dstChannel3 = srcChannel3;
                                dstAlpha = srcAlpha;
                            }
                            reasonSet[wrapperSet + 4 * index] = dstChannel1;
                            reasonSet[wrapperSet + 4 * index + 1] = dstChannel2;
                            reasonSet[wrapperSet + 4 * index + 2] = dstChannel3;
                            reasonSet[wrapperSet + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Multiply onto opaque 3-byte pixels from a 4-byte source. dstAlpha stays 255 for every
        /// pixel, so destination bytes count as premultiplied already. dstInverse is 0, so the
        /// source-only term vanishes. Coverage scales only source alpha, and the channels are
        /// premultiplied afterwards with that alpha.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            byte dstAlpha = 255;
            {
                byte dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha, srcChannel1, srcChannel2, srcChannel3, srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcChannel1 = containerHeader[valuesSet + 4 * index];
                        srcChannel2 = containerHeader[valuesSet + 4 * index + 1];
                        srcChannel3 = containerHeader[valuesSet + 4 * index + 2];
                        srcAlpha = containerHeader[valuesSet + 4 * index + 3];
                        if (dataPosition[messageMap + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstChannel1 = reasonSet[wrapperSet + 3 * index];
                            dstChannel2 = reasonSet[wrapperSet + 3 * index + 1];
                            dstChannel3 = reasonSet[wrapperSet + 3 * index + 2];
                            // At alpha 255 a channel is its own premultiplied value, so no
                            // multiply is needed.
                            dstPremul1 = dstChannel1;
                            dstPremul2 = dstChannel2;
                            dstPremul3 = dstChannel3;
                            byte srcInverse = (byte)(255 - srcAlpha);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            // This reduces to (s*d + d*(255-sa) + 255) >> 8. With s=100, d=200,
                            // sa=128 that is (20000 + 25400 + 255) >> 8 = 178. At sa=255 it is
                            // close to s*d/256.
                            dstChannel1 = (byte)(srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse + 255 >> 8);
                            dstChannel2 = (byte)(srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse + 255 >> 8);
                            dstChannel3 = (byte)(srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse + 255 >> 8);
                            // Only three bytes are written, so the destination stays opaque.
                            reasonSet[wrapperSet + 3 * index] = dstChannel1;
                            reasonSet[wrapperSet + 3 * index + 1] = dstChannel2;
                            reasonSet[wrapperSet + 3 * index + 2] = dstChannel3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form of the 3-byte multiply. Bits 16-23, 8-15 and 0-7 of containerHeader
        /// pair with destination bytes 0, 1 and 2, and bits 24-31 give source alpha. valuesSet from
        /// dataPosition is the coverage.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha = 255;
            byte dstChannel1, dstChannel2, dstChannel3, dstPremul1, dstPremul2, dstPremul3, srcAlpha;
            byte srcChannel1 = (byte)(containerHeader >> 16 & 255);
            byte srcChannel2 = (byte)(containerHeader >> 8 & 255);
            byte srcChannel3 = (byte)(containerHeader & 255);
            {
                byte srcPremul1, srcPremul2, srcPremul3;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        // Alpha is read again per pixel because the coverage step overwrites it,
                        // while the channels were read once above.
                        srcAlpha = (byte)(containerHeader >> 24 & 255);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremul1 = (byte)(srcChannel1 * srcAlpha + 255 >> 8);
                            srcPremul2 = (byte)(srcChannel2 * srcAlpha + 255 >> 8);
                            srcPremul3 = (byte)(srcChannel3 * srcAlpha + 255 >> 8);
                            dstChannel1 = reasonSet[wrapperSet + 3 * index];
                            dstChannel2 = reasonSet[wrapperSet + 3 * index + 1];
                            dstChannel3 = reasonSet[wrapperSet + 3 * index + 2];
                            dstPremul1 = dstChannel1;
                            dstPremul2 = dstChannel2;
                            dstPremul3 = dstChannel3;
                            byte srcInverse = (byte)(255 - srcAlpha);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            // Same reduced multiply as the array overload, since dstInverse is 0.
                            dstChannel1 = (byte)(srcPremul1 * dstPremul1 + srcPremul1 * dstInverse + dstPremul1 * srcInverse + 255 >> 8);
                            dstChannel2 = (byte)(srcPremul2 * dstPremul2 + srcPremul2 * dstInverse + dstPremul2 * srcInverse + 255 >> 8);
                            dstChannel3 = (byte)(srcPremul3 * dstPremul3 + srcPremul3 * dstInverse + dstPremul3 * srcInverse + 255 >> 8);
                            reasonSet[wrapperSet + 3 * index] = dstChannel1;
                            reasonSet[wrapperSet + 3 * index + 1] = dstChannel2;
                            reasonSet[wrapperSet + 3 * index + 2] = dstChannel3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Multiply onto one-byte opaque gray from a source of two bytes per pixel (gray, then
        /// alpha). The destination advances one byte per pixel and is treated as alpha 255.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            byte dstAlpha = 255;
            {
                byte dstGray, dstPremulGray, srcAlpha, srcGray, srcPremulGray;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcGray = containerHeader[valuesSet + 2 * index];
                        srcAlpha = containerHeader[valuesSet + 2 * index + 1];
                        if (dataPosition[messageMap + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            // Gray is premultiplied after the coverage scale, using the scaled
                            // alpha.
                            srcPremulGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = reasonSet[wrapperSet + index];
                            dstPremulGray = dstGray;
                            byte srcInverse = (byte)(255 - srcAlpha);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            // With dstInverse 0 this is (s*d + d*(255-sa) + 255) >> 8. A source
                            // alpha of 0 was skipped above, so every pixel reaching here gets
                            // multiplied.
                            dstGray = (byte)(srcPremulGray * dstPremulGray + srcPremulGray * dstInverse + dstPremulGray * srcInverse + 255 >> 8);
                            reasonSet[wrapperSet + index] = dstGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray form: gray comes from bits 0-7 of containerHeader and is read once. Alpha
        /// comes from bits 8-15 and is read per covered pixel.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha = 255;
            byte dstGray, dstPremulGray, srcAlpha;
            byte srcGray = (byte)(containerHeader & 255);
            {
                byte srcPremulGray;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 8 & 255);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            // Same single-channel multiply as the array overload.
                            srcPremulGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = reasonSet[wrapperSet + index];
                            dstPremulGray = dstGray;
                            byte srcInverse = (byte)(255 - srcAlpha);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            dstGray = (byte)(srcPremulGray * dstPremulGray + srcPremulGray * dstInverse + dstPremulGray * srcInverse + 255 >> 8);
                            reasonSet[wrapperSet + index] = dstGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Multiply onto gray-with-alpha pixels, two bytes each (gray then alpha), in both source
        /// and destination. Unlike the opaque forms, the destination alpha is read per pixel and
        /// updated with the source alpha.
        /// </summary>
        internal override void SortTeltanex(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap) {
            {
                byte dstAlpha, dstGray, dstPremulGray, srcAlpha, srcGray, srcPremulGray;
                int index = 0;
                for (; index < queryID; index++) {
                    if (dataPosition[messageMap + index] != 0) {
                        srcGray = containerHeader[valuesSet + 2 * index];
                        srcAlpha = containerHeader[valuesSet + 2 * index + 1];
                        if (dataPosition[messageMap + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * dataPosition[messageMap + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremulGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = reasonSet[wrapperSet + 2 * index];
                            dstAlpha = reasonSet[wrapperSet + 2 * index + 1];
                            // The destination gray byte enters the formula as it is, without
                            // scaling by dstAlpha. The source gray is premultiplied by the scaled
                            // source alpha.
                            dstPremulGray = dstGray;
                            byte srcInverse = (byte)(255 - srcAlpha);
                            // The inverse alphas weight the parts of each side that lie over the
                            // other side's transparent area. A destination alpha of 0 gives
                            // dstInverse 255, so the source term counts in full.
                            byte dstInverse = (byte)(255 - dstAlpha);
                            dstGray = (byte)(srcPremulGray * dstPremulGray + srcPremulGray * dstInverse + dstPremulGray * srcInverse + 255 >> 8);
                            // Union of alphas with rounding: 128 and 128 give 256 - 64 = 192. Any
                            // nonzero source alpha makes the result at least as large as the
                            // destination alpha.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            reasonSet[wrapperSet + 2 * index] = dstGray;
                            reasonSet[wrapperSet + 2 * index + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid form of the gray-with-alpha multiply. Gray is bits 0-7 of containerHeader and is
        /// read once, and alpha is bits 8-15. valuesSet from dataPosition is the coverage.
        /// </summary>
        internal override void SortTeltanex(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition) {
            byte dstAlpha, dstGray, dstPremulGray, srcAlpha;
            byte srcGray = (byte)(containerHeader & 255);
            {
                byte srcPremulGray;
                int index = 0;
                for (; index < queryID; index++) {
                    if (valuesSet[dataPosition + index] != 0) {
                        srcAlpha = (byte)(containerHeader >> 8 & 255);
                        if (valuesSet[dataPosition + index] < 255) {
                            srcAlpha = (byte)(srcAlpha * valuesSet[dataPosition + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0) {
                            srcPremulGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                            dstGray = reasonSet[wrapperSet + 2 * index];
                            dstAlpha = reasonSet[wrapperSet + 2 * index + 1];
                            dstPremulGray = dstGray;
                            byte srcInverse = (byte)(255 - srcAlpha);
                            byte dstInverse = (byte)(255 - dstAlpha);
                            // Same gray multiply and alpha union as the array overload, written
                            // back to the two bytes of pixel i.
                            dstGray = (byte)(srcPremulGray * dstPremulGray + srcPremulGray * dstInverse + dstPremulGray * srcInverse + 255 >> 8);
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                            reasonSet[wrapperSet + 2 * index] = dstGray;
                            reasonSet[wrapperSet + 2 * index + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
    }
}
