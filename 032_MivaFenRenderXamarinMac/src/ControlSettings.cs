/*
 * Renders a run of output pixels from a four-byte-per-pixel image strip by bilinear interpolation,
 * and can optionally take each pixel's alpha from a second TemplateOptions mask. ClearDeployment
 * gives each pixel's fixed-point source position, and the renderer blends the four surrounding
 * texels and packs the result into the caller's int buffer. Between pixels it moves activeKeywords
 * forward through AspectType.GenerateQueue. When a mask is present, it is rendered first into a
 * scratch array and merged into the alpha bytes only after every colour pixel has been written.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ControlSettings : TemplateOptions
    {
        /// <summary>
        /// Optional mask source; when it is null, alpha comes from the image's own fourth byte.
        /// </summary>
        private TemplateOptions rootUri;
        internal ControlSettings(MivaFen.Content.PdfVisualImage generatorCollection, AspectType previousColor, byte lastLog, TemplateOptions urlLength)
            : base(generatorCollection, previousColor, lastLog)
        {
            // Four bytes per source pixel; the offsets below are multiplied by this.
            lockPosition = 4;
            rootUri = urlLength;
        }

        /// <summary>
        /// Writes rootFilter pixels into generatorCollection starting at index previousColor, for a
        /// span that starts at position lastLog, urlLength.
        /// </summary>
        internal override void PrintBitmap(int[] generatorCollection, int previousColor, int lastLog, int urlLength, int rootFilter)
        {
            activeKeywords.ChangeServer(lastLog + rootManager, urlLength + windowCount, rootFilter);

            byte[] data = (nodeMap.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

            int width = nodeMap.Width, height = nodeMap.Height;

            int[] color = new int[4];

            int[] alpha = new int[rootFilter];

            int offset;
            int start = previousColor;

            if (rootUri != null)
            {
                // The mask writes into alpha from index 0, so alpha[i] lines up with output pixel
                // start + i.
                rootUri.PrintBitmap(alpha, 0, lastLog, urlLength, rootFilter);
            }
            // A do-while, so the body runs once even when rootFilter is 0.
            do
            {
                int fractionX = 0, fractionY = 0;

                activeKeywords.ClearDeployment(ref fractionX, ref fractionY);

                // Positions carry 8 fractional bits. After the offsets are subtracted, >> 8 gives
                // the top-left texel and the low byte gives the blend fraction, e.g. 0x1C0 yields
                // texel 1 with fraction 0xC0.
                fractionX -= outputAvailable;
                fractionY -= valuesCollection;

                int left = (fractionX >> 8);
                int top = (fractionY >> 8);

                // 0x8000 is half of 1 << 16, so the final >> 16 rounds to nearest instead of
                // truncating.
                color[0] = color[1] = color[2] = color[3] = 0x8000;

                fractionX &= 0xff;
                fractionY &= 0xff;

                int weight, x = left;

                // Coordinates outside the image are clamped, so edge texels are repeated.
                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                int y = top;

                if (y < 0)
                {
                    y = 0;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                // Rows are stored bottom-up, hence Height - y - 1.
                offset = ((nodeMap.Height - y - 1) * width + x) * lockPosition;

                weight = ((colorLength - fractionX) * (colorLength - fractionY));

                // A texel with zero alpha adds white (0xff) to each colour channel and nothing to
                // alpha, whatever its stored colour bytes are.
                if (data[offset + 3] == 0)
                {
                    color[0] += weight * 0xff;
                    color[1] += weight * 0xff;
                    color[2] += weight * 0xff;
                }
                else
                {
                    color[0] += weight * data[offset++];
                    color[1] += weight * data[offset++];
                    color[2] += weight * data[offset++];
                    color[3] += weight * data[offset];
                }

                x = left + 1;

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                offset = ((nodeMap.Height - y - 1) * width + x) * lockPosition;

                weight = (fractionX * (colorLength - fractionY));

                if (data[offset + 3] == 0)
                {
                    color[0] += weight * 0xff;
                    color[1] += weight * 0xff;
                    color[2] += weight * 0xff;
                }
                else
                {
                    color[0] += weight * data[offset++];
                    color[1] += weight * data[offset++];
                    color[2] += weight * data[offset++];
                    color[3] += weight * data[offset];
                }

                x = left;

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                y = top + 1;

                if (y < 0)
                {
                    y = 0;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                offset = ((nodeMap.Height - y - 1) * width + x) * lockPosition;

                weight = ((colorLength - fractionX) * fractionY);

                if (data[offset + 3] == 0)
                {
                    color[0] += weight * 0xff;
                    color[1] += weight * 0xff;
                    color[2] += weight * 0xff;
                }
                else
                {
                    color[0] += weight * data[offset++];
                    color[1] += weight * data[offset++];
                    color[2] += weight * data[offset++];
                    color[3] += weight * data[offset];
                }

                x = left + 1;

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                offset = ((nodeMap.Height - y - 1) * width + x) * lockPosition;

                weight = (fractionX * fractionY);

                if (data[offset + 3] == 0)
                {
                    color[0] += weight * 0xff;
                    color[1] += weight * 0xff;
                    color[2] += weight * 0xff;
                }
                else
                {
                    color[0] += weight * data[offset++];
                    color[1] += weight * data[offset++];
                    color[2] += weight * data[offset++];
                    color[3] += weight * data[offset];
                }

                // Each channel drops its 16 weight bits. Alpha is also scaled by categoryCache /
                // 0xff and placed in the top byte, while source bytes 0, 1 and 2 go to bits 16, 8
                // and 0.
                generatorCollection[previousColor] = ((((color[3] >> 16) * categoryCache / 0xff) << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) +
                    (color[2] >> 16));

                previousColor++;
                // The next pixel's position comes from the object that GenerateQueue returns.
                activeKeywords = AspectType.GenerateQueue(activeKeywords);
                rootFilter--;
            }
            while (rootFilter > 0);

            if (rootUri != null)
            {
                // Only the alpha byte is overwritten, with the mask's low byte times
                // categoryCache, plus 0xff, divided by 256. With both values at 255 this gives
                // (65025 + 255) >> 8 = 255.
                for (int index = 0; index < alpha.Length; index++)
                {
                    generatorCollection[start + index] = (generatorCollection[start + index] & 0xffffff) + (((alpha[index] & 0xff) * categoryCache + 0xff) >> 8 << 24);
                }
            }
        }
    }
}
