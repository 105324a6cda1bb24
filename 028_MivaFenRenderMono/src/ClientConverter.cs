/*
 * Binds a mask surface to a rectangle's origin and width so callers can look up a pixel's index in
 * the mask, or a mask row, with only x and y; both lookups forward to the mask with the stored
 * values.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class ClientConverter
    {
        private int originX;

        private int originY;

        private int width;

        private int height;

        internal IMaskRenderingSurface optionsAvailable;

        internal ClientConverter()
        {
            originX = 0;
            originY = 0;
            width = 0;
            height = 0;
            optionsAvailable = null;
        }

        internal ClientConverter(IMaskRenderingSurface mask, int originX, int originY, int width, int height)
        {
            InsertStore(mask, originX, originY, width, height);
        }

        /// <summary>
        /// Throws a NullReferenceException if neither the five-argument constructor nor InsertStore
        /// has set a mask.
        /// </summary>
        internal int BuildComponent(int x, int y)
        {
            return this.optionsAvailable.GetIndexForPixel(x, y, this.originX, this.originY, this.width);
        }

        internal byte[] DeployIcon(int y)
        {
            return this.optionsAvailable.GetMaskLine(y, originY);
        }

        /// <summary>
        /// Lets one instance be repointed at another mask and rectangle.
        /// </summary>
        internal void InsertStore(IMaskRenderingSurface mask, int originX, int originY, int width, int height)
        {
            this.optionsAvailable = mask;
            this.originX = originX;
            this.originY = originY;
            this.width = width;
            this.height = height;
        }
    }
}
