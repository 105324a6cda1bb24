/*
 * Collects one row at a time of coverage values for a scan-converted shape and groups adjacent
 * cells into spans. FormatBitmap sizes the buffers for an x range and must run first. EditOptions
 * and DeleteGroup then write alpha for single cells or runs, either into the mask surface, when
 * one was given, or into rootCategory, and record spans in messageEnabled starting at index 1.
 * RegisterOutline can scale each span's values by a clip line from optionsList, and
 * IncreaseXmlFile clears the spans for a new row.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class ResourceQueue
    {
        int activeX;

        /// <summary>
        /// Holds the last relative x written on the row; the large reset value makes x == maxY + 1
        /// false for the first cell, so that cell opens a new span.
        /// </summary>
        int maxY;

        /// <summary>
        /// Capacity of messageEnabled, in entries.
        /// </summary>
        int queue;

        int curY;

        /// <summary>
        /// Number of spans on the current row; they live at indexes 1 to spanCount.
        /// </summary>
        int spanCount;

        int lineOffset;
        IMaskRenderingSurface maskSurface;

        internal bool filterCollection;
        internal AspectEditor optionsList;

        internal byte[] rootCategory;

        internal QueueScope[] messageEnabled;
        internal int dataLength;

        internal ResourceQueue()
        {
            activeX = 0;
            queue = 0;
            maxY = 2147483632;
            rootCategory = null;
            messageEnabled = null;
            spanCount = 0;
            lineOffset = 0;
        }


        internal void FormatBitmap(int minX, int maxX, IMaskRenderingSurface mask)
        {
            this.maskSurface = mask;
            this.lineOffset = 0;

            // One slot for the inclusive range and one for the unused index 0. Example: minX 10
            // and maxX 19 cover 10 cells and give 11, room for spans 1 to 10.
            int acum = maxX - minX + 2;

            if (acum > queue)
            {
                // With a mask, coverage is written into the mask instead, so rootCategory is
                // dropped when growing.
                rootCategory = mask == null ? new byte[acum] : null;
                QueueScope[] itemsArray = new QueueScope[acum];

                if (messageEnabled == null)
                    messageEnabled = itemsArray;
                else
                {
                    // Existing QueueScope objects are carried over and only new slots get fresh
                    // ones, so entries are reused across calls.
                    Array.Copy(messageEnabled, itemsArray, messageEnabled.Length);
                    messageEnabled = itemsArray;
                }

                for (int index = queue; index < acum; index++)
                    messageEnabled[index] = new QueueScope();

                queue = acum;
            }
            else
            {

                // Capacity suffices, but the coverage array may be missing or short if an earlier
                // call had a mask.
                if (mask == null && (rootCategory == null || rootCategory.Length < acum))
                    rootCategory = new byte[acum];
            }

            maxY = 2147483632;
            activeX = minX;
            spanCount = 0;
        }
        internal void EditOptions(int x, int alpha)
        {
            if (this.filterCollection)
                alpha = 255;

            // From here x is relative to minX; the mask lookup uses the same relative units, with
            // its bounds shifted by activeX.
            x -= activeX;


            if (this.maskSurface != null)
            {
                int index = this.maskSurface.GetIndexForPixel(x, curY, this.maskSurface.MaskBounds.X1 - activeX, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
                this.maskSurface.GetMaskLine(x, this.curY)[index] = (byte)alpha;

            }
            else
                rootCategory[this.lineOffset + x] = (byte)alpha;

            // A cell right after the last one extends the current span; any other x opens a new
            // span. Example: relative cells 5, 6 and 8 give span 1 at 5 with length 2 and span 2
            // at 8 with length 1.
            if (x == (maxY + 1))
            {
                messageEnabled[this.spanCount].idInitialized++;
            }
            else
            {
                spanCount++;
                messageEnabled[spanCount].keywordsToken = x + activeX;
                messageEnabled[spanCount].idInitialized = 1;
                messageEnabled[spanCount].pathAvailable = x;
            }
            maxY = x;
        }
        /// <summary>
        /// Works like EditOptions for length cells from x sharing one alpha; afterwards the last x
        /// is x + length - 1.
        /// </summary>
        internal void DeleteGroup(int x, int length, int alpha)
        {
            if (this.filterCollection)
                alpha = 255;

            x -= this.activeX;

            if (this.maskSurface != null)
            {
                int index = this.maskSurface.GetIndexForPixel(x, this.curY, this.maskSurface.MaskBounds.X1 - this.activeX, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
                SymbolToken.ConnectPlugin(this.maskSurface.GetMaskLine(x, this.curY), index, (byte)alpha, length);
            }
            else
                SymbolToken.ConnectPlugin(this.rootCategory, this.lineOffset + x, (byte)alpha, length);

            if (x == (this.maxY + 1))
            {
                messageEnabled[this.spanCount].idInitialized += length;
            }
            else
            {
                spanCount++;
                messageEnabled[spanCount].keywordsToken = x + activeX;
                messageEnabled[spanCount].idInitialized = length;
                messageEnabled[spanCount].pathAvailable = x;
            }
            maxY = x + length - 1;
        }

        /// <summary>
        /// Sets the current row and, when optionsList is set, multiplies each span's coverage by
        /// the matching clip bytes.
        /// </summary>
        internal void RegisterOutline(int y)
        {
            this.curY = y;

            if (optionsList != null)
            {
                int clipOffset;
                byte[] clipLine;

                int maskIndex;
                byte[] maskLine;

                if (maskSurface != null)
                {
                    for (int itemsArrayIndex = 1; itemsArrayIndex <= CopyDevice(); itemsArrayIndex++)
                    {
                        maskIndex = maskSurface.GetIndexForPixel(messageEnabled[itemsArrayIndex].keywordsToken, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);

                        maskLine = maskSurface.GetMaskLine(messageEnabled[itemsArrayIndex].keywordsToken, y);
                        // ExitAssembly gives the span's start within the clip line for its
                        // absolute x, and PublishFile gives the clip bytes for row y.
                        clipOffset = optionsList.ExitAssembly(messageEnabled[itemsArrayIndex].keywordsToken, y);

                        clipLine = optionsList.PublishFile(y);

                        // (255 + a * c) >> 8 approximates a * c / 255: a = 255 and c = 255 give
                        // 65280 >> 8 = 255, a = 128 and c = 255 give 128, and c = 0 gives 0.
                        for (int index = 0; index < messageEnabled[itemsArrayIndex].idInitialized; index++)
                            maskLine[maskIndex + index] = (byte)((255 + maskLine[maskIndex + index] * clipLine[clipOffset + index]) >> 8);

                    }

                }
                else
                {
                    for (int itemsArrayIndex = 1; itemsArrayIndex <= CopyDevice(); itemsArrayIndex++)
                    {
                        clipOffset = optionsList.ExitAssembly(messageEnabled[itemsArrayIndex].keywordsToken, y);
                        clipLine = optionsList.PublishFile(y);

                        // Without a mask, the span's relative start pathAvailable indexes
                        // rootCategory.
                        for (int index = 0; index < messageEnabled[itemsArrayIndex].idInitialized; index++)
                            rootCategory[this.lineOffset + messageEnabled[itemsArrayIndex].pathAvailable + index] = (byte)((255 + rootCategory[this.lineOffset + messageEnabled[itemsArrayIndex].pathAvailable + index] * clipLine[clipOffset + index]) >> 8);
                    }
                }

            }

        }
        /// <summary>
        /// Starts a new row: drops all spans and resets the adjacency sentinel, so the first cell
        /// opens span 1.
        /// </summary>
        internal void IncreaseXmlFile(int y)
        {
            maxY = 2147483632;
            spanCount = 0;
            curY = y;
        }
        internal int InsertActivity
        {
            get { return curY; }
        }
        internal int CopyDevice()
        {
            return spanCount;
        }
    }
}
