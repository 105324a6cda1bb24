/*
 * Declares three internal callback signatures that take a PdfRenderingGraphicsState. Two also take
 * a GraphicPath and a text-path flag, and one of those adds a PdfFillMode.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    using Core = Rendering.Core;

    internal delegate void XmlFileSerializer(MivaFen.Rendering.PdfRenderingGraphicsState gs);

    internal delegate void DomainSettings(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

    internal delegate void TreeNodeEditor(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs,MivaFen.Graphics.PdfFillMode fillMode,bool isTextPath);
}
