/*
 * Samples a palette-indexed image with bilinear interpolation and writes ARGB pixels. Subclasses
 * supply ExitEditor, which maps an image position to a palette index, and each palette entry spans
 * four bytes. For each output pixel, EditGroup reads the source position and blends the four
 * neighbouring entries with weights that total 65536. It packs the result with alpha scaled by the
 * opacity byte.
 */
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DialogHelper : FormToken
    {

        /// <summary>
        /// Palette bytes, four per entry, read at 4*index through 4*index+3.
        /// </summary>
        byte[] parentManager;

        internal DialogHelper(PdfVisualImage sessionCount, OutlineSerializer activePath, byte[] filterInitialized, byte parentQuery) : base(sessionCount, activePath, parentQuery)
        {
            propStoreLength = 1;
            parentManager = filterInitialized;
        }

        /// <summary>
        /// Returns the palette index at a column and stored row; the base returns 0, so every pixel
        /// takes entry 0 unless a subclass overrides this.
        /// </summary>
        internal virtual int ExitEditor(int sessionCount, int activePath)
        {
            return 0;
        }

        internal override void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            cancelPosition.BatchBuildAction(filterInitialized + captionPosition, parentQuery + reasonToken, optionsCollection);

            int width = currentCancel.Width;
            int height = currentCancel.Height;
            int[] channels = new int[4];
            do
            {
                int solution;
                int fractionX = 0;
                int fractionY = 0;
                // The position is read into fresh locals that start at zero, in units of 1/256
                // pixel.
                cancelPosition.OpenAddin(ref fractionX, ref fractionY);
                // Subtracting 0x80 shifts by half a pixel, so interpolation runs between pixel
                // centres.
                fractionX -= idCount;
                fractionY -= nameList;
                // The integer part picks the top-left neighbour, and the low 8 bits become the
                // blend fractions.
                int baseX = fractionX >> 8;
                int baseY = fractionY >> 8;
                // 0x8000 is half of the 65536 weight total, so the final >> 16 rounds to nearest.
                channels[0] = channels[1] = channels[2] = channels[3] = 0x8000;
                fractionX &= 0xff;
                fractionY &= 0xff;
                // Neighbour coordinates are clamped, so pixels at the edges blend with copies of
                // themselves.
                int x = baseX;
                if (0 > x)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                int y = baseY;
                if (0 > y)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                 // Rows are looked up from the bottom, as height - y - 1.
                 solution= ExitEditor(x, (currentCancel.Height - y) - 1);
                // With fractionX 64 and fractionY 0, the two upper neighbours get 192*256 = 49152
                // and 64*256 = 16384, and the lower pair get 0.
                int weight = (256 - fractionX) * (256 - fractionY);
                channels[0] += weight * parentManager[4 * solution];
                channels[1] += weight * parentManager[(4 * solution) + 1];
                channels[2] += weight * parentManager[(4 * solution) + 2];
                channels[3] += weight * parentManager[(4 * solution) + 3];
                x = baseX + 1;
                if (0 > x)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                 solution = ExitEditor(x, (currentCancel.Height - y) - 1);
                weight = fractionX * (256 - fractionY);
                channels[0] += weight * parentManager[4 * solution];
                channels[1] += weight * parentManager[(4 * solution) + 1];
                channels[2] += weight * parentManager[(4 * solution) + 2];
                channels[3] += weight * parentManager[(4 * solution) + 3];
                x = baseX;
                if (0 > x)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = baseY + 1;
                if (0 > y)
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
                 solution = ExitEditor(x, (currentCancel.Height - y) - 1);
                weight = (256 - fractionX) * fractionY;
                channels[0] += weight * parentManager[4 * solution];
                channels[1] += weight * parentManager[(4 * solution) + 1];
                channels[2] += weight * parentManager[(4 * solution) + 2];
                channels[3] += weight * parentManager[(4 * solution) + 3];
                x = baseX + 1;
                if (0 > x)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                 solution = ExitEditor(x, (currentCancel.Height - y) - 1);
                weight = fractionX * fractionY;
                channels[0] += weight * parentManager[4 * solution];
                channels[1] += weight * parentManager[(4 * solution) + 1];
                channels[2] += weight * parentManager[(4 * solution) + 2];
                channels[3] += weight * parentManager[(4 * solution) + 3];
                // Each channel is shifted down 16 bits. Alpha is then scaled by the opacity byte,
                // so alpha 255 with opacity 128 gives (255 + 32640) >> 8 = 128.
                sessionCount[activePath] = ((((255 + ((channels[3] >> 16) * cancelLength)) >> 8) << 24) | ((channels[0] >> 16) << 16) | ((channels[1] >> 16) << 8) | (channels[2] >> 16));
                activePath++;
                cancelPosition = OutlineSerializer.FindClient(cancelPosition);
            }
            while (--optionsCollection > 0);
        }
    }
}
