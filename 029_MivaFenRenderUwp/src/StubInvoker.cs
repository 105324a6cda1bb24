/*
 * Blends spans of pixels into a destination array in place using a lighten rule, with one method
 * per pixel layout and, for each layout, one overload taking a per-pixel source span and one
 * taking a single packed color, each steered by a one-byte-per-pixel coverage mask. Every method
 * walks count pixels and skips those whose coverage, or coverage-scaled source alpha, is zero. It
 * then scales the source channels and the stored destination channels by their alphas with
 * Multiply. Finally it writes Lighten for each colour channel and, where the destination layout
 * stores an alpha, CombineAlpha. The layouts are packed ints with alpha in the top byte, four
 * bytes with alpha last, three bytes with an implied opaque alpha, one gray byte with an implied
 * opaque alpha, and gray followed by alpha.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides StoreTable's span operations; all of them share the three static helpers below and
    /// the class declares no fields of its own.
    /// </summary>
    internal class StubInvoker : StoreTable
    {
        public StubInvoker()
        {
        }

        /// <summary>
        /// Scales one 0..255 channel by a 0..255 factor, approximating value*factor/255 by adding
        /// 255 and shifting right by 8. With either input 255 the other comes back unchanged, e.g.
        /// (128*255+255)&gt;&gt;8 = 32895&gt;&gt;8 = 128. The result is zero only when the product
        /// is zero, since any product of at least 1 plus 255 reaches 256.
        /// </summary>
        private static byte Multiply(int value, int factor)
        {
            return (byte)((value * factor + 255) >> 8);
        }

        /// <summary>
        /// Computes one lighten channel from alpha-scaled channels: the larger of Sc*Da and Dc*Sa,
        /// plus each side's channel weighted by the other side's missing alpha, rounded and divided
        /// by 256 like Multiply. With both alphas 255 and channels 200 and 100: max(51000, 25500) +
        /// 0 + 0 + 255 = 51255, shifted gives 200, so the brighter channel wins.
        /// </summary>
        private static byte Lighten(int sourceColor, int sourceAlpha, int destinationColor, int destinationAlpha)
        {
            // sourceRest multiplies the source channel but comes from the destination alpha;
            // destinationRest multiplies the destination channel but comes from the source alpha.
            int sourceRest = (byte)(255 - destinationAlpha);
            int destinationRest = (byte)(255 - sourceAlpha);
            // Over an empty destination (Dc 0, Da 0) with Sc 128 and Sa 128: max(0, 0) + 128*255 +
            // 0 + 255 = 32895, shifted gives 128, so the source passes through unchanged.
            return (byte)((Math.Max(sourceColor * destinationAlpha, destinationColor * sourceAlpha)
                + sourceColor * sourceRest + destinationColor * destinationRest + 255) >> 8);
        }

        /// <summary>
        /// Union of two alphas, Sa + Da - Sa*Da/255, staying within 0..255. For 128 and 128: 256 -
        /// Multiply(128, 128) = 256 - 64 = 192. If either input is 255 the result is 255, because
        /// Multiply then returns the other input unchanged.
        /// </summary>
        private static byte CombineAlpha(int sourceAlpha, int destinationAlpha)
        {
            return (byte)(sourceAlpha + destinationAlpha - Multiply(sourceAlpha, destinationAlpha));
        }

        /// <summary>
        /// Each source and destination int holds alpha in bits 24-31, then red, green and blue in
        /// descending bytes. The source, mask and destination arrays must reach their offset +
        /// count, or indexing throws; a count of zero or less leaves the destination as it was.
        /// </summary>
        internal override void ConnectPlugin(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                // A zero mask byte leaves the destination pixel untouched.
                if (coverage == 0)
                {
                    continue;
                }

                int sourcePixel = source[sourceOffset + index];
                byte sourceAlpha = (byte)((sourcePixel >> 24) & 255);
                // Partial coverage scales the source alpha; alpha 200 with coverage 128 becomes
                // (25600+255)>>8 = 100. Full coverage skips the multiply.
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                // Multiply only returns zero for a zero product, so after nonzero coverage this
                // catches only source pixels whose own alpha is zero, not ones faded by small
                // coverage.
                if (sourceAlpha == 0)
                {
                    continue;
                }

                // Source channels are scaled by the coverage-adjusted alpha, so coverage fades
                // colour as well as opacity before Lighten sees it.
                byte sourceRed = Multiply((sourcePixel >> 16) & 255, sourceAlpha);
                byte sourceGreen = Multiply((sourcePixel >> 8) & 255, sourceAlpha);
                byte sourceBlue = Multiply(sourcePixel & 255, sourceAlpha);

                int destinationPixel = destination[destinationOffset + index];
                byte destinationAlpha = (byte)((destinationPixel >> 24) & 255);
                // Destination channels are scaled by the stored destination alpha, so a fully
                // transparent destination pixel contributes no colour.
                byte destinationRed = Multiply((destinationPixel >> 16) & 255, destinationAlpha);
                byte destinationGreen = Multiply((destinationPixel >> 8) & 255, destinationAlpha);
                byte destinationBlue = Multiply(destinationPixel & 255, destinationAlpha);

                byte red = Lighten(sourceRed, sourceAlpha, destinationRed, destinationAlpha);
                byte green = Lighten(sourceGreen, sourceAlpha, destinationGreen, destinationAlpha);
                byte blue = Lighten(sourceBlue, sourceAlpha, destinationBlue, destinationAlpha);
                // Alpha is combined separately; Lighten is applied only to the three colour
                // channels.
                byte alpha = CombineAlpha(sourceAlpha, destinationAlpha);

                // alpha << 24 can set the sign bit of the int; shifts never overflow-check, so the
                // packed result keeps the same byte layout as the input.
                destination[destinationOffset + index] = (alpha << 24) | (red << 16) | (green << 8) | blue;
            }
        }

        /// <summary>
        /// Same blend as the per-pixel overload, but every pixel uses one packed color. Its colour
        /// bytes are unpacked once before the loop, while the alpha starts from the color for each
        /// pixel and is then scaled by that pixel's coverage.
        /// </summary>
        internal override void ConnectPlugin(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)(color & 255);

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = (byte)((color >> 24) & 255);
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = Multiply(colorRed, sourceAlpha);
                byte sourceGreen = Multiply(colorGreen, sourceAlpha);
                byte sourceBlue = Multiply(colorBlue, sourceAlpha);

                int destinationPixel = destination[destinationOffset + index];
                byte destinationAlpha = (byte)((destinationPixel >> 24) & 255);
                byte destinationRed = Multiply((destinationPixel >> 16) & 255, destinationAlpha);
                byte destinationGreen = Multiply((destinationPixel >> 8) & 255, destinationAlpha);
                byte destinationBlue = Multiply(destinationPixel & 255, destinationAlpha);

                byte red = Lighten(sourceRed, sourceAlpha, destinationRed, destinationAlpha);
                byte green = Lighten(sourceGreen, sourceAlpha, destinationGreen, destinationAlpha);
                byte blue = Lighten(sourceBlue, sourceAlpha, destinationBlue, destinationAlpha);
                byte alpha = CombineAlpha(sourceAlpha, destinationAlpha);

                destination[destinationOffset + index] = (alpha << 24) | (red << 16) | (green << 8) | blue;
            }
        }

        /// <summary>
        /// Four bytes per pixel for both source and destination: offsets 0, 1 and 2 hold the colour
        /// channels and offset 3 holds alpha. The mask still has one byte per pixel, so source and
        /// destination need offset + 4*count bytes while the mask needs maskOffset + count.
        /// </summary>
        internal override void ConnectPlugin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                // The pixel index is multiplied by 4 to reach the pixel's first byte; sourceOffset
                // counts bytes, not pixels.
                int sourcePosition = sourceOffset + 4 * index;
                byte sourceAlpha = source[sourcePosition + 3];
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = Multiply(source[sourcePosition], sourceAlpha);
                byte sourceGreen = Multiply(source[sourcePosition + 1], sourceAlpha);
                byte sourceBlue = Multiply(source[sourcePosition + 2], sourceAlpha);

                int destinationPosition = destinationOffset + 4 * index;
                byte destinationAlpha = destination[destinationPosition + 3];
                byte destinationRed = Multiply(destination[destinationPosition], destinationAlpha);
                byte destinationGreen = Multiply(destination[destinationPosition + 1], destinationAlpha);
                byte destinationBlue = Multiply(destination[destinationPosition + 2], destinationAlpha);

                destination[destinationPosition] = Lighten(sourceRed, sourceAlpha, destinationRed, destinationAlpha);
                destination[destinationPosition + 1] = Lighten(sourceGreen, sourceAlpha, destinationGreen, destinationAlpha);
                destination[destinationPosition + 2] = Lighten(sourceBlue, sourceAlpha, destinationBlue, destinationAlpha);
                destination[destinationPosition + 3] = CombineAlpha(sourceAlpha, destinationAlpha);
            }
        }

        /// <summary>
        /// Four-byte destination fed by one packed color, which is still read in the int layout,
        /// with alpha in bits 24-31 and red, green and blue below it.
        /// </summary>
        internal override void ConnectPlugin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)(color & 255);

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = (byte)((color >> 24) & 255);
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = Multiply(colorRed, sourceAlpha);
                byte sourceGreen = Multiply(colorGreen, sourceAlpha);
                byte sourceBlue = Multiply(colorBlue, sourceAlpha);

                int destinationPosition = destinationOffset + 4 * index;
                byte destinationAlpha = destination[destinationPosition + 3];
                byte destinationRed = Multiply(destination[destinationPosition], destinationAlpha);
                byte destinationGreen = Multiply(destination[destinationPosition + 1], destinationAlpha);
                byte destinationBlue = Multiply(destination[destinationPosition + 2], destinationAlpha);

                destination[destinationPosition] = Lighten(sourceRed, sourceAlpha, destinationRed, destinationAlpha);
                destination[destinationPosition + 1] = Lighten(sourceGreen, sourceAlpha, destinationGreen, destinationAlpha);
                destination[destinationPosition + 2] = Lighten(sourceBlue, sourceAlpha, destinationBlue, destinationAlpha);
                destination[destinationPosition + 3] = CombineAlpha(sourceAlpha, destinationAlpha);
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha channel, fed by a four-byte source. The destination
        /// is treated as fully opaque, so only the three colour bytes are rewritten and no alpha is
        /// stored.
        /// </summary>
        internal override void CheckLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // With destination alpha fixed at 255, Multiply returns each destination channel
            // unchanged and Lighten's sourceRest becomes 0. The blend then reduces to (max(Sc*255,
            // Dc*Sa) + Dc*(255-Sa) + 255) >> 8.
            const byte destinationAlpha = 255;

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                int sourcePosition = sourceOffset + 4 * index;
                byte sourceAlpha = source[sourcePosition + 3];
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = Multiply(source[sourcePosition], sourceAlpha);
                byte sourceGreen = Multiply(source[sourcePosition + 1], sourceAlpha);
                byte sourceBlue = Multiply(source[sourcePosition + 2], sourceAlpha);

                // The destination steps by 3 bytes per pixel while the source steps by 4, so it
                // needs destinationOffset + 3*count bytes.
                int destinationPosition = destinationOffset + 3 * index;
                byte destinationRed = Multiply(destination[destinationPosition], destinationAlpha);
                byte destinationGreen = Multiply(destination[destinationPosition + 1], destinationAlpha);
                byte destinationBlue = Multiply(destination[destinationPosition + 2], destinationAlpha);

                destination[destinationPosition] = Lighten(sourceRed, sourceAlpha, destinationRed, destinationAlpha);
                destination[destinationPosition + 1] = Lighten(sourceGreen, sourceAlpha, destinationGreen, destinationAlpha);
                destination[destinationPosition + 2] = Lighten(sourceBlue, sourceAlpha, destinationBlue, destinationAlpha);
            }
        }

        /// <summary>
        /// Packed-color version for the three-byte opaque destination; the color's alpha still
        /// comes from bits 24-31.
        /// </summary>
        internal override void CheckLine(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            const byte destinationAlpha = 255;
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)(color & 255);

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = (byte)((color >> 24) & 255);
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = Multiply(colorRed, sourceAlpha);
                byte sourceGreen = Multiply(colorGreen, sourceAlpha);
                byte sourceBlue = Multiply(colorBlue, sourceAlpha);

                int destinationPosition = destinationOffset + 3 * index;
                byte destinationRed = Multiply(destination[destinationPosition], destinationAlpha);
                byte destinationGreen = Multiply(destination[destinationPosition + 1], destinationAlpha);
                byte destinationBlue = Multiply(destination[destinationPosition + 2], destinationAlpha);

                destination[destinationPosition] = Lighten(sourceRed, sourceAlpha, destinationRed, destinationAlpha);
                destination[destinationPosition + 1] = Lighten(sourceGreen, sourceAlpha, destinationGreen, destinationAlpha);
                destination[destinationPosition + 2] = Lighten(sourceBlue, sourceAlpha, destinationBlue, destinationAlpha);
            }
        }

        /// <summary>
        /// Opaque destination with one gray byte per pixel, fed by a source with two bytes per
        /// pixel, gray first and then alpha. The source must hold sourceOffset + 2*count bytes,
        /// while the destination and mask need offset + count.
        /// </summary>
        internal override void Disable(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            const byte destinationAlpha = 255;

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceGray = source[sourceOffset + 2 * index];
                byte sourceAlpha = source[sourceOffset + 2 * index + 1];
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte premultipliedSource = Multiply(sourceGray, sourceAlpha);
                // Multiply by 255 returns the stored gray as is, e.g. (90*255+255)>>8 = 23205>>8 =
                // 90.
                byte premultipliedDestination = Multiply(destination[destinationOffset + index], destinationAlpha);

                destination[destinationOffset + index] = Lighten(premultipliedSource, sourceAlpha, premultipliedDestination, destinationAlpha);
            }
        }

        /// <summary>
        /// Single packed gray color for the one-byte opaque destination. Here the color uses only
        /// its low 16 bits, with gray in bits 0-7 and alpha in bits 8-15, unlike the 32-bit layout
        /// of the colour overloads.
        /// </summary>
        internal override void Disable(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            const byte destinationAlpha = 255;
            byte colorGray = (byte)(color & 255);

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = (byte)((color >> 8) & 255);
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte premultipliedSource = Multiply(colorGray, sourceAlpha);
                byte premultipliedDestination = Multiply(destination[destinationOffset + index], destinationAlpha);

                destination[destinationOffset + index] = Lighten(premultipliedSource, sourceAlpha, premultipliedDestination, destinationAlpha);
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination, two bytes per pixel with alpha second, fed by a source of
        /// the same layout. Both arrays step by 2 per pixel, and the destination's alpha byte is
        /// updated with CombineAlpha.
        /// </summary>
        internal override void ResolveSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceGray = source[sourceOffset + 2 * index];
                byte sourceAlpha = source[sourceOffset + 2 * index + 1];
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte premultipliedSource = Multiply(sourceGray, sourceAlpha);

                int destinationPosition = destinationOffset + 2 * index;
                byte destinationAlpha = destination[destinationPosition + 1];
                byte premultipliedDestination = Multiply(destination[destinationPosition], destinationAlpha);

                destination[destinationPosition] = Lighten(premultipliedSource, sourceAlpha, premultipliedDestination, destinationAlpha);
                destination[destinationPosition + 1] = CombineAlpha(sourceAlpha, destinationAlpha);
            }
        }

        /// <summary>
        /// Packed-color version for the gray-plus-alpha destination, using the same 16-bit gray and
        /// alpha layout as the other gray color overload.
        /// </summary>
        internal override void ResolveSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte colorGray = (byte)(color & 255);

            for (int index = 0; index < count; index++)
            {
                byte coverage = mask[maskOffset + index];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = (byte)((color >> 8) & 255);
                if (coverage < 255)
                {
                    sourceAlpha = Multiply(sourceAlpha, coverage);
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte premultipliedSource = Multiply(colorGray, sourceAlpha);

                int destinationPosition = destinationOffset + 2 * index;
                byte destinationAlpha = destination[destinationPosition + 1];
                byte premultipliedDestination = Multiply(destination[destinationPosition], destinationAlpha);

                destination[destinationPosition] = Lighten(premultipliedSource, sourceAlpha, premultipliedDestination, destinationAlpha);
                // destinationAlpha was copied into a local before the gray byte was written, so
                // both the gray blend and this alpha use the old stored alpha.
                destination[destinationPosition + 1] = CombineAlpha(sourceAlpha, destinationAlpha);
            }
        }
    }
}
