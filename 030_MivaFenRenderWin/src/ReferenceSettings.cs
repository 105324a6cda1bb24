/*
 * Blend routines that composite a source onto a destination span under an 8-bit coverage mask. The
 * source is either a per-pixel buffer or one solid colour. Layouts are packed ARGB ints,
 * interleaved RGBA bytes, gray-alpha byte pairs, single gray bytes and RGB byte triples. Each
 * override walks count pixels from the given offsets and halves the source alpha by integer
 * division, so it is at most 127. It skips pixels where the mask or the halved alpha leaves
 * nothing to draw. Channels mix linearly by the resulting opacity and are truncated, not rounded,
 * by byte casts.
 */
namespace MivaFen.Render.Win
{
    class ReferenceSettings : ResourceProvider
    {
        public ReferenceSettings()
        {
        }

        /// <summary>
        /// Packed pixels hold alpha in bits 24..31, then red, green and blue. (a*m + 255) &gt;&gt;
        /// 8 approximates a*m/255: it gives 255 for a = m = 255 and 0 whenever m is 0. Example:
        /// full alpha and full mask give 255, halved to 127. Black over opaque white then gives
        /// 255*(128/255) = 128 in each channel.
        /// </summary>
        internal override void NavigateComponent(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                int sourcePixel = source[sourceOffset + i];
                byte sourceAlpha = (byte)((sourcePixel >> 24 & 255) * mask[maskOffset + i] + 255 >> 8);
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }
                if (sourceAlpha == 255)
                {
                    destination[destinationOffset + i] = sourcePixel;
                    continue;
                }

                byte sourceRed = (byte)(sourcePixel >> 16 & 255);
                byte sourceGreen = (byte)(sourcePixel >> 8 & 255);
                byte sourceBlue = (byte)(sourcePixel & 255);
                int destinationPixel = destination[destinationOffset + i];
                byte alpha = (byte)(destinationPixel >> 24 & 255);
                byte red = (byte)(destinationPixel >> 16 & 255);
                byte green = (byte)(destinationPixel >> 8 & 255);
                byte blue = (byte)(destinationPixel & 255);

                double opacity = sourceAlpha / 255d;
                // Over a translucent destination the new alpha is a + o - a*o, and dividing
                // opacity by it weights the source colour by its share of that alpha. A fully
                // transparent destination gives resultAlpha = o and opacity 1, so the source
                // colour replaces the old one. Zero source alpha was skipped, so resultAlpha is
                // never zero.
                if (alpha != 255)
                {
                    double resultAlpha = alpha / 255d;
                    resultAlpha = resultAlpha + opacity - resultAlpha * opacity;
                    alpha = (byte)(resultAlpha * 255d);
                    opacity /= resultAlpha;
                }
                double inverse = 1d - opacity;
                blue = (byte)(blue * inverse + sourceBlue * opacity);
                green = (byte)(green * inverse + sourceGreen * opacity);
                red = (byte)(red * inverse + sourceRed * opacity);
                // The fields do not overlap, so adding the shifted parts packs them just as OR
                // would. An alpha of 128 or more gives a negative int with the intended bit
                // pattern.
                destination[destinationOffset + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
            }
        }

        /// <summary>
        /// Solid-colour form of the packed blend: the colour's channels are unpacked once before
        /// the loop, and its alpha is combined with each mask value.
        /// </summary>
        internal override void NavigateComponent(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte colorAlpha = (byte)(color >> 24 & 255);
            byte sourceRed = (byte)(color >> 16 & 255);
            byte sourceGreen = (byte)(color >> 8 & 255);
            byte sourceBlue = (byte)(color & 255);

            for (int i = 0; i < count; i++)
            {
                byte sourceAlpha = (byte)(colorAlpha * mask[maskOffset + i] + 255 >> 8);
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }
                if (sourceAlpha == 255)
                {
                    destination[destinationOffset + i] = color;
                    continue;
                }

                int destinationPixel = destination[destinationOffset + i];
                byte alpha = (byte)(destinationPixel >> 24 & 255);
                byte red = (byte)(destinationPixel >> 16 & 255);
                byte green = (byte)(destinationPixel >> 8 & 255);
                byte blue = (byte)(destinationPixel & 255);

                double opacity = sourceAlpha / 255d;
                if (alpha != 255)
                {
                    double resultAlpha = alpha / 255d;
                    resultAlpha = resultAlpha + opacity - resultAlpha * opacity;
                    alpha = (byte)(resultAlpha * 255d);
                    opacity /= resultAlpha;
                }
                double inverse = 1d - opacity;
                blue = (byte)(blue * inverse + sourceBlue * opacity);
                green = (byte)(green * inverse + sourceGreen * opacity);
                red = (byte)(red * inverse + sourceRed * opacity);
                destination[destinationOffset + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
            }
        }

