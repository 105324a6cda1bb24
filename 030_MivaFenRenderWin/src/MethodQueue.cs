/*
 * Composites source pixels onto a destination span with the overlay rule. Each channel takes a
 * multiply formula when the destination channel is below half its alpha, and a screen formula
 * otherwise. Layouts are packed ARGB ints, RGBA bytes, and RGB and gray bytes with an opaque
 * destination, each with a per-pixel source overload and a single-colour overload. Coverage bytes
 * gate every pixel. The 32-bit forms scale only source alpha and premultiply both layers, while
 * the RGB and gray forms premultiply the source first and scale colour along with alpha. Results
 * overwrite the destination in place; the class keeps no fields.
 */
namespace MivaFen.Render.Win {
    /// <summary>
    /// Across the overloads, outputAvailable at lastId is the destination, lastFilter is the pixel
    /// count, and handlerSet is the source array or packed colour. The remaining byte array, read
    /// from the int that follows it, holds the per-pixel coverage.
    /// </summary>
    internal class MethodQueue : NetworkType {
        public MethodQueue() {}

        /// <summary>
        /// Packed-int form with a per-pixel source. outputAvailable from lastId and handlerSet from
        /// previousFilter hold one ARGB int per pixel, and parentCancel from parentTimer holds one
        /// coverage byte per pixel. Each array must hold lastFilter entries past its offset.
        /// </summary>
        internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    // The & 255 after each arithmetic shift drops the sign bits that appear for
                    // alpha 128 and above.
                    byte srcAlpha = (byte)(handlerSet[previousFilter + pixel] >> 24 & 255);
                    byte srcRed = (byte)(handlerSet[previousFilter + pixel] >> 16 & 255);
                    byte srcGreen = (byte)(handlerSet[previousFilter + pixel] >> 8 & 255);
                    byte srcBlue = (byte)(handlerSet[previousFilter + pixel] & 255);
                    // Coverage below 255 scales only alpha here, via (a*m+255)>>8; the colour
                    // channels are then premultiplied by that reduced alpha below. Example: alpha
                    // 255 at coverage 64 gives (16320+255)>>8 = 64.
                    if (parentCancel[parentTimer + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    // Alpha becomes zero after scaling only when the source alpha was zero, and
                    // such pixels leave the destination untouched.
                    if (srcAlpha != 0) {
                        byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                        byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        byte dstAlpha = (byte)(outputAvailable[lastId + pixel] >> 24 & 255);
                        byte dstRed = (byte)(outputAvailable[lastId + pixel] >> 16 & 255);
                        byte dstGreen = (byte)(outputAvailable[lastId + pixel] >> 8 & 255);
                        byte dstBlue = (byte)(outputAvailable[lastId + pixel] & 255);
                        // Destination channels are premultiplied by their own alpha, so the
                        // condition below compares each channel against its alpha on the same
                        // scale.
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        // The complements feed the uncovered terms of both branches. When either
                        // layer is opaque, its complement is 0 and the matching term vanishes.
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Test 2*Dc < Da uses the premultiplied channel against its alpha,
                        // meaning destination below half intensity. Multiply branch: 2*Sc*Dc +
                        // Sc*(1-Da) + Dc*(1-Sa). Screen branch: Sc*(1+Da) + Dc*(1+Sa) - 2*Sc*Dc -
                        // Da*Sa. Example, all opaque, Sc=128, Dc=100: 2*128*100 = 25600, >>8 =
                        // 100, so mid-gray leaves the destination unchanged.
                        dstRed = (byte)((2 * dstRedPremul < dstAlpha ? 2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha : srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8);
                        // Green and blue make the same per-channel choice. Screen-branch example
                        // with both opaque, Sc=Dc=200: 2*200 is not below 255, so the sum is
                        // 200*510 + 200*510 - 2*200*200 - 65025 + 255 = 59230, and >>8 gives 231,
                        // brighter than either input.
                        dstGreen = (byte)((2 * dstGreenPremul < dstAlpha ? 2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha : srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstBlue = (byte)((2 * dstBluePremul < dstAlpha ? 2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha : srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8);
                        // Alpha composites as Sa + Da - Sa*Da/255. With Sa=255 the result is 255
                        // whatever Da is, since (255*Da+255)>>8 = Da.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // Repack as ARGB. The fields do not overlap, so + works as a bitwise or.
                        outputAvailable[lastId + pixel] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source packed-int form. handlerSet is one ARGB colour for every pixel, and
        /// previousFilter at parentCancel supplies coverage. Unlike the per-pixel form, there is no
        /// source offset.
        /// </summary>
        internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    // All four channels are unpacked inside the loop. Alpha has to be, because
                    // coverage overwrites srcAlpha on each pixel.
                    byte srcAlpha = (byte)(handlerSet >> 24 & 255);
                    byte srcRed = (byte)(handlerSet >> 16 & 255);
                    byte srcGreen = (byte)(handlerSet >> 8 & 255);
                    byte srcBlue = (byte)(handlerSet & 255);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                        byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        byte dstAlpha = (byte)(outputAvailable[lastId + pixel] >> 24 & 255);
                        byte dstRed = (byte)(outputAvailable[lastId + pixel] >> 16 & 255);
                        byte dstGreen = (byte)(outputAvailable[lastId + pixel] >> 8 & 255);
                        byte dstBlue = (byte)(outputAvailable[lastId + pixel] & 255);
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((2 * dstRedPremul < dstAlpha ? 2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha : srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstGreen = (byte)((2 * dstGreenPremul < dstAlpha ? 2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha : srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstBlue = (byte)((2 * dstBluePremul < dstAlpha ? 2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha : srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        outputAvailable[lastId + pixel] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte form: four bytes per pixel, in R, G, B, A order, for both source and
        /// destination, at previousFilter + 4*i and lastId + 4*i, so the offsets count bytes.
        /// Coverage stays one byte per pixel at parentTimer + i.
        /// </summary>
        internal override void SelectRegistry(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    byte srcRed = handlerSet[previousFilter + 4 * pixel];
                    byte srcGreen = handlerSet[previousFilter + 4 * pixel + 1];
                    byte srcBlue = handlerSet[previousFilter + 4 * pixel + 2];
                    byte srcAlpha = handlerSet[previousFilter + 4 * pixel + 3];
                    if (parentCancel[parentTimer + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                        byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        byte dstRed = outputAvailable[lastId + 4 * pixel];
                        byte dstGreen = outputAvailable[lastId + 4 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 4 * pixel + 2];
                        byte dstAlpha = outputAvailable[lastId + 4 * pixel + 3];
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Overlay per channel works as in the packed form, on premultiplied
                        // values. Multiply-branch example with both opaque, Sc=50, Dc=100: 2*100 <
                        // 255, so the sum is 2*50*100 + 0 + 0 = 10000, and >>8 gives 39, darker
                        // than either input.
                        dstRed = (byte)((2 * dstRedPremul < dstAlpha ? 2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha : srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstGreen = (byte)((2 * dstGreenPremul < dstAlpha ? 2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha : srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstBlue = (byte)((2 * dstBluePremul < dstAlpha ? 2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha : srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8);
                        // Alpha is written back as the fourth byte, so repeated blends build up
                        // destination coverage; it never drops below the previous destination
                        // alpha.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        outputAvailable[lastId + 4 * pixel] = dstRed;
                        outputAvailable[lastId + 4 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 4 * pixel + 2] = dstBlue;
                        outputAvailable[lastId + 4 * pixel + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source RGBA byte form. handlerSet is an ARGB int whose channels are unpacked by
        /// shifts, although the destination stores R, G, B, A bytes. previousFilter at parentCancel
        /// supplies coverage.
        /// </summary>
        internal override void SelectRegistry(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 24 & 255);
                    byte srcRed = (byte)(handlerSet >> 16 & 255);
                    byte srcGreen = (byte)(handlerSet >> 8 & 255);
                    byte srcBlue = (byte)(handlerSet & 255);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                        byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        byte dstRed = outputAvailable[lastId + 4 * pixel];
                        byte dstGreen = outputAvailable[lastId + 4 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 4 * pixel + 2];
                        byte dstAlpha = outputAvailable[lastId + 4 * pixel + 3];
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)((2 * dstRedPremul < dstAlpha ? 2 * srcRedPremul * dstRedPremul + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha : srcRedPremul * (255 + dstAlpha) + dstRedPremul * (255 + srcAlpha) - 2 * dstRedPremul * srcRedPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstGreen = (byte)((2 * dstGreenPremul < dstAlpha ? 2 * srcGreenPremul * dstGreenPremul + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha : srcGreenPremul * (255 + dstAlpha) + dstGreenPremul * (255 + srcAlpha) - 2 * dstGreenPremul * srcGreenPremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstBlue = (byte)((2 * dstBluePremul < dstAlpha ? 2 * srcBluePremul * dstBluePremul + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha : srcBluePremul * (255 + dstAlpha) + dstBluePremul * (255 + srcAlpha) - 2 * dstBluePremul * srcBluePremul - dstAlpha * srcAlpha + 255) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        outputAvailable[lastId + 4 * pixel] = dstRed;
                        outputAvailable[lastId + 4 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 4 * pixel + 2] = dstBlue;
                        outputAvailable[lastId + 4 * pixel + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination taken as opaque. This variant premultiplies source values by their
        /// alpha before the mask scaling.
        /// </summary>
        internal override void InsertDisk(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            byte dstAlpha = 255;
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    byte srcRed = handlerSet[previousFilter + 4 * pixel];
                    byte srcGreen = handlerSet[previousFilter + 4 * pixel + 1];
                    byte srcBlue = handlerSet[previousFilter + 4 * pixel + 2];
                    byte srcAlpha = handlerSet[previousFilter + 4 * pixel + 3];
                    // Premultiply with (c*a+255)>>8. This keeps each colour at or below alpha, so
                    // (srcAlpha - srcRed) in the screen branch is never negative.
                    srcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    // Unlike the other overloads, partial coverage scales colour and alpha by the
                    // mask together. Colour is premultiplied first, so it stays premultiplied as
                    // it shrinks with coverage.
                    if (parentCancel[parentTimer + pixel] < 255) {
                        // Example: premultiplied red 100 with alpha 200 at coverage 128 gives red
                        // (12800+255)>>8 = 50 and alpha (25600+255)>>8 = 100, so the
                        // colour-to-alpha ratio is roughly kept.
                        srcRed = (byte)(srcRed * parentCancel[parentTimer + pixel] + 255 >> 8);
                        srcGreen = (byte)(srcGreen * parentCancel[parentTimer + pixel] + 255 >> 8);
                        srcBlue = (byte)(srcBlue * parentCancel[parentTimer + pixel] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    // Premultiplied colour never exceeds alpha, so a zero alpha also means zero
                    // colour, and the pixel is skipped.
                    if (srcAlpha != 0) {
                        // Destination bytes are used directly as premultiplied values. With
                        // dstAlpha at 255, premultiplying would return them unchanged.
                        byte dstRed = outputAvailable[lastId + 3 * pixel];
                        byte dstGreen = outputAvailable[lastId + 3 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 3 * pixel + 2];
                        // invDstAlpha is 0 here, so every srcX*invDstAlpha term below contributes
                        // nothing.
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Sa*Da, shared by the three screen-branch formulas; with the opaque
                        // destination it equals srcAlpha*255.
                        int alphaProduct = srcAlpha * dstAlpha;
                        // The screen branch is written as Sa*Da - 2*(Da-Dc)*(Sa-Sc) + Sc*(255-Da)
                        // + Dc*(255-Sa), which is algebraically equal to the 32-bit forms'
                        // Sc*(255+Da) + Dc*(255+Sa) - 2*Sc*Dc - Da*Sa. Example with an opaque
                        // source, Sc=Dc=200: 65025 - 2*55*55 + 255 = 59230, and >>8 gives 231. The
                        // multiply branch on Sc=50, Dc=100 gives 10000, and >>8 gives 39.
                        dstRed = (byte)((2 * dstRed < dstAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                        dstGreen = (byte)((2 * dstGreen < dstAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                        dstBlue = (byte)((2 * dstBlue < dstAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                        outputAvailable[lastId + 3 * pixel] = dstRed;
                        outputAvailable[lastId + 3 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 3 * pixel + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source RGB form. handlerSet is one ARGB colour, previousFilter at parentCancel
        /// is the coverage, and the destination is three opaque bytes per pixel at lastId + 3*i.
        /// </summary>
        internal override void InsertDisk(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte dstAlpha = 255;
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 24 & 255);
                    byte srcRed = (byte)(handlerSet >> 16 & 255);
                    byte srcGreen = (byte)(handlerSet >> 8 & 255);
                    byte srcBlue = (byte)(handlerSet & 255);
                    // All four channel locals are rebuilt from handlerSet on each pixel because
                    // premultiplying and coverage scaling overwrite them in place.
                    srcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcRed = (byte)(srcRed * previousFilter[parentCancel + pixel] + 255 >> 8);
                        srcGreen = (byte)(srcGreen * previousFilter[parentCancel + pixel] + 255 >> 8);
                        srcBlue = (byte)(srcBlue * previousFilter[parentCancel + pixel] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte dstRed = outputAvailable[lastId + 3 * pixel];
                        byte dstGreen = outputAvailable[lastId + 3 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 3 * pixel + 2];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int alphaProduct = srcAlpha * dstAlpha;
                        dstRed = (byte)((2 * dstRed < dstAlpha ? 2 * srcRed * dstRed + srcRed * invDstAlpha + dstRed * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255) >> 8);
                        dstGreen = (byte)((2 * dstGreen < dstAlpha ? 2 * srcGreen * dstGreen + srcGreen * invDstAlpha + dstGreen * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255) >> 8);
                        dstBlue = (byte)((2 * dstBlue < dstAlpha ? 2 * srcBlue * dstBlue + srcBlue * invDstAlpha + dstBlue * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255) >> 8);
                        outputAvailable[lastId + 3 * pixel] = dstRed;
                        outputAvailable[lastId + 3 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 3 * pixel + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Gray form. The source is two bytes per pixel, gray then alpha, at previousFilter + 2*i.
        /// The destination is one opaque gray byte per pixel at lastId + i, and coverage is at
        /// parentTimer + i.
        /// </summary>
        internal override void CloseOptions(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            byte dstAlpha = 255;
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    byte srcGray = handlerSet[previousFilter + 2 * pixel];
                    byte srcAlpha = handlerSet[previousFilter + 2 * pixel + 1];
                    srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                    // Gray is premultiplied first, then gray and alpha are scaled together by the
                    // mask, as in the RGB overlay variants.
                    if (parentCancel[parentTimer + pixel] < 255) {
                        srcGray = (byte)(srcGray * parentCancel[parentTimer + pixel] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    // A source alpha of zero leaves nothing to blend, and premultiplied gray is
                    // then zero too.
                    if (srcAlpha != 0) {
                        byte dstGray = outputAvailable[lastId + pixel];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int alphaProduct = srcAlpha * dstAlpha;
                        // Overlay on one channel with the opaque destination. Below half it is
                        // 2*Sg*Dg + Dg*(255-Sa); otherwise it is Sa*255 - 2*(255-Dg)*(Sa-Sg) +
                        // Dg*(255-Sa), plus 255. Example with opaque source gray 128 over gray
                        // 200: 65025 - 2*55*127 + 0 + 0 + 255 = 51310, and >>8 gives 200, so mid
                        // gray leaves the pixel unchanged.
                        dstGray = (byte)((2 * dstGray < dstAlpha ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255) >> 8);
                        outputAvailable[lastId + pixel] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray source: gray is in bits 0-7 and alpha in bits 8-15 of handlerSet, and
        /// higher bits are ignored. Both are re-extracted on each pixel because premultiplying and
        /// coverage overwrite them. previousFilter at parentCancel supplies coverage.
        /// </summary>
        internal override void CloseOptions(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte dstAlpha = 255;
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 8 & 255);
                    byte srcGray = (byte)(handlerSet & 255);
                    srcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcGray = (byte)(srcGray * previousFilter[parentCancel + pixel] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte dstGray = outputAvailable[lastId + pixel];
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int alphaProduct = srcAlpha * dstAlpha;
                        dstGray = (byte)((2 * dstGray < dstAlpha ? 2 * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255) >> 8);
                        outputAvailable[lastId + pixel] = dstGray;
                    }
                }
            }
        }
    }
}
