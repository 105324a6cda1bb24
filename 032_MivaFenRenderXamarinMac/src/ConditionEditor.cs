/*
 * Composites ARGB pixels, or a single colour, onto packed-int or four-byte-per-pixel destinations
 * through a coverage mask, using a soft-light formula in floating point. Pixels with zero coverage
 * or zero source alpha are skipped. The rest pass their unscaled alpha and the coverage to
 * `BlendPixel` or `BlendQuad`. These convert the values to fractions, run `SoftLight` on each
 * channel and round back with `ToByte`. The stored alpha uses 8-bit integer arithmetic,
 * coverage-scaled alpha joined with the destination alpha.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConditionEditor : TemplateDesigner
    {
        public ConditionEditor()
        {
        }

        /// <summary>
        /// Unlike a coverage-first blend, the source alpha is checked before coverage is applied,
        /// and coverage reaches the channel blend as a separate argument.
        /// </summary>
        internal override void PublishForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                int sourcePixel = source[sourceOffset + i];
                byte sourceAlpha = (byte)((sourcePixel >> 24) & 0xFF);
                if (sourceAlpha == 0)
                {
                    continue;
                }

                destination[destinationOffset + i] = BlendPixel(sourcePixel, sourceAlpha, coverage, destination[destinationOffset + i]);
            }
        }

        internal override void PublishForm(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // The colour's alpha is extracted once; when it is zero the loop still runs but skips
            // every pixel.
            byte colorAlpha = (byte)((color >> 24) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0 || colorAlpha == 0)
                {
                    continue;
                }

                destination[destinationOffset + i] = BlendPixel(color, colorAlpha, coverage, destination[destinationOffset + i]);
            }
        }

        /// <summary>
        /// Four bytes per pixel on both sides, colour bytes first and alpha at offset 3.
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
                byte sourceAlpha = source[sourceIndex + 3];
                if (sourceAlpha == 0)
                {
                    continue;
                }

                BlendQuad(destination, destinationOffset + 4 * i, source[sourceIndex], source[sourceIndex + 1], source[sourceIndex + 2], sourceAlpha, coverage);
            }
        }

        internal override void PublishForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte colorAlpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0 || colorAlpha == 0)
                {
                    continue;
                }

                BlendQuad(destination, destinationOffset + 4 * i, red, green, blue, colorAlpha, coverage);
            }
        }

        private static int BlendPixel(int sourceColor, byte sourceAlpha, byte coverage, int destinationPixel)
        {
            // Dividing by 65025 (255 * 255) turns alpha times coverage into a 0..1 fraction, e.g.
            // 255 and 255 give 1.0.
            double maskedAlpha = sourceAlpha * coverage / 65025d;
            byte destinationAlpha = (byte)((destinationPixel >> 24) & 0xFF);
            // A zero destination alpha becomes 1/255 rather than 0, so the divisions by
            // destination alpha in `SoftLight` never divide by zero.
            double destinationOpacity = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;

            byte red = BlendChannel((sourceColor >> 16) & 0xFF, coverage, maskedAlpha, (destinationPixel >> 16) & 0xFF, destinationOpacity);
            byte green = BlendChannel((sourceColor >> 8) & 0xFF, coverage, maskedAlpha, (destinationPixel >> 8) & 0xFF, destinationOpacity);
            byte blue = BlendChannel(sourceColor & 0xFF, coverage, maskedAlpha, destinationPixel & 0xFF, destinationOpacity);
            // The stored alpha uses integer maths, not the floating blend: coverage-scaled source
            // alpha joined with the old destination alpha.
            byte alpha = CompositeAlpha(ApplyCoverage(sourceAlpha, coverage), destinationAlpha);

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        private static void BlendQuad(byte[] destination, int index, byte red, byte green, byte blue, byte sourceAlpha, byte coverage)
        {
            double maskedAlpha = sourceAlpha * coverage / 65025d;
            // The old alpha is read before index + 3 is overwritten at the end.
            byte destinationAlpha = destination[index + 3];
            double destinationOpacity = (destinationAlpha == 0 ? 1 : destinationAlpha) / 255d;

            destination[index] = BlendChannel(red, coverage, maskedAlpha, destination[index], destinationOpacity);
            destination[index + 1] = BlendChannel(green, coverage, maskedAlpha, destination[index + 1], destinationOpacity);
            destination[index + 2] = BlendChannel(blue, coverage, maskedAlpha, destination[index + 2], destinationOpacity);
            destination[index + 3] = CompositeAlpha(ApplyCoverage(sourceAlpha, coverage), destinationAlpha);
        }

        /// <summary>
        /// The source channel is scaled by coverage into a 0..1 fraction, while the destination
        /// channel is only divided by 255.
        /// </summary>
        private static byte BlendChannel(int sourceColor, byte coverage, double maskedAlpha, int destinationColor, double destinationOpacity)
        {
            double source = sourceColor * coverage / 65025d;
            double destination = destinationColor / 255d;
            return ToByte(SoftLight(source, maskedAlpha, destination, destinationOpacity));
        }

        /// <summary>
        /// Soft-light blend on 0..1 fractions with separate alphas. Example: s = 0.2, sa = 1, d =
        /// 0.5, da = 1 takes the first branch since 0.4 &lt; 1, giving 0.5 * (1 + 0.5 * -0.6) =
        /// 0.35; ToByte then gives 89.
        /// </summary>
        private static double SoftLight(double source, double sourceAlpha, double destination, double destinationAlpha)
        {
            double blended;
            if (2d * source < sourceAlpha)
            {
                blended = destination * (sourceAlpha + (1d - destination / destinationAlpha) * (2d * source - sourceAlpha));
            }
            else if (8d * destination <= destinationAlpha)
            {
                blended = destination * (sourceAlpha + (1d - destination / destinationAlpha) * (2d * source - sourceAlpha) * (3d - 8d * destination / destinationAlpha));
            }
            else
            {
                blended = destination * sourceAlpha + (Math.Sqrt(destination / destinationAlpha) * destinationAlpha - destination) * (2d * source - sourceAlpha);
            }
            // The added terms carry each side through where the other is transparent; both vanish
            // when sa and da are 1.
            return blended + source * (1d - destinationAlpha) + destination * (1d - sourceAlpha);
        }

        /// <summary>
        /// Scales to 0..255 and rounds half up by adding 0.5 before the truncating cast, e.g. 0.35
        /// gives 89.25 + 0.5, which truncates to 89.
        /// </summary>
        private static byte ToByte(double value)
        {
            return (byte)(value * 255d + 0.5);
        }

        /// <summary>
        /// Full coverage keeps the alpha; otherwise (alpha * coverage + 255) &gt;&gt; 8
        /// approximates alpha*coverage/255.
        /// </summary>
        private static byte ApplyCoverage(byte alpha, byte coverage)
        {
            if (coverage < 255)
            {
                return (byte)((alpha * coverage + 255) >> 8);
            }
            return alpha;
        }

        /// <summary>
        /// Joins the alphas as sa + da - sa*da/255, with the same shift approximation; 128 with 128
        /// gives 192.
        /// </summary>
        private static byte CompositeAlpha(byte sourceAlpha, byte destinationAlpha)
        {
            return (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 255) >> 8));
        }
    }
}
