/*
 * Blends brush colors into pixel buffers in place, pixel by pixel, under an 8-bit coverage mask,
 * for five destination layouts: packed 32-bit ints, four-byte blue-green-red-alpha, three-byte
 * opaque blue-green-red, one-byte opaque value, and two-byte value-plus-alpha. Each layout has two
 * overloads: one reads a brush buffer with one pixel per destination pixel, and one uses a single
 * packed brush color for every pixel. Every method follows the same path. It skips pixels whose
 * mask is zero, scales the brush alpha by the mask, and skips again if that leaves zero. It then
 * premultiplies both sides and, per channel, keeps the larger cross-weighted product plus each
 * side's uncovered share. Where the destination stores alpha, it composes a new alpha and divides
 * it back out of the channels. No state is shared between calls, so they can run in any order.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Derives from FileSettings and overrides its blend entry points; it declares no fields, so an
    /// instance carries nothing from one call to the next.
    /// </summary>
    class PaneCollection : FileSettings
    {
        public PaneCollection() : base()
        {

        }

        /// <summary>
        /// Blends packed-int brush pixels into packed-int destination pixels for lastCategory
        /// pixels. syncObjectInstance from containerInitialized is both read and written,
        /// previousHandler from wrapperAvailable gives one brush pixel per destination pixel, and
        /// captionSet from categoryMap gives one mask byte per pixel. With lastCategory zero or
        /// negative nothing is touched; each array must hold lastCategory entries past its offset
        /// or indexing throws.
        /// </summary>
        internal override void OpenOutline(int[] syncObjectInstance, int containerInitialized, int lastCategory, int[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            // unchecked makes every (byte) cast below keep the low eight bits instead of throwing,
            // even when the project builds with overflow checking on.
            unchecked
            {
                byte sourceAlpha;
                byte sourceBlue;
                byte sourceGreen;
                byte sourceRed;
                byte temporarySourceBlue;
                byte temporarySourceGreen;
                byte temporarySourceRed;
                byte temporaryBlue;
                byte temporaryGreen;
                byte temporaryRed;
                byte temporaryBrushAlpha;
                byte temporaryBrushBlue;
                byte temporaryBrushGreen;
                byte temporaryBrushRed;

                // Index i advances the destination, the brush and the mask by one entry each,
                // since every pixel here is a single int.
                for (int i = 0; i < lastCategory; i++)
                {
                    // A mask byte of zero leaves the destination pixel exactly as it was, and the
                    // brush pixel is not even read.
                    if (captionSet[categoryMap + i] != 0)
                    {
                        // Alpha is taken from bits 24 to 31; the next byte down is read as blue,
                        // then green, with red in the low byte.
                        temporaryBrushAlpha = (byte)((previousHandler[wrapperAvailable + i] >> 24) & 0xFF);
                        temporaryBrushBlue = (byte)((previousHandler[wrapperAvailable + i] >> 16) & 0xFF);
                        temporaryBrushGreen = (byte)((previousHandler[wrapperAvailable + i] >> 8) & 0xFF);
                        temporaryBrushRed = (byte)(previousHandler[wrapperAvailable + i] & 0xFF);

                        // A full mask of 255 keeps the brush alpha unchanged; lower values scale
                        // it by mask/256, rounding up. For example, alpha 200 with mask 128 gives
                        // (200*128+255)>>8 = 100.
                        if (captionSet[categoryMap + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * captionSet[categoryMap + i]) + 0xFF) >> 8);
                        }

                        // If the scaled brush alpha is zero the brush adds nothing, so the pixel
                        // is skipped; this also keeps the composed alpha further down from being
                        // zero.
                        if (temporaryBrushAlpha != 0x00)
                        {
                            // Premultiplies the brush channels by its mask-scaled alpha. For
                            // example, red 200 at alpha 128 gives (25600+255)>>8 = 100.
                            temporaryRed = (byte)(((temporaryBrushRed * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryGreen = (byte)(((temporaryBrushGreen * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryBlue = (byte)(((temporaryBrushBlue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // Unpacks the current destination pixel using the same bit layout as
                            // the brush.
                            sourceAlpha = (byte)((syncObjectInstance[containerInitialized + i] >> 24) & 0xFF);
                            sourceBlue = (byte)((syncObjectInstance[containerInitialized + i] >> 16) & 0xFF);
                            sourceGreen = (byte)((syncObjectInstance[containerInitialized + i] >> 8) & 0xFF);
                            sourceRed = (byte)(syncObjectInstance[containerInitialized + i] & 0xFF);

                            // Premultiplies the destination channels by the destination alpha so
                            // both sides are on the same scale before they are mixed.
                            temporarySourceBlue = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceGreen = (byte)(((sourceGreen * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceRed = (byte)(((sourceRed * sourceAlpha) + 0xFF) >> 8);

                            // sumAlpha is the share of the destination left uncovered (255 minus
                            // its alpha), and differenceBrushAlpha is the share the brush leaves
                            // uncovered.
                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            // For each channel this takes the larger of brush times destination
                            // alpha and destination times brush alpha. It adds the brush weighted
                            // by the destination's uncovered share and the destination weighted by
                            // the brush's uncovered share, then divides by 256. This is the
                            // lighten blend in premultiplied form. For example, with both sides
                            // opaque, brush 100 over destination 50 gives max(25500, 12750) =
                            // 25500 with the other terms zero, and (25500+255)>>8 = 100, so the
                            // lighter value wins.
                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporarySourceBlue * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporarySourceBlue * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceGreen = (byte)((Math.Max(temporaryGreen * sourceAlpha, temporarySourceGreen * temporaryBrushAlpha) + (temporaryGreen * sumAlpha) + (temporarySourceGreen * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceRed = (byte)((Math.Max(temporaryRed * sourceAlpha, temporarySourceRed * temporaryBrushAlpha) + (temporaryRed * sumAlpha) + (temporarySourceRed * differenceBrushAlpha) + 0xFF) >> 8);

                            // Composes the new alpha as brush alpha plus destination alpha minus
                            // their product over 256. Since the brush alpha is nonzero, the result
                            // is at least 1: with destination alpha zero the product term is zero,
                            // and otherwise the result is at least the destination alpha. So the
                            // divisions below never divide by zero. For example, 128 over 128
                            // gives 256 - 64 = 192.
                            sourceAlpha = (byte)(temporaryBrushAlpha + sourceAlpha - (((temporaryBrushAlpha * sourceAlpha) + 0xFF) >> 8));
                            // Turns the premultiplied channels back into straight color by scaling
                            // by 255/alpha, capped at 255 so that rounding cannot push a channel
                            // past a byte.
                            sourceBlue = (byte)Math.Min(255, sourceBlue * 255 / sourceAlpha);
                            sourceGreen = (byte)Math.Min(255, sourceGreen * 255 / sourceAlpha);
                            sourceRed = (byte)Math.Min(255, sourceRed * 255 / sourceAlpha);

                            // Repacks in the same layout it was read from, with alpha in the top
                            // byte; an alpha of 128 or more sets the sign bit of the int.
                            syncObjectInstance[containerInitialized + i] = (sourceAlpha << 24) | (sourceBlue << 16) | (sourceGreen << 8) | sourceRed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same blend as the overload above, but with one packed brush color,
        /// previousHandler, for every pixel. Here wrapperAvailable is the mask array and captionSet
        /// its offset, so these parameter roles differ from the seven-argument overloads.
        /// </summary>
        internal override void OpenOutline(int[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            unchecked
            {
                byte sourceAlpha;
                byte sourceBlue;
                byte sourceGreen;
                byte sourceRed;
                byte temporarySourceBlue;
                byte temporarySourceGreen;
                byte temporarySourceRed;
                byte temporaryBlue;
                byte temporaryGreen;
                byte temporaryRed;
                byte temporaryBrushAlpha;

                // The brush color channels are the same for every pixel, so they are unpacked once
                // before the loop.
                byte temporaryBrushBlue = (byte)((previousHandler >> 16) & 0xFF);
                byte temporaryBrushGreen = (byte)((previousHandler >> 8) & 0xFF);
                byte temporaryBrushRed = (byte)(previousHandler & 0xFF);

                for (int i = 0; i < lastCategory; i++)
                {
                    if (wrapperAvailable[captionSet + i] != 0)
                    {
                        // The brush alpha is re-read from previousHandler on each pixel because
                        // the mask scaling below overwrites it.
                        temporaryBrushAlpha = (byte)((previousHandler >> 24) & 0xFF);

                        // Same mask rule as the buffer overload: 255 keeps the alpha, lower values
                        // scale it by mask/256.
                        if (wrapperAvailable[captionSet + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * wrapperAvailable[captionSet + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryRed = (byte)(((temporaryBrushRed * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryGreen = (byte)(((temporaryBrushGreen * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryBlue = (byte)(((temporaryBrushBlue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // The destination is still a packed int, so it is unpacked exactly as
                            // in the buffer overload.
                            sourceAlpha = (byte)((syncObjectInstance[containerInitialized + i] >> 24) & 0xFF);
                            sourceBlue = (byte)((syncObjectInstance[containerInitialized + i] >> 16) & 0xFF);
                            sourceGreen = (byte)((syncObjectInstance[containerInitialized + i] >> 8) & 0xFF);
                            sourceRed = (byte)(syncObjectInstance[containerInitialized + i] & 0xFF);

                            temporarySourceBlue = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceGreen = (byte)(((sourceGreen * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceRed = (byte)(((sourceRed * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporarySourceBlue * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporarySourceBlue * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceGreen = (byte)((Math.Max(temporaryGreen * sourceAlpha, temporarySourceGreen * temporaryBrushAlpha) + (temporaryGreen * sumAlpha) + (temporarySourceGreen * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceRed = (byte)((Math.Max(temporaryRed * sourceAlpha, temporarySourceRed * temporaryBrushAlpha) + (temporaryRed * sumAlpha) + (temporarySourceRed * differenceBrushAlpha) + 0xFF) >> 8);

                            // Alpha composition and unpremultiplying match the first overload, so
                            // sourceAlpha is at least 1 whenever these lines run.
                            sourceAlpha = (byte)(temporaryBrushAlpha + sourceAlpha - (((temporaryBrushAlpha * sourceAlpha) + 0xFF) >> 8));
                            sourceBlue = (byte)Math.Min(255, sourceBlue * 255 / sourceAlpha);
                            sourceGreen = (byte)Math.Min(255, sourceGreen * 255 / sourceAlpha);
                            sourceRed = (byte)Math.Min(255, sourceRed * 255 / sourceAlpha);

                            syncObjectInstance[containerInitialized + i] = (sourceAlpha << 24) | (sourceBlue << 16) | (sourceGreen << 8) | sourceRed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the first overload. Each pixel is four bytes in blue, green, red,
        /// alpha order, so pixel i starts at offset + 4*i in both syncObjectInstance and
        /// previousHandler, while the mask advances one byte per pixel.
        /// </summary>
        internal override void OpenOutline(byte[] syncObjectInstance, int containerInitialized, int lastCategory, byte[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            unchecked
            {
                byte sourceAlpha;
                byte sourceBlue;
                byte sourceGreen;
                byte sourceRed;
                byte temporarySourceBlue;
                byte temporarySourceGreen;
                byte temporarySourceRed;
                byte temporaryBlue;
                byte temporaryGreen;
                byte temporaryRed;
                byte temporaryBrushAlpha;
                byte temporaryBrushBlue;
                byte temporaryBrushGreen;
                byte temporaryBrushRed;

                for (int i = 0; i < lastCategory; i++)
                {
                    if (captionSet[categoryMap + i] != 0)
                    {
                        // Reads the brush pixel's four bytes; alpha is the fourth byte, not the
                        // first.
                        temporaryBrushBlue = previousHandler[wrapperAvailable + (4 * i)];
                        temporaryBrushGreen = previousHandler[wrapperAvailable + (4 * i) + 1];
                        temporaryBrushRed = previousHandler[wrapperAvailable + (4 * i) + 2];
                        temporaryBrushAlpha = previousHandler[wrapperAvailable + (4 * i) + 3];

                        if (captionSet[categoryMap + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * captionSet[categoryMap + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryRed = (byte)(((temporaryBrushRed * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryGreen = (byte)(((temporaryBrushGreen * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryBlue = (byte)(((temporaryBrushBlue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // The destination uses the same blue, green, red, alpha byte order and
                            // is written back to the same four positions below.
                            sourceBlue = syncObjectInstance[containerInitialized + (4 * i)];
                            sourceGreen = syncObjectInstance[containerInitialized + (4 * i) + 1];
                            sourceRed = syncObjectInstance[containerInitialized + (4 * i) + 2];
                            sourceAlpha = syncObjectInstance[containerInitialized + (4 * i) + 3];

                            temporarySourceBlue = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceGreen = (byte)(((sourceGreen * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceRed = (byte)(((sourceRed * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporarySourceBlue * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporarySourceBlue * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceGreen = (byte)((Math.Max(temporaryGreen * sourceAlpha, temporarySourceGreen * temporaryBrushAlpha) + (temporaryGreen * sumAlpha) + (temporarySourceGreen * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceRed = (byte)((Math.Max(temporaryRed * sourceAlpha, temporarySourceRed * temporaryBrushAlpha) + (temporaryRed * sumAlpha) + (temporarySourceRed * differenceBrushAlpha) + 0xFF) >> 8);

                            // New alpha and straight color are computed as in the packed-int
                            // overloads; a nonzero brush alpha keeps sourceAlpha at least 1 for
                            // the divisions.
                            sourceAlpha = (byte)(temporaryBrushAlpha + sourceAlpha - (((temporaryBrushAlpha * sourceAlpha) + 0xFF) >> 8));
                            sourceBlue = (byte)Math.Min(255, sourceBlue * 255 / sourceAlpha);
                            sourceGreen = (byte)Math.Min(255, sourceGreen * 255 / sourceAlpha);
                            sourceRed = (byte)Math.Min(255, sourceRed * 255 / sourceAlpha);

                            // Writes all four bytes back, alpha last, matching the order they were
                            // read in.
                            syncObjectInstance[containerInitialized + (4 * i)] = sourceBlue;
                            syncObjectInstance[containerInitialized + (4 * i) + 1] = sourceGreen;
                            syncObjectInstance[containerInitialized + (4 * i) + 2] = sourceRed;
                            syncObjectInstance[containerInitialized + (4 * i) + 3] = sourceAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form for four-byte destination pixels. The brush is still a packed int
        /// (alpha in the high byte, then blue, green, red), while wrapperAvailable is the mask
        /// array and captionSet the mask offset.
        /// </summary>
        internal override void OpenOutline(byte[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            unchecked
            {
                byte sourceAlpha;
                byte sourceBlue;
                byte sourceGreen;
                byte sourceRed;
                byte temporarySourceBlue;
                byte temporarySourceGreen;
                byte temporarySourceRed;
                byte temporaryBlue;
                byte temporaryGreen;
                byte temporaryRed;
                byte temporaryBrushAlpha;


                // Brush channels are unpacked once, since one color serves every pixel.
                byte temporaryBrushBlue = (byte)((previousHandler >> 16) & 0xFF);
                byte temporaryBrushGreen = (byte)((previousHandler >> 8) & 0xFF);
                byte temporaryBrushRed = (byte)(previousHandler & 0xFF);

                for (int i = 0; i < lastCategory; i++)
                {
                    if (wrapperAvailable[captionSet + i] != 0)
                    {
                        // Brush alpha is restored each pixel before the mask scales it again.
                        temporaryBrushAlpha = (byte)((previousHandler >> 24) & 0xFF);

                        if (wrapperAvailable[captionSet + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * wrapperAvailable[captionSet + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryRed = (byte)(((temporaryBrushRed * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryGreen = (byte)(((temporaryBrushGreen * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryBlue = (byte)(((temporaryBrushBlue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // Destination pixel i occupies four bytes starting at
                            // containerInitialized + 4*i, in blue, green, red, alpha order.
                            sourceBlue = syncObjectInstance[containerInitialized + (4 * i)];
                            sourceGreen = syncObjectInstance[containerInitialized + (4 * i) + 1];
                            sourceRed = syncObjectInstance[containerInitialized + (4 * i) + 2];
                            sourceAlpha = syncObjectInstance[containerInitialized + (4 * i) + 3];

                            temporarySourceBlue = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceGreen = (byte)(((sourceGreen * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceRed = (byte)(((sourceRed * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporarySourceBlue * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporarySourceBlue * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceGreen = (byte)((Math.Max(temporaryGreen * sourceAlpha, temporarySourceGreen * temporaryBrushAlpha) + (temporaryGreen * sumAlpha) + (temporarySourceGreen * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceRed = (byte)((Math.Max(temporaryRed * sourceAlpha, temporarySourceRed * temporaryBrushAlpha) + (temporaryRed * sumAlpha) + (temporarySourceRed * differenceBrushAlpha) + 0xFF) >> 8);

                            sourceAlpha = (byte)(temporaryBrushAlpha + sourceAlpha - (((temporaryBrushAlpha * sourceAlpha) + 0xFF) >> 8));
                            sourceBlue = (byte)Math.Min(255, sourceBlue * 255 / sourceAlpha);
                            sourceGreen = (byte)Math.Min(255, sourceGreen * 255 / sourceAlpha);
                            sourceRed = (byte)Math.Min(255, sourceRed * 255 / sourceAlpha);

                            syncObjectInstance[containerInitialized + (4 * i)] = sourceBlue;
                            syncObjectInstance[containerInitialized + (4 * i) + 1] = sourceGreen;
                            syncObjectInstance[containerInitialized + (4 * i) + 2] = sourceRed;
                            syncObjectInstance[containerInitialized + (4 * i) + 3] = sourceAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte brush pixels into a three-byte blue, green, red destination that stores
        /// no alpha, so the destination is treated as fully opaque. Destination pixel i is at
        /// containerInitialized + 3*i, but brush pixel i is at wrapperAvailable + 4*i.
        /// </summary>
        internal override void NavigateMethod(byte[] syncObjectInstance, int containerInitialized, int lastCategory, byte[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            // With the destination alpha fixed at 255, sumAlpha is zero. Premultiplying the
            // destination also returns each channel unchanged; for example, (200*255+255)>>8 =
            // 200.
            const byte sourceAlpha = 0xFF;

            unchecked
            {
                byte sourceBlue;
                byte sourceGreen;
                byte sourceRed;
                byte temporarySourceBlue;
                byte temporarySourceGreen;
                byte temporarySourceRed;
                byte temporaryBlue;
                byte temporaryGreen;
                byte temporaryRed;
                byte temporaryBrushAlpha;
                byte temporaryBrushBlue;
                byte temporaryBrushGreen;
                byte temporaryBrushRed;

                for (int i = 0; i < lastCategory; i++)
                {
                    if (captionSet[categoryMap + i] != 0)
                    {
                        temporaryBrushBlue = previousHandler[wrapperAvailable + (4 * i)];
                        temporaryBrushGreen = previousHandler[wrapperAvailable + (4 * i) + 1];
                        temporaryBrushRed = previousHandler[wrapperAvailable + (4 * i) + 2];
                        temporaryBrushAlpha = previousHandler[wrapperAvailable + (4 * i) + 3];

                        if (captionSet[categoryMap + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * captionSet[categoryMap + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryRed = (byte)(((temporaryBrushRed * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryGreen = (byte)(((temporaryBrushGreen * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryBlue = (byte)(((temporaryBrushBlue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // Reads three destination bytes per pixel; the stride is 3 here,
                            // against 4 for the brush.
                            sourceBlue = syncObjectInstance[containerInitialized + (3 * i)];
                            sourceGreen = syncObjectInstance[containerInitialized + (3 * i) + 1];
                            sourceRed = syncObjectInstance[containerInitialized + (3 * i) + 2];

                            temporarySourceBlue = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceGreen = (byte)(((sourceGreen * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceRed = (byte)(((sourceRed * sourceAlpha) + 0xFF) >> 8);

                            // sumAlpha is always zero in this method, so the terms weighted by it
                            // drop out of the blend.
                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            // With an opaque destination, each channel reduces to (max(brush*255,
                            // destination*brushAlpha) + destination*(255-brushAlpha) + 255)>>8.
                            // For example, brush 100 at alpha 128 (premultiplied to 50) over
                            // destination 80 gives max(12750, 10240) = 12750, plus 80*127 = 10160,
                            // and (22910+255)>>8 = 90.
                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporarySourceBlue * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporarySourceBlue * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceGreen = (byte)((Math.Max(temporaryGreen * sourceAlpha, temporarySourceGreen * temporaryBrushAlpha) + (temporaryGreen * sumAlpha) + (temporarySourceGreen * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceRed = (byte)((Math.Max(temporaryRed * sourceAlpha, temporarySourceRed * temporaryBrushAlpha) + (temporaryRed * sumAlpha) + (temporarySourceRed * differenceBrushAlpha) + 0xFF) >> 8);

                            // Only the three color bytes are written. The destination stays
                            // opaque, so no alpha is composed and no unpremultiply step is needed.
                            syncObjectInstance[containerInitialized + (3 * i)] = sourceBlue;
                            syncObjectInstance[containerInitialized + (3 * i) + 1] = sourceGreen;
                            syncObjectInstance[containerInitialized + (3 * i) + 2] = sourceRed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed color over a three-byte opaque destination; as in the other single-color
        /// overloads, wrapperAvailable holds the mask and captionSet its offset.
        /// </summary>
        internal override void NavigateMethod(byte[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            const byte sourceAlpha = 0xFF;

            unchecked
            {
                byte sourceBlue;
                byte sourceGreen;
                byte sourceRed;
                byte temporarySourceBlue;
                byte temporarySourceGreen;
                byte temporarySourceRed;
                byte temporaryBlue;
                byte temporaryGreen;
                byte temporaryRed;
                byte temporaryBrushAlpha;


                // The brush color is unpacked once outside the loop; only its alpha changes per
                // pixel, through the mask.
                byte temporaryBrushBlue = (byte)((previousHandler >> 16) & 0xFF);
                byte temporaryBrushGreen = (byte)((previousHandler >> 8) & 0xFF);
                byte temporaryBrushRed = (byte)(previousHandler & 0xFF);

                for (int i = 0; i < lastCategory; i++)
                {
                    if (wrapperAvailable[captionSet + i] != 0)
                    {
                        // Re-read each pixel because the mask scaling below replaces the value.
                        temporaryBrushAlpha = (byte)((previousHandler >> 24) & 0xFF);

                        if (wrapperAvailable[captionSet + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * wrapperAvailable[captionSet + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryRed = (byte)(((temporaryBrushRed * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryGreen = (byte)(((temporaryBrushGreen * temporaryBrushAlpha) + 0xFF) >> 8);
                            temporaryBlue = (byte)(((temporaryBrushBlue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // Destination stride is three bytes per pixel, since no alpha byte is
                            // stored.
                            sourceBlue = syncObjectInstance[containerInitialized + (3 * i)];
                            sourceGreen = syncObjectInstance[containerInitialized + (3 * i) + 1];
                            sourceRed = syncObjectInstance[containerInitialized + (3 * i) + 2];

                            temporarySourceBlue = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceGreen = (byte)(((sourceGreen * sourceAlpha) + 0xFF) >> 8);
                            temporarySourceRed = (byte)(((sourceRed * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporarySourceBlue * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporarySourceBlue * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceGreen = (byte)((Math.Max(temporaryGreen * sourceAlpha, temporarySourceGreen * temporaryBrushAlpha) + (temporaryGreen * sumAlpha) + (temporarySourceGreen * differenceBrushAlpha) + 0xFF) >> 8);
                            sourceRed = (byte)((Math.Max(temporaryRed * sourceAlpha, temporarySourceRed * temporaryBrushAlpha) + (temporaryRed * sumAlpha) + (temporarySourceRed * differenceBrushAlpha) + 0xFF) >> 8);

                            syncObjectInstance[containerInitialized + (3 * i)] = sourceBlue;
                            syncObjectInstance[containerInitialized + (3 * i) + 1] = sourceGreen;
                            syncObjectInstance[containerInitialized + (3 * i) + 2] = sourceRed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte brush pixels (a value, then an alpha) into a destination of one byte per
        /// pixel with no alpha, which is treated as opaque. Destination pixel i is at
        /// containerInitialized + i, and brush pixel i is at wrapperAvailable + 2*i.
        /// </summary>
        internal override void FindTeltanex(byte[] syncObjectInstance, int containerInitialized, int lastCategory, byte[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            const byte sourceAlpha = 0xFF;

            unchecked
            {
                byte sourceBlue;
                byte temporaryAlpha;
                byte temporaryBlue;
                byte temporaryBrushAlpha;
                byte temporaryBrushValue;

                for (int i = 0; i < lastCategory; i++)
                {
                    if (captionSet[categoryMap + i] != 0)
                    {
                        // Value byte first, alpha byte second.
                        temporaryBrushValue = previousHandler[wrapperAvailable + (2 * i)];
                        temporaryBrushAlpha = previousHandler[wrapperAvailable + (2 * i) + 1];

                        if (captionSet[categoryMap + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * captionSet[categoryMap + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            // temporaryBlue holds the premultiplied brush value. In spite of its
                            // name, temporaryAlpha holds the destination value premultiplied by
                            // the constant 255, which leaves it unchanged.
                            temporaryBlue = (byte)(((temporaryBrushValue * temporaryBrushAlpha) + 0xFF) >> 8);
                            sourceBlue = syncObjectInstance[containerInitialized + i];
                            temporaryAlpha = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);

                            // sumAlpha is zero because sourceAlpha is constant, so the
                            // brush-weighted remainder term vanishes.
                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            // Same one-channel reduction as the three-byte opaque methods: the
                            // larger cross product, plus the destination weighted by what the
                            // brush leaves uncovered, divided by 256.
                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporaryAlpha * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporaryAlpha * differenceBrushAlpha) + 0xFF) >> 8);

                            // Only the single value byte is stored; there is no destination alpha
                            // to update.
                            syncObjectInstance[containerInitialized + i] = sourceBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form for one-byte destinations. previousHandler carries the value in its
        /// low byte and the alpha in bits 8 to 15, and wrapperAvailable and captionSet give the
        /// mask and its offset.
        /// </summary>
        internal override void FindTeltanex(byte[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            const byte sourceAlpha = 0xFF;

            unchecked
            {
                byte sourceBlue;
                byte temporaryAlpha;
                byte temporaryBlue;
                byte temporaryBrushAlpha;

                // The brush value is taken once from the low byte, since it is the same for every
                // pixel.
                byte temporaryBrushValue = (byte)(previousHandler & 0xFF);

                for (int i = 0; i < lastCategory; i++)
                {
                    if (wrapperAvailable[captionSet + i] != 0)
                    {
                        // Here alpha comes from bits 8 to 15 rather than the top byte used by the
                        // color overloads. It is re-read each pixel because the mask scaling
                        // overwrites it.
                        temporaryBrushAlpha = (byte)((previousHandler >> 8) & 0xFF);

                        if (wrapperAvailable[captionSet + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * wrapperAvailable[captionSet + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryBlue = (byte)(((temporaryBrushValue * temporaryBrushAlpha) + 0xFF) >> 8);
                            sourceBlue = syncObjectInstance[containerInitialized + i];
                            temporaryAlpha = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporaryAlpha * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporaryAlpha * differenceBrushAlpha) + 0xFF) >> 8);

                            syncObjectInstance[containerInitialized + i] = sourceBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte value-plus-alpha brush pixels into a destination that also stores value
        /// and alpha in two bytes. Unlike the opaque one-byte methods, it composes a new alpha and
        /// unpremultiplies; both buffers advance two bytes per pixel.
        /// </summary>
        internal override void Rebuild(byte[] syncObjectInstance, int containerInitialized, int lastCategory, byte[] previousHandler, int wrapperAvailable, byte[] captionSet, int categoryMap)
        {
            unchecked
            {
                byte sourceAlpha;
                byte sourceBlue;
                byte temporaryAlpha;
                byte temporaryBlue;
                byte temporaryBrushAlpha;
                byte temporaryBrushValue;

                for (int i = 0; i < lastCategory; i++)
                {
                    if (captionSet[categoryMap + i] != 0)
                    {
                        temporaryBrushValue = previousHandler[wrapperAvailable + (2 * i)];
                        temporaryBrushAlpha = previousHandler[wrapperAvailable + (2 * i) + 1];

                        // Same mask rule as the other methods, written with 255 in decimal.
                        if (captionSet[categoryMap + i] < 255)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * captionSet[categoryMap + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryBlue = (byte)(((temporaryBrushValue * temporaryBrushAlpha) + 0xFF) >> 8);

                            // The destination pixel is read as value then alpha, the same layout
                            // as the brush.
                            sourceBlue = syncObjectInstance[containerInitialized + (2 * i)];
                            sourceAlpha = syncObjectInstance[containerInitialized + (2 * i) + 1];

                            // temporaryAlpha is the destination value premultiplied by the
                            // destination alpha.
                            temporaryAlpha = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            // One-channel version of the premultiplied blend, here with sumAlpha
                            // live because the destination alpha is read, not fixed.
                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporaryAlpha * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporaryAlpha * differenceBrushAlpha) + 0xFF) >> 8);

                            // Composes alpha as in the color methods. Because the brush alpha is
                            // nonzero, the result is at least 1 and the division below is defined.
                            // For example, brush 255 over destination 0 gives 255 + 0 - 0 = 255.
                            sourceAlpha = (byte)(temporaryBrushAlpha + sourceAlpha - (((temporaryBrushAlpha * sourceAlpha) + 0xFF) >> 8));
                            // Returns the value to straight form, capped at 255.
                            sourceBlue = (byte)Math.Min(255, sourceBlue * 255 / sourceAlpha);

                            // Writes value and alpha back to the two bytes they were read from.
                            syncObjectInstance[containerInitialized + (2 * i)] = sourceBlue;
                            syncObjectInstance[containerInitialized + (2 * i) + 1] = sourceAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form for two-byte destinations: the value is in the low byte of
        /// previousHandler, the alpha in bits 8 to 15, and the mask in wrapperAvailable from
        /// captionSet.
        /// </summary>
        internal override void Rebuild(byte[] syncObjectInstance, int containerInitialized, int lastCategory, int previousHandler, byte[] wrapperAvailable, int captionSet)
        {
            unchecked
            {
                byte sourceAlpha;
                byte sourceBlue;
                byte temporaryAlpha;
                byte temporaryBlue;
                byte temporaryBrushAlpha;

                // The brush value is fixed for the whole call, so it is extracted once.
                byte temporaryBrushValue = (byte)(previousHandler & 0xFF);

                for (int i = 0; i < lastCategory; i++)
                {
                    if (wrapperAvailable[captionSet + i] != 0)
                    {
                        // Restores the unscaled brush alpha before the mask is applied again for
                        // this pixel.
                        temporaryBrushAlpha = (byte)((previousHandler >> 8) & 0xFF);

                        if (wrapperAvailable[captionSet + i] < 0xFF)
                        {
                            temporaryBrushAlpha = (byte)(((temporaryBrushAlpha * wrapperAvailable[captionSet + i]) + 0xFF) >> 8);
                        }

                        if (temporaryBrushAlpha != 0x00)
                        {
                            temporaryBlue = (byte)(((temporaryBrushValue * temporaryBrushAlpha) + 0xFF) >> 8);

                            sourceBlue = syncObjectInstance[containerInitialized + (2 * i)];
                            sourceAlpha = syncObjectInstance[containerInitialized + (2 * i) + 1];

                            // Premultiplies the stored destination value by its stored alpha.
                            temporaryAlpha = (byte)(((sourceBlue * sourceAlpha) + 0xFF) >> 8);

                            byte sumAlpha = (byte)(0xFF - sourceAlpha);
                            byte differenceBrushAlpha = (byte)(0xFF - temporaryBrushAlpha);

                            sourceBlue = (byte)((Math.Max(temporaryBlue * sourceAlpha, temporaryAlpha * temporaryBrushAlpha) + (temporaryBlue * sumAlpha) + (temporaryAlpha * differenceBrushAlpha) + 0xFF) >> 8);

                            // A nonzero brush alpha keeps the composed alpha at least 1, so the
                            // division on the next line is defined.
                            sourceAlpha = (byte)(temporaryBrushAlpha + sourceAlpha - (((temporaryBrushAlpha * sourceAlpha) + 0xFF) >> 8));
                            sourceBlue = (byte)Math.Min(255, sourceBlue * 255 / sourceAlpha);

                            // Value goes back to the even byte and alpha to the odd byte of the
                            // pixel.
                            syncObjectInstance[containerInitialized + (2 * i)] = sourceBlue;
                            syncObjectInstance[containerInitialized + (2 * i) + 1] = sourceAlpha;
                        }
                    }
                }
            }
        }
    }
}
