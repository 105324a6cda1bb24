/*
 * Blends a run of source pixels into a destination buffer in place. For each channel it picks a
 * multiply term when twice the source channel is below the source alpha, and a screen term
 * otherwise; this matches the premultiplied Hard Light formula. The formulas treat both source and
 * destination channels as already premultiplied, so partial mask coverage scales the source
 * channels along with the alpha and the destination is read without weighting. Each override walks
 * count pixels, reads one mask byte per pixel, skips a zero mask or zero masked alpha, and writes
 * the result back. Packed-int, four-byte, three-byte and one-byte layouts are handled, and those
 * without an alpha byte treat the destination as opaque and store no alpha.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PartitionManager : ToolboxSettings
    {
        /// <summary>
        /// Both buffers use one int per pixel, with alpha in bits 24–31 and channels at bits 16, 8
        /// and 0. The source pixel at alphaDataIndex + i lands on the destination at streamIndex +
        /// i.
        /// </summary>
        internal override void ChangeBitmap(int[] stream, int streamIndex, int count, int[] alphaData, int alphaDataIndex, byte[] maskData,
            int maskDataIndex)
        {
            // No bounds are checked: an array shorter than its run throws IndexOutOfRangeException
            // partway through, after earlier pixels have already been written.
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var sourceColor = alphaData[alphaDataIndex + i];
                var colorA = (byte) (sourceColor >> 24 & 255);
                var colorCs = (byte) (sourceColor >> 16 & 255);
                var colorMs = (byte) (sourceColor >> 8 & 255);
                var colorYs = (byte) (sourceColor & 255);

                // Partial coverage scales every channel along with the alpha so the source stays
                // premultiplied. For mask 128, a channel of 200 becomes (200*128 + 255) >> 8 =
                // 100.
                if (maskData[maskDataIndex + i] < 255)
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorCs = (byte) ((colorCs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorYs = (byte) ((colorYs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                // A zero alpha after masking leaves the destination pixel unread and unchanged.
                if (colorA == 0)
                    continue;

                var destinationColor = stream[streamIndex + i];
                var shapeAlpha = (byte) (destinationColor >> 24 & 255);
                var colorC = (byte) (destinationColor >> 16 & 255);
                var colorM = (byte) (destinationColor >> 8 & 255);
                var colorY = (byte) (destinationColor & 255);

                // shapeC and shapeA are the uncovered fractions, 255 minus destination alpha and
                // 255 minus source alpha. colorArgb is the product of both alphas used by the
                // screen branch.
                byte shapeC = (byte) (255 - shapeAlpha);
                byte shapeA = (byte) (255 - colorA);
                var colorArgb = colorA*shapeAlpha;

                // If 2·Cs < As, the channel is 2·Cs·Cb + Cs·(255 − Ab) + Cb·(255 − As); otherwise
                // it is As·Ab − 2·(Ab − Cb)·(As − Cs) plus the same two terms. Opaque 64 on opaque
                // 200: 128 < 255, so (2·64·200) >> 8 = 100. Opaque 192 on 100: (65025 − 2·155·63 +
                // 255) >> 8 = 45750 >> 8 = 178. Exactly As/2 takes the screen branch.
                colorC = (byte) (((2*colorCs < colorA
                    ? (2*colorCs*colorC) + (colorCs*shapeC) + (colorC*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorC)*(colorA - colorCs)) + (colorCs*shapeC) + (colorC*shapeA) + 255))
                                 >> 8);
                // Each channel picks its branch independently, so one pixel can mix multiply and
                // screen results.
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*shapeC) + (colorM*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*shapeC) + (colorM*shapeA) + 255))
                                 >> 8);
                colorY = (byte) (((2*colorYs < colorA
                    ? (2*colorYs*colorY) + (colorYs*shapeC) + (colorY*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorY)*(colorA - colorYs)) + (colorYs*shapeC) + (colorY*shapeA) + 255))
                                 >> 8);
                // The union alpha comes after the three channels because they rely on the old
                // destination alpha. For example, 128 and 128 give 192.
                shapeAlpha = (byte) (colorA + shapeAlpha - ((colorA*shapeAlpha + 255) >> 8));

                // The fields do not overlap, so adding them packs them. An alpha of 128 or more
                // produces a negative int with the intended bits.
                stream[streamIndex + i] = (shapeAlpha << 24) + (colorC << 16) + (colorM << 8) + colorY;
            }
        }

        /// <summary>
        /// Same Hard Light blend, with the packed fillColor as the source of every pixel.
        /// </summary>
        internal override void ChangeBitmap(int[] stream, int streamIndex, int count, int fillColor, byte[] maskData,
            int maskDataIndex)
        {
            // Only the alpha is hoisted. The channels are re-extracted each pixel because masking
            // overwrites them in place, and a hoisted copy would compound the scaling across
            // pixels.
            var colorAs = (byte) (fillColor >> 24 & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = colorAs;
                var colorCs = (byte) (fillColor >> 16 & 255);
                var colorMs = (byte) (fillColor >> 8 & 255);
                var colorYs = (byte) (fillColor & 255);
                if (maskData[maskDataIndex + i] < 255)
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorCs = (byte) ((colorCs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorYs = (byte) ((colorYs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                var destinationColor = stream[streamIndex + i];
                var shapeAlpha = (byte) (destinationColor >> 24 & 255);
                var colorC = (byte) (destinationColor >> 16 & 255);
                var colorM = (byte) (destinationColor >> 8 & 255);
                var colorY = (byte) (destinationColor & 255);

                byte shapeC = (byte) (255 - shapeAlpha);
                byte shapeA = (byte) (255 - colorA);
                var colorArgb = colorA*shapeAlpha;

                colorC = (byte) (((2*colorCs < colorA
                    ? (2*colorCs*colorC) + (colorCs*shapeC) + (colorC*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorC)*(colorA - colorCs)) + (colorCs*shapeC) + (colorC*shapeA) + 255))
                                 >> 8);
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*shapeC) + (colorM*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*shapeC) + (colorM*shapeA) + 255))
                                 >> 8);
                colorY = (byte) (((2*colorYs < colorA
                    ? (2*colorYs*colorY) + (colorYs*shapeC) + (colorY*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorY)*(colorA - colorYs)) + (colorYs*shapeC) + (colorY*shapeA) + 255))
                                 >> 8);
                shapeAlpha = (byte) (colorA + shapeAlpha - ((colorA*shapeAlpha + 255) >> 8));

                stream[streamIndex + i] = (shapeAlpha << 24) + (colorC << 16) + (colorM << 8) + colorY;
            }
        }

        /// <summary>
        /// Four bytes per pixel in both buffers, three channels then alpha. Pixel i starts at index
        /// + 4*i, while the mask advances one byte per pixel.
        /// </summary>
        internal override void ChangeBitmap(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex, byte[] maskData,
            int maskDataIndex)
        {
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorCs = alphaData[alphaDataIndex + (4*i)];
                var colorMs = alphaData[alphaDataIndex + (4*i) + 1];
                var colorYs = alphaData[alphaDataIndex + (4*i) + 2];
                var colorA = alphaData[alphaDataIndex + (4*i) + 3];

                if (maskData[maskDataIndex + i] < 255)
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorCs = (byte) ((colorCs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorYs = (byte) ((colorYs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                // The destination channels are used as stored, without being weighted by their
                // alpha first.
                byte colorC = stream[streamIndex + (4*i)];
                byte colorM = stream[streamIndex + (4*i) + 1];
                byte colorY = stream[streamIndex + (4*i) + 2];
                byte shapeAlpha = stream[streamIndex + (4*i) + 3];

                byte shapeC = (byte) (255 - shapeAlpha);
                byte shapeA = (byte) (255 - colorA);
                var colorArgb = colorA*shapeAlpha;

                // Over a destination with alpha 0 and channels 0, the destination terms vanish and
                // the result is about the source channel, Cs·255 >> 8.
                colorC = (byte) (((2*colorCs < colorA
                    ? (2*colorCs*colorC) + (colorCs*shapeC) + (colorC*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorC)*(colorA - colorCs)) + (colorCs*shapeC) + (colorC*shapeA) + 255))
                                 >> 8);
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*shapeC) + (colorM*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*shapeC) + (colorM*shapeA) + 255))
                                 >> 8);
                colorY = (byte) (((2*colorYs < colorA
                    ? (2*colorYs*colorY) + (colorYs*shapeC) + (colorY*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorY)*(colorA - colorYs)) + (colorYs*shapeC) + (colorY*shapeA) + 255))
                                 >> 8);
                // The destination alpha byte receives the union of both alphas, computed from the
                // old destination alpha.
                shapeAlpha = (byte) (colorA + shapeAlpha - ((colorA*shapeAlpha + 255) >> 8));

                stream[streamIndex + (4*i)] = colorC;
                stream[streamIndex + (4*i) + 1] = colorM;
                stream[streamIndex + (4*i) + 2] = colorY;
                stream[streamIndex + (4*i) + 3] = shapeAlpha;
            }
        }

        /// <summary>
        /// A four-byte destination with one packed source colour, masked per pixel as in the int
        /// version.
        /// </summary>
        internal override void ChangeBitmap(byte[] stream, int streamIndex, int count, int fillColor, byte[] maskData,
            int maskDataIndex)
        {
            var colorAs = (byte) (fillColor >> 24 & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = colorAs;
                var colorCs = (byte) (fillColor >> 16 & 255);
                var colorMs = (byte) (fillColor >> 8 & 255);
                var colorYs = (byte) (fillColor & 255);
                if (maskData[maskDataIndex + i] < 255)
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorCs = (byte) ((colorCs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorYs = (byte) ((colorYs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                byte colorC = stream[streamIndex + (4*i)];
                byte colorM = stream[streamIndex + (4*i) + 1];
                byte colorY = stream[streamIndex + (4*i) + 2];
                byte shapeAlpha = stream[streamIndex + (4*i) + 3];

                byte shapeC = (byte) (255 - shapeAlpha);
                byte shapeA = (byte) (255 - colorA);
                var colorArgb = colorA*shapeAlpha;

                colorC = (byte) (((2*colorCs < colorA
                    ? (2*colorCs*colorC) + (colorCs*shapeC) + (colorC*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorC)*(colorA - colorCs)) + (colorCs*shapeC) + (colorC*shapeA) + 255))
                                 >> 8);
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*shapeC) + (colorM*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*shapeC) + (colorM*shapeA) + 255))
                                 >> 8);
                colorY = (byte) (((2*colorYs < colorA
                    ? (2*colorYs*colorY) + (colorYs*shapeC) + (colorY*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorY)*(colorA - colorYs)) + (colorYs*shapeC) + (colorY*shapeA) + 255))
                                 >> 8);
                shapeAlpha = (byte) (colorA + shapeAlpha - ((colorA*shapeAlpha + 255) >> 8));

                stream[streamIndex + (4*i)] = colorC;
                stream[streamIndex + (4*i) + 1] = colorM;
                stream[streamIndex + (4*i) + 2] = colorY;
                stream[streamIndex + (4*i) + 3] = shapeAlpha;
            }
        }

        /// <summary>
        /// A three-byte destination with no alpha and a four-byte source, hence the 3*i and 4*i
        /// strides. shapeAlpha is fixed at 255, so shapeC is 0 and colorArgb is 255·As.
        /// </summary>
        internal override void DetachSelection(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex, byte[] maskData,
            int maskDataIndex)
        {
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
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorCs = (byte) ((colorCs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorYs = (byte) ((colorYs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                byte colorC = stream[streamIndex + (3*i)];
                byte colorM = stream[streamIndex + (3*i) + 1];
                byte colorY = stream[streamIndex + (3*i) + 2];

                byte shapeC = (byte) (255 - shapeAlpha);
                byte shapeA = (byte) (255 - colorA);
                var colorArgb = colorA * shapeAlpha;

                // With Ab = 255, the screen branch becomes 255·As − 2·(255 − Cb)·(As − Cs) +
                // Cb·(255 − As). No alpha is computed because the destination has no alpha byte.
                colorC = (byte) (((2*colorCs < colorA
                    ? (2*colorCs*colorC) + (colorCs*shapeC) + (colorC*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorC)*(colorA - colorCs)) + (colorCs*shapeC) + (colorC*shapeA) + 255))
                                 >> 8);
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*shapeC) + (colorM*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*shapeC) + (colorM*shapeA) + 255))
                                 >> 8);
                colorY = (byte) (((2*colorYs < colorA
                    ? (2*colorYs*colorY) + (colorYs*shapeC) + (colorY*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorY)*(colorA - colorYs)) + (colorYs*shapeC) + (colorY*shapeA) + 255))
                                 >> 8);

                stream[streamIndex + (3*i)] = colorC;
                stream[streamIndex + (3*i) + 1] = colorM;
                stream[streamIndex + (3*i) + 2] = colorY;
            }
        }

        /// <summary>
        /// An opaque three-byte destination with the single packed fillColor as its source; only
        /// the alpha is hoisted, as in the int version.
        /// </summary>
        internal override void DetachSelection(byte[] stream, int streamIndex, int count, int fillColor, byte[] maskData,
            int maskDataIndex)
        {
            const byte shapeAlpha = 255;

            var colorAs = (byte) (fillColor >> 24 & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = colorAs;
                var colorCs = (byte) (fillColor >> 16 & 255);
                var colorMs = (byte) (fillColor >> 8 & 255);
                var colorYs = (byte) (fillColor & 255);
                if (maskData[maskDataIndex + i] < 255)
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorCs = (byte) ((colorCs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                    colorYs = (byte) ((colorYs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                byte colorC = stream[streamIndex + (3*i)];
                byte colorM = stream[streamIndex + (3*i) + 1];
                byte colorY = stream[streamIndex + (3*i) + 2];
                byte shapeC = (byte) (255 - shapeAlpha);
                byte shapeA = (byte) (255 - colorA);
                var colorArgb = colorA*shapeAlpha;
                colorC = (byte) (((2*colorCs < colorA
                    ? (2*colorCs*colorC) + (colorCs*shapeC) + (colorC*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorC)*(colorA - colorCs)) + (colorCs*shapeC) + (colorC*shapeA) +
                      255))
                                 >> 8);
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*shapeC) + (colorM*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*shapeC) + (colorM*shapeA) +
                      255))
                                 >> 8);
                colorY = (byte) (((2*colorYs < colorA
                    ? (2*colorYs*colorY) + (colorYs*shapeC) + (colorY*shapeA)
                    : colorArgb - (2*(shapeAlpha - colorY)*(colorA - colorYs)) + (colorYs*shapeC) + (colorY*shapeA) +
                      255))
                                 >> 8);

                stream[streamIndex + (3*i)] = colorC;
                stream[streamIndex + (3*i) + 1] = colorM;
                stream[streamIndex + (3*i) + 2] = colorY;
            }
        }

        /// <summary>
        /// A one-byte opaque destination and a two-byte source (value, then alpha). Here colorC
        /// holds 255 − shapeAlpha, which is always 0, and colorMsAs holds 255 − source alpha, in
        /// place of shapeC and shapeA.
        /// </summary>
        internal override void PublishPlugin(byte[] stream, int streamIndex, int count, byte[] alphaData, int alphaDataIndex,
            byte[] maskData, int maskDataIndex)
        {
            const byte shapeAlpha = 255;
            for (var i = 0; i < count; ++i)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorMs = alphaData[alphaDataIndex + (2*i)];
                var colorA = alphaData[alphaDataIndex + (2*i) + 1];

                if (maskData[maskDataIndex + i] < 255)
                {
                    // Both source bytes are scaled so the value stays premultiplied by the masked
                    // alpha.
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorMs = (byte) ((colorMs*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                byte colorC = (byte) (255 - shapeAlpha);
                byte colorMsAs = (byte) (255 - colorA);

                var colorArgb = colorA*shapeAlpha;

                var colorM = stream[streamIndex + i];

                // Same branch rule on the single channel. Value 64 at alpha 255 on destination 200
                // takes the multiply branch: (2·64·200) >> 8 = 100.
                colorM = (byte) (((2*colorMs < colorA
                    ? (2*colorMs*colorM) + (colorMs*colorC) + (colorM*colorMsAs)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorMs)) + (colorMs*colorC) + (colorM*colorMsAs) +
                      255))
                                 >> 8);
                stream[streamIndex + i] = colorM;

            }
        }

        /// <summary>
        /// actualColor packs the value in bits 0–7 and alpha in bits 8–15. Only the alpha is
        /// hoisted, because masking overwrites the value each pixel.
        /// </summary>
        internal override void PublishPlugin(byte[] stream, int streamIndex, int count, int actualColor, byte[] maskData,
            int maskDataIndex)
        {
            const byte shapeAlpha = 255;
            var colorAs = (byte) (actualColor >> 8 & 255);

            for (var i = 0; i < count; i++)
            {
                if (maskData[maskDataIndex + i] == 0)
                    continue;

                var colorA = colorAs;
                var colorActual = (byte) (actualColor & 255);
                if (maskData[maskDataIndex + i] < 255)
                {
                    colorA = (byte) ((colorA*maskData[maskDataIndex + i] + 255) >> 8);
                    colorActual = (byte) ((colorActual*maskData[maskDataIndex + i] + 255) >> 8);
                }

                if (colorA == 0)
                    continue;

                // colorC is 0 and colorAa is 255 minus the masked alpha; together they stand in
                // for the uncovered-fraction terms.
                byte colorC = (byte) (255 - shapeAlpha);
                byte colorAa = (byte) (255 - colorA);

                var colorArgb = colorA*shapeAlpha;

                var colorM = stream[streamIndex + i];

                colorM = (byte) (((2*colorActual < colorA
                    ? (2*colorActual*colorM) + (colorActual*colorC) + (colorM*colorAa)
                    : colorArgb - (2*(shapeAlpha - colorM)*(colorA - colorActual)) + (colorActual*colorC) +
                      (colorM*colorAa) + 255))
                                 >> 8);
                // Only the value byte is written; the destination keeps no alpha.
                stream[streamIndex + i] = colorM;
            }
        }
    }
}
