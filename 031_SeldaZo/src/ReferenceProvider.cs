/*
 * Collects one row of antialiased output at a time: an alpha byte per pixel, stored either in its
 * own buffer or in a mask surface, plus a list of spans of adjacent written pixels. TestAssembly
 * sizes the buffers for an x range and UpdateWindow starts each row. RegisterMemory and
 * ListCondition add single pixels and runs, and ClearDisk finishes the row by multiplying in an
 * optional clip mask. Painters then read spans 1 through CleanContext().
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
    internal class ReferenceProvider {
        private int minX;
        private int capacity;
        /// <summary>
        /// Last relative x written; the large start value makes the adjacency test fail, so the
        /// first pixel of a row opens a new span.
        /// </summary>
        private int lastX;
        private int currentRow;
        private int spanCount;
        private int bufferOffset;
        private IMaskRenderingSurface maskSurface;
        /// <summary>
        /// When set, every written alpha is forced to 255.
        /// </summary>
        internal bool addressInstance;
        internal DirectoryScope filterMap;
        /// <summary>
        /// Alpha per pixel, indexed by bufferOffset plus x minus minX; not used while a mask
        /// surface receives the alpha.
        /// </summary>
        internal byte[] nextReason;
        /// <summary>
        /// Span slots; slot 0 is never filled, and spans occupy 1..spanCount.
        /// </summary>
        internal ResourceDesigner[] nextHandler;
        internal int keywordsList;
        internal ReferenceProvider() {
            this.minX = 0;
            this.capacity = 0;
            this.lastX = 2147483632;
            this.nextReason = null;
            this.nextHandler = null;
            this.spanCount = 0;
            this.bufferOffset = 0;
        }
        internal void TestAssembly(int minX, int maxX, IMaskRenderingSurface mask) {
            this.maskSurface = mask;
            this.bufferOffset = 0;
            // One slot per column in the inclusive range plus the unused span slot 0; minX 10 and
            // maxX 19 give 11.
            var size = maxX - minX + 2;
            if (size > this.capacity) {
                // Growing replaces the alpha buffer with a zeroed one, or null when writing to a
                // mask. Existing span objects are copied, and only the new slots get fresh
                // objects.
                this.nextReason = mask != null ? null : new byte[size];
                var spans = new ResourceDesigner[size];
                if (this.nextHandler == null) {
                    this.nextHandler = spans;
                } else {
                    System.Array.Copy(this.nextHandler, spans, this.nextHandler.Length);
                    this.nextHandler = spans;
                }
                for (var i = this.capacity; i < size; i++) {
                    this.nextHandler[i] = new ResourceDesigner();
                }
                this.capacity = size;
            } else if (mask == null && (this.nextReason == null || this.nextReason.Length < size)) {
                this.nextReason = new byte[size];
            }
            this.lastX = 2147483632;
            this.minX = minX;
            this.spanCount = 0;
        }
        internal void RegisterMemory(int x, int alpha) {
            if (this.addressInstance) {
                alpha = 255;
            }
            // Stored x is relative to minX; spans keep the absolute x in logPosition and the
            // relative one in pathHeader.
            x -= this.minX;
            if (this.maskSurface != null) {
                // The mask's left edge is shifted by minX because x is already relative here.
                var maskIndex = this.maskSurface.GetIndexForPixel(x, this.currentRow, this.maskSurface.MaskBounds.X1 - this.minX, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
                this.maskSurface.GetMaskLine(x, this.currentRow)[maskIndex] = (byte)alpha;
            } else {
                this.nextReason[this.bufferOffset + x] = (byte)alpha;
            }
            // A pixel right after the previous one extends the current span; otherwise a new span
            // starts. Example with minX 0: pixels 5, 6 and 9 give spans (5, length 2) and (9,
            // length 1).
            if (x == this.lastX + 1) {
                this.nextHandler[this.spanCount].managerInitialized++;
            } else {
                this.spanCount++;
                this.nextHandler[this.spanCount].logPosition = x + this.minX;
                this.nextHandler[this.spanCount].managerInitialized = 1;
                this.nextHandler[this.spanCount].pathHeader = x;
            }
            this.lastX = x;
        }
        internal void ListCondition(int x, int length, int alpha) {
            if (this.addressInstance) {
                alpha = 255;
            }
            x -= this.minX;
            if (this.maskSurface != null) {
                var maskIndex = this.maskSurface.GetIndexForPixel(x, this.currentRow, this.maskSurface.MaskBounds.X1 - this.minX, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
                BookmarkStream.QuoteAction(this.maskSurface.GetMaskLine(x, this.currentRow), maskIndex, (byte)alpha, length);
            } else {
                BookmarkStream.QuoteAction(this.nextReason, this.bufferOffset + x, (byte)alpha, length);
            }
            if (x == this.lastX + 1) {
                this.nextHandler[this.spanCount].managerInitialized += length;
            } else {
                this.spanCount++;
                this.nextHandler[this.spanCount].logPosition = x + this.minX;
                this.nextHandler[this.spanCount].managerInitialized = length;
                this.nextHandler[this.spanCount].pathHeader = x;
            }
            // Records the run's last pixel so a pixel or run starting at x + length joins this
            // span.
            this.lastX = x + length - 1;
        }
        internal void ClearDisk(int row) {
            this.currentRow = row;
            if (this.filterMap == null) {
                return;
            }
            if (this.maskSurface != null) {
                // This branch uses the absolute span x and the unshifted mask origin, because
                // logPosition holds absolute x.
                for (var i = 1; i <= this.CleanContext(); i++) {
                    var maskIndex = this.maskSurface.GetIndexForPixel(this.nextHandler[i].logPosition, row, this.maskSurface.MaskBounds.X1, this.maskSurface.MaskBounds.Y1, this.maskSurface.MaskBounds.Width);
                    var maskLine = this.maskSurface.GetMaskLine(this.nextHandler[i].logPosition, row);
                    var clipIndex = this.filterMap.ShowCondition(this.nextHandler[i].logPosition, row);
                    var clipLine = this.filterMap.ProcessAssistant(row);
                    for (var j = 0; j < this.nextHandler[i].managerInitialized; j++) {
                        // Addition binds tighter than the shift, so this is (255 + a * c) >> 8.
                        // Alpha 255 with clip 255 gives 255, 128 with 255 gives 128, and any alpha
                        // with clip 0 gives 0.
                        maskLine[maskIndex + j] = (byte)(255 + maskLine[maskIndex + j] * clipLine[clipIndex + j] >> 8);
                    }
                }
                return;
            }
            for (var k = 1; k <= this.CleanContext(); k++) {
                var clipIndex = this.filterMap.ShowCondition(this.nextHandler[k].logPosition, row);
                var clipLine = this.filterMap.ProcessAssistant(row);
                for (var l = 0; l < this.nextHandler[k].managerInitialized; l++) {
                    this.nextReason[this.bufferOffset + this.nextHandler[k].pathHeader + l] = (byte)(255 + this.nextReason[this.bufferOffset + this.nextHandler[k].pathHeader + l] * clipLine[clipIndex + l] >> 8);
                }
            }
        }
        /// <summary>
        /// Starts a new row by clearing the span list only; the alpha buffer keeps its old bytes,
        /// and readers in this code touch only bytes inside recorded spans.
        /// </summary>
        internal void UpdateWindow(int row) {
            this.lastX = 2147483632;
            this.spanCount = 0;
            this.currentRow = row;
        }
        internal int UncheckGroup {
            get {
                return this.currentRow;
            }
        }
        internal int CleanContext() {
            return this.spanCount;
        }
    }
}
