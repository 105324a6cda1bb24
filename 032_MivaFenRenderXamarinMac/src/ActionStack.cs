/*
 * Composites spans of source pixels, or one solid colour, onto a destination span through a
 * per-pixel coverage mask, for several pixel layouts. Each override walks `count` pixels and
 * scales the source alpha by the mask byte. It skips pixels whose scaled alpha is zero and hands
 * the rest to a shared layout helper. Every helper ends in `BlendChannel`, which keeps the lighter
 * of the two weighted colours, and in `CompositeAlpha`, which joins both alphas into the stored
 * alpha. All arithmetic is 8-bit integer, using the `Multiply` approximation of x*y/255.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionStack : TemplateDesigner
    {
        public ActionStack()
        {
        }

        /// <summary>
        /// Packed-int layout: alpha in bits 24-31, then red, green and blue in the lower bytes;
        /// source, destination and mask advance one element per pixel from their own offsets.
        /// </summary>
        internal override void PublishForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // The mask holds one coverage byte per pixel; zero coverage leaves the destination
                // pixel exactly as it was.
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                int sourcePixel = source[sourceOffset + i];
                // Coverage scales the source alpha, e.g. alpha 200 with coverage 128 gives (25600
                // + 255) >> 8 = 100, so half-covered pixels blend at about half strength.
                byte sourceAlpha = ApplyCoverage((byte)((sourcePixel >> 24) & 0xFF), coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                destination[destinationOffset + i] = BlendPixel(sourcePixel, sourceAlpha, destination[destinationOffset + i]);
            }
        }

        /// <summary>
        /// Same as the span overload, but every pixel uses one packed ARGB colour, so only the mask
        /// varies along the span.
        /// </summary>
        internal override void PublishForm(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = ApplyCoverage((byte)((color >> 24) & 0xFF), coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                destination[destinationOffset + i] = BlendPixel(color, sourceAlpha, destination[destinationOffset + i]);
            }
        }

        /// <summary>
        /// Byte layout with four bytes per pixel on both sides: three colour bytes, then alpha at
        /// offset 3, so pixel i starts at offset + 4 * i.
        /// </summary>
        internal override void PublishForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                int sourceIndex = sourceOffset + 4 * i;
                byte sourceAlpha = ApplyCoverage(source[sourceIndex + 3], coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendQuad(destination, destinationOffset + 4 * i, source[sourceIndex], source[sourceIndex + 1], source[sourceIndex + 2], sourceAlpha);
            }
        }

        internal override void PublishForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Channels are unpacked once before the loop because the colour is the same for every
            // pixel.
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = ApplyCoverage((byte)((color >> 24) & 0xFF), coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendQuad(destination, destinationOffset + 4 * i, red, green, blue, sourceAlpha);
            }
        }

        /// <summary>
        /// The source has four bytes per pixel, but the destination has three and no alpha, so
        /// `BlendTriple` treats it as fully opaque; pixel i starts at destinationOffset + 3 * i.
        /// </summary>
        internal override void ExitQueue(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                int sourceIndex = sourceOffset + 4 * i;
                byte sourceAlpha = ApplyCoverage(source[sourceIndex + 3], coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendTriple(destination, destinationOffset + 3 * i, source[sourceIndex], source[sourceIndex + 1], source[sourceIndex + 2], sourceAlpha);
            }
        }

        internal override void ExitQueue(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = ApplyCoverage((byte)((color >> 24) & 0xFF), coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendTriple(destination, destinationOffset + 3 * i, red, green, blue, sourceAlpha);
            }
        }

        /// <summary>
        /// The source is two bytes per pixel (gray, then alpha) and the destination one gray byte
        /// per pixel, blended as if opaque by passing 255 as its alpha.
        /// </summary>
        internal override void AttachAction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                int sourceIndex = sourceOffset + 2 * i;
                byte sourceAlpha = ApplyCoverage(source[sourceIndex + 1], coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                int destinationIndex = destinationOffset + i;
                destination[destinationIndex] = BlendChannel(source[sourceIndex], sourceAlpha, destination[destinationIndex], 255);
            }
        }

        internal override void AttachAction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // For gray colours the gray value is the low byte and the alpha is bits 8-15, unlike
            // the ARGB overloads above.
            byte gray = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = ApplyCoverage((byte)((color >> 8) & 0xFF), coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                int destinationIndex = destinationOffset + i;
                destination[destinationIndex] = BlendChannel(gray, sourceAlpha, destination[destinationIndex], 255);
            }
        }

        /// <summary>
        /// Both sides are two bytes per pixel (gray, then alpha), so the destination alpha is read
        /// and updated as well.
        /// </summary>
        internal override void AddIcon(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                int sourceIndex = sourceOffset + 2 * i;
                byte sourceAlpha = ApplyCoverage(source[sourceIndex + 1], coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendGrayAlpha(destination, destinationOffset + 2 * i, source[sourceIndex], sourceAlpha);
            }
        }

        internal override void AddIcon(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte gray = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                byte sourceAlpha = ApplyCoverage((byte)((color >> 8) & 0xFF), coverage);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendGrayAlpha(destination, destinationOffset + 2 * i, gray, sourceAlpha);
            }
        }

        /// <summary>
        /// Unpacks both ARGB pixels, blends each colour channel against the destination's own alpha
        /// and repacks with the joined alpha.
        /// </summary>
        private static int BlendPixel(int sourceColor, byte sourceAlpha, int destinationPixel)
        {
            byte destinationAlpha = (byte)((destinationPixel >> 24) & 0xFF);

            byte red = BlendChannel((byte)((sourceColor >> 16) & 0xFF), sourceAlpha, (byte)((destinationPixel >> 16) & 0xFF), destinationAlpha);
            byte green = BlendChannel((byte)((sourceColor >> 8) & 0xFF), sourceAlpha, (byte)((destinationPixel >> 8) & 0xFF), destinationAlpha);
            byte blue = BlendChannel((byte)(sourceColor & 0xFF), sourceAlpha, (byte)(destinationPixel & 0xFF), destinationAlpha);
            byte alpha = CompositeAlpha(sourceAlpha, destinationAlpha);

            // The four fields occupy separate bytes, so adding the shifted values gives the same
            // bits as OR-ing them; alpha 128 or more makes the int negative.
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        private static void BlendQuad(byte[] destination, int index, byte red, byte green, byte blue, byte sourceAlpha)
        {
            // The destination alpha is read before index + 3 is overwritten, so all three channel
            // blends and the new alpha use the old value.
            byte destinationAlpha = destination[index + 3];

            destination[index] = BlendChannel(red, sourceAlpha, destination[index], destinationAlpha);
            destination[index + 1] = BlendChannel(green, sourceAlpha, destination[index + 1], destinationAlpha);
            destination[index + 2] = BlendChannel(blue, sourceAlpha, destination[index + 2], destinationAlpha);
            destination[index + 3] = CompositeAlpha(sourceAlpha, destinationAlpha);
        }

        /// <summary>
        /// With no alpha byte in the destination, 255 is passed as its alpha, and nothing is
        /// written past the three colour bytes.
        /// </summary>
        private static void BlendTriple(byte[] destination, int index, byte red, byte green, byte blue, byte sourceAlpha)
        {
            destination[index] = BlendChannel(red, sourceAlpha, destination[index], 255);
            destination[index + 1] = BlendChannel(green, sourceAlpha, destination[index + 1], 255);
            destination[index + 2] = BlendChannel(blue, sourceAlpha, destination[index + 2], 255);
        }

        private static void BlendGrayAlpha(byte[] destination, int index, byte gray, byte sourceAlpha)
        {
            // The alpha sits one byte after the gray value; it is saved first because it is
            // overwritten after the gray blend uses it.
            byte destinationAlpha = destination[index + 1];

            destination[index] = BlendChannel(gray, sourceAlpha, destination[index], destinationAlpha);
            destination[index + 1] = CompositeAlpha(sourceAlpha, destinationAlpha);
        }

        /// <summary>
        /// Blends one channel in premultiplied form and converts back to straight colour. Opaque
        /// example: source 200, destination 100, both alphas 255; source and destination
        /// premultiply to 200 and 100, lighter = max(51000, 25500) = 51000, the uncovered terms are
        /// zero, and premultiplied = (51000 + 255) &gt;&gt; 8 = 200. Division by alpha 255 gives
        /// (51000 + 127) / 255 = 200, the lighter colour.
        /// </summary>
        private static byte BlendChannel(byte sourceColor, byte sourceAlpha, byte destinationColor, byte destinationAlpha)
        {
            byte source = Multiply(sourceColor, sourceAlpha);
            byte destination = Multiply(destinationColor, destinationAlpha);

            // Each premultiplied colour is weighted by the other's alpha, and the larger product
            // wins, so the overlap keeps the lighter colour.
            int lighter = Math.Max(source * destinationAlpha, destination * sourceAlpha);
            // The remaining terms add the source where the destination is uncovered and the
            // destination where the source is uncovered; + 255 then >> 8 approximates dividing the
            // sum by 255.
            int premultiplied = (lighter + source * (255 - destinationAlpha) + destination * (255 - sourceAlpha) + 255) >> 8;
            // The buffers hold straight alpha, so divide by the composite alpha stored beside it.
            int alpha = CompositeAlpha(sourceAlpha, destinationAlpha);
            // A zero joined alpha means both inputs were transparent, and returning early also
            // avoids dividing by zero.
            if (alpha == 0)
            {
                return 0;
            }
            return (byte)Math.Min(255, (premultiplied * 255 + alpha / 2) / alpha);
        }

        /// <summary>
        /// Full coverage returns the alpha untouched, skipping the rounding of `Multiply`.
        /// </summary>
        private static byte ApplyCoverage(byte alpha, byte coverage)
        {
            if (coverage < 255)
            {
                return Multiply(alpha, coverage);
            }
            return alpha;
        }

        /// <summary>
        /// Joins the two alphas as sa + da - sa*da/255; 128 with 128 gives 128 + 128 - 64 = 192,
        /// and any alpha with 255 gives 255.
        /// </summary>
        private static byte CompositeAlpha(byte sourceAlpha, byte destinationAlpha)
        {
            return (byte)(sourceAlpha + destinationAlpha - Multiply(sourceAlpha, destinationAlpha));
        }

        /// <summary>
        /// Approximates x*y/255 with a shift: 255 * 255 gives (65025 + 255) &gt;&gt; 8 = 255, and
        /// 128 * 255 gives (32640 + 255) &gt;&gt; 8 = 128.
        /// </summary>
        private static byte Multiply(int x, int y)
        {
            return (byte)((x * y + 255) >> 8);
        }
    }
}
