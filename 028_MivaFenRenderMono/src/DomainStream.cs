/*
 * Blends a source onto a destination pixel buffer in place using a soft-light formula, weighting
 * each pixel by an 8-bit coverage mask. The five overrides share one per-channel routine and
 * differ only in how pixels are stored: packed 32-bit ARGB ints, four bytes per pixel in R, G, B,
 * A order, one packed ARGB colour used for every pixel, or a three-byte RGB destination with no
 * alpha. Each pixel is unpacked and scaled to 0..1 doubles. Red, green and blue then go through
 * the same three-case formula. The results are rounded back to bytes and written over the
 * destination slot. Every override takes a start offset into each array and a pixel count, and
 * touches only indices from the offset up to offset plus count.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Implements the base class's blend hooks. It has no fields, so a single instance can be
    /// reused for any number of calls.
    /// </summary>
    internal class DomainStream : VectorEditor
    {
        public DomainStream()
        {
        }

        /// <summary>
        /// Blends packed ARGB source pixels onto packed ARGB destination pixels. Both wrapper (from
        /// pathEnabled) and managerHeader (from previousSession) hold sessionSet ints, with alpha
        /// in bits 24-31 and blue in bits 0-7. previousVersion, read from urlList, holds one
        /// coverage byte per pixel.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            int i;
            for (i = 0; i < sessionSet; ++i)
            {
                // A zero coverage byte leaves the destination pixel exactly as it was, with no
                // rounding drift from a decode and re-encode.
                if (previousVersion[urlList + i] == 0)
                {
                    continue;
                }
                // Each channel is extracted by shifting and then masking with 255. The mask also
                // drops the copied sign bits that the arithmetic shift produces when alpha is 128
                // or more and the int is negative.
                byte alphaIn = (byte)((managerHeader[previousSession + i] >> 24) & 255);
                byte redIn = (byte)((managerHeader[previousSession + i] >> 16) & 255);
                byte greenIn = (byte)((managerHeader[previousSession + i] >> 8) & 255);
                byte blueIn = (byte)((managerHeader[previousSession + i]) & 255);
                // Dividing by 65025 (255 times 255) scales colour times coverage into 0..1 in one
                // step. Red 128 at coverage 255 gives 32640 / 65025, about 0.502; at coverage 128
                // it gives about 0.252.
                var red = redIn * previousVersion[urlList + i] / 65025.0;
                var green = greenIn * previousVersion[urlList + i] / 65025.0;
                var blue = blueIn * previousVersion[urlList + i] / 65025.0;
                // opacity is taken from alphaIn before alphaIn is rescaled below. The colour math
                // therefore uses this exact double, while the stored alpha uses the integer
                // approximation.
                var opacity = alphaIn * previousVersion[urlList + i] / 65025.0;
                // A source with zero alpha contributes nothing, so the destination pixel is left
                // untouched.
                if (!(opacity > 0.0))
                {
                    continue;
                }
                var backAlpha = (byte)((wrapper[pathEnabled + i] >> 24) & 255);
                var backRed = (byte)((wrapper[pathEnabled + i] >> 16) & 255);
                var backGreen = (byte)((wrapper[pathEnabled + i] >> 8) & 255);
                var backBlue = (byte)((wrapper[pathEnabled + i]) & 255);
                // Destination channels are scaled to 0..1 without dividing by their alpha. The
                // formula below combines them directly with backOpacity.
                double resultRed = backRed / 255.0;
                double resultGreen = backGreen / 255.0;
                double resultBlue = backBlue / 255.0;
                // A destination alpha of 0 is treated as 1/255 instead of 0. This keeps every
                // division by backOpacity below finite.
                var backOpacity = ((backAlpha == 0) ? 1 : backAlpha) / 255.0;
                // (a * m + 255) >> 8 approximates a * m / 255. For example, a = 255 and m = 128
                // gives 32895 >> 8 = 128. At coverage 255 this expression returns a unchanged, so
                // the test only skips the work.
                if (previousVersion[urlList + i] < 255)
                {
                    alphaIn = (byte)((alphaIn * previousVersion[urlList + i] + 255) >> 8);
                }
                // First case, used when the source channel is under half the source opacity. With
                // an opaque backdrop (backOpacity 1), resultRed 0.5, red 0.2 and opacity 0.6 give
                // 0.5 * (0.6 + 0.5 * -0.2) + 0 + 0.5 * 0.4 = 0.45.
                if (2.0 * red < opacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else if (8.0 * resultRed <= backOpacity)
                {
                    // Second case, used for a dark backdrop channel (8 * resultRed <=
                    // backOpacity). resultRed 0.1, red 0.8, opacity 1 and backOpacity 1 give 0.1 *
                    // (1 + 0.9 * 0.6 * 2.2), about 0.219.
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity) * (3.0 - 8.0 * resultRed / backOpacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else
                {
                    // Third case, for lighter backdrops, uses the square root of resultRed /
                    // backOpacity. resultRed 0.25, red 0.8, opacity 1 and backOpacity 1 give 0.25
                    // + (0.5 - 0.25) * 0.6 = 0.4.
                    resultRed = resultRed * opacity + (Math.Sqrt(resultRed / backOpacity) * backOpacity - resultRed) * (2.0 * red - opacity) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                // Green and blue use the same three cases. Each channel picks its case from its
                // own values, so a single pixel can take different cases per channel.
                if (2.0 * green < opacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else if (8.0 * resultGreen <= backOpacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity) * (3.0 - 8.0 * resultGreen / backOpacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else
                {
                    resultGreen = resultGreen * opacity + (Math.Sqrt(resultGreen / backOpacity) * backOpacity - resultGreen) * (2.0 * green - opacity) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                if (2.0 * blue < opacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else if (8.0 * resultBlue <= backOpacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity) * (3.0 - 8.0 * resultBlue / backOpacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else
                {
                    resultBlue = resultBlue * opacity + (Math.Sqrt(resultBlue / backOpacity) * backOpacity - resultBlue) * (2.0 * blue - opacity) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                // Adding 0.5 before the cast rounds to the nearest byte. For example, 0.45 * 255 =
                // 114.75 becomes 115.
                backRed = (byte)(resultRed * 255.0 + 0.5);
                backGreen = (byte)(resultGreen * 255.0 + 0.5);
                backBlue = (byte)(resultBlue * 255.0 + 0.5);
                // The stored alpha is the union a + b - a * b / 255, using the same +255 >> 8
                // shortcut. a = 128 and b = 128 give 128 + 128 - 64 = 192. If either side is 255,
                // the result stays 255.
                backAlpha = (byte)(alphaIn + backAlpha - ((alphaIn * backAlpha + 255) >> 8));
                // The shifted bytes never overlap, so adding them packs the same bits an OR would.
                // An alpha of 128 or more lands in the sign bit and produces a negative int, which
                // the unpacking above reads back correctly.
                wrapper[pathEnabled + i] = (backAlpha << 24) + (backRed << 16) + (backGreen << 8) + backBlue;
            }
        }

        /// <summary>
        /// Same blend, but every pixel receives the single packed ARGB colour managerHeader.
        /// Coverage comes from previousSession starting at previousVersion. The colour is unpacked
        /// once, before the loop.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            var sourceAlpha = (byte)((managerHeader >> 24) & 255);
            byte redIn = (byte)((managerHeader >> 16) & 255);
            byte greenIn = (byte)((managerHeader >> 8) & 255);
            byte blueIn = (byte)(managerHeader & 255);
            int i;
            for (i = 0; i < sessionSet; ++i)
            {
                // Zero coverage skips the pixel, so uncovered destination pixels stay
                // bit-identical.
                if (previousSession[previousVersion + i] == 0)
                {
                    continue;
                }
                // Only coverage varies per pixel here. A colour red of 255 at coverage 64 gives
                // red = 16320 / 65025, about 0.251.
                var red = redIn * previousSession[previousVersion + i] / 65025.0;
                var green = greenIn * previousSession[previousVersion + i] / 65025.0;
                double blue = blueIn * previousSession[previousVersion + i] / 65025.0;
                var opacity = sourceAlpha * previousSession[previousVersion + i] / 65025.0;
                if (!(opacity > 0.0))
                {
                    continue;
                }
                var backAlpha = (byte)((wrapper[pathEnabled + i] >> 24) & 255);
                var backRed = (byte)((wrapper[pathEnabled + i] >> 16) & 255);
                var backGreen = (byte)((wrapper[pathEnabled + i] >> 8) & 255);
                var backBlue = (byte)((wrapper[pathEnabled + i]) & 255);
                double resultRed = backRed / 255.0;
                double resultGreen = backGreen / 255.0;
                double resultBlue = backBlue / 255.0;
                // The same 1/255 floor for a zero destination alpha keeps the divisions in the
                // three cases finite.
                var backOpacity = ((backAlpha == 0) ? 1 : backAlpha) / 255.0;
                // A fresh copy is made for each pixel so sourceAlpha stays intact. Scaling
                // sourceAlpha itself would compound the coverage of every earlier pixel into later
                // ones.
                byte alphaIn = sourceAlpha;
                if (previousSession[previousVersion + i] < 255)
                {
                    alphaIn = (byte)((alphaIn * previousSession[previousVersion + i] + 255) >> 8);
                }
                // The three per-channel cases are the same as in the packed-source overload; only
                // the origin of red, green, blue and opacity differs.
                if (2.0 * red < opacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else if (8.0 * resultRed <= backOpacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity) * (3.0 - 8.0 * resultRed / backOpacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else
                {
                    resultRed = resultRed * opacity + (Math.Sqrt(resultRed / backOpacity) * backOpacity - resultRed) * (2.0 * red - opacity) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                if (2.0 * green < opacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else if (8.0 * resultGreen <= backOpacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity) * (3.0 - 8.0 * resultGreen / backOpacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else
                {
                    resultGreen = resultGreen * opacity + (Math.Sqrt(resultGreen / backOpacity) * backOpacity - resultGreen) * (2.0 * green - opacity) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                if (2.0 * blue < opacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else if (8.0 * resultBlue <= backOpacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity) * (3.0 - 8.0 * resultBlue / backOpacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else
                {
                    resultBlue = resultBlue * opacity + (Math.Sqrt(resultBlue / backOpacity) * backOpacity - resultBlue) * (2.0 * blue - opacity) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                backRed = (byte)(resultRed * 255.0 + 0.5);
                backGreen = (byte)(resultGreen * 255.0 + 0.5);
                backBlue = (byte)(resultBlue * 255.0 + 0.5);
                // On an empty backdrop (backAlpha 0), (a * 0 + 255) >> 8 is 0. The stored alpha is
                // then just the coverage-scaled source alpha, e.g. 64 stays 64.
                backAlpha = (byte)(alphaIn + backAlpha - ((alphaIn * backAlpha + 255) >> 8));
                wrapper[pathEnabled + i] = (backAlpha << 24) + (backRed << 16) + (backGreen << 8) + backBlue;
            }
        }

        /// <summary>
        /// Byte-buffer variant in which each pixel is four bytes in R, G, B, A order. Pixel i
        /// starts at offset + 4 * i in both wrapper and managerHeader, while the coverage array
        /// still advances one byte per pixel.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] == 0)
                {
                    continue;
                }
                // Channels are read directly from their own bytes, so this layout needs no
                // shifting or masking.
                byte redIn = managerHeader[previousSession + 4 * i];
                byte greenIn = managerHeader[previousSession + 4 * i + 1];
                byte blueIn = managerHeader[previousSession + 4 * i + 2];
                byte alphaIn = managerHeader[previousSession + 4 * i + 3];
                var red = redIn * previousVersion[urlList + i] / 65025.0;
                var green = greenIn * previousVersion[urlList + i] / 65025.0;
                var blue = blueIn * previousVersion[urlList + i] / 65025.0;
                // As in the int overloads, an alpha byte of 200 at coverage 255 gives 51000 /
                // 65025, about 0.784.
                var opacity = alphaIn * previousVersion[urlList + i] / 65025.0;
                if (!(opacity > 0.0))
                {
                    continue;
                }
                byte backRed = wrapper[pathEnabled + 4 * i];
                var backGreen = wrapper[pathEnabled + 4 * i + 1];
                var backBlue = wrapper[pathEnabled + 4 * i + 2];
                var backAlpha = wrapper[pathEnabled + 4 * i + 3];
                double resultRed = backRed / 255.0;
                double resultGreen = backGreen / 255.0;
                double resultBlue = backBlue / 255.0;
                var backOpacity = ((backAlpha == 0) ? 1 : backAlpha) / 255.0;
                // Source alpha is rescaled for partial coverage only. alphaIn 200 at coverage 128
                // gives (25600 + 255) >> 8 = 100.
                if (previousVersion[urlList + i] < 255)
                {
                    alphaIn = (byte)((alphaIn * previousVersion[urlList + i] + 255) >> 8);
                }
                // The colour cases match the int overloads exactly. Changing one copy without the
                // others would make the storage formats blend differently.
                if (2.0 * red < opacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else if (8.0 * resultRed <= backOpacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity) * (3.0 - 8.0 * resultRed / backOpacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else
                {
                    resultRed = resultRed * opacity + (Math.Sqrt(resultRed / backOpacity) * backOpacity - resultRed) * (2.0 * red - opacity) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                if (2.0 * green < opacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else if (8.0 * resultGreen <= backOpacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity) * (3.0 - 8.0 * resultGreen / backOpacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else
                {
                    resultGreen = resultGreen * opacity + (Math.Sqrt(resultGreen / backOpacity) * backOpacity - resultGreen) * (2.0 * green - opacity) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                if (2.0 * blue < opacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else if (8.0 * resultBlue <= backOpacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity) * (3.0 - 8.0 * resultBlue / backOpacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else
                {
                    resultBlue = resultBlue * opacity + (Math.Sqrt(resultBlue / backOpacity) * backOpacity - resultBlue) * (2.0 * blue - opacity) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                backRed = (byte)(resultRed * 255.0 + 0.5);
                backGreen = (byte)(resultGreen * 255.0 + 0.5);
                backBlue = (byte)(resultBlue * 255.0 + 0.5);
                // Union of source and destination alpha as in the other overloads; the value stays
                // within 0..255 because a * b / 255 never exceeds either input.
                backAlpha = (byte)(alphaIn + backAlpha - ((alphaIn * backAlpha + 255) >> 8));
                // Results are written back in the same R, G, B, A byte order they were read in.
                wrapper[pathEnabled + 4 * i] = backRed;
                wrapper[pathEnabled + 4 * i + 1] = backGreen;
                wrapper[pathEnabled + 4 * i + 2] = backBlue;
                wrapper[pathEnabled + 4 * i + 3] = backAlpha;
            }
        }

        /// <summary>
        /// Byte-buffer variant with one packed ARGB colour. The int is unpacked once, with alpha
        /// from bits 24-31, even though the destination stores alpha as the fourth byte of each
        /// four-byte pixel.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, byte[] previousSession, int previousVersion)
        {
            var sourceAlpha = (byte)((managerHeader >> 24) & 255);
            var redIn = (byte)((managerHeader >> 16) & 255);
            var greenIn = (byte)((managerHeader >> 8) & 255);
            var blueIn = (byte)(managerHeader & 255);
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousSession[previousVersion + i] == 0)
                {
                    continue;
                }
                var red = redIn * previousSession[previousVersion + i] / 65025.0;
                var green = greenIn * previousSession[previousVersion + i] / 65025.0;
                var blue = blueIn * previousSession[previousVersion + i] / 65025.0;
                // sourceAlpha 255 at coverage 255 gives opacity 1.0. sourceAlpha 128 at coverage
                // 128 gives 16384 / 65025, about 0.252.
                var opacity = sourceAlpha * previousSession[previousVersion + i] / 65025.0;
                if (!(opacity > 0.0))
                {
                    continue;
                }
                var backRed = wrapper[pathEnabled + 4 * i];
                var backGreen = wrapper[pathEnabled + 4 * i + 1];
                var backBlue = wrapper[pathEnabled + 4 * i + 2];
                var backAlpha = wrapper[pathEnabled + 4 * i + 3];
                double resultRed = backRed / 255.0;
                double resultGreen = backGreen / 255.0;
                double resultBlue = backBlue / 255.0;
                var backOpacity = ((backAlpha == 0) ? 1 : backAlpha) / 255.0;
                // Per-pixel copy, so the coverage scaling below never leaks into later pixels.
                byte alphaIn = sourceAlpha;
                if (previousSession[previousVersion + i] < 255)
                {
                    alphaIn = (byte)((alphaIn * previousSession[previousVersion + i] + 255) >> 8);
                }
                if (2.0 * red < opacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else if (8.0 * resultRed <= backOpacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity) * (3.0 - 8.0 * resultRed / backOpacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else
                {
                    resultRed = resultRed * opacity + (Math.Sqrt(resultRed / backOpacity) * backOpacity - resultRed) * (2.0 * red - opacity) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                if (2.0 * green < opacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else if (8.0 * resultGreen <= backOpacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity) * (3.0 - 8.0 * resultGreen / backOpacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else
                {
                    resultGreen = resultGreen * opacity + (Math.Sqrt(resultGreen / backOpacity) * backOpacity - resultGreen) * (2.0 * green - opacity) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                if (2.0 * blue < opacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else if (8.0 * resultBlue <= backOpacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity) * (3.0 - 8.0 * resultBlue / backOpacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else
                {
                    resultBlue = resultBlue * opacity + (Math.Sqrt(resultBlue / backOpacity) * backOpacity - resultBlue) * (2.0 * blue - opacity) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                backRed = (byte)(resultRed * 255.0 + 0.5);
                backGreen = (byte)(resultGreen * 255.0 + 0.5);
                backBlue = (byte)(resultBlue * 255.0 + 0.5);
                // The same integer union keeps alpha in range and is 255 whenever either side is
                // fully opaque.
                backAlpha = (byte)(alphaIn + backAlpha - ((alphaIn * backAlpha + 255) >> 8));
                wrapper[pathEnabled + 4 * i] = backRed;
                wrapper[pathEnabled + 4 * i + 1] = backGreen;
                wrapper[pathEnabled + 4 * i + 2] = backBlue;
                wrapper[pathEnabled + 4 * i + 3] = backAlpha;
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto a three-byte R, G, B destination that has
        /// no alpha channel. Destination pixel i starts at pathEnabled + 3 * i and source pixel i
        /// at previousSession + 4 * i.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, byte[] managerHeader, int previousSession, byte[] previousVersion, int urlList)
        {
            for (int i = 0; i < sessionSet; ++i)
            {
                if (previousVersion[urlList + i] == 0)
                {
                    continue;
                }
                byte redIn = managerHeader[previousSession + 4 * i];
                byte greenIn = managerHeader[previousSession + 4 * i + 1];
                byte blueIn = managerHeader[previousSession + 4 * i + 2];
                byte alphaIn = managerHeader[previousSession + 4 * i + 3];
                var red = redIn * previousVersion[urlList + i] / 65025.0;
                var green = greenIn * previousVersion[urlList + i] / 65025.0;
                var blue = blueIn * previousVersion[urlList + i] / 65025.0;
                var opacity = alphaIn * previousVersion[urlList + i] / 65025.0;
                if (!(opacity > 0.0))
                {
                    continue;
                }
                byte backRed = wrapper[pathEnabled + 3 * i];
                var backGreen = wrapper[pathEnabled + 3 * i + 1];
                var backBlue = wrapper[pathEnabled + 3 * i + 2];
                // With no stored alpha, the backdrop counts as opaque. backOpacity becomes 1,
                // every red * (1 - backOpacity) term drops to zero, and resultRed / backOpacity is
                // just resultRed.
                var backAlpha = (byte)255;
                double resultRed = backRed / 255.0;
                double resultGreen = backGreen / 255.0;
                double resultBlue = backBlue / 255.0;
                var backOpacity = ((backAlpha == 0) ? 1 : backAlpha) / 255.0;
                // No rescaled source alpha is computed here, because this layout has no output
                // alpha to store.
                if (2.0 * red < opacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else if (8.0 * resultRed <= backOpacity)
                {
                    resultRed = resultRed * (opacity + (1.0 - resultRed / backOpacity) * (2.0 * red - opacity) * (3.0 - 8.0 * resultRed / backOpacity)) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                else
                {
                    resultRed = resultRed * opacity + (Math.Sqrt(resultRed / backOpacity) * backOpacity - resultRed) * (2.0 * red - opacity) + red * (1.0 - backOpacity) + resultRed * (1.0 - opacity);
                }
                if (2.0 * green < opacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else if (8.0 * resultGreen <= backOpacity)
                {
                    resultGreen = resultGreen * (opacity + (1.0 - resultGreen / backOpacity) * (2.0 * green - opacity) * (3.0 - 8.0 * resultGreen / backOpacity)) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                else
                {
                    resultGreen = resultGreen * opacity + (Math.Sqrt(resultGreen / backOpacity) * backOpacity - resultGreen) * (2.0 * green - opacity) + green * (1.0 - backOpacity) + resultGreen * (1.0 - opacity);
                }
                if (2.0 * blue < opacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else if (8.0 * resultBlue <= backOpacity)
                {
                    resultBlue = resultBlue * (opacity + (1.0 - resultBlue / backOpacity) * (2.0 * blue - opacity) * (3.0 - 8.0 * resultBlue / backOpacity)) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                else
                {
                    resultBlue = resultBlue * opacity + (Math.Sqrt(resultBlue / backOpacity) * backOpacity - resultBlue) * (2.0 * blue - opacity) + blue * (1.0 - backOpacity) + resultBlue * (1.0 - opacity);
                }
                backRed = (byte)(resultRed * 255.0 + 0.5);
                backGreen = (byte)(resultGreen * 255.0 + 0.5);
                backBlue = (byte)(resultBlue * 255.0 + 0.5);
                // Only the three colour bytes are written; the next byte already belongs to the
                // next pixel.
                wrapper[pathEnabled + 3 * i] = backRed;
                wrapper[pathEnabled + 3 * i + 1] = backGreen;
                wrapper[pathEnabled + 3 * i + 2] = backBlue;
            }
        }
    }
}
