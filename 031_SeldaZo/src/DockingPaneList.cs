/*
 * Samples a palette-indexed image bilinearly into packed 32-bit pixels. For each output pixel, it
 * reads the fixed-point source position from the LineDictionary in wrapperCount and splits it into
 * integer and 8-bit fractional parts. It blends the palette entries of the four neighbouring
 * pixels, then advances the stepper. CloseActivity supplies the palette index for a pixel and
 * returns 0 here, so every lookup hits entry 0 unless a subclass overrides it.
 */
namespace SeldaZo
{
    internal class DockingPaneList : ServerLoader
    {
        private byte[] outputEnabled;

        internal DockingPaneList(MivaFen.Content.PdfVisualImage image, LineDictionary invMatrix, byte[] palette, byte alpha) : base(image, invMatrix, alpha)
        {
            dataCache = 1;
            outputEnabled = palette;
        }

        internal virtual int CloseActivity(int x, int y)
        {
            return 0;
        }

		internal override void ReduceMenu(int[] pixels, int offset, int width, int height, int count)
        {
			// Starts the stepper at the destination point, offset by dataAvailable and
			// filterToken; after this, the loop ignores the width and height arguments.
			wrapperCount.FindXmlFile(width + dataAvailable, height + filterToken, count);

			int w = propStore.Width;
			int h = propStore.Height;

			int[] aIn = new int[4];

            do
            {
                int index;
                int x = 0;
                int y = 0;
				wrapperCount.OpenCondition(ref x, ref y);
				x = x - pathHandle;
                y = y - firstKeywords;
                int xi = x >> 8;
                int yi = y >> 8;
                // 0x8000 is half of 1 << 16, so the final >> 16 rounds instead of truncating.
                aIn[0] = aIn[1] = aIn[2] = aIn[3] = 0x8000;

                // Keeps only the fractional parts, each in the range 0 to 255.
                x = x & 255;
                y = y & 255;


                // Neighbours outside the image are clamped to the nearest edge pixel, so edge
                // pixels repeat.
                int sX = xi;
                if (sX < 0)
                    sX = 0;
                if (sX >= w)
                    sX = w - 1;
                int sY = yi;
                if (sY < 0)
                    sY = 0;
                if (sY >= h)
                    sY = h - 1;
                // The row is flipped so that it counts from the bottom of the image.
                index = CloseActivity(sX, propStore.Height - sY - 1);

                // Each weight is a product of complementary fractions. If versionEnabled is 256,
                // the four weights sum to 65536: for example, x = 64 and y = 0 give 192*256 =
                // 49152 here, 64*256 = 16384 for the right neighbour, and 0 for the other two.
                int wt = (versionEnabled - x) * (versionEnabled - y);

                aIn[0] += wt * outputEnabled[index * 4 + 0];
                aIn[1] += wt * outputEnabled[index * 4 + 1];
                aIn[2] += wt * outputEnabled[index * 4 + 2];
                aIn[3] += wt * outputEnabled[index * 4 + 3];

                sX = xi + 1;
                if (sX < 0)
                    sX = 0;
                if (sX >= w)
                    sX = w - 1;
                sY = yi;
                if (sY < 0)
                    sY = 0;
                if (sY >= h)
                    sY = h - 1;
                index = CloseActivity(sX, propStore.Height - sY - 1);

                wt = x * (versionEnabled - y);
                aIn[0] += wt * (outputEnabled[index * 4 + 0]);
                aIn[1] += wt * (outputEnabled[index * 4 + 1]);
                aIn[2] += wt * (outputEnabled[index * 4 + 2]);
                aIn[3] += wt * (outputEnabled[index * 4 + 3]);

                sX = xi;
                if (sX < 0)
                    sX = 0;
                if (sX >= w)
                    sX = w - 1;
                sY = yi + 1;
                if (sY < 0)
                    sY = 0;
                if (sY >= h)
                    sY = h - 1;
                if (sY >= h)
                    sY = h - 1;
                index = CloseActivity(sX, propStore.Height - sY - 1);

                wt = (versionEnabled - x) * y;
                aIn[0] += wt * (outputEnabled[index * 4 + 0]);
                aIn[1] += wt * (outputEnabled[index * 4 + 1]);
                aIn[2] += wt * (outputEnabled[index * 4 + 2]);
                aIn[3] += wt * (outputEnabled[index * 4 + 3]);

                sX = xi + 1;
                if (sX < 0)
                    sX = 0;
                if (sX >= w)
                    sX = w - 1;
                // This fourth neighbour reuses the sY value clamped from yi + 1 above.
                index = CloseActivity(sX, propStore.Height - sY - 1);

                wt = x * y;
                aIn[0] += wt * outputEnabled[index * 4 + 0];
                aIn[1] += wt * (outputEnabled[index * 4 + 1]);
                aIn[2] += wt * (outputEnabled[index * 4 + 2]);
                aIn[3] += wt * (outputEnabled[index * 4 + 3]);

                // Alpha is scaled by generatorCount with rounding; each colour channel takes the
                // top bits of its weighted sum.
                pixels[offset] = ((255 + ((aIn[3] >> 16) * generatorCount)) >> 8 << 24) + (aIn[0] >> 16 << 16) + (aIn[1] >> 16 << 8) + (aIn[2] >> 16);
                offset++;
                wrapperCount = LineDictionary.ExtractFunction(wrapperCount);
                count--;
            } while (count > 0);
        }
    }
}
