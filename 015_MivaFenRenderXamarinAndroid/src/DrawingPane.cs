/*
 * Collects the pixels of one raster row. MethodEventArgs records coverage bytes and groups touched
 * pixels into spans of adjacent columns, while MethodLayout wraps a clip mask surface with its
 * rectangle. UpdateDialog sizes the buffers for a column range and OpenConfig starts each row.
 * QuoteDrive and BatchBuildPath add pixels in increasing x order, and ChangeContext finishes the
 * row by scaling coverage with the clip mask when one is set. Coverage goes into the row buffer
 * pathInstance, or into the mask's lines when a mask surface is given.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MethodEventArgs
    {
        /// <summary>
        /// Leftmost column of the current range; buffer indexes and span offsets are x minus this
        /// value.
        /// </summary>
        private int originX;
        private int capacity;
        /// <summary>
        /// Relative column of the last pixel written, used to decide whether the next pixel extends
        /// the current span.
        /// </summary>
        private int lastX;
        private int currentY;
        private int spanCount;
        private int bufferOffset;
        private IMaskRenderingSurface mask;
        /// <summary>
        /// When set, every added pixel gets alpha 255 whatever coverage is passed in.
        /// </summary>
        internal bool lockCount;
        internal MethodLayout messageDisposed;
        internal byte[] pathInstance;
        internal PackageLayout[] urlInitialized;
        internal int variableList;

        internal MethodEventArgs()
        {
            originX = 0;
            capacity = 0;
            // Start value far from any real column, so the first pixel never counts as adjacent;
            // it stays 15 below Int32.MaxValue so that lastX + 1 cannot overflow.
            lastX = Int32.MaxValue - 15;
            pathInstance = null;
            urlInitialized = null;
            spanCount = 0;
            bufferOffset = 0;
        }

        internal void UpdateDialog(int minX, int maxX, IMaskRenderingSurface mask)
        {
            this.mask = mask;
            bufferOffset = 0;
            // The +2 adds one slot beyond the inclusive range, so minX=10 and maxX=19 give a size
            // of 11. Buffers only grow, and a smaller range reuses the larger arrays.
            int size = maxX - minX + 2;
            if (size > capacity)
            {
                if (mask == null)
                {
                    pathInstance = new byte[size];
                }
                else
                {
                    pathInstance = null;
                }

                PackageLayout[] spans = new PackageLayout[size];
                if (urlInitialized == null)
                {
                    urlInitialized = spans;
                }
                else
                {
                    // Existing span objects are kept, and only the slots from the old capacity
                    // upward get new PackageLayout instances.
                    Array.Copy(urlInitialized, spans, urlInitialized.Length);
                    urlInitialized = spans;
                }
                for (int i = capacity; i < size; i++)
                {
                    urlInitialized[i] = new PackageLayout();
                }
                capacity = size;
            }
            else if (pathInstance == null && mask == null)
            {
                // An earlier call with a mask may have dropped the row buffer, so it is rebuilt at
                // the current capacity.
                pathInstance = new byte[capacity];
            }
            lastX = Int32.MaxValue - 15;
            originX = minX;
            spanCount = 0;
        }

        internal void QuoteDrive(int x, int alpha)
        {
            if (lockCount)
            {
                alpha = 255;
            }
            x -= originX;
            if (mask != null)
            {
                // x is already relative to originX here, so the mask's left edge is shifted by
                // originX to match.
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - originX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                byte[] maskLine = mask.GetMaskLine(x, currentY);
                maskLine[index] = (byte)alpha;
            }
            else
            {
                pathInstance[bufferOffset + x] = (byte)alpha;
            }
            // Example with originX=100: pixels at 105, 106 and 110 give span 1 at x=105 with
            // length 2 and offset 5, and span 2 at x=110 with length 1 and offset 10. nextName
            // keeps the absolute column, and optionsHandle keeps the buffer offset.
            if (x == lastX + 1)
            {
                urlInitialized[spanCount].firstOutput++;
            }
            else
            {
                spanCount++;
                urlInitialized[spanCount].nextName = x + originX;
                urlInitialized[spanCount].firstOutput = 1;
                urlInitialized[spanCount].optionsHandle = x;
            }
            lastX = x;
        }

        internal void BatchBuildPath(int x, int length, int alpha)
        {
            if (lockCount)
            {
                alpha = 255;
            }
            x -= originX;
            if (mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - originX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                byte[] maskLine = mask.GetMaskLine(x, currentY);
                EditorSite.JoinDrive(maskLine, index, (byte)alpha, length);
            }
            else
            {
                EditorSite.JoinDrive(pathInstance, bufferOffset + x, (byte)alpha, length);
            }
            if (x == lastX + 1)
            {
                urlInitialized[spanCount].firstOutput += length;
            }
            else
            {
                spanCount++;
                urlInitialized[spanCount].nextName = x + originX;
                urlInitialized[spanCount].firstOutput = length;
                urlInitialized[spanCount].optionsHandle = x;
            }
            // The span now ends at the run's last pixel, so a later pixel at x + length joins it.
            lastX = x + length - 1;
        }

        internal void ChangeContext(int y)
        {
            currentY = y;
            // Each span's coverage a is multiplied by the clip coverage c as (255 + a*c) >> 8. For
            // example, a=c=255 stays 255, a=128 with c=255 stays 128, and c=0 gives 0.
            if (messageDisposed != null)
            {
                if (mask != null)
                {
                    for (int i = 1; i <= ExtractStream(); i++)
                    {
                        // Span columns are absolute here, so the mask's left edge is passed
                        // unshifted.
                        int index = mask.GetIndexForPixel(urlInitialized[i].nextName, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                        byte[] maskLine = mask.GetMaskLine(urlInitialized[i].nextName, y);
                        int clipIndex = messageDisposed.UpdatePlugin(urlInitialized[i].nextName, y);
                        byte[] clipLine = messageDisposed.UpdateFile(y);
                        for (int j = 0; j < urlInitialized[i].firstOutput; j++)
                        {
                            maskLine[index + j] = (byte)(((255 + (maskLine[index + j] * clipLine[clipIndex + j])) >> 8));
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= ExtractStream(); i++)
                    {
                        int clipIndex = messageDisposed.UpdatePlugin(urlInitialized[i].nextName, y);
                        byte[] clipLine = messageDisposed.UpdateFile(y);
                        for (int j = 0; j < urlInitialized[i].firstOutput; j++)
                        {
                            pathInstance[bufferOffset + urlInitialized[i].optionsHandle + j] = ((byte)(((255 + (pathInstance[bufferOffset + urlInitialized[i].optionsHandle + j]) * clipLine[clipIndex + j])) >> 8));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row without touching the buffers; only the span list and the adjacency
        /// check are reset.
        /// </summary>
        internal void OpenConfig(int y)
        {
            lastX = Int32.MaxValue - 15;
            spanCount = 0;
            currentY = y;
        }

        internal int UpdateAssistant
        {
            get
            {
                return currentY;
            }
        }

        internal int ExtractStream()
        {
            return spanCount;
        }
    }

    /// <summary>
    /// Binds a clip mask surface to the rectangle used to compute indexes into it.
    /// </summary>
    internal class MethodLayout
    {
        private int left;
        private int top;
        private int width;
        private int height;
        internal IMaskRenderingSurface childOptions;

        internal MethodLayout()
        {
            left = 0;
            top = 0;
            width = 0;
            height = 0;
            childOptions = null;
        }

        internal MethodLayout(IMaskRenderingSurface surface, int left, int top, int width, int height)
        {
            InsertTreeNode(surface, left, top, width, height);
        }

        internal int UpdatePlugin(int x, int y)
        {
            return childOptions.GetIndexForPixel(x, y, left, top, width);
        }

        internal byte[] UpdateFile(int y)
        {
            return childOptions.GetMaskLine(y, top);
        }

        internal void InsertTreeNode(IMaskRenderingSurface surface, int left, int top, int width, int height)
        {
            childOptions = surface;
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }
    }
}
