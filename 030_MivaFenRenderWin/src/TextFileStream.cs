/*
 * Callback with a path, graphics state, fill mode and isTextPath flag, matching LineEditor's
 * parameters.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal delegate void TextFileStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
