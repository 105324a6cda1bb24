/*
 * Filtered resampling of images with three bytes per pixel. Each output pixel is a weighted sum
 * over the source pixels under a separable kernel whose taps come from the SelectionType weight
 * table. Mapped positions are moved back by half the kernel footprint, and source coordinates are
 * clamped to the image and read with rows flipped. The weighted sums are normalised and clamped.
 * Alpha comes only from opacity.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// This is the actual resampling operation.
    /// </summary>
    internal class SelectionFactory : TreeNodeProvider
    {
        protected byte[] variableCollection;
        protected int childWrapper;
        protected int urlInstance;
        protected int firstLine = 14;

        internal SelectionFactory(PdfVisualImage image, MenuTree mapper, SelectionType filter, byte opacity)
            : base(image, mapper, filter, opacity)
        {
            // Three bytes per source pixel; offsets are multiplied by this.
            this.sessionMap = 3;

            this.childWrapper = image.Width;
            this.urlInstance = image.Height;
            this.variableCollection = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
        {
            // AllocateMethod must have run, since nodePosition and nodeAvailable stay zero until
            // it does. count must be at least one for the do-while.
            this.containerLength.DisconnectFile(x + this.keywordsInitialized, y + this.firstManager, count);

            int[] color = new int[3];
            int pixelIndex = 0;

            // limit is the kernel reach in 1/256 units. The offsets move the start back by half
            // the footprint, for example 512, or two pixels, with support 2 at scale 2.
            uint support = this.lastCaption.UncheckNode;
            int limit = (int)(support << 8);
            int xOffset = (int)((support * this.optionsLength) / 2U);
            int yOffset = (int)((support * this.outputList) / 2U);
            short[] weights = this.lastCaption.DeleteNode;

            do
            {
                // x and y are overwritten with the mapped source position.
                this.containerLength.UncheckNode(ref x, ref y);

                x += this.lineCache - xOffset;
                y += this.idCollection - yOffset;
                color[0] = color[1] = color[2] = 0x2000;
                int sourceY = (y >> 8);
                int weightY = ((0xff - (y & 0xff)) * this.nodeAvailable) >> 8;
                int weightSum = 0;
                int sourceX = x >> 8;
                // Start index into the weight table. It advances by nodePosition per source column
                // and stops at limit: with support 2 and nodePosition 256, the indexes are 255 and
                // 511, so two columns are used.
                int weightX = ((0xff - (x & 0xff)) * this.nodePosition) >> 8;
                int startWeightX = weightX;
                int currentX = sourceX;
                int currentY = sourceY;
                int clampedX = currentX;
                int clampedY = currentY;
                while (true)
                {
                    // Clamping repeats edge rows and columns for taps outside the image, so
                    // weightSum still counts them.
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
                        // Rounded product of two table weights; 0x2000 is half of 1 << firstLine.
                        int weight = (rowWeight * weights[weightX] + 0x2000) >> this.firstLine;
                        color[0] += this.variableCollection[pixelIndex + 0] * weight;
                        color[1] += this.variableCollection[pixelIndex + 1] * weight;
                        color[2] += this.variableCollection[pixelIndex + 2] * weight;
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
                // Divides by the weight total so the result keeps source brightness.
                color[0] /= weightSum;
                color[1] /= weightSum;
                color[2] /= weightSum;

                // Signed weights can push a channel outside 0..255, so each channel is clamped.
                if (color[0] < 0)
                    color[0] = 0;

                if (color[1] < 0)
                    color[1] = 0;

                if (color[2] < 0)
                    color[2] = 0;

                if (color[0] > 0xff)
                    color[0] = 0xff;

                if (color[1] > 0xff)
                    color[1] = 0xff;

                if (color[2] > 0xff)
                    color[2] = 0xff;
                
                // Alpha is (255 * opacity + 255) >> 8: opacity 255 gives 255 and opacity 128 gives
                // 128.
                pixels[offset] = ((0xff * this.parentFilter + 0xff) >> 8 << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                offset++;
                // The mapper is replaced by SelectTreeNode's result before the next pixel.
                this.containerLength = MenuTree.SelectTreeNode(this.containerLength);
                count--;
            } while (count > 0);
        }
    }
}
