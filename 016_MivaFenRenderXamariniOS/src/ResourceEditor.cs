/*
 * Binds a mask surface, kept in lastWrapper, to the rectangle it covers, and forwards pixel and
 * row lookups to that surface with the stored origin and width.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceEditor
    {
        int maskX;
        int maskY;
        int maskWidth;
        int maskHeight;
        internal IMaskRenderingSurface lastWrapper;

        /// <summary>
        /// Leaves lastWrapper null. SplitServer and CheckQueue call into it, so InsertProject or
        /// the other constructor must supply a mask first.
        /// </summary>
        internal ResourceEditor()
        {
            this.maskX = 0;
            this.maskY = 0;
            this.maskWidth = 0;
            this.maskHeight = 0;
            this.lastWrapper = null;
        }

        /// <summary>
        /// Delegates to InsertProject, so both setup paths fill the same fields.
        /// </summary>
        internal ResourceEditor(IMaskRenderingSurface mask, int maskX, int maskY, int maskWidth, int maskHeight)
        {
            this.InsertProject(mask, maskX, maskY, maskWidth, maskHeight);
        }

        internal int SplitServer(int x, int y)
        {
            return this.lastWrapper.GetIndexForPixel(x, y, this.maskX, this.maskY, this.maskWidth);
        }

        internal byte[] CheckQueue(int y)
        {
            return this.lastWrapper.GetMaskLine(y, this.maskY);
        }

        internal void InsertProject(IMaskRenderingSurface mask, int maskX, int maskY, int maskWidth, int maskHeight)
        {
            this.lastWrapper = mask;
            this.maskX = maskX;
            this.maskY = maskY;
            this.maskWidth = maskWidth;
            this.maskHeight = maskHeight;
        }
    }
}
