/*
 * Pairs a mask surface with a rectangle and forwards pixel-index and mask-row lookups to it,
 * passing the stored left, top and width. The parameterless constructor leaves the mask null, so
 * Replace must be called before either lookup.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
    internal class FunctionStream
    {
        private int left;
        private int top;
        private int width;
        private int height;
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface colorToken;
        internal FunctionStream()
        {
            left = 0;
            top = 0;
            width = 0;
            height = 0;
            colorToken = null;
        }
        internal FunctionStream(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int left, int top, int width, int height)
        {
            Replace(mask, left, top, width, height);
        }
        internal int DisconnectAssistant(int x, int y)
        {
            return colorToken.GetIndexForPixel(x, y, left, top, width);
        }
        /// <summary>
        /// Rows are looked up relative to top only; left and width are not passed.
        /// </summary>
        internal byte[] CheckComponent(int y)
        {
            return colorToken.GetMaskLine(y, top);
        }
        internal void Replace(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int left, int top, int width, int height)
        {
            this.colorToken = mask;
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }
    }
}
