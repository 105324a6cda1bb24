/*
 * Callback taking only the graphics state, the same shape as CommandEditor and TreeNodeInvoker.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal delegate void PartitionResolver(PdfRenderingGraphicsState gs);
}
