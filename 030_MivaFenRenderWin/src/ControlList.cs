/*
 * Blends a source into a destination span pixel by pixel, and writes the results back into the
 * destination array in place. Each method walks `fontCollection` pixels, starting from the offsets
 * it is given. The overloads differ by destination layout: packed 32-bit ints, or rows of 4, 2, 1
 * or 3 bytes per pixel. They also differ by source: a per-pixel array, or one packed int colour
 * used for every pixel. Every method also reads one mask byte per pixel, and the source alpha is
 * scaled by that byte and halved. Where the destination carries alpha, the new alpha follows a + b
 * − a·b and the colour weight is divided by it.
 */
namespace MivaFen.Render.Win
{
    internal class ControlList : BitmapManager
    {
        public ControlList()
        {
        }

        /// <summary>
        /// Blends packed 32-bit source pixels (alpha in bits 24–31, then three colour bytes) into
        /// packed destination pixels, one mask byte per pixel. The destination, source and mask
        /// offsets plus `fontCollection` must stay inside their arrays, or indexing throws.
        /// </summary>
        internal override void AllocateTextFile(int[] previousMessage, int wrapperInitialized, int fontCollection, int[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte pixelColor, pixelColor1, pixelColor2, pixelColor3, multiplier1, multiplier2, multiplier3, multiplier4;
            double dbx, srca, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                // The `+ 255 >> 8` approximates a division by 255. For example, source alpha 200
                // with mask 255 gives (51000 + 255) >> 8 = 200, and halving makes it 100.
                multiplier4 = (byte)(((handlerDisposed[windowCollection + i] >> 24 & 255) * uriLength[captionEnabled + i] + 255) >> 8);
                //Color opacity divides by 2 to make effect visible.
                multiplier4 /= 2;

                // if opacity is zero, keep destination color
                if (multiplier4 == 0)
                    continue;

                // if opacity is 255, use source color
                if (multiplier4 == 255)
                {
                    previousMessage[wrapperInitialized + i] = handlerDisposed[windowCollection + i];
                }
                else
                {
                    // The source colour bytes are read only here, after the zero-alpha skip, so
                    // fully transparent pixels cost no extraction.
                    multiplier1 = (byte)(handlerDisposed[windowCollection + i] >> 16 & 255);
                    multiplier2 = (byte)(handlerDisposed[windowCollection + i] >> 8 & 255);
                    multiplier3 = (byte)(handlerDisposed[windowCollection + i] & 255);

                    pixelColor = (byte)(previousMessage[wrapperInitialized + i] >> 24 & 255);
                    pixelColor1 = (byte)(previousMessage[wrapperInitialized + i] >> 16 & 255);
                    pixelColor2 = (byte)(previousMessage[wrapperInitialized + i] >> 8 & 255);
                    pixelColor3 = (byte)(previousMessage[wrapperInitialized + i] & 255);

                    dbx = multiplier4 / 255d;

                    // When the destination is opaque, its alpha stays 255 and the weight is used
                    // unchanged. Otherwise the new alpha is srca + dbx − srca·dbx. For example,
                    // destination alpha 128 with weight 100/255 gives about 0.697, which is stored
                    // as 177.
                    if (pixelColor != 255)
                    {
                        srca = pixelColor / 255d;
                        resa = srca + dbx - srca * dbx;
                        pixelColor = (byte)(resa * 255d);
                        // Dividing the weight by the new alpha makes a source over a more
                        // transparent destination count for more. In the example above, 0.392
                        // becomes about 0.562. With destination alpha 0 the weight becomes 1, and
                        // the source colour replaces the old one.
                        dbx = dbx / resa;
                    }

                    // Each channel is a linear mix whose two weights sum to 1. The `(byte)` cast
                    // truncates rather than rounds.
                    double dbMultiplier = 1 - dbx;
                    pixelColor3 = (byte)(pixelColor3 * dbMultiplier + multiplier3 * dbx);
                    pixelColor2 = (byte)(pixelColor2 * dbMultiplier + multiplier2 * dbx);
                    pixelColor1 = (byte)(pixelColor1 * dbMultiplier + multiplier1 * dbx);
                    // Shifting the alpha byte into bits 24–31 can make the int negative. Because
                    // the four fields occupy separate bits, adding them still packs the channels
                    // correctly.
                    previousMessage[wrapperInitialized + i] = (pixelColor << 24) + (pixelColor1 << 16) + (pixelColor2 << 8) + pixelColor3;
                }
            }
        }

