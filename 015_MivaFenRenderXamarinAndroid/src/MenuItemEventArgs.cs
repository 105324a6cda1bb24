/*
 * Collects coverage one row at a time: covers from single cells or runs go into a byte buffer, or
 * into the mask surface's line when one is given, and adjacent covers are grouped into spans.
 * RemoveDrive sizes the buffers for an x range before a shape, QuoteForm clears the spans before
 * each row, SplitPage and RebuildAspect add covers, and FormatDeployment can then scale them by a
 * clip map. Renderers read spans from index 1 to UpdateToolbar() together with the cover buffer.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuItemEventArgs
    {
        /// <summary>
        /// Subtracted from every incoming x, so buffer index 0 is the left edge of the range.
        /// </summary>
        private int minX;

        /// <summary>
        /// Number of span slots allocated; it grows only when a wider range arrives.
        /// </summary>
        private int capacity;

        /// <summary>
        /// x of the last cover written, relative to minX; 2147483632 lies far from any real x so
        /// the first cover always opens a new span.
        /// </summary>
        private int lastX;

        private int currentY;

        private int spanCount;

        private int coverOffset;

        private IMaskRenderingSurface maskSurface;

        /// <summary>
        /// When set, every cover is written as 255.
        /// </summary>
        internal bool managerHandle;

        internal TextFileLayout cancelMap;

        internal byte[] parentVariable;

        /// <summary>
        /// Span slots; slot 0 is never filled because spanCount is incremented before each write.
        /// </summary>
        internal ContextHelper[] previousHandler;

        /// <summary>
        /// Passed to renderers as the color argument when they draw spans.
        /// </summary>
        internal int childWindow;

        internal MenuItemEventArgs()
        {
            minX = 0;
            capacity = 0;
            lastX = 2147483632;
            parentVariable = null;
            previousHandler = null;
            spanCount = 0;
            coverOffset = 0;
        }

        internal void RemoveDrive(int minX, int maxX, IMaskRenderingSurface mask)
        {
            maskSurface = mask;
            coverOffset = 0;
            // One slot more than the width because spans start at index 1.
            int length = maxX - minX + 2;
            if (length > capacity)
            {
                // With a mask the covers go into the mask surface, so no cover buffer is
                // allocated.
                parentVariable = ((mask == null) ? new byte[length] : null);
                ContextHelper[] spans = new ContextHelper[length];
                if (previousHandler == null)
                {
                    previousHandler = spans;
                }
                else
                {
                    // Existing span objects are kept; only the new slots get fresh ContextHelper
                    // instances.
                    Array.Copy(previousHandler, spans, previousHandler.Length);
                    previousHandler = spans;
                }
                for (int i = capacity; i < length; i++)
                {
                    previousHandler[i] = new ContextHelper();
                }
                capacity = length;
            }
            else if (parentVariable == null && mask == null)
            {
                parentVariable = new byte[length];
            }
            lastX = 2147483632;
            this.minX = minX;
            spanCount = 0;
        }

        internal void SplitPage(int x, int cover)
        {
            if (managerHandle)
            {
                cover = 255;
            }
            x -= minX;
            if (maskSurface != null)
            {
                int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - minX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                byte[] maskLine = maskSurface.GetMaskLine(x, currentY);
                maskLine[indexForPixel] = (byte)cover;
            }
            else
            {
                parentVariable[coverOffset + x] = (byte)cover;
            }
            // An adjacent cover extends the open span; a gap starts a new span with its absolute
            // x, a length of one, and the buffer offset where its covers begin.
            if (x == lastX + 1)
            {
                previousHandler[spanCount].lastUserData++;
            }
            else
            {
                spanCount++;
                previousHandler[spanCount].containerToken = x + minX;
                previousHandler[spanCount].lastUserData = 1;
                previousHandler[spanCount].lockHeader = x;
            }
            lastX = x;
        }

        internal void RebuildAspect(int x, int length, int cover)
        {
            if (managerHandle)
            {
                cover = 255;
            }
            x -= minX;
            if (maskSurface != null)
            {
                int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - minX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                byte[] maskLine = maskSurface.GetMaskLine(x, currentY);
                PackageQueue.HidePackage(maskLine, indexForPixel, (byte)cover, length);
            }
            else
            {
                PackageQueue.HidePackage(parentVariable, coverOffset + x, (byte)cover, length);
            }
            if (x == lastX + 1)
            {
                previousHandler[spanCount].lastUserData += length;
            }
            else
            {
                spanCount++;
                previousHandler[spanCount].containerToken = x + minX;
                previousHandler[spanCount].lastUserData = length;
                previousHandler[spanCount].lockHeader = x;
            }
            // lastX moves to the run's end, so a following adjacent cell or run joins the same
            // span.
            lastX = x + length - 1;
        }

        internal void FormatDeployment(int y)
        {
            currentY = y;
            if (cancelMap != null)
            {
                if (maskSurface != null)
                {
                    for (int i = 1; i <= UpdateToolbar(); i++)
                    {
                        int indexForPixel = maskSurface.GetIndexForPixel(previousHandler[i].containerToken, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
                        byte[] maskLine = maskSurface.GetMaskLine(previousHandler[i].containerToken, y);
                        int clipOffset = cancelMap.ConnectDomain(previousHandler[i].containerToken, y);
                        byte[] clipLine = cancelMap.DisconnectServer(y);
                        for (int j = 0; j < previousHandler[i].lastUserData; j++)
                        {
                            // (255 + cover * clip) >> 8 approximates cover * clip / 255, keeping 0
                            // at 0 and 255 by 255 at 255; cover 128 with clip 255 gives 32895 >> 8
                            // = 128.
                            maskLine[indexForPixel + j] = (byte)(255 + maskLine[indexForPixel + j] * clipLine[clipOffset + j] >> 8);
                        }
                    }
                    return;
                }
                for (int k = 1; k <= UpdateToolbar(); k++)
                {
                    int clipOffset = cancelMap.ConnectDomain(previousHandler[k].containerToken, y);
                    byte[] clipLine = cancelMap.DisconnectServer(y);
                    for (int l = 0; l < previousHandler[k].lastUserData; l++)
                    {
                        parentVariable[coverOffset + previousHandler[k].lockHeader + l] = (byte)(255 + parentVariable[coverOffset + previousHandler[k].lockHeader + l] * clipLine[clipOffset + l] >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the next row by clearing spans; covers left in the buffer are overwritten by
        /// later writes.
        /// </summary>
        internal void QuoteForm(int y)
        {
            lastX = 2147483632;
            spanCount = 0;
            currentY = y;
        }

        internal int CheckDirectory
        {
            get
            {
                return currentY;
            }
        }

        internal int UpdateToolbar()
        {
            return spanCount;
        }
    }
}
