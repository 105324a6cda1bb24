/*
 * Resamples a three-byte-per-pixel image, read from the first strip of its image stream, into
 * packed 32-bit pixels for a run of output pixels. For each output pixel, the position in
 * 1/256-pixel units is passed by reference through lastFont.ReplaceEmulator. It is then moved back
 * by half the filter extent, and a separable filter is summed over the source pixels it covers.
 * Taps are spaced by parentCaption horizontally and rootLine vertically, with weights from the
 * shared PublishDatabase table. The weighted sums are normalized, clamped to 0..255 and packed
 * with an alpha derived from the inherited versionInstance field.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win {
    internal class ActivityTree : PaneInfo {
        /// <summary>
        /// Pixel bytes of the first strip, three per pixel; the index formula counts rows from the
        /// end, so image row 0 is stored last.
        /// </summary>
        protected byte[] dataPosition;
        /// <summary>
        /// messageMap is the source width and colorToken the height; sample coordinates outside
        /// them are clamped to the nearest edge pixel.
        /// </summary>
        protected int messageMap;
        protected int colorToken;
        /// <summary>
        /// Right shift applied to the product of two filter table entries to form one tap weight.
        /// </summary>
        protected int nodeSet = 14;

        internal ActivityTree(PdfVisualImage reasonSet, PartitionInvoker wrapperSet, TemplateInfo queryID, byte containerHeader)
         : base(reasonSet, wrapperSet, queryID, containerHeader) {
            this.reasonCount = 3;

            this.messageMap = reasonSet.Width;
            this.colorToken = reasonSet.Height;
            this.dataPosition = ((PdfImageStream)reasonSet.ImageStream).Strips[0];
        }

        /// <summary>
        /// Fills valuesSet packed pixels of reasonSet starting at index wrapperSet; before the
        /// loop, lastFont gets the start point offset by lastNode and childVersion, plus the count.
        /// </summary>
        internal override void PrintMenu(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet) {
            this.lastFont.IncreaseStream(queryID + this.lastNode, containerHeader + this.childVersion, valuesSet);

            int[] versionInstance = new int[3];
            int containerTokenInstance = 0;

            uint wrapperLocationXInstance = MemoryInvoker.containerToken.ReplaceMenuItem;

            // Limit on the filter table index, in the same 1/256 units as the region starts; each
            // tap loop stops once its index reaches it.
            int wrapperLocationXInstance_Int = (int)wrapperLocationXInstance << 8;
            // Filter extent scaled by session (versionList for y) and halved, subtracted from each
            // position so the taps surround the sample point.
            int wrapperLocationXAdd_Int = ((int)wrapperLocationXInstance * this.session) >> 1;
            int wrapperLocationYAdd_Int = ((int)wrapperLocationXInstance * this.versionList) >> 1;

            short[] delta_Int = MemoryInvoker.containerToken.PublishDatabase;

            do {
                this.lastFont.ReplaceEmulator(ref queryID, ref containerHeader);

                queryID += this.handlerHeader - wrapperLocationXAdd_Int;
                containerHeader += this.userDataCache - wrapperLocationYAdd_Int;

                // Accumulators start at 8192 rather than 0; this bias goes through the same
                // division as the weighted sums.
                versionInstance[0] = versionInstance[1] = versionInstance[2] = 8192;

                int ySlicePoint = containerHeader >> 8;

                // Table index of the first vertical tap, from the fractional part: containerHeader
                // 896 (row 3, fraction 128) with rootLine 256 gives (127 * 256) >> 8 = 127.
                int yRegionStart = ((255 - (containerHeader & 255)) * this.rootLine) >> 8;

                int weightSum = 0;

                int xSlicePoint = queryID >> 8;

                int xRegionStart = ((255 - (queryID & 255)) * this.parentCaption) >> 8;

                int componentRegionStart = xRegionStart;
                int ySliceLocation = ySlicePoint;

                int xSliceLocation = xSlicePoint;
                int yLocation;

                // Open-ended loops: only the index tests at the end of each pass stop them, so at
                // least one row and one column are always sampled.
                for (int yScaled = ySliceLocation; ; yScaled++) {
                    yLocation = yScaled;

                    if (yLocation < 0) {
                        yLocation = 0;
                    }
                    else if (yLocation >= this.colorToken) {
                        yLocation = this.colorToken - 1;
                    }

                    int wrapperInstance = delta_Int[yRegionStart];

                    componentRegionStart = xRegionStart;

                    for (int xScaled = xSliceLocation; ; xScaled++) {
                        int messageMapInstance = xScaled;

                        if (messageMapInstance < 0) {
                            messageMapInstance = 0;
                        }
                        else if (messageMapInstance >= this.messageMap) {
                            messageMapInstance = this.messageMap - 1;
                        }

                        // Byte offset with rows counted from the end: width 10, height 5, y 0, x 2
                        // gives ((5 - 0 - 1) * 10 + 2) * 3 = 126.
                        containerTokenInstance = ((this.colorToken - yLocation - 1) * this.messageMap + messageMapInstance) * this.reasonCount;

                        // Tap weight is the row entry times the column entry, rounded by adding
                        // 8192 (half of 1 << 14) and shifted by the field nodeSet, which this
                        // local shadows.
                        int nodeSet = (wrapperInstance * delta_Int[componentRegionStart] + 8192) >> this.nodeSet;

                        versionInstance[0] += nodeSet * this.dataPosition[containerTokenInstance];
                        versionInstance[1] += nodeSet * this.dataPosition[containerTokenInstance + 1];
                        versionInstance[2] += nodeSet * this.dataPosition[containerTokenInstance + 2];

                        weightSum += nodeSet;

                        componentRegionStart += parentCaption;

                        if (componentRegionStart >= wrapperLocationXInstance_Int) {
                            break;
                        }
                    }

                    yRegionStart += rootLine;

                    if (yRegionStart >= wrapperLocationXInstance_Int) {
                        break;
                    }
                }

                // Dividing by the total weight turns each sum into a weighted mean of the sampled
                // bytes.
                versionInstance[0] = versionInstance[0] / weightSum;
                versionInstance[1] = versionInstance[1] / weightSum;
                versionInstance[2] = versionInstance[2] / weightSum;

                // The table holds shorts, so negative entries can push a mean outside 0..255; each
                // channel is clamped.
                if (versionInstance[0] < 0) {
                    versionInstance[0] = 0;
                }

                if (versionInstance[1] < 0) {
                    versionInstance[1] = 0;
                }

                if (versionInstance[2] < 0) {
                    versionInstance[2] = 0;
                }

                if (versionInstance[0] > 255) {
                    versionInstance[0] = 255;
                }

                if (versionInstance[1] > 255) {
                    versionInstance[1] = 255;
                }

                if (versionInstance[2] > 255) {
                    versionInstance[2] = 255;
                }

                // Alpha is (255 * versionInstance + 255) >> 8, so 256 gives 255; bytes 0, 1 and 2
                // of the pixel go to bits 16, 8 and 0.
                reasonSet[wrapperSet] = ((255 * this.versionInstance + 255) >> 8 << 24) + (versionInstance[0] << 16) + (versionInstance[1] << 8) + versionInstance[2];

                wrapperSet++;
                this.lastFont = PartitionInvoker.DetachPane(this.lastFont);
                valuesSet--;
            } while (valuesSet > 0);
        }
    }
}
