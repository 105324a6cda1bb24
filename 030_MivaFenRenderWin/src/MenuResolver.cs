/*
 * Composites source pixels onto a destination span with the lighten rule. Per channel it takes the
 * larger of the two premultiplied, alpha-weighted values, then adds the parts of each layer the
 * other leaves uncovered. Layouts are packed ARGB ints, RGBA bytes, RGB and gray bytes with an
 * opaque destination, and gray-plus-alpha bytes. Each layout has one overload that reads a source
 * array at an offset and one that applies a single packed colour to every pixel. Each overload
 * walks lastFilter pixels beside a coverage byte array, skips zero coverage or zero alpha, and
 * overwrites the destination in place; the class keeps no fields.
 */
namespace MivaFen.Render.Win {
    using System;

    /// <summary>
    /// Method names select the destination layout: SelectRegistry takes 32-bit pixels as packed
    /// ints or RGBA bytes, InsertDisk 3-byte RGB, CloseOptions 1-byte gray and OrderCondition
    /// 2-byte gray-plus-alpha. Whether the source argument is an array or an int selects the
    /// per-pixel or the constant form.
    /// </summary>
    internal class MenuResolver : NetworkType {
        public MenuResolver() {}

        /// <summary>
        /// Packed-int form with a per-pixel source. outputAvailable from lastId and handlerSet from
        /// previousFilter hold one ARGB int per pixel, and parentCancel from parentTimer holds one
        /// coverage byte per pixel. Each range must hold lastFilter entries past its offset, or the
        /// indexing throws IndexOutOfRangeException partway through with earlier pixels already
        /// written. A lastFilter of zero or less writes nothing.
        /// </summary>
        internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    // Alpha lives in bits 24-31. The int shift is arithmetic, so for alpha 128 or
                    // more the top bits fill with ones, and the & 255 is what isolates the byte.
                    // Shifts bind tighter than &, so the expression needs no parentheses.
                    byte srcAlpha = (byte)(handlerSet[previousFilter + pixel] >> 24 & 255);
                    byte srcRed = (byte)(handlerSet[previousFilter + pixel] >> 16 & 255);
                    byte srcGreen = (byte)(handlerSet[previousFilter + pixel] >> 8 & 255);
                    byte srcBlue = (byte)(handlerSet[previousFilter + pixel] & 255);
                    // Coverage of 255 skips the multiply only to save work, because (a*255+255)>>8
                    // equals a for every a in 0..255. Below that, (a*m+255)>>8 approximates
                    // a*m/255; for example, alpha 255 at coverage 128 gives (32640+255)>>8 = 128.
                    // Addition binds tighter than >>, so the +255 sits inside the shift.
                    if (parentCancel[parentTimer + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    // Because the +255 rounds up, scaling by nonzero coverage yields zero only
                    // when the source alpha was already zero. This test therefore skips fully
                    // transparent source pixels and leaves the destination as it was.
                    if (srcAlpha != 0) {
                        // Premultiply the source colour with the same rounding. The result never
                        // exceeds the alpha; for example, red 200 at alpha 128 gives
                        // (25600+255)>>8 = 100. That bound keeps the blend sums below from passing
                        // 255.
                        byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                        byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        // The destination is unpacked like the source and premultiplied by its own
                        // alpha below, so both layers enter the blend in the same form.
                        byte dstAlpha = (byte)(outputAvailable[lastId + pixel] >> 24 & 255);
                        byte dstRed = (byte)(outputAvailable[lastId + pixel] >> 16 & 255);
                        byte dstGreen = (byte)(outputAvailable[lastId + pixel] >> 8 & 255);
                        byte dstBlue = (byte)(outputAvailable[lastId + pixel] & 255);
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        // The complements weight the part of each layer not covered by the other.
                        // With an opaque destination invDstAlpha is 0, so the source-only term
                        // drops out.
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Lighten scaled by 255: max(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa),
                        // then +255 and >>8 to come back to 0..255. Premultiplied channels never
                        // exceed their alpha, so the sum stays at or below 65025 and the byte cast
                        // only drops the fraction. Example with both opaque, Sc=100, Dc=200:
                        // max(25500, 51000) + 0 + 0 + 255 = 51255, and >>8 gives 200, the brighter
                        // channel.
                        dstRed = (byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255 >> 8);
                        // Alpha composites as Sa + Da - Sa*Da/255, which never falls below the
                        // destination alpha. Example with Sa=Da=128: (16384+255)>>8 = 64, so the
                        // result is 128+128-64 = 192.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // Repack as ARGB. The fields do not overlap, so + acts as a bitwise or.
                        // Alpha of 128 or more yields a negative int with the same bit pattern
                        // that the reads above unpack.
                        outputAvailable[lastId + pixel] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source packed-int form. handlerSet is one ARGB colour used for every pixel,
        /// previousFilter is the coverage array read from index parentCancel, and there is no
        /// source offset. The colour channels are unpacked once before the loop because they never
        /// change.
        /// </summary>
        internal override void SelectRegistry(int[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte srcRed = (byte)(handlerSet >> 16 & 255);
            byte srcGreen = (byte)(handlerSet >> 8 & 255);
            byte srcBlue = (byte)(handlerSet & 255);
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    // Alpha is re-read from the constant on each pixel because the coverage step
                    // below overwrites srcAlpha for that pixel only.
                    byte srcAlpha = (byte)(handlerSet >> 24 & 255);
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
                        dstRed = (byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255 >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        outputAvailable[lastId + pixel] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte form with four bytes per pixel, in R, G, B, A order, for both source and
        /// destination. lastId and previousFilter are therefore byte offsets, and pixel i starts at
        /// offset + 4*i. Coverage stays one byte per pixel at parentTimer + i. Both byte arrays
        /// must hold 4*lastFilter bytes past their offsets.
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
                        // Unlike the packed form, the channels are separate bytes, so no masking
                        // is needed, and alpha is the fourth byte.
                        byte dstRed = outputAvailable[lastId + 4 * pixel];
                        byte dstGreen = outputAvailable[lastId + 4 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 4 * pixel + 2];
                        byte dstAlpha = outputAvailable[lastId + 4 * pixel + 3];
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255 >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        // All four bytes are rewritten. Every value was computed from bytes read
                        // before any store, so the order of these stores does not matter.
                        outputAvailable[lastId + 4 * pixel] = dstRed;
                        outputAvailable[lastId + 4 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 4 * pixel + 2] = dstBlue;
                        outputAvailable[lastId + 4 * pixel + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source RGBA byte form. handlerSet packs the colour as an ARGB int even though
        /// the destination bytes are R, G, B, A, so the channels come from shifts rather than byte
        /// reads. previousFilter at parentCancel supplies coverage.
        /// </summary>
        internal override void SelectRegistry(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte srcRed = (byte)(handlerSet >> 16 & 255);
            byte srcGreen = (byte)(handlerSet >> 8 & 255);
            byte srcBlue = (byte)(handlerSet & 255);
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 24 & 255);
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
                        dstRed = (byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255 >> 8);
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
        /// RGB destination of three bytes per pixel at lastId + 3*i, blended with an RGBA source of
        /// four bytes per pixel at previousFilter + 4*i. The destination carries no alpha, so it is
        /// treated as opaque and only the three colour bytes are written.
        /// </summary>
        internal override void InsertDisk(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            // Fixed opaque destination alpha: invDstAlpha becomes 0, so the blend reduces to
            // max(Sc*255, Dc*Sa) + Dc*(255-Sa). Example with Sa=128, premultiplied Sc=50, Dc=200:
            // max(12750, 25600) + 200*127 = 51000, and +255 then >>8 gives 200.
            byte dstAlpha = 255;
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
                        byte dstRed = outputAvailable[lastId + 3 * pixel];
                        byte dstGreen = outputAvailable[lastId + 3 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 3 * pixel + 2];
                        // With dstAlpha at 255 this returns each channel unchanged, since
                        // (c*255+255)>>8 = c.
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255 >> 8);
                        outputAvailable[lastId + 3 * pixel] = dstRed;
                        outputAvailable[lastId + 3 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 3 * pixel + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source RGB form. handlerSet is an ARGB int whose colour is unpacked once, and
        /// previousFilter at parentCancel supplies coverage for each of the lastFilter pixels. The
        /// destination is again three opaque bytes per pixel.
        /// </summary>
        internal override void InsertDisk(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte dstAlpha = 255;
            byte srcRed = (byte)(handlerSet >> 16 & 255);
            byte srcGreen = (byte)(handlerSet >> 8 & 255);
            byte srcBlue = (byte)(handlerSet & 255);
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 24 & 255);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                        byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        byte dstRed = outputAvailable[lastId + 3 * pixel];
                        byte dstGreen = outputAvailable[lastId + 3 * pixel + 1];
                        byte dstBlue = outputAvailable[lastId + 3 * pixel + 2];
                        byte dstRedPremul = (byte)(dstRed * dstAlpha + 255 >> 8);
                        byte dstGreenPremul = (byte)(dstGreen * dstAlpha + 255 >> 8);
                        byte dstBluePremul = (byte)(dstBlue * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstRed = (byte)(Math.Max(srcRedPremul * dstAlpha, dstRedPremul * srcAlpha) + srcRedPremul * invDstAlpha + dstRedPremul * invSrcAlpha + 255 >> 8);
                        dstGreen = (byte)(Math.Max(srcGreenPremul * dstAlpha, dstGreenPremul * srcAlpha) + srcGreenPremul * invDstAlpha + dstGreenPremul * invSrcAlpha + 255 >> 8);
                        dstBlue = (byte)(Math.Max(srcBluePremul * dstAlpha, dstBluePremul * srcAlpha) + srcBluePremul * invDstAlpha + dstBluePremul * invSrcAlpha + 255 >> 8);
                        outputAvailable[lastId + 3 * pixel] = dstRed;
                        outputAvailable[lastId + 3 * pixel + 1] = dstGreen;
                        outputAvailable[lastId + 3 * pixel + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination of one byte per pixel at lastId + i, blended with a source of two bytes
        /// per pixel, gray then alpha, at previousFilter + 2*i. As in the RGB form, the destination
        /// is taken as opaque, so only the gray byte changes.
        /// </summary>
        internal override void CloseOptions(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            byte dstAlpha = 255;
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    byte srcGray = handlerSet[previousFilter + 2 * pixel];
                    byte srcAlpha = handlerSet[previousFilter + 2 * pixel + 1];
                    if (parentCancel[parentTimer + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                        byte dstGray = outputAvailable[lastId + pixel];
                        byte dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // This is the same lighten rule on one channel; with dstAlpha at 255 it
                        // becomes max(Sg*255, Dg*Sa) + Dg*(255-Sa). Example with opaque source
                        // gray 60 over gray 90: max(15300, 22950) + 0 + 255 = 23205, and >>8 gives
                        // 90.
                        dstGray = (byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255 >> 8);
                        outputAvailable[lastId + pixel] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray source: handlerSet holds gray in bits 0-7 and alpha in bits 8-15, and
        /// higher bits are ignored. previousFilter at parentCancel supplies coverage.
        /// </summary>
        internal override void CloseOptions(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte dstAlpha = 255;
            byte srcGray = (byte)(handlerSet & 255);
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 8 & 255);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                        byte dstGray = outputAvailable[lastId + pixel];
                        byte dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstGray = (byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255 >> 8);
                        outputAvailable[lastId + pixel] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination of two bytes per pixel, gray then alpha, at lastId + 2*i,
        /// with a source of the same layout at previousFilter + 2*i. Unlike the gray-only form, the
        /// destination alpha is read, blended and written back.
        /// </summary>
        internal override void OrderCondition(byte[] outputAvailable, int lastId, int lastFilter, byte[] handlerSet, int previousFilter, byte[] parentCancel, int parentTimer) {
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (parentCancel[parentTimer + pixel] != 0) {
                    byte srcGray = handlerSet[previousFilter + 2 * pixel];
                    byte srcAlpha = handlerSet[previousFilter + 2 * pixel + 1];
                    if (parentCancel[parentTimer + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * parentCancel[parentTimer + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                        byte dstGray = outputAvailable[lastId + 2 * pixel];
                        byte dstAlpha = outputAvailable[lastId + 2 * pixel + 1];
                        byte dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstGray = (byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255 >> 8);
                        // Alpha composites as in the 32-bit forms, so the destination alpha never
                        // decreases.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        outputAvailable[lastId + 2 * pixel] = dstGray;
                        outputAvailable[lastId + 2 * pixel + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Constant form of the gray-plus-alpha blend. It uses the same bit layout as the constant
        /// gray overload: gray in bits 0-7, alpha in bits 8-15.
        /// </summary>
        internal override void OrderCondition(byte[] outputAvailable, int lastId, int lastFilter, int handlerSet, byte[] previousFilter, int parentCancel) {
            byte srcGray = (byte)(handlerSet & 255);
            for (int pixel = 0; pixel < lastFilter; pixel++) {
                if (previousFilter[parentCancel + pixel] != 0) {
                    byte srcAlpha = (byte)(handlerSet >> 8 & 255);
                    if (previousFilter[parentCancel + pixel] < 255) {
                        srcAlpha = (byte)(srcAlpha * previousFilter[parentCancel + pixel] + 255 >> 8);
                    }
                    if (srcAlpha != 0) {
                        byte srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                        byte dstGray = outputAvailable[lastId + 2 * pixel];
                        byte dstAlpha = outputAvailable[lastId + 2 * pixel + 1];
                        byte dstGrayPremul = (byte)(dstGray * dstAlpha + 255 >> 8);
                        byte invDstAlpha = (byte)(255 - dstAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        dstGray = (byte)(Math.Max(srcGrayPremul * dstAlpha, dstGrayPremul * srcAlpha) + srcGrayPremul * invDstAlpha + dstGrayPremul * invSrcAlpha + 255 >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
                        outputAvailable[lastId + 2 * pixel] = dstGray;
                        outputAvailable[lastId + 2 * pixel + 1] = dstAlpha;
                    }
                }
            }
        }
    }
}
