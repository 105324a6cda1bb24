/*
 * Resamples an RGB image through a filter kernel applied along both axes. For each destination
 * pixel it gets the source position from the transform and shifts it back by half the scaled
 * kernel width. It then walks source rows and columns, stepping weight-table indices by the
 * reciprocal-scale steps until an index reaches the table limit. The weighted sum is divided by
 * the total weight, clamped to bytes and packed with alpha as ARGB. The step fields are filled by
 * RemoveMethod.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class EditorEditor : DeviceToken
    {
        /// <summary>
        /// Pixel bytes, width and height, taken once from the image's first strip in the
        /// constructor.
        /// </summary>
        protected byte[] rootCategory;
        protected int previousPath;
        protected int versionHandle;
        /// <summary>
        /// Shift that brings the product of two table weights back down after they are multiplied.
        /// </summary>
        protected int lineInitialized = 14;

        internal EditorEditor(PdfVisualImage image, ToolboxSet transform, ControlAttribute filter, byte alpha) : 
            base(image, transform, filter, alpha)
        {
            colorDisposed = 3;
            previousPath = image.Width;
            versionHandle = image.Height;
            rootCategory = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void FindDialog(int[] pixels, int offset, int x, int y, int count)
        {
            lastPropStore.CopyNetwork(x + reasonPosition, y + activeTimer, count);
            int[] color = new int[3];
            int sourceOffset = 0;
            uint radius = this.previousOutput.AddOptions;
            // Table indices advance in 1/256 units up to radius*256, so limit marks the end of the
            // kernel.
            int limit = (int)radius << 8;
            // Half the kernel footprint in source 1/256-pixel units. Radius 2 at scale 1 gives
            // (2*256)>>1 = 256, one source pixel.
            int xShift = ((int)radius * this.variableID) >> 1;
            int yShift = ((int)radius * this.timerList) >> 1;
            short[] weights = this.previousOutput.HideNode;
            do
            {
                // The x and y parameters are reused for the source position in 1/256-pixel units,
                // replacing the caller's values.
                this.lastPropStore.UnregisterView(ref x, ref y);
                x = x + this.rootHandler - xShift;
                y = y + this.reasonHeader - yShift;
                color[0] = 8192;
                color[1] = 8192;
                color[2] = 8192;
                int rowStart = y >> 8;
                // With a y fraction of 64 at scale 1 (fontToken 256), the first row uses index
                // 191, then 447, 703 and so on until limit is reached.
                int yWeightIndex = ((255 - (y & 255)) * this.fontToken) >> 8;
                int weightSum = 0;
                int columnStart = x >> 8;
                int xWeightIndex = ((255 - (x & 255)) * this.nextName) >> 8;
                int firstXWeightIndex = xWeightIndex;
                int column = columnStart;
                int row = rowStart;
                while (true)
                {
                    // Rows outside the image are clamped to the edge rows. The bottom-up layout is
                    // applied in sourceOffset.
                    int clampedRow = row;
                    if (clampedRow < 0)
                    {
                        clampedRow = 0;
                    }
                    else if (clampedRow >= this.versionHandle)
                    {
                        clampedRow = this.versionHandle - 1;
                    }
                    int yWeight = weights[yWeightIndex];
                    xWeightIndex = firstXWeightIndex;
                    while (true)
                    {
                        int clampedColumn = column;
                        if (clampedColumn < 0)
                        {
                            clampedColumn = 0;
                        }
                        else if (clampedColumn >= this.previousPath)
                        {
                            clampedColumn = this.previousPath - 1;
                        }
                        sourceOffset = ((((this.versionHandle - clampedRow - 1) * this.previousPath) + clampedColumn) * this.colorDisposed);
                        // Adding 8192 before the 14-bit shift rounds the weight product to
                        // nearest.
                        int weight = ((yWeight * weights[xWeightIndex]) + 8192) >> lineInitialized;
                        color[0] = color[0] + (rootCategory[sourceOffset] * weight);
                        color[1] = color[1] + (rootCategory[sourceOffset + 1] * weight);
                        color[2] = color[2] + (rootCategory[sourceOffset + 2] * weight);
                        // weightSum collects the rounded weights actually used, so the division
                        // below normalises the result.
                        weightSum = weightSum + weight;
                        xWeightIndex = xWeightIndex + this.nextName;
                        if (xWeightIndex >= limit)
                        {
                            break;
                        }
                        column = column + 1;
                    }
                    yWeightIndex = yWeightIndex + this.fontToken;
                    if (yWeightIndex >= limit)
                    {
                        break;
                    }
                    column = columnStart;
                    row = row + 1;
                }
                color[0] = color[0] / weightSum;
                color[1] = color[1] / weightSum;
                color[2] = color[2] / weightSum;
                // The table holds signed shorts, so weighted sums can fall outside 0..255 and each
                // channel is clamped.
                if (color[0] < 0)
                {
                    color[0] = 0;
                }
                if (color[1] < 0)
                {
                    color[1] = 0;
                }
                if (color[2] < 0)
                {
                    color[2] = 0;
                }
                if (color[0] > 255)
                {
                    color[0] = 255;
                }
                if (color[1] > 255)
                {
                    color[1] = 255;
                }
                if (color[2] > 255)
                {
                    color[2] = 255;
                }
                // Alpha is (255*manager+255)>>8. A manager of 255 gives 255 and a manager of 0
                // gives 0.
                pixels[offset] = (((255 * this.manager) + 255) >> 8 << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                offset = offset + 1;
                this.lastPropStore = ToolboxSet.ListRegistry(this.lastPropStore);
                count = count - 1;
            }
            while (count > 0);
        }
    }
}
