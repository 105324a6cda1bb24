/*
 * Callback signature that receives only the current rendering graphics state and returns nothing.
 */
namespace MivaFen.Render.Win
{
	internal delegate void ClientDictionary(Rendering.PdfRenderingGraphicsState gs);

}
