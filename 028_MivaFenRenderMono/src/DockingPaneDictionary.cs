/*
 * Filtered resampling of images with four bytes per pixel. Each output pixel is a weighted sum
 * over the source pixels under a separable kernel whose taps come from the SelectionType weight
 * table. Source coordinates are clamped to the image here, and rows are read flipped. After the
 * span is written, an optional mask resampler's output for the same span replaces every pixel's
 * alpha, scaled by opacity.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// This is the actual resampling operation.
    /// </summary>
    internal class DockingPaneDictionary : TreeNodeProvider
    {
        private LineTree maskResampler;
        /// <summary>
        /// Pixel bytes of the first strip, four per pixel, read at row urlInstance - y - 1.
        /// </summary>
        protected byte[] variableCollection;
        protected int childWrapper;
        protected int urlInstance;
        /// <summary>
        /// Shift applied to each product of two table weights.
        /// </summary>
        protected int firstLine = 14;

        internal DockingPaneDictionary(PdfVisualImage image, MenuTree mapper, SelectionType filter, byte opacity, LineTree mask)
            : base(image, mapper, filter, opacity)
        {
            this.sessionMap = 4;

            this.childWrapper = image.Width;
            this.urlInstance = image.Height;

            this.maskResampler = mask;
            this.variableCollection = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
        {
            // AllocateMethod must have set the table steps first, because they start at zero.
            this.containerLength.DisconnectFile(x + this.keywordsInitialized, y + this.firstManager, count);

            int[] color = new int[4];
            int pixelIndex = 0;

            int start = offset;
            // limit is the kernel reach in 1/256 units, and the offsets move the start back by
            // half the footprint: support 2 at scale 2 gives 512, two source pixels.
            uint support = this.lastCaption.UncheckNode;
            int limit = (int)(support << 8);
            int xOffset = (int)((support * this.optionsLength) / 2U);
            int yOffset = (int)((support * this.outputList) / 2U);
            short[] weights = this.lastCaption.DeleteNode;

            // Filled before the loop, because the loop overwrites x and y with mapped positions.
            int[] mask = new int[count];
            if (this.maskResampler != null)
                this.maskResampler.HideTeltanex(mask, 0, x, y, count);

            do
            {
                this.containerLength.UncheckNode(ref x, ref y);

                x += this.lineCache - xOffset;
                y += this.idCollection - yOffset;
                color[0] = color[1] = color[2] = color[3] = 0x2000;
                int sourceY = y >> 8;
                // Start index for the first kernel row. The row loop adds nodeAvailable and moves
                // one source row down until the index reaches limit, so every index read stays
                // below limit.
                int weightY = ((0xff - (y & 0xff)) * this.nodeAvailable) >> 8;
                int weightSum = 0;
                int sourceX = x >> 8;
                int weightX = ((0xff - (x & 0xff)) * this.nodePosition) >> 8;
                int startWeightX = weightX;
                int currentX = sourceX;
                int currentY = sourceY;
                int clampedX = currentX;
                int clampedY = currentY;
                while (true)
                {
                    // Clamping repeats the edge row or column when the kernel reaches past the
                    // image, so weightSum still counts every tap.
                    clampedY = currentY;
                    if (clampedY < 0)
                    {
                        clampedY = 0;
                    }
                    else if (clampedY >= this.urlInstance)
                    {
                        clampedY = this.urlInstance - 1;
                    }
                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    while (true)
                    {
                        clampedX = currentX;
                        if (clampedX < 0)
                        {
                            clampedX = 0;
                        }
                        else if (clampedX >= this.childWrapper)
                        {
                            clampedX = this.childWrapper - 1;
                        }
                        pixelIndex = ((((this.urlInstance - clampedY - 1) * this.childWrapper) + clampedX) * this.sessionMap);
                        // Rounded product of the row and column weights; 0x2000 is half of 1 <<
                        // firstLine.
                        int weight = (rowWeight * weights[weightX] + 0x2000) >> this.firstLine;
                        color[0] += this.variableCollection[pixelIndex + 0] * weight;
                        color[1] += this.variableCollection[pixelIndex + 1] * weight;
                        color[2] += this.variableCollection[pixelIndex + 2] * weight;
                        color[3] += this.variableCollection[pixelIndex + 3] * weight;
                        weightSum += weight;
                        weightX += this.nodePosition;
                        if (weightX >= limit)
                            break;
                        currentX++;
                    }
                    weightY += this.nodeAvailable;
                    if (weightY >= limit)
                        break;
                    currentX = sourceX;
                    currentY++;
                }
                // Dividing by the weight total keeps the result at source brightness whatever the
                // tap count.
                color[0] /= weightSum;
                color[1] /= weightSum;
                color[2] /= weightSum;
                color[3] /= weightSum;

                // Signed weights can push a channel outside 0..255, so each channel is clamped.
                if (color[0] < 0)
                    color[0] = 0;

                if (color[1] < 0)
                    color[1] = 0;

                if (color[2] < 0)
                    color[2] = 0;

                if (color[3] < 0)
                    color[3] = 0;

                if (color[3] > 0xff)
                    color[3] = 0xff;

                if (color[0] > 0xff)
                    color[0] = 0xff;

                if (color[1] > 0xff)
                    color[1] = 0xff;

                if (color[2] > 0xff)
                    color[2] = 0xff;

                // Alpha is (a * opacity + 255) >> 8, so a = 255 stays 255 at opacity 255.
                pixels[offset] = (((color[3] * this.parentFilter) + 0xff) >> 8 << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                offset++;
                this.containerLength = MenuTree.SelectTreeNode(this.containerLength);
                count--;
            } while (count > 0);

            if (this.maskResampler != null)
            {
                for (int i = 0; i < mask.Length; ++i)
                    pixels[start + i] = ((pixels[start + i] & 0x00ffffff) + (((mask[i] & 0xff) * this.parentFilter + 0xff) >> 8 << 24));
            }
        }
    }
}
