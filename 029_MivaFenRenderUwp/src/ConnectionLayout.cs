/*
 * Composites source pixels onto a destination buffer in place, a span at a time, weighting each
 * source pixel by its own alpha and by a coverage byte from a separate mask array. Overloads
 * differ in layout: packed 32-bit ints with alpha in the top byte, four bytes R, G, B, A, two
 * bytes value and alpha, one gray byte, or three RGB bytes. They also differ in taking either a
 * source array read in step with the destination or one packed color for every pixel. Where the
 * destination has alpha, the result alpha is the union of both and color weights are renormalized
 * by it; otherwise colors mix linearly.
 */
namespace MivaFen.Render.Uwp
{
    internal class ConnectionLayout : ActivatorEditor
    {
        public ConnectionLayout()
        {
        }

        /// <summary>
        /// Blends keywordsEnabled packed ARGB ints from addressList, starting at nameInstance, over
        /// logCollection starting at childUrl, with the mask read from timerHandle starting at
        /// currentGenerator. All three arrays advance by one element per pixel, so each needs
        /// keywordsEnabled entries past its offset.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, backdropAlpha, sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue;
            double compositeOpacity, compositeColor, compositeAlpha;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                // Scales source alpha by the mask with (a * m + 255) >> 8, an integer
                // approximation of a * m / 255. For example a = 128, m = 255 gives (32640 + 255)
                // >> 8 = 128, and m = 0 gives 255 >> 8 = 0 for any a, so a zero mask needs no
                // separate test here.
                sourceAlpha = (byte)((((addressList[nameInstance + x] >> 24) & 0xFF) * timerHandle[currentGenerator + x] + 0xFF) >> 8);

                if (sourceAlpha == 0)
                {
                    continue;
                }

                // A fully opaque result replaces the destination pixel unchanged. Only a = 255
                // with m = 255 reaches this: (255 * 255 + 255) >> 8 = 255, while m = 254 gives
                // 254.
                if (sourceAlpha == 0xFF)
                {
                    logCollection[childUrl + x] = addressList[nameInstance + x];
                    continue;
                }

                sourceRed = (byte)((addressList[nameInstance + x] >> 16) & 0xFF);
                sourceGreen = (byte)((addressList[nameInstance + x] >> 8) & 0xFF);
                sourceBlue = (byte)((addressList[nameInstance + x]) & 0xFF);

                backdropAlpha = (byte)(logCollection[childUrl + x] >> 24 & 0xFF);
                backdropRed = (byte)((logCollection[childUrl + x] >> 16) & 0xFF);
                backdropGreen = (byte)((logCollection[childUrl + x] >> 8) & 0xFF);
                backdropBlue = (byte)((logCollection[childUrl + x]) & 0xFF);

                compositeOpacity = sourceAlpha / 255.0;

                // An opaque destination stays opaque and keeps the plain weights, so this step
                // runs only when backdrop alpha is below 255. The new alpha is b + s - b * s, and
                // dividing the opacity by it gives the source's share of the combined coverage.
                // Example: b = 0, s = 0.5 give alpha 0.5 and opacity 1, so the color becomes the
                // source color; b = 0.5, s = 0.5 give alpha 0.75, stored as 191 after truncation,
                // and opacity 2/3. compositeAlpha cannot be zero here because s is positive after
                // the checks above.
                if (backdropAlpha != 0xFF)
                {
                    compositeAlpha = backdropAlpha / 255.0;
                    compositeAlpha = (compositeAlpha + compositeOpacity) - (compositeAlpha * compositeOpacity);
                    backdropAlpha = (byte)(compositeAlpha * 255.0);
                    compositeOpacity /= compositeAlpha;
                }

                // Destination weight; the two weights sum to 1, so each channel is a convex mix
                // and the truncating byte casts stay within 0..255.
                compositeColor = (1 - compositeOpacity);

                backdropBlue = (byte)(backdropBlue * compositeColor + sourceBlue * compositeOpacity);
                backdropGreen = (byte)(backdropGreen * compositeColor + sourceGreen * compositeOpacity);
                backdropRed = (byte)(backdropRed * compositeColor + sourceRed * compositeOpacity);

