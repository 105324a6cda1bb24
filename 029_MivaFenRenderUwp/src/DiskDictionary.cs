/*
 * Collects the covered pixels of one scanline as horizontal spans and writes their coverage either
 * into its own byte buffer or into a mask surface. CloseReference sizes the buffers for an x range
 * first. Each row then starts with ExtractContext, receives single pixels through EnableToolbox
 * and runs through RegisterView, and ends with IncreaseDatabase, which scales the coverage by the
 * clip source in keywordsInitialized when one is set. Spans sit at indexes 1 to BatchBuildFile()
 * of previousNode, each with an absolute start x, a length and a buffer offset.
 */
namespace MivaFen.Render.Uwp
{
    internal class DiskDictionary
    {
        private int minX;
        private int capacity;
        /// <summary>
        /// Last covered x of the current span, relative to minX; the value 0x7ffffff0 makes sure
        /// the next pixel starts a new span.
        /// </summary>
        private int lastX;
        private int currentY;
        private int spanCount;
        private int coverageOffset;
        private Rendering.RenderingSurfaces.IMaskRenderingSurface mask;
        internal bool logAvailable;
        internal PathQueue keywordsInitialized;
        internal byte[] logPosition;
        internal MethodSite[] previousNode;
        internal int uriMap;
        internal DiskDictionary()
        {
            minX = 0;
            capacity = 0;
            lastX = 0x7ffffff0;
            logPosition = null;
            previousNode = null;
            spanCount = 0;
            coverageOffset = 0;
        }
        internal void CloseReference(int minX, int maxX, Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
        {
            this.mask = mask;
            coverageOffset = 0;
            // Two extra entries are needed: index 0 of previousNode is never used, and the range
            // is inclusive. For minX 10 and maxX 19 the length is 11.
            int length = maxX - minX + 2;
            if (length > capacity)
            {
                // The class's own coverage buffer exists only when no mask is given; with a mask,
                // the coverage goes to the mask surface.
                logPosition = (mask == null) ? new byte[length] : null;
                MethodSite[] spans = new MethodSite[length];
                if (previousNode == null)
                {
                    previousNode = spans;
                }
                else
                {
                    System.Array.Copy(previousNode, spans, previousNode.Length);
                    previousNode = spans;
                }
                for (int i = capacity; i < length; i++)
                {
                    previousNode[i] = new MethodSite();
                }
                capacity = length;
            }
            else if ((logPosition == null) && (mask == null))
            {
                // A buffer dropped by an earlier masked call is rebuilt when the next call has no
                // mask and the capacity is already large enough.
                logPosition = new byte[capacity];
            }
            lastX = 0x7ffffff0;
            this.minX = minX;
            spanCount = 0;
        }
        internal void EnableToolbox(int x, int alpha)
        {
            if (logAvailable)
            {
                alpha = 0xff;
            }
            x -= minX;
            if (mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                mask.GetMaskLine(x, currentY)[index] = (byte)alpha;
            }
            else
            {
                logPosition[coverageOffset + x] = (byte)alpha;
            }
            // A pixel right after the previous one extends the current span; with minX 8, pixels
            // 10 and 11 become one span with start 10, offset 2 and length 2.
            if (x == (lastX + 1))
            {
                previousNode[spanCount].generatorToken++;
            }
            else
            {
                spanCount++;
                previousNode[spanCount].dataDisposed = x + minX;
                previousNode[spanCount].generatorToken = 1;
                previousNode[spanCount].messageEnabled = x;
            }
            lastX = x;
        }
        internal void RegisterView(int x, int length, int alpha)
        {
            if (logAvailable)
            {
                alpha = 0xff;
            }
            x -= minX;
            if (mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                ProcessSet.ViewAddin(mask.GetMaskLine(x, currentY), index, (byte)alpha, length);
            }
            else
            {
                ProcessSet.ViewAddin(logPosition, coverageOffset + x, (byte)alpha, length);
            }
            if (x == (lastX + 1))
            {
                previousNode[spanCount].generatorToken += length;
            }
            else
            {
                spanCount++;
                previousNode[spanCount].dataDisposed = x + minX;
                previousNode[spanCount].generatorToken = length;
                previousNode[spanCount].messageEnabled = x;
            }
            // Marks the run's last pixel, so a pixel or run that starts right after it joins this
            // span.
            lastX = x + length - 1;
        }
        internal void IncreaseDatabase(int y)
        {
            currentY = y;
            // Multiplies each covered byte a by the clip line value c as (0xff + a * c) >> 8. A
            // clip value of 255 keeps the byte (a 128 gives 128), and a clip value of 0 gives 0.
            if (keywordsInitialized != null)
            {
                int clipIndex;
                byte[] clipLine;
                int maskIndex;
                byte[] maskLine;
                int i, j;
                if (mask != null)
                {
                    for (i = 1; i <= BatchBuildFile(); i++)
                    {
                        // The mask index is built from the absolute x and the unshifted
                        // MaskBounds.X1, which matches the relative x and X1 - minX used when the
                        // pixel was written.
                        maskIndex = mask.GetIndexForPixel(previousNode[i].dataDisposed, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                        maskLine = mask.GetMaskLine(previousNode[i].dataDisposed, y);
                        clipIndex = keywordsInitialized.ClosePartition(previousNode[i].dataDisposed, y);
                        clipLine = keywordsInitialized.DisableAction(y);
                        for (j = 0; j < previousNode[i].generatorToken; j++)
                        {
                            maskLine[maskIndex + j] = (byte)((0xff + maskLine[maskIndex + j] * clipLine[clipIndex + j]) >> 8);
                        }
                    }
                }
                else
                {
                    for (int k = 1; k <= BatchBuildFile(); k++)
                    {
                        clipIndex = keywordsInitialized.ClosePartition(previousNode[k].dataDisposed, y);
                        clipLine = keywordsInitialized.DisableAction(y);
                        for (int m = 0; m < previousNode[k].generatorToken; m++)
                        {
                            logPosition[coverageOffset + previousNode[k].messageEnabled + m] = (byte)((0xff + logPosition[coverageOffset + previousNode[k].messageEnabled + m] * clipLine[clipIndex + m]) >> 8);
                        }
                    }
                }
            }
        }
        internal void ExtractContext(int y)
        {
            lastX = 0x7ffffff0;
            spanCount = 0;
            currentY = y;
        }
        internal int ExtractControl
        {
            get
            {
                return currentY;
            }
        }
        internal int BatchBuildFile()
        {
            return spanCount;
        }
    }
}
