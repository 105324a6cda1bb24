/*
 * Declares four callback signatures over a rendering graphics state; three also take a graphic
 * path and a flag marking text paths, and two add a fill mode.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void RegistrySettings(PdfRenderingGraphicsState gs);
    internal delegate void ControlTree(GraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    /// <summary>
    /// Shares ToolboxEditor's parameter list, but as a distinct delegate type its instances cannot
    /// be assigned to a ToolboxEditor variable.
    /// </summary>
    internal delegate void MenuSet(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void ToolboxEditor(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
