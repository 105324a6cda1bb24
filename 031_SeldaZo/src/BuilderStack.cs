/*
 * Callback type with the same parameters as ActivatorLoader: a graphic path, the graphics state, a
 * fill mode and a text-path flag.
 */
using System.Windows;
using MivaFen.Core.Cos;
using MivaFen.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void BuilderStack(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
