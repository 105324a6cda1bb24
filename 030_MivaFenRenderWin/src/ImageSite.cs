/*
 * Callback taking a graphic path, the graphics state and an isTextPath flag, with no fill mode.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal delegate void ImageSite(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
