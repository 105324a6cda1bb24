/*
 * Declares three internal callback signatures: one receives a path, graphics state, fill mode and
 * text-path flag; one receives a shading and state; one receives only the state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono {
    internal delegate void DeviceStack(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void DiskCollection(GraphicShading sh, PdfRenderingGraphicsState gs);
    internal delegate void StoreConverter(PdfRenderingGraphicsState gs);
}
