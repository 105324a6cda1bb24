/*
 * Declares internal callback signatures for rendering steps that work on a graphics state: one
 * takes an image, one a pattern dictionary with a stroke flag, two a path with fill mode and text
 * flag, and four the state alone.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal delegate void ProcessQueue(GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	internal delegate void DockingPaneSet(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke);
	internal delegate void PartitionType(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	internal delegate void IconEventArgs(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	/// <summary>
	/// DiskTable has this same signature, but as separate delegate types an instance of one cannot
	/// be assigned to the other without wrapping.
	/// </summary>
	internal delegate void ConditionLoader(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	internal delegate void ContextProvider(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	internal delegate void ActionContext(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	internal delegate void DiskTable(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
