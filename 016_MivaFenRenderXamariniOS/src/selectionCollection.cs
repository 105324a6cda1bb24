/*
 * Blends a run of incoming pixels into a destination pixel buffer in place using the color-dodge
 * rule. Under this rule a brighter incoming channel lightens the destination and can push it to
 * full intensity. Each pixel has a coverage byte: zero skips the pixel, 255 uses the incoming
 * alpha unchanged, and any value in between scales only the incoming alpha. There are four
 * destination layouts: packed ARGB ints, RGBA bytes, RGB bytes treated as opaque, and single bytes
 * fed by value/alpha pairs. Each layout has one form that reads per-pixel colors from a buffer and
 * one that applies a single packed color. No state is kept between calls.
 */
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
    /// Holds no fields. Every override shares the same per-channel dodge test and differs only in
    /// how pixels are unpacked, located and written back.
    /// </summary>
    internal class SelectionCollection : GroupQueue
    {
        public SelectionCollection()
        {

        }

        /// <summary>
        /// Packed-int form. uriCollection is the destination and nextVersion the source, both with
        /// one int per pixel, alpha in bits 24–31 and red, green, blue below it. Pixel i reads
        /// nextVersion[addressMap + i], takes coverage from filterID[childSession + i] and writes
        /// uriCollection[containerCache + i].
        /// </summary>
        unsafe internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            // Pinned pointers are indexed without array bounds checks. So containerCache +
            // filterInitialized and addressMap + filterInitialized must stay inside their arrays.
            // The coverage array is still indexed as a normal array.
            fixed (int*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;
                // filterInitialized is the pixel count; zero or a negative count leaves the
                // destination untouched.
                for (int i = 0; i < filterInitialized; i++)
                {
                    // Zero coverage skips the pixel, so the destination keeps its old value.
                    if (filterID[childSession + i] != 0)
                    {
                        // Shift binds tighter than &, so each line isolates one byte of the packed
                        // source, from alpha in the top byte down to blue in the lowest.
                        maskAlpha = (byte)(cursorMap[addressMap + i] >> 24 & 0xff);
                        maskRed = (byte)(cursorMap[addressMap + i] >> 16 & 0xff);
                        maskGreen = (byte)(cursorMap[addressMap + i] >> 8 & 0xff);
                        maskBlue = (byte)(cursorMap[addressMap + i] & 0xff);

                        if (filterID[childSession + i] < 255)
                        {
                            // Partial coverage scales the alpha only, with (a * c + 255) >> 8 as a
                            // cheap a*c/255. For example, alpha 200 at coverage 128 gives (25600 +
                            // 255) >> 8 = 100. The color channels keep their full values.
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        // A zero alpha would change nothing, so the pixel is skipped. The skip
                        // also keeps the division by maskAlpha in the dodge branch below from ever
                        // seeing zero.
                        if (maskAlpha != 0)
                        {

                            // Destination channels are unpacked in the same ARGB bit order as the
                            // source.
                            sourceAlpha = (byte)(backwardCache[containerCache + i] >> 24 & 0xff);
                            sourceRed = (byte)(backwardCache[containerCache + i] >> 16 & 0xff);
                            sourceGreen = (byte)(backwardCache[containerCache + i] >> 8 & 0xff);
                            sourceBlue = (byte)(backwardCache[containerCache + i] & 0xff);
                            // ma is 255 minus the destination alpha and mca is 255 minus the
                            // incoming alpha. They weight the part of each color that the other
                            // side leaves uncovered.
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            // All products are ints of at most 65025. The d* values are
                            // destination color times incoming alpha, s* are incoming color times
                            // destination alpha, and ca is the product of the two alphas.
                            int dr = sourceRed * maskAlpha, dg = sourceGreen * maskAlpha, db = sourceBlue * maskAlpha, 
                                sr = maskRed * sourceAlpha, sg = maskGreen * sourceAlpha, sb = maskBlue * sourceAlpha, ca = maskAlpha * sourceAlpha;
                             
                            // When incoming plus destination color reaches ca, the channel
                            // saturates to ca plus the uncovered parts; otherwise the destination
                            // is divided by 255 − 256·color/alpha. Example: opaque red 100 under
                            // opaque incoming red 128 gives 58140 < 65025, a divisor of 255 − 128
                            // = 127, and 25500 / 127 = 200. With incoming red 200 the sum is 76500
                            // and the result is (65025 + 255) >> 8 = 255. The second branch needs
                            // maskRed < maskAlpha, which keeps the divisor at 1 or more.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskRed * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskRed << 8) / maskAlpha) + (maskRed * ma + sourceRed * mca + 0xff >> 8));
                            sourceGreen = (byte)(sg + dg >= ca ? ca + maskGreen * ma + sourceGreen * mca + 0xff >> 8 : dg / (0xff - (maskGreen << 8) / maskAlpha) + (maskGreen * ma + sourceGreen * mca + 0xff >> 8));
                            sourceBlue = (byte)(sb + db >= ca ? ca + maskBlue * ma + sourceBlue * mca + 0xff >> 8 : db / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceBlue * mca + 0xff >> 8));
                            // Alpha combines as Sa + Da − Sa·Da/255. For example, 128 and 128 give
                            // 128 + (128 − 64) = 192. If either side is 255 the result stays 255.
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha * sourceAlpha + 0xff >> 8)));
                            // Repacks in the order it was unpacked and overwrites the destination
                            // pixel in place.
                            backwardCache[containerCache + i] = (int)((sourceAlpha << 24) + (sourceRed << 16) + (sourceGreen << 8) + sourceBlue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for packed ints. nextVersion is one ARGB color applied to every pixel,
        /// addressMap is the coverage array and filterID is its start offset. Only the destination
        /// is pinned.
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
                        // The color is unpacked again for each pixel because the coverage step
                        // below overwrites maskAlpha.
                        maskAlpha = (byte)(nextVersion >> 24 & 0xff);
                        maskRed = (byte)(nextVersion >> 16 & 0xff);
                        maskGreen = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {

                            // The destination is read only after the coverage and alpha checks
                            // pass, so skipped pixels are never loaded.
                            sourceAlpha = (byte)(backwardCache[containerCache + i] >> 24 & 0xff);
                            sourceRed = (byte)(backwardCache[containerCache + i] >> 16 & 0xff);
                            sourceGreen = (byte)(backwardCache[containerCache + i] >> 8 & 0xff);
                            sourceBlue = (byte)(backwardCache[containerCache + i] & 0xff);
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha, dg = sourceGreen * maskAlpha, db = sourceBlue * maskAlpha,
                                sr = maskRed * sourceAlpha, sg = maskGreen * sourceAlpha ,sb = maskBlue * sourceAlpha,  ca = maskAlpha * sourceAlpha;

                            // Same two-branch dodge as the buffer form; the worked values there
                            // apply unchanged.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskRed * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskRed << 8) / maskAlpha) + (maskRed * ma + sourceRed * mca + 0xff >> 8));
                            sourceGreen = (byte)(sg + dg >= ca ? ca + maskGreen * ma + sourceGreen * mca + 0xff >> 8 : dg / (0xff - (maskGreen << 8) / maskAlpha) + (maskGreen * ma + sourceGreen * mca + 0xff >> 8));
                            sourceBlue = (byte)(sb + db >= ca ? ca + maskBlue * ma + sourceBlue * mca + 0xff >> 8 : db / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceBlue * mca + 0xff >> 8));
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha * sourceAlpha + 0xff >> 8)));
                            backwardCache[containerCache + i] = (int)((sourceAlpha << 24) + (sourceRed << 16) + (sourceGreen << 8) + sourceBlue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte form, four bytes per pixel in red, green, blue, alpha order. Pixel i sits at
        /// addressMap + 4·i in nextVersion and at containerCache + 4·i in uriCollection. Coverage
        /// stays one byte per pixel at filterID[childSession + i].
        /// </summary>
        unsafe internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            // Both byte buffers are pinned, so their offsets plus 4·filterInitialized must fit the
            // arrays.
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
                        maskRed = cursorMap[addressMap + 4 * i];
                        maskGreen = cursorMap[addressMap + 4 * i + 1];
                        maskBlue = cursorMap[addressMap + 4 * i + 2];
                        maskAlpha = cursorMap[addressMap + 4 * i + 3];

                        // As in the packed form, coverage scales only alpha, never the three color
                        // bytes.
                        if (filterID[childSession + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination's own alpha comes from the fourth byte, unlike the
                            // RGB form below, which fixes it at 255.
                            sourceRed = backwardCache[containerCache + 4 * i];
                            sourceGreen = backwardCache[containerCache + 4 * i + 1];
                            sourceBlue = backwardCache[containerCache + 4 * i + 2];
                            sourceAlpha = backwardCache[containerCache + 4 * i + 3];
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha, dg = sourceGreen * maskAlpha, db = sourceBlue * maskAlpha,
                                sr = maskRed * sourceAlpha, sg = maskGreen * sourceAlpha, sb = maskBlue * sourceAlpha, ca = maskAlpha * sourceAlpha;
                            
                            // The saturating test compares incoming and destination colors, each
                            // weighted by the other side's alpha, against the joint alpha ca.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskRed * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskRed << 8) / maskAlpha) + (maskRed * ma + sourceRed * mca + 0xff >> 8));
                            sourceGreen = (byte)(sg + dg >= ca ? ca + maskGreen * ma + sourceGreen * mca + 0xff >> 8 : dg / (0xff - (maskGreen << 8) / maskAlpha) + (maskGreen * ma + sourceGreen * mca + 0xff >> 8));
                            sourceBlue = (byte)(sb + db >= ca ? ca + maskBlue * ma + sourceBlue * mca + 0xff >> 8 : db / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceBlue * mca + 0xff >> 8));
                            sourceAlpha = (byte)(maskAlpha + (sourceAlpha - (maskAlpha* sourceAlpha + 0xff >> 8)));
                            // Written back in the order read, alpha last, over the same four
                            // bytes.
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
        /// Solid-color RGBA form. nextVersion is packed ARGB as in the int overloads, but it is
        /// blended into a destination stored as R, G, B, A bytes. Coverage comes from
        /// addressMap[filterID + i].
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


                        // Unpacked from ARGB bit order even though the destination bytes run red
                        // first and alpha last.
                        maskAlpha = (byte)(nextVersion >> 24 & 0xff);
                        maskRed = (byte)(nextVersion >> 16 & 0xff);
                        maskGreen = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // Destination offsets step by 4 bytes per pixel from containerCache.
                            sourceRed = backwardCache[containerCache + 4 * i];
                            sourceGreen = backwardCache[containerCache + 4 * i + 1];
                            sourceBlue = backwardCache[containerCache + 4 * i + 2];
                            sourceAlpha = backwardCache[containerCache + 4 * i + 3];
                            byte ma = (byte)(0xff - sourceAlpha);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha, dg = sourceGreen * maskAlpha, db = sourceBlue * maskAlpha,
                                sr = maskRed * sourceAlpha, sg = maskGreen * sourceAlpha, sb = maskBlue * sourceAlpha, ca = maskAlpha * sourceAlpha;
                            
                            // Same dodge arithmetic as the RGBA buffer form, with the same divisor
                            // guarantee.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskRed * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskRed << 8) / maskAlpha) + (maskRed * ma + sourceRed * mca + 0xff >> 8));
                            sourceGreen = (byte)(sg + dg >= ca ? ca + maskGreen * ma + sourceGreen * mca + 0xff >> 8 : dg / (0xff - (maskGreen << 8) / maskAlpha) + (maskGreen * ma + sourceGreen * mca + 0xff >> 8));
                            sourceBlue = (byte)(sb + db >= ca ? ca + maskBlue * ma + sourceBlue * mca + 0xff >> 8 : db / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceBlue * mca + 0xff >> 8));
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
        /// RGB byte form. The destination has three bytes per pixel and no alpha, while the source
        /// keeps four RGBA bytes per pixel. The destination is treated as fully opaque.
        /// </summary>
        unsafe internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            // The destination alpha is fixed at 255 for every pixel. This makes ma 0, so the terms
            // it weights drop out, and ca becomes maskAlpha·255.
            const byte srca = 0xff;
            fixed (byte*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (filterID[childSession + i] != 0)
                    {
                        maskRed = cursorMap[addressMap + 4 * i];
                        maskGreen = cursorMap[addressMap + 4 * i + 1];
                        maskBlue = cursorMap[addressMap + 4 * i + 2];
                        maskAlpha = cursorMap[addressMap + 4 * i + 3];

                        if (filterID[childSession + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // Destination pixels step by 3 bytes while source pixels step by 4, so
                            // the two offsets advance at different rates.
                            sourceRed = backwardCache[containerCache + 3 * i];
                            sourceGreen = backwardCache[containerCache + 3 * i + 1];
                            sourceBlue = backwardCache[containerCache + 3 * i + 2];

                            // Always 0 here, since srca is constant; it is kept so the formulas
                            // below match the alpha-carrying forms.
                            byte ma = (byte)(0xff - srca);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha, dg = sourceGreen * maskAlpha , db = sourceBlue * maskAlpha,
                                sr = maskRed * srca, sg = maskGreen * srca, sb = maskBlue * srca, ca = maskAlpha * srca;

                            // With an opaque destination, an opaque incoming pixel saturates a
                            // channel to 255 whenever incoming plus destination color reaches 255.
                            // For example, 128 over 127 gives (65025 + 0 + 255) >> 8 = 255.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskRed * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskRed << 8) / maskAlpha) + (maskRed * ma + sourceRed * mca + 0xff >> 8));
                            sourceGreen = (byte)(sg + dg >= ca ? ca + maskGreen * ma + sourceGreen * mca + 0xff >> 8 : dg / (0xff - (maskGreen << 8)/ maskAlpha) + (maskGreen * ma + sourceGreen * mca + 0xff >> 8));
                            sourceBlue = (byte)(sb + db >= ca ? ca + maskBlue * ma + sourceBlue * mca + 0xff >> 8 : db / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceBlue * mca + 0xff >> 8));
                            // Only the three color bytes are written back; there is no alpha byte
                            // to update.
                            backwardCache[containerCache + 3 * i] = sourceRed;
                            backwardCache[containerCache + 3 * i + 1] = sourceGreen;
                            backwardCache[containerCache + 3 * i + 2] = sourceBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color RGB form. nextVersion is one packed ARGB color, addressMap holds the
        /// coverage bytes and filterID is their offset. The destination is three bytes per pixel
        /// and opaque.
        /// </summary>
        unsafe internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion,
           byte[] addressMap, int filterID)
        {
            const byte srca = 0xff;
            fixed (byte*
            backwardCache = uriCollection)
            {
                byte sourceRed, sourceGreen, sourceBlue, maskAlpha, maskRed, maskGreen, maskBlue;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (addressMap[filterID + i] != 0)
                    {
                        // Unpacked again for each pixel because coverage scaling overwrites
                        // maskAlpha.
                        maskAlpha = (byte)(nextVersion >> 24 & 0xff);
                        maskRed = (byte)(nextVersion >> 16 & 0xff);
                        maskGreen = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination is read at containerCache + 3·i, matching its
                            // three-byte stride.
                            sourceRed = backwardCache[containerCache + 3 * i];
                            sourceGreen = backwardCache[containerCache + 3 * i + 1];
                            sourceBlue = backwardCache[containerCache + 3 * i + 2];
                            byte ma = (byte)(0xff - srca);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha, dg = sourceGreen * maskAlpha, db = sourceBlue * maskAlpha, 
                                sr = maskRed * srca, sg = maskGreen* srca, sb = maskBlue* srca, ca = maskAlpha* srca;

                            // Same opaque-destination dodge as the buffer RGB form.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskRed * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskRed << 8) / maskAlpha) + (maskRed * ma + sourceRed * mca + 0xff >> 8));
                            sourceGreen = (byte)(sg + dg >= ca ? ca + maskGreen * ma + sourceGreen * mca + 0xff >> 8 : dg / (0xff - (maskGreen << 8) / maskAlpha) + (maskGreen * ma + sourceGreen * mca + 0xff >> 8));
                            sourceBlue = (byte)(sb + db >= ca ? ca + maskBlue * ma + sourceBlue * mca + 0xff >> 8 : db / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceBlue * mca + 0xff >> 8));
                            backwardCache[containerCache + 3 * i] = sourceRed;
                            backwardCache[containerCache + 3 * i + 1] = sourceGreen;
                            backwardCache[containerCache + 3 * i + 2] = sourceBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form. The destination holds one byte per pixel, while the source holds
        /// two bytes per pixel: a value followed by its alpha. The destination is treated as
        /// opaque, like the RGB form.
        /// </summary>
        unsafe internal override void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion,
           int addressMap, byte[] filterID, int childSession)
        {
            // Fixed destination alpha, as in the RGB form, so ma is 0.
            const byte srca = 0xff;
            fixed (byte*
            cursorMap = nextVersion,
            backwardCache = uriCollection)
            {
                byte sourceRed, maskAlpha, maskBlue;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (filterID[childSession + i] != 0)
                    {

                        // Source pair i starts at addressMap + 2·i, with the value first and its
                        // alpha second.
                        maskBlue = cursorMap[addressMap + 2 * i];
                        maskAlpha = cursorMap[addressMap + 2 * i + 1];
                        if (filterID[childSession + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * filterID[childSession + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination advances one byte per pixel from containerCache.
                            sourceRed = backwardCache[containerCache + i];
                            byte ma = (byte)(0xff - srca);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha,
                                sr = maskBlue * srca, ca = maskAlpha * srca;

                            // Example: value 128 at full alpha over destination 100 gives 32640 +
                            // 25500 < 65025, a divisor of 127 and 25500 / 127 = 200.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskBlue * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceRed * mca + 0xff >> 8));
                            backwardCache[containerCache + i] = sourceRed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid single-channel form. nextVersion carries the value in its low byte and the alpha
        /// in bits 8–15; higher bits are ignored. Coverage comes from addressMap[filterID + i].
        /// </summary>
        unsafe internal override void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion,
           byte[] addressMap, int filterID)
        {
            const byte srca = 0xff;
            fixed (byte*
                backwardCache = uriCollection)
            {
                byte sourceRed, maskAlpha, maskBlue;

                for (int i = 0; i < filterInitialized; i++)
                {
                    if (addressMap[filterID + i] != 0)
                    {
                        // Only the two low bytes of the packed color are read.
                        maskAlpha = (byte)(nextVersion >> 8 & 0xff);
                        maskBlue = (byte)(nextVersion & 0xff);
                        if (addressMap[filterID + i] < 255)
                        {
                            maskAlpha = (byte)(maskAlpha * addressMap[filterID + i] + 0xff >> 8);
                        }
                        if (maskAlpha != 0)
                        {
                            // The destination is one byte per pixel, so it is indexed directly by
                            // containerCache + i.
                            sourceRed = backwardCache[containerCache + i];
                            byte ma = (byte)(0xff - srca);
                            byte mca = (byte)(0xff - maskAlpha);
                            int dr = sourceRed * maskAlpha, 
                                sr = maskBlue * srca, ca = maskAlpha * srca;

                            // Same single-channel dodge as the buffer form, written back in place.
                            sourceRed = (byte)(sr + dr >= ca ? ca + maskBlue * ma + sourceRed * mca + 0xff >> 8 : dr / (0xff - (maskBlue << 8) / maskAlpha) + (maskBlue * ma + sourceRed * mca + 0xff >> 8));
                            backwardCache[containerCache + i] = sourceRed;
                        }
                    }
                }
            }
        }
    }
}
