/*
 * Pairs a mask surface with an origin and width so clip-mask lookups can be made in pixel
 * coordinates. ReferenceProvider holds one as its clip mask and reads an index with ShowCondition
 * and the matching row bytes with ProcessAssistant.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
    internal class DirectoryScope {
        private int originX;
        private int originY;
        private int width;
        private int height;
        internal IMaskRenderingSurface lockMap;
        /// <summary>
        /// Leaves lockMap null, so ShowCondition and ProcessAssistant cannot work until
        /// PublishComponent supplies a surface.
        /// </summary>
        internal DirectoryScope() {
            this.originX = 0;
            this.originY = 0;
            this.width = 0;
            this.height = 0;
            this.lockMap = null;
        }
        internal DirectoryScope(IMaskRenderingSurface mask, int originX, int originY, int width, int height) {
            this.PublishComponent(mask, originX, originY, width, height);
        }
        internal int ShowCondition(int x, int y) {
            return this.lockMap.GetIndexForPixel(x, y, this.originX, this.originY, this.width);
        }
        internal byte[] ProcessAssistant(int row) {
            return this.lockMap.GetMaskLine(row, this.originY);
        }
        internal void PublishComponent(IMaskRenderingSurface mask, int originX, int originY, int width, int height) {
            this.lockMap = mask;
            this.originX = originX;
            this.originY = originY;
            this.width = width;
            this.height = height;
        }
    }
}
