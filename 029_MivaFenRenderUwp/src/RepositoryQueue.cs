/*
 * Declares delegate types for callbacks that receive either a pattern dictionary or a shading,
 * each together with the current graphics state.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void AssistantSettings(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void AssistantQueue(GraphicShading sh, PdfRenderingGraphicsState gs);
}
