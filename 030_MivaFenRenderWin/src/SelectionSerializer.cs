/*
 * Resamples a four-byte-per-pixel image into packed 32-bit pixels, with the same position,
 * filter-table and clamping steps as ActivityTree. The fourth byte of each pixel is filtered too
 * and, scaled by the inherited versionInstance, becomes alpha. When an ActivatorSet is given, it
 * runs first over the same span into a separate array. After all pixels are written, the low byte
 * of each of its values, scaled the same way, replaces that pixel's alpha while the color bytes
 * are kept.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win {
    internal class SelectionSerializer : PaneInfo {
        /// <summary>
        /// Optional; when null, alpha comes from the image's fourth byte.
        /// </summary>
        private ActivatorSet valuesSet;

        /// <summary>
        /// First strip of the image stream, four bytes per pixel, with image row 0 stored last.
        /// </summary>
        protected byte[] dataPosition;
        protected int messageMap;
        protected int colorToken;
        protected int nodeSet = 14;

        internal SelectionSerializer(PdfVisualImage reasonSet, PartitionInvoker wrapperSet, TemplateInfo queryID, byte containerHeader, ActivatorSet valuesSet)
            : base(reasonSet, wrapperSet, queryID, containerHeader) {
            this.reasonCount = 4;

            this.messageMap = reasonSet.Width;
            this.colorToken = reasonSet.Height;

            this.valuesSet = valuesSet;

            this.dataPosition = ((PdfImageStream)reasonSet.ImageStream).Strips[0];
        }

        /// <summary>
        /// Fills valuesSet packed pixels of reasonSet starting at index wrapperSet.
        /// </summary>
        internal override void PrintMenu(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, int valuesSet) {
            this.lastFont.IncreaseStream(queryID + this.lastNode, containerHeader + this.childVersion, valuesSet);

            int[] versionInstance = new int[4];
            int containerTokenInstance = 0;

            // Saves the start index, because wrapperSet advances in the loop and the alpha pass
            // must revisit the first pixel.
            int indexStart = wrapperSet;

            uint wrapperLocationXInstance = MemoryInvoker.containerToken.ReplaceMenuItem;

            int wrapperLocationXInstance_Int = (int)wrapperLocationXInstance << 8;
            int wrapperLocationXAdd_Int = ((int)wrapperLocationXInstance * this.session) >> 1;
            int wrapperLocationYAdd_Int = ((int)wrapperLocationXInstance * this.versionList) >> 1;

            short[] delta_Int = MemoryInvoker.containerToken.PublishDatabase;

            // One value per output pixel, filled only when the ActivatorSet is present.
            int[] gray = new int[valuesSet];

            if (this.valuesSet != null) {
                // Runs before the loop, because the loop rewrites queryID and containerHeader and
                // counts valuesSet down, so afterwards they no longer hold the span's start and
                // length.
                this.valuesSet.PrintMenu(gray, 0, queryID, containerHeader, valuesSet);
            }

            do {
                this.lastFont.ReplaceEmulator(ref queryID, ref containerHeader);

                queryID += this.handlerHeader - wrapperLocationXAdd_Int;
                containerHeader += this.userDataCache - wrapperLocationYAdd_Int;

                // One accumulator per source byte, biased like the three-channel version.
                versionInstance[0] = versionInstance[1] = versionInstance[2] = versionInstance[3] = 8192;

                int ySlicePoint = containerHeader >> 8;

                int yRegionStart = ((255 - (containerHeader & 255)) * this.rootLine) >> 8;

                int weightSum = 0;

                int xSlicePoint = queryID >> 8;

                int xRegionStart = ((255 - (queryID & 255)) * this.parentCaption) >> 8;

                int componentRegionStart = xRegionStart;
                int ySliceLocation = ySlicePoint;

                int xSliceLocation = xSlicePoint;
                int yLocation;

                for (int yScaled = ySliceLocation; ; yScaled++) {
                    // flip y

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

                        // Stride 4: width 10, height 5, y 0, x 2 gives ((5 - 0 - 1) * 10 + 2) * 4
                        // = 168.
                        containerTokenInstance = ((this.colorToken - yLocation - 1) * this.messageMap + messageMapInstance) * this.reasonCount;

                        // This local shadows the field nodeSet (14), which is the shift applied to
                        // the rounded product.
                        int nodeSet = (wrapperInstance * delta_Int[componentRegionStart] + 8192) >> this.nodeSet;

                        versionInstance[0] += nodeSet * this.dataPosition[containerTokenInstance];
                        versionInstance[1] += nodeSet * this.dataPosition[containerTokenInstance + 1];
                        versionInstance[2] += nodeSet * this.dataPosition[containerTokenInstance + 2];
                        versionInstance[3] += nodeSet * this.dataPosition[containerTokenInstance + 3];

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

                // Dividing by the summed weights gives a weighted mean per byte.
                versionInstance[0] = versionInstance[0] / weightSum;
                versionInstance[1] = versionInstance[1] / weightSum;
                versionInstance[2] = versionInstance[2] / weightSum;
                versionInstance[3] = versionInstance[3] / weightSum;

                // Every channel, alpha included, is clamped into 0..255 before packing.
                if (versionInstance[0] < 0) {
                    versionInstance[0] = 0;
                }

                if (versionInstance[1] < 0) {
                    versionInstance[1] = 0;
                }

                if (versionInstance[2] < 0) {
                    versionInstance[2] = 0;
                }

                if (versionInstance[3] < 0) {
                    versionInstance[3] = 0;
                }

                if (versionInstance[3] > 255) {
                    versionInstance[3] = 255;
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

                // Alpha is the filtered fourth byte times versionInstance, plus 255, shifted right
                // by 8; bytes 0, 1 and 2 go to bits 16, 8 and 0.
                reasonSet[wrapperSet] = ((versionInstance[3] * this.versionInstance + 255) >> 8 << 24) + (versionInstance[0] << 16) + (versionInstance[1] << 8) + versionInstance[2];

                wrapperSet++;
                this.lastFont = PartitionInvoker.DetachPane(this.lastFont);
                valuesSet--;
            } while (valuesSet > 0);

            if (this.valuesSet != null) {
                for (int containerHeaderLoop = 0; containerHeaderLoop < gray.Length; containerHeaderLoop++) {
                    // Keeps the low 24 color bits and rebuilds alpha: with versionInstance 256, a
                    // value of 128 gives (32768 + 255) >> 8 = 128.
                    reasonSet[indexStart + containerHeaderLoop] = (reasonSet[indexStart + containerHeaderLoop] & 0x00FFFFFF) + ((gray[containerHeaderLoop] & 0xFF) * this.versionInstance + 255 >> 8 << 24);
                }
            }
        }
    }
}