        /// <summary>
        /// Same blend as the packed-array overload, but one packed colour `handlerDisposed` is used
        /// for every pixel. Only the mask varies per pixel, so the colour bytes are split once,
        /// before the loop.
        /// </summary>
        internal override void AllocateTextFile(int[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte pixelColor, pixelColor1, pixelColor2, pixelColor3;

            // Despite its name, `srcBlue` holds bits 24–31 of the packed colour, and that byte is
            // used as the source alpha.
            byte srcBlue = (byte)(handlerDisposed >> 24 & 255);

            byte multiplier;
            byte multiplier1 = (byte)(handlerDisposed >> 16 & 255);
            byte multiplier2 = (byte)(handlerDisposed >> 8 & 255);
            byte multiplier3 = (byte)(handlerDisposed & 255);

            double dbx, srca, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                // `+` binds tighter than `>>`, so this is (alpha · mask + 255) >> 8, the same
                // scaling as in the array overload.
                multiplier = (byte)(srcBlue * windowCollection[uriLength + i] + 255 >> 8);
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                //If opacity is zero, keep destination color
                if (multiplier == 0)
                {
                    continue;
                }

                //If opacity is 255, use source color
                if (multiplier == 255)
                {
                    previousMessage[wrapperInitialized + i] = handlerDisposed;
                }
                else
                {
                    pixelColor = (byte)(previousMessage[wrapperInitialized + i] >> 24 & 255);
                    pixelColor1 = (byte)(previousMessage[wrapperInitialized + i] >> 16 & 255);
                    pixelColor2 = (byte)(previousMessage[wrapperInitialized + i] >> 8 & 255);
                    pixelColor3 = (byte)(previousMessage[wrapperInitialized + i] & 255);

                    dbx = multiplier / 255d;

                    // Same destination-alpha composition as the packed-array overload; the new
                    // alpha is written back into bits 24–31.
                    if (pixelColor != 255)
                    {
                        srca = pixelColor / 255d;
                        resa = srca + dbx - srca * dbx;
                        pixelColor = (byte)(resa * 255d);
                        dbx = dbx / resa;
                    }

                    double dbMultiplier = 1 - dbx;
                    pixelColor3 = (byte)(pixelColor3 * dbMultiplier + multiplier3 * dbx);
                    pixelColor2 = (byte)(pixelColor2 * dbMultiplier + multiplier2 * dbx);
                    pixelColor1 = (byte)(pixelColor1 * dbMultiplier + multiplier1 * dbx);
                    previousMessage[wrapperInitialized + i] = (pixelColor << 24) + (pixelColor1 << 16) + (pixelColor2 << 8) + pixelColor3;
                }
            }
        }

        /// <summary>
        /// Blends a 4-bytes-per-pixel source into a 4-bytes-per-pixel destination. Bytes 0–2 of
        /// each pixel are colour and byte 3 is alpha, and both arrays are stepped by 4·i from their
        /// offsets.
        /// </summary>
        internal override void AllocateTextFile(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte pixelColor, pixelColor1, pixelColor2, pixelColor3, multiplier1, multiplier2, multiplier3, multiplier4;
            double dbx, srca, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                // A zero mask byte skips the pixel before any pixel bytes are read, so the
                // destination keeps its value.
                if (uriLength[captionEnabled + i] == 0)
                    continue;
                multiplier4 = handlerDisposed[windowCollection + 4 * i + 3];
                //Color opacity divides by 2 to make effect visible.
                multiplier4 /= 2;

                // if opacity is zero, keep destination color
                if (multiplier4 == 0)
                    continue;

                multiplier1 = handlerDisposed[windowCollection + 4 * i];
                multiplier2 = handlerDisposed[windowCollection + 4 * i + 1];
                multiplier3 = handlerDisposed[windowCollection + 4 * i + 2];

                pixelColor1 = previousMessage[wrapperInitialized + 4 * i];
                pixelColor2 = previousMessage[wrapperInitialized + 4 * i + 1];
                pixelColor3 = previousMessage[wrapperInitialized + 4 * i + 2];
                pixelColor = previousMessage[wrapperInitialized + 4 * i + 3];

                // Here the mask is folded into the weight as a fraction, not as a shifted byte.
                // The int product is divided by 255 twice. For example, mask 255 with source alpha
                // 255 (halved to 127) gives 127/255 ≈ 0.498.
                dbx = uriLength[captionEnabled + i] * multiplier4 / 255d / 255d;

                if (pixelColor != 255)
                {
                    srca = pixelColor / 255d;
                    resa = srca + dbx - srca * dbx;
                    pixelColor = (byte)(resa * 255d);
                    dbx = dbx / resa;
                }

                double dbMultiplier = 1 - dbx;
                pixelColor3 = (byte)(pixelColor3 * dbMultiplier + multiplier3 * dbx);
                pixelColor2 = (byte)(pixelColor2 * dbMultiplier + multiplier2 * dbx);
                pixelColor1 = (byte)(pixelColor1 * dbMultiplier + multiplier1 * dbx);

                // Each colour byte goes back to the position it was read from, with the new alpha
                // in byte 3.
                previousMessage[wrapperInitialized + 4 * i] = pixelColor1;
                previousMessage[wrapperInitialized + 4 * i + 1] = pixelColor2;
                previousMessage[wrapperInitialized + 4 * i + 2] = pixelColor3;
                previousMessage[wrapperInitialized + 4 * i + 3] = pixelColor;
            }
        }

