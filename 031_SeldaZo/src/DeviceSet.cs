/*
 * Pairs a mask surface with left, top, right and bottom bounds, and forwards pixel-index and row
 * lookups to the mask together with those bounds. ChangeVector replaces the mask and all four
 * bounds at once, and the five-argument constructor goes through it.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DeviceSet
    {
        private int left;
        private int top;
        private int right;
        private int bottom;
        internal IMaskRenderingSurface addressLength;

        internal DeviceSet()
        {
            // The default instance has zero bounds and no mask; CopyAssistant and GenerateTeltanex
            // need a mask set first.
            this.left = (this.top = (this.right = (this.bottom = 0)));
            this.addressLength = null;
        }

        internal DeviceSet(IMaskRenderingSurface mask, int left, int top, int right, int bottom)
        {
            this.ChangeVector(mask, left, top, right, bottom);
        }

        internal int CopyAssistant(int x, int y)
        {
            // Passes left, top and right along with the point; bottom is not passed.
            return this.addressLength.GetIndexForPixel(x, y, this.left, this.top, this.right);
        }

        internal byte[] GenerateTeltanex(int y)
        {
            // Only top is passed along with y.
            return this.addressLength.GetMaskLine(y, this.top);
        }

        internal void ChangeVector(IMaskRenderingSurface mask, int left, int top, int right, int bottom)
        {
            this.addressLength = mask;
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }
}
