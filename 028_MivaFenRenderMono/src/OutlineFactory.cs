/*
 * Collects one row of a filled shape as spans of covered pixels, recording each pixel's coverage
 * byte either in its own buffer indexed by x minus the row's start or in a mask surface.
 * PrintAction sizes the storage for an x range, LoadAspect starts a new row, ResolveAssembly and
 * FindControl add single pixels or runs, merging any that touch the previous one, and
 * UnregisterSolution can multiply the row's coverage by a clip mask. Spans are numbered from 1,
 * with fontMap the absolute start, logToken the length and sessionToken the buffer index.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class OutlineFactory
    {
        private int startX;

        private int capacity;

        private int lastX;

        private int currentY;

        private int spanCount;

        private int coverageOffset;

        private IMaskRenderingSurface maskSurface;

        /// <summary>
        /// When set, every added pixel gets coverage 255 whatever the caller passes.
        /// </summary>
        internal bool messageInitialized;

        /// <summary>
        /// Optional clip mask applied by UnregisterSolution.
        /// </summary>
        internal ClientConverter nextWindow;

        internal byte[] currentContainer;

        internal DialogDesigner[] lineCount;

        internal int valuesInstance;

        internal OutlineFactory()
        {
            startX = 0;
            capacity = 0;
            // A sentinel far beyond real columns, so the first pixel of a row is not seen as
            // adjacent and opens a new span.
            lastX = Int32.MaxValue-16;
            currentContainer = null;
            lineCount = null;
            spanCount = 0;
            coverageOffset = 0;
        }
        
        internal void PrintAction(int minX, int maxX, IMaskRenderingSurface mask)
        {
            maskSurface = mask;
            coverageOffset = 0;
            // One slot per column plus one, because span slot 0 stays unused; columns 10 to 19
            // give 11.
            int size = maxX - minX + 2;
            if (size > this.capacity)
            {              
                // Growing discards the old coverage buffer; with a mask no buffer is kept, since
                // coverage then goes to the mask.
                currentContainer = (mask == null) ? new byte[size] : null;

                DialogDesigner[] intervals = new DialogDesigner[size];
                if (lineCount == null)
                {
                    lineCount = intervals;
                }
                else
                {
                    // Existing span objects are kept and only the new slots get fresh ones.
                    System.Array.Copy(lineCount, intervals, lineCount.Length);
                    lineCount = intervals;
                }
                for (int i = this.capacity; i < size; i++)
                {
                    lineCount[i] = new DialogDesigner();
                }
                this.capacity = size;
            }
            else if ((currentContainer == null) && (mask == null))
            {
                // A buffer dropped by an earlier masked call is recreated at the current capacity.
                currentContainer = new byte[this.capacity];
            }
            this.lastX = Int32.MaxValue - 16;
            this.startX = minX;
            spanCount = 0;
        }

        internal void ResolveAssembly(int x, int coverage)
        {
            if (messageInitialized)
            {
                coverage = 255;
            }
            x -= this.startX;
            if (maskSurface != null)
            {
                int i = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - this.startX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                maskSurface.GetMaskLine(x, currentY)[i] = (byte)coverage;
            }
            else
            {
                currentContainer[coverageOffset + x] = (byte)coverage;
            }
            // With startX 100, pixels 105, 106 and 110 give span 1 at 105 with length 2 and span 2
            // at 110 with length 1.
            if (x == lastX + 1)
            {
                lineCount[spanCount].logToken += 1;
            }
            else
            {
                spanCount++;
                lineCount[spanCount].fontMap = x + this.startX;
                lineCount[spanCount].logToken = 1;
                lineCount[spanCount].sessionToken = x;
            }
            lastX = x;
        }

        internal void FindControl(int x, int length, int coverage)
        {
            if (messageInitialized)
            {
                coverage = 255;
            }
            x -= this.startX;
            if (maskSurface != null)
            {
                int i = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - this.startX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                ToolbarToken.ReduceComponent(maskSurface.GetMaskLine(x, currentY), i, (byte)coverage, length);
            }
            else
            {
                ToolbarToken.ReduceComponent(currentContainer, coverageOffset + x, (byte)coverage, length);
            }
            if (x == this.lastX + 1)
            {
                lineCount[spanCount].logToken += length;
            }
            else
            {
                spanCount++;
                lineCount[spanCount].fontMap = x + this.startX;
                lineCount[spanCount].logToken = length;
                lineCount[spanCount].sessionToken = x;
            }
            // Points at the run's last column so a run starting right after it is merged.
            this.lastX = x + length - 1;
        }

        /// <summary>
        /// Reads the spans already collected, so for a row it must come after that row's pixels are
        /// added to have any effect.
        /// </summary>
        internal void UnregisterSolution(int y)
        {
            currentY = y;
          
            // Coverage is clipped as (255 + a * b) >> 8, so 255 by 255 stays 255, 128 by 128 gives
            // 64 and 0 gives 0.
            if (nextWindow != null)
            {        
                if (maskSurface != null)
                {
                    for (int i = 1; i <= CleanPartition(); i++)
                    {
                        int iRun = maskSurface.GetIndexForPixel(lineCount[i].fontMap, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                        byte[] maskLine = maskSurface.GetMaskLine(lineCount[i].fontMap, y);
                        int k = nextWindow.BuildComponent(lineCount[i].fontMap, y);
                        byte[] nextBitmap = nextWindow.DeployIcon(y);
                        for (int j = 0; j < lineCount[i].logToken; j++)
                        {
                            maskLine[iRun + j] = (byte)((((0x00FF) + maskLine[iRun + j] * nextBitmap[k + j])) >> 8);
                        }
                    }
                    return;
                }

                for (int i = 1; i <= CleanPartition(); i++)
                {
                    int iRun;
                    iRun = nextWindow.BuildComponent(lineCount[i].fontMap, y);
                    byte[] nextBitmap = nextWindow.DeployIcon(y);
                    for (int j = 0; j < lineCount[i].logToken; j++)
                        currentContainer[coverageOffset + lineCount[i].sessionToken + j] = (byte)((((0x00FF) + currentContainer[coverageOffset + lineCount[i].sessionToken + j] * nextBitmap[iRun + j])) >> 8);
                }
            }
        }

        internal void LoadAspect(int y)
        {
            // Drops the row's spans without touching the storage; old coverage bytes stay until
            // overwritten.
            lastX = Int32.MaxValue - 16;
            spanCount = 0;
            currentY = y;
        }

        internal int ExitBookmark
        {
            get
            {
                return currentY;
            }
        }

        internal int CleanPartition()
        {
            return spanCount;
        }
    }
}
