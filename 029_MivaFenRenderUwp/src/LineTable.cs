/*
 * Composites a source onto a span of destination pixels in place, under a per-pixel coverage mask.
 * The source is either a pixel buffer or one packed colour. Each pixel is skipped when its mask
 * byte is 0. Otherwise the source alpha is scaled by the mask and both sides are premultiplied.
 * They are then combined with a formula matching the premultiplied multiply blend, and the result
 * is converted back to straight colour where the destination keeps alpha. The overloads differ
 * only in destination and source layout, and each call is self-contained, touching nothing but the
 * arrays it is given.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Ten overrides of WindowEditor, with no fields. There are five destination layouts (packed
    /// ARGB ints, RGBA bytes, RGB bytes, grey bytes, grey plus alpha bytes), and each has one
    /// overload reading a source buffer and one taking a single colour.
    /// </summary>
    internal class LineTable : WindowEditor
    {
        /// <summary>
        /// Destination and source are packed ARGB ints, one per pixel, starting at filterCount and
        /// queryHeader. The mask holds one byte per pixel starting at childSession.
        /// filterInitialized is the pixel count, and the destination span is overwritten in place.
        /// </summary>
        internal override void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB, srcPremR, srcPremG, srcPremB;
            // A count of zero or less leaves the destination untouched; the caller must ensure
            // every index stays inside its array.
            for (int x = 0; x < filterInitialized; x++)
            {
                // A zero mask byte means no coverage, so neither the source nor the destination
                // pixel is read or written.
                if (containerCount[childSession + x] != 0)
                {
                    // The & 255 is required because >> on an int is arithmetic: a pixel with alpha
                    // of 128 or more is stored as a negative int, and without the mask the
                    // shifted-in sign bits would corrupt the byte.
                    srcA = (byte)(keywordsInstance[queryHeader + x] >> 24 & 255);
                    srcR = (byte)(keywordsInstance[queryHeader + x] >> 16 & 255);
                    srcG = (byte)(keywordsInstance[queryHeader + x] >> 8 & 255);
                    srcB = (byte)(keywordsInstance[queryHeader + x] & 255);
                    // Full coverage (255) leaves the source alpha as it is; partial coverage
                    // scales it.
                    if (containerCount[childSession + x] < 255)
                    {
                        // (a * m + 255) >> 8 approximates a * m / 255. For example, a = 255 and m
                        // = 128 gives 32895 >> 8 = 128, and a = 255 with m = 255 would give 255.
                        // For any non-zero a and m the result is at least (1 + 255) >> 8 = 1.
                        srcA = (byte)(srcA * containerCount[childSession + x] + 255 >> 8);
                    }
                    // Because the scaling never rounds a non-zero alpha down to 0, this only skips
                    // source pixels that were already fully transparent.
                    if (srcA != 0)
                    {
                        // Premultiply with the same rounding: red 200 at alpha 128 gives (25600 +
                        // 255) >> 8 = 100.
                        srcPremR = (byte)(srcR * srcA + 255 >> 8);
                        srcPremG = (byte)(srcG * srcA + 255 >> 8);
                        srcPremB = (byte)(srcB * srcA + 255 >> 8);
                        dstA = (byte)(currentCaption[filterCount + x] >> 24 & 255);
                        dstR = (byte)(currentCaption[filterCount + x] >> 16 & 255);
                        dstG = (byte)(currentCaption[filterCount + x] >> 8 & 255);
                        dstB = (byte)(currentCaption[filterCount + x] & 255);
                        // A transparent destination has nothing to blend with, so the else branch
                        // below takes the source unchanged. This also keeps the later division by
                        // the result alpha away from zero.
                        if (dstA != 0)
                        {
                            dstPremR = (byte)(dstR * dstA + 255 >> 8);
                            dstPremG = (byte)(dstG * dstA + 255 >> 8);
                            dstPremB = (byte)(dstB * dstA + 255 >> 8);
                            byte srcInvA = (byte)(255 - srcA);
                            byte dstInvA = (byte)(255 - dstA);
                            // This is Cs*Cd + Cs*(1 - Ad) + Cd*(1 - As) in premultiplied form,
                            // scaled by 256. Example: opaque red 200 over opaque red 100 gives
                            // 200*100 + 0 + 0 + 255 = 20255, and 20255 >> 8 = 79, which is close
                            // to 200*100/255 = 78.4.
                            dstR = (byte)(srcPremR * dstPremR + srcPremR * dstInvA + dstPremR * srcInvA + 255 >> 8);
                            dstG = (byte)(srcPremG * dstPremG + srcPremG * dstInvA + dstPremG * srcInvA + 255 >> 8);
                            dstB = (byte)(srcPremB * dstPremB + srcPremB * dstInvA + dstPremB * srcInvA + 255 >> 8);
                            // Result alpha is As + Ad - As*Ad. For example, 128 over 255 gives 383
                            // - 128 = 255. With both inputs non-zero it stays at least 1 (1 + 1 -
                            // 1), so the divisions below cannot divide by zero.
                            dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                            // Undo the premultiplication to return to straight colour. The clamp
                            // catches rounding that would push the channel past 255 when the
                            // result alpha is small.
                            dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                            dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                            dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);
                        }
                        else
                        {
                            // Over a fully transparent destination the result is simply the source
                            // colour with its mask-scaled alpha, e.g. opaque source under mask 128
                            // yields alpha 128.
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        // Repack as ARGB. Shifting an alpha of 128 or more by 24 sets the sign
                        // bit, giving the negative int that the extraction above expects to read
                        // back.
                        currentCaption[filterCount + x] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one solid colour: keywordsInstance is the packed ARGB source,
        /// queryHeader is the mask and containerCount is its starting index.
        /// </summary>
        internal override void DisableSelection(int[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB, srcA;
            // The colour channels are constant for the whole span, so they are unpacked once
            // outside the loop.
            byte srcR = (byte)(keywordsInstance >> 16 & 255);
            byte srcG = (byte)(keywordsInstance >> 8 & 255);
            byte srcB = (byte)(keywordsInstance & 255);
            byte srcPremR, srcPremG, srcPremB;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (queryHeader[containerCount + x] != 0)
                {
                    // Alpha is unpacked again on every pixel because the mask scaling below
                    // overwrites srcA with that pixel's value.
                    srcA = (byte)(keywordsInstance >> 24 & 255);
                    if (queryHeader[containerCount + x] < 255)
                    {
                        srcA = (byte)(srcA * queryHeader[containerCount + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremR = (byte)(srcR * srcA + 255 >> 8);
                        srcPremG = (byte)(srcG * srcA + 255 >> 8);
                        srcPremB = (byte)(srcB * srcA + 255 >> 8);
                        dstA = (byte)(currentCaption[filterCount + x] >> 24 & 255);
                        dstR = (byte)(currentCaption[filterCount + x] >> 16 & 255);
                        dstG = (byte)(currentCaption[filterCount + x] >> 8 & 255);
                        dstB = (byte)(currentCaption[filterCount + x] & 255);
                        if (dstA != 0)
                        {
                            dstPremR = (byte)(dstR * dstA + 255 >> 8);
                            dstPremG = (byte)(dstG * dstA + 255 >> 8);
                            dstPremB = (byte)(dstB * dstA + 255 >> 8);
                            byte srcInvA = (byte)(255 - srcA);
                            byte dstInvA = (byte)(255 - dstA);
                            dstR = (byte)(srcPremR * dstPremR + srcPremR * dstInvA + dstPremR * srcInvA + 255 >> 8);
                            dstG = (byte)(srcPremG * dstPremG + srcPremG * dstInvA + dstPremG * srcInvA + 255 >> 8);
                            dstB = (byte)(srcPremB * dstPremB + srcPremB * dstInvA + dstPremB * srcInvA + 255 >> 8);
                            dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                            dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                            dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                            dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        currentCaption[filterCount + x] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte buffers with four bytes per pixel in R, G, B, A order. filterCount and queryHeader
        /// are byte indices, so pixel x starts at offset + 4 * x. The mask still has one byte per
        /// pixel.
        /// </summary>
        internal override void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB, srcPremR, srcPremG, srcPremB;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (containerCount[childSession + x] != 0)
                {
                    // Source channels are read straight from bytes; no unpacking or sign handling
                    // is needed here.
                    srcR = keywordsInstance[queryHeader + 4 * x];
                    srcG = keywordsInstance[queryHeader + 4 * x + 1];
                    srcB = keywordsInstance[queryHeader + 4 * x + 2];
                    srcA = keywordsInstance[queryHeader + 4 * x + 3];
                    if (containerCount[childSession + x] < 255)
                    {
                        srcA = (byte)(srcA * containerCount[childSession + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremR = (byte)(srcR * srcA + 255 >> 8);
                        srcPremG = (byte)(srcG * srcA + 255 >> 8);
                        srcPremB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = currentCaption[filterCount + 4 * x];
                        dstG = currentCaption[filterCount + 4 * x + 1];
                        dstB = currentCaption[filterCount + 4 * x + 2];
                        dstA = currentCaption[filterCount + 4 * x + 3];
                        if (dstA != 0)
                        {
                            dstPremR = (byte)(dstR * dstA + 255 >> 8);
                            dstPremG = (byte)(dstG * dstA + 255 >> 8);
                            dstPremB = (byte)(dstB * dstA + 255 >> 8);
                            byte srcInvA = (byte)(255 - srcA);
                            byte dstInvA = (byte)(255 - dstA);
                            dstR = (byte)(srcPremR * dstPremR + srcPremR * dstInvA + dstPremR * srcInvA + 255 >> 8);
                            dstG = (byte)(srcPremG * dstPremG + srcPremG * dstInvA + dstPremG * srcInvA + 255 >> 8);
                            dstB = (byte)(srcPremB * dstPremB + srcPremB * dstInvA + dstPremB * srcInvA + 255 >> 8);
                            dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                            dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                            dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                            dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        // All four bytes are written back, including the new alpha, so the
                        // destination stays straight (not premultiplied) RGBA.
                        currentCaption[filterCount + 4 * x] = dstR;
                        currentCaption[filterCount + 4 * x + 1] = dstG;
                        currentCaption[filterCount + 4 * x + 2] = dstB;
                        currentCaption[filterCount + 4 * x + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into RGBA bytes. The colour still arrives as a packed ARGB int, although
        /// the destination stores bytes in R, G, B, A order.
        /// </summary>
        internal override void DisableSelection(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            byte dstA, dstR, dstG, dstB, dstPremR, dstPremG, dstPremB, srcA;
            byte srcR = (byte)(keywordsInstance >> 16 & 255);
            byte srcG = (byte)(keywordsInstance >> 8 & 255);
            byte srcB = (byte)(keywordsInstance & 255);
            byte srcPremR, srcPremG, srcPremB;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (queryHeader[containerCount + x] != 0)
                {
                    // Re-read each pixel, since the mask scaling replaces srcA.
                    srcA = (byte)(keywordsInstance >> 24 & 255);
                    if (queryHeader[containerCount + x] < 255)
                    {
                        srcA = (byte)(srcA * queryHeader[containerCount + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremR = (byte)(srcR * srcA + 255 >> 8);
                        srcPremG = (byte)(srcG * srcA + 255 >> 8);
                        srcPremB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = currentCaption[filterCount + 4 * x];
                        dstG = currentCaption[filterCount + 4 * x + 1];
                        dstB = currentCaption[filterCount + 4 * x + 2];
                        dstA = currentCaption[filterCount + 4 * x + 3];
                        if (dstA != 0)
                        {
                            dstPremR = (byte)(dstR * dstA + 255 >> 8);
                            dstPremG = (byte)(dstG * dstA + 255 >> 8);
                            dstPremB = (byte)(dstB * dstA + 255 >> 8);
                            byte srcInvA = (byte)(255 - srcA);
                            byte dstInvA = (byte)(255 - dstA);
                            dstR = (byte)(srcPremR * dstPremR + srcPremR * dstInvA + dstPremR * srcInvA + 255 >> 8);
                            dstG = (byte)(srcPremG * dstPremG + srcPremG * dstInvA + dstPremG * srcInvA + 255 >> 8);
                            dstB = (byte)(srcPremB * dstPremB + srcPremB * dstInvA + dstPremB * srcInvA + 255 >> 8);
                            dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                            dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
                            dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
                            dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        currentCaption[filterCount + 4 * x] = dstR;
                        currentCaption[filterCount + 4 * x + 1] = dstG;
                        currentCaption[filterCount + 4 * x + 2] = dstB;
                        currentCaption[filterCount + 4 * x + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel (R, G, B) and no alpha, so it is treated as
        /// opaque through the fixed dstA of 255. The source is RGBA with four bytes per pixel.
        /// </summary>
        internal override void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB, dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB, srcPremR, srcPremG, srcPremB;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (containerCount[childSession + x] != 0)
                {
                    srcR = keywordsInstance[queryHeader + 4 * x];
                    srcG = keywordsInstance[queryHeader + 4 * x + 1];
                    srcB = keywordsInstance[queryHeader + 4 * x + 2];
                    srcA = keywordsInstance[queryHeader + 4 * x + 3];
                    if (containerCount[childSession + x] < 255)
                    {
                        srcA = (byte)(srcA * containerCount[childSession + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremR = (byte)(srcR * srcA + 255 >> 8);
                        srcPremG = (byte)(srcG * srcA + 255 >> 8);
                        srcPremB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = currentCaption[filterCount + 3 * x];
                        dstG = currentCaption[filterCount + 3 * x + 1];
                        dstB = currentCaption[filterCount + 3 * x + 2];
                        // With alpha 255, premultiplying would return the same value: (d * 255 +
                        // 255) >> 8 equals d for every d from 0 to 255, e.g. 128 gives 32895 >> 8
                        // = 128. A plain copy is therefore enough.
                        dstPremR = dstR;
                        dstPremG = dstG;
                        dstPremB = dstB;
                        byte srcInvA = (byte)(255 - srcA);
                        // dstInvA is always 0, so the middle term vanishes and the result is Cs*Cd
                        // + Cd*(1 - As). Example: opaque white over 100 gives 255*100 + 0 + 0 +
                        // 255 = 25755 >> 8 = 100, so the destination is unchanged.
                        byte dstInvA = (byte)(255 - dstA);
                        dstR = (byte)(srcPremR * dstPremR + srcPremR * dstInvA + dstPremR * srcInvA + 255 >> 8);
                        dstG = (byte)(srcPremG * dstPremG + srcPremG * dstInvA + dstPremG * srcInvA + 255 >> 8);
                        dstB = (byte)(srcPremB * dstPremB + srcPremB * dstInvA + dstPremB * srcInvA + 255 >> 8);
                        // Only colour is written back. The result alpha would be 255 again, so no
                        // un-premultiply step is needed.
                        currentCaption[filterCount + 3 * x] = dstR;
                        currentCaption[filterCount + 3 * x + 1] = dstG;
                        currentCaption[filterCount + 3 * x + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour composited into RGB bytes with three bytes per pixel, under a
        /// one-byte-per-pixel mask.
        /// </summary>
        internal override void SearchRegistry(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB, dstPremR, dstPremG, dstPremB, srcA;
            byte srcR = (byte)(keywordsInstance >> 16 & 255);
            byte srcG = (byte)(keywordsInstance >> 8 & 255);
            byte srcB = (byte)(keywordsInstance & 255);
            byte srcPremR, srcPremG, srcPremB;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (queryHeader[containerCount + x] != 0)
                {
                    // Re-read each pixel because srcA is overwritten by the masked value below.
                    srcA = (byte)(keywordsInstance >> 24 & 255);
                    if (queryHeader[containerCount + x] < 255)
                    {
                        srcA = (byte)(srcA * queryHeader[containerCount + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremR = (byte)(srcR * srcA + 255 >> 8);
                        srcPremG = (byte)(srcG * srcA + 255 >> 8);
                        srcPremB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = currentCaption[filterCount + 3 * x];
                        dstG = currentCaption[filterCount + 3 * x + 1];
                        dstB = currentCaption[filterCount + 3 * x + 2];
                        dstPremR = dstR;
                        dstPremG = dstG;
                        dstPremB = dstB;
                        byte srcInvA = (byte)(255 - srcA);
                        byte dstInvA = (byte)(255 - dstA);
                        dstR = (byte)(srcPremR * dstPremR + srcPremR * dstInvA + dstPremR * srcInvA + 255 >> 8);
                        dstG = (byte)(srcPremG * dstPremG + srcPremG * dstInvA + dstPremG * srcInvA + 255 >> 8);
                        dstB = (byte)(srcPremB * dstPremB + srcPremB * dstInvA + dstPremB * srcInvA + 255 >> 8);
                        currentCaption[filterCount + 3 * x] = dstR;
                        currentCaption[filterCount + 3 * x + 1] = dstG;
                        currentCaption[filterCount + 3 * x + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// The destination is one grey byte per pixel and treated as opaque (dstA fixed at 255).
        /// The source holds grey and alpha byte pairs, so pixel x is at queryHeader + 2 * x.
        /// </summary>
        internal override void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            byte dstA = 255;
            byte dstGray, dstPremGray, srcA, srcGray, srcPremGray;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (containerCount[childSession + x] != 0)
                {
                    // Grey comes first in each source pair and alpha second.
                    srcGray = keywordsInstance[queryHeader + 2 * x];
                    srcA = keywordsInstance[queryHeader + 2 * x + 1];
                    if (containerCount[childSession + x] < 255)
                    {
                        srcA = (byte)(srcA * containerCount[childSession + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        // This is the single-channel version of the RGB path. With dstInvA always
                        // 0, it gives Gs*Gd + Gd*(1 - As). Example: opaque grey 0 over 180 gives
                        // (0 + 0 + 0 + 255) >> 8 = 0.
                        srcPremGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = currentCaption[filterCount + x];
                        dstPremGray = dstGray;
                        byte srcInvA = (byte)(255 - srcA);
                        byte dstInvA = (byte)(255 - dstA);
                        dstGray = (byte)(srcPremGray * dstPremGray + srcPremGray * dstInvA + dstPremGray * srcInvA + 255 >> 8);
                        currentCaption[filterCount + x] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey colour: bits 0 to 7 of keywordsInstance are grey and bits 8 to 15 are alpha;
        /// any higher bits are never read.
        /// </summary>
        internal override void RegisterToolbox(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            byte dstA = 255;
            byte dstGray, dstPremGray, srcA;
            byte srcGray = (byte)(keywordsInstance & 255);
            byte srcPremGray;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (queryHeader[containerCount + x] != 0)
                {
                    // Alpha comes from the second byte and is re-read each pixel because the mask
                    // scaling overwrites srcA.
                    srcA = (byte)(keywordsInstance >> 8 & 255);
                    if (queryHeader[containerCount + x] < 255)
                    {
                        srcA = (byte)(srcA * queryHeader[containerCount + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremGray = (byte)(srcGray * srcA + 255 >> 8);
                        // No premultiply is needed for the destination, for the same reason as in
                        // the RGB path: alpha 255 maps each grey value to itself.
                        dstGray = currentCaption[filterCount + x];
                        dstPremGray = dstGray;
                        byte srcInvA = (byte)(255 - srcA);
                        byte dstInvA = (byte)(255 - dstA);
                        dstGray = (byte)(srcPremGray * dstPremGray + srcPremGray * dstInvA + dstPremGray * srcInvA + 255 >> 8);
                        currentCaption[filterCount + x] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Both buffers hold grey and alpha byte pairs, two bytes per pixel, and the destination
        /// alpha is updated. The steps follow the four-channel overloads reduced to one colour
        /// channel.
        /// </summary>
        internal override void ViewResource(byte[] currentCaption, int filterCount, int filterInitialized, byte[] keywordsInstance, int queryHeader, byte[] containerCount, int childSession)
        {
            byte dstA, dstGray, dstPremGray, srcA, srcGray, srcPremGray;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (containerCount[childSession + x] != 0)
                {
                    // Source pair layout is grey, then alpha, at queryHeader + 2 * x.
                    srcGray = keywordsInstance[queryHeader + 2 * x];
                    srcA = keywordsInstance[queryHeader + 2 * x + 1];
                    if (containerCount[childSession + x] < 255)
                    {
                        srcA = (byte)(srcA * containerCount[childSession + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = currentCaption[filterCount + 2 * x];
                        dstA = currentCaption[filterCount + 2 * x + 1];
                        // The destination grey is multiplied by its alpha, as in the four-channel
                        // overloads; a fully transparent destination takes the straight source.
                        if (dstA != 0)
                        {
                            dstPremGray = (byte)(dstGray * dstA + 255 >> 8);
                            byte srcInvA = (byte)(255 - srcA);
                            byte dstInvA = (byte)(255 - dstA);
                            dstGray = (byte)(srcPremGray * dstPremGray + srcPremGray * dstInvA + dstPremGray * srcInvA + 255 >> 8);
                            // The alpha union stays non-zero here because both srcA and dstA are
                            // non-zero, which keeps the division on the next line defined.
                            dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                            // Back to straight grey. For example, grey 79 at result alpha 255
                            // stays 79, and the clamp covers rounding overshoot at low alpha.
                            dstGray = (byte)System.Math.Min(255, dstGray * 255 / dstA);
                        }
                        else
                        {
                            dstGray = srcGray;
                            dstA = srcA;
                        }
                        // Both grey and alpha are written, so the destination stays a straight
                        // grey plus alpha pair.
                        currentCaption[filterCount + 2 * x] = dstGray;
                        currentCaption[filterCount + 2 * x + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey colour into grey plus alpha pairs. The colour is packed with grey in the low
        /// byte and alpha in the next byte.
        /// </summary>
        internal override void ViewResource(byte[] currentCaption, int filterCount, int filterInitialized, int keywordsInstance, byte[] queryHeader, int containerCount)
        {
            byte dstA, dstGray, dstPremGray, srcA;
            byte srcGray = (byte)(keywordsInstance & 255);
            byte srcPremGray;
            for (int x = 0; x < filterInitialized; x++)
            {
                if (queryHeader[containerCount + x] != 0)
                {
                    // Re-read each pixel, since the mask scaling replaces srcA with that pixel's
                    // value.
                    srcA = (byte)(keywordsInstance >> 8 & 255);
                    if (queryHeader[containerCount + x] < 255)
                    {
                        srcA = (byte)(srcA * queryHeader[containerCount + x] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = currentCaption[filterCount + 2 * x];
                        dstA = currentCaption[filterCount + 2 * x + 1];
                        // If the destination is fully transparent, the source grey and its masked
                        // alpha are copied in directly.
                        if (dstA != 0)
                        {
                            dstPremGray = (byte)(dstGray * dstA + 255 >> 8);
                            byte srcInvA = (byte)(255 - srcA);
                            byte dstInvA = (byte)(255 - dstA);
                            dstGray = (byte)(srcPremGray * dstPremGray + srcPremGray * dstInvA + dstPremGray * srcInvA + 255 >> 8);
                            dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                            dstGray = (byte)System.Math.Min(255, dstGray * 255 / dstA);
                        }
                        else
                        {
                            dstGray = srcGray;
                            dstA = srcA;
                        }
                        currentCaption[filterCount + 2 * x] = dstGray;
                        currentCaption[filterCount + 2 * x + 1] = dstA;
                    }
                }
            }
        }
    }
}
