/*
 * Collects the coverage values of one scanline and records the runs of covered pixels as spans.
 * LoadContext sizes the buffers for an x range and must come before any write. CopyRegistry and
 * FreeIcon then write single values or runs, either into the IMaskRenderingSurface given to
 * LoadContext or into the local byte line, and merge each write into the last span when it touches
 * it. SearchActivator can then multiply the spanned values by a second coverage line, and
 * DisconnectStream clears the spans to start another row with the same buffers.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class EmulatorInfo
    {
        private int minX;
        /// <summary>
        /// Not an x coordinate: the allocated length of parentId and of the local byte line, grown
        /// by LoadContext and never shrunk.
        /// </summary>
        private int maxX;
        /// <summary>
        /// Relative x of the last pixel written; its reset value lies far from any real x, so the
        /// first write of a row never joins a span.
        /// </summary>
        private int fillCap;
        private int rectY;
        private int spansCount;
        private int pathX;
        private IMaskRenderingSurface maskRenderingSurface;
        /// <summary>
        /// When true, every value written by CopyRegistry or FreeIcon is replaced with 255.
        /// </summary>
        internal bool childName;
        internal SelectionInfo categoryAvailable;
        /// <summary>
        /// Local coverage line indexed by x - minX; it stays null while a mask surface receives the
        /// writes.
        /// </summary>
        internal byte[] keywordsInitialized;
        /// <summary>
        /// Spans of the current row sit in slots 1 to spansCount; slot 0 is never written here,
        /// which is why LoadContext reserves one extra entry.
        /// </summary>
        internal AspectStream[] parentId;
        internal int variablePosition;

        internal EmulatorInfo()
        {
            minX = 0;
            maxX = 0;
            fillCap = int.MaxValue - 15;
            keywordsInitialized = null;
            parentId = null;
            spansCount = 0;
            pathX = 0;
        }

        internal void LoadContext(int minX, int maxX, IMaskRenderingSurface maskRenderingSurface)
        {
            this.maskRenderingSurface = maskRenderingSurface;
            pathX = 0;
            // Pixels minX..maxX number maxX - minX + 1, plus one slot for the unused span slot 0;
            // minX 10 and maxX 19 give 12.
            int neededSpansCount = maxX - minX + 2;
            if (neededSpansCount > this.maxX)
            {
                keywordsInitialized = maskRenderingSurface == null ? new byte[neededSpansCount] : null;
                AspectStream[] newSpans = new AspectStream[neededSpansCount];
                if (parentId == null)
                {
                    parentId = newSpans;
                }
                else
                {
                    // Existing span objects are carried over, so only the slots past the old
                    // length get new AspectStream instances below.
                    Array.Copy(parentId, newSpans, parentId.Length);
                    parentId = newSpans;
                }

                for (int i = this.maxX; i < neededSpansCount; i++)
                {
                    parentId[i] = new AspectStream();
                }

                this.maxX = neededSpansCount;
            }
            else if (keywordsInitialized == null && maskRenderingSurface == null)
            {
                // A line sized earlier while a mask surface was active has no local buffer, so one
                // of the current length is made now.
                keywordsInitialized = new byte[this.maxX];
            }

            // Sentinel far from any x, so fillCap + 1 matches no pixel and stays within int range.
            this.fillCap = int.MaxValue - 15;
            this.minX = minX;
            spansCount = 0;
        }

        /// <summary>
        /// Writes one value at absolute x and updates the spans; with minX 0, writes at 10 and 11
        /// give one span of length 2, and a write at 13 then opens span 2.
        /// </summary>
        internal void CopyRegistry(int x, int value)
        {
            if (childName == true)
            {
                value = 255;
            }

            // From here x is relative to minX, the index used by the byte line and stored in a
            // span's addressDisposed.
            x -= minX;
            if (maskRenderingSurface != null)
            {
                int index = maskRenderingSurface.GetIndexForPixel(x, rectY, maskRenderingSurface.MaskBounds.X1 - minX, maskRenderingSurface.MaskBounds.Y1, maskRenderingSurface.MaskBounds.Width);
                maskRenderingSurface.GetMaskLine(x, rectY)[index] = (byte)value;
            }
            else
            {
                keywordsInitialized[pathX + x] = (byte)value;
            }

            // A pixel next to the last one written grows the current span; any other opens a new
            // span with its absolute start, length 1 and relative start.
            if (x == fillCap + 1)
            {
                parentId[spansCount].childFilter++;
            }
            else
            {
                spansCount++;
                parentId[spansCount].uriDisposed = x + minX;
                parentId[spansCount].childFilter = 1;
                parentId[spansCount].addressDisposed = x;
            }

            fillCap = x;
        }

        /// <summary>
        /// Same span handling as CopyRegistry for a run of count pixels handed to
        /// LineToken.OpenTeltanex; a run of 3 at 13 leaves fillCap at 15, so a write at 16 extends
        /// it.
        /// </summary>
        internal void FreeIcon(int x, int count, int value)
        {
            if (childName == true)
            {
                value = 255;
            }

            x -= minX;
            if (maskRenderingSurface != null)
            {
                int index = maskRenderingSurface.GetIndexForPixel(x, rectY, maskRenderingSurface.MaskBounds.X1 - minX, maskRenderingSurface.MaskBounds.Y1, maskRenderingSurface.MaskBounds.Width);
                LineToken.OpenTeltanex(maskRenderingSurface.GetMaskLine(x, rectY), index, (byte)value, count);
            }
            else
            {
                LineToken.OpenTeltanex(keywordsInitialized, pathX + x, (byte)value, count);
            }

            if (x == this.fillCap + 1)
            {
                parentId[spansCount].childFilter += count;
            }
            else
            {
                spansCount++;
                parentId[spansCount].uriDisposed = x + minX;
                parentId[spansCount].childFilter = count;
                parentId[spansCount].addressDisposed = x;
            }

            this.fillCap = x + count - 1;
        }

        /// <summary>
        /// Sets the row and, when categoryAvailable is set, scales each spanned value by the
        /// matching value of that object's line for row y.
        /// </summary>
        internal void SearchActivator(int y)
        {
            rectY = y;
            if (categoryAvailable != null)
            {
                if (maskRenderingSurface != null)
                {
                    for (int i = 1; i <= BatchBuildOutline(); i++)
                    {
                        int indexForPixel = maskRenderingSurface.GetIndexForPixel(parentId[i].uriDisposed, y, maskRenderingSurface.MaskBounds.X1, maskRenderingSurface.MaskBounds.Y1, maskRenderingSurface.MaskBounds.Width);
                        byte[] maskLine = maskRenderingSurface.GetMaskLine(parentId[i].uriDisposed, y);
                        int line = categoryAvailable.NavigateAction(parentId[i].uriDisposed, y);
                        var sourceLine = categoryAvailable.FormatSolution(y);
                        for (int j = 0; j < parentId[i].childFilter; j++)
                        {
                            // (255 + m * s) >> 8 keeps m when s is 255 (m 128 gives 32895 >> 8 =
                            // 128) and gives 0 when either is 0.
                            maskLine[indexForPixel + j] = (byte)((255 + maskLine[indexForPixel + j] * sourceLine[line + j]) >> 8);
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= BatchBuildOutline(); i++)
                    {
                        int line = categoryAvailable.NavigateAction(parentId[i].uriDisposed, y);
                        var sourceLine = categoryAvailable.FormatSolution(y);
                        for (int j = 0; j < parentId[i].childFilter; j++)
                        {
                            keywordsInitialized[pathX + parentId[i].addressDisposed + j] = (byte)((255 + keywordsInitialized[pathX + parentId[i].addressDisposed + j] * sourceLine[line + j]) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row on the buffers of the last LoadContext: spans are dropped and fillCap
        /// returns to the sentinel, but written bytes are left in place.
        /// </summary>
        internal void DisconnectStream(int relativeY)
        {
            fillCap = int.MaxValue - 15;
            spansCount = 0;
            rectY = relativeY;
        }

        internal int DetachForm
        {
            get
            {
                return rectY;
            }
        }

        /// <summary>
        /// Spans occupy parentId[1] through parentId[BatchBuildOutline()].
        /// </summary>
        internal int BatchBuildOutline()
        {
            return spansCount;
        }
    }
}
