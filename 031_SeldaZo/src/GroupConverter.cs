/*
 * Binds a mask surface to a rectangle and forwards pixel-index and row lookups to that mask. It
 * passes along the stored origin and width, so callers only supply coordinates.
 */
namespace SeldaZo
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class GroupConverter
    {
        private int maskX;
        private int maskY;
        private int maskWidth;
        private int maskHeight;
        internal IMaskRenderingSurface syncObjectCache;

        /// <summary>
        /// Leaves no mask attached, so ShowAspect must run before UncheckDisk or ConnectNode, which
        /// both dereference syncObjectCache.
        /// </summary>
        internal GroupConverter()
        {
            this.maskX = 0;
            this.maskY = 0;
            this.maskWidth = 0;
            this.maskHeight = 0;
            this.syncObjectCache = null;
        }

        internal GroupConverter(IMaskRenderingSurface mask, int x, int y, int width, int height)
        {
            this.ShowAspect(mask, x, y, width, height);
        }

        internal int UncheckDisk(int x, int y)
        {
            return this.syncObjectCache.GetIndexForPixel(x, y, this.maskX, this.maskY, this.maskWidth);
        }

        internal byte[] ConnectNode(int y)
        {
            // Only the stored y origin goes along with the row here; the x origin and width apply
            // to UncheckDisk lookups.
            return this.syncObjectCache.GetMaskLine(y, this.maskY);
        }

        internal void ShowAspect(IMaskRenderingSurface mask, int x, int y, int width, int height)
        {
            this.syncObjectCache = mask;
            this.maskX = x;
            this.maskY = y;
            this.maskWidth = width;
            this.maskHeight = height;
        }
    }
}
