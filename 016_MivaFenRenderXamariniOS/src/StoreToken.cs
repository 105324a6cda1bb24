/*
 * Pairs a mask rendering surface with a stored rectangle, and forwards pixel-index and mask-line
 * lookups to that surface along with the rectangle's origin.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StoreToken
    {
        int x;

        int y;

        int height;

        int width;

        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurface;

        /// <summary>
        /// The surface stays null here, so Set must run before either lookup, or the lookup throws
        /// a NullReferenceException.
        /// </summary>
        internal StoreToken()
        {
            x = 0;
            y = 0;
            height = 0;
            width = 0;
            maskSurface = null;
        }

        internal StoreToken(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, int x, int y, int height, int width)
        {
            this.Set(surface, x, y, height, width);
        }

        internal int GetIndexForPixel(int pixelX, int pixelY)
        {
            // The stored x, y and height go to the surface, but width does not.
            return maskSurface.GetIndexForPixel(pixelX, pixelY, x, y, height);
        }

        internal byte[] GetMaskLine(int line)
        {
            // Only the stored y offset goes with the line number.
            return maskSurface.GetMaskLine(line, y);
        }

        /// <summary>
        /// Height comes before width in the parameter order, so callers must keep that order.
        /// </summary>
        internal void Set(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, int x, int y, int height, int width)
        {
            this.maskSurface = surface;
            this.x = x;
            this.y = y;
            this.height = height;
            this.width = width;
        }
    }
}
