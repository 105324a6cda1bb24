/*
 * Hands out render nodes for commands from a DatabaseList pool sized by the render thread count,
 * so released nodes are reused instead of allocated per command.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class DiskSerializer : DialogInvoker
    {
        private DatabaseList lineSet;

        internal DiskSerializer(PdfTileRenderer tileRenderer, PdfRendererSettings renderSettings)
            : base(tileRenderer, renderSettings)
        {
            lineSet = new DatabaseList(renderSettings.RenderThreadCount);
        }

        internal override PdfRenderNode AttachBitmap(PdfRenderCommand pdfCommand)
        {
            return lineSet.SortAddin(pdfCommand);
        }
    }
}