                // Repacks alpha into the top byte and red, green, blue below it, the same layout
                // the reads above unpack.
                logCollection[childUrl + x] = (int)((backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue);
            }
        }

        /// <summary>
        /// Single-color variant: addressList is one packed ARGB color applied to every pixel, and
        /// nameInstance from offset timerHandle is the mask. The color is unpacked once before the
        /// loop; only its alpha is rescaled per pixel.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte sourceAlpha, backdropAlpha, backdropRed, backdropGreen, backdropBlue;
            byte sourceOpacity = (byte)((addressList >> 24) & 0xFF);
            byte sourceRed = (byte)((addressList >> 16) & 0xFF);
            byte sourceGreen = (byte)((addressList >> 8) & 0xFF);
            byte sourceBlue = (byte)((addressList) & 0xFF);
            double compositeOpacity, compositeColor, compositeAlpha;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                sourceAlpha = (byte)((sourceOpacity * nameInstance[timerHandle + x] + 0xFF) >> 8);

                if (sourceAlpha == 0)
                {
                    continue;
                }

                if (sourceAlpha == 0xFF)
                {
                    // Writes the packed color itself, which equals the blended result when the
                    // scaled alpha is 255.
                    logCollection[childUrl + x] = addressList;
                    continue;
                }

                backdropAlpha = (byte)(logCollection[childUrl + x] >> 24 & 0xFF);
                backdropRed = (byte)((logCollection[childUrl + x] >> 16) & 0xFF);
                backdropGreen = (byte)((logCollection[childUrl + x] >> 8) & 0xFF);
                backdropBlue = (byte)((logCollection[childUrl + x]) & 0xFF);

                compositeOpacity = sourceAlpha / 255.0;

                if (backdropAlpha != 0xFF)
                {
                    compositeAlpha = backdropAlpha / 255.0;
                    compositeAlpha = (compositeAlpha + compositeOpacity) - (compositeAlpha * compositeOpacity);
                    backdropAlpha = (byte)(compositeAlpha * 255.0);
                    compositeOpacity /= compositeAlpha;
                }

                compositeColor = (1 - compositeOpacity);

                backdropBlue = (byte)(backdropBlue * compositeColor + sourceBlue * compositeOpacity);
                backdropGreen = (byte)(backdropGreen * compositeColor + sourceGreen * compositeOpacity);
                backdropRed = (byte)(backdropRed * compositeColor + sourceRed * compositeOpacity);

