/*
 * Blends a run of source pixels into a destination row under per-pixel coverage bytes, using
 * integer arithmetic on premultiplied values in the lighten form max(Sc·Da, Dc·Sa) + Sc·(255−Da) +
 * Dc·(255−Sa). Division by 255 is approximated throughout by adding 255 and shifting right by 8.
 * The same pixel formats and the same two forms appear as in the other blend class: a source row,
 * or one packed colour for all pixels. Zero coverage or zero alpha skips the pixel, full coverage
 * leaves alpha exact, and destinations without alpha are treated as opaque through a fixed dstA of
 * 255. Where the destination carries colour and alpha, the new alpha is the union and the colour
 * is divided back out of premultiplied form.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// No fields, so one instance can serve any number of calls; each method touches
    /// cancelInitialized pixels from the given offsets.
    /// </summary>
    internal class StoreAttribute : SelectionFactory
    {
        public StoreAttribute() { }

        /// <summary>
        /// One packed ARGB int per pixel in both rows, with coverage read from categoryID at
        /// colorHandle.
        /// </summary>
        internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            // The loop body is this if, so a pixel with zero coverage is skipped without reading
            // the source or the destination.
            for (int i = 0; i < cancelInitialized; i++) if (categoryID[colorHandle + i] != 0)
                {
                    byte srcA, srcR, srcG, srcB;

                    srcA = (byte)((generatorAvailable[firstNames + i] >> 24) & 0xFF);
                    srcR = (byte)((generatorAvailable[firstNames + i] >> 16) & 0xFF);
                    srcG = (byte)((generatorAvailable[firstNames + i] >> 8) & 0xFF);
                    srcB = (byte)(generatorAvailable[firstNames + i] & 0xFF);

                    // Coverage 255 leaves alpha exact. Below that, alpha is scaled with
                    // (a·m+255)>>8: alpha 200 with coverage 128 gives (25600+255)>>8 = 100.
                    if (categoryID[colorHandle + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * categoryID[colorHandle + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // Premultiplies the source channels by their alpha. Red 200 at alpha 128
                        // becomes (25600+255)>>8 = 100.
                        srcR = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcG = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcB = (byte)((srcB * srcA + 0xFF) >> 8);

                        byte dstA, dstR, dstG, dstB;

                        dstA = (byte)((lineSet[colorInitialized + i] >> 24) & 0xFF);
                        dstR = (byte)((lineSet[colorInitialized + i] >> 16) & 0xFF);
                        dstG = (byte)((lineSet[colorInitialized + i] >> 8) & 0xFF);
                        dstB = (byte)(lineSet[colorInitialized + i] & 0xFF);

                        byte dstAr, dstAg, dstAb;

                        // The premultiplied destination channels go to dstAr, dstAg, dstAb. dstR,
                        // dstG, dstB keep the straight values until they are overwritten below.
                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);
                        dstAg = (byte)((dstG * dstA + 0xFF) >> 8);
                        dstAb = (byte)((dstB * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        // srcInverseAlpha is 255 minus the destination alpha and weights the
                        // source term. dstInverseAlpha is 255 minus the source alpha and weights
                        // the destination term.
                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        // Each channel is summed in units of 255² and brought back to 0..255 by
                        // +255 and >>8. When Da is 255, srcInverseAlpha is 0 and only the max and
                        // the destination term remain.
                        dstR = (byte)((Math.Max(srcR * dstA, dstAr * srcA) + srcR * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);
                        dstG = (byte)((Math.Max(srcG * dstA, dstAg * srcA) + srcG * srcInverseAlpha + dstAg * dstInverseAlpha + 0xFF) >> 8);
                        dstB = (byte)((Math.Max(srcB * dstA, dstAb * srcA) + srcB * srcInverseAlpha + dstAb * dstInverseAlpha + 0xFF) >> 8);

                        // Result alpha is the union Sa + Da − Sa·Da/255, so 100 over 128 gives 100
                        // + 128 − 50 = 178. Because srcA is non-zero here, this stays at least 1
                        // for every dstA, so the divisions below never divide by zero.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        // Divides the premultiplied result by the new alpha to store straight
                        // colour, and Min clamps any quotient above 255.
                        dstR = (byte)System.Math.Min(0xFF, dstR * 0xFF / dstA);
                        dstG = (byte)System.Math.Min(0xFF, dstG * 0xFF / dstA);
                        dstB = (byte)System.Math.Min(0xFF, dstB * 0xFF / dstA);

                        lineSet[colorInitialized + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
        }

        /// <summary>
        /// Solid form: the colour channels are unpacked once. The alpha is re-read for each pixel
        /// because the coverage scaling overwrites srcA.
        /// </summary>
        internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte srcA, dstA;
            byte dstR, dstG, dstB;

            byte srcR, srcG, srcB;
            srcR = (byte)((generatorAvailable >> 16) & 0xFF);
            srcG = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            for (int i = 0; i < cancelInitialized; i++) if (firstNames[categoryID + i] != 0)
                {
                    srcA = (byte)((generatorAvailable >> 24) & 0xFF);

                    if (firstNames[categoryID + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * firstNames[categoryID + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The premultiplied copies go to separate locals so that srcR, srcG, srcB
                        // keep straight values for the next pixel.
                        byte srcAr, srcAg, srcAb;

                        srcAr = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcAg = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcAb = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstA = (byte)((lineSet[colorInitialized + i] >> 24) & 0xFF);
                        dstR = (byte)((lineSet[colorInitialized + i] >> 16) & 0xFF);
                        dstG = (byte)((lineSet[colorInitialized + i] >> 8) & 0xFF);
                        dstB = (byte)(lineSet[colorInitialized + i] & 0xFF);

                        byte dstAr, dstAg, dstAb;

                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);
                        dstAg = (byte)((dstG * dstA + 0xFF) >> 8);
                        dstAb = (byte)((dstB * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        dstR = (byte)((Math.Max(srcAr * dstA, dstAr * srcA) + srcAr * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);
                        dstG = (byte)((Math.Max(srcAg * dstA, dstAg * srcA) + srcAg * srcInverseAlpha + dstAg * dstInverseAlpha + 0xFF) >> 8);
                        dstB = (byte)((Math.Max(srcAb * dstA, dstAb * srcA) + srcAb * srcInverseAlpha + dstAb * dstInverseAlpha + 0xFF) >> 8);

                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        dstR = (byte)System.Math.Min(0xFF, dstR * 0xFF / dstA);
                        dstG = (byte)System.Math.Min(0xFF, dstG * 0xFF / dstA);
                        dstB = (byte)System.Math.Min(0xFF, dstB * 0xFF / dstA);

                        lineSet[colorInitialized + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order in both rows. The steps match the int-array
        /// form, but channels are read and written by byte offset instead of by shift.
        /// </summary>
        internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            for (int i = 0; i < cancelInitialized; i++) if (categoryID[colorHandle + i] != 0)
                {
                    byte srcA, dstA, srcR, srcG, srcB, dstR, dstG, dstB;

                    srcR = generatorAvailable[firstNames + (4 * i)];
                    srcG = generatorAvailable[firstNames + (4 * i) + 1];
                    srcB = generatorAvailable[firstNames + (4 * i) + 2];
                    srcA = generatorAvailable[firstNames + (4 * i) + 3];

                    if (categoryID[colorHandle + i] < 0xFF)
                    {
                        // Same coverage scaling as the int form, so coverage 255 keeps the stored
                        // alpha byte exact.
                        srcA = (byte)((srcA * categoryID[colorHandle + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcR = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcG = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcB = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstR = lineSet[colorInitialized + (4 * i)];
                        dstG = lineSet[colorInitialized + (4 * i) + 1];
                        dstB = lineSet[colorInitialized + (4 * i) + 2];
                        dstA = lineSet[colorInitialized + (4 * i) + 3];

                        byte dstAr, dstAg, dstAb;

                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);
                        dstAg = (byte)((dstG * dstA + 0xFF) >> 8);
                        dstAb = (byte)((dstB * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        dstR = (byte)((Math.Max(srcR * dstA, dstAr * srcA) + srcR * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);
                        dstG = (byte)((Math.Max(srcG * dstA, dstAg * srcA) + srcG * srcInverseAlpha + dstAg * dstInverseAlpha + 0xFF) >> 8);
                        dstB = (byte)((Math.Max(srcB * dstA, dstAb * srcA) + srcB * srcInverseAlpha + dstAb * dstInverseAlpha + 0xFF) >> 8);

                        // The stored alpha is the union, so a transparent destination pixel ends
                        // up exactly as opaque as the coverage-scaled source.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        dstR = (byte)System.Math.Min(0xFF, dstR * 0xFF / dstA);
                        dstG = (byte)System.Math.Min(0xFF, dstG * 0xFF / dstA);
                        dstB = (byte)System.Math.Min(0xFF, dstB * 0xFF / dstA);

                        lineSet[colorInitialized + (4 * i)] = dstR;
                        lineSet[colorInitialized + (4 * i) + 1] = dstG;
                        lineSet[colorInitialized + (4 * i) + 2] = dstB;
                        lineSet[colorInitialized + (4 * i) + 3] = dstA;
                    }
                }
        }

        /// <summary>
        /// Solid colour over RGBA bytes. The source alpha comes from bits 24–31 and is reset for
        /// each covered pixel before the coverage scaling.
        /// </summary>
        internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte srcA, dstA, dstR, dstG, dstB;
            byte srcR, srcG, srcB;
            srcR = (byte)((generatorAvailable >> 16) & 0xFF);
            srcG = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            for (int i = 0; i < cancelInitialized; i++) if (firstNames[categoryID + i] != 0)
                {
                    srcA = (byte)((generatorAvailable >> 24) & 0xFF);

                    if (firstNames[categoryID + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * firstNames[categoryID + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcAr, srcAg, srcAb;

                        srcAr = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcAg = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcAb = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstR = lineSet[colorInitialized + (4 * i)];
                        dstG = lineSet[colorInitialized + (4 * i) + 1];
                        dstB = lineSet[colorInitialized + (4 * i) + 2];
                        dstA = lineSet[colorInitialized + (4 * i) + 3];

                        byte dstAr, dstAg, dstAb;

                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);
                        dstAg = (byte)((dstG * dstA + 0xFF) >> 8);
                        dstAb = (byte)((dstB * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        dstR = (byte)((Math.Max(srcAr * dstA, dstAr * srcA) + srcAr * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);
                        dstG = (byte)((Math.Max(srcAg * dstA, dstAg * srcA) + srcAg * srcInverseAlpha + dstAg * dstInverseAlpha + 0xFF) >> 8);
                        dstB = (byte)((Math.Max(srcAb * dstA, dstAb * srcA) + srcAb * srcInverseAlpha + dstAb * dstInverseAlpha + 0xFF) >> 8);

                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));
                        dstR = (byte)System.Math.Min(0xFF, dstR * 0xFF / dstA);
                        dstG = (byte)System.Math.Min(0xFF, dstG * 0xFF / dstA);
                        dstB = (byte)System.Math.Min(0xFF, dstB * 0xFF / dstA);

                        lineSet[colorInitialized + (4 * i)] = dstR;
                        lineSet[colorInitialized + (4 * i) + 1] = dstG;
                        lineSet[colorInitialized + (4 * i) + 2] = dstB;
                        lineSet[colorInitialized + (4 * i) + 3] = dstA;
                    }
                }
        }

        /// <summary>
        /// RGBA source at 4i over a three-byte RGB destination at 3i. dstA is fixed at 255, so
        /// (c·255+255)&gt;&gt;8 returns c unchanged, srcInverseAlpha is 0, and no alpha or divide
        /// step follows.
        /// </summary>
        internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte dstA = 0xFF;

            for (int i = 0; i < cancelInitialized; i++) if (categoryID[colorHandle + i] != 0)
                {
                    byte srcA, dstR, dstG, dstB, srcR, srcG, srcB;

                    srcR = generatorAvailable[firstNames + (4 * i)];
                    srcG = generatorAvailable[firstNames + (4 * i) + 1];
                    srcB = generatorAvailable[firstNames + (4 * i) + 2];
                    srcA = generatorAvailable[firstNames + (4 * i) + 3];

                    if (categoryID[colorHandle + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * categoryID[colorHandle + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcR = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcG = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcB = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstR = lineSet[colorInitialized + (3 * i)];
                        dstG = lineSet[colorInitialized + (3 * i) + 1];
                        dstB = lineSet[colorInitialized + (3 * i) + 2];

                        byte dstAr, dstAg, dstAb;

                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);
                        dstAg = (byte)((dstG * dstA + 0xFF) >> 8);
                        dstAb = (byte)((dstB * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        // Example: source red 200 at alpha 128 premultiplies to 100, over
                        // destination red 50. The sum is max(25500, 6400) + 0 + 50·127 = 31850,
                        // and (31850+255)>>8 = 125.
                        dstR = (byte)((Math.Max(srcR * dstA, dstAr * srcA) + srcR * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);
                        dstG = (byte)((Math.Max(srcG * dstA, dstAg * srcA) + srcG * srcInverseAlpha + dstAg * dstInverseAlpha + 0xFF) >> 8);
                        dstB = (byte)((Math.Max(srcB * dstA, dstAb * srcA) + srcB * srcInverseAlpha + dstAb * dstInverseAlpha + 0xFF) >> 8);

                        lineSet[colorInitialized + (3 * i)] = dstR;
                        lineSet[colorInitialized + (3 * i) + 1] = dstG;
                        lineSet[colorInitialized + (3 * i) + 2] = dstB;
                    }
                }
        }

        /// <summary>
        /// Solid ARGB colour over RGB bytes with the same fixed opaque destination. Only the
        /// coverage varies per pixel.
        /// </summary>
        internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte dstA = 0xFF;

            byte srcA, dstR, dstG, dstB;

            byte srcR, srcG, srcB;
            srcR = (byte)((generatorAvailable >> 16) & 0xFF);
            srcG = (byte)((generatorAvailable >> 8) & 0xFF);
            srcB = (byte)(generatorAvailable & 0xFF);

            for (int i = 0; i < cancelInitialized; i++) if (firstNames[categoryID + i] != 0)
                {
                    srcA = (byte)((generatorAvailable >> 24) & 0xFF);

                    if (firstNames[categoryID + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * firstNames[categoryID + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcAr, srcAg, srcAb;

                        srcAr = (byte)((srcR * srcA + 0xFF) >> 8);
                        srcAg = (byte)((srcG * srcA + 0xFF) >> 8);
                        srcAb = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstR = lineSet[colorInitialized + (3 * i)];
                        dstG = lineSet[colorInitialized + (3 * i) + 1];
                        dstB = lineSet[colorInitialized + (3 * i) + 2];

                        byte dstAr, dstAg, dstAb;

                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);
                        dstAg = (byte)((dstG * dstA + 0xFF) >> 8);
                        dstAb = (byte)((dstB * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        dstR = (byte)((Math.Max(srcAr * dstA, dstAr * srcA) + srcAr * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);
                        dstG = (byte)((Math.Max(srcAg * dstA, dstAg * srcA) + srcAg * srcInverseAlpha + dstAg * dstInverseAlpha + 0xFF) >> 8);
                        dstB = (byte)((Math.Max(srcAb * dstA, dstAb * srcA) + srcAb * srcInverseAlpha + dstAb * dstInverseAlpha + 0xFF) >> 8);

                        lineSet[colorInitialized + (3 * i)] = dstR;
                        lineSet[colorInitialized + (3 * i) + 1] = dstG;
                        lineSet[colorInitialized + (3 * i) + 2] = dstB;
                    }
                }
        }

        /// <summary>
        /// Two-byte source over one gray byte with no alpha, treated as opaque through dstA 255.
        /// Here srcA holds the source value at 2i and dstR holds the source alpha at 2i+1, which is
        /// the one scaled by coverage.
        /// </summary>
        internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte dstA = 0xFF;
            byte srcA, dstR, dstGray;

            for (int i = 0; i < cancelInitialized; i++) if (categoryID[colorHandle + i] != 0)
                {
                    srcA = generatorAvailable[firstNames + (2 * i)];
                    dstR = generatorAvailable[firstNames + (2 * i) + 1];

                    if (categoryID[colorHandle + i] < 0xFF)
                    {
                        dstR = (byte)((dstR * categoryID[colorHandle + i] + 0xFF) >> 8);
                    }

                    if (dstR != 0)
                    {
                        // The source value is premultiplied by the scaled alpha. The opaque
                        // destination needs no such step.
                        srcA = (byte)((srcA * dstR + 0xFF) >> 8);

                        dstGray = lineSet[colorInitialized + i];

                        byte dstAr;
                        dstAr = (byte)((dstGray * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - dstR);

                        // With srcInverseAlpha 0 this is (max(value·255, gray·alpha) +
                        // gray·(255−alpha) + 255)>>8. Premultiplied value 100, alpha 128 and gray
                        // 50 give 125.
                        dstGray = (byte)((Math.Max(srcA * dstA, dstAr * dstR) + srcA * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);

                        lineSet[colorInitialized + i] = dstGray;
                    }
                }
        }

        /// <summary>
        /// Solid form: bits 0–7 of generatorAvailable are the value and bits 8–15 are the alpha;
        /// the value is read once before the loop.
        /// </summary>
        internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte dstA = 0xFF;
            byte srcA, dstR, dstGray;
            srcA = (byte)(generatorAvailable & 0xFF);

            for (int i = 0; i < cancelInitialized; i++) if (firstNames[categoryID + i] != 0)
                {
                    dstR = (byte)((generatorAvailable >> 8) & 0xFF);

                    if (firstNames[categoryID + i] < 0xFF)
                    {
                        dstR = (byte)((dstR * firstNames[categoryID + i] + 0xFF) >> 8);
                    }

                    if (dstR != 0)
                    {
                        byte srcAr;
                        // Premultiplies into srcAr so srcA keeps the straight value for later
                        // pixels.
                        srcAr = (byte)((srcA * dstR + 0xFF) >> 8);

                        dstGray = lineSet[colorInitialized + i];

                        byte dstAr;
                        dstAr = (byte)((dstGray * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - dstR);

                        dstGray = (byte)((Math.Max(srcAr * dstA, dstAr * dstR) + srcAr * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);

                        lineSet[colorInitialized + i] = dstGray;
                    }
                }
        }

        /// <summary>
        /// Value-and-alpha bytes on both sides. srcA is the source value and dstR is the source
        /// alpha, while srcR and dstA are read from the destination.
        /// </summary>
        internal override void ExitEditor(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
        {
            byte srcA, dstA, srcR, dstR;

            for (int i = 0; i < cancelInitialized; i++) if (categoryID[colorHandle + i] != 0)
                {
                    srcA = generatorAvailable[firstNames + (2 * i)];
                    dstR = generatorAvailable[firstNames + (2 * i) + 1];

                    if (categoryID[colorHandle + i] < 0xFF)
                    {
                        dstR = (byte)((dstR * categoryID[colorHandle + i] + 0xFF) >> 8);
                    }

                    if (dstR != 0)
                    {
                        srcA = (byte)((srcA * dstR + 0xFF) >> 8);

                        srcR = lineSet[colorInitialized + (2 * i)];
                        dstA = lineSet[colorInitialized + (2 * i) + 1];

                        byte dstAr;
                        // The destination value is premultiplied by its own alpha before the
                        // lighten sum.
                        dstAr = (byte)((srcR * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - dstR);

                        srcR = (byte)((Math.Max(srcA * dstA, dstAr * dstR) + srcA * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);

                        // Union alpha in the same integer form as the colour overloads: a
                        // coverage-scaled alpha of 100 over 128 gives 178.
                        dstA = (byte)(dstR + dstA - ((dstR * dstA + 0xFF) >> 8));

                        lineSet[colorInitialized + (2 * i)] = srcR;
                        lineSet[colorInitialized + (2 * i) + 1] = dstA;
                    }
                }
        }

        /// <summary>
        /// Solid form: bits 0–7 of generatorAvailable are the value and bits 8–15 are the alpha,
        /// and here the names match those roles.
        /// </summary>
        internal override void ExitEditor(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
        {
            byte dstA, dstR;
            byte srcA, srcR;
            srcR = (byte)(generatorAvailable & 0xFF);

            for (int i = 0; i < cancelInitialized; i++) if (firstNames[categoryID + i] != 0)
                {
                    srcA = (byte)((generatorAvailable >> 8) & 0xFF);

                    if (firstNames[categoryID + i] < 0xFF)
                    {
                        srcA = (byte)((srcA * firstNames[categoryID + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcAr;

                        srcAr = (byte)((srcR * srcA + 0xFF) >> 8);

                        dstR = lineSet[colorInitialized + (2 * i)];
                        dstA = lineSet[colorInitialized + (2 * i) + 1];

                        byte dstAr;

                        dstAr = (byte)((dstR * dstA + 0xFF) >> 8);

                        byte srcInverseAlpha, dstInverseAlpha;

                        srcInverseAlpha = (byte)(0xFF - dstA);
                        dstInverseAlpha = (byte)(0xFF - srcA);

                        dstR = (byte)((Math.Max(srcAr * dstA, dstAr * srcA) + srcAr * srcInverseAlpha + dstAr * dstInverseAlpha + 0xFF) >> 8);

                        // The new alpha is the union of the scaled source alpha and the stored
                        // destination alpha, written back beside the value.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                        lineSet[colorInitialized + (2 * i)] = dstR;
                        lineSet[colorInitialized + (2 * i) + 1] = dstA;
                    }
                }
        }
    }
}
