/*
 * Callback type that takes a graphic path, the rendering graphics state, a fill mode and a flag
 * marking text paths.
 */
using System.Windows;
using MivaFen.Core.Cos;
using MivaFen.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void ActivatorLoader(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
