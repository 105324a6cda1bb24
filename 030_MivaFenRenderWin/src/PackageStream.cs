/*
 * Resamples a one-bit-per-pixel image into opaque gray pixels. PrintMenu takes the same per-pixel
 * position and filter-table steps as ActivityTree. For each output pixel, it first calls
 * NavigateView to unpack the whole block of source bits its taps cover into a scratch buffer, one
 * byte of 0 or 1 per pixel, with edge pixels repeated. The taps then read that buffer, weighting
 * each bit as 0 or 255.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win {
    internal class PackageStream : MemoryInvoker {
        /// <summary>
        /// Mask of 1 applied to each shifted byte, keeping one bit.
        /// </summary>
        private int reasonSet;
        /// <summary>
        /// Pixels per byte.
        /// </summary>
        private int wrapperSet;
        /// <summary>
        /// Row stride in bytes, (width + 7) / 8, so a 10-pixel row takes 2 bytes.
        /// </summary>
        private int queryID;
        /// <summary>
        /// Scratch buffer for NavigateView; a block of columns times rows must fit in its 65536
        /// bytes.
        /// </summary>
        private byte[] containerHeader;

        internal PackageStream(PdfVisualImage reasonSet, PartitionInvoker wrapperSet, TemplateInfo queryID, byte[] containerHeader, byte valuesSet)
            : base(reasonSet, wrapperSet, queryID, containerHeader, valuesSet) {
            this.reasonCount = 1;
            this.wrapperSet = 8;

            this.reasonSet = 1;
            this.queryID = (this.messageMap + 7) / 8;
            this.containerHeader = new byte[65536];
        }

        internal override int RegisterMethod(int reasonSet, int wrapperSet) {
            return 0;
        }

        /// <summary>
        /// Copies a queryID-wide, containerHeader-tall block starting at column reasonSet and row
        /// wrapperSet into valuesSet, row-major with stride queryID.
        /// </summary>
        internal override void NavigateView(int reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet) {
            int messageMap;
            int colorToken;

            int nodeSet;

            byte component = 0;

            // Rows outside the image are clamped, so the first or last row repeats.
            for (int yScaled = 0; yScaled < containerHeader; yScaled++) {
                colorToken = wrapperSet + yScaled;

                if (colorToken < 0) {
                    colorToken = 0;
                }
                else if (colorToken >= this.colorToken) {
                    colorToken = this.colorToken - 1;
                }

                int versionInstanceYAdd = colorToken * this.queryID;

                int xScaled = 0;
                messageMap = reasonSet + xScaled;

                // Columns left of 0 all take pixel 0 of the row, bit 7 of its first byte.
                if (messageMap < 0) {
                    messageMap = 0;

                    nodeSet = versionInstanceYAdd + (0 >> 3);
                    int containerTokenInstance = 7 - 0;

                    component = (byte)(this.dataPosition[nodeSet] >> containerTokenInstance);

                    valuesSet[yScaled * queryID + xScaled] = component;
                    xScaled++;

                    for (; reasonSet + xScaled < 0; xScaled++) {
                        valuesSet[yScaled * queryID + xScaled] = component;
                    }
                }

                // Stops at the image width; if reasonSet is at or past the width this bound is 0
                // or less and the whole row falls to the fill below.
                int xScaled_End = Math.Min(queryID, this.messageMap - reasonSet);

                for (; xScaled < xScaled_End; xScaled++) {
                    messageMap = reasonSet + xScaled;

                    // Pixels are packed most significant bit first: column 13 reads byte 1 of the
                    // row, shifted right by 7 - 5 = 2.
                    nodeSet = colorToken * this.queryID + (messageMap / this.wrapperSet);

                    int containerTokenInstance = messageMap % this.wrapperSet;
                    int menuItemInstance = 7 - containerTokenInstance;

                    component = (byte)((this.dataPosition[nodeSet] >> menuItemInstance) & this.reasonSet);

                    valuesSet[yScaled * queryID + xScaled] = component;
                }

                // The right edge repeats the last value written, which is the last in-image pixel
                // when the row reached one.
                for (; xScaled < queryID; xScaled++) {
                    valuesSet[yScaled * queryID + xScaled] = component;
                }
            }
        }

        internal override void PrintMenu(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet) {
            this.lastFont.IncreaseStream(queryID + this.lastNode, containerHeader + this.childVersion, valuesSet);

            int versionInstance = 0;

            uint menuItemInstance = MemoryInvoker.containerToken.ReplaceMenuItem;

            int wrapperLocationX_Int = (int)menuItemInstance << 8;
            int wrapperLocationXAdd_Int = ((int)menuItemInstance * this.session) >> 1;
            int wrapperLocationYAdd_Int = ((int)menuItemInstance * this.versionList) >> 1;

            short[] delta_Int = MemoryInvoker.containerToken.PublishDatabase;

            do {
                this.lastFont.ReplaceEmulator(ref queryID, ref containerHeader);

                queryID += this.handlerHeader - wrapperLocationXAdd_Int;
                containerHeader += this.userDataCache - wrapperLocationYAdd_Int;

                versionInstance = 8192;

                int ySlicePoint = containerHeader >> 8;

                int yRegionStart = ((255 - (containerHeader & 255)) * this.rootLine) >> 8;

                int weightSum = 0;

                int xSlicePoint = queryID >> 8;

                int xRegionStart = ((255 - (queryID & 255)) * this.parentCaption) >> 8;

                int componentRegionStart = xRegionStart;

                int xSlicePoint_Copy = xSlicePoint;

                int newSizeScaled;

                {
                    int ySliceLocation = ySlicePoint;

                    // Number of taps before the table limit, rounded up; yScaled_Next counts
                    // columns and xScaled_Next rows. With limit 512, start 100 and step 128: (512
                    // - 100 + 127) / 128 = 4, matching taps at 100, 228, 356 and 484.
                    int yScaled_Next = (wrapperLocationX_Int - xRegionStart + parentCaption - 1) / parentCaption;

                    int xScaled_Next = (wrapperLocationX_Int - yRegionStart + rootLine - 1) / rootLine;

                    // Fetches the block before any tap reads the buffer; its start row is given
                    // from the other end of the image as colorToken - ySlicePoint - rows.
                    NavigateView(xSlicePoint_Copy, this.colorToken - ySliceLocation - xScaled_Next, yScaled_Next, xScaled_Next, this.containerHeader);

                    for (int yScaled = 0; yScaled < xScaled_Next; yScaled++) {
                        int wrapperInstance = delta_Int[yRegionStart];

                        componentRegionStart = xRegionStart;

                        for (int xScaled = 0; xScaled < yScaled_Next; xScaled++) {
                            // Buffer rows have stride yScaled_Next, the column count passed to
                            // NavigateView.
                            byte valuesSet_Copy = this.containerHeader[yScaled * yScaled_Next + xScaled];

                            // A set bit counts as 255, a clear one as 0.
                            newSizeScaled = 255 * valuesSet_Copy;

                            int nodeSet = (wrapperInstance * delta_Int[componentRegionStart] + 8192) >> this.nodeSet;

                            versionInstance += newSizeScaled * nodeSet;

                            weightSum += nodeSet;

                            componentRegionStart += parentCaption;

                            if (componentRegionStart >= wrapperLocationX_Int) {
                                break;
                            }
                        }

                        yRegionStart += rootLine;

                        if (yRegionStart >= wrapperLocationX_Int) {
                            break;
                        }
                    }
                }

                // weightSum is 0 if no taps ran; the division is then skipped and the clamp holds
                // filter overshoot within 0..255.
                if (weightSum != 0) {
                    versionInstance = versionInstance / weightSum;
                }

                if (versionInstance < 0) {
                    versionInstance = 0;
                }
                else if (versionInstance > 255) {
                    versionInstance = 255;
                }

                // -16777216 is 0xFF000000: alpha is fully opaque and the gray value fills all
                // three color bytes.
                reasonSet[wrapperSet] = -16777216 + (versionInstance << 16) + (versionInstance << 8) + versionInstance;

                wrapperSet++;
                this.lastFont = PartitionInvoker.DetachPane(this.lastFont);
                valuesSet--;
            } while (valuesSet > 0);
        }
    }
}
