/*
 * Base for the surface writers: every drawing method is a no-op, PublishAssembly returns the color
 * unchanged and EditConfig returns no mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class SolutionLayout
    {
        /// <summary>
        /// Helper the subclasses call for the actual pixel writes; they use it without a null
        /// check.
        /// </summary>
        internal NetworkScope filterLength;

        public SolutionLayout()
        {
        }

        internal virtual void AttachLine(ConnectionInfo scanline)
        {
        }

        internal virtual void Join(int x, int y, int length, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
        }

        internal virtual void ListMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface EditConfig()
        {
            return null;
        }

        internal virtual int PublishAssembly(int color)
        {
            return color;
        }
    }
}