                logCollection[childUrl + x] = (int)((backdropAlpha << 24) + (backdropRed << 16) + (backdropGreen << 8) + backdropBlue);
            }
        }

        /// <summary>
        /// Byte-layout variant: destination and source hold four bytes per pixel in R, G, B, A
        /// order, so both index with 4 * x, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, backdropAlpha, sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue;
            double compositeOpacity, compositeColor, compositeAlpha;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                // A zero mask byte leaves the destination pixel untouched; unlike the packed-int
                // overloads, this test runs before the source is read.
                if (timerHandle[currentGenerator + x] == 0)
                {
                    continue;
                }

                sourceAlpha = addressList[nameInstance + 4 * x + 3];

                if (sourceAlpha == 0)
                {
                    continue;
                }

                sourceRed = addressList[nameInstance + 4 * x];
                sourceGreen = addressList[nameInstance + 4 * x + 1];
                sourceBlue = addressList[nameInstance + 4 * x + 2];

                backdropRed = logCollection[childUrl + 4 * x];
                backdropGreen = logCollection[childUrl + 4 * x + 1];
                backdropBlue = logCollection[childUrl + 4 * x + 2];
                backdropAlpha = logCollection[childUrl + 4 * x + 3];

                // Mask and alpha combine in floating point rather than by the integer shift.
                // Example: m = 128, a = 255 give 128 * 255 / 255 / 255, about 0.502. There is no
                // shortcut for full opacity; an opacity of exactly 1 falls through the blend and
                // yields the source color with alpha 255.
                compositeOpacity = timerHandle[currentGenerator + x] * sourceAlpha / 255.0 / 255.0;

                if (backdropAlpha != 0xFF)
                {
                    compositeAlpha = backdropAlpha / 255.0;
                    compositeAlpha = (compositeAlpha + compositeOpacity) - (compositeAlpha * compositeOpacity);
                    backdropAlpha = (byte)(compositeAlpha * 255.0);
                    compositeOpacity /= compositeAlpha;
                }

                compositeColor = (1 - compositeOpacity);

                backdropBlue = (byte)(backdropBlue * compositeColor + sourceBlue * compositeOpacity);
                backdropGreen = (byte)(backdropGreen * compositeColor + sourceGreen * compositeOpacity);
                backdropRed = (byte)(backdropRed * compositeColor + sourceRed * compositeOpacity);

                logCollection[childUrl + 4 * x] = backdropRed;
                logCollection[childUrl + 4 * x + 1] = backdropGreen;
                logCollection[childUrl + 4 * x + 2] = backdropBlue;
                logCollection[childUrl + 4 * x + 3] = backdropAlpha;
            }
        }

        /// <summary>
        /// Single-color variant of the four-byte layout: the color's red, green and blue are
        /// unpacked once, while its alpha is re-read and scaled inside the loop.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte sourceAlpha, backdropAlpha, backdropRed, backdropGreen, backdropBlue;
            byte sourceRed = (byte)((addressList >> 16) & 0xFF);
            byte sourceGreen = (byte)((addressList >> 8) & 0xFF);
            byte sourceBlue = (byte)((addressList) & 0xFF);
            double compositeOpacity, compositeColor, compositeAlpha;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (nameInstance[timerHandle + x] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)((addressList >> 24) & 0xFF);

                if (sourceAlpha == 0)
                {
                    continue;
                }

                // Same (a * m + 255) >> 8 scaling as the packed-int overloads; with a and m both
                // nonzero the result is at least (1 + 255) >> 8 = 1, so no second zero test
                // follows.
                sourceAlpha = (byte)((sourceAlpha * nameInstance[timerHandle + x] + 0xFF) >> 8);

                // Full opacity writes the color directly, with alpha byte 255.
                if (sourceAlpha == 0xFF)
                {
                    logCollection[childUrl + 4 * x] = sourceRed;
                    logCollection[childUrl + 4 * x + 1] = sourceGreen;
                    logCollection[childUrl + 4 * x + 2] = sourceBlue;
                    logCollection[childUrl + 4 * x + 3] = sourceAlpha;
                    continue;
                }

                backdropRed = logCollection[childUrl + 4 * x];
                backdropGreen = logCollection[childUrl + 4 * x + 1];
                backdropBlue = logCollection[childUrl + 4 * x + 2];
                backdropAlpha = logCollection[childUrl + 4 * x + 3];

                compositeOpacity = sourceAlpha / 255.0;

                if (backdropAlpha != 0xFF)
                {
                    compositeAlpha = backdropAlpha / 255.0;
                    compositeAlpha = (compositeAlpha + compositeOpacity) - (compositeAlpha * compositeOpacity);
                    backdropAlpha = (byte)(compositeAlpha * 255.0);
                    compositeOpacity /= compositeAlpha;
                }

                compositeColor = (1 - compositeOpacity);

                backdropBlue = (byte)(backdropBlue * compositeColor + sourceBlue * compositeOpacity);
                backdropGreen = (byte)(backdropGreen * compositeColor + sourceGreen * compositeOpacity);
                backdropRed = (byte)(backdropRed * compositeColor + sourceRed * compositeOpacity);

                logCollection[childUrl + 4 * x] = backdropRed;
                logCollection[childUrl + 4 * x + 1] = backdropGreen;
                logCollection[childUrl + 4 * x + 2] = backdropBlue;
                logCollection[childUrl + 4 * x + 3] = backdropAlpha;
            }
        }

        /// <summary>
        /// Blends into a one-byte-per-pixel destination that stores no alpha. The source holds two
        /// bytes per pixel, the first blended as the value and the second used as its alpha, so
        /// source reads use 2 * x while destination and mask use x.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, alpha, backdropAlpha;
            double compositeOpacity, compositeColor;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (timerHandle[currentGenerator + x] == 0)
                {
                    continue;
                }

                alpha = addressList[nameInstance + 2 * x + 1];

                if (alpha == 0)
                {
                    continue;
                }

                sourceAlpha = addressList[nameInstance + 2 * x];
                backdropAlpha = logCollection[childUrl + x];

                // Opacity is mask times source alpha over 255 squared, and the value is a straight
                // linear mix toward the source byte; no alpha union applies because the
                // destination has none. Example: m = 255, alpha = 51 give 0.2, so backdrop 100 and
                // source 200 mix to roughly 100 * 0.8 + 200 * 0.2 = 120 before truncation.
                compositeOpacity = (timerHandle[currentGenerator + x] * alpha / 255.0) / 255.0;

                compositeColor = (1 - compositeOpacity);

                backdropAlpha = (byte)(backdropAlpha * compositeColor + sourceAlpha * compositeOpacity);

                logCollection[childUrl + x] = backdropAlpha;
            }
        }

        /// <summary>
        /// Single-color variant: addressList packs alpha in bits 8-15 and the gray value in bits
        /// 0-7; the loop skips a pixel when either its mask byte or that alpha is zero.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backdropAlpha;
            byte alpha = (byte)((addressList >> 8) & 0xFF);
            byte gray = (byte)((addressList) & 0xFF);
            double compositeOpacity, compositeColor;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (nameInstance[timerHandle + x] == 0 || alpha == 0)
                {
                    continue;
                }

                backdropAlpha = logCollection[childUrl + x];

                compositeOpacity = (nameInstance[timerHandle + x] * alpha / 255.0) / 255.0;
                compositeColor = (1 - compositeOpacity);

                backdropAlpha = (byte)(backdropAlpha * compositeColor + gray * compositeOpacity);

                logCollection[childUrl + x] = backdropAlpha;
            }
        }

        /// <summary>
        /// Two-byte destination of value then alpha, blended from a two-byte source of the same
        /// layout; the alpha union and renormalization match the four-byte overloads, applied to
        /// the single value channel.
        /// </summary>
        internal override void UpdateImage(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, backdropAlpha, alpha, backdropValue;
            double compositeOpacity, compositeColor, compositeAlpha;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (timerHandle[currentGenerator + x] == 0)
                {
                    continue;
                }

                alpha = addressList[nameInstance + 2 * x + 1];

                if (alpha == 0)
                {
                    continue;
                }

                sourceAlpha = addressList[nameInstance + 2 * x];
                backdropValue = logCollection[childUrl + 2 * x];
                backdropAlpha = logCollection[childUrl + 2 * x + 1];

                compositeOpacity = (timerHandle[currentGenerator + x] * alpha / 255.0) / 255.0;

                if (backdropAlpha != 0xFF)
                {
                    compositeAlpha = backdropAlpha / 255.0;
                    compositeAlpha = (compositeAlpha + compositeOpacity) - (compositeAlpha * compositeOpacity);
                    backdropAlpha = (byte)(compositeAlpha * 255.0);
                    compositeOpacity /= compositeAlpha;
                }

                compositeColor = (1 - compositeOpacity);

                backdropValue = (byte)(backdropValue * compositeColor + sourceAlpha * compositeOpacity);

                logCollection[childUrl + 2 * x] = backdropValue;
                logCollection[childUrl + 2 * x + 1] = backdropAlpha;
            }
        }

        /// <summary>
        /// Single-color form of the two-byte blend, with alpha and gray unpacked from bits 8-15 and
        /// 0-7 of addressList.
        /// </summary>
        internal override void UpdateImage(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backdropAlpha, backdropValue;
            byte alpha = (byte)((addressList >> 8) & 0xFF);
            byte gray = (byte)((addressList) & 0xFF);
            double compositeOpacity, compositeColor, compositeAlpha;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (nameInstance[timerHandle + x] == 0 || alpha == 0)
                {
                    continue;
                }

                backdropValue = logCollection[childUrl + 2 * x];
                backdropAlpha = logCollection[childUrl + 2 * x + 1];

                compositeOpacity = (nameInstance[timerHandle + x] * alpha / 255.0) / 255.0;

                if (backdropAlpha != 0xFF)
                {
                    compositeAlpha = backdropAlpha / 255.0;
                    compositeAlpha = (compositeAlpha + compositeOpacity) - (compositeAlpha * compositeOpacity);
                    backdropAlpha = (byte)(compositeAlpha * 255.0);
                    compositeOpacity /= compositeAlpha;
                }

                compositeColor = (1 - compositeOpacity);

                backdropValue = (byte)(backdropValue * compositeColor + gray * compositeOpacity);

                logCollection[childUrl + 2 * x] = backdropValue;
                logCollection[childUrl + 2 * x + 1] = backdropAlpha;
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels into a three-byte RGB destination, so source
        /// offsets use 4 * x and destination offsets 3 * x. The destination has no alpha, so the
        /// mix is linear and no alpha byte is written.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue;
            double compositeOpacity, compositeColor;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (timerHandle[currentGenerator + x] == 0)
                {
                    continue;
                }

                sourceAlpha = addressList[nameInstance + 4 * x + 3];

                if (sourceAlpha == 0)
                {
                    continue;
                }

                sourceRed = addressList[nameInstance + 4 * x];
                sourceGreen = addressList[nameInstance + 4 * x + 1];
                sourceBlue = addressList[nameInstance + 4 * x + 2];

                backdropRed = logCollection[childUrl + 3 * x];
                backdropGreen = logCollection[childUrl + 3 * x + 1];
                backdropBlue = logCollection[childUrl + 3 * x + 2];

                compositeOpacity = (timerHandle[currentGenerator + x] * sourceAlpha / 255.0) / 255.0;

                compositeColor = 1 - compositeOpacity;

                backdropBlue = (byte)(backdropBlue * compositeColor + sourceBlue * compositeOpacity);
                backdropGreen = (byte)(backdropGreen * compositeColor + sourceGreen * compositeOpacity);
                backdropRed = (byte)(backdropRed * compositeColor + sourceRed * compositeOpacity);

                logCollection[childUrl + 3 * x] = backdropRed;
                logCollection[childUrl + 3 * x + 1] = backdropGreen;
                logCollection[childUrl + 3 * x + 2] = backdropBlue;
            }
        }

        /// <summary>
        /// Single-color form of the three-byte blend; the color's top-byte alpha times the mask,
        /// over 255 squared, sets the opacity for each pixel.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte backdropRed, backdropGreen, backdropBlue;
            byte sourceOpacity = (byte)((addressList >> 24) & 0xFF);
            byte sourceRed = (byte)((addressList >> 16) & 0xFF);
            byte sourceGreen = (byte)((addressList >> 8) & 0xFF);
            byte sourceBlue = (byte)((addressList) & 0xFF);
            double compositeOpacity, compositeColor;

            for (int x = 0; x < keywordsEnabled; x++)
            {
                if (nameInstance[timerHandle + x] == 0 || sourceOpacity == 0)
                {
                    continue;
                }

                backdropRed = logCollection[childUrl + 3 * x];
                backdropGreen = logCollection[childUrl + 3 * x + 1];
                backdropBlue = logCollection[childUrl + 3 * x + 2];

                compositeOpacity = (nameInstance[timerHandle + x] * sourceOpacity / 255.0) / 255.0;

                compositeColor = (1 - compositeOpacity);

                backdropBlue = (byte)(backdropBlue * compositeColor + sourceBlue * compositeOpacity);
                backdropGreen = (byte)(backdropGreen * compositeColor + sourceGreen * compositeOpacity);
                backdropRed = (byte)(backdropRed * compositeColor + sourceRed * compositeOpacity);

                logCollection[childUrl + 3 * x] = backdropRed;
                logCollection[childUrl + 3 * x + 1] = backdropGreen;
                logCollection[childUrl + 3 * x + 2] = backdropBlue;
            }
        }
    }
}
