/*
 * Hands out render nodes from a pool sized by the render thread count. Each node starts with one
 * reference per render thread and returns to the pool after its last release.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PackageSite : AddinSite
    {
        SolutionResolver m_nodePool;

        internal PackageSite(PdfTileRenderer page, PdfRendererSettings renderOptions)
            : base(page, renderOptions)
        {
            m_nodePool = new SolutionResolver(renderOptions.RenderThreadCount);
        }

        internal override PdfRenderNode CreateRenderNode(PdfRenderCommand command)
        {
            return m_nodePool.Borrow(command);
        }
    }
}
