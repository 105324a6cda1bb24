/*
 * Declares one delegate type that takes a rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win;

internal delegate void GraphicsStateCallback(PdfRenderingGraphicsState gs);
