/*
 * Base for the surface writers: every method is a no-op or a pass-through, and subclasses override
 * the cases their surface supports.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ReferenceEventArgs
    {
        /// <summary>
        /// Blending helper that subclasses call without a null check, so it has to be assigned
        /// before drawing.
        /// </summary>
        internal ProcessHelper managerCollection;

        public ReferenceEventArgs()
        {

        }

        internal virtual void SearchClient(VectorType clip)
        {
        }

        internal virtual void SortQueue(int x, int y, int length, int[] color, int colorIndex, byte[] alpha, int alphaIndex)
        {
        }

        internal virtual void AddConnection(PdfRenderingSurface surface, int px, int py, int xLength, int yLength, int x, int y, IMaskRenderingSurface masksurrface, int maskIndex)
        {
        }

        internal virtual IMaskRenderingSurface FindView()
        {
            return null;
        }

        internal virtual int PrintCondition(int color)
        {
            // By default the color is left as is; the gray-and-alpha writer repacks it.
            return color;
        }
    }
}
