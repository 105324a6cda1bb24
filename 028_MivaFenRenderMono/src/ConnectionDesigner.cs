/*
 * Bilinearly resamples a source with three bytes per pixel into one span of ARGB output pixels.
 * For each output pixel the mapper gives a source position in 8.8 fixed point, and half a pixel is
 * subtracted from it. The integer part selects the top-left of four neighbours, which are clamped
 * to the image and read with rows flipped. The fractional byte sets their weights. Alpha is not
 * read from the source; every pixel gets the opacity byte as its alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// This is the actual resampling operation.
    /// </summary>
    internal class ConnectionDesigner : LineTree
    {
        internal ConnectionDesigner(PdfVisualImage image, MenuTree mapper, byte opacity)
            : base(image, mapper, opacity)
        {
            // Three bytes per source pixel; pixel offsets are multiplied by this.
            this.sessionMap = 3;
        }

        internal override void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
        {
            // Half a pixel is added to the span start before it goes to the mapper. count must be
            // at least one, since the do-while writes before it tests.
            this.containerLength.DisconnectFile(x + this.keywordsInitialized, y + this.firstManager, count);

            byte[] imgData = (this.nextGenerator.ImageStream as PdfImageStream).Strips[0];
            int width = this.nextGenerator.Width;
            int height = this.nextGenerator.Height;
            int[] color = new int[3];
            do
            {
                int pixelIndex;
                int posX = 0, posY = 0;
                // The mapper fills posX and posY in 1/256 pixel units.
                this.containerLength.UncheckNode(ref posX, ref posY);

                // We take work in fractional parts of a pixel here...
                posX -= this.lineCache;
                posY -= this.idCollection;
                int baseX = (posX >> 8); // devide by 256 pixels...
                int baseY = (posY >> 8); // devide by 256 pixels...

                color[0] = color[1] = color[2] = 0x8000; // rounding is the half...
                posX &= 0xff; // fractional part...
                posY &= 0xff; // fractional part...
                int iX, iY, currentFactor;

                // First pixel...
                iX = baseX;
                if (iX < 0)
                    iX = 0;

                if (iX >= width)
                    iX = width - 1;

                // Invert image rows because the internal image is stored inverted ...
                iY = baseY;
                if (iY < 0)
                    iY = 0;

                if (iY >= height)
                    iY = height - 1;

                // Clamping repeats edge pixels for out-of-range neighbours, and the row is flipped
                // before the byte offset is formed.
                pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
                currentFactor = (0x100 - posX) * (0x100 - posY); // Should be restricted to 0x10000 which is 16 bits for fractional part...
                color[0] += currentFactor * imgData[pixelIndex++];
                color[1] += currentFactor * imgData[pixelIndex++];
                color[2] += currentFactor * imgData[pixelIndex];

                // Second pixel...
                iX = baseX + 1;
                if (iX < 0)
                    iX = 0;

                if (iX >= width)
                    iX = width - 1;

                pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
                // Weight of the right neighbour. The four factors sum to 0x10000; for example,
                // fractions 128 and 128 give 16384 each.
                currentFactor = posX * (0x100 - posY);
                color[0] += currentFactor * imgData[pixelIndex++];
                color[1] += currentFactor * imgData[pixelIndex++];
                color[2] += currentFactor * imgData[pixelIndex];

                // Third pixel...
                iX = baseX;
                if (iX < 0)
                    iX = 0;

                if (iX >= width)
                    iX = width - 1;

                // Invert image rows because the internal image is stored inverted ...
                iY = baseY + 1;
                if (iY < 0)
                    iY = 0;

                if (iY >= height)
                    iY = height - 1;

                if (iY >= height)
                    iY = height - 1;

                pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
                currentFactor = (0x100 - posX) * posY;
                color[0] += currentFactor * imgData[pixelIndex++];
                color[1] += currentFactor * imgData[pixelIndex++];
                color[2] += currentFactor * imgData[pixelIndex];

                // Fourth pixel...
                iX = baseX + 1;
                if (iX < 0)
                    iX = 0;

                if (iX >= width)
                    iX = width - 1;

                pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
                currentFactor = posX * posY;
                color[0] += currentFactor * imgData[pixelIndex++];
                color[1] += currentFactor * imgData[pixelIndex++];
                color[2] += currentFactor * imgData[pixelIndex];

                // Each channel keeps the top 16 bits of its weighted sum plus the 0x8000 rounding.
                // Alpha is the opacity byte unchanged.
                pixels[offset] = (this.parentFilter << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) + (color[2] >> 16);
                offset++;
                // The mapper is replaced by SelectTreeNode's result before the next pixel.
                this.containerLength = MenuTree.SelectTreeNode(this.containerLength);
                count--;
            } while (count > 0);
        }
    }
}
