/*
 * Keeps a mask surface together with an offset pair, a stride and a height, and answers
 * pixel-index and mask-line queries by forwarding them to the mask with the stored values. The
 * parameterless constructor leaves the mask null, so DeleteClient must run before either query.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp {
    internal class PartitionManager {
        private int offsetX;
        private int offsetY;
        private int stride;
        private int height;

        internal IMaskRenderingSurface queryID;

        internal PartitionManager() {
            this.offsetX = 0;
            this.offsetY = 0;
            this.stride = 0;
            this.height = 0;
            this.queryID = null;
        }

        internal PartitionManager(IMaskRenderingSurface mask, int offsetX, int offsetY, int stride, int height) {
            this.DeleteClient(mask, offsetX, offsetY, stride, height);
        }

        internal int RegisterConnection(int x, int y) {
            return this.queryID.GetIndexForPixel(x, y, this.offsetX, this.offsetY, this.stride);
        }

        internal byte[] BuildTeltanex(int line) {
            return this.queryID.GetMaskLine(line, this.offsetY);
        }

        /// <summary>
        /// Replaces all stored values at once, so one instance can be pointed at a new mask.
        /// </summary>
        internal void DeleteClient(IMaskRenderingSurface mask, int offsetX, int offsetY, int stride, int height) {
            this.queryID = mask;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.stride = stride;
            this.height = height;
        }
    }
}
