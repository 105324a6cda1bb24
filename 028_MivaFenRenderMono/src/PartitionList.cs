/*
 * Matches ClientDesigner's parameters except that it takes no fill mode.
 */
namespace MivaFen.Render.Mono
{
	delegate void PartitionList(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
}
