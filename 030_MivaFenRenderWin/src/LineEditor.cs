/*
 * Callback taking a path, graphics state, fill mode and isTextPath flag; its parameters match
 * TextFileStream, yet the two delegate types cannot be assigned to each other.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal delegate void LineEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
