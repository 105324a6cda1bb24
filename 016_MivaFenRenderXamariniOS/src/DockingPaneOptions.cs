/*
 * Blends spans of source pixels onto a backdrop with an exclusion formula, weighting each pixel by
 * a coverage byte from mask. It handles packed int pixels and four-byte red-green-blue-alpha
 * bytes, each from a per-pixel source or one packed color. Loops skip zero coverage; BlendPixel
 * and BlendBytes scale color and alpha by coverage, return on zero alpha, and write Exclusion per
 * channel and CompositeAlpha into the backdrop.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DockingPaneOptions : FileScope
    {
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
        /// One packed color is unpacked on every iteration and blended under each covered pixel.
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
        /// Source and backdrop both hold red, green, blue, alpha bytes, so they step by 4*i while
        /// mask steps by i.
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
        /// Unpacks the backdrop int, blends each channel against both alphas, and repacks alpha
        /// into bits 24-31.
        /// </summary>
        private static void BlendPixel(int[] backdrop, int index, int red, int green, int blue, int alpha, int coverage)
        {
            if (coverage < 255)
            {
                red = Scale(red, coverage);
                green = Scale(green, coverage);
                blue = Scale(blue, coverage);
                alpha = Scale(alpha, coverage);
            }
            // Only a source with zero alpha stops here; Scale keeps any nonzero alpha at 1 or
            // more.
            if (alpha == 0)
            {
                return;
            }

            int pixel = backdrop[index];
            int backAlpha = (pixel >> 24) & 0xFF;
            byte resultRed = Exclusion(red, alpha, (pixel >> 16) & 0xFF, backAlpha);
            byte resultGreen = Exclusion(green, alpha, (pixel >> 8) & 0xFF, backAlpha);
            byte resultBlue = Exclusion(blue, alpha, pixel & 0xFF, backAlpha);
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

            // The backdrop alpha is captured before its byte is replaced with the composite.
            int backAlpha = backdrop[index + 3];
            backdrop[index] = Exclusion(red, alpha, backdrop[index], backAlpha);
            backdrop[index + 1] = Exclusion(green, alpha, backdrop[index + 1], backAlpha);
            backdrop[index + 2] = Exclusion(blue, alpha, backdrop[index + 2], backAlpha);
            backdrop[index + 3] = CompositeAlpha(alpha, backAlpha);
        }

        /// <summary>
        /// Rounds value*coverage/256 up: 255 at coverage 128 gives (32640 + 255) &gt;&gt; 8 = 128.
        /// </summary>
        private static byte Scale(int value, int coverage)
        {
            return (byte)((value * coverage + 255) >> 8);
        }

        /// <summary>
        /// The alpha terms cancel, since src*backAlpha + src*backInverse = 255*src, so the result
        /// is (255*(src + back) - 2*src*back + 255) &gt;&gt; 8 whatever the alphas are. Opaque 200
        /// over 50: 63750 - 20000 + 255 = 44005, shifted to 171.
        /// </summary>
        private static byte Exclusion(int src, int srcAlpha, int back, int backAlpha)
        {
            int backInverse = 255 - backAlpha;
            int srcInverse = 255 - srcAlpha;
            return (byte)((src * backAlpha + back * srcAlpha - 2 * src * back + src * backInverse + back * srcInverse + 255) >> 8);
        }

        /// <summary>
        /// a + b minus their rounded product over 256; 128 over 255 gives 255, keeping an opaque
        /// backdrop opaque.
        /// </summary>
        private static byte CompositeAlpha(int srcAlpha, int backAlpha)
        {
            return (byte)(srcAlpha + backAlpha - ((srcAlpha * backAlpha + 255) >> 8));
        }
    }
}
