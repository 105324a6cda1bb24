/*
 * Records a clip mask together with the origin and width used to address it, and forwards pixel
 * and scan-line lookups to the mask with those stored values.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ClientStack
    {
        private int width;
        private int bitmapX;
        private int bitmapY;
        private int yOffset;

        internal IMaskRenderingSurface mask;

        internal ClientStack()
        {
            this.width = 0;
            this.bitmapX = 0;
            this.bitmapY = 0;
            this.yOffset = 0;

            this.mask = null;
        }

        internal ClientStack(IMaskRenderingSurface mask, int width, int bitmapX, int bitmapY, int yOffset)
        {
            SetClipMask(mask, width, bitmapX, bitmapY, yOffset);
        }

        /// <summary>
        /// Needs a mask from SetClipMask or the second constructor; after the parameterless
        /// constructor, mask is null and this call throws.
        /// </summary>
        internal int GetMaskOffset(int x, int y)
        {
            return this.mask.GetIndexForPixel(x, y, this.bitmapX, this.bitmapY, this.width);
        }

        internal byte[] GetMaskScanLine(int y)
        {
            return this.mask.GetMaskLine(y, this.bitmapY);
        }

        internal void SetClipMask(IMaskRenderingSurface mask, int width, int bitmapX, int bitmapY, int yOffset)
        {
            this.mask = mask;
            this.bitmapX = bitmapX;
            this.bitmapY = bitmapY;
            this.width = width;
            this.yOffset = yOffset;
        }
    }
}
