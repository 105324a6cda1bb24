/*
 * Blends spans of source pixels onto a backdrop with a hard-light formula, weighting each pixel by
 * a coverage byte from mask. The overrides differ only in memory layout: packed ints, four-byte
 * red-green-blue-alpha, three-byte backdrops without alpha, and one-byte gray backdrops, each also
 * taking one packed color for the span. Loops skip zero coverage and pass the pixel to a layout
 * helper, which scales the source by coverage, stops on zero alpha, then writes HardLight per
 * channel.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DatabaseService : FileScope
    {
        /// <summary>
        /// Each int packs alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7, and all
        /// three arrays advance one element per pixel.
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

        /// <summary>
        /// Same blend with one packed color for every pixel, unpacked again on each iteration.
        /// </summary>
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
        /// Both buffers hold four bytes per pixel in red, green, blue, alpha order, so their
        /// indices step by 4*i while mask steps by i.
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

        /// <summary>
        /// The backdrop here holds three bytes per pixel with no alpha, so it steps by 3*i while
        /// the source still steps by four bytes.
        /// </summary>
        internal override void ResolveServer(byte[] backdrop, int backdropOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int sourceIndex = sourceOffset + 4 * i;
                    BlendRgb(backdrop, backdropOffset + 3 * i, source[sourceIndex], source[sourceIndex + 1], source[sourceIndex + 2], source[sourceIndex + 3], coverage);
                }
            }
        }

        internal override void ResolveServer(byte[] backdrop, int backdropOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    BlendRgb(backdrop, backdropOffset + 3 * i, (color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF, (color >> 24) & 0xFF, coverage);
                }
            }
        }

        /// <summary>
        /// The backdrop holds one gray byte per pixel and the source two bytes per pixel, gray
        /// first and alpha second.
        /// </summary>
        internal override void NavigateProcess(byte[] backdrop, int backdropOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int sourceIndex = sourceOffset + 2 * i;
                    BlendGray(backdrop, backdropOffset + i, source[sourceIndex], source[sourceIndex + 1], coverage);
                }
            }
        }

        /// <summary>
        /// The packed color supplies gray from bits 0-7 and alpha from bits 8-15.
        /// </summary>
        internal override void NavigateProcess(byte[] backdrop, int backdropOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    BlendGray(backdrop, backdropOffset + i, color & 0xFF, (color >> 8) & 0xFF, coverage);
                }
            }
        }

        /// <summary>
        /// Unpacks the backdrop int, blends each channel against both alphas, and repacks in place.
        /// </summary>
        private static void BlendPixel(int[] backdrop, int index, int red, int green, int blue, int alpha, int coverage)
        {
            // Scale at coverage 255 returns its input unchanged, so this guard only saves work.
            if (coverage < 255)
            {
                red = Scale(red, coverage);
                green = Scale(green, coverage);
                blue = Scale(blue, coverage);
                alpha = Scale(alpha, coverage);
            }
            // Scale rounds up, so a nonzero alpha stays at least 1; only a source whose alpha was
            // already zero returns here, leaving the backdrop as it was.
            if (alpha == 0)
            {
                return;
            }

            int pixel = backdrop[index];
            int backAlpha = (pixel >> 24) & 0xFF;
            byte resultRed = HardLight(red, alpha, (pixel >> 16) & 0xFF, backAlpha);
            byte resultGreen = HardLight(green, alpha, (pixel >> 8) & 0xFF, backAlpha);
            byte resultBlue = HardLight(blue, alpha, pixel & 0xFF, backAlpha);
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

            int backAlpha = backdrop[index + 3];
            backdrop[index] = HardLight(red, alpha, backdrop[index], backAlpha);
            backdrop[index + 1] = HardLight(green, alpha, backdrop[index + 1], backAlpha);
            backdrop[index + 2] = HardLight(blue, alpha, backdrop[index + 2], backAlpha);
            backdrop[index + 3] = CompositeAlpha(alpha, backAlpha);
        }

        private static void BlendRgb(byte[] backdrop, int index, int red, int green, int blue, int alpha, int coverage)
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

            // A backdrop without alpha is taken as opaque, so 255 is passed as its alpha and no
            // alpha byte is written.
            backdrop[index] = HardLight(red, alpha, backdrop[index], 255);
            backdrop[index + 1] = HardLight(green, alpha, backdrop[index + 1], 255);
            backdrop[index + 2] = HardLight(blue, alpha, backdrop[index + 2], 255);
        }

        private static void BlendGray(byte[] backdrop, int index, int gray, int alpha, int coverage)
        {
            if (coverage < 255)
            {
                gray = Scale(gray, coverage);
                alpha = Scale(alpha, coverage);
            }
            if (alpha == 0)
            {
                return;
            }

            backdrop[index] = HardLight(gray, alpha, backdrop[index], 255);
        }

        /// <summary>
        /// Multiplies by coverage/256 rounding up: 100 at coverage 128 gives (12800 + 255) &gt;&gt;
        /// 8 = 50, and any nonzero value at nonzero coverage gives at least 1.
        /// </summary>
        private static byte Scale(int value, int coverage)
        {
            return (byte)((value * coverage + 255) >> 8);
        }

        /// <summary>
        /// Premultiplied hard light divided by 256 through the shift, taking the multiply branch
        /// when 2*src &lt; srcAlpha and the screen branch otherwise. Opaque src 100 over back 50
        /// gives 10000 &gt;&gt; 8 = 39; src 200 over 50 gives (65025 - 22550 + 255) &gt;&gt; 8 =
        /// 166.
        /// </summary>
        private static byte HardLight(int src, int srcAlpha, int back, int backAlpha)
        {
            int backInverse = 255 - backAlpha;
            int srcInverse = 255 - srcAlpha;
            int value = 2 * src < srcAlpha
                ? 2 * src * back + src * backInverse + back * srcInverse
                : srcAlpha * backAlpha - 2 * (backAlpha - back) * (srcAlpha - src) + src * backInverse + back * srcInverse + 255;
            return (byte)(value >> 8);
        }

        /// <summary>
        /// Union of the two alphas, a + b - a*b/256 rounded up: 128 over 255 gives 128 + 255 - 128
        /// = 255, so an opaque backdrop stays opaque.
        /// </summary>
        private static byte CompositeAlpha(int srcAlpha, int backAlpha)
        {
            return (byte)(srcAlpha + backAlpha - ((srcAlpha * backAlpha + 255) >> 8));
        }
    }
}
