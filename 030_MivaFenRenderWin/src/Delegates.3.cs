/*
 * Declares five callback signatures, each taking a PdfRenderingGraphicsState; four also pass a
 * shading, path or image.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void DiskInfo(GraphicShading sh, PdfRenderingGraphicsState gs);
	internal delegate void FileInvoker(GraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
	/// <summary>
	/// Same as FileInvoker, with a PdfFillMode inserted before the isTextPath flag.
	/// </summary>
	internal delegate void MenuLoader(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	internal delegate void TeltanexSite(PdfRenderingGraphicsState gs);
	internal delegate void QueueSet(GraphicImage img, PdfRenderingGraphicsState gs);
}
