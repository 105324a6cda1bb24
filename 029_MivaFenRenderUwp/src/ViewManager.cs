/*
 * Blends source pixels onto a destination in place with a two-branch per-channel formula, weighted
 * by source alpha and a per-pixel mask byte. Every overload first scales source alpha by the mask
 * with (a * m + 255) >> 8 and skips pixels whose scaled alpha is zero. It then applies the same
 * integer formula, whose terms are products of two bytes and whose results are shifted right by 8
 * back to a byte. Layouts match the sibling blender: packed ARGB ints, four-byte R, G, B, A,
 * three-byte RGB, one gray byte, or two bytes of value and alpha.
 */
namespace MivaFen.Render.Uwp
{
    internal class ViewManager : ActivatorEditor
    {
        public ViewManager()
        {
        }

        /// <summary>
        /// Packed ARGB source array and mask, both read in step with the destination from their own
        /// offsets; keywordsEnabled pixels are processed.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, destinationAlpha, sourceRed, sourceGreen, sourceBlue, destinationRed, destinationGreen, destinationBlue;
            byte i, j;
            int z, y, x, w, v, u, t;

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (timerHandle[currentGenerator + index] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)((addressList[nameInstance + index] >> 24) & 0xFF);
                sourceRed = (byte)((addressList[nameInstance + index] >> 16) & 0xFF);
                sourceGreen = (byte)((addressList[nameInstance + index] >> 8) & 0xFF);
                sourceBlue = (byte)((addressList[nameInstance + index]) & 0xFF);

                // A full mask leaves alpha unchanged, so the scaling is skipped: (a * 255 + 255)
                // >> 8 equals a for every byte a, e.g. a = 1 gives 510 >> 8 = 1. Smaller masks
                // scale alpha down.
                if (timerHandle[currentGenerator + index] < 0xFF)
                {
                    sourceAlpha = (byte)((sourceAlpha * timerHandle[currentGenerator + index] + 0xFF) >> 8);
                }

                // Since the mask is nonzero here, the scaled alpha is zero only when a * m is
                // zero, that is, when the source alpha itself is zero.
                if (sourceAlpha == 0x00)
                {
                    continue;
                }

                destinationAlpha = (byte)(logCollection[childUrl + index] >> 24 & 0xFF);
                destinationRed = (byte)((logCollection[childUrl + index] >> 16) & 0xFF);
                destinationGreen = (byte)((logCollection[childUrl + index] >> 8) & 0xFF);
                destinationBlue = (byte)((logCollection[childUrl + index]) & 0xFF);

                // i and j are the complements of destination and source alpha. z, y and x weight
                // the destination channels by source alpha, w, v and u weight the source channels
                // by destination alpha, and t is the product of both alphas; each is at most 255 *
                // 255.
                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - sourceAlpha);

                z = destinationRed * sourceAlpha;
                y = destinationGreen * sourceAlpha;
                x = destinationBlue * sourceAlpha;
                w = sourceRed * destinationAlpha;
                v = sourceGreen * destinationAlpha;
                u = sourceBlue * destinationAlpha;
                t = sourceAlpha * destinationAlpha;

