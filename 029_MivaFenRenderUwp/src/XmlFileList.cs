/*
 * Supplies render nodes from a reusable DeviceEditor pool instead of building one per call. Each
 * node's consumer count comes from settings.RenderThreadCount.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class XmlFileList : GroupDictionary
    {
        private DeviceEditor nodePool;

        internal XmlFileList(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            this.nodePool = new DeviceEditor(settings.RenderThreadCount);
        }

        internal override PdfRenderNode ExitAssembly(PdfRenderCommand command)
        {
            return this.nodePool.ResolveSymbol(command);
        }
    }
}
