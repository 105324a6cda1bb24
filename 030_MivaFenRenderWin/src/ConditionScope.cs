/*
 * Fills an array of packed color values for a run of pixels from an image stored at three bytes
 * per pixel. For each pixel, a stepping transform gives a source position. That position is
 * clamped to the image and read without interpolation, and then the transform moves on to the next
 * pixel.
 */
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class ConditionScope : EmulatorOptions
    {
        internal ConditionScope(MivaFen.Content.PdfVisualImage image, DialogTree transform, byte alpha) : base(image, transform, alpha)
        {
            this.lastLog = 3;
        }

        internal override void BuildFunction(int[] colors, int offset, int x, int y, int count)
        {
            this.lockInstance.SelectComponent(x + this.managerDisposed, y + this.rootLine, count);
            byte[] strip = ((object)this.lineMap.ImageStream as PdfImageStream).Strips[0];
            int width = this.lineMap.Width;
            int height = this.lineMap.Height;
            do
            {
                int pixelOffset;
                int sourceX = 0;
                int sourceY = 0;
                this.lockInstance.InsertPlugin(ref sourceX, ref sourceY);
                // Source coordinates are fixed point with eight fraction bits, so 1300 >> 8 gives
                // column 5. A result outside the image is clamped to the edge pixel rather than
                // skipped.
                int column = sourceX >> 8;
                int row = sourceY >> 8;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // Rows are stored bottom-up, so with height 10, row 2 reads stored row 7. lastLog
                // (3) is the byte count per pixel.
                pixelOffset = ((this.lineMap.Height - row - 1) * width + column) * this.lastLog;
                // manager goes in the top byte, and the three stored bytes fill bits 16–23, 8–15
                // and 0–7 in the order they are stored.
                colors[offset] = (int)((long)this.manager << 24) + ((int)strip[pixelOffset] << 16) + ((int)strip[pixelOffset + 1] << 8) + (int)strip[pixelOffset + 2];
                offset++;
                this.lockInstance = DialogTree.CheckTemplate(this.lockInstance);
                count--;
            }
            while (count > 0);
        }
    }
}
