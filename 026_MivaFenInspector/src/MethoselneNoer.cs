/*
 * Fills a run of output ints by bilinear sampling of a byte image. For each pixel the
 * interpolator's fixed-point position is shifted by two offsets and split into a whole-pixel part
 * and an 8-bit fraction. The four surrounding pixels are read with their coordinates clamped to
 * the image and weighted by the fraction. The weighted values are summed per channel and scaled
 * back to bytes before being packed under the constant top byte currentName.
 */
namespace MivaFen.Inspector {
    internal class MethoselneNoer : PdfSpanGenerator {

        internal MethoselneNoer(StubDictionary lineAvailable, SpanInterpolator managerInitialized, byte activeMessage)
            : base(lineAvailable, managerInitialized, activeMessage) {

            rootUri = PaneManagerContextEditor.SaveLine(48409);
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable) {

            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);
            byte[] imageFile = (this.source.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(48085)];
            int searchCategory = this.source.SaveAspect;
            int defaultRender = this.source.OrderComponent;
            // Per-channel accumulators for the three bytes read from each pixel; the first three
            // are zeroed at the start of every output pixel.
            int[] writeUri = new int[4];
            for (; ; ) {
                int numberDataset = PaneManagerContextEditor.SaveLine(48093);
                int widthRoot = PaneManagerContextEditor.SaveLine(48097);
                this.interpolator.Coordinates(ref numberDataset, ref widthRoot);
                numberDataset -= messageCollection;
                widthRoot -= activeManager;
                // The arithmetic shift floors, so a negative position such as -64 gives pixel -1
                // with fraction 192; both neighbours then clamp to column 0 and the result is that
                // edge pixel.
                int seenClient = numberDataset >> 8;
                int tenantFile = widthRoot >> 8;
                writeUri[0] = writeUri[1] = writeUri[2] = 0;
                numberDataset &= 0xFF;
                widthRoot &= 0xFF;
                int focusComponent = seenClient;
                if (focusComponent < 0) {
                    focusComponent = 0;
                }
                if (focusComponent >= searchCategory) {
                    focusComponent = searchCategory - 1;
                }
                int testDataset = tenantFile;
                if (testDataset < 0) {
                    testDataset = 0;
                }
                if (testDataset >= defaultRender) {
                    testDataset = defaultRender - 1;
                }
                // As in every lookup below, the stored row is OrderComponent - row - 1, so rows
                // are read from the end of the buffer.
                int renderlet = ((this.source.OrderComponent - testDataset - 1) * searchCategory + focusComponent) * rootUri;
                // The four weights (256-fx)(256-fy), fx(256-fy), (256-fx)fy and fx*fy always sum
                // to 65536, also at the edges where clamped neighbours repeat a pixel, so each
                // channel sum stays within 255 * 65536.
                int rootFrame = (256 - numberDataset) * (256 - widthRoot);
                writeUri[0] += rootFrame * imageFile[renderlet];
                writeUri[1] += rootFrame * imageFile[renderlet + 1];
                writeUri[2] += rootFrame * imageFile[renderlet + 2];

                focusComponent = seenClient + 1;
                if (focusComponent < 0) {
                    focusComponent = 0;
                }
                if (focusComponent >= searchCategory) {
                    focusComponent = searchCategory - 1;
                }
                renderlet = ((this.source.OrderComponent - testDataset - 1) * searchCategory + focusComponent) * rootUri;
                rootFrame = (numberDataset) * (256 - widthRoot);
                writeUri[0] += rootFrame * imageFile[renderlet];
                writeUri[1] += rootFrame * imageFile[renderlet + 1];
                writeUri[2] += rootFrame * imageFile[renderlet + 2];

                focusComponent = seenClient;
                if (focusComponent < 0) {
                    focusComponent = 0;
                }
                if (focusComponent >= searchCategory) {
                    focusComponent = searchCategory - 1;
                }
                testDataset = tenantFile + 1;
                if (testDataset < 0) {
                    testDataset = 0;
                }
                if (testDataset >= defaultRender) {
                    testDataset = defaultRender - 1;
                }
                renderlet = ((this.source.OrderComponent - testDataset - 1) * searchCategory + focusComponent) * rootUri;
                rootFrame = (256 - numberDataset) * (widthRoot);
                writeUri[0] += rootFrame * imageFile[renderlet];
                writeUri[1] += rootFrame * imageFile[renderlet + 1];
                writeUri[2] += rootFrame * imageFile[renderlet + 2];

                focusComponent = seenClient + 1;
                if (focusComponent < 0) {
                    focusComponent = 0;
                }
                if (focusComponent >= searchCategory) {
                    focusComponent = searchCategory - 1;
                }
                testDataset = tenantFile + 1;
                if (testDataset < 0) {
                    testDataset = 0;
                }
                if (testDataset >= defaultRender) {
                    testDataset = defaultRender - 1;
                }
                renderlet = ((this.source.OrderComponent - testDataset - 1) * searchCategory + focusComponent) * rootUri;
                rootFrame = (numberDataset) * (widthRoot);
                writeUri[0] += rootFrame * imageFile[renderlet];
                writeUri[1] += rootFrame * imageFile[renderlet + 1];
                writeUri[2] += rootFrame * imageFile[renderlet + 2];
                // Shifting right by 16 divides by the weight total: for fx 64, fy 0 and channel
                // bytes 100 and 200, 49152*100 + 16384*200 = 8192000 gives 125; the following <<
                // 16 and << 8 place the channels in the second and third bytes.
                lineAvailable[managerInitialized] = (currentName << 24)
                                                             + (writeUri[0] >> 16 << 16)
                                                             + (writeUri[1] >> 16 << 8)
                                                             + (writeUri[2] >> 16);
                managerInitialized++;
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                --childVariable;
                // The count is tested after the write, so a count of zero or less still writes one
                // pixel.
                if (childVariable <= 0) {
                    break;
                }
            }
        }
    }
}
