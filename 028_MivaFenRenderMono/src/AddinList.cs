/*
 * Composites a run of source pixels onto a destination run using the darken blend for
 * premultiplied colour. A per-pixel coverage byte masks or fades the source. Each overload handles
 * one pair of layouts: packed 32-bit ints, four bytes per pixel, three opaque bytes per pixel, or
 * one gray byte per pixel. The source is either a matching array or a single packed colour reused
 * for every pixel. Every body follows the same steps: skip zero coverage, scale the source by
 * partial coverage, skip zero source alpha, then mix into the destination in place. The class
 * keeps no state, so calls need no order and only the passed destination array is written.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// The overrides differ only in how they read and write channels; the blend arithmetic is
    /// repeated in each, so a change to it has to be made in all eight bodies.
    /// </summary>
    internal class AddinList : FileList
    {
        /// <summary>
        /// Nothing to set up: the class has no fields, and each method works only on its arguments.
        /// </summary>
        public AddinList()
        {
        }

        /// <summary>
        /// Blends addressCollection packed pixels from fontMap (from reasonCache) into
        /// parentOptions (from valuesPosition), with one coverage byte per pixel read from timer
        /// starting at containerCount. Each int holds alpha in bits 24-31 and the three colour
        /// channels in bits 16-23, 8-15 and 0-7. All three arrays are indexed by the same i, so
        /// each needs addressCollection entries past its offset; otherwise the indexer throws
        /// partway through, and pixels already written stay changed.
        /// </summary>
        internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            // unchecked makes each (byte) cast keep the low eight bits of an out-of-range value
            // instead of throwing when the project builds with overflow checking.
            unchecked
            {
                // color1, color2 and color3 are the three non-alpha bytes from high to low; the
                // blend treats them alike, so their order only matters when unpacking and
                // repacking.
                byte destAlpha;
                byte destColor1;
                byte destColor2;
                byte destColor3;
                byte sourceAlpha;
                byte sourceColor1;
                byte sourceColor2;
                byte sourceColor3;

                // An addressCollection of zero or less leaves parentOptions untouched.
                for (int i = 0; i < addressCollection; i++)
                {
                    // Coverage 0 leaves the destination pixel exactly as it was and does not read
                    // the source.
                    if (timer[containerCount + i] != 0)
                    {
                        // The right shift sign-extends negative ints, so the & 0xff mask is what
                        // keeps only the alpha byte when the top bit is set.
                        sourceAlpha = (byte)((fontMap[reasonCache + i] >> 24) & 0xff);
                        sourceColor1 = (byte)((fontMap[reasonCache + i] >> 16) & 0xff);
                        sourceColor2 = (byte)((fontMap[reasonCache + i] >> 8) & 0xff);
                        sourceColor3 = (byte)(fontMap[reasonCache + i] & 0xff);

                        // Coverage of exactly 255 uses the source unchanged; lower coverage scales
                        // colour and alpha together so their ratio holds. (x*c+255)>>8
                        // approximates x*c/255 rounded up: alpha 200 under coverage 128 gives
                        // (25600+255)>>8 = 100.
                        if (timer[containerCount + i] < 255)
                        {
                            sourceColor1 = (byte)((((sourceColor1 * timer[containerCount + i]) + 255) >> 8));
                            sourceColor2 = (byte)((((sourceColor2 * timer[containerCount + i]) + 255) >> 8));
                            sourceColor3 = (byte)((((sourceColor3 * timer[containerCount + i]) + 255) >> 8));
                            sourceAlpha = (byte)((((sourceAlpha * timer[containerCount + i]) + 255) >> 8));
                        }

                        // Because the scaling rounds up, a non-zero alpha stays at least 1 under
                        // any non-zero coverage, e.g. (1*1+255)>>8 = 1. This skip is therefore
                        // taken only when the source pixel's own alpha is 0.
                        if (sourceAlpha != 0)
                        {
                            destAlpha = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
                            destColor1 = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
                            destColor2 = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
                            destColor3 = (byte)(parentOptions[valuesPosition + i] & 0xff);

                            // These stand for 1 - destination alpha and 1 - source alpha on the
                            // 0-255 scale; both stay within a byte because both alphas are bytes.
                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            // Darken: min(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa), then +255 >>
                            // 8 to return to 0-255. Source 100 at alpha 128 over destination 200
                            // at alpha 255 gives min(25500, 25600) + 0 + 200*127 = 50900, and
                            // (50900+255)>>8 = 199.
                            destColor1 = (byte)((Math.Min((sourceColor1 * destAlpha), (destColor1 * sourceAlpha)) + (sourceColor1 * inverseEscapeChildIndicator) + (destColor1 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor2 = (byte)((Math.Min((sourceColor2 * destAlpha), (destColor2 * sourceAlpha)) + (sourceColor2 * inverseEscapeChildIndicator) + (destColor2 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor3 = (byte)((Math.Min((sourceColor3 * destAlpha), (destColor3 * sourceAlpha)) + (sourceColor3 * inverseEscapeChildIndicator) + (destColor3 * inverseBlendCollectionResolution) + 255) >> 8);
                            // Combined alpha is Sa + Da - Sa*Da/255: 128 over 128 gives 128 + 128
                            // - ((16384+255)>>8) = 192, and two alphas of 255 give 255.
                            destAlpha = (byte)(sourceAlpha + destAlpha - (((sourceAlpha * destAlpha) + 255) >> 8));

                            // Repacks with + rather than |; each channel occupies its own byte, so
                            // the result is the same. An alpha of 128 or more makes the stored int
                            // negative.
                            parentOptions[valuesPosition + i] = (destAlpha << 24) + (destColor1 << 16) + (destColor2 << 8) + destColor3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as above, but fontMap is one packed colour applied to every pixel,
        /// reasonCache is the coverage array and timer its start offset. Parameter roles shift
        /// between overloads, so check which position holds the coverage array before calling.
        /// </summary>
        internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            unchecked
            {
                byte destAlpha;
                byte destColor1;
                byte destColor2;
                byte destColor3;
                byte sourceAlpha;
                byte sourceColor1;
                byte sourceColor2;
                byte sourceColor3;

                for (int i = 0; i < addressCollection; i++)
                {
                    // Zero coverage skips the pixel, so a mask with gaps leaves those destination
                    // pixels untouched.
                    if (reasonCache[timer + i] != 0)
                    {
                        // The colour is unpacked again for every covered pixel because the
                        // coverage scaling below overwrites these locals.
                        sourceAlpha = (byte)((fontMap >> 24) & 0xff);
                        sourceColor1 = (byte)((fontMap >> 16) & 0xff);
                        sourceColor2 = (byte)((fontMap >> 8) & 0xff);
                        sourceColor3 = (byte)(fontMap & 0xff);

                        if (reasonCache[timer + i] < 255)
                        {
                            sourceColor1 = (byte)((((sourceColor1 * reasonCache[timer + i]) + 255) >> 8));
                            sourceColor2 = (byte)((((sourceColor2 * reasonCache[timer + i]) + 255) >> 8));
                            sourceColor3 = (byte)((((sourceColor3 * reasonCache[timer + i]) + 255) >> 8));
                            sourceAlpha = (byte)((((sourceAlpha * reasonCache[timer + i]) + 255) >> 8));
                        }

                        // With coverage already known to be non-zero, this is false only when
                        // fontMap's own alpha byte is 0, in which case no pixel changes.
                        if (sourceAlpha != 0)
                        {
                            destAlpha = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
                            destColor1 = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
                            destColor2 = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
                            destColor3 = (byte)(parentOptions[valuesPosition + i] & 0xff);

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            destColor1 = (byte)((Math.Min((sourceColor1 * destAlpha), (destColor1 * sourceAlpha)) + (sourceColor1 * inverseEscapeChildIndicator) + (destColor1 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor2 = (byte)((Math.Min((sourceColor2 * destAlpha), (destColor2 * sourceAlpha)) + (sourceColor2 * inverseEscapeChildIndicator) + (destColor2 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor3 = (byte)((Math.Min((sourceColor3 * destAlpha), (destColor3 * sourceAlpha)) + (sourceColor3 * inverseEscapeChildIndicator) + (destColor3 * inverseBlendCollectionResolution) + 255) >> 8);
                            destAlpha = (byte)(sourceAlpha + destAlpha - (((sourceAlpha * destAlpha) + 255) >> 8));

                            // Only pixels with non-zero coverage and non-zero source alpha are
                            // rewritten; all others keep their exact previous value.
                            parentOptions[valuesPosition + i] = (destAlpha << 24) + (destColor1 << 16) + (destColor2 << 8) + destColor3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-layout version: each pixel is four consecutive bytes in both parentOptions and
        /// fontMap, read as color1, color2, color3, alpha, while timer still holds one byte per
        /// pixel. parentOptions needs 4*addressCollection bytes past valuesPosition, fontMap the
        /// same past reasonCache, and timer addressCollection bytes past containerCount.
        /// </summary>
        internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            unchecked
            {
                byte destAlpha;
                byte destColor1;
                byte destColor2;
                byte destColor3;
                byte sourceAlpha;
                byte sourceColor1;
                byte sourceColor2;
                byte sourceColor3;

                for (int i = 0; i < addressCollection; i++)
                {
                    if (timer[containerCount + i] != 0)
                    {
                        // Pixel i starts at offset + i*4; for i = 2 and reasonCache 8 its bytes
                        // are 16 through 19.
                        sourceColor1 = fontMap[reasonCache + (i * 4)];
                        sourceColor2 = fontMap[reasonCache + (i * 4) + 1];
                        sourceColor3 = fontMap[reasonCache + (i * 4) + 2];
                        sourceAlpha = fontMap[reasonCache + (i * 4) + 3];

                        // A coverage of 64 turns alpha 255 into (16320+255)>>8 = 64, and each
                        // colour byte is scaled the same way.
                        if (timer[containerCount + i] < 255)
                        {
                            sourceColor1 = (byte)((((sourceColor1 * timer[containerCount + i]) + 255) >> 8));
                            sourceColor2 = (byte)((((sourceColor2 * timer[containerCount + i]) + 255) >> 8));
                            sourceColor3 = (byte)((((sourceColor3 * timer[containerCount + i]) + 255) >> 8));
                            sourceAlpha = (byte)((((sourceAlpha * timer[containerCount + i]) + 255) >> 8));
                        }

                        if (sourceAlpha != 0)
                        {
                            // The destination uses the same four-byte order as the source, with
                            // alpha last.
                            destColor1 = parentOptions[valuesPosition + (i * 4)];
                            destColor2 = parentOptions[valuesPosition + (i * 4) + 1];
                            destColor3 = parentOptions[valuesPosition + (i * 4) + 2];
                            destAlpha = parentOptions[valuesPosition + (i * 4) + 3];

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            destColor1 = (byte)((Math.Min((sourceColor1 * destAlpha), (destColor1 * sourceAlpha)) + (sourceColor1 * inverseEscapeChildIndicator) + (destColor1 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor2 = (byte)((Math.Min((sourceColor2 * destAlpha), (destColor2 * sourceAlpha)) + (sourceColor2 * inverseEscapeChildIndicator) + (destColor2 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor3 = (byte)((Math.Min((sourceColor3 * destAlpha), (destColor3 * sourceAlpha)) + (sourceColor3 * inverseEscapeChildIndicator) + (destColor3 * inverseBlendCollectionResolution) + 255) >> 8);
                            // The union alpha is computed after the colours because they still
                            // need the original destAlpha.
                            destAlpha = (byte)(sourceAlpha + destAlpha - (((sourceAlpha * destAlpha) + 255) >> 8));

                            // Written back in the order they were read, so alpha stays in the
                            // fourth byte.
                            parentOptions[valuesPosition + (i * 4)] = destColor1;
                            parentOptions[valuesPosition + (i * 4) + 1] = destColor2;
                            parentOptions[valuesPosition + (i * 4) + 2] = destColor3;
                            parentOptions[valuesPosition + (i * 4) + 3] = destAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with a single packed colour: fontMap's bits 16-23, 8-15 and 0-7
        /// become color1, color2 and color3, and they land in bytes 0, 1 and 2 of each destination
        /// pixel, with bits 24-31 going to byte 3.
        /// </summary>
        internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            unchecked
            {
                byte destAlpha;
                byte destColor1;
                byte destColor2;
                byte destColor3;
                byte sourceAlpha;
                byte sourceColor1;
                byte sourceColor2;
                byte sourceColor3;

                for (int i = 0; i < addressCollection; i++)
                {
                    if (reasonCache[timer + i] != 0)
                    {
                        // Reloaded per pixel for the same reason as in the packed-int version: the
                        // coverage step below overwrites these locals.
                        sourceAlpha = (byte)((fontMap >> 24) & 0xff);
                        sourceColor1 = (byte)((fontMap >> 16) & 0xff);
                        sourceColor2 = (byte)((fontMap >> 8) & 0xff);
                        sourceColor3 = (byte)(fontMap & 0xff);

                        if (reasonCache[timer + i] < 255)
                        {
                            sourceColor1 = (byte)((((sourceColor1 * reasonCache[timer + i]) + 255) >> 8));
                            sourceColor2 = (byte)((((sourceColor2 * reasonCache[timer + i]) + 255) >> 8));
                            sourceColor3 = (byte)((((sourceColor3 * reasonCache[timer + i]) + 255) >> 8));
                            sourceAlpha = (byte)((((sourceAlpha * reasonCache[timer + i]) + 255) >> 8));
                        }

                        // If fontMap's alpha byte is 0, this check fails for every pixel and the
                        // call changes nothing.
                        if (sourceAlpha != 0)
                        {
                            destColor1 = parentOptions[valuesPosition + (i * 4)];
                            destColor2 = parentOptions[valuesPosition + (i * 4) + 1];
                            destColor3 = parentOptions[valuesPosition + (i * 4) + 2];
                            destAlpha = parentOptions[valuesPosition + (i * 4) + 3];

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            destColor1 = (byte)((Math.Min((sourceColor1 * destAlpha), (destColor1 * sourceAlpha)) + (sourceColor1 * inverseEscapeChildIndicator) + (destColor1 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor2 = (byte)((Math.Min((sourceColor2 * destAlpha), (destColor2 * sourceAlpha)) + (sourceColor2 * inverseEscapeChildIndicator) + (destColor2 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor3 = (byte)((Math.Min((sourceColor3 * destAlpha), (destColor3 * sourceAlpha)) + (sourceColor3 * inverseEscapeChildIndicator) + (destColor3 * inverseBlendCollectionResolution) + 255) >> 8);
                            destAlpha = (byte)(sourceAlpha + destAlpha - (((sourceAlpha * destAlpha) + 255) >> 8));

                            // Each pixel is written at valuesPosition + i*4, matching the stride
                            // used for reading.
                            parentOptions[valuesPosition + (i * 4)] = destColor1;
                            parentOptions[valuesPosition + (i * 4) + 1] = destColor2;
                            parentOptions[valuesPosition + (i * 4) + 2] = destColor3;
                            parentOptions[valuesPosition + (i * 4) + 3] = destAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels into a three-byte destination with no alpha channel,
        /// treating each destination pixel as opaque. Destination pixel i starts at valuesPosition
        /// + i*3 while source pixel i starts at reasonCache + i*4, so the strides differ, and
        /// parentOptions needs 3*addressCollection bytes past its offset.
        /// </summary>
        internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            unchecked
            {
                byte destAlpha;
                byte destColor1;
                byte destColor2;
                byte destColor3;
                byte sourceAlpha;
                byte sourceColor1;
                byte sourceColor2;
                byte sourceColor3;

                for (int i = 0; i < addressCollection; i++)
                {
                    if (timer[containerCount + i] != 0)
                    {
                        sourceColor1 = fontMap[reasonCache + (i * 4)];
                        sourceColor2 = fontMap[reasonCache + (i * 4) + 1];
                        sourceColor3 = fontMap[reasonCache + (i * 4) + 2];
                        sourceAlpha = fontMap[reasonCache + (i * 4) + 3];

                        if (timer[containerCount + i] < 255)
                        {
                            sourceColor1 = (byte)((((sourceColor1 * timer[containerCount + i]) + 255) >> 8));
                            sourceColor2 = (byte)((((sourceColor2 * timer[containerCount + i]) + 255) >> 8));
                            sourceColor3 = (byte)((((sourceColor3 * timer[containerCount + i]) + 255) >> 8));
                            sourceAlpha = (byte)((((sourceAlpha * timer[containerCount + i]) + 255) >> 8));
                        }

                        if (sourceAlpha != 0)
                        {
                            destColor1 = parentOptions[valuesPosition + (i * 3)];
                            destColor2 = parentOptions[valuesPosition + (i * 3) + 1];
                            destColor3 = parentOptions[valuesPosition + (i * 3) + 2];
                            // With destAlpha fixed at 255, the 255 - destAlpha term is 0 and the
                            // formula reduces to min(Sc*255, Dc*Sa) + Dc*(255-Sa). Source 100 at
                            // alpha 128 over destination 50 gives min(25500, 6400) + 50*127 =
                            // 12750, and (12750+255)>>8 = 50.
                            destAlpha = 255;

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            destColor1 = (byte)((Math.Min((sourceColor1 * destAlpha), (destColor1 * sourceAlpha)) + (sourceColor1 * inverseEscapeChildIndicator) + (destColor1 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor2 = (byte)((Math.Min((sourceColor2 * destAlpha), (destColor2 * sourceAlpha)) + (sourceColor2 * inverseEscapeChildIndicator) + (destColor2 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor3 = (byte)((Math.Min((sourceColor3 * destAlpha), (destColor3 * sourceAlpha)) + (sourceColor3 * inverseEscapeChildIndicator) + (destColor3 * inverseBlendCollectionResolution) + 255) >> 8);

                            // Only the three colour bytes are written; the destination has no
                            // alpha byte, so no combined alpha is computed.
                            parentOptions[valuesPosition + (i * 3)] = destColor1;
                            parentOptions[valuesPosition + (i * 3) + 1] = destColor2;
                            parentOptions[valuesPosition + (i * 3) + 2] = destColor3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same opaque three-byte destination as the previous overload, but with one packed colour
        /// (alpha in bits 24-31) for every pixel, and reasonCache holding coverage from offset
        /// timer.
        /// </summary>
        internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            unchecked
            {
                byte destAlpha;
                byte destColor1;
                byte destColor2;
                byte destColor3;
                byte sourceAlpha;
                byte sourceColor1;
                byte sourceColor2;
                byte sourceColor3;

                for (int i = 0; i < addressCollection; i++)
                {
                    if (reasonCache[timer + i] != 0)
                    {
                        // Unpacked per pixel because the coverage scaling below replaces these
                        // values.
                        sourceAlpha = (byte)((fontMap >> 24) & 0xff);
                        sourceColor1 = (byte)((fontMap >> 16) & 0xff);
                        sourceColor2 = (byte)((fontMap >> 8) & 0xff);
                        sourceColor3 = (byte)(fontMap & 0xff);

                        if (reasonCache[timer + i] < 255)
                        {
                            sourceColor1 = (byte)((((sourceColor1 * reasonCache[timer + i]) + 255) >> 8));
                            sourceColor2 = (byte)((((sourceColor2 * reasonCache[timer + i]) + 255) >> 8));
                            sourceColor3 = (byte)((((sourceColor3 * reasonCache[timer + i]) + 255) >> 8));
                            sourceAlpha = (byte)((((sourceAlpha * reasonCache[timer + i]) + 255) >> 8));
                        }

                        if (sourceAlpha != 0)
                        {
                            destColor1 = parentOptions[valuesPosition + (i * 3)];
                            destColor2 = parentOptions[valuesPosition + (i * 3) + 1];
                            destColor3 = parentOptions[valuesPosition + (i * 3) + 2];
                            // The opaque assumption means an existing destination pixel is never
                            // treated as partly transparent.
                            destAlpha = 255;

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            destColor1 = (byte)((Math.Min((sourceColor1 * destAlpha), (destColor1 * sourceAlpha)) + (sourceColor1 * inverseEscapeChildIndicator) + (destColor1 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor2 = (byte)((Math.Min((sourceColor2 * destAlpha), (destColor2 * sourceAlpha)) + (sourceColor2 * inverseEscapeChildIndicator) + (destColor2 * inverseBlendCollectionResolution) + 255) >> 8);
                            destColor3 = (byte)((Math.Min((sourceColor3 * destAlpha), (destColor3 * sourceAlpha)) + (sourceColor3 * inverseEscapeChildIndicator) + (destColor3 * inverseBlendCollectionResolution) + 255) >> 8);

                            // Writes use the three-byte stride, so pixel i occupies valuesPosition
                            // + i*3 through valuesPosition + i*3 + 2.
                            parentOptions[valuesPosition + (i * 3)] = destColor1;
                            parentOptions[valuesPosition + (i * 3) + 1] = destColor2;
                            parentOptions[valuesPosition + (i * 3) + 2] = destColor3;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray version: parentOptions holds one gray byte per opaque pixel, and fontMap holds
        /// pairs of gray then alpha, so source pixel i sits at reasonCache + i*2 while destination
        /// pixel i sits at valuesPosition + i.
        /// </summary>
        internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            unchecked
            {
                // destAlpha is set once outside the loop because the gray destination is taken as
                // opaque throughout, which makes inverseEscapeChildIndicator 0 for every pixel.
                byte destAlpha = 255;
                byte destGray;
                byte sourceAlpha;
                byte sourceGray;

                for (int i = 0; i < addressCollection; i++)
                {
                    if (timer[containerCount + i] != 0)
                    {
                        sourceGray = fontMap[reasonCache + (i * 2)];
                        sourceAlpha = fontMap[reasonCache + (i * 2) + 1];

                        // Only sourceAlpha is scaled by coverage here; sourceGray is used as read.
                        if (timer[containerCount + i] < 255)
                        {
                            sourceAlpha = (byte)((((sourceAlpha * timer[containerCount + i]) + 255) >> 8));
                        }

                        if (sourceAlpha != 0)
                        {
                            destGray = (parentOptions[valuesPosition + i]);

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            // Source gray 40 at alpha 255 over destination 120 gives min(10200,
                            // 30600) + 0 + 0 = 10200, and (10200+255)>>8 = 40.
                            destGray = (byte)((Math.Min((sourceGray * destAlpha), (destGray * sourceAlpha)) + (sourceGray * inverseEscapeChildIndicator) + (destGray * inverseBlendCollectionResolution) + 255) >> 8);

                            parentOptions[valuesPosition + i] = destGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray version with one packed value: fontMap carries alpha in bits 8-15 and gray in bits
        /// 0-7, and higher bits are ignored. reasonCache is the coverage array, read from offset
        /// timer.
        /// </summary>
        internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            unchecked
            {
                byte destAlpha = 255;
                byte destGray;
                byte sourceAlpha;
                byte sourceGray;

                for (int i = 0; i < addressCollection; i++)
                {
                    if (reasonCache[timer + i] != 0)
                    {
                        // Unlike the colour overloads, alpha comes from the second-lowest byte
                        // here, not bits 24-31.
                        sourceAlpha = (byte)((fontMap >> 8) & 0xff);
                        sourceGray = (byte)(fontMap & 0xff);

                        if (reasonCache[timer + i] < 255)
                        {
                            sourceAlpha = (byte)((((sourceAlpha * reasonCache[timer + i]) + 255) >> 8));
                        }

                        if (sourceAlpha != 0)
                        {
                            destGray = (parentOptions[valuesPosition + i]);

                            var inverseEscapeChildIndicator = (byte)(255 - destAlpha);
                            var inverseBlendCollectionResolution = (byte)(255 - sourceAlpha);

                            // The darken formula with destAlpha 255 reduces to min(Sg*255, Dg*Sa)
                            // + Dg*(255-Sa), scaled back by +255 >> 8.
                            destGray = (byte)((Math.Min((sourceGray * destAlpha), (destGray * sourceAlpha)) + (sourceGray * inverseEscapeChildIndicator) + (destGray * inverseBlendCollectionResolution) + 255) >> 8);

                            parentOptions[valuesPosition + i] = destGray;
                        }
                    }
                }
            }
        }
    }
}
