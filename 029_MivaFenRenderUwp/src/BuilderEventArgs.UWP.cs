/*
 * Base for the per-format pixel writers: every hook is empty, returns its input or returns null,
 * so a subclass overrides only what its surface format needs.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class BuilderEventArgs
    {
        /// <summary>
        /// Blending helper the subclasses call for pixel runs; nothing here assigns it.
        /// </summary>
        internal TemplateDictionary addressCache;

        internal virtual void RegisterGroup(MenuInvoker info)
        {
        }

        internal virtual void AddGroup(int x, int y, int numPixels, int[] colors, int srcOffset, byte[] clipData, int clipOffset)
        {
        }

        internal virtual void InsertAction(PdfRenderingSurface src, int dx, int dy, int width, int height, int destX, int destY, IMaskRenderingSurface maskingSurface, int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface EnableTeltanex()
        {
            return null;
        }

        internal virtual int ChangePath(int color)
        {
            return color;
        }
    }
}
