/*
 * Holds a mask surface with a window (left, top, width, height) and forwards lookups to that mask.
 * DisableMemory maps a pixel to an index using left, top and width, and DisconnectPage fetches a
 * mask line using top.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class EmulatorTable
    {
        private int left;

        private int top;

        private int width;

        private int height;

        /// <summary>
        /// Null after the parameterless constructor, so DisconnectView must be called before either
        /// lookup or a NullReferenceException follows.
        /// </summary>
        internal IMaskRenderingSurface colorEnabled;

        internal EmulatorTable()
        {
            left = 0;
            top = 0;
            width = 0;
            height = 0;
            colorEnabled = null;
        }

        internal EmulatorTable(IMaskRenderingSurface mask, int left, int top, int width, int height)
        {
            DisconnectView(mask, left, top, width, height);
        }

        internal int DisableMemory(int x, int y)
        {
            return colorEnabled.GetIndexForPixel(x, y, left, top, width);
        }

        internal byte[] DisconnectPage(int y)
        {
            return colorEnabled.GetMaskLine(y, top);
        }

        /// <summary>
        /// Replaces the mask and the window together.
        /// </summary>
        internal void DisconnectView(IMaskRenderingSurface mask, int left, int top, int width, int height)
        {
            colorEnabled = mask;
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }
    }
}
