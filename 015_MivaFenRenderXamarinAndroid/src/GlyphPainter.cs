/*
 * Collects one scanline of antialiased coverage at a time and groups the touched cells into spans.
 * Coverage bytes go into the scanline's own versionHandle array or, when a mask surface is given,
 * straight into that mask's lines. StoreResolver records each span's absolute start, length and
 * start relative to originX. OrderPartition sizes storage for a shape's x range, ReduceActivity
 * clears spans for a new row, DisableIcon and UnregisterPane add cells and runs, and
 * IncreaseTreeNode applies clip coverage from caption. Spans occupy indices 1 through
 * RegisterAction().
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StoreResolver
    {
        /// <summary>
        /// Absolute x of the span's first cell.
        /// </summary>
        internal int lockID;

        /// <summary>
        /// Number of cells in the span.
        /// </summary>
        internal int pathHeader;

        /// <summary>
        /// Span start relative to originX, which is its index into versionHandle.
        /// </summary>
        internal int lastUri;
    }

    internal class PackageConverter
    {
        private int originX;

        private int capacity;

        private int lastX;

        private int currentY;

        private int spanCount;

        private int lineOffset;

        private IMaskRenderingSurface mask;

        /// <summary>
        /// When true, every added cell or run is stored with full coverage 255 regardless of the
        /// value passed in.
        /// </summary>
        internal bool lastQuery;

        /// <summary>
        /// Optional clip source; when set, IncreaseTreeNode multiplies span coverage by its line
        /// values.
        /// </summary>
        internal ServerManager caption;

        internal byte[] versionHandle;

        internal StoreResolver[] uriToken;

        /// <summary>
        /// Set by callers and not changed here; EmulatorEventArgs passes it to the blender with
        /// each span.
        /// </summary>
        internal int addressID;

        internal PackageConverter()
        {
            originX = 0;

            capacity = 0;

            // Sentinel far from any real x, so the first cell of a row never counts as adjacent to
            // lastX.
            lastX = 0x7FFFFFF0;

            versionHandle = null;

            uriToken = null;

            spanCount = 0;

            lineOffset = 0;
        }

        internal void OrderPartition(int minX, int maxX, IMaskRenderingSurface mask)
        {
            this.mask = mask;

            lineOffset = 0;

            // Index 0 of uriToken is never used, and w = maxX − minX + 1 cells can form at most w
            // spans, so w + 1 slots are needed; minX 10 and maxX 19 give 11.
            int size = maxX - minX + 2;

            if(size > this.capacity)
            {
                versionHandle = mask == null ? new byte[size] : null;

                StoreResolver[] spans = new StoreResolver[size];

                if(uriToken == null)
                {
                    uriToken = spans;
                }
                else
                {
                    // Existing span objects are carried over, and only the new slots get fresh
                    // StoreResolver instances in the loop below.
                    Array.Copy(uriToken, spans, uriToken.Length);

                   uriToken = spans;
                }

                for(int i = this.capacity; i < size; i++)
                {
                    uriToken[i] = new StoreResolver();
                }

                this.capacity = size;
            }
            else if(versionHandle == null && mask == null)
            {
                versionHandle = new byte[size];
            }

            this.lastX = 0x7FFFFFF0;

            this.originX = minX;

            spanCount = 0;
        }

        internal void DisableIcon(int x, int coverage)
        {
            if(lastQuery)
            {
                coverage = 255;
            }

            // From here x is relative to originX; the mask receives MaskBounds.X1 − originX, so it
            // still sees x's offset from its own left edge.
            x -= this.originX;

            if(mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - this.originX, mask.MaskBounds.Y1, mask.MaskBounds.Width);

                byte[] line = mask.GetMaskLine(x, currentY);

                line[index] = (byte)coverage;
            }
            else
            {
                versionHandle[lineOffset + x] = (byte)coverage;
            }

            // A cell next to the previous one extends the current span, and any other cell opens a
            // new span: cells 10, 11 and 13 with originX 10 give spans (10, length 2) and (13,
            // length 1).
            if(x == lastX + 1)
            {
               uriToken[this.spanCount].pathHeader++;
            }
            else
            {
                this.spanCount++;

                uriToken[this.spanCount].lockID = x + this.originX;

                uriToken[this.spanCount].pathHeader = 1;

                uriToken[this.spanCount].lastUri = x;
            }

            lastX = x;
        }

        internal void UnregisterPane(int x, int length, int coverage)
        {
            if(this.lastQuery)
            {
                coverage = 255;
            }

            x -= this.originX;

            if(mask != null)
            {
                int index = mask.GetIndexForPixel(x, this.currentY, mask.MaskBounds.X1 - this.originX, mask.MaskBounds.Y1, mask.MaskBounds.Width);

                byte[] line = mask.GetMaskLine(x, this.currentY);

                MenuItemTable.ChangeStream(line, index, (byte)coverage, length);
            }
            else
            {
                MenuItemTable.ChangeStream(versionHandle, lineOffset + x, (byte)coverage, length);
            }

            if(x == this.lastX + 1)
            {
               uriToken[spanCount].pathHeader += length;
            }
            else
            {
                this.spanCount++;

                uriToken[this.spanCount].lockID = x + this.originX;

                uriToken[this.spanCount].pathHeader = length;

                uriToken[this.spanCount].lastUri = x;
            }

            // lastX moves to the run's last cell: a run of 5 starting at relative 20 leaves lastX
            // at 24, so a run starting at 25 joins this span.
            this.lastX = x + length - 1;
        }

        internal void IncreaseTreeNode(int y)
        {
            currentY = y;

            if(caption != null)
            {
                if(mask != null)
                {
                    // Only spans already collected for this row are clipped, so cells added after
                    // this call keep their unclipped coverage.
                    for(int i = 1; i <= RegisterAction(); i++)
                    {
                        int maskIndex = mask.GetIndexForPixel(uriToken[i].lockID, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);

                        byte[] maskLine = mask.GetMaskLine(uriToken[i].lockID, y);

                        int clipIndex = caption.SearchDirectory(uriToken[i].lockID, y);

                        byte[] clipLine = caption.ExitAspect(y);

                        for(int j = 0; j < uriToken[i].pathHeader; j++)
                        {
                            // (0xFF + cover × clip) >> 8 scales coverage by the clip: 255 with
                            // clip 255 stays 255, 128 with 128 gives 64, and cover 0 gives 0.
                            maskLine[maskIndex + j] = (byte)((0xFF + maskLine[maskIndex + j] * clipLine[clipIndex + j]) >> 8);
                        }
                    }
                }
                else
                {
                    for(int i = 1; i <= RegisterAction(); i++)
                    {
                        int clipIndex = caption.SearchDirectory(uriToken[i].lockID, y);

                        byte[] clipLine = caption.ExitAspect(y);

                        for(int j = 0; j < uriToken[i].pathHeader; j++)
                        {
                            versionHandle[lineOffset + uriToken[i].lastUri + j] = (byte)((0xFF + versionHandle[lineOffset + uriToken[i].lastUri + j] * clipLine[clipIndex + j]) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row by dropping its spans; old coverage bytes stay in the array, but only
        /// cells covered by new spans are read.
        /// </summary>
        internal void ReduceActivity(int y)
        {
            this.lastX = 0x7FFFFFF0;

            this.spanCount = 0;

            this.currentY = y;
        }

        internal int AllocateDrive
        {
            get
            {
                return this.currentY;
            }
        }

        internal int RegisterAction()
        {
            return spanCount;
        }
    }
}
