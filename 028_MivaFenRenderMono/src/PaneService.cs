/*
 * Collects coverage one scanline at a time. Cover bytes go into parentLog, or into a mask surface
 * when one is given, and runs of adjacent pixels are grouped into spans in previousMessage.
 * SelectMenu sizes the buffers for an x range, and ReduceAspect starts each row. CopyEmulator and
 * PrintAssistant add single cells and runs, and RegisterFile can scale the row's covers by a clip
 * mask. Renderers then read the spans through JoinSelection, ToggleDomain and previousMessage,
 * starting at slot 1.
 */
namespace MivaFen.Render.Mono
{
    
    internal class PaneService
    {
        
        /// <summary>
        /// Left edge of the range; stored cover positions and lastX are relative to it.
        /// </summary>
        private int minX;

        
        private int capacity;

        
        /// <summary>
        /// Relative x of the last cover written. Its large initial value keeps the first pixel of a
        /// row from looking adjacent, so that pixel opens a new span.
        /// </summary>
        private int lastX;

        
        private int currentY;

        
        private int spanCount;

        
        private int coverOffset;

        
        private MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask;

        
        /// <summary>
        /// When set, every cover written is replaced by 0xff.
        /// </summary>
        internal bool nodeDisposed;

        
        /// <summary>
        /// Optional clip mask, applied by RegisterFile.
        /// </summary>
        internal ResourceSettings cancelCollection;

        
        internal byte[] parentLog;

        
        /// <summary>
        /// Span slots: slot 0 is unused and spans run from 1 to the span count. Each span holds its
        /// absolute start x, its length and its cover offset.
        /// </summary>
        internal BuilderStack[] previousMessage;

        
        internal int filterList;

        
        internal PaneService()
        {
            minX = 0;
            capacity = 0;
            lastX = 0x7ffffff0;
            parentLog = null;
            previousMessage = null;
            spanCount = 0;
            coverOffset = 0;
        }

        
        internal void SelectMenu(int minX, int maxX, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
        {
            this.mask = mask;
            coverOffset = 0;
            // Allows one span slot per pixel plus the unused slot 0, with room to spare. For
            // example, minX 10 and maxX 19 give 10 pixels and size 12.
            int size = maxX - minX + 2;
            if (size > this.capacity)
            {
                // Covers go to the mask when there is one, so parentLog is left null in that case.
                // Without a mask, a buffer that is too short is replaced even when the span array
                // already fits.
                this.parentLog = mask != null ? null : new byte[size];
                BuilderStack[] v = new BuilderStack[size];

                if (previousMessage == null)
                {
                    previousMessage = v;
                }
                else
                {
                    // Existing span objects are kept; only the new slots get fresh BuilderStack
                    // instances.
                    System.Array.Copy(previousMessage, v, previousMessage.Length);
                    previousMessage = v;
                }

                for (int i = this.capacity; i < size; i++)
                {
                    previousMessage[i] = new BuilderStack();
                }

                this.capacity = size;
            }
            else if (mask == null && (parentLog == null || parentLog.Length < size))
            {
                parentLog = new byte[size];
            }

            this.lastX = 0x7ffffff0;
            this.minX = minX;
            this.spanCount = 0;
        }

        
        internal void CopyEmulator(int x, int cover)
        {
            if (nodeDisposed)
            {
                cover = 0xff;
            }

            x -= this.minX;
            if (mask != null)
            {
                // The mask's X1 is shifted by minX to match the relative x.
                int m0 = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - this.minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                mask.GetMaskLine(x, currentY)[m0] = (byte)cover;
            }
            else
            {
                parentLog[coverOffset + x] = (byte)cover;
            }

            // A pixel right after the last one extends the current span. Otherwise a new span
            // records the absolute x, length 1 and the relative x as its cover offset. For
            // example, with minX 0, pixels 5, 6 and 8 give spans (5, 2) and (8, 1).
            if (x == lastX + 1)
            {
                previousMessage[this.spanCount].fontHeader++;
            }
            else
            {
                this.spanCount++;
                previousMessage[this.spanCount].rootManager = x + this.minX;
                previousMessage[this.spanCount].fontHeader = 1;
                previousMessage[this.spanCount].fontList = x;
            }

            lastX = x;
        }

        
        internal void PrintAssistant(int x, int length, int cover)
        {
            if (nodeDisposed)
            {
                cover = 0xff;
            }

            x -= this.minX;
            if (mask != null)
            {
                int m0 = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - this.minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                AspectScope.BatchBuildLine(mask.GetMaskLine(x, currentY), m0, (byte)cover, length);
            }
            else
            {
                AspectScope.BatchBuildLine(parentLog, coverOffset + x, (byte)cover, length);
            }

            if (x == this.lastX + 1)
            {
                previousMessage[spanCount].fontHeader += length;
            }
            else
            {
                spanCount++;
                previousMessage[spanCount].rootManager = x + this.minX;
                previousMessage[spanCount].fontHeader = length;
                previousMessage[spanCount].fontList = x;
            }

            // lastX becomes the run's last pixel, so the next adjacent pixel or run extends this
            // span.
            this.lastX = x + length - 1;
        }

        
        /// <summary>
        /// Sets the row and, when a clip mask is set, scales the covers of the spans already
        /// recorded by it. The formula (255 + c * m) &gt;&gt; 8 keeps 255 at 255, maps 128 with m
        /// 255 to 128, and keeps 0 at 0.
        /// </summary>
        internal void RegisterFile(int y)
        {
            currentY = y;
            if (cancelCollection != null)
            {
                int m0;
                byte[] m;
                // With a drawing mask, the covers are scaled in place in its lines, and the method
                // then returns without touching parentLog.
                if (mask != null)
                {
                    int m3;
                    for (m3 = 1; m3 <= ToggleDomain(); m3++)
                    {
                        byte[] m1;
                        int m2 = mask.GetIndexForPixel(previousMessage[m3].rootManager, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                        m1 = mask.GetMaskLine(previousMessage[m3].rootManager, y);
                        m0 = cancelCollection.GenerateMenuItem(previousMessage[m3].rootManager, y);
                        m = cancelCollection.FindDevice(y);
                        for (int r = 0; r < previousMessage[m3].fontHeader; r++)
                        {
                            m1[m2 + r] = (byte)((255 + m1[m2 + r] * m[m0 + r]) >> 8);
                        }
                    }

                    return;
                }

                {
                    int q;
                    for (q = 1; q <= ToggleDomain(); q++)
                    {
                        m0 = cancelCollection.GenerateMenuItem(previousMessage[q].rootManager, y);
                        m = cancelCollection.FindDevice(y);
                        for (int r = 0; r < previousMessage[q].fontHeader; r++)
                        {
                            // Without a drawing mask, each span's covers are found in parentLog
                            // through its cover offset.
                            parentLog[coverOffset + previousMessage[q].fontList + r] = (byte)((255 + parentLog[coverOffset + previousMessage[q].fontList + r] * m[m0 + r]) >> 8);
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Starts a new row: drops all spans and resets lastX, so the next pixel opens span 1.
        /// </summary>
        internal void ReduceAspect(int y)
        {
            lastX = 0x7ffffff0;
            spanCount = 0;
            currentY = y;
        }

        
        internal int JoinSelection
        {
            get
            {
                return currentY;
            }
        }

        
        internal int ToggleDomain()
        {
            return spanCount;
        }
    }
}
