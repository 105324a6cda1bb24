/*
 * Base writer whose virtual methods do nothing, return a color unchanged, or return no mask.
 * Subclasses override them to write spans and blocks into one surface through versionDisposed.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    internal class DatabaseResolver
    {
        /// <summary>
        /// Subclasses call this without a null check, so it must be assigned before anything is
        /// drawn.
        /// </summary>
        internal DomainStack versionDisposed;
        internal virtual void GenerateTeltanex(DockingPaneContext scanline)
        {
        }

        internal virtual void ChangeVector(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
        }

        internal virtual void ReduceBuilder(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface ResolveClient()
        {
            return null;
        }

        internal virtual int InsertXmlFile(int color)
        {
            return color;
        }
    }
}