        /// <summary>
        /// RGBA byte layout, four bytes per pixel with red first and alpha last, for both buffers.
        /// Coverage and halved alpha combine as coverage*alpha/255/255 in double precision rather
        /// than with the shift form. Example: coverage 255 and source alpha 200, halved to 100,
        /// give opacity 100/255.
        /// </summary>
        internal override void NavigateComponent(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                byte sourceAlpha = source[sourceOffset + 4 * i + 3];
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = source[sourceOffset + 4 * i];
                byte sourceGreen = source[sourceOffset + 4 * i + 1];
                byte sourceBlue = source[sourceOffset + 4 * i + 2];
                int pixel = destinationOffset + 4 * i;
                byte red = destination[pixel];
                byte green = destination[pixel + 1];
                byte blue = destination[pixel + 2];
                byte alpha = destination[pixel + 3];

                double opacity = coverage * sourceAlpha / 255d / 255d;
                if (alpha != 255)
                {
                    double resultAlpha = alpha / 255d;
                    resultAlpha = resultAlpha + opacity - resultAlpha * opacity;
                    alpha = (byte)(resultAlpha * 255d);
                    opacity /= resultAlpha;
                }
                double inverse = 1d - opacity;
                blue = (byte)(blue * inverse + sourceBlue * opacity);
                green = (byte)(green * inverse + sourceGreen * opacity);
                red = (byte)(red * inverse + sourceRed * opacity);
                destination[pixel] = red;
                destination[pixel + 1] = green;
                destination[pixel + 2] = blue;
                destination[pixel + 3] = alpha;
            }
        }

        /// <summary>
        /// Solid colour into RGBA bytes. The alpha is halved first and only then scaled by coverage
        /// with the shift form, so alpha 255 and coverage 255 give (127*255 + 255) &gt;&gt; 8 =
        /// 127.
        /// </summary>
        internal override void NavigateComponent(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sourceRed = (byte)(color >> 16 & 255);
            byte sourceGreen = (byte)(color >> 8 & 255);
            byte sourceBlue = (byte)(color & 255);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                byte sourceAlpha = (byte)(color >> 24 & 255);
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }
                sourceAlpha = (byte)(sourceAlpha * coverage + 255 >> 8);

                int pixel = destinationOffset + 4 * i;
                if (sourceAlpha == 255)
                {
                    destination[pixel] = sourceRed;
                    destination[pixel + 1] = sourceGreen;
                    destination[pixel + 2] = sourceBlue;
                    destination[pixel + 3] = sourceAlpha;
                    continue;
                }

                byte red = destination[pixel];
                byte green = destination[pixel + 1];
                byte blue = destination[pixel + 2];
                byte alpha = destination[pixel + 3];

                double opacity = sourceAlpha / 255d;
                if (alpha != 255)
                {
                    double resultAlpha = alpha / 255d;
                    resultAlpha = resultAlpha + opacity - resultAlpha * opacity;
                    alpha = (byte)(resultAlpha * 255d);
                    opacity /= resultAlpha;
                }
                double inverse = 1d - opacity;
                blue = (byte)(blue * inverse + sourceBlue * opacity);
                green = (byte)(green * inverse + sourceGreen * opacity);
                red = (byte)(red * inverse + sourceRed * opacity);
                destination[pixel] = red;
                destination[pixel + 1] = green;
                destination[pixel + 2] = blue;
                destination[pixel + 3] = alpha;
            }
        }

        /// <summary>
        /// Gray-alpha source, two bytes per pixel with gray first, onto one gray byte per pixel
        /// with no destination alpha, so only gray is mixed. Example: coverage 255 and source alpha
        /// 255 give opacity 127/255. Source gray 0 over 200 then gives 200*(128/255) = 100.39,
        /// truncated to 100.
        /// </summary>
        internal override void SplitSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                byte sourceAlpha = source[sourceOffset + 2 * i + 1];
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceGray = source[sourceOffset + 2 * i];
                byte gray = destination[destinationOffset + i];
                // coverage*sourceAlpha is an int product of two bytes, at most 255*127, before the
                // double divisions.
                double opacity = coverage * sourceAlpha / 255d / 255d;
                double inverse = 1d - opacity;
                gray = (byte)(gray * inverse + sourceGray * opacity);
                destination[destinationOffset + i] = gray;
            }
        }

        /// <summary>
        /// Solid form for one-byte gray destinations: gray sits in bits 0..7 of color and alpha in
        /// bits 8..15, and the alpha is halved once before the loop. The alpha test inside the loop
        /// therefore gives the same answer for every pixel.
        /// </summary>
        internal override void SplitSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sourceAlpha = (byte)((color >> 8 & 255) / 2);
            byte sourceGray = (byte)(color & 255);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte gray = destination[destinationOffset + i];
                double opacity = coverage * sourceAlpha / 255d / 255d;
                double inverse = 1d - opacity;
                gray = (byte)(gray * inverse + sourceGray * opacity);
                destination[destinationOffset + i] = gray;
            }
        }

        /// <summary>
        /// Gray-alpha source onto a gray-alpha destination, both two bytes per pixel. The
        /// destination alpha is merged with the same union rule as the RGBA forms.
        /// </summary>
        internal override void SaveOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                byte sourceAlpha = source[sourceOffset + 2 * i + 1];
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceGray = source[sourceOffset + 2 * i];
                int pixel = destinationOffset + 2 * i;
                byte gray = destination[pixel];
                byte alpha = destination[pixel + 1];

                double opacity = coverage * sourceAlpha / 255d / 255d;
                if (alpha != 255)
                {
                    double resultAlpha = alpha / 255d;
                    resultAlpha = resultAlpha + opacity - resultAlpha * opacity;
                    alpha = (byte)(resultAlpha * 255d);
                    opacity /= resultAlpha;
                }
                double inverse = 1d - opacity;
                gray = (byte)(gray * inverse + sourceGray * opacity);
                destination[pixel] = gray;
                destination[pixel + 1] = alpha;
            }
        }

        /// <summary>
        /// Solid gray-alpha colour, with gray in bits 0..7 and alpha in bits 8..15, blended onto a
        /// gray-alpha destination of two bytes per pixel.
        /// </summary>
        internal override void SaveOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sourceAlpha = (byte)((color >> 8 & 255) / 2);
            byte sourceGray = (byte)(color & 255);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                int pixel = destinationOffset + 2 * i;
                byte gray = destination[pixel];
                byte alpha = destination[pixel + 1];

                double opacity = coverage * sourceAlpha / 255d / 255d;
                if (alpha != 255)
                {
                    double resultAlpha = alpha / 255d;
                    resultAlpha = resultAlpha + opacity - resultAlpha * opacity;
                    alpha = (byte)(resultAlpha * 255d);
                    opacity /= resultAlpha;
                }
                double inverse = 1d - opacity;
                gray = (byte)(gray * inverse + sourceGray * opacity);
                destination[pixel] = gray;
                destination[pixel + 1] = alpha;
            }
        }

        /// <summary>
        /// RGBA source onto an RGB destination of three bytes per pixel. The destination has no
        /// alpha, so colours mix directly and no alpha is written.
        /// </summary>
        internal override void BuildProcess(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                byte sourceAlpha = source[sourceOffset + 4 * i + 3];
                sourceAlpha /= 2;
                if (sourceAlpha == 0)
                {
                    continue;
                }

                byte sourceRed = source[sourceOffset + 4 * i];
                byte sourceGreen = source[sourceOffset + 4 * i + 1];
                byte sourceBlue = source[sourceOffset + 4 * i + 2];
                int pixel = destinationOffset + 3 * i;
                byte red = destination[pixel];
                byte green = destination[pixel + 1];
                byte blue = destination[pixel + 2];

                double opacity = coverage * sourceAlpha / 255d / 255d;
                double inverse = 1d - opacity;
                blue = (byte)(blue * inverse + sourceBlue * opacity);
                green = (byte)(green * inverse + sourceGreen * opacity);
                red = (byte)(red * inverse + sourceRed * opacity);
                destination[pixel] = red;
                destination[pixel + 1] = green;
                destination[pixel + 2] = blue;
            }
        }

        /// <summary>
        /// Solid packed ARGB colour onto an RGB destination. Alpha is taken from bits 24..31 and
        /// halved once, then weighted by coverage for each pixel.
        /// </summary>
        internal override void BuildProcess(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sourceAlpha = (byte)((color >> 24 & 255) / 2);
            byte sourceRed = (byte)(color >> 16 & 255);
            byte sourceGreen = (byte)(color >> 8 & 255);
            byte sourceBlue = (byte)(color & 255);

            for (int i = 0; i < count; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }
                if (sourceAlpha == 0)
                {
                    continue;
                }

                int pixel = destinationOffset + 3 * i;
                byte red = destination[pixel];
                byte green = destination[pixel + 1];
                byte blue = destination[pixel + 2];

                double opacity = coverage * sourceAlpha / 255d / 255d;
                double inverse = 1d - opacity;
                blue = (byte)(blue * inverse + sourceBlue * opacity);
                green = (byte)(green * inverse + sourceGreen * opacity);
                red = (byte)(red * inverse + sourceRed * opacity);
                destination[pixel] = red;
                destination[pixel + 1] = green;
                destination[pixel + 2] = blue;
            }
        }
    }
}
