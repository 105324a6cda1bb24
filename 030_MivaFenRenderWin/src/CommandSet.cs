/*
 * Callback signature receiving the rendering graphics state alone, with the same parameters as
 * ClientDictionary.
 */
namespace MivaFen.Render.Win
{
	internal delegate void CommandSet(Rendering.PdfRenderingGraphicsState gs);

}
