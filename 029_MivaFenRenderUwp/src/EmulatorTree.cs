/*
 * Declares two delegate types that each take only a rendering graphics state and return nothing.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void EmulatorTree(PdfRenderingGraphicsState gs);

	internal delegate void GroupFactory(PdfRenderingGraphicsState gs);
}
