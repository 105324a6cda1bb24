/*
 * Collects one scanline of coverage. Per-pixel covers go either into its own byte array, indexed
 * from the row's minimum x, or into a mask surface, and adjacent pixels are grouped into spans
 * holding start x, length and cover offset. RebuildDirectory sizes it for an x range once per
 * fill, and ExitTeltanex clears it for each row. CheckServer and UpdateEditor add pixels and runs,
 * which EnablePath sends in increasing x, and UncheckAddin finishes the row, scaling covers by a
 * clip mask when containerLength is set.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class NodeProvider
    {
        private int baseX;

        private int capacity;

        /// <summary>
        /// Relative x of the last pixel written. It is reset to 0x7FFFFFF0 so that a row's first
        /// pixel never joins an earlier span, and adding 1 stays within int.
        /// </summary>
        private int lastX;

        private int currentY;

        private int spanCount;

        private int coverOffset;

        private IMaskRenderingSurface mask;

        /// <summary>
        /// When set, every pixel written gets full cover 255.
        /// </summary>
        internal bool firstTimer;

        internal PaneHelper containerLength;

        internal byte[] propStoreLength;

        /// <summary>
        /// Span slots; slot 0 stays unused because the count is incremented before a slot is
        /// filled.
        /// </summary>
        internal BookmarkEditor[] lineAvailable;

        internal int windowCollection;

        internal NodeProvider()
        {
            baseX = 0;
            capacity = 0;
            lastX = 0x7FFFFFF0;
            propStoreLength = null;
            lineAvailable = null;
            spanCount = 0;
            coverOffset = 0;
        }

        internal void RebuildDirectory(int minX, int maxX, IMaskRenderingSurface maskSurface)
        {
            mask = maskSurface;
            coverOffset = 0;
            // Allocates one slot per pixel plus one, because span slots start at 1; for example,
            // minX 10 and maxX 109 cover 100 pixels and get 101 slots.
            var height = maxX - minX + 2;
            if (height > capacity)
            {
                // The cover array exists only when there is no mask; otherwise the mask surface
                // takes the covers.
                propStoreLength = maskSurface == null ? (new byte[height]) : null;

                BookmarkEditor[] lineInfo = new BookmarkEditor[height];
                if (lineAvailable == null)
                {
                    lineAvailable = lineInfo;
                }
                else
                {
                    // Existing span objects are kept, and only the new slots get fresh ones.
                    Array.Copy(lineAvailable, lineInfo, lineAvailable.Length);
                    lineAvailable = lineInfo;
                }

                for (var i = capacity; i < height; i++)
                {
                    lineAvailable[i] = new BookmarkEditor();
                }

                capacity = height;
            }
            else if (propStoreLength == null && maskSurface == null)
            {
                // A cover array dropped by an earlier masked call is recreated at the current
                // capacity.
                propStoreLength = new byte[capacity];
            }

            lastX = 0x7FFFFFF0;
            baseX = minX;
            spanCount = 0;
        }

        /// <summary>
        /// Writes one pixel's cover. If the pixel directly follows the last span, that span grows;
        /// otherwise a new span starts with absolute x, length 1 and the pixel's offset from baseX.
        /// </summary>
        internal void CheckServer(int x, int cover)
        {
            if (firstTimer)
            {
                cover = 255;
            }

            x -= baseX;

            if (mask != null)
            {
                var index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - baseX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                mask.GetMaskLine(x, currentY)[index] = (byte)cover;
            }
            else
            {
                propStoreLength[coverOffset + x] = (byte)cover;
            }

            if (x == lastX + 1)
            {
                lineAvailable[spanCount].nextOptions++;
            }
            else
            {
                spanCount++;
                lineAvailable[spanCount].optionsDisposed = x + baseX;
                lineAvailable[spanCount].nextOptions = 1;
                lineAvailable[spanCount].pathMap = x;
            }

            lastX = x;
        }

        /// <summary>
        /// Works like CheckServer for a run of length pixels sharing one cover. lastX moves to the
        /// run's last pixel: relative x 5 with length 3 ends at 7, so a pixel at 8 extends the
        /// span.
        /// </summary>
        internal void UpdateEditor(int x, int length, int cover)
        {
            if (firstTimer)
            {
                cover = 255;
            }

            x -= baseX;

            if (mask != null)
            {
                var index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - baseX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                ReferenceList.SearchFunction(mask.GetMaskLine(x, currentY), index, (byte)cover, length);
            }
            else
            {
                ReferenceList.SearchFunction(propStoreLength, coverOffset + x, (byte)cover, length);
            }

            if (x == lastX + 1)
            {
                lineAvailable[spanCount].nextOptions += length;
            }
            else
            {
                spanCount++;
                lineAvailable[spanCount].optionsDisposed = x + baseX;
                lineAvailable[spanCount].nextOptions = length;
                lineAvailable[spanCount].pathMap = x;
            }

            lastX = x + length - 1;
        }

        /// <summary>
        /// Sets the row and, when a clip mask is set, scales each span's covers by the mask bytes
        /// as (255 + a * b) &gt;&gt; 8. For example, 255 and 255 give 255, 128 and 128 give 64, and
        /// a zero on either side gives 0.
        /// </summary>
        internal void UncheckAddin(int y)
        {
            currentY = y;
            if (containerLength != null)
            {
                int distance;
                byte[] cover;

                if (mask != null)
                {
                    for (var i = 1; i <= QuoteFile(); i++)
                    {
                        // Spans hold absolute x, so the mask bounds are passed unshifted here, in
                        // contrast to the baseX-relative form used in CheckServer.
                        var index = mask.GetIndexForPixel(lineAvailable[i].optionsDisposed, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                        var xCovers = mask.GetMaskLine(lineAvailable[i].optionsDisposed, y);
                        distance = containerLength.UpdateOptions(lineAvailable[i].optionsDisposed, y);
                        cover = containerLength.SelectProcess(y);
                        for (var j = 0; j < lineAvailable[i].nextOptions; j++)
                        {
                            xCovers[index + j] = (byte)((255 + (xCovers[index + j] * cover[distance + j])) >> 8);
                        }
                    }
                }
                else
                {
                    for (var i2 = 1; i2 <= QuoteFile(); i2++)
                    {
                        distance = containerLength.UpdateOptions(lineAvailable[i2].optionsDisposed, y);
                        cover = containerLength.SelectProcess(y);
                        for (var j = 0; j < lineAvailable[i2].nextOptions; j++)
                        {
                            propStoreLength[coverOffset + lineAvailable[i2].pathMap + j] = (byte)((255 + (propStoreLength[coverOffset + lineAvailable[i2].pathMap + j] * cover[distance + j])) >> 8);
                        }
                    }
                }
            }
        }

        internal void ExitTeltanex(int y)
        {
            lastX = 0x7FFFFFF0;
            spanCount = 0;
            currentY = y;
        }

        internal int AddSelection => currentY;

        internal int QuoteFile()
        {
            return spanCount;
        }
    }
}
