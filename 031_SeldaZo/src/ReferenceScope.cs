/*
 * Pairs a mask surface with a rectangle and forwards pixel-index and line lookups to the mask,
 * using the stored origin and width.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ReferenceScope
    {
        private int x;
        private int y;
        private int width;
        private int height;
        internal IMaskRenderingSurface firstFont;

        /// <summary>
        /// Leaves firstFont null, so ResolveBitmap and SaveQueue need a FreeBitmap call first.
        /// </summary>
        internal ReferenceScope()
        {
            x = 0;
            y = 0;
            width = 0;
            height = 0;
            firstFont = null;
        }

        internal ReferenceScope(IMaskRenderingSurface mask, int x, int y, int width, int height)
        {
            FreeBitmap(mask, x, y, width, height);
        }

        internal int ResolveBitmap(int pixelX, int pixelY)
        {
            return firstFont.GetIndexForPixel(pixelX, pixelY, x, y, width);
        }

        internal byte[] SaveQueue(int line)
        {
            return firstFont.GetMaskLine(line, y);
        }

        /// <summary>
        /// Can be called again to point the same instance at another mask and area.
        /// </summary>
        internal void FreeBitmap(IMaskRenderingSurface mask, int x, int y, int width, int height)
        {
            firstFont = mask;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
