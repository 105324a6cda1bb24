/*
 * Holds a mask surface with the width, scale and origin needed to look it up, and forwards
 * pixel-index and row requests to that surface. The parameterless constructor leaves the surface
 * null, so Set must be called before ProcessAction or SearchClient.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class PackageStream
    {
        private int _width;
        private int _hScale;
        private int _minx;
        private int _miny;
        internal IMaskRenderingSurface _surface;

        internal PackageStream()
        {
            this._width = 0;
            this._hScale = 0;
            this._minx = 0;
            this._miny = 0;
            this._surface = null;
        }

        internal PackageStream(IMaskRenderingSurface surface, int width, int hScale, int minx, int miny)
        {
            this.Set(surface, width, hScale, minx, miny);
        }

        /// <summary>
        /// Returns the index of pixel (x, y) inside the mask row returned by SearchClient, as
        /// computed by the surface from the stored width, hScale and minx.
        /// </summary>
        internal int ProcessAction(int x, int y)
        {
            return this._surface.GetIndexForPixel(x, y, this._width, this._hScale, this._minx);
        }

        internal byte[] SearchClient(int y)
        {
            return this._surface.GetMaskLine(y, this._hScale);
        }

        internal void Set(IMaskRenderingSurface surface, int width, int hScale, int minx, int miny)
        {
            this._surface = surface;
            this._width = width;
            this._hScale = hScale;
            this._minx = minx;
            this._miny = miny;
        }
    }
}
