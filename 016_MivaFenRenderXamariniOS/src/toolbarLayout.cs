/*
 * Blends a run of incoming pixels into a destination pixel buffer in place using the darken rule.
 * For each channel it takes the smaller of the two alpha-weighted colors and adds the part each
 * side leaves uncovered. Each pixel has a coverage byte: zero skips the pixel, 255 uses the
 * incoming pixel unchanged, and any value in between scales every incoming channel, alpha
 * included. There are four destination layouts: packed ARGB ints, RGBA bytes, opaque RGB bytes and
 * single bytes fed by value/alpha pairs. Each layout has a per-pixel buffer form and a
 * single-color form. Nothing is stored between calls.
 */
using System;

using Foundation;
using UIKit;
using MivaFen.Rendering;
using MivaFen;
using MivaFen.Content;
using MivaFen.Color;
using CoreGraphics;
using MivaFen.Annotations;
using MivaFen.Rendering.Helpers;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields. The overrides share the same darken arithmetic and differ only in pixel
    /// layout and in where the incoming color comes from.
    /// </summary>
    internal class ToolbarLayout : GroupQueue
    {
        public ToolbarLayout()
        {

        }

        /// <summary>
        /// Packed-int form with one ARGB int per pixel. Pixel i reads nextVersion[addressMap + i],
        /// uses coverage filterID[childSession + i] and writes uriCollection[containerCache + i].
        /// Pinned pointer access has no bounds checks, so both offset ranges must fit their arrays.
        /// </summary>
        unsafe internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            fixed (int*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                for (int i = 0; i < filterInitialized; i++)
                {
                    // Zero coverage leaves the destination pixel exactly as it was.
                    if (filterID[childSession + i] != 0)
                    {
                        // Shift binds tighter than &, so each line pulls one byte, from alpha at
                        // the top down to blue.
                        maskAlpha = (byte)(cursorMap[addressMap + i] >> 24 & 0xff);
                        maskRed = (byte)(cursorMap[addressMap + i] >> 16 & 0xff);
                        maskGreen = (byte)(cursorMap[addressMap + i] >> 8 & 0xff);
                        maskBlue = (byte)(cursorMap[addressMap + i] & 0xff);

                        if (filterID[childSession + i] < 255)
                        {
                            // Partial coverage scales color and alpha alike with (x·c + 255) >> 8,
                            // a cheap x·c/255. For example, red 200 at coverage 64 gives (12800 +
                            // 255) >> 8 = 50. Because the scaling is monotonic, a channel no
                            // larger than its alpha stays that way.
                            maskRed = (byte)(maskRed * filterID[childSession + i] + 0xff >> 8);
                            maskGreen = (byte)(maskGreen * filterID[childSession + i] + 0xff >> 8);
                            maskBlue = (byte)(maskBlue * filterID[childSession + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        // A zero alpha after scaling would change nothing, so the pixel is
                        // skipped.
                        if (maskAlpha != 0)
                        {
                           
                            sourceAlpha = (byte)(backwardCache[containerCache + i] >> 24 & 0xff);
                            sourceRed = (byte)(backwardCache[containerCache + i] >> 16 & 0xff);
                            sourceGreen = (byte)(backwardCache[containerCache + i] >> 8 & 0xff);
                            sourceBlue = (byte)(backwardCache[containerCache + i] & 0xff);
                            // ma and mca are the uncovered fractions, 255 minus the destination
                            // alpha and 255 minus the incoming alpha.
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            // Math.Min keeps the darker of the incoming color weighted by
                            // destination alpha and the destination color weighted by incoming
                            // alpha. For example, with both pixels opaque, incoming red 100 over
                            // red 200 gives min(25500, 51000) = 25500, then (25500 + 255) >> 8 =
                            // 100.
                            sourceRed = (byte)(Math.Min(maskRed * sourceAlpha, sourceRed * maskAlpha) + maskRed * ma + sourceRed * mca + 0xff >> 8);
                            sourceGreen = (byte)(Math.Min(maskGreen * sourceAlpha, sourceGreen * maskAlpha) + maskGreen * ma + sourceGreen * mca + 0xff >> 8);
                            sourceBlue = (byte)(Math.Min(maskBlue * sourceAlpha, sourceBlue * maskAlpha) + maskBlue * ma + sourceBlue * mca + 0xff >> 8);
                            // Alpha combines as Sa + Da − Sa·Da/255. For example, 128 over 128
                            // gives 192, and an opaque side keeps the result at 255.
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha * sourceAlpha + 0xff >> 8)));
                            // Repacked in ARGB order over the same destination int.
                            backwardCache[containerCache + i] = (int)((sourceAlpha << 24) + (sourceRed << 16) + (sourceGreen << 8) + sourceBlue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color packed form. nextVersion is one ARGB color for every pixel, addressMap holds
        /// the coverage bytes and filterID is their start offset.
        /// </summary>
        unsafe internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int nextVersion,
           byte[] addressMap, int filterID)
        {
            fixed (int*
            backwardCache = uriCollection)
            {
                byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (addressMap[filterID + i] != 0)
                    {


                        // Reloaded for each pixel because the coverage step below overwrites these
                        // locals.
                        maskAlpha = (byte)(nextVersion >> 24 & 0xff);
                        maskRed = (byte)(nextVersion >> 16 & 0xff);
                        maskGreen = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskRed = (byte)(maskRed * addressMap[filterID + i] + 0xff >> 8);
                            maskGreen = (byte)(maskGreen * addressMap[filterID + i] + 0xff >> 8);
                            maskBlue = (byte)(maskBlue * addressMap[filterID + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                           
                            // The destination is unpacked only for pixels that survive both skips.
                            sourceAlpha = (byte)(backwardCache[containerCache + i] >> 24 & 0xff);
                            sourceRed = (byte)(backwardCache[containerCache + i] >> 16 & 0xff);
                            sourceGreen = (byte)(backwardCache[containerCache + i] >> 8 & 0xff);
                            sourceBlue = (byte)(backwardCache[containerCache + i] & 0xff);
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            // Same darken per channel as the buffer form.
                            sourceRed = (byte)(Math.Min(maskRed * sourceAlpha, sourceRed * maskAlpha) + maskRed * ma + sourceRed * mca + 0xff >> 8);
                            sourceGreen = (byte)(Math.Min(maskGreen * sourceAlpha, sourceGreen * maskAlpha) + maskGreen * ma + sourceGreen * mca + 0xff >> 8);
                            sourceBlue = (byte)(Math.Min(maskBlue * sourceAlpha, sourceBlue * maskAlpha) + maskBlue * ma + sourceBlue * mca + 0xff >> 8);
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha * sourceAlpha + 0xff >> 8)));
                            backwardCache[containerCache + i] = (int)((sourceAlpha << 24) + (sourceRed << 16) + (sourceGreen << 8) + sourceBlue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte form, four bytes per pixel with red first and alpha last. Pixels sit at
        /// addressMap + 4·i in nextVersion and containerCache + 4·i in uriCollection, and coverage
        /// stays one byte per pixel.
        /// </summary>
        unsafe internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            fixed (byte*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (filterID[childSession + i] != 0)
                    {
                        // Offsets are byte offsets, and addressMap points at the first pixel's red
                        // byte.
                        maskRed = cursorMap[addressMap + 4*i];
                        maskGreen = cursorMap[addressMap + 4 * i + 1];
                        maskBlue = cursorMap[addressMap + 4 * i + 2];
                        maskAlpha = cursorMap[addressMap + 4 * i + 3];

                        // All four source bytes are scaled by partial coverage before blending.
                        if (filterID[childSession + i] < 255)
                        {
                            maskRed = (byte)(maskRed * filterID[childSession + i] + 0xff >> 8);
                            maskGreen = (byte)(maskGreen * filterID[childSession + i] + 0xff >> 8);
                            maskBlue = (byte)(maskBlue * filterID[childSession + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination alpha is read from the fourth byte and updated
                            // below, unlike the RGB form.
                            sourceRed = backwardCache[containerCache + 4*i];
                            sourceGreen = backwardCache[containerCache + 4 * i + 1];
                            sourceBlue = backwardCache[containerCache + 4 * i + 2];
                            sourceAlpha = backwardCache[containerCache + 4 * i + 3];
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            // Same min-plus-complements darken as the packed form, applied to byte
                            // channels.
                            sourceRed = (byte)(Math.Min(maskRed * sourceAlpha, sourceRed* maskAlpha) + maskRed * ma + sourceRed * mca + 0xff >> 8);
                            sourceGreen = (byte)(Math.Min(maskGreen * sourceAlpha, sourceGreen * maskAlpha) + maskGreen * ma + sourceGreen * mca + 0xff >> 8);
                            sourceBlue = (byte)(Math.Min(maskBlue * sourceAlpha, sourceBlue * maskAlpha) + maskBlue * ma + sourceBlue * mca + 0xff >> 8);
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha* sourceAlpha + 0xff >> 8)));
                            // Written back in red, green, blue, alpha order over the bytes just
                            // read.
                            backwardCache[containerCache + 4*i] = sourceRed;
                            backwardCache[containerCache + 4 * i + 1] = sourceGreen;
                            backwardCache[containerCache + 4 * i + 2] = sourceBlue;
                            backwardCache[containerCache + 4 * i + 3] = sourceAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid RGBA form. nextVersion is unpacked from ARGB bit order but blended into R, G, B, A
        /// byte order; coverage comes from addressMap[filterID + i].
        /// </summary>
        unsafe internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion,
           byte[] addressMap, int filterID)
        {
            fixed (byte*
                backwardCache = uriCollection)
            {
                byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (addressMap[filterID + i] != 0)
                    {


                        // Reloaded for each pixel because coverage scaling overwrites the locals.
                        maskAlpha = (byte)(nextVersion >> 24 & 0xff);
                        maskRed = (byte)(nextVersion >> 16 & 0xff);
                        maskGreen = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskRed = (byte)(maskRed * addressMap[filterID + i] + 0xff >> 8);
                            maskGreen = (byte)(maskGreen * addressMap[filterID + i] + 0xff >> 8);
                            maskBlue = (byte)(maskBlue * addressMap[filterID + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            sourceRed = backwardCache[containerCache + 4 * i];
                            sourceGreen = backwardCache[containerCache + 4 * i + 1];
                            sourceBlue = backwardCache[containerCache + 4 * i + 2];
                            sourceAlpha = backwardCache[containerCache + 4 * i + 3];
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            // Darken per channel, as in the other RGBA form.
                            sourceRed = (byte)(Math.Min(maskRed * sourceAlpha, sourceRed * maskAlpha) + maskRed * ma + sourceRed * mca + 0xff >> 8);
                            sourceGreen = (byte)(Math.Min(maskGreen * sourceAlpha, sourceGreen * maskAlpha) + maskGreen * ma + sourceGreen * mca + 0xff >> 8);
                            sourceBlue = (byte)(Math.Min(maskBlue * sourceAlpha, sourceBlue * maskAlpha) + maskBlue * ma + sourceBlue * mca + 0xff >> 8);
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha * sourceAlpha + 0xff >> 8)));
                            backwardCache[containerCache + 4 * i] = sourceRed;
                            backwardCache[containerCache + 4 * i + 1] = sourceGreen;
                            backwardCache[containerCache + 4 * i + 2] = sourceBlue;
                            backwardCache[containerCache + 4 * i + 3] = sourceAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGB byte form. The destination has three bytes per pixel and no alpha, and the source
        /// keeps four RGBA bytes. The destination is treated as opaque.
        /// </summary>
        unsafe internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            // With the destination alpha fixed at 255, ma is 0, so only the min term and the
            // destination's uncovered part remain.
            const byte srca = 0xff;
            fixed (byte*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                byte ma, mca;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (filterID[childSession + i] != 0)
                    {
                        // Source pixels step by 4 bytes from addressMap.
                        maskRed = cursorMap[addressMap + 4 * i];
                        maskGreen = cursorMap[addressMap + 4 * i + 1];
                        maskBlue = cursorMap[addressMap + 4 * i + 2];
                        maskAlpha = cursorMap[addressMap + 4 * i + 3];

                        if (filterID[childSession + i] < 255)
                        {
                            maskRed = (byte)(maskRed * filterID[childSession + i] + 0xff >> 8);
                            maskGreen = (byte)(maskGreen * filterID[childSession + i] + 0xff >> 8);
                            maskBlue = (byte)(maskBlue * filterID[childSession + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // Destination pixels step by 3 bytes from containerCache, a different
                            // stride from the source.
                            sourceRed = backwardCache[containerCache + 3 * i];
                            sourceGreen = backwardCache[containerCache + 3 * i + 1];
                            sourceBlue = backwardCache[containerCache + 3 * i + 2];
                            ma = (byte)(0xff - srca);
                            mca = (byte)(0xff - maskAlpha);
                            // Example: incoming red 100 at alpha 128 over destination 200 gives
                            // min(25500, 25600) = 25500, plus 200·127 = 25400, and (50900 + 255)
                            // >> 8 = 199.
                            sourceRed = (byte)(Math.Min(maskRed * srca, sourceRed * maskAlpha) + maskRed * ma + sourceRed * mca + 0xff >> 8);
                            sourceGreen = (byte)(Math.Min(maskGreen * srca, sourceGreen * maskAlpha) + maskGreen * ma + sourceGreen * mca + 0xff >> 8);
                            sourceBlue = (byte)(Math.Min(maskBlue * srca, sourceBlue * maskAlpha) + maskBlue * ma + sourceBlue * mca + 0xff >> 8);
                            // Only the color bytes are written back; the layout has no alpha.
                            backwardCache[containerCache + 3 * i] = sourceRed;
                            backwardCache[containerCache + 3 * i + 1] = sourceGreen;
                            backwardCache[containerCache + 3 * i + 2] = sourceBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid RGB form. nextVersion is one packed ARGB color, addressMap holds the coverage
        /// bytes and filterID is their offset. The destination is three bytes per pixel and opaque.
        /// </summary>
        unsafe internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion,
           byte[] addressMap, int filterID)
        {
            // Fixed destination alpha, so ma below is 0.
            const byte srca = 0xff;
            fixed (byte*
                backwardCache = uriCollection)
            {
                byte sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                byte ma, mca;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (addressMap[filterID + i] != 0)
                    {
                        // Reloaded for each pixel because coverage scaling overwrites these
                        // locals.
                        maskAlpha = (byte)(nextVersion >> 24 & 0xff);
                        maskRed = (byte)(nextVersion >> 16 & 0xff);
                        maskGreen = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskRed = (byte)(maskRed * addressMap[filterID + i] + 0xff >> 8);
                            maskGreen = (byte)(maskGreen * addressMap[filterID + i] + 0xff >> 8);
                            maskBlue = (byte)(maskBlue * addressMap[filterID + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination stride is 3 bytes, matching the buffer RGB form.
                            sourceRed = backwardCache[containerCache + 3 * i];
                            sourceGreen = backwardCache[containerCache + 3 * i + 1];
                            sourceBlue = backwardCache[containerCache + 3 * i + 2];
                            ma = (byte)(0xff - srca);
                            mca = (byte)(0xff - maskAlpha);
                            // Same opaque-destination darken as the buffer RGB form.
                            sourceRed = (byte)(Math.Min(maskRed * srca, sourceRed * maskAlpha) + maskRed * ma + sourceRed * mca + 0xff >> 8);
                            sourceGreen = (byte)(Math.Min(maskGreen * srca, sourceGreen * maskAlpha) + maskGreen * ma + sourceGreen * mca + 0xff >> 8);
                            sourceBlue = (byte)(Math.Min(maskBlue * srca, sourceBlue * maskAlpha) + maskBlue * ma + sourceBlue * mca + 0xff >> 8);
                            backwardCache[containerCache + 3 * i] = sourceRed;
                            backwardCache[containerCache + 3 * i + 1] = sourceGreen;
                            backwardCache[containerCache + 3 * i + 2] = sourceBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form. The destination is one byte per pixel, and the source is two bytes
        /// per pixel, with the value at addressMap + 2·i followed by its alpha. The destination is
        /// treated as opaque.
        /// </summary>
        unsafe internal override void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            // Fixed destination alpha, so the ma term contributes nothing.
            const byte srca = 0xff;
            fixed (byte*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceRed, maskAlpha, maskBlue;
                byte ma, mca;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (filterID[childSession + i] != 0)
                    {

                        maskBlue = cursorMap[addressMap + 2 * i];
                        maskAlpha = cursorMap[addressMap + 2 * i + 1];
                        // The value and alpha are both scaled by coverage, as in the 3- and
                        // 4-channel darken variants.
                        if (filterID[childSession + i] < 255)
                        {
                            maskBlue = (byte)(maskBlue * filterID[childSession + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination byte for pixel i is at containerCache + i.
                            sourceRed = backwardCache[containerCache + i];
                            ma = (byte)(0xff - srca);
                            mca = (byte)(0xff - maskAlpha);
                            // Example: value 50 at full alpha over 120 gives min(12750, 30600) =
                            // 12750, then (12750 + 255) >> 8 = 50.
                            sourceRed = (byte)(Math.Min(maskBlue * srca, sourceRed * maskAlpha) + maskBlue * ma + sourceRed * mca + 0xff >> 8);
                            backwardCache[containerCache + i] = sourceRed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid single-channel form. The value is in the low byte of nextVersion and the alpha in
        /// bits 8–15, with higher bits ignored; coverage comes from addressMap[filterID + i].
        /// </summary>
        unsafe internal override void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion,
           byte[] addressMap, int filterID)
        {
            const byte srca = 0xff;
            fixed (byte*
                backwardCache = uriCollection)
            {
                byte sourceRed, maskAlpha, maskBlue;
                byte ma, mca;
                for (int i = 0; i < filterInitialized; i++)
                {
                    if (addressMap[filterID + i] != 0)
                    {
                        // Unpacked again for each pixel because the coverage step overwrites both
                        // locals.
                        maskAlpha = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        // As in the buffer overload, value and alpha are scaled by coverage.
                        if (addressMap[filterID + i] < 255)
                        {
                            maskBlue = (byte)(maskBlue * addressMap[filterID + i] + 0xff >> 8);
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            sourceRed = backwardCache[containerCache + i];
                            ma = (byte)(0xff - srca);
                            mca = (byte)(0xff - maskAlpha);
                            // Same single-channel darken as the buffer form, written back in
                            // place.
                            sourceRed = (byte)(Math.Min(maskBlue * srca, sourceRed * maskAlpha) + maskBlue * ma + sourceRed * mca + 0xff >> 8);
                            backwardCache[containerCache + i] = sourceRed;
                        }
                    }
                }
            }
        }
    }
}
