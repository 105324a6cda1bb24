/*
 * Blends source pixels into a destination buffer in place, keeping per channel the larger of the
 * two alpha-weighted colors plus each side's share the other does not cover. Each overload walks
 * valuesMap pixels, skips those whose coverage byte is zero, and scales the source alpha by
 * partial coverage. The DisableClient overloads handle four-channel pixels, packed as int with
 * alpha in the top byte or as four bytes ordered red, green, blue, alpha; FreeConfig handles
 * three-byte opaque destinations, OpenDisk one-byte opaque gray, and SplitDirectory two-byte gray
 * plus alpha. Each layout comes in a pair: one reads a separate source pixel per index, the other
 * applies one packed color to every pixel. Products of two 0–255 values are scaled back with (x *
 * y + 255) >> 8, an approximation of x * y / 255.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Blend mode that keeps the lighter of the source and backdrop colors.
    /// </summary>
    internal class DockingPaneAttribute : StoreSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DockingPaneAttribute"/> class.
        /// </summary>
        public DockingPaneAttribute() : base()
        {
        }

        /// <inheritdoc/>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // Pixel i reads the destination at currentSession + i, the source at queryInitialized
            // + i and its coverage at childWrapper + i, so each array must hold valuesMap entries
            // past its offset; a count of zero or less writes nothing.
            for (int i = 0; i < valuesMap; i++)
            {
                // A zero coverage byte leaves the destination pixel untouched, and no colors are
                // unpacked for it.
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // The source int holds alpha in bits 24–31, then red, green and blue; shifting
                    // and masking with 0xFF takes out each byte even when the sign bit is set.
                    byte valueAlpha = (byte)((valuesToken[queryInitialized + i] >> 24) & 0xFF);
                    byte valueRed = (byte)((valuesToken[queryInitialized + i] >> 16) & 0xFF);
                    byte valueGreen = (byte)((valuesToken[queryInitialized + i] >> 8) & 0xFF);
                    byte valueBlue = (byte)(valuesToken[queryInitialized + i] & 0xFF);

                    // Full coverage of 255 keeps the source alpha as is; smaller values scale it,
                    // for example alpha 200 with coverage 128 gives (200 * 128 + 255) >> 8 = 100.
                    // The +255 makes 255 * 255 come back as 255 and keeps 0 at 0.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        valueAlpha = (byte)(((valueAlpha * propStoreHeader[childWrapper + i]) + 255) >> 8);
                    }

                    // With the +255 rounding the scaled alpha is zero only when the source alpha
                    // itself is zero, so a fully transparent source pixel leaves the destination
                    // unchanged.
                    if (valueAlpha != 0)
                    {
                        // Source channels are weighted by the source alpha, e.g. red 200 at alpha
                        // 128 gives (25600 + 255) >> 8 = 100.
                        byte blendr = (byte)(((valueRed * valueAlpha) + 255) >> 8);
                        byte blendg = (byte)(((valueGreen * valueAlpha) + 255) >> 8);
                        byte blendb = (byte)(((valueBlue * valueAlpha) + 255) >> 8);

                        byte backa = (byte)((firstWindow[currentSession + i] >> 24) & 0xFF);
                        byte backr = (byte)((firstWindow[currentSession + i] >> 16) & 0xFF);
                        byte backg = (byte)((firstWindow[currentSession + i] >> 8) & 0xFF);
                        byte backb = (byte)(firstWindow[currentSession + i] & 0xFF);

                        // The backdrop channels are weighted by the backdrop alpha the same way,
                        // so both sides enter the formula alpha-weighted.
                        byte premulBackr = (byte)(((backr * backa) + 255) >> 8);
                        byte premulBackg = (byte)(((backg * backa) + 255) >> 8);
                        byte premulBackb = (byte)(((backb * backa) + 255) >> 8);

                        // These inverse alphas are the shares of each side that the other does not
                        // cover; both are zero when the two pixels are opaque.
                        byte inverseValueAlpha = (byte)(255 - valueAlpha);
                        byte inverseBackAlpha = (byte)(255 - backa);

                        // Each channel is the larger of source-times-backdrop-alpha and
                        // backdrop-times-source-alpha, plus the source where the backdrop is
                        // transparent, plus the backdrop where the source is transparent, scaled
                        // back by the shift. Opaque example: source red 200, backdrop red 100,
                        // both alpha 255, give blendr 200, premulBackr 100, zero inverse terms,
                        // and (max(51000, 25500) + 255) >> 8 = 200, so the lighter value wins.
                        backr = (byte)(((Math.Max(blendr * backa, premulBackr * valueAlpha) + (blendr * inverseBackAlpha) + (premulBackr * inverseValueAlpha)) + 255) >> 8);
                        backg = (byte)(((Math.Max(blendg * backa, premulBackg * valueAlpha) + (blendg * inverseBackAlpha) + (premulBackg * inverseValueAlpha)) + 255) >> 8);
                        backb = (byte)(((Math.Max(blendb * backa, premulBackb * valueAlpha) + (blendb * inverseBackAlpha) + (premulBackb * inverseValueAlpha)) + 255) >> 8);

                        // The new alpha is the union Sa + Da - Sa * Da: source alpha 128 over
                        // backdrop alpha 200 gives 128 + 200 - 100 = 228, and either side at 255
                        // yields 255. It is computed after the channels because they still need
                        // the old backdrop alpha.
                        backa = (byte)(valueAlpha + backa - (((valueAlpha * backa) + 255) >> 8));

                        // Repacked in the alpha, red, green, blue order it was read in; shifting
                        // backa into bit 24 sets the int's sign bit for alphas of 128 and above.
                        firstWindow[currentSession + i] = (backa << 24) + (backr << 16) + (backg << 8) + backb;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            // The fill color's red, green and blue are unpacked once before the loop because they
            // are the same for every pixel.
            byte valueRed = (byte)((valuesToken >> 16) & 0xFF);
            byte valueGreen = (byte)((valuesToken >> 8) & 0xFF);
            byte valueBlue = (byte)(valuesToken & 0xFF);

            // Here valuesToken is one packed color applied to all valuesMap pixels, and
            // queryInitialized is the coverage array read from propStoreHeader onward.
            for (int i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // Alpha is re-read from the packed color for each pixel because the coverage
                    // step below overwrites fillAlpha; reading it once outside the loop would
                    // compound the scaling from pixel to pixel.
                    byte fillAlpha = (byte)((valuesToken >> 24) & 0xFF);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        fillAlpha = (byte)(((fillAlpha * queryInitialized[propStoreHeader + i]) + 255) >> 8);
                    }

                    if (fillAlpha != 0)
                    {
                        // From here the math matches the per-pixel int overload, with fillAlpha
                        // standing in for the source alpha.
                        byte blendr = (byte)(((valueRed * fillAlpha) + 255) >> 8);
                        byte blendg = (byte)(((valueGreen * fillAlpha) + 255) >> 8);
                        byte blendb = (byte)(((valueBlue * fillAlpha) + 255) >> 8);

                        byte backa = (byte)((firstWindow[currentSession + i] >> 24) & 0xFF);
                        byte backr = (byte)((firstWindow[currentSession + i] >> 16) & 0xFF);
                        byte backg = (byte)((firstWindow[currentSession + i] >> 8) & 0xFF);
                        byte backb = (byte)(firstWindow[currentSession + i] & 0xFF);

                        byte premulBackr = (byte)(((backr * backa) + 255) >> 8);
                        byte premulBackg = (byte)(((backg * backa) + 255) >> 8);
                        byte premulBackb = (byte)(((backb * backa) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - fillAlpha);
                        byte inverseBackAlpha = (byte)(255 - backa);

                        backr = (byte)(((Math.Max(blendr * backa, premulBackr * fillAlpha) + (blendr * inverseBackAlpha) + (premulBackr * inverseValueAlpha)) + 255) >> 8);
                        backg = (byte)(((Math.Max(blendg * backa, premulBackg * fillAlpha) + (blendg * inverseBackAlpha) + (premulBackg * inverseValueAlpha)) + 255) >> 8);
                        backb = (byte)(((Math.Max(blendb * backa, premulBackb * fillAlpha) + (blendb * inverseBackAlpha) + (premulBackb * inverseValueAlpha)) + 255) >> 8);

                        backa = (byte)(fillAlpha + backa - (((fillAlpha * backa) + 255) >> 8));

                        // The destination is both the backdrop input and the output, so blending
                        // the same span twice lightens it twice.
                        firstWindow[currentSession + i] = (backa << 24) + (backr << 16) + (backg << 8) + backb;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // Each pixel takes four bytes ordered red, green, blue, alpha, so pixel i starts at
            // offset + 4 * i in both source and destination, while the coverage array still
            // advances one byte per pixel.
            for (int i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    byte valueRed = valuesToken[queryInitialized + (4 * i)];
                    byte valueGreen = valuesToken[queryInitialized + (4 * i) + 1];
                    byte valueBlue = valuesToken[queryInitialized + (4 * i) + 2];
                    byte valueAlpha = valuesToken[queryInitialized + (4 * i) + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        valueAlpha = (byte)(((valueAlpha * propStoreHeader[childWrapper + i]) + 255) >> 8);
                    }

                    if (valueAlpha != 0)
                    {
                        byte blendr = (byte)(((valueRed * valueAlpha) + 255) >> 8);
                        byte blendg = (byte)(((valueGreen * valueAlpha) + 255) >> 8);
                        byte blendb = (byte)(((valueBlue * valueAlpha) + 255) >> 8);

                        byte backr = firstWindow[currentSession + (4 * i)];
                        byte backg = firstWindow[currentSession + (4 * i) + 1];
                        byte backb = firstWindow[currentSession + (4 * i) + 2];
                        // Unlike the packed int overloads, alpha is the last of the four bytes
                        // here.
                        byte backa = firstWindow[currentSession + (4 * i) + 3];

                        byte premulBackr = (byte)(((backr * backa) + 255) >> 8);
                        byte premulBackg = (byte)(((backg * backa) + 255) >> 8);
                        byte premulBackb = (byte)(((backb * backa) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - valueAlpha);
                        byte inverseBackAlpha = (byte)(255 - backa);

                        backr = (byte)(((Math.Max(blendr * backa, premulBackr * valueAlpha) + (blendr * inverseBackAlpha) + (premulBackr * inverseValueAlpha)) + 255) >> 8);
                        backg = (byte)(((Math.Max(blendg * backa, premulBackg * valueAlpha) + (blendg * inverseBackAlpha) + (premulBackg * inverseValueAlpha)) + 255) >> 8);
                        backb = (byte)(((Math.Max(blendb * backa, premulBackb * valueAlpha) + (blendb * inverseBackAlpha) + (premulBackb * inverseValueAlpha)) + 255) >> 8);

                        // Same alpha union as the packed form; the four bytes are then stored back
                        // in red, green, blue, alpha order.
                        backa = (byte)(valueAlpha + backa - (((valueAlpha * backa) + 255) >> 8));

                        firstWindow[currentSession + (4 * i)] = backr;
                        firstWindow[currentSession + (4 * i) + 1] = backg;
                        firstWindow[currentSession + (4 * i) + 2] = backb;
                        firstWindow[currentSession + (4 * i) + 3] = backa;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            // The packed color is read as alpha, red, green, blue from high to low bits, while the
            // destination stores its bytes in red, green, blue, alpha order.
            byte valueRed = (byte)((valuesToken >> 16) & 0xFF);
            byte valueGreen = (byte)((valuesToken >> 8) & 0xFF);
            byte valueBlue = (byte)(valuesToken & 0xFF);

            for (int i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // As in the int fill overload, alpha is reset from the packed color for each
                    // pixel before coverage scaling.
                    byte fillAlpha = (byte)((valuesToken >> 24) & 0xFF);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        fillAlpha = (byte)(((fillAlpha * queryInitialized[propStoreHeader + i]) + 255) >> 8);
                    }

                    if (fillAlpha != 0)
                    {
                        byte blendr = (byte)(((valueRed * fillAlpha) + 255) >> 8);
                        byte blendg = (byte)(((valueGreen * fillAlpha) + 255) >> 8);
                        byte blendb = (byte)(((valueBlue * fillAlpha) + 255) >> 8);

                        byte backr = firstWindow[currentSession + (4 * i)];
                        byte backg = firstWindow[currentSession + (4 * i) + 1];
                        byte backb = firstWindow[currentSession + (4 * i) + 2];
                        byte backa = firstWindow[currentSession + (4 * i) + 3];

                        byte premulBackr = (byte)(((backr * backa) + 255) >> 8);
                        byte premulBackg = (byte)(((backg * backa) + 255) >> 8);
                        byte premulBackb = (byte)(((backb * backa) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - fillAlpha);
                        byte inverseBackAlpha = (byte)(255 - backa);

                        backr = (byte)(((Math.Max(blendr * backa, premulBackr * fillAlpha) + (blendr * inverseBackAlpha) + (premulBackr * inverseValueAlpha)) + 255) >> 8);
                        backg = (byte)(((Math.Max(blendg * backa, premulBackg * fillAlpha) + (blendg * inverseBackAlpha) + (premulBackg * inverseValueAlpha)) + 255) >> 8);
                        backb = (byte)(((Math.Max(blendb * backa, premulBackb * fillAlpha) + (blendb * inverseBackAlpha) + (premulBackb * inverseValueAlpha)) + 255) >> 8);

                        backa = (byte)(fillAlpha + backa - (((fillAlpha * backa) + 255) >> 8));

                        firstWindow[currentSession + (4 * i)] = backr;
                        firstWindow[currentSession + (4 * i) + 1] = backg;
                        firstWindow[currentSession + (4 * i) + 2] = backb;
                        firstWindow[currentSession + (4 * i) + 3] = backa;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // The destination has no alpha byte, so it is treated as fully opaque through this
            // fixed alpha of 255; the source still carries four bytes per pixel.
            byte alpha = 255;

            for (int i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    byte valueRed = valuesToken[queryInitialized + (4 * i)];
                    byte valueGreen = valuesToken[queryInitialized + (4 * i) + 1];
                    byte valueBlue = valuesToken[queryInitialized + (4 * i) + 2];
                    byte valueAlpha = valuesToken[queryInitialized + (4 * i) + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        valueAlpha = (byte)(((valueAlpha * propStoreHeader[childWrapper + i]) + 255) >> 8);
                    }

                    if (valueAlpha != 0)
                    {
                        byte blendr = (byte)(((valueRed * valueAlpha) + 255) >> 8);
                        byte blendg = (byte)(((valueGreen * valueAlpha) + 255) >> 8);
                        byte blendb = (byte)(((valueBlue * valueAlpha) + 255) >> 8);

                        // Destination pixels are three bytes, red, green, blue, at currentSession
                        // + 3 * i, while the source steps by four.
                        byte backr = firstWindow[currentSession + (3 * i)];
                        byte backg = firstWindow[currentSession + (3 * i) + 1];
                        byte backb = firstWindow[currentSession + (3 * i) + 2];

                        // With alpha 255 the weighting returns each channel unchanged, e.g. (100 *
                        // 255 + 255) >> 8 = 100, and inverseBackAlpha below is 0, so the
                        // source-only term vanishes.
                        byte premulBackr = (byte)(((backr * alpha) + 255) >> 8);
                        byte premulBackg = (byte)(((backg * alpha) + 255) >> 8);
                        byte premulBackb = (byte)(((backb * alpha) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - valueAlpha);
                        byte inverseBackAlpha = (byte)(255 - alpha);

                        // This reduces to the larger weighted color plus the backdrop's share
                        // outside the source: source red 200 at alpha 128 over backdrop 100 gives
                        // blendr 100, max(25500, 12800) + 100 * 127 = 38200, and (38200 + 255) >>
                        // 8 = 150.
                        backr = (byte)(((Math.Max(blendr * alpha, premulBackr * valueAlpha) + (blendr * inverseBackAlpha) + (premulBackr * inverseValueAlpha)) + 255) >> 8);
                        backg = (byte)(((Math.Max(blendg * alpha, premulBackg * valueAlpha) + (blendg * inverseBackAlpha) + (premulBackg * inverseValueAlpha)) + 255) >> 8);
                        backb = (byte)(((Math.Max(blendb * alpha, premulBackb * valueAlpha) + (blendb * inverseBackAlpha) + (premulBackb * inverseValueAlpha)) + 255) >> 8);

                        // No alpha is computed or written, so the destination stays three bytes
                        // per pixel.
                        firstWindow[currentSession + (3 * i)] = backr;
                        firstWindow[currentSession + (3 * i) + 1] = backg;
                        firstWindow[currentSession + (3 * i) + 2] = backb;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            // Opaque three-byte destination as in the per-pixel FreeConfig; the fill color's
            // channels are unpacked once here and reused for every pixel.
            byte alpha = 255;
            byte valueRed = (byte)((valuesToken >> 16) & 0xFF);
            byte valueGreen = (byte)((valuesToken >> 8) & 0xFF);
            byte valueBlue = (byte)(valuesToken & 0xFF);

            for (int i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // Reset for each pixel because coverage scaling below overwrites it.
                    byte fillAlpha = (byte)((valuesToken >> 24) & 0xFF);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        fillAlpha = (byte)(((fillAlpha * queryInitialized[propStoreHeader + i]) + 255) >> 8);
                    }

                    if (fillAlpha != 0)
                    {
                        byte blendr = (byte)(((valueRed * fillAlpha) + 255) >> 8);
                        byte blendg = (byte)(((valueGreen * fillAlpha) + 255) >> 8);
                        byte blendb = (byte)(((valueBlue * fillAlpha) + 255) >> 8);

                        byte backr = firstWindow[currentSession + (3 * i)];
                        byte backg = firstWindow[currentSession + (3 * i) + 1];
                        byte backb = firstWindow[currentSession + (3 * i) + 2];

                        byte premulBackr = (byte)(((backr * alpha) + 255) >> 8);
                        byte premulBackg = (byte)(((backg * alpha) + 255) >> 8);
                        byte premulBackb = (byte)(((backb * alpha) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - fillAlpha);
                        byte inverseBackAlpha = (byte)(255 - alpha);

                        backr = (byte)(((Math.Max(blendr * alpha, premulBackr * fillAlpha) + (blendr * inverseBackAlpha) + (premulBackr * inverseValueAlpha)) + 255) >> 8);
                        backg = (byte)(((Math.Max(blendg * alpha, premulBackg * fillAlpha) + (blendg * inverseBackAlpha) + (premulBackg * inverseValueAlpha)) + 255) >> 8);
                        backb = (byte)(((Math.Max(blendb * alpha, premulBackb * fillAlpha) + (blendb * inverseBackAlpha) + (premulBackb * inverseValueAlpha)) + 255) >> 8);

                        firstWindow[currentSession + (3 * i)] = backr;
                        firstWindow[currentSession + (3 * i) + 1] = backg;
                        firstWindow[currentSession + (3 * i) + 2] = backb;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // The destination is one gray byte per pixel, treated as opaque through this fixed
            // alpha; the source supplies two bytes per pixel, gray then alpha.
            byte alpha = 255;

            for (int i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    byte valueMonochrome = valuesToken[queryInitialized + (2 * i)];
                    byte valueAlpha = valuesToken[queryInitialized + (2 * i) + 1];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        valueAlpha = (byte)(((valueAlpha * propStoreHeader[childWrapper + i]) + 255) >> 8);
                    }

                    if (valueAlpha != 0)
                    {
                        // Only one channel is blended, with the same formula as the color
                        // overloads.
                        byte blend = (byte)(((valueMonochrome * valueAlpha) + 255) >> 8);

                        byte back = firstWindow[currentSession + i];

                        byte premulBack = (byte)(((back * alpha) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - valueAlpha);
                        byte inverseBackAlpha = (byte)(255 - alpha);

                        // Gray 200 at alpha 255 over gray 100 gives blend 200, premulBack 100,
                        // max(51000, 25500) = 51000, and (51000 + 255) >> 8 = 200.
                        back = (byte)(((Math.Max(blend * alpha, premulBack * valueAlpha) + (blend * inverseBackAlpha) + (premulBack * inverseValueAlpha)) + 255) >> 8);

                        firstWindow[currentSession + i] = back;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte alpha = 255;
            byte blend;
            byte back;

            // The packed value holds gray in its low byte and alpha in the byte above it, unlike
            // the alpha-in-top-byte layout of the color overloads.
            byte valueMonochrome = (byte)(valuesToken & 0xFF);

            for (int i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // Alpha comes from bits 8–15 and is reset for each pixel before coverage
                    // scaling.
                    byte fillAlpha = (byte)((valuesToken >> 8) & 0xFF);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        fillAlpha = (byte)(((fillAlpha * queryInitialized[propStoreHeader + i]) + 255) >> 8);
                    }

                    if (fillAlpha != 0)
                    {
                        blend = (byte)(((valueMonochrome * fillAlpha) + 255) >> 8);

                        back = firstWindow[currentSession + i];

                        byte premulBack = (byte)(((back * alpha) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - fillAlpha);
                        byte inverseBackAlpha = (byte)(255 - alpha);

                        back = (byte)(((Math.Max(blend * alpha, premulBack * fillAlpha) + (blend * inverseBackAlpha) + (premulBack * inverseValueAlpha)) + 255) >> 8);

                        firstWindow[currentSession + i] = back;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void SplitDirectory(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // Two bytes per pixel, gray then alpha, in both source and destination, so pixel i
            // sits at offset + 2 * i; the coverage array advances one byte per pixel.
            for (int i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    byte valueMonochrome = valuesToken[queryInitialized + (2 * i)];
                    byte valueAlpha = valuesToken[queryInitialized + (2 * i) + 1];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        valueAlpha = (byte)(((valueAlpha * propStoreHeader[childWrapper + i]) + 255) >> 8);
                    }

                    if (valueAlpha != 0)
                    {
                        byte blend = (byte)(((valueMonochrome * valueAlpha) + 255) >> 8);

                        byte back = firstWindow[currentSession + (2 * i)];
                        // Unlike OpenDisk, the destination carries its own alpha, and the backdrop
                        // gray is weighted by it.
                        byte backa = firstWindow[currentSession + (2 * i) + 1];

                        byte premulBack = (byte)(((back * backa) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - valueAlpha);
                        byte inverseBackAlpha = (byte)(255 - backa);

                        back = (byte)(((Math.Max(blend * backa, premulBack * valueAlpha) + (blend * inverseBackAlpha) + (premulBack * inverseValueAlpha)) + 255) >> 8);
                        // The gray result above reads the old backa, so it must be computed before
                        // backa is replaced by the union alpha; swapping these two lines would
                        // change the gray value.
                        backa = (byte)(valueAlpha + backa - (((valueAlpha * backa) + 255) >> 8));

                        firstWindow[currentSession + (2 * i)] = back;
                        firstWindow[currentSession + (2 * i) + 1] = backa;
                    }
                }
            }
        }

        /// <inheritdoc/>
        internal override void SplitDirectory(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte backa;
            byte blend;

            // Gray sits in the low byte and alpha in bits 8–15, as in the fill overload of
            // OpenDisk.
            byte valueMonochrome = (byte)(valuesToken & 0xFF);

            for (int i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    byte fillAlpha = (byte)((valuesToken >> 8) & 0xFF);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        fillAlpha = (byte)(((fillAlpha * queryInitialized[propStoreHeader + i]) + 255) >> 8);
                    }

                    if (fillAlpha != 0)
                    {
                        blend = (byte)(((valueMonochrome * fillAlpha) + 255) >> 8);

                        byte back = firstWindow[currentSession + (2 * i)];
                        // backa is declared outside the loop but reloaded from each destination
                        // pixel here, so no value carries over between pixels.
                        backa = firstWindow[currentSession + (2 * i) + 1];

                        byte premulBack = (byte)(((back * backa) + 255) >> 8);

                        byte inverseValueAlpha = (byte)(255 - fillAlpha);
                        byte inverseBackAlpha = (byte)(255 - backa);

                        back = (byte)(((Math.Max(blend * backa, premulBack * fillAlpha) + (blend * inverseBackAlpha) + (premulBack * inverseValueAlpha)) + 255) >> 8);
                        // Union alpha again: fill alpha 100 over backdrop alpha 100 gives 100 +
                        // 100 - ((10000 + 255) >> 8) = 200 - 40 = 160.
                        backa = (byte)(fillAlpha + backa - (((fillAlpha * backa) + 255) >> 8));

                        firstWindow[currentSession + (2 * i)] = back;
                        firstWindow[currentSession + (2 * i) + 1] = backa;
                    }
                }
            }
        }
    }
}
