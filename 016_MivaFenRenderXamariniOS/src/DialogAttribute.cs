/*
 * Blends spans of source pixels onto a backdrop with a difference formula, weighting each pixel by
 * a coverage byte from mask. Only packed int and four-byte red-green-blue-alpha layouts are
 * handled, each with a per-pixel source or one packed color for the span. Each loop skips zero
 * coverage; BlendPixel and BlendBytes scale source color and alpha by coverage, return if alpha is
 * zero, then write Difference per channel and CompositeAlpha.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DialogAttribute : FileScope
    {
        /// <summary>
        /// Packed ints carry alpha in bits 24-31 and red, green, blue below it; all three arrays
        /// advance one element per pixel.
        /// </summary>
        internal override void BatchBuildLine(int[] backdrop, int backdropOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int color = source[sourceOffset + i];
                    BlendPixel(backdrop, backdropOffset + i, (color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF, (color >> 24) & 0xFF, coverage);
                }
            }
        }

        internal override void BatchBuildLine(int[] backdrop, int backdropOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    BlendPixel(backdrop, backdropOffset + i, (color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF, (color >> 24) & 0xFF, coverage);
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in red, green, blue, alpha order, so both buffers step by 4*i.
        /// </summary>
        internal override void BatchBuildLine(byte[] backdrop, int backdropOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int sourceIndex = sourceOffset + 4 * i;
                    BlendBytes(backdrop, backdropOffset + 4 * i, source[sourceIndex], source[sourceIndex + 1], source[sourceIndex + 2], source[sourceIndex + 3], coverage);
                }
            }
        }

        internal override void BatchBuildLine(byte[] backdrop, int backdropOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    BlendBytes(backdrop, backdropOffset + 4 * i, (color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF, (color >> 24) & 0xFF, coverage);
                }
            }
        }

        private static void BlendPixel(int[] backdrop, int index, int red, int green, int blue, int alpha, int coverage)
        {
            if (coverage < 255)
            {
                red = Scale(red, coverage);
                green = Scale(green, coverage);
                blue = Scale(blue, coverage);
                alpha = Scale(alpha, coverage);
            }
            // A nonzero alpha never scales to zero, so this returns only for a transparent source.
            if (alpha == 0)
            {
                return;
            }

            int pixel = backdrop[index];
            int backAlpha = (pixel >> 24) & 0xFF;
            byte resultRed = Difference(red, alpha, (pixel >> 16) & 0xFF, backAlpha);
            byte resultGreen = Difference(green, alpha, (pixel >> 8) & 0xFF, backAlpha);
            byte resultBlue = Difference(blue, alpha, pixel & 0xFF, backAlpha);
            byte resultAlpha = CompositeAlpha(alpha, backAlpha);
            backdrop[index] = (resultAlpha << 24) | (resultRed << 16) | (resultGreen << 8) | resultBlue;
        }

        private static void BlendBytes(byte[] backdrop, int index, int red, int green, int blue, int alpha, int coverage)
        {
            if (coverage < 255)
            {
                red = Scale(red, coverage);
                green = Scale(green, coverage);
                blue = Scale(blue, coverage);
                alpha = Scale(alpha, coverage);
            }
            if (alpha == 0)
            {
                return;
            }

            // Read before the fourth byte is overwritten with the composite alpha.
            int backAlpha = backdrop[index + 3];
            backdrop[index] = Difference(red, alpha, backdrop[index], backAlpha);
            backdrop[index + 1] = Difference(green, alpha, backdrop[index + 1], backAlpha);
            backdrop[index + 2] = Difference(blue, alpha, backdrop[index + 2], backAlpha);
            backdrop[index + 3] = CompositeAlpha(alpha, backAlpha);
        }

        /// <summary>
        /// Coverage/256 rounding up; at coverage 255 the value comes back unchanged, for example
        /// 100 gives (25500 + 255) &gt;&gt; 8 = 100.
        /// </summary>
        private static byte Scale(int value, int coverage)
        {
            return (byte)((value * coverage + 255) >> 8);
        }

        /// <summary>
        /// Premultiplied difference: src + back minus twice the smaller of each color weighted by
        /// the other's alpha. Opaque 200 and 50 give min(51000, 12750) = 12750, (25500 + 255)
        /// &gt;&gt; 8 = 100, and 200 + 50 - 100 = 150.
        /// </summary>
        private static byte Difference(int src, int srcAlpha, int back, int backAlpha)
        {
            return (byte)(src + back - ((2 * Math.Min(src * backAlpha, back * srcAlpha) + 255) >> 8));
        }

        /// <summary>
        /// Alpha of the union, a + b - a*b/256 rounded up; a zero backdrop alpha returns the source
        /// alpha unchanged.
        /// </summary>
        private static byte CompositeAlpha(int srcAlpha, int backAlpha)
        {
            return (byte)(srcAlpha + backAlpha - ((srcAlpha * backAlpha + 255) >> 8));
        }
    }
}