                // When the source channel is zero or the weighted sum w + z stays at or below t,
                // the channel is just sR * i + dR * j, the uncovered part of each side. Otherwise
                // sA * (w + z - t) / sR is added, plus 255 for rounding, and the sum is clamped to
                // 0xFFFF so the >> 8 result fits a byte instead of wrapping in the cast. The zero
                // test also keeps the division from having a zero divisor.
                destinationRed = (byte)((sourceRed == 0 || (w + z) <= t ? sourceRed * i + destinationRed * j : System.Math.Min((sourceAlpha * (w + z - t) / (sourceRed)) + (sourceRed * i + destinationRed * j + 0xFF), 0xffff)) >> 8);
                // Worked case with both alphas 255: i = j = 0 and t = 65025. Source channel 128
                // and destination 200 give 32640 + 51000 = 83640, above t, so the result is (255 *
                // 18615 / 128 + 255) >> 8 = (37084 + 255) >> 8 = 145; a destination of 100 instead
                // stays under t and gives 0.
                destinationGreen = (byte)((sourceGreen == 0 || (v + y) <= t ? sourceGreen * i + destinationGreen * j : System.Math.Min((sourceAlpha * (v + y - t) / (sourceGreen)) + (sourceGreen * i + destinationGreen * j + 0xFF), 0xffff)) >> 8);
                destinationBlue = (byte)((sourceBlue == 0 || (u + x) <= t ? sourceBlue * i + destinationBlue * j : System.Math.Min((sourceAlpha * (u + x - t) / (sourceBlue)) + (sourceBlue * i + destinationBlue * j + 0xFF), 0xffff)) >> 8);
                // New alpha is the union sA + dA - sA * dA / 255, with the product rounded by the
                // same +255 shift. Example: 128 and 128 give 128 + 128 - ((16384 + 255) >> 8) =
                // 192.
                destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));

                // Repacks in ARGB order.
                logCollection[childUrl + index] = destinationAlpha << 24 | destinationRed << 16 | destinationGreen << 8 | destinationBlue;
            }
        }

        /// <summary>
        /// Single-color variant: red, green and blue come from addressList once; its alpha is
        /// re-read for each pixel because the mask scaling below overwrites sourceAlpha.
        /// </summary>
        internal override void ExtractDirectory(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte sourceAlpha, destinationAlpha, destinationRed, destinationGreen, destinationBlue;
            byte i, j;
            int z, y, x, w, v, u, t;
            byte sourceRed = (byte)((addressList >> 16) & 0xFF);
            byte sourceGreen = (byte)((addressList >> 8) & 0xFF);
            byte sourceBlue = (byte)((addressList) & 0xFF);

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (nameInstance[timerHandle + index] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)((addressList >> 24) & 0xFF);

                if (nameInstance[timerHandle + index] < 0xFF)
                {
                    sourceAlpha = (byte)((sourceAlpha * nameInstance[timerHandle + index] + 0xFF) >> 8);
                }

                if (sourceAlpha == 0x00)
                {
                    continue;
                }

                destinationAlpha = (byte)((logCollection[childUrl + index] >> 24) & 0xFF);
                destinationRed = (byte)((logCollection[childUrl + index] >> 16) & 0xFF);
                destinationGreen = (byte)((logCollection[childUrl + index] >> 8) & 0xFF);
                destinationBlue = (byte)((logCollection[childUrl + index]) & 0xFF);

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - sourceAlpha);

                z = destinationRed * sourceAlpha;
                y = destinationGreen * sourceAlpha;
                x = destinationBlue * sourceAlpha;
                w = sourceRed * destinationAlpha;
                v = sourceGreen * destinationAlpha;
                u = sourceBlue * destinationAlpha;
                t = sourceAlpha * destinationAlpha;

                destinationRed = (byte)((sourceRed == 0 || (w + z) <= t ? sourceRed * i + destinationRed * j : System.Math.Min((sourceAlpha * (w + z - t) / (sourceRed)) + (sourceRed * i + destinationRed * j + 0xFF), 0xffff)) >> 8);
                destinationGreen = (byte)((sourceGreen == 0 || (v + y) <= t ? sourceGreen * i + destinationGreen * j : System.Math.Min((sourceAlpha * (v + y - t) / (sourceGreen)) + (sourceGreen * i + destinationGreen * j + 0xFF), 0xffff)) >> 8);
                destinationBlue = (byte)((sourceBlue == 0 || (u + x) <= t ? sourceBlue * i + destinationBlue * j : System.Math.Min((sourceAlpha * (u + x - t) / (sourceBlue)) + (sourceBlue * i + destinationBlue * j + 0xFF), 0xffff)) >> 8);
                destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));

                logCollection[childUrl + index] = destinationAlpha << 24 | destinationRed << 16 | destinationGreen << 8 | destinationBlue;
            }
        }

        /// <summary>
        /// Four-byte R, G, B, A layout for both source and destination, indexed with 4 * index; the
        /// mask still advances one byte per pixel.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, destinationAlpha, sourceRed, sourceGreen, sourceBlue, destinationRed, destinationGreen, destinationBlue;
            byte i, j;
            int z, y, x, w, v, u, t;

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (timerHandle[currentGenerator + index] == 0)
                {
                    continue;
                }

                sourceRed = addressList[nameInstance + 4 * index];
                sourceGreen = addressList[nameInstance + 4 * index + 1];
                sourceBlue = addressList[nameInstance + 4 * index + 2];
                sourceAlpha = addressList[nameInstance + 4 * index + 3];

                if (timerHandle[currentGenerator + index] < 0xFF)
                {
                    sourceAlpha = (byte)((sourceAlpha * timerHandle[currentGenerator + index] + 0xFF) >> 8);
                }

                if (sourceAlpha == 0x00)
                {
                    continue;
                }

                destinationRed = logCollection[childUrl + 4 * index];
                destinationGreen = logCollection[childUrl + 4 * index + 1];
                destinationBlue = logCollection[childUrl + 4 * index + 2];
                destinationAlpha = logCollection[childUrl + 4 * index + 3];

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - sourceAlpha);

                z = destinationRed * sourceAlpha;
                y = destinationGreen * sourceAlpha;
                x = destinationBlue * sourceAlpha;
                w = sourceRed * destinationAlpha;
                v = sourceGreen * destinationAlpha;
                u = sourceBlue * destinationAlpha;
                t = sourceAlpha * destinationAlpha;

                destinationRed = (byte)((sourceRed == 0 || (w + z) <= t ? sourceRed * i + destinationRed * j : System.Math.Min((sourceAlpha * (w + z - t) / (sourceRed)) + (sourceRed * i + destinationRed * j + 0xFF), 0xffff)) >> 8);
                destinationGreen = (byte)((sourceGreen == 0 || (v + y) <= t ? sourceGreen * i + destinationGreen * j : System.Math.Min((sourceAlpha * (v + y - t) / (sourceGreen)) + (sourceGreen * i + destinationGreen * j + 0xFF), 0xffff)) >> 8);
                destinationBlue = (byte)((sourceBlue == 0 || (u + x) <= t ? sourceBlue * i + destinationBlue * j : System.Math.Min((sourceAlpha * (u + x - t) / (sourceBlue)) + (sourceBlue * i + destinationBlue * j + 0xFF), 0xffff)) >> 8);
                destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));

                logCollection[childUrl + 4 * index] = destinationRed;
                logCollection[childUrl + 4 * index + 1] = destinationGreen;
                logCollection[childUrl + 4 * index + 2] = destinationBlue;
                logCollection[childUrl + 4 * index + 3] = destinationAlpha;
            }
        }

        /// <summary>
        /// Single-color form of the four-byte blend; as in the packed-int version, alpha is
        /// reloaded per pixel before the mask scales it.
        /// </summary>
        internal override void ExtractDirectory(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte sourceAlpha, destinationAlpha, destinationRed, destinationGreen, destinationBlue;
            byte i, j;
            int z, y, x, w, v, u, t;
            byte sourceRed = (byte)((addressList >> 16) & 0xFF);
            byte sourceGreen = (byte)((addressList >> 8) & 0xFF);
            byte sourceBlue = (byte)((addressList) & 0xFF);

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (nameInstance[timerHandle + index] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)((addressList >> 24) & 0xFF);

                if (nameInstance[timerHandle + index] < 0xFF)
                {
                    sourceAlpha = (byte)((sourceAlpha * nameInstance[timerHandle + index] + 0xFF) >> 8);
                }

                if (sourceAlpha == 0x00)
                {
                    continue;
                }

                destinationRed = logCollection[childUrl + 4 * index];
                destinationGreen = logCollection[childUrl + 4 * index + 1];
                destinationBlue = logCollection[childUrl + 4 * index + 2];
                destinationAlpha = logCollection[childUrl + 4 * index + 3];

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - sourceAlpha);

                z = destinationRed * sourceAlpha;
                y = destinationGreen * sourceAlpha;
                x = destinationBlue * sourceAlpha;
                w = sourceRed * destinationAlpha;
                v = sourceGreen * destinationAlpha;
                u = sourceBlue * destinationAlpha;
                t = sourceAlpha * destinationAlpha;

                destinationRed = (byte)((sourceRed == 0 || (w + z) <= t ? sourceRed * i + destinationRed * j : System.Math.Min((sourceAlpha * (w + z - t) / (sourceRed)) + (sourceRed * i + destinationRed * j + 0xFF), 0xffff)) >> 8);
                destinationGreen = (byte)((sourceGreen == 0 || (v + y) <= t ? sourceGreen * i + destinationGreen * j : System.Math.Min((sourceAlpha * (v + y - t) / (sourceGreen)) + (sourceGreen * i + destinationGreen * j + 0xFF), 0xffff)) >> 8);
                destinationBlue = (byte)((sourceBlue == 0 || (u + x) <= t ? sourceBlue * i + destinationBlue * j : System.Math.Min((sourceAlpha * (u + x - t) / (sourceBlue)) + (sourceBlue * i + destinationBlue * j + 0xFF), 0xffff)) >> 8);
                destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));

                logCollection[childUrl + 4 * index] = destinationRed;
                logCollection[childUrl + 4 * index + 1] = destinationGreen;
                logCollection[childUrl + 4 * index + 2] = destinationBlue;
                logCollection[childUrl + 4 * index + 3] = destinationAlpha;
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels into a three-byte RGB destination, which is
        /// treated as opaque by fixing destinationAlpha at 255 for every pixel, so no alpha byte is
        /// read or written.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte destinationAlpha = 0xFF;
            byte sourceAlpha, destinationRed, destinationGreen, destinationBlue, sourceRed, sourceGreen, sourceBlue;
            byte i, j;
            int z, y, x, w, v, u, t;

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (timerHandle[currentGenerator + index] == 0)
                {
                    continue;
                }

                sourceRed = addressList[nameInstance + 4 * index];
                sourceGreen = addressList[nameInstance + 4 * index + 1];
                sourceBlue = addressList[nameInstance + 4 * index + 2];
                sourceAlpha = addressList[nameInstance + 4 * index + 3];

                if (timerHandle[currentGenerator + index] < 0xFF)
                {
                    sourceAlpha = (byte)((sourceAlpha * timerHandle[currentGenerator + index] + 0xFF) >> 8);
                }

                if (sourceAlpha == 0x00)
                {
                    continue;
                }

                destinationRed = logCollection[childUrl + 3 * index];
                destinationGreen = logCollection[childUrl + 3 * index + 1];
                destinationBlue = logCollection[childUrl + 3 * index + 2];

                // With destination alpha fixed at 255, i is always 0 and t equals sA * 255, so the
                // source color enters only through the second branch.
                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - sourceAlpha);

                z = destinationRed * sourceAlpha;
                y = destinationGreen * sourceAlpha;
                x = destinationBlue * sourceAlpha;
                w = sourceRed * destinationAlpha;
                v = sourceGreen * destinationAlpha;
                u = sourceBlue * destinationAlpha;
                t = sourceAlpha * destinationAlpha;

                // This formula omits the zero-channel test and the 0xFFFF clamp used for
                // alpha-carrying destinations. With dA = 255 a zero source channel makes the left
                // side dR * sA, never above sA * 255, so the first branch is taken and no division
                // by zero occurs. The second branch sums to at most 255 * sA + dR * (255 - sA) +
                // 255, which is no more than 65280, so the shifted value fits a byte.
                destinationRed = (byte)(((w + z) <= t ? sourceRed * i + destinationRed * j : (sourceAlpha * (w + z - t) / (sourceRed)) + (sourceRed * i + destinationRed * j + 0xFF)) >> 8);
                destinationGreen = (byte)(((v + y) <= t ? sourceGreen * i + destinationGreen * j : (sourceAlpha * (v + y - t) / (sourceGreen)) + (sourceGreen * i + destinationGreen * j + 0xFF)) >> 8);
                destinationBlue = (byte)(((u + x) <= t ? sourceBlue * i + destinationBlue * j : (sourceAlpha * (u + x - t) / (sourceBlue)) + (sourceBlue * i + destinationBlue * j + 0xFF)) >> 8);

                logCollection[childUrl + 3 * index] = destinationRed;
                logCollection[childUrl + 3 * index + 1] = destinationGreen;
                logCollection[childUrl + 3 * index + 2] = destinationBlue;
            }
        }

        /// <summary>
        /// Single-color form of the three-byte blend. Unlike the other overloads here, a partial
        /// mask scales red, green and blue as well as alpha, each with (c * m + 255) &gt;&gt; 8, so
        /// the color term shrinks along with the alpha term.
        /// </summary>
        internal override void BatchBuildIcon(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte destinationAlpha = 0xFF;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, destinationRed, destinationGreen, destinationBlue;
            byte i, j;
            int z, y, x, w, v, u, t;

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (nameInstance[timerHandle + index] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)((addressList >> 24) & 0xFF);
                sourceRed = (byte)((addressList >> 16) & 0xFF);
                sourceGreen = (byte)((addressList >> 8) & 0xFF);
                sourceBlue = (byte)((addressList) & 0xFF);

                if (nameInstance[timerHandle + index] < 0xFF)
                {
                    sourceRed = (byte)((sourceRed * nameInstance[timerHandle + index] + 0xFF) >> 8);
                    sourceGreen = (byte)((sourceGreen * nameInstance[timerHandle + index] + 0xFF) >> 8);
                    sourceBlue = (byte)((sourceBlue * nameInstance[timerHandle + index] + 0xFF) >> 8);
                    sourceAlpha = (byte)((sourceAlpha * nameInstance[timerHandle + index] + 0xFF) >> 8);
                }

                if (sourceAlpha == 0x00)
                {
                    continue;
                }

                destinationRed = logCollection[childUrl + 3 * index];
                destinationGreen = logCollection[childUrl + 3 * index + 1];
                destinationBlue = logCollection[childUrl + 3 * index + 2];

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - sourceAlpha);

                z = destinationRed * sourceAlpha;
                y = destinationGreen * sourceAlpha;
                x = destinationBlue * sourceAlpha;
                w = sourceRed * destinationAlpha;
                v = sourceGreen * destinationAlpha;
                u = sourceBlue * destinationAlpha;
                t = sourceAlpha * destinationAlpha;

                destinationRed = (byte)(((w + z) <= t ? sourceRed * i + destinationRed * j : (sourceAlpha * (w + z - t) / (sourceRed)) + (sourceRed * i + destinationRed * j + 0xFF)) >> 8);
                destinationGreen = (byte)(((v + y) <= t ? sourceGreen * i + destinationGreen * j : (sourceAlpha * (v + y - t) / (sourceGreen)) + (sourceGreen * i + destinationGreen * j + 0xFF)) >> 8);
                destinationBlue = (byte)(((u + x) <= t ? sourceBlue * i + destinationBlue * j : (sourceAlpha * (u + x - t) / (sourceBlue)) + (sourceBlue * i + destinationBlue * j + 0xFF)) >> 8);

                logCollection[childUrl + 3 * index] = destinationRed;
                logCollection[childUrl + 3 * index + 1] = destinationGreen;
                logCollection[childUrl + 3 * index + 2] = destinationBlue;
            }
        }

        /// <summary>
        /// One gray byte per destination pixel, treated as opaque by fixing destinationAlpha at
        /// 255; the source holds gray then alpha in two bytes per pixel, so it is indexed with 2 *
        /// index.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte destinationAlpha = 0xFF;
            byte sourceGray, alpha, destinationGray;
            byte i, j;
            int z, y, x;

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (timerHandle[currentGenerator + index] == 0)
                {
                    continue;
                }

                sourceGray = addressList[nameInstance + 2 * index];
                alpha = addressList[nameInstance + 2 * index + 1];

                if (timerHandle[currentGenerator + index] < 0xFF)
                {
                    alpha = (byte)((alpha * timerHandle[currentGenerator + index] + 0xFF) >> 8);
                }

                if (alpha == 0x00)
                {
                    continue;
                }

                destinationGray = logCollection[childUrl + index];

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - alpha);

                z = destinationGray * alpha;
                y = sourceGray * destinationAlpha;
                x = alpha * destinationAlpha;

                // Same two-branch formula on the gray channel, without the zero test or clamp.
                // With destination alpha 255 a zero source gray keeps y + z at or below x, so the
                // division never has a zero divisor, and the second branch stays at most 65280.
                destinationGray = (byte)(((y + z) <= x ? sourceGray * i + destinationGray * j : (alpha * (y + z - x) / (sourceGray)) + (sourceGray * i + destinationGray * j + 0xFF)) >> 8);

                logCollection[childUrl + index] = destinationGray;
            }
        }

        /// <summary>
        /// Single-color gray variant: alpha and gray come from bits 8-15 and 0-7 of addressList.
        /// Here sourceAlpha is the fixed 255 alpha of the destination and destinationAlpha holds
        /// the destination gray byte, so the formula matches the one above with the roles named
        /// differently.
        /// </summary>
        internal override void RegisterContext(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte sourceAlpha = 0xFF;
            byte destinationAlpha, alpha, i, j;
            int z, y, x;
            byte colorAlpha = (byte)((addressList >> 8) & 0xFF);
            byte gray = (byte)((addressList) & 0xFF);

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (nameInstance[timerHandle + index] == 0)
                {
                    continue;
                }

                // alpha is reset from the unscaled color alpha for each pixel, since the mask
                // scaling overwrites it.
                alpha = colorAlpha;

                if (nameInstance[timerHandle + index] < 0xFF)
                {
                    alpha = (byte)((alpha * nameInstance[timerHandle + index] + 0xFF) >> 8);
                }

                if (alpha == 0x00)
                {
                    continue;
                }

                destinationAlpha = logCollection[childUrl + index];

                i = (byte)(0xFF - sourceAlpha);
                j = (byte)(0xFF - alpha);

                z = destinationAlpha * alpha;
                y = gray * sourceAlpha;
                x = alpha * sourceAlpha;

                destinationAlpha = (byte)(((y + z) <= x ? gray * i + destinationAlpha * j : (alpha * (y + z - x) / (gray)) + (gray * i + destinationAlpha * j + 0xFF)) >> 8);

                logCollection[childUrl + index] = destinationAlpha;
            }
        }

        /// <summary>
        /// Two-byte destination of value then alpha, and a two-byte source of the same layout.
        /// sourceAlpha holds the source value byte and alpha its alpha; the destination keeps its
        /// own alpha, so the zero test and clamp return and the alpha union is written back.
        /// </summary>
        internal override void UpdateImage(byte[] logCollection, int childUrl, int keywordsEnabled, byte[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            byte sourceAlpha, alpha, destinationValue, destinationAlpha;
            byte i, j;
            int z, y, x;

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (timerHandle[currentGenerator + index] == 0)
                {
                    continue;
                }

                sourceAlpha = addressList[nameInstance + 2 * index];
                alpha = addressList[nameInstance + 2 * index + 1];

                if (timerHandle[currentGenerator + index] < 0xFF)
                {
                    alpha = (byte)((alpha * timerHandle[currentGenerator + index] + 0xFF) >> 8);
                }

                if (alpha == 0x00)
                {
                    continue;
                }

                destinationValue = logCollection[childUrl + 2 * index];
                destinationAlpha = logCollection[childUrl + 2 * index + 1];

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - alpha);

                z = destinationValue * alpha;
                y = sourceAlpha * destinationAlpha;
                x = alpha * destinationAlpha;

                // Same formula as the color channels of the four-byte overloads, applied to the
                // value byte. Example: source value 0 takes the first branch, giving
                // (destinationValue * (255 - alpha)) >> 8 over an opaque destination, so alpha 255
                // yields 0.
                destinationValue = (byte)((sourceAlpha == 0 || (y + z) <= x ? sourceAlpha * i + destinationValue * j : System.Math.Min((alpha * (y + z - x) / (sourceAlpha)) + (sourceAlpha * i + destinationValue * j + 0xFF), 0xffff)) >> 8);
                destinationAlpha = (byte)(alpha + destinationAlpha - ((alpha * destinationAlpha + 0xFF) >> 8));

                logCollection[childUrl + 2 * index] = destinationValue;
                logCollection[childUrl + 2 * index + 1] = destinationAlpha;
            }
        }

        /// <summary>
        /// Single-color form of the two-byte blend; alpha is reloaded from colorAlpha for every
        /// pixel before the mask scales it.
        /// </summary>
        internal override void UpdateImage(byte[] logCollection, int childUrl, int keywordsEnabled, int addressList, byte[] nameInstance, int timerHandle)
        {
            byte destinationValue, destinationAlpha, alpha, i, j;
            int z, y, x;
            byte colorAlpha = (byte)((addressList >> 8) & 0xFF);
            byte gray = (byte)((addressList) & 0xFF);

            for (int index = 0; index < keywordsEnabled; index++)
            {
                if (nameInstance[timerHandle + index] == 0)
                {
                    continue;
                }

                alpha = colorAlpha;

                if (nameInstance[timerHandle + index] < 0xFF)
                {
                    alpha = (byte)((alpha * nameInstance[timerHandle + index] + 0xFF) >> 8);
                }

                if (alpha == 0x00)
                {
                    continue;
                }

                destinationValue = logCollection[childUrl + 2 * index];
                destinationAlpha = logCollection[childUrl + 2 * index + 1];

                i = (byte)(0xFF - destinationAlpha);
                j = (byte)(0xFF - alpha);

                z = destinationValue * alpha;
                y = gray * destinationAlpha;
                x = alpha * destinationAlpha;

                destinationValue = (byte)((gray == 0 || (y + z) <= x ? gray * i + destinationValue * j : System.Math.Min((alpha * (y + z - x) / (gray)) + (gray * i + destinationValue * j + 0xFF), 0xffff)) >> 8);
                // Alpha union as in the packed overloads: alpha 255 over any destination alpha d
                // gives 255 + d - ((255 * d + 255) >> 8) = 255 + d - d = 255.
                destinationAlpha = (byte)(alpha + destinationAlpha - ((alpha * destinationAlpha + 0xFF) >> 8));

                logCollection[childUrl + 2 * index] = destinationValue;
                logCollection[childUrl + 2 * index + 1] = destinationAlpha;
            }
        }
    }
}
