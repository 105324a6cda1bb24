/*
 * Screen-blends a brush into destination pixels in place, with each pixel first weighted by a
 * one-byte-per-pixel mask. There are four destination layouts: ARGB int words, 4-byte RGBA, 3-byte
 * RGB taken as opaque, and single bytes. Each layout has two overloads, one taking a per-pixel
 * brush array and one taking a single int colour for every pixel. For each pixel, the mask scales
 * the brush, and a pixel with zero mask or zero resulting alpha is left untouched. Brush and
 * destination colours are then premultiplied by their alphas and combined as s + d − s·d/255.
 * Where the layout stores alpha, the result is divided back by the merged alpha before it is
 * written. Nothing is kept between calls.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the DialogType members with eight overloads that share one arithmetic and differ
    /// only in how brush and destination pixels are addressed and unpacked.
    /// </summary>
    class TeltanexQueue : DialogType
    {
        /// <summary>
        /// Blends per-pixel ARGB brush words from brush[origIndex + i] into pixOrigin[startIndex +
        /// i] for i below numPixels, weighted by mask[maskIndex + i]. Both arrays hold
        /// unpremultiplied colour with alpha in the top byte, and the result keeps that form.
        /// Example: brush 0x80FF0000 over 0xFF0000FF with mask 255 premultiplies red to 128,
        /// screens to red 128 and blue 255, merges alpha to 128 + 255 − 128 = 255, and writes
        /// 0xFF8000FF.
        /// </summary>
        internal override void SelectNode(int[] pixOrigin, int startIndex, int numPixels, int[] brush, int origIndex, byte[] mask, int maskIndex)
        {
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte parSrcA, parSrcR, parSrcG, parSrcB, parDstA, parDstR, parDstG, parDstB;
                // A zero mask byte means no coverage, so the destination word stays exactly as it
                // was.
                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;


                // Alpha sits in bits 24–31, then red, green and blue down to bits 0–7; the & 0xff
                // drops the sign bits that >> copies in when the int is negative, which happens
                // whenever alpha is 128 or more.
                parSrcA = (byte)((brush[origIndex + i] >> 24) & 0xff);
                parSrcR = (byte)((brush[origIndex + i] >> 16) & 0xff);
                parSrcG = (byte)((brush[origIndex + i] >> 8) & 0xff);
                parSrcB = (byte)((brush[origIndex + i]) & 0xff);

                // A partial mask scales all four channels by roughly mask/255 using (x·m + 255) >>
                // 8; for example alpha 255 under mask 128 gives (32640 + 255) >> 8 = 128. A full
                // mask skips the multiply.
                if (maskVal < 0xff)
                {
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                    parSrcG = (byte)((parSrcG * maskVal + 0xff) >> 8);
                    parSrcB = (byte)((parSrcB * maskVal + 0xff) >> 8);
                    parSrcA = (byte)((parSrcA * maskVal + 0xff) >> 8);
                }

                // Skipping zero alpha leaves the pixel unchanged and also guarantees that the
                // merged alpha used as a divisor below is at least 1.
                if (parSrcA == 0)
                    continue;

                // Premultiplies the source colour by its alpha; + binds tighter than >>, so this
                // is (c·a + 255) >> 8, the same rounding as the mask step.
                parSrcR = (byte)(parSrcR * parSrcA + 0xff >> 8);
                parSrcG = (byte)(parSrcG * parSrcA + 0xff >> 8);
                parSrcB = (byte)(parSrcB * parSrcA + 0xff >> 8);


                // The destination is read as unpremultiplied ARGB and premultiplied by its own
                // alpha, so a fully transparent destination contributes no colour.
                parDstA = (byte)((pixOrigin[startIndex + i] >> 24) & 0xff);
                parDstR = (byte)((pixOrigin[startIndex + i] >> 16) & 0xff);
                parDstG = (byte)((pixOrigin[startIndex + i] >> 8) & 0xff);
                parDstB = (byte)((pixOrigin[startIndex + i]) & 0xff);


                parDstR = (byte)(parDstR * parDstA + 0xff >> 8);
                parDstG = (byte)(parDstG * parDstA + 0xff >> 8);
                parDstB = (byte)(parDstB * parDstA + 0xff >> 8);

                // Screen on premultiplied values, s + d − s·d/255, never gives less than either
                // input: with d = 0 it returns s, and with s = 255 it returns 255.
                parSrcR = (byte)(parSrcR + parDstR - (parSrcR * parDstR + 0xff >> 8));
                parSrcG = (byte)(parSrcG + parDstG - (parSrcG * parDstG + 0xff >> 8));
                parSrcB = (byte)(parSrcB + parDstB - (parSrcB * parDstB + 0xff >> 8));

                // The merged alpha uses the same formula. It is at least the larger of the two
                // alphas, so with source alpha of at least 1 the divisor below is never zero.
                parDstA = (byte)(parSrcA + parDstA - (parSrcA * parDstA + 0xff >> 8));
                // Dividing by the merged alpha undoes the premultiplication; Math.Min caps the
                // quotient at 255 when the combined colour exceeds the merged alpha, so the byte
                // cast cannot wrap.
                parSrcR = (byte)System.Math.Min(0xff, parSrcR * 0xff / parDstA);
                parSrcG = (byte)System.Math.Min(0xff, parSrcG * 0xff / parDstA);
                parSrcB = (byte)System.Math.Min(0xff, parSrcB * 0xff / parDstA);



                // The written colour is divided back by the new alpha, as the read at the top of
                // the loop premultiplies it again.
                pixOrigin[startIndex + i] = (int)(((uint)parDstA << 24) + ((uint)parSrcR << 16) + ((uint)parSrcG << 8) + ((uint)parSrcB));
            }
        }

        /// <summary>
        /// Same blend as the array overload, but one ARGB colour serves every pixel, so only the
        /// mask varies across the span.
        /// </summary>
        internal override void SelectNode(int[] pixOrigin, int startIndex, int numPixels, int brush, byte[] mask, int maskIndex)
        {
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte parSrcA, parSrcR, parSrcG, parSrcB, parDstA, parDstR, parDstG, parDstB;
                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;


                // The brush must be unpacked again on every pixel because the mask step overwrites
                // these locals.
                parSrcA = (byte)((brush >> 24) & 0xff);
                parSrcR = (byte)((brush >> 16) & 0xff);
                parSrcG = (byte)((brush >> 8) & 0xff);
                parSrcB = (byte)((brush) & 0xff);

                if (maskVal < 0xff)
                {
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                    parSrcG = (byte)((parSrcG * maskVal + 0xff) >> 8);
                    parSrcB = (byte)((parSrcB * maskVal + 0xff) >> 8);
                    parSrcA = (byte)((parSrcA * maskVal + 0xff) >> 8);
                }

                if (parSrcA == 0)
                    continue;

                parSrcR = (byte)(parSrcR * parSrcA + 0xff >> 8);
                parSrcG = (byte)(parSrcG * parSrcA + 0xff >> 8);
                parSrcB = (byte)(parSrcB * parSrcA + 0xff >> 8);


                parDstA = (byte)((pixOrigin[startIndex + i] >> 24) & 0xff);
                parDstR = (byte)((pixOrigin[startIndex + i] >> 16) & 0xff);
                parDstG = (byte)((pixOrigin[startIndex + i] >> 8) & 0xff);
                parDstB = (byte)((pixOrigin[startIndex + i]) & 0xff);


                parDstR = (byte)(parDstR * parDstA + 0xff >> 8);
                parDstG = (byte)(parDstG * parDstA + 0xff >> 8);
                parDstB = (byte)(parDstB * parDstA + 0xff >> 8);

                parSrcR = (byte)(parSrcR + parDstR - (parSrcR * parDstR + 0xff >> 8));
                parSrcG = (byte)(parSrcG + parDstG - (parSrcG * parDstG + 0xff >> 8));
                parSrcB = (byte)(parSrcB + parDstB - (parSrcB * parDstB + 0xff >> 8));

                parDstA = (byte)(parSrcA + parDstA - (parSrcA * parDstA + 0xff >> 8));
                parSrcR = (byte)System.Math.Min(0xff, parSrcR * 0xff / parDstA);
                parSrcG = (byte)System.Math.Min(0xff, parSrcG * 0xff / parDstA);
                parSrcB = (byte)System.Math.Min(0xff, parSrcB * 0xff / parDstA);



                // The word is assembled in uint so that an alpha of 128 or more can occupy the top
                // bit before the value is turned back into an int.
                pixOrigin[startIndex + i] = (int)(((uint)parDstA << 24) + ((uint)parSrcR << 16) + ((uint)parSrcG << 8) + ((uint)parSrcB));
            }
        }

        /// <summary>
        /// Byte-array variant: destination and brush both use 4 bytes per pixel in R, G, B, A order
        /// from startOffset and searchIndex, so pixel i occupies bytes 4i to 4i + 3. The mask stays
        /// at one byte per pixel, and the result is stored unpremultiplied in the same order.
        /// </summary>
        internal override void SelectNode(byte[] source, int startOffset, int numPixels, byte[] brush, int searchIndex, byte[] mask, int maskIndex)
        {
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte parSrcA, parSrcR, parSrcG, parSrcB, parDstA, parDstR, parDstG, parDstB;
                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;


                parSrcR = brush[searchIndex + 4 * i];
                parSrcG = brush[searchIndex + 4 * i + 1];
                parSrcB = brush[searchIndex + 4 * i + 2];
                parSrcA = brush[searchIndex + 4 * i + 3];

                if (maskVal < 0xff)
                {
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                    parSrcG = (byte)((parSrcG * maskVal + 0xff) >> 8);
                    parSrcB = (byte)((parSrcB * maskVal + 0xff) >> 8);
                    parSrcA = (byte)((parSrcA * maskVal + 0xff) >> 8);
                }

                if (parSrcA == 0)
                    continue;

                parSrcR = (byte)(parSrcR * parSrcA + 0xff >> 8);
                parSrcG = (byte)(parSrcG * parSrcA + 0xff >> 8);
                parSrcB = (byte)(parSrcB * parSrcA + 0xff >> 8);


                // Destination alpha is the fourth byte; it premultiplies the colour here and is
                // replaced by the merged alpha when the pixel is written.
                parDstR = source[startOffset + 4 * i];
                parDstG = source[startOffset + 4 * i + 1];
                parDstB = source[startOffset + 4 * i + 2];
                parDstA = source[startOffset + 4 * i + 3];


                parDstR = (byte)(parDstR * parDstA + 0xff >> 8);
                parDstG = (byte)(parDstG * parDstA + 0xff >> 8);
                parDstB = (byte)(parDstB * parDstA + 0xff >> 8);

                parSrcR = (byte)(parSrcR + parDstR - (parSrcR * parDstR + 0xff >> 8));
                parSrcG = (byte)(parSrcG + parDstG - (parSrcG * parDstG + 0xff >> 8));
                parSrcB = (byte)(parSrcB + parDstB - (parSrcB * parDstB + 0xff >> 8));

                parDstA = (byte)(parSrcA + parDstA - (parSrcA * parDstA + 0xff >> 8));
                parSrcR = (byte)System.Math.Min(0xff, parSrcR * 0xff / parDstA);
                parSrcG = (byte)System.Math.Min(0xff, parSrcG * 0xff / parDstA);
                parSrcB = (byte)System.Math.Min(0xff, parSrcB * 0xff / parDstA);



                source[startOffset + 4 * i] = parSrcR;
                source[startOffset + 4 * i + 1] = parSrcG;
                source[startOffset + 4 * i + 2] = parSrcB;
                source[startOffset + 4 * i + 3] = parDstA;
            }
        }



        /// <summary>
        /// A single int colour with the ARGB bit layout is blended into the 4-byte RGBA
        /// destination, so brush channels come from bit positions while destination channels come
        /// from byte offsets.
        /// </summary>
        internal override void SelectNode(byte[] source, int startOffset, int numPixels, int brush, byte[] mask, int maskIndex)
        {
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte parSrcA, parSrcR, parSrcG, parSrcB, parDstA, parDstR, parDstG, parDstB;
                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;


                parSrcA = (byte)((brush >> 24) & 0xff);
                parSrcR = (byte)((brush >> 16) & 0xff);
                parSrcG = (byte)((brush >> 8) & 0xff);
                parSrcB = (byte)((brush) & 0xff);

                if (maskVal < 0xff)
                {
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                    parSrcG = (byte)((parSrcG * maskVal + 0xff) >> 8);
                    parSrcB = (byte)((parSrcB * maskVal + 0xff) >> 8);
                    parSrcA = (byte)((parSrcA * maskVal + 0xff) >> 8);
                }

                if (parSrcA == 0)
                    continue;

                parSrcR = (byte)(parSrcR * parSrcA + 0xff >> 8);
                parSrcG = (byte)(parSrcG * parSrcA + 0xff >> 8);
                parSrcB = (byte)(parSrcB * parSrcA + 0xff >> 8);


                // Destination channels are read in R, G, B, A byte order, unlike the A, R, G, B
                // bit order of the brush above.
                parDstR = source[startOffset + 4 * i];
                parDstG = source[startOffset + 4 * i + 1];
                parDstB = source[startOffset + 4 * i + 2];
                parDstA = source[startOffset + 4 * i + 3];


                parDstR = (byte)(parDstR * parDstA + 0xff >> 8);
                parDstG = (byte)(parDstG * parDstA + 0xff >> 8);
                parDstB = (byte)(parDstB * parDstA + 0xff >> 8);

                parSrcR = (byte)(parSrcR + parDstR - (parSrcR * parDstR + 0xff >> 8));
                parSrcG = (byte)(parSrcG + parDstG - (parSrcG * parDstG + 0xff >> 8));
                parSrcB = (byte)(parSrcB + parDstB - (parSrcB * parDstB + 0xff >> 8));

                parDstA = (byte)(parSrcA + parDstA - (parSrcA * parDstA + 0xff >> 8));
                parSrcR = (byte)System.Math.Min(0xff, parSrcR * 0xff / parDstA);
                parSrcG = (byte)System.Math.Min(0xff, parSrcG * 0xff / parDstA);
                parSrcB = (byte)System.Math.Min(0xff, parSrcB * 0xff / parDstA);



                source[startOffset + 4 * i] = parSrcR;
                source[startOffset + 4 * i + 1] = parSrcG;
                source[startOffset + 4 * i + 2] = parSrcB;
                source[startOffset + 4 * i + 3] = parDstA;
            }
        }

        /// <summary>
        /// Blends a 4-byte RGBA brush into a 3-byte RGB destination that stores no alpha and is
        /// treated as opaque. The merged alpha would be 255 for every pixel, because sa + 255 −
        /// ((sa·255 + 255) &gt;&gt; 8) = 255, so colours are written without dividing back.
        /// </summary>
        internal override void JoinBookmark(byte[] source, int startOffset, int numPixels, byte[] brush, int searchIndex, byte[] mask, int maskIndex)
        {
            // Fixed at 255: (d·255 + 255) >> 8 returns d for every byte d, so the premultiply
            // below leaves the destination colour unchanged.
            byte parDstA = 0xff;
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte parSrcA;
                byte parSrcR;
                byte parSrcG;
                byte parSrcB;

                byte parDstR;
                byte parDstG;
                byte parDstB;


                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;

                parSrcR = brush[searchIndex + 4 * i];
                parSrcG = brush[searchIndex + 4 * i + 1];
                parSrcB = brush[searchIndex + 4 * i + 2];
                parSrcA = brush[searchIndex + 4 * i + 3];

                if (maskVal < 0xff)
                {
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                    parSrcG = (byte)((parSrcG * maskVal + 0xff) >> 8);
                    parSrcB = (byte)((parSrcB * maskVal + 0xff) >> 8);
                    parSrcA = (byte)((parSrcA * maskVal + 0xff) >> 8);
                }

                if (parSrcA == 0)
                    continue;

                parSrcR = (byte)(parSrcR * parSrcA + 0xff >> 8);
                parSrcG = (byte)(parSrcG * parSrcA + 0xff >> 8);
                parSrcB = (byte)(parSrcB * parSrcA + 0xff >> 8);


                // Pixel i's colour starts at startOffset + 3i, while the brush index still steps
                // by 4.
                parDstR = source[startOffset + 3 * i];
                parDstG = source[startOffset + 3 * i + 1];
                parDstB = source[startOffset + 3 * i + 2];


                parDstR = (byte)(parDstR * parDstA + 0xff >> 8);
                parDstG = (byte)(parDstG * parDstA + 0xff >> 8);
                parDstB = (byte)(parDstB * parDstA + 0xff >> 8);

                parSrcR = (byte)(parSrcR + parDstR - (parSrcR * parDstR + 0xff >> 8));
                parSrcG = (byte)(parSrcG + parDstG - (parSrcG * parDstG + 0xff >> 8));
                parSrcB = (byte)(parSrcB + parDstB - (parSrcB * parDstB + 0xff >> 8));


                // Only the three colour bytes are written; the source alpha has shaped the colour
                // but is not stored.
                source[startOffset + 3 * i] = parSrcR;
                source[startOffset + 3 * i + 1] = parSrcG;
                source[startOffset + 3 * i + 2] = parSrcB;
            }
        }

        /// <summary>
        /// A single ARGB int colour is blended into the opaque 3-byte RGB destination; otherwise it
        /// works like the array overload.
        /// </summary>
        internal override void JoinBookmark(byte[] source, int startOffset, int numPixels, int brush, byte[] mask, int maskIndex)
        {
            byte parDstA = 0xff;
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte parSrcA;
                byte parSrcR;
                byte parSrcG;
                byte parSrcB;

                byte parDstR;
                byte parDstG;
                byte parDstB;


                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;

                parSrcA = (byte)((brush >> 24) & 0xff);
                parSrcR = (byte)((brush >> 16) & 0xff);
                parSrcG = (byte)((brush >> 8) & 0xff);
                parSrcB = (byte)((brush) & 0xff);

                if (maskVal < 0xff)
                {
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                    parSrcG = (byte)((parSrcG * maskVal + 0xff) >> 8);
                    parSrcB = (byte)((parSrcB * maskVal + 0xff) >> 8);
                    parSrcA = (byte)((parSrcA * maskVal + 0xff) >> 8);
                }

                if (parSrcA == 0)
                    continue;

                parSrcR = (byte)(parSrcR * parSrcA + 0xff >> 8);
                parSrcG = (byte)(parSrcG * parSrcA + 0xff >> 8);
                parSrcB = (byte)(parSrcB * parSrcA + 0xff >> 8);


                parDstR = source[startOffset + 3 * i];
                parDstG = source[startOffset + 3 * i + 1];
                parDstB = source[startOffset + 3 * i + 2];


                parDstR = (byte)(parDstR * parDstA + 0xff >> 8);
                parDstG = (byte)(parDstG * parDstA + 0xff >> 8);
                parDstB = (byte)(parDstB * parDstA + 0xff >> 8);

                parSrcR = (byte)(parSrcR + parDstR - (parSrcR * parDstR + 0xff >> 8));
                parSrcG = (byte)(parSrcG + parDstG - (parSrcG * parDstG + 0xff >> 8));
                parSrcB = (byte)(parSrcB + parDstB - (parSrcB * parDstB + 0xff >> 8));


                source[startOffset + 3 * i] = parSrcR;
                source[startOffset + 3 * i + 1] = parSrcG;
                source[startOffset + 3 * i + 2] = parSrcB;
            }
        }

        /// <summary>
        /// Single-channel variant with one destination byte and two brush bytes per pixel. The
        /// second brush byte acts as coverage: after masking, zero skips the pixel, and otherwise
        /// it scales the first byte, which is then screened with the destination byte. The
        /// destination has no alpha of its own and counts as full.
        /// </summary>
        internal override void ShowSymbol(byte[] source, int startOffset, int numPixels, byte[] brush, int searchIndex, byte[] mask, int maskIndex)
        {
            // Constant 255 used as the destination weight; with this rounding, multiplying by it
            // returns the destination byte unchanged.
            byte parSrcA = 0xff;
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte pix, parDstA;
                byte parSrcR, parDstR;

                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;

                // Brush pixel i is at searchIndex + 2i; parDstR receives the value byte and
                // parSrcR the coverage byte.
                parDstR = brush[searchIndex + 2 * i];
                parSrcR = brush[searchIndex + 2 * i + 1];

                if (maskVal < 0xff)
                {
                    parDstR = (byte)((parDstR * maskVal + 0xff) >> 8);
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                }

                if (parSrcR == 0)
                    continue;


                // Scales the value by coverage; for example value 200 at coverage 128 gives (25600
                // + 255) >> 8 = 100.
                parDstR = (byte)(parDstR * parSrcR + 0xff >> 8);
                pix = source[startOffset + i];

                parDstA = (byte)(pix * parSrcA + 0xff >> 8);

                // Screen with the destination byte; for example 100 over 100 gives 200 − ((10000 +
                // 255) >> 8) = 200 − 40 = 160.
                pix = (byte)(parDstR + parDstA - (parDstR * parDstA + 0xff >> 8));

                source[startOffset + i] = pix;
            }
        }

        /// <summary>
        /// Int-brush variant of the single-channel blend: bits 8–15 supply the coverage and bits
        /// 0–7 the value, the same pair for every pixel, and the higher bits are ignored.
        /// </summary>
        internal override void ShowSymbol(byte[] source, int startOffset, int numPixels, int brush, byte[] mask, int maskIndex)
        {
            byte parSrcA = 0xff;
            int i;
            for (i = 0; i < numPixels; ++i)
            {
                byte pix, parDstA;
                byte parSrcR, parDstR;

                byte maskVal = mask[maskIndex + i];

                if (maskVal == 0)
                    continue;

                parSrcR = (byte)((brush >> 8) & 0xff);
                parDstR = (byte)((brush) & 0xff);

                if (maskVal < 0xff)
                {
                    parDstR = (byte)((parDstR * maskVal + 0xff) >> 8);
                    parSrcR = (byte)((parSrcR * maskVal + 0xff) >> 8);
                }

                if (parSrcR == 0)
                    continue;


                parDstR = (byte)(parDstR * parSrcR + 0xff >> 8);
                pix = source[startOffset + i];

                parDstA = (byte)(pix * parSrcA + 0xff >> 8);

                pix = (byte)(parDstR + parDstA - (parDstR * parDstA + 0xff >> 8));

                source[startOffset + i] = pix;
            }
        }
    }
}