        /// <summary>
        /// Blends one packed colour into a 4-bytes-per-pixel destination. Byte 0 takes bits 16–23
        /// of the colour, byte 1 takes bits 8–15, byte 2 takes bits 0–7, and byte 3 is alpha.
        /// </summary>
        internal override void AllocateTextFile(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte pixelColor, pixelColor1, pixelColor2, pixelColor3, multiplier;

            byte srcRed = (byte)(handlerDisposed >> 16 & 255);
            byte srcGreen = (byte)(handlerDisposed >> 8 & 255);
            byte srcBlue = (byte)(handlerDisposed & 255);

            double dbx, srca, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                if (windowCollection[uriLength + i] == 0)
                    continue;
                // In this overload the alpha is halved before the mask is applied, the reverse of
                // the packed-int overloads. Alpha 255 becomes 127, and with mask 255 the step
                // below gives (127·255 + 255) >> 8 = 127.
                multiplier = (byte)(handlerDisposed >> 24 & 255);
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                // if opacity is zero, keep destination color
                if (multiplier == 0)
                    continue;

                // Precedence makes this (alpha · mask + 255) >> 8, an approximate division by 255.
                multiplier = (byte)(multiplier * windowCollection[uriLength + i] + 255 >> 8);

                //If opacity is 255, use source color
                if (multiplier == 255)
                {
                    previousMessage[wrapperInitialized + 4 * i] = srcRed;
                    previousMessage[wrapperInitialized + 4 * i + 1] = srcGreen;
                    previousMessage[wrapperInitialized + 4 * i + 2] = srcBlue;
                    previousMessage[wrapperInitialized + 4 * i + 3] = multiplier;
                }
                else
                {
                    pixelColor1 = previousMessage[wrapperInitialized + 4 * i];
                    pixelColor2 = previousMessage[wrapperInitialized + 4 * i + 1];
                    pixelColor3 = previousMessage[wrapperInitialized + 4 * i + 2];
                    pixelColor = previousMessage[wrapperInitialized + 4 * i + 3];

                    // The weight is a 0–1 fraction from the masked alpha. The composition below
                    // then follows the same rules as the 4-byte array overload.
                    dbx = multiplier / 255d;

                    if (pixelColor != 255)
                    {
                        srca = pixelColor / 255d;
                        resa = srca + dbx - srca * dbx;
                        pixelColor = (byte)(resa * 255d);
                        dbx = dbx / resa;
                    }

                    double dbMultiplier = 1 - dbx;
                    pixelColor3 = (byte)(pixelColor3 * dbMultiplier + srcBlue * dbx);
                    pixelColor2 = (byte)(pixelColor2 * dbMultiplier + srcGreen * dbx);
                    pixelColor1 = (byte)(pixelColor1 * dbMultiplier + srcRed * dbx);

                    previousMessage[wrapperInitialized + 4 * i] = pixelColor1;
                    previousMessage[wrapperInitialized + 4 * i + 1] = pixelColor2;
                    previousMessage[wrapperInitialized + 4 * i + 2] = pixelColor3;
                    previousMessage[wrapperInitialized + 4 * i + 3] = pixelColor;
                }
            }
        }

        /// <summary>
        /// Blends a source of 2 bytes per pixel (value in byte 0, alpha in byte 1) into a
        /// destination of 1 byte per pixel.
        /// </summary>
        internal override void RebuildEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte pixelColor, multiplier1, multiplier;
            double dbx, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                if (uriLength[captionEnabled + i] == 0)
                    continue;
                multiplier1 = handlerDisposed[windowCollection + 2 * i + 1];
                //Color opacity divides by 2 to make effect visible.
                multiplier1 /= 2;

                // if opacity is zero, keep destination color
                if (multiplier1 == 0)
                    continue;

                multiplier = handlerDisposed[windowCollection + 2 * i];

                pixelColor = previousMessage[wrapperInitialized + i];

                // The weight is mask · halved alpha / 65025. For example, mask 255 with alpha 200
                // (halved to 100) gives about 0.392.
                dbx = uriLength[captionEnabled + i] * multiplier1 / 255d / 255d;

                // The destination has no alpha byte, so there is no alpha composition here, only a
                // straight mix of the old byte and the source value.
                resa = 1 - dbx;
                pixelColor = (byte)(pixelColor * resa + multiplier * dbx);

                previousMessage[wrapperInitialized + i] = pixelColor;
            }
        }

        /// <summary>
        /// One packed colour over a 1-byte-per-pixel destination. Bits 8–15 act as the alpha and
        /// bits 0–7 as the value; the upper bytes are ignored.
        /// </summary>
        internal override void RebuildEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte pixelColor, multiplier;

            byte srcGreen = (byte)(handlerDisposed >> 8 & 255);
            byte srcBlue = (byte)(handlerDisposed & 255);

            double dbx, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                if (windowCollection[uriLength + i] == 0)
                    continue;
                multiplier = srcGreen;
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                // Packed alpha below 2 halves to 0. In that case every pixel is skipped, even
                // under a full mask.
                if (multiplier == 0)
                    continue;

                pixelColor = previousMessage[wrapperInitialized + i];

                // Same weight as the array overload: the mask byte times the halved alpha, divided
                // by 255 twice.
                dbx = windowCollection[uriLength + i] * multiplier / 255d / 255d;

                resa = 1 - dbx;
                pixelColor = (byte)(pixelColor * resa + srcBlue * dbx);

                previousMessage[wrapperInitialized + i] = pixelColor;
            }
        }

        /// <summary>
        /// Blends a 2-bytes-per-pixel source into a 2-bytes-per-pixel destination. In both, byte 0
        /// is the value and byte 1 is alpha, so the destination alpha takes part in the result.
        /// </summary>
        internal override void ReplaceReference(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte pixelColor, pixelColor1, multiplier, multiplier1;
            double dbx, srca, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                if (uriLength[captionEnabled + i] == 0)
                    continue;
                multiplier = handlerDisposed[windowCollection + 2 * i + 1];
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                // if opacity is zero, keep destination color
                if (multiplier == 0)
                    continue;

                multiplier1 = handlerDisposed[windowCollection + 2 * i];

                pixelColor = previousMessage[wrapperInitialized + 2 * i];
                pixelColor1 = previousMessage[wrapperInitialized + 2 * i + 1];

                dbx = uriLength[captionEnabled + i] * multiplier / 255d / 255d;

                // As in the 4-byte overloads, a non-opaque destination alpha raises the stored
                // alpha and rescales the weight for the value byte.
                if (pixelColor1 != 255)
                {
                    srca = pixelColor1 / 255d;
                    resa = srca + dbx - srca * dbx;
                    pixelColor1 = (byte)(resa * 255d);
                    dbx = dbx / resa;
                }

                double dbMultiplier = 1 - dbx;
                pixelColor = (byte)(pixelColor * dbMultiplier + multiplier1 * dbx);

                previousMessage[wrapperInitialized + 2 * i] = pixelColor;
                previousMessage[wrapperInitialized + 2 * i + 1] = pixelColor1;
            }
        }

        /// <summary>
        /// One packed colour over a 2-bytes-per-pixel destination. Bits 8–15 give the alpha and
        /// bits 0–7 the value, which are the same roles they have in the 1-byte packed overload.
        /// </summary>
        internal override void ReplaceReference(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte pixelColor, pixelColor1, multiplier;

            byte srcGreen = (byte)(handlerDisposed >> 8 & 255);
            byte srcBlue = (byte)(handlerDisposed & 255);

            double dbx, srca, resa;
            for (int i = 0; i < fontCollection; i++)
            {
                if (windowCollection[uriLength + i] == 0)
                    continue;
                multiplier = srcGreen;
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                if (multiplier == 0)
                    continue;

                pixelColor = previousMessage[wrapperInitialized + 2 * i];
                pixelColor1 = previousMessage[wrapperInitialized + 2 * i + 1];

                // The weight here is the mask byte times the halved packed alpha, divided by 255
                // twice.
                dbx = windowCollection[uriLength + i] * multiplier / 255d / 255d;

                if (pixelColor1 != 255)
                {
                    srca = pixelColor1 / 255d;
                    resa = srca + dbx - srca * dbx;
                    pixelColor1 = (byte)(resa * 255d);
                    dbx = dbx / resa;
                }

                double dbMultiplier = 1 - dbx;
                pixelColor = (byte)(pixelColor * dbMultiplier + srcBlue * dbx);

                previousMessage[wrapperInitialized + 2 * i] = pixelColor;
                previousMessage[wrapperInitialized + 2 * i + 1] = pixelColor1;
            }
        }

        /// <summary>
        /// Blends a 4-bytes-per-pixel source (colour in bytes 0–2, alpha in byte 3) into a
        /// destination of 3 bytes per pixel that has no alpha.
        /// </summary>
        internal override void CopyEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, byte[] handlerDisposed, int windowCollection, byte[] uriLength, int captionEnabled)
        {
            byte pixelColor, pixelColor1, pixelColor2, multiplier, multiplier1, multiplier2, multiplier3;
            double dbx, dby;
            for (int i = 0; i < fontCollection; i++)
            {
                if (uriLength[captionEnabled + i] == 0)
                    continue;
                multiplier = handlerDisposed[windowCollection + 4 * i + 3];
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                // if opacity is zero, keep destination color
                if (multiplier == 0)
                    continue;

                multiplier1 = handlerDisposed[windowCollection + 4 * i];
                multiplier2 = handlerDisposed[windowCollection + 4 * i + 1];
                multiplier3 = handlerDisposed[windowCollection + 4 * i + 2];

                // The destination is stepped by 3·i while the source is stepped by 4·i, so each
                // offset must match its own layout.
                pixelColor = previousMessage[wrapperInitialized + 3 * i];
                pixelColor1 = previousMessage[wrapperInitialized + 3 * i + 1];
                pixelColor2 = previousMessage[wrapperInitialized + 3 * i + 2];

                dbx = uriLength[captionEnabled + i] * multiplier / 255d / 255d;

                // With no destination alpha, each channel is a plain mix, and source byte k feeds
                // destination byte k.
                dby = 1 - dbx;
                pixelColor2 = (byte)(pixelColor2 * dby + multiplier3 * dbx);
                pixelColor1 = (byte)(pixelColor1 * dby + multiplier2 * dbx);
                pixelColor = (byte)(pixelColor * dby + multiplier1 * dbx);

                previousMessage[wrapperInitialized + 3 * i] = pixelColor;
                previousMessage[wrapperInitialized + 3 * i + 1] = pixelColor1;
                previousMessage[wrapperInitialized + 3 * i + 2] = pixelColor2;
            }
        }

        /// <summary>
        /// One packed colour over a 3-bytes-per-pixel destination. Destination byte 0 takes bits
        /// 16–23, byte 1 takes bits 8–15, and byte 2 takes bits 0–7.
        /// </summary>
        internal override void CopyEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection, int handlerDisposed, byte[] windowCollection, int uriLength)
        {
            byte pixelColor, pixelColor1, pixelColor2, multiplier;

            // `srcBlue` holds bits 24–31, which this overload uses as the alpha.
            byte srcBlue = (byte)(handlerDisposed >> 24 & 255);

            byte multiplier1 = (byte)(handlerDisposed >> 16 & 255);
            byte multiplier2 = (byte)(handlerDisposed >> 8 & 255);
            byte multiplier3 = (byte)(handlerDisposed & 255);

            double dbx, dby;
            for (int i = 0; i < fontCollection; i++)
            {
                if (windowCollection[uriLength + i] == 0)
                    continue;
                multiplier = srcBlue;
                //Color opacity divides by 2 to make effect visible.
                multiplier /= 2;

                // if opacity is zero, keep destination color
                if (multiplier == 0)
                    continue;

                pixelColor = previousMessage[wrapperInitialized + 3 * i];
                pixelColor1 = previousMessage[wrapperInitialized + 3 * i + 1];
                pixelColor2 = previousMessage[wrapperInitialized + 3 * i + 2];

                // The weight is the mask byte times the halved alpha, divided by 255 twice.
                dbx = windowCollection[uriLength + i] * multiplier / 255d / 255d;

                dby = 1 - dbx;
                pixelColor2 = (byte)(pixelColor2 * dby + multiplier3 * dbx);
                pixelColor1 = (byte)(pixelColor1 * dby + multiplier2 * dbx);
                pixelColor = (byte)(pixelColor * dby + multiplier1 * dbx);

                previousMessage[wrapperInitialized + 3 * i] = pixelColor;
                previousMessage[wrapperInitialized + 3 * i + 1] = pixelColor1;
                previousMessage[wrapperInitialized + 3 * i + 2] = pixelColor2;
            }
        }
    }
}
