/*
 * Holds a clip mask surface with its origin and width, and looks up pixel indexes and mask lines
 * in it for NodeProvider.UncheckAddin.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class PaneHelper
    {
        private int maskX;

        private int maskY;

        private int maskWidth;

        private int maskHeight;

        internal IMaskRenderingSurface captionList;

        /// <summary>
        /// An empty instance has no surface, so SplitAspect must set one before UpdateOptions or
        /// SelectProcess is called.
        /// </summary>
        internal PaneHelper()
        {
            maskX = 0;
            maskY = 0;
            maskWidth = 0;
            maskHeight = 0;
            captionList = null;
        }

        internal PaneHelper(IMaskRenderingSurface mask, int x, int y, int width, int height)
        {
            SplitAspect(mask, x, y, width, height);
        }

        /// <summary>
        /// Turns (x, y) into an index using the stored origin and width.
        /// </summary>
        internal int UpdateOptions(int x, int y)
        {
            return captionList.GetIndexForPixel(x, y, maskX, maskY, maskWidth);
        }

        internal byte[] SelectProcess(int line)
        {
            return captionList.GetMaskLine(line, maskY);
        }

        internal void SplitAspect(IMaskRenderingSurface mask, int x, int y, int width, int height)
        {
            this.captionList = mask;
            this.maskX = x;
            this.maskY = y;
            this.maskWidth = width;
            this.maskHeight = height;
        }
    }
}
