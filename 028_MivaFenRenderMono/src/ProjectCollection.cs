/*
 * Declares a void callback that receives a shading together with the graphics state.
 */
namespace MivaFen.Render.Mono
{
	delegate void ProjectCollection(MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
