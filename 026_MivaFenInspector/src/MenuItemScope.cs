/*
 * Fills a run of output ints by nearest-neighbour sampling of a byte image. For each pixel the
 * interpolator gives a fixed-point position, which is truncated, clamped to the image and turned
 * into a byte offset. Three bytes from that offset are packed under the constant top byte
 * currentName.
 */
namespace MivaFen.Inspector {
    internal class MenuItemScope : PdfSpanGenerator {
        internal MenuItemScope(StubDictionary lineAvailable, SpanInterpolator managerInitialized, byte activeMessage)
            : base(lineAvailable, managerInitialized, activeMessage) {

            rootUri = PaneManagerContextEditor.SaveLine(48505);
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable) {

            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);
            byte[] imageFile = (this.source.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(48413)];
            int searchCategory = this.source.SaveAspect;
            int defaultRender = this.source.OrderComponent;
            for (; ; ) {
                int numberDataset = PaneManagerContextEditor.SaveLine(48421);
                int widthRoot = PaneManagerContextEditor.SaveLine(48425);
                this.interpolator.Coordinates(ref numberDataset, ref widthRoot);

                // Dropping the low 8 bits truncates the position to a whole pixel, and the clamps
                // below make positions outside the image repeat its edge pixels.
                int seenClient = numberDataset >> 8;
                int tenantFile = widthRoot >> 8;
                if (seenClient < 0) {
                    seenClient = 0;
                }
                if (seenClient >= searchCategory) {
                    seenClient = searchCategory - 1;
                }
                if (tenantFile < 0) {
                    tenantFile = 0;
                }
                if (tenantFile >= defaultRender) {
                    tenantFile = defaultRender - 1;
                }
                // Rows are read from the end of the buffer: with OrderComponent 10, row 2 maps to
                // stored row 7, at byte (7 * width + column) * rootUri.
                int renderlet = ((this.source.OrderComponent - tenantFile - 1) * searchCategory + seenClient) * rootUri;
                lineAvailable[managerInitialized] = (currentName << 24)
                                         + (imageFile[renderlet] << 16)
                                         + (imageFile[renderlet + 1] << 8)
                                         + imageFile[renderlet + 2];

                managerInitialized++;
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                // The count is tested after the write, so a count of zero or less still writes one
                // value.
                --childVariable;
                if (childVariable <= 0) {
                    break;
                }
            }
        }
    }
}
