/*
 * Blends a run of source pixels into a destination buffer in place, with one override per pixel
 * layout. Each colour channel becomes the larger of source weighted by destination alpha and
 * destination weighted by source alpha, plus the parts each layer leaves uncovered; this matches
 * the premultiplied Lighten formula. Every method walks count pixels from the given start indices
 * and reads one mask byte per pixel. It skips pixels whose mask is zero or whose mask-scaled alpha
 * is zero, and writes the blended result back over the destination. The source is either a second
 * buffer or one packed colour used for every pixel, and destinations without an alpha byte are
 * treated as opaque and get no alpha written. All arithmetic is 0..255 integer math that
 * approximates division by 255 by adding 255 and shifting right by 8.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class FileFactory : ToolboxSettings
    {
        /// <summary>
        /// Both buffers hold one int per pixel, with alpha in bits 24–31 and three channels in bits
        /// 16, 8 and 0. The source at alphaDataIndex + i is blended onto the destination at
        /// streamIndex + i, gated by the mask byte at maskDataIndex + i, and the destination alpha
        /// becomes the union of both alphas.
        /// </summary>
        internal override void ChangeBitmap(int[] stream, int streamIndex, int count, int[] alphaData, int alphaDataIndex, byte[] maskData,
           int maskDataIndex)
        {
            // Nothing is validated here: each array must cover its run from the given index, or
            // the access throws IndexOutOfRangeException. A count of zero touches nothing.
            for (var i = 0; i < count; ++i)
            {
                // A zero mask byte leaves the destination pixel unread and unchanged.
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var sourceColor = alphaData[alphaDataIndex + i];
                // Shift binds tighter than &, so this is (sourceColor >> 24) & 255. The & also
                // strips the sign bits that >> copies in when the alpha byte is 128 or more.
                var colorA = (byte)(sourceColor >> 24 & 255);
                var colorCs = (byte)(sourceColor >> 16 & 255);
                var colorMs = (byte)(sourceColor >> 8 & 255);
                var colorYs = (byte)(sourceColor & 255);

                // Only partial coverage scales the source alpha, by roughly mask/255. For alpha
                // 200 and mask 128, (200*128 + 255) >> 8 = 25855 >> 8 = 100.
                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                // An alpha that drops to zero after masking contributes nothing, so the pixel is
                // skipped.
                if (colorA == 0)
                    continue;

                // Premultiplies each source channel by its alpha, so channel 200 at alpha 128
                // gives (25600 + 255) >> 8 = 100.
                var colorCc = (byte)(colorCs * colorA + 255 >> 8);
                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorYc = (byte)(colorYs * colorA + 255 >> 8);

                // The destination is read only after both skip tests have passed.
                var destinationColor = stream[streamIndex + i];
                var shapeAlpha = (byte)(destinationColor >> 24 & 255);
                var colorC = (byte)(destinationColor >> 16 & 255);
                var colorM = (byte)(destinationColor >> 8 & 255);
                var colorY = (byte)(destinationColor & 255);

                // The destination channels are weighted by the destination alpha before they are
                // blended.
                var colorCd = (byte)(colorC * shapeAlpha + 255 >> 8);
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var colorYd = (byte)(colorY * shapeAlpha + 255 >> 8);

                // These are the uncovered fractions: shapeC is 255 minus the destination alpha and
                // shapeA is 255 minus the source alpha.
                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                // Each channel is max(Cc·Ab, Cd·As) + Cc·(255 − Ab) + Cd·(255 − As), scaled back
                // by >> 8. For two opaque pixels this reduces to the larger channel: source 200
                // over destination 100 gives (max(51000, 25500) + 255) >> 8 = 200. Over a
                // destination with alpha 0 it yields the premultiplied source channel.
                colorC = (byte)(Math.Max(colorCc * shapeAlpha, colorCd * colorA) + colorCc * shapeC + colorCd * shapeA + 255 >> 8);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                colorY = (byte)(Math.Max(colorYc * shapeAlpha, colorYd * colorA) + colorYc * shapeC + colorYd * shapeA + 255 >> 8);
                // The union alpha As + Ab − As·Ab is computed after the channels because their
                // formulas need the old destination alpha. Alphas of 128 and 128 give 256 − 64 =
                // 192.
                shapeAlpha = (byte)(colorA + shapeAlpha - (colorA * shapeAlpha + 255 >> 8));

                // The packed fields do not overlap, so + works like |. A result alpha of 128 or
                // more makes the int negative without changing its bit pattern.
                stream[streamIndex + i] = (shapeAlpha << 24) + (colorC << 16) + (colorM << 8) + colorY;
            }
        }

        /// <summary>
        /// Same blend as the overload above, but every pixel uses the packed fillColor as its
        /// source, with alpha in bits 24–31.
        /// </summary>
        internal override void ChangeBitmap(int[] stream, int streamIndex, int count, int fillColor, byte[] maskData,
            int maskDataIndex)
        {
            // The channels do not depend on the mask, so they are extracted once, outside the
            // loop.
            var colorCs = (byte)(fillColor >> 16 & 255);
            var colorMs = (byte)(fillColor >> 8 & 255);
            var colorYs = (byte)(fillColor & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                // Alpha is re-read for every pixel because the mask scaling below overwrites it.
                var colorA = (byte)(fillColor >> 24 & 255);
                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorCc = (byte)(colorCs * colorA + 255 >> 8);
                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorYc = (byte)(colorYs * colorA + 255 >> 8);

                var destinationColor = stream[streamIndex + i];
                var shapeAlpha = (byte)(destinationColor >> 24 & 255);
                var colorC = (byte)(destinationColor >> 16 & 255);
                var colorM = (byte)(destinationColor >> 8 & 255);
                var colorY = (byte)(destinationColor & 255);

                var colorCd = (byte)(colorC * shapeAlpha + 255 >> 8);
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var colorYd = (byte)(colorY * shapeAlpha + 255 >> 8);

                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                colorC = (byte)(Math.Max(colorCc * shapeAlpha, colorCd * colorA) + colorCc * shapeC + colorCd * shapeA + 255 >> 8);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                colorY = (byte)(Math.Max(colorYc * shapeAlpha, colorYd * colorA) + colorYc * shapeC + colorYd * shapeA + 255 >> 8);
                shapeAlpha = (byte)(colorA + shapeAlpha - (colorA * shapeAlpha + 255 >> 8));

                stream[streamIndex + i] = (shapeAlpha << 24) + (colorC << 16) + (colorM << 8) + colorY;
            }
        }

        /// <summary>
        /// Byte form: both buffers use four bytes per pixel, three channels then alpha. Pixel i
        /// therefore starts at index + 4*i, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void ChangeBitmap(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex, byte[] maskData,
           int maskDataIndex)
        {
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorCs = alphaData[alphaDataIndex + (4 * i)];
                var colorMs = alphaData[alphaDataIndex + (4 * i) + 1];
                var colorYs = alphaData[alphaDataIndex + (4 * i) + 2];
                var colorA = alphaData[alphaDataIndex + (4 * i) + 3];

                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorCc = (byte)(colorCs * colorA + 255 >> 8);
                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorYc = (byte)(colorYs * colorA + 255 >> 8);

                byte colorC = stream[streamIndex + (4 * i)];
                byte colorM = stream[streamIndex + (4 * i) + 1];
                byte colorY = stream[streamIndex + (4 * i) + 2];
                byte shapeAlpha = stream[streamIndex + (4 * i) + 3];

                var colorCd = (byte)(colorC * shapeAlpha + 255 >> 8);
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var colorYd = (byte)(colorY * shapeAlpha + 255 >> 8);

                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                colorC = (byte)(Math.Max(colorCc * shapeAlpha, colorCd * colorA) + colorCc * shapeC + colorCd * shapeA + 255 >> 8);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                colorY = (byte)(Math.Max(colorYc * shapeAlpha, colorYd * colorA) + colorYc * shapeC + colorYd * shapeA + 255 >> 8);
                // The alpha byte is written last, but all four outputs derive from the original
                // destination alpha.
                shapeAlpha = (byte)(colorA + shapeAlpha - (colorA * shapeAlpha + 255 >> 8));

                stream[streamIndex + (4 * i)] = colorC;
                stream[streamIndex + (4 * i) + 1] = colorM;
                stream[streamIndex + (4 * i) + 2] = colorY;
                stream[streamIndex + (4 * i) + 3] = shapeAlpha;
            }
        }

        /// <summary>
        /// A four-byte destination blended with one packed colour. fillColor keeps the int layout,
        /// with alpha in the top byte, even though the destination stores alpha in its fourth byte.
        /// </summary>
        internal override void ChangeBitmap(byte[] stream, int streamIndex, int count, int fillColor, byte[] maskData,
            int maskDataIndex)
        {
            var colorCs = (byte)(fillColor >> 16 & 255);
            var colorMs = (byte)(fillColor >> 8 & 255);
            var colorYs = (byte)(fillColor & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = (byte)(fillColor >> 24 & 255);
                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorCc = (byte)(colorCs * colorA + 255 >> 8);
                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorYc = (byte)(colorYs * colorA + 255 >> 8);

                byte colorC = stream[streamIndex + (4 * i)];
                byte colorM = stream[streamIndex + (4 * i) + 1];
                byte colorY = stream[streamIndex + (4 * i) + 2];
                byte shapeAlpha = stream[streamIndex + (4 * i) + 3];

                var colorCd = (byte)(colorC * shapeAlpha + 255 >> 8);
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var colorYd = (byte)(colorY * shapeAlpha + 255 >> 8);

                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                colorC = (byte)(Math.Max(colorCc * shapeAlpha, colorCd * colorA) + colorCc * shapeC + colorCd * shapeA + 255 >> 8);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                colorY = (byte)(Math.Max(colorYc * shapeAlpha, colorYd * colorA) + colorYc * shapeC + colorYd * shapeA + 255 >> 8);
                shapeAlpha = (byte)(colorA + shapeAlpha - (colorA * shapeAlpha + 255 >> 8));

                stream[streamIndex + (4 * i)] = colorC;
                stream[streamIndex + (4 * i) + 1] = colorM;
                stream[streamIndex + (4 * i) + 2] = colorY;
                stream[streamIndex + (4 * i) + 3] = shapeAlpha;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, while the source keeps four
        /// bytes per pixel, hence the 3*i and 4*i strides.
        /// </summary>
        internal override void DetachSelection(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex, byte[] maskData,
           int maskDataIndex)
        {
            // With destination alpha fixed at 255, (C*255 + 255) >> 8 returns C for every C in
            // 0..255. shapeC is then 0, so the source-only term drops out.
            const byte shapeAlpha = 255;
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorCs = alphaData[alphaDataIndex + (4 * i)];
                var colorMs = alphaData[alphaDataIndex + (4 * i) + 1];
                var colorYs = alphaData[alphaDataIndex + (4 * i) + 2];
                var colorA = alphaData[alphaDataIndex + (4 * i) + 3];

                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorCc = (byte)(colorCs * colorA + 255 >> 8);
                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorYc = (byte)(colorYs * colorA + 255 >> 8);

                byte colorC = stream[streamIndex + (3 * i)];
                byte colorM = stream[streamIndex + (3 * i) + 1];
                byte colorY = stream[streamIndex + (3 * i) + 2];

                var colorCd = (byte)(colorC * shapeAlpha + 255 >> 8);
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var colorYd = (byte)(colorY * shapeAlpha + 255 >> 8);

                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                // This reduces to max(Cc·255, C·As) + C·(255 − As). No alpha is computed because
                // the destination has nowhere to store it.
                colorC = (byte)(Math.Max(colorCc * shapeAlpha, colorCd * colorA) + colorCc * shapeC + colorCd * shapeA + 255 >> 8);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                colorY = (byte)(Math.Max(colorYc * shapeAlpha, colorYd * colorA) + colorYc * shapeC + colorYd * shapeA + 255 >> 8);

                stream[streamIndex + (3 * i)] = colorC;
                stream[streamIndex + (3 * i) + 1] = colorM;
                stream[streamIndex + (3 * i) + 2] = colorY;
            }

        }

        /// <summary>
        /// An opaque three-byte destination blended with the single packed fillColor.
        /// </summary>
        internal override void DetachSelection(byte[] stream, int streamIndex, int count, int fillColor, byte[] maskData,
            int maskDataIndex)
        {
            const byte shapeAlpha = 255;

            var colorCs = (byte)(fillColor >> 16 & 255);
            var colorMs = (byte)(fillColor >> 8 & 255);
            var colorYs = (byte)(fillColor & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = (byte)(fillColor >> 24 & 255);
                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorCc = (byte)(colorCs * colorA + 255 >> 8);
                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorYc = (byte)(colorYs * colorA + 255 >> 8);

                byte colorC = stream[streamIndex + (3 * i)];
                byte colorM = stream[streamIndex + (3 * i) + 1];
                byte colorY = stream[streamIndex + (3 * i) + 2];

                var colorCd = (byte)(colorC * shapeAlpha + 255 >> 8);
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var colorYd = (byte)(colorY * shapeAlpha + 255 >> 8);

                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                colorC = (byte)(Math.Max(colorCc * shapeAlpha, colorCd * colorA) + colorCc * shapeC + colorCd * shapeA + 255 >> 8);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                colorY = (byte)(Math.Max(colorYc * shapeAlpha, colorYd * colorA) + colorYc * shapeC + colorYd * shapeA + 255 >> 8);

                stream[streamIndex + (3 * i)] = colorC;
                stream[streamIndex + (3 * i) + 1] = colorM;
                stream[streamIndex + (3 * i) + 2] = colorY;
            }
        }

        /// <summary>
        /// Single-channel opaque destination, one byte per pixel. The source has two bytes per
        /// pixel: value, then alpha.
        /// </summary>
        internal override void PublishPlugin(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex,
           byte[] maskData, int maskDataIndex)
        {
            const byte shapeAlpha = 255;
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorMs = alphaData[alphaDataIndex + (2 * i)];
                var colorA = alphaData[alphaDataIndex + (2 * i) + 1];

                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                // The destination is indexed by i alone, since it holds one byte per pixel.
                var colorM = stream[streamIndex + i];
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                // Example: source 200 at alpha 128 over destination 100 gives Mc = 100 and Md =
                // 100. The result is (max(25500, 12800) + 100·127 + 255) >> 8 = 38455 >> 8 = 150,
                // halfway between the two values.
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                stream[streamIndex + i] = colorM;
            }
        }

        internal override void PublishPlugin(byte[] stream, int streamIndex, int count, int actualColor, byte[] maskData,
           int maskDataIndex)
        {
            const byte shapeAlpha = 255;
            // actualColor packs the value in bits 0–7 and its alpha in bits 8–15. The value is
            // hoisted, and the alpha is re-read per pixel below.
            var colorActual = (byte)(actualColor & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = (byte)(actualColor >> 8 & 255);
                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorMc = (byte)(colorActual * colorA + 255 >> 8);
                var colorM = stream[streamIndex + i];
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);
                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                stream[streamIndex + i] = colorM;
            }
        }

        /// <summary>
        /// Two bytes per pixel in both buffers (value, then alpha), so both advance by 2*i, and the
        /// destination alpha byte receives the union of both alphas.
        /// </summary>
        internal override void ConnectXmlFile(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex,
            byte[] maskData, int maskDataIndex)
        {
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorMs = alphaData[alphaDataIndex + (2 * i)];
                var colorA = alphaData[alphaDataIndex + (2 * i) + 1];

                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorMc = (byte)(colorMs * colorA + 255 >> 8);
                var colorM = stream[streamIndex + (2 * i)];
                var shapeAlpha = stream[streamIndex + (2 * i) + 1];
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                // Updated after colorM, which needs the old destination alpha.
                shapeAlpha = (byte)(colorA + shapeAlpha - (colorA * shapeAlpha + 255 >> 8));

                stream[streamIndex + (2 * i)] = colorM;
                stream[streamIndex + (2 * i) + 1] = shapeAlpha;
            }
        }

        /// <summary>
        /// A two-byte destination blended with the packed value and alpha in actualColor.
        /// </summary>
        internal override void ConnectXmlFile(byte[] stream, int streamIndex, int count, int actualColor, byte[] maskData,
            int maskDataIndex)
        {
            var colorActual = (byte)(actualColor & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = (byte)(actualColor >> 8 & 255);
                if (maskData[maskDataIndex + i] < 255)
                    colorA = (byte)(colorA * maskData[maskDataIndex + i] + 255 >> 8);

                if (colorA == 0)
                    continue;

                var colorMc = (byte)(colorActual * colorA + 255 >> 8);
                var colorM = stream[streamIndex + (2 * i)];
                var shapeAlpha = stream[streamIndex + (2 * i) + 1];
                var colorMd = (byte)(colorM * shapeAlpha + 255 >> 8);
                var shapeC = (byte)(255 - shapeAlpha);
                var shapeA = (byte)(255 - colorA);

                colorM = (byte)(Math.Max(colorMc * shapeAlpha, colorMd * colorA) + colorMc * shapeC + colorMd * shapeA + 255 >> 8);
                shapeAlpha = (byte)(colorA + shapeAlpha - (colorA * shapeAlpha + 255 >> 8));

                stream[streamIndex + (2 * i)] = colorM;
                stream[streamIndex + (2 * i) + 1] = shapeAlpha;
            }
        }
    }
}
