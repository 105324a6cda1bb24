/*
 * Declares one delegate type that takes a path, a graphics state, a fill mode and a text-path
 * flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Win;

internal delegate void FillPathCallback(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
